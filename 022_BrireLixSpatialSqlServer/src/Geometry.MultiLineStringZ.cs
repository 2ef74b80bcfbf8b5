using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    [Serializable]
    public partial class MultiLineStringZ : GeometryCollection, IVertexEnumerable, IVertexEditable, IVertexSnapable
    {

        public IEnumerable<IEnumerable<SPoint3D>> SelectSequences()
        {
            foreach (LineStringZ ls in this._Objects)
            {
                // One sequence per member line, in member order.
                yield return ls.LineVertices;
            }
        }
        public IEnumerable<SPoint3D> Vertices
        {
            get
            {
                // Member lines are concatenated; shared end points between consecutive lines
                // appear twice.
                foreach (LineStringZ ls in this._Objects)
                {
                    foreach (SPoint3D pt in ls.Vertices)
                    {
                        yield return pt;
                    }
                }
            }
        }
    }
}
