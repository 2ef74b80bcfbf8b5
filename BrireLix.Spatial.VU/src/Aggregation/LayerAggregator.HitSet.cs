using System.Collections.Generic;

namespace BrireLix.Spatial.VU.Aggregation
{
    public partial class LayerAggregator
    {
        /// <summary>The source geometries whose bounds touch the box, from the source index built for the run.</summary>
        private IEnumerable<Geometry> HitSetFor(BoundingBox bounds) => GeometryIndex.TouchingBounds(bounds);
    }
}
