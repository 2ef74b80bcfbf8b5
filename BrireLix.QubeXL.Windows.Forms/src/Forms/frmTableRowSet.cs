/*
 * Shows one table's rows in a DevExpress grid whose single GridView is built in the constructor.
 * Setting Table retitles the window and rebuilds the grid's data source from the table's rows,
 * whose first row supplies the column names. ShowColumn focuses a column by a field name those
 * headers produced, so it finds columns only after Table is set.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BrireLix.QubeXL.Objects;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    /// <summary>
    /// Window listing the rows of one table (one per table, reused by the workspace).
    /// </summary>
    public class frmTableRowSet : DevExpress.XtraEditors.XtraForm
    {
        public bool IsFormMinimized() => WindowState == System.Windows.Forms.FormWindowState.Minimized;

        private readonly DevExpress.XtraGrid.GridControl grid = new DevExpress.XtraGrid.GridControl { Dock = DockStyle.Fill };
        private readonly DevExpress.XtraGrid.Views.Grid.GridView view;
        private Table table;

        public frmTableRowSet() : this(null) { }

        public frmTableRowSet(BrireLix.Spatial.VU.WindowPosition pos)
        {
            view = new DevExpress.XtraGrid.Views.Grid.GridView(grid);
            grid.MainView = view;
            Controls.Add(grid);
            // A null or empty position keeps the form's default placement.
            if (pos != null && !pos.IsEmpty)
                pos.Apply(this);
        }

        public event EventHandler<Tuple<object, DisplayType, int>> ShowRequested;
        public event EventHandler<object> PrecedentsRequested;
        public event EventHandler<object> DependentsRequested;

        public Table Table
        {
            get { return table; }
            set
            {
                table = value;
                Text = value?.Name;
                // A null table clears the grid.
                grid.DataSource = value == null ? null : RowsTable(value.Rows.Values());
            }
        }

        /// <summary>A data table from RowSet.Values: row 0 holds the column names.</summary>
        private static System.Data.DataTable RowsTable(object[,] values)
        {
            var dt = new System.Data.DataTable();
            // Columns are typed object, so each cell keeps its own value type, and a repeated
            // header name makes Columns.Add throw.
            for (var c = 0; c < values.GetLength(1); c++)
                dt.Columns.Add(Convert.ToString(values[0, c]), typeof(object));
            // Starting at 1 skips the header row, so a 3-by-2 array gives two data rows.
            for (var r = 1; r < values.GetLength(0); r++)
                dt.Rows.Add(Enumerable.Range(0, values.GetLength(1)).Select(c => values[r, c]).ToArray());
            return dt;
        }

        /// <summary>Brings the named column into view (and the window to the given position).</summary>
        public void ShowColumn(string name, BrireLix.Spatial.VU.WindowPosition pos)
        {
            pos?.Apply(this);
            var col = view.Columns.ColumnByFieldName(name);
            // An unknown name leaves the focused column unchanged.
            if (col != null)
                view.FocusedColumn = col;
        }
    }
}
