/*
 * A user control that lists surfaces in a multi-select grid with a right-click menu. The Data
 * setter binds a surface table to the grid, and SetContainer supplies the edit container. Pan To
 * averages the maximum coordinates of the selected rows and pans the container's graphics, in the
 * active view from Settings, to that point. The two export items under the analysis submenu pass
 * the grid view to Export, which writes CSV or Excel.
 */
namespace BrireLix.Survey.MineModeller
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using BrireLix.Survey.MineModeller;
    using BrireLix.Survey.MineModellerDAL;
    using DevExpress.XtraGrid;
    using
    DevExpress.XtraGrid.Views.Grid;
    using BrireLix.Survey.MineModeller.Properties;

    public class ucSurfaces : UserControl
    {
        private IEditContainer ic;
        private IContainer components;
        private GridControl dgrSurface;
        private GridView gridView1;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem mnuProperties;
        private ToolStripMenuItem mnuContours;
        private ToolStripMenuItem mnuAnalysis;
        private ToolStripMenuItem mnuExportCsv;
        private ToolStripMenuItem mnuExportExcel;
        private DevExpress.XtraGrid.Columns.GridColumn dgcName;
        private DevExpress.XtraGrid.Columns.GridColumn dgcMaximum;
        private DevExpress.XtraGrid.Columns.GridColumn dgcIndex;
        private DevExpress.XtraGrid.Columns.GridColumn dgcID;
        private ToolStripMenuItem mnuDelete;
        private ToolStripMenuItem mnuSetContours;
        private ToolStripMenuItem mnuZoomTo;
        private ToolStripMenuItem mnuPanTo;

        public ucSurfaces()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Handles the Pan To menu item. Because the view allows multi-select, one click can
        /// average several surfaces.
        /// </summary>
        private void PanToSelection_Click(object sender, EventArgs e)
        {
            // Averages each maximum coordinate over the selected rows; MaxX values of 100 and 200
            // give 150. Each selected row must hold numeric MaxX, MaxY and MaxZ values for the
            // conversions to succeed.
            int[] selectedRows = this.gridView1.GetSelectedRows();
            double maxY = 0.0;
            double maxX = 0.0;
            double maxZ = 0.0;
            foreach (int rowHandle in selectedRows)
            {
                // The cast works because the grid is bound to a DataTable through the Data setter,
                // so each row comes back as a DataRowView. MaxX and MaxY are read from the row
                // even though the grid shows no column for them.
                DataRowView row = this.gridView1.GetRow(rowHandle) as DataRowView;
                maxY += Convert.ToDouble(row["MaxY"]);
                maxX += Convert.ToDouble(row["MaxX"]);
                maxZ += Convert.ToDouble(row["MaxZ"]);
            }
            // Guards the divisions, so an empty selection leaves all three sums at zero and the
            // view pans to the origin.
            if (selectedRows.Length > 0)
            {
                maxY /= selectedRows.Length;
                maxX /= selectedRows.Length;
                maxZ /= selectedRows.Length;
            }
            // The averages go to PanTo in the order Y, X, Z, matching the sums above. SetContainer
            // must have been called first, because ic is dereferenced here.
            this.ic.Graphics.PanTo(Settings.GetInstance().ActiveView, maxY, maxX, maxZ);
        }

        private void mnuExportExcel_Click(object sender, EventArgs e)
        {
            // Passes the view, not the table, so Export works from whatever the view presents.
            Export.ExportToExcel(this.gridView1);
        }

        /// <summary>
        /// Supplies the container whose Graphics the pan handler uses; until this is called, ic
        /// stays null.
        /// </summary>
        public void SetContainer(IEditContainer ic)
        {
            this.ic = ic;
        }

        /// <summary>
        /// Handles the Export to .CSV menu item.
        /// </summary>
        private void toolStripMenuItem3_Click(object sender, EventArgs e)
        {
            Export.ExportToCsv(this.gridView1);
        }

        protected override void Dispose(bool disposing)
        {
            // The context menu is built with components as its container, so disposing components
            // also releases the menu.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// BeginInit and SuspendLayout are paired with EndInit and ResumeLayout at the end, so the
        /// grid, its columns and the menu take their settings in one pass. The four columns bind to
        /// the Name, Index, DatasetID and MaxZ fields of the bound table.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.dgrSurface = new GridControl();
            this.contextMenu = new ContextMenuStrip(this.components);
            this.mnuProperties = new ToolStripMenuItem();
            this.mnuContours = new ToolStripMenuItem();
            this.mnuAnalysis = new ToolStripMenuItem();
            this.mnuExportCsv = new ToolStripMenuItem();
            this.mnuExportExcel = new ToolStripMenuItem();
            this.gridView1 = new GridView();
            this.dgcName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.dgcIndex = new DevExpress.XtraGrid.Columns.GridColumn();
            this.dgcID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.dgcMaximum = new DevExpress.XtraGrid.Columns.GridColumn();
            this.mnuDelete = new ToolStripMenuItem();
            this.mnuSetContours = new ToolStripMenuItem();
            this.mnuZoomTo = new ToolStripMenuItem();
            this.mnuPanTo = new ToolStripMenuItem();
            ((ISupportInitialize) this.dgrSurface).BeginInit();
            this.contextMenu.SuspendLayout();
            ((ISupportInitialize) this.gridView1).BeginInit();
            base.SuspendLayout();
            this.dgrSurface.ContextMenuStrip = this.contextMenu;
            this.dgrSurface.Dock = DockStyle.Fill;
            this.dgrSurface.Location = new Point(0, 0);
            this.dgrSurface.MainView = this.gridView1;
            this.dgrSurface.Name = "dgrSurface";
            this.dgrSurface.Size = new Size(0x1d1, 274);
            this.dgrSurface.TabIndex = 0;
            this.dgrSurface.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridView1 });
            this.contextMenu.Items.AddRange(new ToolStripItem[] { this.mnuProperties, this.mnuContours, this.mnuAnalysis, this.mnuDelete, this.mnuSetContours, this.mnuZoomTo, this.mnuPanTo });
            this.contextMenu.Name = "ic1";
            this.contextMenu.Size = new Size(0x99, 180);
            this.mnuProperties.Name = "ic5";
            this.mnuProperties.Size = new Size(0x98, 0x16);
            this.mnuProperties.Text = "Surface Properties";
            this.mnuContours.Name = "ic6";
            this.mnuContours.Size = new Size(0x98, 0x16);
            this.mnuContours.Text = "Surface Contours";
            this.mnuAnalysis.DropDownItems.AddRange(new ToolStripItem[] { this.mnuExportCsv, this.mnuExportExcel });
            this.mnuAnalysis.Name = "ic9";
            this.mnuAnalysis.Size = new Size(0x98, 0x16);
            this.mnuAnalysis.Text = "Peform Analysis";
            this.mnuExportCsv.Name = "ic7";
            this.mnuExportCsv.Size = new Size(0x98, 0x16);
            this.mnuExportCsv.Text = "Export to .CSV";
            this.mnuExportCsv.Click += new EventHandler(this.toolStripMenuItem3_Click);
            this.mnuExportExcel.Name = "ic8";
            this.mnuExportExcel.Size = new Size(0x98, 0x16);
            this.mnuExportExcel.Text = "Export to Excel";
            this.mnuExportExcel.Click += new EventHandler(this.mnuExportExcel_Click);
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { this.dgcName, this.dgcIndex, this.dgcID, this.dgcMaximum });
            this.gridView1.GridControl = this.dgrSurface;
            this.gridView1.Name = "dgrSurface";
            this.gridView1.OptionsBehavior.AllowIncrementalSearch = true;
            this.gridView1.OptionsDetail.AllowExpandEmptyDetails = true;
            this.gridView1.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
            this.gridView1.OptionsDetail.EnableDetailToolTip = true;
            this.gridView1.OptionsDetail.SmartDetailHeight = true;
            this.gridView1.OptionsFilter.UseNewCustomFilterDialog = true;
            this.gridView1.OptionsNavigation.EnterMoveNextColumn = true;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsView.EnableAppearanceOddRow = true;
            this.gridView1.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridView1.OptionsView.ShowAutoFilterRow = true;
            this.gridView1.ViewCaption = "Surfaces";
            this.dgcName.Caption = "Name";
            this.dgcName.FieldName = "Name";
            this.dgcName.Name = "dgcName";
            this.dgcName.Visible = true;
            this.dgcName.VisibleIndex = 0;
            this.dgcIndex.Caption = "Index";
            this.dgcIndex.FieldName = "Index";
            this.dgcIndex.Name = "Index";
            this.dgcIndex.Visible = true;
            this.dgcIndex.VisibleIndex = 1;
            this.dgcID.Caption = "Dataset ID";
            this.dgcID.FieldName = "DatasetID";
            this.dgcID.Name = "dgcID";
            this.dgcID.Visible = true;
            this.dgcID.VisibleIndex = 2;
            this.dgcMaximum.Caption = "Maximum Z";
            this.dgcMaximum.FieldName = "MaxZ";
            this.dgcMaximum.Name = "dgcMaximum";
            this.dgcMaximum.Visible = true;
            this.dgcMaximum.VisibleIndex = 3;
            this.mnuDelete.Name = "ic2";
            this.mnuDelete.Size = new Size(0x98, 0x16);
            this.mnuDelete.Text = "Delete";
            this.mnuSetContours.Name = "ic3";
            this.mnuSetContours.Size = new Size(0x98, 0x16);
            this.mnuSetContours.Text = "Set as Contours";
            this.mnuZoomTo.Name = "ic4";
            this.mnuZoomTo.Size = new Size(0x98, 0x16);
            this.mnuZoomTo.Text = "Zoom To";
            this.mnuPanTo.Name = "zoomToToolStripMenuItem";
            this.mnuPanTo.Size = new Size(0x98, 0x16);
            this.mnuPanTo.Text = "Pan To";
            this.mnuPanTo.Click += new EventHandler(this.PanToSelection_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.dgrSurface);
            base.Name = "ucSurfaces";
            base.Size = new Size(0x1d1, 274);
            ((ISupportInitialize) this.dgrSurface).EndInit();
            this.contextMenu.ResumeLayout(false);
            ((ISupportInitialize) this.gridView1).EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Exposes the grid's bound table. The getter returns null when nothing is bound or when
        /// the DataSource is some other type.
        /// </summary>
        public MineModellerData.SurfaceDataTable Data
        {
            get
            {
                return (this.dgrSurface.DataSource as MineModellerData.SurfaceDataTable);
            }
            set
            {
                // Setting null unbinds the grid, and the getter then returns null.
                this.dgrSurface.DataSource = value;
            }
        }
    }
}
