/*
 * User control whose only shown member lazily lists the data objects behind a grid view's rows.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using BrireLix.QubeXL.Objects;
using System.Collections.Generic;
using System.Windows.Forms;
using BrireLix.QubeXL.Windows.Forms.Forms;

namespace BrireLix.QubeXL.Windows.Forms.Controls
{
    public class ucTableRowSet : DevExpress.XtraEditors.XtraUserControl
    {

        private IEnumerable<object> Rows(DevExpress.XtraGrid.Views.Grid.GridView view)
        {
            // RowCount and row handles are read on each step, so the view should not change while
            // the sequence is being enumerated.
            for (var i = 0; i < view.RowCount; ++i)
            {
                // GetVisibleRowHandle maps display index i to a row handle, so rows come out in
                // the view's current sorted and filtered order; handles whose GetRow is null are
                // skipped.
                var row = view.GetRow(view.GetVisibleRowHandle(i));

                if (row != null)
                {
                    yield return row;
                }
            }
        }

    }
}
