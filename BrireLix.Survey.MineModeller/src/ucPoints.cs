/*
 * A WinForms user control that lists individual points in a DevExpress grid, with name, coordinate
 * and job columns and a context menu. Data binds a PointDataTable to the grid. SetContainer stores
 * the edit container that the zoom handler pans. Zoom Into Point averages the position of those
 * selected rows that are DataRowViews with all three coordinates filled in, then pans the active
 * view from the settings singleton to that mean. The export items pass the grid view to Export for
 * CSV or Excel. The constructor runs InitializeComponent first, so the controls and Click wiring
 * exist before use.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace BrireLix.Survey.MineModeller
{
	/// <summary>
	/// Grid panel listing individual points. Call SetContainer before using Zoom Into Point,
	/// because the handler reads container without a null check.
	/// </summary>
	public class ucPoints : UserControl
	{
		// Fields
		private IEditContainer container;
		/// <summary>
		/// Owns the context menu so Dispose releases it.
		/// </summary>
		private IContainer components;
		private GridControl grid;
		private GridView gridView1;
		private GridColumn colEasting;
		private GridColumn colNorthing;
		private GridColumn colElevation;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem zoomIntoPointToolStripMenuItem;
		private ToolStripMenuItem zoomExtentsToolStripMenuItem;
		private ToolStripMenuItem exportToolStripMenuItem;
		private ToolStripMenuItem exportToCSVToolStripMenuItem;
		private ToolStripMenuItem exportToExcelToolStripMenuItem;
		private GridColumn colName;
		private GridColumn colJob;

		// Methods
		public ucPoints()
		{
			this.InitializeComponent();
		}

		public void SetContainer(IEditContainer ic)
		{
			this.container = ic;
		}

		// Properties
		public MineModellerDAL.MineModellerData.PointDataTable Data
		{
			get
			{
				// Returns null when the grid is bound to any other source type.
				return (this.grid.DataSource as MineModellerDAL.MineModellerData.PointDataTable);
			}
			set
			{
				// Data reads the value back only while it is a PointDataTable.
				this.grid.DataSource = value;
			}
		}
		
		/// <summary>
		/// Pans the active view to the average position of the selected rows; a row that is not a
		/// DataRowView or lacks Easting, Northing or Elevation is skipped.
		/// </summary>
		private void zoomIntoPointToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// 定义一个变量来存储选中行的数量
			int rows = 0;
			// Running sums, turned into the mean of the selected rows, e.g. Elevations 5 and 15
			// give 10.
			double easting = 0.0;
			double northing = 0.0;
			double elevation = 0.0;
			
			// 遍历每一行数据
			foreach (int rowHandle in this.gridView1.GetSelectedRows())
			{
				// 获取当前行数据
				DataRowView row = this.gridView1.GetRow(rowHandle) as DataRowView;
				if (row == null || row["Easting"] is DBNull || row["Northing"] is DBNull || row["Elevation"] is DBNull)
				{
					continue;
				}
				// Counted only after the checks pass, so the divisor equals the number of rows
				// summed.
				rows++;
				// 累加X, Y, Z值
				easting += Convert.ToDouble(row["Easting"]);
				northing += Convert.ToDouble(row["Northing"]);
				elevation += Convert.ToDouble(row["Elevation"]);
			}
			// 计算平均值
			if (rows != 0)
			{
				// Guarded so an empty selection pans to the origin instead of dividing zero by
				// zero, which would give NaN coordinates.
				easting /= rows;
				northing /= rows;
				elevation /= rows;
			}
			// 将视图平移并定位到点的中心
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
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Here the Columns.AddRange order and VisibleIndex agree: Point Name 0, Easting 1,
		/// Northing 2, Elevation 3, Point Job 4. MultiSelect lets the zoom handler average several
		/// rows. The begin and suspend calls are paired with the end and resume calls at the
		/// bottom.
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
			this.colEasting = new GridColumn();
			this.colNorthing = new GridColumn();
			this.colElevation = new GridColumn();
			this.colJob = new GridColumn();
			// gridControl
			((ISupportInitialize)(this.grid)).BeginInit();
			this.contextMenuStrip1.SuspendLayout();
			// gridView
			((ISupportInitialize)(this.gridView1)).BeginInit();
			this.SuspendLayout();
			// gridControl
			this.grid.ContextMenuStrip = this.contextMenuStrip1;
			this.grid.Dock = DockStyle.Fill;
			this.grid.Location = new System.Drawing.Point(0, 0);
			this.grid.MainView = this.gridView1;
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(0x1d1, 0x112);
			this.grid.TabIndex = 0;
			this.grid.ViewCollection.AddRange(new BaseView[] { this.gridView1 });
			// contextMenuStrip1
			this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] { this.zoomIntoPointToolStripMenuItem, this.zoomExtentsToolStripMenuItem, this.exportToolStripMenuItem });
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(0x99, 0x5c);
			// zoomIntoPointToolStripMenuItem
			this.zoomIntoPointToolStripMenuItem.Name = "zoomIntoPointToolStripMenuItem";
			this.zoomIntoPointToolStripMenuItem.Size = new System.Drawing.Size(0x98, 0x16);
			this.zoomIntoPointToolStripMenuItem.Text = "Zoom Into Point";
			this.zoomIntoPointToolStripMenuItem.Click += new EventHandler(this.zoomIntoPointToolStripMenuItem_Click);
			// zoomExtentsToolStripMenuItem
			this.zoomExtentsToolStripMenuItem.Name = "zoomExtentsToolStripMenuItem";
			this.zoomExtentsToolStripMenuItem.Size = new System.Drawing.Size(0x98, 0x16);
			this.zoomExtentsToolStripMenuItem.Text = "Zoom Extents";
			// exportToolStripMenuItem
			this.exportToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.exportToCSVToolStripMenuItem, this.exportToExcelToolStripMenuItem });
			this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
			this.exportToolStripMenuItem.Size = new System.Drawing.Size(0x98, 0x16);
			this.exportToolStripMenuItem.Text = "Export";
			// exportToCSVToolStripMenuItem
			this.exportToCSVToolStripMenuItem.Name = "exportToCSVToolStripMenuItem";
			this.exportToCSVToolStripMenuItem.Size = new System.Drawing.Size(100, 0x16);
			this.exportToCSVToolStripMenuItem.Text = "Export to CSV";
			this.exportToCSVToolStripMenuItem.Click += new EventHandler(this.exportToCSVToolStripMenuItem_Click);
			// exportToExcelToolStripMenuItem
			this.exportToExcelToolStripMenuItem.Name = "exportToExcelToolStripMenuItem";
			this.exportToExcelToolStripMenuItem.Size = new System.Drawing.Size(100, 0x16);
			this.exportToExcelToolStripMenuItem.Text = "Export to Excel";
			this.exportToExcelToolStripMenuItem.Click += new EventHandler(this.exportToExcelToolStripMenuItem_Click);
			// gridView
			this.gridView1.Columns.AddRange(new GridColumn[] {this.colName, this.colEasting, this.colNorthing, this.colElevation, this.colJob});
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
			// colName
			this.colName.Caption = "Point Name";
			this.colName.FieldName = "Point Name";
			this.colName.Name = "colName";
			this.colName.Visible = true;
			this.colName.VisibleIndex = 0;
			// colEasting
			this.colEasting.Caption = "Easting";
			this.colEasting.FieldName = "Easting";
			this.colEasting.Name = "colEasting";
			this.colEasting.Visible = true;
			this.colEasting.VisibleIndex = 1;
			// colNorthing
			this.colNorthing.Caption = "Northing";
			this.colNorthing.FieldName = "Northing";
			this.colNorthing.Name = "colNorthing";
			this.colNorthing.Visible = true;
			this.colNorthing.VisibleIndex = 2;
			// colElevation
			this.colElevation.Caption = "Elevation";
			this.colElevation.FieldName = "Elevation";
			this.colElevation.Name = "colElevation";
			this.colElevation.Visible = true;
			this.colElevation.VisibleIndex = 3;
			// colJob
			this.colJob.Caption = "Point Job";
			this.colJob.FieldName = "Point Job";
			this.colJob.Name = "colJob";
			this.colJob.Visible = true;
			this.colJob.VisibleIndex = 4;
			// ucPoints
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.grid);
			this.Name = "ucPoints";
			this.Size = new System.Drawing.Size(0x1d1, 0x112);
			// gridControl
			((ISupportInitialize)(this.grid)).EndInit();
			this.contextMenuStrip1.ResumeLayout(false);
			// gridView
			((ISupportInitialize)(this.gridView1)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
