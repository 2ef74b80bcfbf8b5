/*
 * Exposes the traverse's vertices as a From point then a To point for each segment in order, so a
 * point shared by two consecutive segments appears twice. For example, three segments give six
 * vertices. SnapableVertices returns this same sequence as a single group.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;

namespace BrireLix.Spatial
{
    [System.Xml.Serialization.XmlSchemaProviderAttribute("MySchema")]
    [System.ComponentModel.Description("Geological Traverse")]
    [SpatialType(IsMining = true)]
    [Serializable]
    public partial class GeoTraverse : BoundedGeometry, IVertexEnumerable, IVertexEditable, IVertexSnapable, System.Xml.Serialization.IXmlSerializable
    {
        public IEnumerable<SPoint3D> Vertices
        {
            get
            {
                foreach (TraverseSegment s in segments)
                {
                    yield return s.From;
                    yield return s.To;
                }
            }
        }

        IEnumerable<SPoint3D> SegmentVertices()
        {
            foreach (TraverseSegment segment in segments)
            {
                yield return segment.From;
                yield return segment.To;
            }
        }

        public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
        {
            get
            {
                // Yields exactly one group, which holds all segment endpoints.
                yield return SegmentVertices();
            }
        }
    }
}
