using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Xml.Serialization;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// A geological traverse that defines geologic ties and survey points.
    /// </summary>
    public partial class GeoTraverse : BoundedGeometry, IVertexEnumerable, IVertexEditable, IVertexSnapable, IXmlSerializable
    {
        /// <summary>
        /// A single segment holding the start and end of every traverse leg.
        /// </summary>
        public override IEnumerable<IEnumerable<SPoint3D>> VertexSegments
        {
            get
            {
                // All legs form a single segment, so a consumer draws them as one connected run
                // even where one leg's end is not the next leg's start.
                yield return EnumerateSegmentPoints();
            }
        }
        /// <summary>
        /// Gets the start and end of each traverse leg.
        /// </summary>
        public override IEnumerable<SPoint3D> Vertices
        {
            get
            {
                // Each leg yields both ends, so a shared point between adjacent legs appears
                // twice, once as To and once as From.
                foreach (TraverseLeg segment in segments)
                {
                    yield return segment.From;
                    yield return segment.To;
                }
            }
        }
        /// <summary>
        /// Enumerates the start and end of each traverse leg.
        /// </summary>
        private IEnumerable<SPoint3D> EnumerateSegmentPoints()
        {
            foreach (TraverseLeg segment in segments)
            {
                yield return segment.From;
                yield return segment.To;
            }
        }
    }
}
