// ComplexZ.Simplex member 045's frmSurfaceFromPointCloud (boundary recalculation: marks every simplex, clears its visit flag) sets.
namespace BrireLix.Spatial.SqlServer
{
    public partial class ComplexZ
    {
        public partial class Simplex
        {
            /// <summary>Visit flag of a walk over the simplexes.</summary>
            public bool Visited { get; set; }
        }
    }
}
