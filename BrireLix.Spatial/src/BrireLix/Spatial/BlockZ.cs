using System;
using System.Collections.Generic;

namespace BrireLix.Spatial
{
  /// <summary>
  /// This class defines a rectangular prism geometry.  It is defined by a center point counterd at (0, 0,0), a vector
  /// along the x-axis (XWidth), a vector describing the y-axis(YWidth), and a vector describing the Z (vertical) axis.
  /// </summary>
  [Serializable()]
  public sealed partial class BlockZ : BoundedGeometry, IVertexEnumerable, IVertexSnapable, IVertexEditable
  {
    #region IVertexSnapable Members

    /// <summary>
    /// All corners form a single snap group.
    /// </summary>
    public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
    {
      get
      {
        yield return AllVertices();
      }
    }

    private IEnumerable<SPoint3D> AllVertices()
    {
      foreach (SPoint3D vertex in Vertices)
      {
        yield return vertex;
      }
    }

    #endregion

    #region IVertexEnumerable Members

    /// <summary>
    /// Yields the eight corners, X changing slowest and Z fastest, so each consecutive pair differs
    /// only in Z. Callers that build edges or faces by index depend on this order. For center
    /// (0,0,0) and sizes 2,4,6 the first corner is (-1,-2,-3) and the last is (1,2,3).
    /// </summary>
    public IEnumerable<SPoint3D> Vertices
    {
      get
      {
        double halfX = _XSize / 2.0;
        double halfY = _YSize / 2.0;
        double halfZ = _ZSize / 2.0;

        yield return new SPoint3D(_CenterPoint.X - halfX, _CenterPoint.Y - halfY, _CenterPoint.Z - halfZ);
        yield return new SPoint3D(_CenterPoint.X - halfX, _CenterPoint.Y - halfY, _CenterPoint.Z + halfZ);
        yield return new SPoint3D(_CenterPoint.X - halfX, _CenterPoint.Y + halfY, _CenterPoint.Z - halfZ);
        yield return new SPoint3D(_CenterPoint.X - halfX, _CenterPoint.Y + halfY, _CenterPoint.Z + halfZ);
        yield return new SPoint3D(_CenterPoint.X + halfX, _CenterPoint.Y - halfY, _CenterPoint.Z - halfZ);
        yield return new SPoint3D(_CenterPoint.X + halfX, _CenterPoint.Y - halfY, _CenterPoint.Z + halfZ);
        yield return new SPoint3D(_CenterPoint.X + halfX, _CenterPoint.Y + halfY, _CenterPoint.Z - halfZ);
        yield return new SPoint3D(_CenterPoint.X + halfX, _CenterPoint.Y + halfY, _CenterPoint.Z + halfZ);
      }
    }

    #endregion
  }
}
