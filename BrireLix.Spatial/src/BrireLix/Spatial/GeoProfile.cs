/*
 * Produces the points of a geological profile laid out along one line. Each segment's From and To
 * are scalars that multiply direction and are added to basePoint. For example, basePoint (0,0,0),
 * direction (1,0,0) and a segment 2 to 5 give (2,0,0) and (5,0,0). GetSegmentLines yields only the
 * endpoint pairs, while the vertex sequence puts basePoint first.
 */
using System;
using System.Collections.Generic;
using BrireLix.Algorithms;
using DorroLia.DataModel.GeoCast;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml.Schema;
using DorroLia.Spatial.Serialization;

namespace BrireLix.Spatial
{
    [Serializable]
    [XmlSchemaProvider("MySchema")]
    [Description("Geological Profile")]
    [SpatialType(IsMining = true)]
    public partial class GeoProfile : BoundedGeometry, IVertexEnumerable, IVertexEditable, IVertexSnapable, IXmlSerializable
    {
        private IEnumerable<SPoint3D> GetSegmentLines()
        {
            foreach (var fromTo in segments)
            {
                yield return basePoint + (direction * fromTo.From);
                yield return basePoint + (direction * fromTo.To);
            }
        }

        private IEnumerable<SPoint3D> GetVertexSequence()
        {
            yield return basePoint;
            foreach (var fromTo in segments)
            {
                yield return basePoint + (direction * fromTo.From);
                yield return basePoint + (direction * fromTo.To);
            }
        }

        IEnumerable<IEnumerable<SPoint3D>> IVertexEnumerable.Vertices
        {
            // The profile is exposed as a single sequence, so vertex consumers see basePoint
            // followed by every segment's endpoints in order.
            get { yield return GetVertexSequence(); }
        }
    }
}
