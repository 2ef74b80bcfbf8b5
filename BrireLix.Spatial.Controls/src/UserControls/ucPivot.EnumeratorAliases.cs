// The names ucPivot.Enumerators.cs gives the pivot control's table and grid (ucPivot.cs holds them as layerData and pvMain).
using System.Data;

namespace BrireLix.Spatial.Controls.UserControls
{
    public partial class ucPivot
    {
        private DataTable dataTable => layerData;
        private DevExpress.XtraPivotGrid.PivotGridControl pivotGrid => pvMain;
    }
}
