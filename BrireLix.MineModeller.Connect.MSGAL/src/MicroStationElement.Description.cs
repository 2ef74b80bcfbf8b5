// MicroStationElement's member of IGraphicElement that its file lacks: as in GraphicElement (the other version of this wrapper),
// a host element carries no description.
internal sealed partial class MicroStationElement
{
    public string Description
    {
        get { throw new System.NotSupportedException(); }
        set { throw new System.NotSupportedException(); }
    }
}
