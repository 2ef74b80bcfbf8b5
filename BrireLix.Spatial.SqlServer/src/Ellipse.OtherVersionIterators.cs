/*
 * Yields the ellipse outline as a closed ring: ARC_LINE_SEGMENT_COUNT points at equal angle steps,
 * then the first point again.
 */
namespace BrireLix.Spatial.SqlServer
{
    using System;
    using System.Collections.Generic;

    public sealed partial class Ellipse : BoundedGeometry, IVertexEnumerable2D
    {
        public override IEnumerable<SPoint2D> GetVertexEnumerator()
        {
            // For a count of 4, delta is π/2, giving angles 0, π/2, π and 3π/2.
            double delta = 2 * Math.PI / Parameters.TheParameters.ARC_LINE_SEGMENT_COUNT;
            for (int i = 0; i < Parameters.TheParameters.ARC_LINE_SEGMENT_COUNT; i++)
                yield return PointAtAngle(delta * i);

            yield return PointAtAngle(0);
        }
    }
}
