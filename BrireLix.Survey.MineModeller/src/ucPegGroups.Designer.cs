using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.XtraGrid;
using System.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerDAL;
using DevExpress.Data;
namespace BrireLix.Survey.MineModeller
{
    public class ucPegGroups : UserControl
    {
        IEditContainer editContainer;
        
        System.ComponentModel.IContainer components;
        DevExpress.XtraGrid.GridControl gridControl1;
        private GridView gridView1;
        ContextMenuStrip contextMenuStrip1;
        ToolStripMenuItem toolStripMenuItem1;
        ToolStripMenuItem toCSVToolStripMenuItem;
        ToolStripMenuItem toExcelToolStripMenuItem;
        GridColumn gridColumn1;
        GridColumn gridColumn2;
        ToolStripSeparator toolStripSeparator1;
        ToolStripMenuItem deleteToolStripMenuItem;
        GridColumn gridColumn3;
        ToolStripMenuItem projectionToolStripMenuItem;
        public ucPegGroups()
        {
            InitializeComponent();
        }
        public void SetContainer(IEditContainer container)
        {
            editContainer = container;
        }
        public MineModellerData.PegGroupDataTable Data
        {
            get { return gridControl1.DataSource as MineModellerData.PegGroupDataTable; }
            set { gridControl1.DataSource = value; }
        }
        void PanToSelection(object sender, EventArgs e)
        {
            int[] selectedRows = gridView1.GetSelectedRows();
            double easting = 0; double northing = 0; double elevation = 0;
            foreach(var rowHandle in selectedRows)
            {
                var row = gridView1.GetRow(rowHandle) as DataRowView;
                easting += Convert.ToDouble(row["Easting"]);
                northing += Convert.ToDouble(row["Northing"]);
                elevation += Convert.ToDouble(row["Elevation"]);
            }
            if (selectedRows.Length > 0){ easting /= selectedRows.Length; northing /= selectedRows.Length; elevation /= selectedRows.Length; }
            editContainer.Graphics.PanTo(Properties.Settings.GetInstance().ActiveView, easting, northing, elevation);
        }
        void toExcelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Export.ExportToExcel(gridView1);
        }
        void toCSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Export.ExportToCsv(gridView1);
        }
        void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure to delete?", string.Empty, MessageBoxButtons.YesNoCancel) != DialogResult.Yes) { return; }
            if (!editContainer.TryAdmin(null)) { return; }
            try
            {
                gridView1.DeleteSelectedRows();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error deleting. " + ex.Message);
            }
        }
        public bool AllowEdits
        {
            get { return gridView1.OptionsBehavior.Editable; }
            set
            {
                gridView1.OptionsBehavior.Editable = value;
                if (value) { gridView1.OptionsView.ShowAutoFilterRow = false; }
                else { gridView1.OptionsView.ShowAutoFilterRow = true; }
                deleteToolStripMenuItem.Enabled = value;
            }
        }
        void gridView1_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            if (e.IsGetData)
            {
                e.Value = "<None>";
                if (e.Column == gridColumn3 && e.ListSourceRowIndex >= 0 && e.ListSourceRowIndex < editContainer.Data.PegGroup.Rows.Count)
                {
                    var rowView = e.Row as DataRowView;
                    var row = rowView != null ? rowView.Row as MineModellerData.PegGroupRow : null;
                    if (row != null && row.RowState != DataRowState.Deleted)
                    {
                        string wkt = string.Empty;
                        if (!row.IsProjectionWKTNull()) { wkt = row.ProjectionWKT; }
                        if (!string.IsNullOrEmpty(wkt))
                        {
                            var info = CoordinateTransformation.GetInfo(wkt);
                            if (info != null && info.Name != "Unknown") { e.Value = info.Name; }
                        }
                    }
                }
            }
        }
        void projectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!editContainer.TryAdmin(null)) { return; }
            var row = gridView1.GetFocusedDataRow() as MineModellerData.PegGroupRow;
            if (row != null)
            {
                string wkt = string.Empty;
                if (!row.IsProjectionWKTNull()) { wkt = row.ProjectionWKT; }
                frmProjection form = new frmProjection();
                form.AllowSave = AllowEdits; 
                form.ProjectionWKT = wkt;
                form.Text = "Coordinate system for " + row.PegGroupName;
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    row.ProjectionWKT = form.ProjectionWKT;
                    gridControl1.Refresh();
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }
        void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            gridControl1 = new DevExpress.XtraGrid.GridControl();
            contextMenuStrip1 = new ContextMenuStrip(components);
            projectionToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem1 = new ToolStripMenuItem();
            toCSVToolStripMenuItem = new ToolStripMenuItem();
            toExcelToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            deleteToolStripMenuItem = new ToolStripMenuItem();
            gridView1 = new GridView();
            gridColumn1 = new GridColumn();
            gridColumn2 = new GridColumn();
            gridColumn3 = new GridColumn();
            ((System.ComponentModel.ISupportInitialize)(gridControl1)).BeginInit();
            contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(gridView1)).BeginInit();
            SuspendLayout();
            // 
            // gridControl1
            // 
            gridControl1.ContextMenuStrip = contextMenuStrip1;
            gridControl1.Dock = DockStyle.Fill;
            gridControl1.Location = new Point(0, 0);
            gridControl1.MainView = gridView1;
            gridControl1.Name = "gridControl1";
            gridControl1.Size = new Size(465, 274);
            gridControl1.TabIndex = 0;
            gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView1 });
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { projectionToolStripMenuItem, toolStripMenuItem1, toolStripSeparator1, deleteToolStripMenuItem });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(152, 76);
            // 
            // projectionToolStripMenuItem
            // 
            projectionToolStripMenuItem.Image = ImageResources.GetBitmap82();
            projectionToolStripMenuItem.Name = "projectionToolStripMenuItem";
            projectionToolStripMenuItem.Size = new Size(151, 22);
            projectionToolStripMenuItem.Text = "&Projection";
            projectionToolStripMenuItem.Click += projectionToolStripMenuItem_Click;
            // 
            // toolStripMenuItem1
            // 
            toolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] { toCSVToolStripMenuItem, toExcelToolStripMenuItem });
            toolStripMenuItem1.Image = ImageResources.GetBitmap30();
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new Size(151, 22);
            toolStripMenuItem1.Text = "E&xport";
            // 
            // toCSVToolStripMenuItem
            // 
            toCSVToolStripMenuItem.Image = ImageResources.GetBitmap29();
            toCSVToolStripMenuItem.Name = "toCSVToolStripMenuItem";
            toCSVToolStripMenuItem.Size = new Size(100, 22);
            toCSVToolStripMenuItem.Text = "&To CSV";
            toCSVToolStripMenuItem.Click += toCSVToolStripMenuItem_Click;
            // 
            // toExcelToolStripMenuItem
            // 
            toExcelToolStripMenuItem.Image = ImageResources.GetBitmap33();
            toExcelToolStripMenuItem.Name = "toExcelToolStripMenuItem";
            toExcelToolStripMenuItem.Size = new Size(100, 22);
            toExcelToolStripMenuItem.Text = "To &Excel";
            toExcelToolStripMenuItem.Click += toExcelToolStripMenuItem_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(148, 6);
            // 
            // deleteToolStripMenuItem
            // 
            deleteToolStripMenuItem.Image = ImageResources.GetBitmap80();
            deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            deleteToolStripMenuItem.Size = new Size(151, 22);
            deleteToolStripMenuItem.Text = "&Delete";
            deleteToolStripMenuItem.Click += deleteToolStripMenuItem_Click;
            // 
            // gridView1
            // 
            gridView1.Columns.AddRange(new GridColumn[] { gridColumn1, gridColumn2, gridColumn3 });
            gridView1.GridControl = gridControl1;
            gridView1.Name = "gridView1";
            gridView1.OptionsBehavior.AllowIncrementalSearch = true;
            gridView1.OptionsBehavior.Editable = false;
            gridView1.OptionsDetail.AllowExpandEmptyDetails = true;
            gridView1.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
            gridView1.OptionsDetail.EnableDetailToolTip = true;
            gridView1.OptionsDetail.SmartDetailHeight = true;
            gridView1.OptionsFilter.UseNewCustomFilterDialog = true;
            gridView1.OptionsNavigation.EnterMoveNextColumn = true;
            gridView1.OptionsSelection.MultiSelect = true;
            gridView1.OptionsView.EnableAppearanceEvenRow = true;
            gridView1.OptionsView.EnableAppearanceOddRow = true;
            gridView1.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            gridView1.OptionsView.ShowAutoFilterRow = true;
            gridView1.ViewCaption = "Peg Groups List";
            gridView1.CustomUnboundColumnData += gridView1_CustomUnboundColumnData;
            // 
            // gridColumn1
            // 
            gridColumn1.Caption = "Peg Group";
            gridColumn1.FieldName = "PegGroupName";
            gridColumn1.Name = "gridColumn1";
            gridColumn1.Visible = true;
            gridColumn1.VisibleIndex = 0;
            // 
            // gridColumn2
            // 
            gridColumn2.Caption = "Description";
            gridColumn2.FieldName = "Description";
            gridColumn2.Name = "gridColumn2";
            gridColumn2.Visible = true;
            gridColumn2.VisibleIndex = 1;
            // 
            // gridColumn3
            // 
            gridColumn3.Caption = "Coordinate System";
            gridColumn3.FieldName = "ProjectionWKT";
            gridColumn3.Name = "gridColumn3";
            gridColumn3.OptionsColumn.AllowEdit = false;
            gridColumn3.OptionsColumn.AllowFocus = false;
            gridColumn3.UnboundType = UnboundColumnType.String;
            gridColumn3.Visible = true;
            gridColumn3.VisibleIndex = 2;
            // 
            // ucPegGroups
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(gridControl1);
            Name = "ucPegGroups";
            Size = new Size(465, 274);
            ((System.ComponentModel.ISupportInitialize)(gridControl1)).EndInit();
            contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(gridView1)).EndInit();
            ResumeLayout(false);
        }
    }
}
