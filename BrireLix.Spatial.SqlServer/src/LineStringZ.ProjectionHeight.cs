// LineStringZ member 045's SurfaceIQAddin (build a surface from strings: the strings are ordered along the view direction) calls.
using System.Linq;

namespace BrireLix.Spatial.SqlServer
{
    public sealed partial class LineStringZ
    {
        /// <summary>Height of the string along a direction: the mean of its vertices' dot products with it (0 for an empty string).</summary>
        public double GetProjectionHeight(SPoint3D direction) => LineVertices.Count == 0 ? 0 : Vertices.Average(v => v.Dot(direction));
    }
}
