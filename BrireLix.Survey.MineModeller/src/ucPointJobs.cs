/*
 * A WinForms user control that lists point jobs in a DevExpress grid, with columns for name, job,
 * coordinates and RL and a context menu for zooming and exporting. Data binds a PointJobDataTable
 * to the grid. SetContainer supplies the edit container whose Graphics object is panned when Zoom
 * Into Point is chosen. That handler averages the coordinates of the selected rows that carry a
 * DataRowView and pans the active view from the settings singleton there. The export items pass
 * the grid view to Export for CSV or Excel. The constructor runs InitializeComponent, which wires
 * every handler.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MineModellerData = BrireLix.Survey.MineModellerDAL.MineModellerData;

namespace BrireLix.Survey.MineModeller
{
	/// <summary>
	/// Grid panel listing point jobs. Call SetContainer before using Zoom Into Point, because the
	/// handler reads container without a null check.
	/// </summary>
	public class ucPointJobs : UserControl
	{
		// Fields
		private IEditContainer container;
		/// <summary>
		/// Owns the context menu so Dispose can release it.
		/// </summary>
		private IContainer components;
		private GridControl grid;
		private GridView gridView1;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem zoomIntoPointToolStripMenuItem;
		private ToolStripMenuItem zoomExtentsToolStripMenuItem;
		private ToolStripMenuItem exportToolStripMenuItem;
		private ToolStripMenuItem exportToCSVToolStripMenuItem;
		private ToolStripMenuItem exportToExcelToolStripMenuItem;
		private GridColumn colJob;
		private GridColumn colName;
		private GridColumn colRL;
		private GridColumn colEasting;
		private GridColumn colNorthing;
		private GridColumn colElevation;

		public ucPointJobs()
		{
			this.InitializeComponent();
		}

		public void SetContainer(IEditContainer ic)
		{
			this.container = ic;
		}

		public MineModellerData.PointJobDataTable Data
		{
			get
			{
				// Returns null when the grid is bound to any other source type.
				return this.grid.DataSource as MineModellerData.PointJobDataTable;
			}
			set
			{
				// Any object can be assigned here, but Data reads it back only while it is a
				// PointJobDataTable.
				this.grid.DataSource = value;
			}
		}

		/// <summary>
		/// Pans the active view to the average Easting, Northing and Elevation of the selected
		/// rows; a row that is not a DataRowView is skipped.
		/// </summary>
		private void zoomIntoPointToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Selection is read once, so the sums and the divisor count the same rows.
			int[] selectedRows = this.gridView1.GetSelectedRows();
			// Running sums, turned into the mean of the selected rows, e.g. Northings 10, 20 and
			// 30 give 20.
			double easting = 0.0;
			double northing = 0.0;
			double elevation = 0.0;
			int count = 0;
			foreach (int rowHandle in selectedRows)
			{
				// The as cast yields null for any row object that is not a DataRowView.
				DataRowView dataRowView = this.gridView1.GetRow(rowHandle) as DataRowView;
				if (dataRowView == null)
				{
					continue;
				}
				// count grows only for rows that reach the sums, so the divisor matches them;
				// three selected handles with one skipped divide by 2.
				count++;
				easting += Convert.ToDouble(dataRowView["Easting"]);
				northing += Convert.ToDouble(dataRowView["Northing"]);
				elevation += Convert.ToDouble(dataRowView["Elevation"]);
			}
			// Guarded so an empty selection pans to the origin instead of dividing zero by zero,
			// which would give NaN coordinates.
			if (count != 0)
			{
				easting /= (double)count;
				northing /= (double)count;
				elevation /= (double)count;
			}
			this.container.Graphics.PanTo(Properties.Settings.GetInstance().ActiveView, easting, northing, elevation);
		}

		private void exportToExcelToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Export.ExportToExcel(this.gridView1);
		}

		private void exportToCSVToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Export.ExportToCsv(this.gridView1);
		}

		protected override void Dispose(bool disposing)
		{
			// Managed parts are released only when disposing is true, then the base class releases
			// the control.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The display order comes from VisibleIndex, not from the Columns.AddRange order: Point
		/// Name 0, Point Job 1, Easting 2, Northing 3, Elevation 4 and RL 5. MultiSelect lets the
		/// zoom handler see several rows at once.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.grid = new GridControl();
			this.contextMenuStrip1 = new ContextMenuStrip(this.components);
			this.zoomIntoPointToolStripMenuItem = new ToolStripMenuItem();
			this.zoomExtentsToolStripMenuItem = new ToolStripMenuItem();
			this.exportToolStripMenuItem = new ToolStripMenuItem();
			this.exportToCSVToolStripMenuItem = new ToolStripMenuItem();
			this.exportToExcelToolStripMenuItem = new ToolStripMenuItem();
			this.gridView1 = new GridView();
			this.colName = new GridColumn();
			this.colRL = new GridColumn();
			this.colEasting = new GridColumn();
			this.colNorthing = new GridColumn();
			this.colElevation = new GridColumn();
			this.colJob = new GridColumn();
			((ISupportInitialize)this.grid).BeginInit();
			this.contextMenuStrip1.SuspendLayout();
			((ISupportInitialize)this.gridView1).BeginInit();
			base.SuspendLayout();

			this.grid.ContextMenuStrip = this.contextMenuStrip1;
            this.grid.Dock = DockStyle.Fill;
            this.grid.Location = new Point(0, 0);
            this.grid.MainView = this.gridView1;
            this.grid.Name = "grid";
            this.grid.Size = new Size(0x1D1, 0x112);
            this.grid.TabIndex = 0;
            this.grid.ViewCollection.AddRange(new BaseView[] { this.gridView1 });

            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] { this.zoomIntoPointToolStripMenuItem, this.zoomExtentsToolStripMenuItem, this.exportToolStripMenuItem });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(0x99, 0x5c);

            this.zoomIntoPointToolStripMenuItem.Name = "zoomIntoPointToolStripMenuItem";
            this.zoomIntoPointToolStripMenuItem.Size = new Size(0x98, 0x16);
            this.zoomIntoPointToolStripMenuItem.Text = "Zoom Into Point";
            this.zoomIntoPointToolStripMenuItem.Click += new EventHandler(this.zoomIntoPointToolStripMenuItem_Click);

            this.zoomExtentsToolStripMenuItem.Name = "zoomExtentsToolStripMenuItem";
            this.zoomExtentsToolStripMenuItem.Size = new Size(0x98, 0x16);
            this.zoomExtentsToolStripMenuItem.Text = "Zoom Extents";

            this.exportToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.exportToCSVToolStripMenuItem, this.exportToExcelToolStripMenuItem });
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new Size(0x98, 0x16);
            this.exportToolStripMenuItem.Text = "Export";

            this.exportToCSVToolStripMenuItem.Name = "exportToCSVToolStripMenuItem";
            this.exportToCSVToolStripMenuItem.Size = new Size(0x98, 0x16);
            this.exportToCSVToolStripMenuItem.Text = "Export to CSV";
            this.exportToCSVToolStripMenuItem.Click += new EventHandler(this.exportToCSVToolStripMenuItem_Click);

            this.exportToExcelToolStripMenuItem.Name = "exportToExcelToolStripMenuItem";
            this.exportToExcelToolStripMenuItem.Size = new Size(0x98, 0x16);
            this.exportToExcelToolStripMenuItem.Text = "Export to Excel";
            this.exportToExcelToolStripMenuItem.Click += new EventHandler(this.exportToExcelToolStripMenuItem_Click);
			
            this.gridView1.Columns.AddRange(new GridColumn[] { this.colName, this.colRL, this.colEasting, this.colNorthing, this.colElevation, this.colJob });
            this.gridView1.GridControl = this.grid;
            this.gridView1.Name = "gridView";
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
            this.gridView1.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            this.gridView1.OptionsView.ShowAutoFilterRow = true;
            this.gridView1.ViewCaption = "Point Jobs";

            this.colName.Caption = "Point Name";
            this.colName.FieldName = "Point Name";
            this.colName.Name = "colName";
            this.colName.Visible = true;
            this.colName.VisibleIndex = 0;

            this.colRL.Caption = "RL";
            this.colRL.FieldName = "RL";
            this.colRL.Name = "colRL";
            this.colRL.Visible = true;
            this.colRL.VisibleIndex = 5;

            this.colEasting.Caption = "Easting";
            this.colEasting.FieldName = "Easting";
            this.colEasting.Name = "colEasting";
            this.colEasting.Visible = true;
            this.colEasting.VisibleIndex = 2;

            this.colNorthing.Caption = "Northing";
            this.colNorthing.FieldName = "Northing";
            this.colNorthing.Name = "colNorthing";
            this.colNorthing.Visible = true;
            this.colNorthing.VisibleIndex = 3;

            this.colElevation.Caption = "Elevation";
            this.colElevation.FieldName = "Elevation";
            this.colElevation.Name = "colElevation";
            this.colElevation.Visible = true;
            this.colElevation.VisibleIndex = 4;

            this.colJob.Caption = "Point Job";
            this.colJob.FieldName = "Point Job";
            this.colJob.Name = "colJob";
            this.colJob.Visible = true;
            this.colJob.VisibleIndex = 1;

            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.grid);
            this.Name = "ucPointJobs";
            this.Size = new Size(0x1d1, 0x112);

            ((ISupportInitialize)this.grid).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((ISupportInitialize)this.gridView1).EndInit();
            base.ResumeLayout(false);
        }
	}
}
