/*
 * Describes an indexed, editable list of layers that also exposes attachments. These are named
 * sub-lists for indexes 0 to AttachmentCount - 1, and GraphicHelpers.AddAll walks them too.
 */
namespace BrireLix.Survey.MineModellerGAL
{
    // A node in the layers tree... may have children of its own...
    public interface IGraphicLayerList
    {
        IGraphicLayer this[int index] { get; }
        int Count { get; }
		string Prefix { get; }
		int IndexOf(IGraphicLayer layer);
        bool SupportsChildren { get; }
        bool SupportsAddRemmove { get; }
        bool Remove(IGraphicLayer layer);
        IGraphicLayer InsertAt(int index);
        void RemoveAt(int index);
        IGraphicLayer AddLayer(string layerName);
        int AttachmentCount { get; }
        string AttachmentName(int index);
        IGraphicLayerList AttachmentLayers(int index);


    }
}
