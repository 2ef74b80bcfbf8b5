/*
 * Exposes each member 3D line's own vertex sequence, unprojected and unjoined.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    public partial class MultiLineStringZ : GeometryCollection, IVertexEnumerable, IVertexEditable, IVertexSnapable
    {

        public IEnumerable<IEnumerable<SPoint3D>> SelectSequences()
        {
            // A member that is not a LineStringZ makes the foreach cast throw
            // InvalidCastException.
            foreach (LineStringZ ls in this._Objects)
            {
                // One sequence per member line, in member order.
                yield return ls.LineVertices;
            }
        }
    }
}
