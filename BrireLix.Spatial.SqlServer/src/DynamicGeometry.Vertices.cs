/*
 * Forwards vertex and snap-vertex enumeration to the generated geometry, so a dynamic geometry
 * exposes whatever its generated result exposes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using static BrireLix.Spatial.SqlServer.Parameters;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Dynamic geometry description
    /// </summary>
    public partial class DynamicGeometry : Geometry, IVertexEnumerable, IVertexSnapable
    {
        #region IVertexEnumerable Members

        IEnumerable<SPoint3D> IVertexEnumerable.Vertices
        {
            get
            {
                // The generated geometry is read when enumeration starts; if it is null or lacks
                // the interface, the sequence is empty rather than an error.
                IVertexEnumerable vertextEnumerable = this._GeneratedGeometry as IVertexEnumerable;
                if (vertextEnumerable != null)
                {
                    foreach (SPoint3D vertex in vertextEnumerable.Vertices)
                        yield return vertex;
                }
            }
        }

        #endregion

        #region IVertexSnapable Members

        IEnumerable<IEnumerable<SPoint3D>> IVertexSnapable.SnapableVertices
        {
            get
            {
                // Groups are relayed unchanged, one for each group of the generated geometry, and
                // a null or unsupported target gives the same empty result.
                IVertexSnapable vertextSnapable = this._GeneratedGeometry as IVertexSnapable;
                if (vertextSnapable != null)
                {
                    foreach (IEnumerable<SPoint3D> vertex in vertextSnapable.SnapableVertices)
                        yield return vertex;
                }
            }
        }

        #endregion
    }
}
