namespace RoutingDBControls.ExcelOutput
{
    /// <summary>
    /// The pivot dialog under the name the routing screens use: 026's frmPivotData (rows, columns, values and the sheet's
    /// name of a result table); the screens pivot the table with these and hand the grid to the host's CreateSheet.
    /// </summary>
    public class frmPivotData : BrireLix.Spatial.Controls.frmPivotData
    {
    }
}
