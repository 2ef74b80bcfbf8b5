/*
 * Exposes the eight corners of an axis-aligned box, given by a center and three sizes, through the
 * vertex interfaces.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    public sealed partial class BlockZ : BoundedGeometry, IVertexEnumerable, IVertexSnapable, IVertexEditable
    {
        /// <summary>
        /// Snapping gets a single group, whatever EnumerateCorners yields, rather than the Vertices
        /// computed below.
        /// </summary>
        IEnumerable<IEnumerable<SPoint3D>> IVertexSnapable.SnapableVertices
        {
            get
            {
                yield return EnumerateCorners();
            }
        }

        /// <summary>
        /// The interface member only relays the private Vertices property, so both give the same
        /// eight points.
        /// </summary>
        IEnumerable<SPoint3D> IVertexEnumerable.Vertices
        {
            get
            {
                foreach (SPoint3D vertex in this.Vertices)
                    yield return vertex;
                yield break;
            }
        }
        IEnumerable<SPoint3D> Vertices
        {
            get
            {
                double px = this._XSize / 2;
                double py = this._YSize / 2;
                double pz = this._ZSize / 2;


                // Corners come in binary order with minus before plus, X slowest and Z fastest.
                // For center 0 and sizes 2, 4, 6 the first corner is (-1, -2, -3) and the second
                // is (-1, -2, 3).
                yield return new SPoint3D(_CenterPoint.X - px, _CenterPoint.Y - py, _CenterPoint.Z - pz);
                yield return new SPoint3D(_CenterPoint.X - px, _CenterPoint.Y - py, _CenterPoint.Z + pz);
                yield return new SPoint3D(_CenterPoint.X - px, _CenterPoint.Y + py, _CenterPoint.Z - pz);
                yield return new SPoint3D(_CenterPoint.X - px, _CenterPoint.Y + py, _CenterPoint.Z + pz);
                yield return new SPoint3D(_CenterPoint.X + px, _CenterPoint.Y - py, _CenterPoint.Z - pz);
                yield return new SPoint3D(_CenterPoint.X + px, _CenterPoint.Y - py, _CenterPoint.Z + pz);
                yield return new SPoint3D(_CenterPoint.X + px, _CenterPoint.Y + py, _CenterPoint.Z - pz);
                yield return new SPoint3D(_CenterPoint.X + px, _CenterPoint.Y + py, _CenterPoint.Z + pz);
            }
        }
    }
}
