using System;

namespace BrireLix.Spatial
{
    /// <summary>
    /// Class Image2D. A rectangular gridded region with arbitrary resolution. Similar to a RasterLayer 
    /// Structurally represented as an SMultiPolygon geometry, where the ExteriorRing represents 
    /// the bounding box (upper left to lower right). Interior rings on polygons contained within
    /// the multipolygon represent the individual cells.
    /// </summary>
    [Serializable]
    public sealed partial class Image2D : BoundedGeometry, IVertexEnumerable2D, IVertexEditable, IDisposable
    {
    }
}
