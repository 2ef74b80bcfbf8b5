// The geometry-to-element step that the constructor calls and the file lacks, as in GraphicElement (the other version of this
// wrapper): a point or a line string becomes a line element, an arc an ellipse; other kinds make no element (null).
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerGAL;

internal sealed partial class MicroStationElement
{
    private static Bentley.Interop.MicroStationDGN.Element CreateElement(Geometry geometry, IGraphicLayer layer)
    {
        if (geometry is PointZ point)
            return CreateElement(layer, new[] { point.Location }, 0, 1);
        if (geometry is LineStringZ line)
            return CreateElement(layer, line.VertexList, 0, line.VertexCount);
        if (geometry is ArcZ arc)
            return CreateElement(layer, arc);
        return null;
    }
}
