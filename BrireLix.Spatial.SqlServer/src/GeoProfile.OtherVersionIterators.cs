/*
 * Turns the profile's segments into 3D points on a line: each From and To distance scales
 * direction and is added to basePoint.
 */
namespace BrireLix.Spatial.SqlServer
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using BrireLix.Algorithms;

    public partial class GeoProfile : BoundedGeometry, IVertexEnumerable, IVertexEditable, IVertexSnapable, IXmlSerializable
    {
        /// <summary>
        /// Returns one sequence with two points per segment. For basePoint (0,0,0), direction
        /// (1,0,0) and a segment from 2 to 5, it yields (2,0,0) then (5,0,0).
        /// </summary>
        public override IEnumerable<IEnumerable<SPoint3D>> GetVertexEnumerators()
        {
            yield return EnumerateVertices();
        }
        IEnumerable<SPoint3D> EnumerateVertices()
        {
            foreach (var seg in segments)
            {
                var start = basePoint + direction * seg.From;
                yield return start;
                yield return basePoint + direction * seg.To;
            }
        }
        /// <summary>
        /// Yields the same points, preceded by basePoint.
        /// </summary>
        IEnumerable<SPoint3D> EnumeratePoints_refaceIteration()
        {
            yield return basePoint;

            foreach (var seg in segments)
            {
                var start = basePoint + direction * seg.From;

                yield return start;
                yield return basePoint + direction * seg.To;
            }


        }
    }
}
