/*
 * Exposes the one stored point of a PointZ through the snapping, editing and plain vertex views.
 * Each view is a lazy iterator that reads _Point3D only when a caller enumerates it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Xml.Schema;


namespace BrireLix.Spatial
{
    #region Class PointZ

    /// <summary>
    /// Represents a 3 dimensional point in space.
    /// </summary>
    [Serializable]
    public sealed partial class PointZ : Geometry, ILocatable, IVertexEnumerable, IVertexSnapable, IVertexEditable
    {
        IEnumerable<IEnumerable<SPoint3D>> IVertexSnapable.SnapableVertices
        {
            get
            {
                // Snapping sees a single group, which is the sequence built by GetVertexSequence.
                yield return GetVertexSequence();
                yield break;
            }
        }

        IEnumerable<SPoint3D> IVertexEditable.EditableVertices
        {
            get { yield return _Point3D; }
        }

        /// <summary>
        /// Yields the point once, the same as the editable view.
        /// </summary>
        IEnumerable<SPoint3D> IVertexEnumerable.Vertices
        {
            get
            {
                yield return _Point3D;
                yield break;
            }
        }
    }

    #endregion
}
