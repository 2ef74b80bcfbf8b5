namespace BrireLix.QubeXL.Windows.Forms.Controls
{
    /// <summary>
    /// An editor panel the workspace shows for the object selected in its tree (ucObject, ucALModelEdit): a BusyCheckControl
    /// (the workspace's name for its editor panels) whose display can be chosen.
    /// </summary>
    internal interface IColumnEditor : BusyCheckControl
    {
        DisplayType DisplayType { set; }
    }
}
