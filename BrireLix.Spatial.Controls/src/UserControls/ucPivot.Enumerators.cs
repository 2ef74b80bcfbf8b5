/*
 * Maps pivot grid cells back to rows of the control's dataTable and lists the names of unbound
 * fields. Each row enumerator opens a drill-down source per cell, disposes it once that cell is
 * done, and yields dataTable rows by ListSourceRowIndex. This assumes the grid's list source rows
 * line up with dataTable.Rows.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.UserControls
{ 
    public partial class ucPivot : DevExpress.XtraEditors.XtraUserControl
    {

        private IEnumerable<DataRow> EnumerateFocusedDataRows()
        {
            // With no table, either row enumerator yields an empty sequence instead of throwing.
            if (this.dataTable == null)
                yield break;
            Point point = this.pivotGrid.Cells.FocusedCell;
            // The using spans the whole loop, so the drill-down source is disposed when
            // enumeration ends or the caller stops early.
            using (DevExpress.XtraPivotGrid.PivotDrillDownDataSource drillDownDataSource = this.pivotGrid.CreateDrillDownDataSource(point.X, point.Y))
            foreach (DevExpress.XtraPivotGrid.PivotDrillDownDataRow row in drillDownDataSource)
            {
                yield return this.dataTable.Rows[row.ListSourceRowIndex];

            }
        }

        private IEnumerable<DataRow> EnumerateSelectedDataRows()
        {
            if (this.dataTable == null)
                yield break;
            // This flag notes whether the focused cell was among the selected cells, so its rows
            // are added at the end only when it was not.
            bool focused = false;
            Point focus = this.pivotGrid.Cells.FocusedCell;
            foreach (Point point in this.pivotGrid.Cells.MultiSelection.SelectedCells)
            {
                if (focus.X == point.X && focus.Y == point.Y)
                    focused = true;
                using (DevExpress.XtraPivotGrid.PivotDrillDownDataSource drillDownDataSource = this.pivotGrid.CreateDrillDownDataSource(point.X, point.Y))
                {
                    foreach (DevExpress.XtraPivotGrid.PivotDrillDownDataRow row in drillDownDataSource)
                    {
                        yield return this.dataTable.Rows[row.ListSourceRowIndex];

                    }
                }

            }
           // For example, with cells (0,0) and (1,0) selected and focus at (2,0), rows of all
           // three cells are yielded; with focus at (1,0), only those of the two. A row under
           // several cells comes once per cell.
           if (!focused)
            {
                using (DevExpress.XtraPivotGrid.PivotDrillDownDataSource drillDownDataSource = this.pivotGrid.CreateDrillDownDataSource(focus.X, focus.Y))
                {
                    foreach (DevExpress.XtraPivotGrid.PivotDrillDownDataRow row in drillDownDataSource)
                    {
                        yield return this.dataTable.Rows[row.ListSourceRowIndex];

                    }
                }

            }
        }



        private IEnumerable<string> EnumerateFields()
        {
            foreach (DevExpress.XtraPivotGrid.PivotGridField f in this.pivotGrid.Fields)
            {
                // Only unbound fields are yielded, by UnboundFieldName; bound fields are skipped.
                if (f.UnboundType != DevExpress.Data.UnboundColumnType.Bound)
                    yield return f.UnboundFieldName;
            }
            yield break; 
        }


    }
}
