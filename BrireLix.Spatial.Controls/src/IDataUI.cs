namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// A window that shows a data object (a layer's table in a grid or pivot). DataUIManager finds
    /// such windows by the object they show, and detaches it while a worker changes the object.
    /// </summary>
    public interface IDataUI
    {
        object Data { get; set; }
    }
}
