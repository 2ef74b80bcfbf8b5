// SPoint3D member that 040's image loader calls and that exists nowhere: a point on the plane (z 0).
namespace BrireLix.Spatial.SqlServer
{
    public partial struct SPoint3D
    {
        public SPoint3D(double x, double y) : this(x, y, 0) { }
    }
}
