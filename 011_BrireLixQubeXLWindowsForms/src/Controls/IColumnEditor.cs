namespace BrireLix.QubeXL.Windows.Forms.Controls
{
    /// <summary>
    /// An editor panel the workspace shows for the object selected in its tree (ucObject, ucALModelEdit).
    /// </summary>
    public interface IColumnEditor
    {
        DisplayType DisplayType { set; }
        DevExpress.XtraTreeList.Nodes.TreeListNode TreeNode { get; }
        bool Isbusy { get; }
        void RefreshData();
        void Highlight(string text, System.Text.RegularExpressions.Regex regex);
    }
}
