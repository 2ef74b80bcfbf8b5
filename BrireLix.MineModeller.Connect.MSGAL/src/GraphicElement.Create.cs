// The geometry-to-element step that the constructor calls and the file lacks: a point or a line string becomes a line element
// (a point as a two-vertex line), an arc an ellipse through three of its vertices; other kinds make no element (null), which
// the constructor allows for.
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerGAL;
using Bentley.Interop.MicroStationDGN;

internal sealed partial class GraphicElement
{
    private Element createElement(Geometry geom, IGraphicLayer layer)
    {
        if (geom is PointZ point)
            return createLineString(layer, new[] { point.Location }, 0, 1);
        if (geom is LineStringZ line)
            return createLineString(layer, line.VertexList, 0, line.VertexCount);
        if (geom is ArcZ arc)
            return createCircle(layer, arc);
        return null;
    }
}
