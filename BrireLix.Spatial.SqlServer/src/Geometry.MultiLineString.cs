/*
 * Gives a multi-line string's vertices either as one 3D sequence per member line or as one flat
 * run of all 2D vertices in member order.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    public sealed partial class MultiLineString : GeometryCollection, IVertexEnumerable2D, IVertexEditable, IVertexSnapable
    {
        public IEnumerable<IEnumerable<SPoint3D>> SelectSequences()
        {
            foreach (LineString ls in this._Objects)
            {
                // Each yielded sequence is lazy and reads the line held by this pass's ls, since a
                // foreach variable is fresh for each pass.
                yield return ProjectedVertices();

                IEnumerable<SPoint3D> ProjectedVertices()
                {
                    foreach (SPoint2D p in ls.LineVertices)
                    {
                        yield return p.Project3D();
                    }
                }
            }
        }
        public IEnumerable<SPoint2D> Vertices2D
        {
            get
            {
                foreach (LineString ls in this._Objects)
                {
                    foreach (SPoint2D pt in ls.LineVertices)
                    {
                        yield return pt;
                    }
                }
            }
        }
    }
}
