/*
 * Shows a graphic layer's attribute table in a DevExpress grid and ties grid rows back to drawn
 * elements through the layer's source-ID column. Setting Layer binds the table and caches that
 * column's name, and Filter narrows the rows to a given set of IDs. The static Show reuses an open
 * form for the same layer or else opens a new one, and ActiveForms lists the open ones.
 * Context-menu items zoom to the selected rows, select or unselect the matching elements, or copy
 * the rows as CSV. EditContainer must be set before any menu command runs, because each handler
 * reaches it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerGAL;
using System.Collections.Generic;

namespace BrireLix.Survey.MineModeller
{
    /// <summary>
    /// Summary description for frmLevelData.
    /// </summary>
    public class frmLevelData : System.Windows.Forms.Form
    {
        private IEditContainer _container;
        private IGraphicLayer _layer;
        /// <summary>
        /// Cached when Layer is set, and read by _MSLink; Filter reads the column name from the
        /// layer directly instead.
        /// </summary>
        private string _sourceIdColumn;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gridMain;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem toolSelectElement;
        private ToolStripMenuItem toolUnselect;
        private ToolStripMenuItem toolZoomTo;
        private ToolStripMenuItem toolCopyToClipboard;

        public frmLevelData()
        {
            InitializeComponent();
        }

        public IGraphicLayer Layer
        {
            get { return _layer; }
            // Assigning null unbinds the grid but leaves the title and the cached column name as
            // they were.
            set
            {
                _layer = value;
                if (_layer != null)
                {
                    gridMain.DataSource = _layer.DataTable;
                    this.Text = "Level Spreadsheet - " + _layer.Name;
                    _sourceIdColumn = _layer.SourceIDColumn;
                }
                else
                {
                    gridMain.DataSource = null;
                }
            }
        }

        public IEditContainer EditContainer
        {
            get { return _container; }
            set { _container = value; }
        }

        /// <summary>
        /// Joins the IDs with commas into a filter expression, so IDs 3 and 7 give "&lt;column&gt;
        /// in (3,7)". An empty sequence clears the filter, while a non-empty one needs Layer to be
        /// set.
        /// </summary>
        public void Filter(IEnumerable<int> msLinks)
        {
            var sb = new StringBuilder();
            foreach (int link in msLinks)
            {
                if (sb.Length > 0)
                {
                    sb.Append(',');
                }
                sb.Append(link);
            }
            if (sb.Length == 0)
            {
                gridView1.ActiveFilterString = string.Empty;
            }
            else
            {
                gridView1.ActiveFilterString = _layer.SourceIDColumn + " in (" + sb.ToString() + ")";
            }
        }

        /// <summary>
        /// Matches forms by reference equality on Layer. A match is only activated: it keeps its
        /// earlier container and is not given the new one.
        /// </summary>
        public static void Show(IGraphicLayer layer, UserControl parent, IEditContainer container)
        {
            foreach (Form f in System.Windows.Forms.Application.OpenForms)
            {
                if (f is frmLevelData dataForm && dataForm.Layer == layer)
                {
                    dataForm.Activate();
                    return;
                }
            }

            var lf = new frmLevelData();
            lf.Layer = layer;
            lf.EditContainer = container;
            // Shown modeless, with parent as the owner window.
            lf.Show(parent);
        }

        /// <summary>
        /// Builds a fresh list on each read, so later changes to open forms do not affect a list
        /// already returned.
        /// </summary>
        public static IList<frmLevelData> ActiveForms
        {
            get
            {
                var list = new List<frmLevelData>();
                foreach (Form f in System.Windows.Forms.Application.OpenForms)
                {
                    if (f is frmLevelData dataForm)
                        list.Add(dataForm);
                }
                return list;
            }
        }
        private void toolZoomTo_Click(object sender, EventArgs e)
        {
            _ZoomTo(gridView1, _container.Graphics);
        }

        private void toolSelectElement_Click(object sender, EventArgs e)
        {
            toolShowSelected();
        }

        private void toolUnselect_Click(object sender, EventArgs e)
        {
            toolHideSelected();
        }

        /// <summary>
        /// Exports every column of the bound table for the selected rows, in the order the grid
        /// reports them. It returns quietly when the grid is not bound to a DataTable.
        /// </summary>
        private void toolCopyToClipboard_Click(object sender, EventArgs e)
        {
            int column;
            StringWriter sw;
            DataTable table;

            var sb = new StringBuilder();
            sw = new StringWriter(sb);
            table = this.gridMain.DataSource as DataTable;
            if (table == null)
                return;
            int[] rowIndexes = this.gridView1.GetSelectedRows();
            // The identity map 0..n-1 makes the CSV writers emit all columns in table order.
            int[] tableColumnIndexes = new int[table.Columns.Count];
            for (column = 0; column < tableColumnIndexes.Length; column++)
            {
                tableColumnIndexes[column] = column;
            }
            table.WriteCSVHeader(tableColumnIndexes, sw);
            foreach (int rowIndex in rowIndexes)
            {
                DataRow row = gridView1.GetDataRow(rowIndex);
                row.WriteCSV(tableColumnIndexes, sw);
            }
            sw.Close();
            Clipboard.SetText(sb.ToString());
            // The count shown is the number of selected row handles.
            MessageBox.Show(string.Format("{0} rows copied to clipboard", rowIndexes.Length), _container.AppName);
        }

        private static void _ZoomTo(GridView gridView, IGraphics graphics)
        {
            // Get the selected rows
            int[] selectedRows = gridView.GetSelectedRows();

            BoundingBox bounds = BoundingBox.Null;
            // Marked empty so the union of the first row's bounds is not widened by a starting
            // value.
            bounds.Empty = true;

            // For each of the selected rows determine the bounding rectangle
            foreach (int index in selectedRows)
            {
                DataRow row = gridView.GetDataRow(index);
                bounds.UnionWithBox(row.GetGeometry().Bounds());
            }

            // Expian by 30% of the total size
            bounds = bounds.ExpandByFactor(0.3);

            // The zoom only happens when the expanded box's size exceeds 0.001, so a selection
            // with no extent leaves the view unchanged.
            if (bounds.Size() > 0.001)
            {
                graphics.ZoomTo(Properties.Settings.GetInstance().ActiveView, bounds.Lower.X, bounds.Lower.Y, bounds.Lower.Z, bounds.Upper.X, bounds.Upper.Y, bounds.Upper.Z);
            }
        }

        /// <summary>
        /// Reads the row's source ID, returning -1 when the column is missing or the cell is
        /// DBNull. A value that Convert.ToInt32 cannot convert throws.
        /// </summary>
        private int _MSLink(DataRow row)
        {
            if (!row.Table.Columns.Contains(_sourceIdColumn))
                return -1;
            object value = row[_sourceIdColumn];
            if (value == DBNull.Value)
                return -1;
            return Convert.ToInt32(value);
        }

        /// <summary>
        /// Gathers the selected rows' IDs into a set, so duplicate IDs collapse, then scans every
        /// element in the layer and selects each one whose Link is in the set. Rows with no ID add
        /// -1 to the set.
        /// </summary>
        private void toolShowSelected()
        {
            GridView gridView = gridView1;
            int[] selectedRows = gridView.GetSelectedRows();
            HashSet<int> links = new HashSet<int>();
            foreach (int index in selectedRows)
            {
                DataRow row = gridView.GetDataRow(index);
                int link = _MSLink(row);
                links.Add(link);
            }
            foreach (IGraphicElement element in _container.Graphics.GetElementsInLayer(_layer))
            {
                // Link is cast to int before the lookup, so it must fit the same integer form as
                // the IDs read from the rows.
                if (links.Contains((int)element.Link))
                {
                    _container.Graphics.Select(element);
                }
            }
        }

        /// <summary>
        /// Mirrors toolShowSelected, but unselects the matching elements. Elements that are not
        /// matched keep their selection state.
        /// </summary>
        private void toolHideSelected()
        {
            GridView gridView = gridView1;
            int[] selectedRows = gridView.GetSelectedRows();
            HashSet<int> links = new HashSet<int>();
            foreach (int index in selectedRows)
            {
                DataRow row = gridView.GetDataRow(index);
                int link = _MSLink(row);
                links.Add(link);
            }
            foreach (IGraphicElement element in _container.Graphics.GetElementsInLayer(_layer))
            {
                if (links.Contains((int)element.Link))
                {
                    _container.Graphics.UnSelect(element);
                }
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns the context menu, before the base form
        /// releases its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gridMain = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolZoomTo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolSelectElement = new System.Windows.Forms.ToolStripMenuItem();
            this.toolUnselect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.gridMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridMain
            // 
            this.gridMain.ContextMenuStrip = this.contextMenuStrip1;
            this.gridMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridMain.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(6);
            this.gridMain.Location = new System.Drawing.Point(0, 0);
            this.gridMain.MainView = this.gridView1;
            this.gridMain.Margin = new System.Windows.Forms.Padding(6);
            this.gridMain.Name = "gridMain";
            this.gridMain.Size = new System.Drawing.Size(856, 563);
            this.gridMain.TabIndex = 1;
            this.gridMain.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridMain;
            this.gridView1.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsView.EnableAppearanceOddRow = true;
            this.gridView1.OptionsView.ShowAutoFilterRow = true;
            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.ShowAlways;
            this.gridView1.OptionsView.ShowFooter = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolZoomTo,
            this.toolSelectElement,
            this.toolUnselect,
            this.toolCopyToClipboard});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(332, 156);
            // 
            // toolZoomTo
            // 
            this.toolZoomTo.Image = ImageResources.GetBitmap89();
            this.toolZoomTo.Name = "toolZoomTo";
            this.toolZoomTo.Size = new System.Drawing.Size(331, 38);
            this.toolZoomTo.Text = "Zoom To Selection";
            this.toolZoomTo.Click += new System.EventHandler(this.toolZoomTo_Click);
            // 
            // toolSelectElement
            // 
            this.toolSelectElement.Image = ImageResources.GetBitmap28();
            this.toolSelectElement.Name = "toolSelectElement";
            this.toolSelectElement.Size = new System.Drawing.Size(331, 38);
            this.toolSelectElement.Text = "Show Selected";
            this.toolSelectElement.Click += new System.EventHandler(this.toolSelectElement_Click);
            // 
            // toolUnselect
            // 
            this.toolUnselect.Image = ImageResources.GetBitmap15();
            this.toolUnselect.Name = "toolUnselect";
            this.toolUnselect.Size = new System.Drawing.Size(331, 38);
            this.toolUnselect.Text = "Unshow Selected";
            this.toolUnselect.Click += new System.EventHandler(this.toolUnselect_Click);
            // 
            // toolCopyToClipboard
            // 
            this.toolCopyToClipboard.Image = ImageResources.GetBitmap01();
            this.toolCopyToClipboard.Name = "toolCopyToClipboard";
            this.toolCopyToClipboard.Size = new System.Drawing.Size(331, 38);
            this.toolCopyToClipboard.Text = "Copy to Clipboard";
            this.toolCopyToClipboard.Click += new System.EventHandler(this.toolCopyToClipboard_Click);
            // 
            // frmLevelData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(856, 563);
            this.Controls.Add(this.gridMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "frmLevelData";
            this.Text = "Level Data";
            ((System.ComponentModel.ISupportInitialize)(this.gridMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
