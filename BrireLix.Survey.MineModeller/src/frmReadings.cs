/*
 * Shows one station's record in two stacked read-only DevExpress grids: station coordinates and
 * heights above, its individual readings below. InitializeComponent builds all the controls. The
 * Readings setter is the only way data gets in, and it rebinds both grids from the same stored
 * object. Each grid has its own right-click menu whose item selects every row of that grid's view
 * and copies it to the clipboard. Columns bind by FieldName strings, so a renamed property on the
 * bound types is not caught at compile time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using BrireLix.Instruments;

namespace BrireLix.Survey.MineModeller
{
	/// <summary>
	/// Read-only viewer for one station: station row above, its readings below. Nothing is
	/// editable; Readings must be set before the grids show data.
	/// </summary>
	public class frmReadings : System.Windows.Forms.Form
	{
		/// <summary>
		/// The station last assigned through Readings. It stays null until then, so both grids
		/// start empty and the getter returns null.
		/// </summary>
		StationMeasurements _sm;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraGrid.GridControl GridControlEx1;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private System.Windows.Forms.SplitContainer splitContainerControl1;
		private DevExpress.XtraGrid.GridControl stationGridControl;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView3;
		/// <summary>
		/// Display only: both views are set non-editable, so the Delete and Valid columns show each
		/// reading's flags without letting them be changed.
		/// </summary>
		private DevExpress.XtraGrid.Columns.GridColumn deleteColumn;
		private DevExpress.XtraGrid.Columns.GridColumn validColumn;
		private DevExpress.XtraGrid.Columns.GridColumn id;
		private DevExpress.XtraGrid.Columns.GridColumn instrumentIDColumn;
		private DevExpress.XtraGrid.Columns.GridColumn compensationColumn;
		private DevExpress.XtraGrid.Columns.GridColumn roundsColumn;
		private DevExpress.XtraGrid.Columns.GridColumn horizontalColumn;
		private DevExpress.XtraGrid.Columns.GridColumn zenithColumn;
		private DevExpress.XtraGrid.Columns.GridColumn hamsldColumn;
		private DevExpress.XtraGrid.Columns.GridColumn averageHzColumn;
		private DevExpress.XtraGrid.Columns.GridColumn hiColumn;
		private DevExpress.XtraGrid.Columns.GridColumn averageZnColumn;
		private DevExpress.XtraGrid.Columns.GridColumn hrColumn;
		private DevExpress.XtraGrid.Columns.GridColumn northingsColumn;
		private DevExpress.XtraGrid.Columns.GridColumn eastingsStationColumn;
		private DevExpress.XtraGrid.Columns.GridColumn heightsColumn;
		/// <summary>
		/// Both grids have columns bound to Hi and Hr. Each grid resolves the name against its own
		/// row type: the station here, each measurement in the lower grid.
		/// </summary>
		private DevExpress.XtraGrid.Columns.GridColumn HiStationColumn;
		private DevExpress.XtraGrid.Columns.GridColumn hrStationColumn;
		private DevExpress.XtraGrid.Columns.GridColumn hamslColumn;
		private DevExpress.XtraGrid.Columns.GridColumn rlsecColumn;
		private DevExpress.XtraGrid.Columns.GridColumn rssecColumn;
		private DevExpress.XtraGrid.Columns.GridColumn oriEastingsColumn;
		private DevExpress.XtraGrid.Columns.GridColumn oriNorthingsColumn;
		private System.Windows.Forms.ContextMenuStrip copydataContextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem copyToClipboardToolStripMenuItem;
		private System.Windows.Forms.ContextMenuStrip copyToClipboardContextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem copytoClipboardStationContextMenuItem;

		public frmReadings()
		{
			// This must run before Readings is assigned, because the setter writes DataSource on
			// grid controls created here.
			InitializeComponent();
		}

		/// <summary>
		/// Both grids are rebound on each set; the getter returns the same instance that was passed
		/// in.
		/// </summary>
		public StationMeasurements Readings
		{
			get { return _sm; }
			set
			{
				_sm = value;
				// The upper grid binds to a one-element array so the single station shows as one
				// row; binding the object directly would not give the grid a list to show.
				stationGridControl.DataSource = new StationMeasurements[] { _sm };
				// Setting null here throws, since MeasureMents is read from _sm before any check.
				GridControlEx1.DataSource = _sm.MeasureMents;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The container is released only on explicit disposal; both context menus were
			// constructed with it. The grids are released with the form's child controls in
			// base.Dispose.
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
			this.GridControlEx1 = new DevExpress.XtraGrid.GridControl();
			this.copydataContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.copyToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.deleteColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.validColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.id = new DevExpress.XtraGrid.Columns.GridColumn();
			this.instrumentIDColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.compensationColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.roundsColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.horizontalColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.zenithColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.hamsldColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.averageHzColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.hiColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.averageZnColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.hrColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.splitContainerControl1 = new System.Windows.Forms.SplitContainer();
			this.stationGridControl = new DevExpress.XtraGrid.GridControl();
			this.copyToClipboardContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.copytoClipboardStationContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.northingsColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.eastingsStationColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.heightsColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.HiStationColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.hrStationColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.hamslColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.rlsecColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.rssecColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.oriEastingsColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.oriNorthingsColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			((System.ComponentModel.ISupportInitialize)(this.GridControlEx1)).BeginInit();
			this.copydataContextMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			this.splitContainerControl1.Panel1.SuspendLayout();
			this.splitContainerControl1.Panel2.SuspendLayout();
			this.splitContainerControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.stationGridControl)).BeginInit();
			this.copyToClipboardContextMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridView3)).BeginInit();
			this.SuspendLayout();
			// 
			// GridControlEx1
			// 
			this.GridControlEx1.ContextMenuStrip = this.copydataContextMenuStrip;
			this.GridControlEx1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.GridControlEx1.Location = new System.Drawing.Point(0, 0);
			this.GridControlEx1.MainView = this.gridView1;
			this.GridControlEx1.Name = "GridControlEx1";
			this.GridControlEx1.Size = new System.Drawing.Size(790, 354);
			this.GridControlEx1.TabIndex = 1;
			this.GridControlEx1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
			// 
			// copydataContextMenuStrip
			// 
			this.copydataContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToClipboardToolStripMenuItem});
			this.copydataContextMenuStrip.Name = "contextMenuStrip1";
			this.copydataContextMenuStrip.Size = new System.Drawing.Size(172, 48);
			// 
			// copyToClipboardToolStripMenuItem
			// 
			this.copyToClipboardToolStripMenuItem.Image = ((System.Drawing.Image)(ImageResources.GetBitmap01()));
			this.copyToClipboardToolStripMenuItem.Name = "copyToClipboardToolStripMenuItem";
			this.copyToClipboardToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
			this.copyToClipboardToolStripMenuItem.Text = "Copy to Clipboard";
			this.copyToClipboardToolStripMenuItem.Click += new System.EventHandler(this.OnCopyToClipboardMeasurements);
			// 
			// gridView1
			// 
			this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.deleteColumn,
            this.validColumn,
            this.id,
            this.instrumentIDColumn,
            this.compensationColumn,
            this.roundsColumn,
            this.horizontalColumn,
            this.zenithColumn,
            this.hamsldColumn,
            this.averageHzColumn,
            this.hiColumn,
            this.averageZnColumn,
            this.hrColumn});
			this.gridView1.GridControl = this.GridControlEx1;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsBehavior.AllowIncrementalSearch = true;
			this.gridView1.OptionsBehavior.Editable = false;
			this.gridView1.OptionsBehavior.ReadOnly = true;
			this.gridView1.OptionsDetail.AllowExpandEmptyDetails = true;
			this.gridView1.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
			this.gridView1.OptionsDetail.EnableDetailToolTip = true;
			this.gridView1.OptionsDetail.SmartDetailHeight = true;
			this.gridView1.OptionsFilter.UseNewCustomFilterDialog = true;
			this.gridView1.OptionsNavigation.EnterMoveNextColumn = true;
			this.gridView1.OptionsSelection.MultiSelect = true;
			this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
			this.gridView1.OptionsView.EnableAppearanceOddRow = true;
			this.gridView1.OptionsView.ShowAutoFilterRow = true;
			this.gridView1.OptionsView.ShowGroupedColumns = true;
			this.gridView1.OptionsView.ShowGroupPanel = false;
			this.gridView1.OptionsView.ShowViewCaption = true;
			this.gridView1.ViewCaption = "Measurement Data";
			// 
			// deleteColumn
			// 
			this.deleteColumn.Caption = "Delete";
			this.deleteColumn.FieldName = "deleted";
			this.deleteColumn.Name = "deleteColumn";
			this.deleteColumn.Visible = true;
			this.deleteColumn.VisibleIndex = 0;
			// 
			// validColumn
			// 
			this.validColumn.Caption = "Valid";
			this.validColumn.FieldName = "valid_reading";
			this.validColumn.Name = "validColumn";
			this.validColumn.Visible = true;
			this.validColumn.VisibleIndex = 1;
			// 
			// id
			// 
			this.id.Caption = "ID";
			this.id.FieldName = "SetNo";
			this.id.Name = "id";
			this.id.Visible = true;
			this.id.VisibleIndex = 2;
			// 
			// instrumentIDColumn
			// 
			this.instrumentIDColumn.Caption = "I/Net ID";
			this.instrumentIDColumn.FieldName = "instrumentID";
			this.instrumentIDColumn.Name = "instrumentIDColumn";
			this.instrumentIDColumn.Visible = true;
			this.instrumentIDColumn.VisibleIndex = 3;
			// 
			// compensationColumn
			// 
			this.compensationColumn.Caption = "Mode";
			this.compensationColumn.FieldName = "Compensation";
			this.compensationColumn.Name = "compensationColumn";
			this.compensationColumn.Visible = true;
			this.compensationColumn.VisibleIndex = 4;
			// 
			// roundsColumn
			// 
			this.roundsColumn.Caption = "Rounds";
			this.roundsColumn.FieldName = "NoOfRounds";
			this.roundsColumn.Name = "roundsColumn";
			this.roundsColumn.Visible = true;
			this.roundsColumn.VisibleIndex = 5;
			// 
			// horizontalColumn
			// 
			this.horizontalColumn.Caption = "Horizontal Angle";
			this.horizontalColumn.FieldName = "AveHzDeg";
			this.horizontalColumn.Name = "horizontalColumn";
			this.horizontalColumn.Visible = true;
			this.horizontalColumn.VisibleIndex = 6;
			// 
			// zenithColumn
			// 
			this.zenithColumn.Caption = "Zenith";
			this.zenithColumn.FieldName = "AveZnDeg";
			this.zenithColumn.Name = "zenithColumn";
			this.zenithColumn.Visible = true;
			this.zenithColumn.VisibleIndex = 7;
			// 
			// hamsldColumn
			// 
			this.hamsldColumn.Caption = "HAMSL";
			this.hamsldColumn.FieldName = "Hamsl";
			this.hamsldColumn.Name = "hamsldColumn";
			this.hamsldColumn.Visible = true;
			this.hamsldColumn.VisibleIndex = 8;
			// 
			// averageHzColumn
			// 
			this.averageHzColumn.Caption = "Average Hz";
			this.averageHzColumn.FieldName = "AveHzSec";
			this.averageHzColumn.Name = "averageHzColumn";
			this.averageHzColumn.Visible = true;
			this.averageHzColumn.VisibleIndex = 9;
			// 
			// hiColumn
			// 
			this.hiColumn.Caption = "Hinst";
			this.hiColumn.FieldName = "Hi";
			this.hiColumn.Name = "hiColumn";
			this.hiColumn.Visible = true;
			this.hiColumn.VisibleIndex = 10;
			// 
			// averageZnColumn
			// 
			this.averageZnColumn.Caption = "Average Zn";
			this.averageZnColumn.FieldName = "AveZnSec";
			this.averageZnColumn.Name = "averageZnColumn";
			this.averageZnColumn.Visible = true;
			this.averageZnColumn.VisibleIndex = 11;
			// 
			// hrColumn
			// 
			this.hrColumn.Caption = "Hrefl";
			this.hrColumn.FieldName = "Hr";
			this.hrColumn.Name = "hrColumn";
			this.hrColumn.Visible = true;
			this.hrColumn.VisibleIndex = 12;
			// 
			// splitContainerControl1
			// 
			this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
			this.splitContainerControl1.Name = "splitContainerControl1";
			this.splitContainerControl1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainerControl1.Panel1
			// 
			this.splitContainerControl1.Panel1.Controls.Add(this.stationGridControl);
			// 
			// splitContainerControl1.Panel2
			// 
			this.splitContainerControl1.Panel2.Controls.Add(this.GridControlEx1);
			this.splitContainerControl1.Size = new System.Drawing.Size(790, 469);
			this.splitContainerControl1.SplitterDistance = 111;
			this.splitContainerControl1.TabIndex = 2;
			// 
			// stationGridControl
			// 
			this.stationGridControl.ContextMenuStrip = this.copyToClipboardContextMenuStrip;
			this.stationGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.stationGridControl.Location = new System.Drawing.Point(0, 0);
			this.stationGridControl.MainView = this.gridView3;
			this.stationGridControl.Name = "stationGridControl";
			this.stationGridControl.Size = new System.Drawing.Size(790, 111);
			this.stationGridControl.TabIndex = 2;
			this.stationGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView3});
			// 
			// copyToClipboardContextMenuStrip
			// 
			this.copyToClipboardContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copytoClipboardStationContextMenuItem});
			this.copyToClipboardContextMenuStrip.Name = "contextMenuStrip1";
			this.copyToClipboardContextMenuStrip.Size = new System.Drawing.Size(172, 26);
			// 
			// copytoClipboardStationContextMenuItem
			// 
			this.copytoClipboardStationContextMenuItem.Image = ((System.Drawing.Image)(ImageResources.GetBitmap01()));
			this.copytoClipboardStationContextMenuItem.Name = "copytoClipboardStationContextMenuItem";
			this.copytoClipboardStationContextMenuItem.Size = new System.Drawing.Size(171, 22);
			this.copytoClipboardStationContextMenuItem.Text = "Copy to Clipboard";
			this.copytoClipboardStationContextMenuItem.Click += new System.EventHandler(this.OnCopyToClipboardStationMeasurements);
			// 
			// gridView3
			// 
			this.gridView3.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.northingsColumn,
            this.eastingsStationColumn,
            this.heightsColumn,
            this.HiStationColumn,
            this.hrStationColumn,
            this.hamslColumn,
            this.rlsecColumn,
            this.rssecColumn,
            this.oriEastingsColumn,
            this.oriNorthingsColumn});
			this.gridView3.GridControl = this.stationGridControl;
			this.gridView3.Name = "gridView3";
			this.gridView3.OptionsBehavior.AllowIncrementalSearch = true;
			this.gridView3.OptionsBehavior.Editable = false;
			this.gridView3.OptionsBehavior.ReadOnly = true;
			this.gridView3.OptionsDetail.AllowExpandEmptyDetails = true;
			this.gridView3.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
			this.gridView3.OptionsDetail.EnableDetailToolTip = true;
			this.gridView3.OptionsDetail.SmartDetailHeight = true;
			this.gridView3.OptionsFilter.UseNewCustomFilterDialog = true;
			this.gridView3.OptionsNavigation.EnterMoveNextColumn = true;
			this.gridView3.OptionsSelection.MultiSelect = true;
			this.gridView3.OptionsView.EnableAppearanceEvenRow = true;
			this.gridView3.OptionsView.EnableAppearanceOddRow = true;
			this.gridView3.OptionsView.ShowGroupedColumns = true;
			this.gridView3.OptionsView.ShowGroupPanel = false;
			this.gridView3.OptionsView.ShowViewCaption = true;
			this.gridView3.ViewCaption = "Station Measurements";
			// 
			// northingsColumn
			// 
			this.northingsColumn.Caption = "Northings";
			this.northingsColumn.FieldName = "northings";
			this.northingsColumn.Name = "northingsColumn";
			this.northingsColumn.Visible = true;
			this.northingsColumn.VisibleIndex = 0;
			// 
			// eastingsStationColumn
			// 
			this.eastingsStationColumn.Caption = "Eastings";
			this.eastingsStationColumn.FieldName = "eastings";
			this.eastingsStationColumn.Name = "eastingsStationColumn";
			this.eastingsStationColumn.Visible = true;
			this.eastingsStationColumn.VisibleIndex = 1;
			// 
			// heightsColumn
			// 
			this.heightsColumn.Caption = "Heights";
			this.heightsColumn.FieldName = "heights";
			this.heightsColumn.Name = "heightsColumn";
			this.heightsColumn.Visible = true;
			this.heightsColumn.VisibleIndex = 2;
			// 
			// HiStationColumn
			// 
			this.HiStationColumn.Caption = "Hinst";
			this.HiStationColumn.FieldName = "Hi";
			this.HiStationColumn.Name = "HiStationColumn";
			this.HiStationColumn.Visible = true;
			this.HiStationColumn.VisibleIndex = 3;
			// 
			// hrStationColumn
			// 
			this.hrStationColumn.Caption = "Hrefl";
			this.hrStationColumn.FieldName = "Hr";
			this.hrStationColumn.Name = "hrStationColumn";
			this.hrStationColumn.Visible = true;
			this.hrStationColumn.VisibleIndex = 4;
			// 
			// hamslColumn
			// 
			this.hamslColumn.Caption = "Hamsl";
			this.hamslColumn.FieldName = "Hamsl";
			this.hamslColumn.Name = "hamslColumn";
			this.hamslColumn.Visible = true;
			this.hamslColumn.VisibleIndex = 5;
			// 
			// rlsecColumn
			// 
			this.rlsecColumn.Caption = "RLSEC";
			this.rlsecColumn.FieldName = "RLSEC";
			this.rlsecColumn.Name = "rlsecColumn";
			this.rlsecColumn.Visible = true;
			this.rlsecColumn.VisibleIndex = 6;
			// 
			// rssecColumn
			// 
			this.rssecColumn.Caption = "RSSEC";
			this.rssecColumn.FieldName = "RSSEC";
			this.rssecColumn.Name = "rssecColumn";
			this.rssecColumn.Visible = true;
			this.rssecColumn.VisibleIndex = 7;
			// 
			// oriEastingsColumn
			// 
			this.oriEastingsColumn.Caption = "OrigEast";
			this.oriEastingsColumn.FieldName = "OrigEast";
			this.oriEastingsColumn.Name = "oriEastingsColumn";
			this.oriEastingsColumn.Visible = true;
			this.oriEastingsColumn.VisibleIndex = 8;
			// 
			// oriNorthingsColumn
			// 
			this.oriNorthingsColumn.Caption = "OrigNorth";
			this.oriNorthingsColumn.FieldName = "OrigNorth";
			this.oriNorthingsColumn.Name = "oriNorthingsColumn";
			this.oriNorthingsColumn.Visible = true;
			this.oriNorthingsColumn.VisibleIndex = 9;
			// 
			// frmReadings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(790, 469);
			this.Controls.Add(this.splitContainerControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "frmReadings";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Station Readings";
			((System.ComponentModel.ISupportInitialize)(this.GridControlEx1)).EndInit();
			this.copydataContextMenuStrip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			this.splitContainerControl1.Panel1.ResumeLayout(false);
			this.splitContainerControl1.Panel2.ResumeLayout(false);
			this.splitContainerControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.stationGridControl)).EndInit();
			this.copyToClipboardContextMenuStrip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridView3)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// This handler is wired to the menu attached to the lower grid, so it copies the readings
		/// list.
		/// </summary>
		void OnCopyToClipboardMeasurements(object sender, System.EventArgs e)
		{
			// CopyToClipboard copies only selected rows, so everything is selected first; the
			// user's own selection is replaced.
			gridView1.SelectAll();
			gridView1.CopyToClipboard();
		}

		/// <summary>
		/// This handler is wired to the menu on the upper grid, so it copies from gridView3 and its
		/// station columns rather than the readings.
		/// </summary>
		void OnCopyToClipboardStationMeasurements(object sender, System.EventArgs e)
		{
			// Same as the lower grid: select all so the whole station row is copied, not just a
			// partial selection.
			gridView3.SelectAll();
			gridView3.CopyToClipboard();
		}
	}
}
