/*
 * A WinForms user control that shows a Histogram in two side-by-side panes: a vertical property
 * grid bound to the histogram's summary values and a bar chart of its buckets. Setting the
 * Histogram property rebinds the grid and rebuilds the chart's "Histogram" series. Each chart
 * point is tagged with its bucket so the mouse-move handler can show that bucket's range,
 * extremes, average and count as a tooltip. Context menus copy the chart as a PNG image or the
 * grid as tab-separated text, and the grid layout can be saved to and restored from a string.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using BrireLix.Spatial.Histograms;
using System.Drawing;
using System.Drawing.Imaging;
using DevExpress.XtraEditors;

namespace BrireLix.Spatial.Controls
{
	/// <summary>
	/// Provides Stats and display of underlying Histogram data.
	/// </summary>
	public class ucStats : UserControl
	{
		/// <summary>
		/// Backing field for Histogram; when it is null the chart series is shown with no points.
		/// </summary>
		private Histogram m_histogram;

		/// <summary>
		/// Initializes a new instance of the <see cref="ucStats"/> class.
		/// </summary>
		public ucStats()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Gets or sets the title of the histogram.
		/// </summary>
		/// <value>
		/// The title of the histogram.
		/// </value>
		public string HistogramTitle
		{
			get { return chart.Titles[0].Text; }
			set { chart.Titles[0].Text = value; }
		}

		/// <summary>
		/// Gets or sets the histogram to display.
		/// </summary>
		/// <value>
		/// The histogram.
		/// </value>
		public Histogram Histogram
		{
			get { return m_histogram; }
			set
			{
				m_histogram = value;

				// The histogram is wrapped in a one-element array so the grid shows it as a single
				// record, with each editor row reading one of its fields.
				this.grid.DataSource = new Histogram[] { Histogram };

				var xyDiagram = chart.Diagram as DevExpress.XtraCharts.XYDiagram;

				var series = chart.Series["Histogram"];

				// Without the series named "Histogram" the setter stops after rebinding the grid
				// and leaves the chart as it was.
				if (series == null) return;

				// The series stays hidden while its points are replaced and is shown again once
				// the new points are in.
				series.Visible = false;

				series.Points.Clear();

				var barView = series.View as DevExpress.XtraCharts.BarSeriesView;

				if (Histogram != null)
				{
					// Bar width comes from bucket 1's span alone, so every bucket is drawn as that
					// wide; a zero span, such as From = To = 5, falls back to 1 so the bars stay
					// visible.
					var barWidth = Histogram.Bucket(1).To - Histogram.Bucket(1).From;

					if (barWidth == 0)
						barWidth = 1;

					barView.BarWidth = barWidth;

					// Bucket 0 and the last bucket are never plotted; with BucketCount 10, buckets
					// 1 through 8 are drawn.
					for (int n = 1; n < Histogram.BucketCount - 1; n++)
					{
						var bucket = Histogram.Bucket(n);

						// Each bar sits at its bucket's midpoint, so a bucket from 10 to 20
						// holding 7 values becomes the point (15, 7).
						var seriesPoint = new DevExpress.XtraCharts.SeriesPoint((bucket.To + bucket.From) / 2, bucket.Count);

						// The tag lets toolTipMouseMove recover the bucket from the hit point.
						seriesPoint.Tag = bucket;

						series.Points.Add(seriesPoint);
					}
				}

				series.Visible = true;

				// Returns the X axis to automatic range so a zoom or scroll on the previous
				// histogram does not hide the new bars.
				xyDiagram.AxisX.VisualRange.Auto = true;

				return;
			}
		}
		/// <summary>
		/// Copies the histogram to the clipboard.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void CopyHistogram(object sender, EventArgs e)
		{
			var stream = new MemoryStream();

			chart.ExportToImage(stream, ImageFormat.Png);

			// The stream is rewound so Image.FromStream reads the PNG from its start.
			stream.Position = 0;

			using (var image = Image.FromStream(stream))
			{
				Clipboard.SetImage(image);
			}
		}
		/// <summary>
		/// Copies the details to the clipboard.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void CopyDetails(object sender, EventArgs e)
		{
			var stream = new MemoryStream();

			var options = new DevExpress.XtraPrinting.TextExportOptions("\t", System.Text.Encoding.Unicode);

			grid.ExportToText(stream, options);

			stream.Position = 0;

			// The buffer is decoded with the same Unicode encoding used for the export, and only
			// Length bytes are read because GetBuffer can return unused space past the data.
			Clipboard.SetText(Encoding.Unicode.GetString(stream.GetBuffer(), 0, (int)stream.Length));
		}

		/// <summary>
		/// Handles the MouseMove event of the chart control.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
		private void toolTipMouseMove(object sender, MouseEventArgs e)
		{
			// Find the chart's element under the mouse pointer.
			DevExpress.XtraCharts.ChartHitInfo hitInfo = chart.CalcHitInfo(e.Location.X, e.Location.Y);

			string currentTip = this.toolTip1.GetToolTip(chart);

			// The tip stays empty when the pointer is not over a bucket point, which clears the
			// tooltip.
			var tip = string.Empty;

			if (hitInfo.SeriesPoint != null)
			{
				var bucket = hitInfo.SeriesPoint.Tag as HistogramBucket;

				if (bucket != null)
				{
					// The "#,#" format prints nothing for zero, while Count uses "#,0" so an empty
					// bucket still shows "0".
					tip = "From: " + bucket.From.ToString("#,#") +
						Environment.NewLine + "To: " + bucket.To.ToString("#,#") +
						Environment.NewLine + "Min: " + bucket.Minimum.ToString("#,#") +
						Environment.NewLine + "Max: " + bucket.Maximum.ToString("#,#") +
						Environment.NewLine + "Avg: " + bucket.Average.ToString("#,#") +
						Environment.NewLine + "Count: " + bucket.Count.ToString("#,0");
				}
			}

			// The tooltip is only reset when its text changes rather than on every mouse move.
			if (tip != currentTip)
				toolTip1.SetToolTip(chart, tip);
		}
		/// <summary>
		/// Gets the layout string.
		/// </summary>
		/// <returns></returns>
		public string GetLayoutString()
		{
			var stream = new MemoryStream();

			grid.SaveLayoutToStream(stream);

			stream.Position = 0;

			// StreamReader decodes with its default UTF-8 encoding, the same one SetLayoutString
			// writes with.
			return new StreamReader(stream).ReadToEnd();
		}

		/// <summary>
		/// Sets the layout string.
		/// </summary>
		/// <param name="ser">The ser.</param>
		public void SetLayoutString(string ser)
		{
			var stream = new MemoryStream();

			var writer = new StreamWriter(stream);

			writer.Write(ser);

			// Flushing pushes the buffered characters into the stream before it is rewound for
			// reading.
			writer.Flush();

			stream.Position = 0;

			try
			{
				// Any exception while restoring a layout string is ignored.
				grid.RestoreLayoutFromStream(stream);
			}
			catch { }
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// The components container holds the context menus and tooltip created with it, so
			// disposing it releases them.
			if (disposing && (components != null)) { components.Dispose(); }
			base.Dispose(disposing);
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DevExpress.XtraCharts.XYDiagram xyDiagram1 = new DevExpress.XtraCharts.XYDiagram();
			DevExpress.XtraCharts.Series series1 = new DevExpress.XtraCharts.Series();
			DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel1 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
			DevExpress.XtraCharts.SideBySideBarSeriesView sideBySideBarSeriesView1 = new DevExpress.XtraCharts.SideBySideBarSeriesView();
			DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel2 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
			DevExpress.XtraCharts.RectangleGradientFillOptions rectangleGradientFillOptions1 = new DevExpress.XtraCharts.RectangleGradientFillOptions();
			DevExpress.XtraCharts.ChartTitle chartTitle1 = new DevExpress.XtraCharts.ChartTitle();
			this.chart = new DevExpress.XtraCharts.ChartControl();
			this.chartContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.copyChartToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.grid = new DevExpress.XtraVerticalGrid.VGridControl();
			this.gridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editorRow1 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
			this.editorRow2 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
			this.editorRow4 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
			this.editorRow3 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
			this.editorRow7 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
			this.editorRow9 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
			this.editorRow6 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
			this.editorRow8 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
			this.editorRow5 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.panelControl1 = new System.Windows.Forms.Panel();
			this.splitter1 = new DevExpress.XtraEditors.SplitContainerControl();
			((System.ComponentModel.ISupportInitialize)(this.chart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(xyDiagram1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(series1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel2)).BeginInit();
			this.chartContextMenu.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.gridContextMenu.SuspendLayout();
			this.panelControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitter1)).BeginInit();
			this.splitter1.SuspendLayout();
			this.SuspendLayout();
			// 
			// chart
			// 
			this.chart.AnimationStartMode = DevExpress.XtraCharts.ChartAnimationMode.UserDefined;
			this.chart.Breadcrumbs.Visibility = DevExpress.Utils.DefaultBoolean.True;
			this.chart.ContextMenuStrip = this.chartContextMenu;
			xyDiagram1.AxisY.Label.TextPattern = "{V}";
			xyDiagram1.EnableAxisXScrolling = true;
			xyDiagram1.EnableAxisXZooming = true;
			this.chart.Diagram = xyDiagram1;
			this.chart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chart.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Gradient;
			rectangleGradientFillOptions1.GradientMode = DevExpress.XtraCharts.RectangleGradientMode.LeftToRight;
			this.chart.FillStyle.Options = rectangleGradientFillOptions1;
			this.chart.Legend.Name = "Default Legend";
			this.chart.Legend.Visibility = DevExpress.Utils.DefaultBoolean.False;
			this.chart.Location = new System.Drawing.Point(0, 0);
			this.chart.Name = "chart";
			this.chart.SelectionMode = DevExpress.XtraCharts.ElementSelectionMode.Extended;
			this.chart.SeriesSelectionMode = DevExpress.XtraCharts.SeriesSelectionMode.Point;
			series1.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
			sideBySideBarSeriesLabel1.LineVisibility = DevExpress.Utils.DefaultBoolean.True;
			sideBySideBarSeriesLabel1.TextPattern = "{V}";
			series1.Label = sideBySideBarSeriesLabel1;
			series1.Name = "Histogram";
			sideBySideBarSeriesView1.BarWidth = 1D;
			series1.View = sideBySideBarSeriesView1;
			this.chart.SeriesSerializable = new DevExpress.XtraCharts.Series[] {
        series1};
			sideBySideBarSeriesLabel2.LineVisibility = DevExpress.Utils.DefaultBoolean.True;
			sideBySideBarSeriesLabel2.TextPattern = "{V}";
			this.chart.SeriesTemplate.Label = sideBySideBarSeriesLabel2;
			this.chart.Size = new System.Drawing.Size(569, 407);
			this.chart.TabIndex = 2;
			chartTitle1.Text = "No Title";
			this.chart.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] {
        chartTitle1});
			this.chart.MouseMove += new System.Windows.Forms.MouseEventHandler(this.toolTipMouseMove);
			// 
			// chartContextMenu
			// 
			this.chartContextMenu.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.chartContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyChartToClipboardToolStripMenuItem});
			this.chartContextMenu.Name = "contextMenuStrip1";
			this.chartContextMenu.Size = new System.Drawing.Size(103, 26);
			// 
			// copyChartToClipboardToolStripMenuItem
			// 
			this.copyChartToClipboardToolStripMenuItem.Name = "copyChartToClipboardToolStripMenuItem";
			this.copyChartToClipboardToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
			this.copyChartToClipboardToolStripMenuItem.Text = "Copy";
			this.copyChartToClipboardToolStripMenuItem.Click += new System.EventHandler(this.CopyHistogram);
			// 
			// grid
			// 
			this.grid.BandsInterval = 1;
			this.grid.ContextMenuStrip = this.gridContextMenu;
			this.grid.Cursor = System.Windows.Forms.Cursors.SizeNS;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.LayoutStyle = DevExpress.XtraVerticalGrid.LayoutViewStyle.BandsView;
			this.grid.Location = new System.Drawing.Point(0, 0);
			this.grid.Name = "grid";
			this.grid.OptionsView.FixedLineWidth = 1;
			this.grid.RecordWidth = 98;
			this.grid.RowHeaderWidth = 102;
			this.grid.Rows.AddRange(new DevExpress.XtraVerticalGrid.Rows.BaseRow[] {
            this.editorRow1,
            this.editorRow2,
            this.editorRow4,
            this.editorRow3,
            this.editorRow8,
            this.editorRow7,
            this.editorRow9,
            this.editorRow6,
            this.editorRow5});
			this.grid.Size = new System.Drawing.Size(160, 407);
			this.grid.TabIndex = 6;
			// 
			// gridContextMenu
			// 
			this.gridContextMenu.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.gridContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem});
			this.gridContextMenu.Name = "contextMenuStrip1";
			this.gridContextMenu.Size = new System.Drawing.Size(103, 26);
			// 
			// copyToolStripMenuItem
			// 
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			this.copyToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
			this.copyToolStripMenuItem.Text = "Copy";
			this.copyToolStripMenuItem.Click += new System.EventHandler(this.CopyDetails);
			// 
			// editorRow1
			// 
			this.editorRow1.Name = "m_title";
			this.editorRow1.Properties.Caption = "Title";
			this.editorRow1.Properties.FieldName = "Title";
			this.editorRow1.Properties.ReadOnly = true;
			// 
			// editorRow2
			// 
			this.editorRow2.Name = "m_total";
			this.editorRow2.Properties.Caption = "Total";
			this.editorRow2.Properties.FieldName = "TotalCount";
			this.editorRow2.Properties.Format.FormatString = "#,#";
			this.editorRow2.Properties.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.editorRow2.Properties.ReadOnly = true;
			// 
			// editorRow4
			// 
			this.editorRow4.Name = "m_min";
			this.editorRow4.Properties.Caption = "Minimum";
			this.editorRow4.Properties.FieldName = "Minimum";
			this.editorRow4.Properties.Format.FormatString = "#,#";
			this.editorRow4.Properties.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
			// 
			// editorRow3
			// 
			this.editorRow3.Height = 16;
			this.editorRow3.Name = "m_max";
			this.editorRow3.Properties.Caption = "Maximum";
			this.editorRow3.Properties.FieldName = "Maximum";
			this.editorRow3.Properties.Format.FormatString = "#,#";
			this.editorRow3.Properties.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.editorRow3.Properties.ReadOnly = true;
			// 
			// editorRow7
			// 
			this.editorRow7.Name = "m_avg";
			this.editorRow7.Properties.Caption = "Average";
			this.editorRow7.Properties.FieldName = "Average";
			this.editorRow7.Properties.Format.FormatString = "#,#";
			this.editorRow7.Properties.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.editorRow7.Properties.ReadOnly = true;
			// 
			// editorRow9
			// 
			this.editorRow9.Name = "m_sum";
			this.editorRow9.Properties.Caption = "Sum";
			this.editorRow9.Properties.FieldName = "Sum";
			this.editorRow9.Properties.Format.FormatString = "#,#";
			this.editorRow9.Properties.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.editorRow9.Properties.ReadOnly = true;
			// 
			// editorRow6
			// 
			this.editorRow6.Height = 16;
			this.editorRow6.Name = "m_std";
			this.editorRow6.Properties.Caption = "StDev";
			this.editorRow6.Properties.FieldName = "StDev";
			this.editorRow6.Properties.Format.FormatString = "#,#";
			this.editorRow6.Properties.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.editorRow6.Properties.ReadOnly = true;
			// 
			// editorRow8
			// 
			this.editorRow8.Name = "editorRow8";
			this.editorRow8.Properties.Caption = "Distinct";
			this.editorRow8.Properties.FieldName = "Distinct";
			this.editorRow8.Properties.Format.FormatString = "#,#";
			this.editorRow8.Properties.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.editorRow8.Properties.ReadOnly = true;
			// 
			// editorRow5
			// 
			this.editorRow5.Name = "editorRow5";
			this.editorRow5.Properties.Caption = "Bucket Size";
			this.editorRow5.Properties.FieldName = "BucketSize";
			this.editorRow5.Properties.Format.FormatString = "#,#";
			this.editorRow5.Properties.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.editorRow5.Properties.ToolTip = "Editable if available";
			// 
			// toolTip1
			// 
			this.toolTip1.IsBalloon = true;
			// 
			// panelControl1
			// 
			this.panelControl1.Controls.Add(this.splitter1);
			this.panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelControl1.Location = new System.Drawing.Point(0, 0);
			this.panelControl1.Margin = new System.Windows.Forms.Padding(2);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new System.Drawing.Size(739, 407);
			this.panelControl1.TabIndex = 7;
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitter1.Location = new System.Drawing.Point(0, 0);
			this.splitter1.Name = "splitter1";
			// 
			// splitter1.Panel1
			// 
			this.splitter1.Panel1.Controls.Add(this.grid);
			this.splitter1.Panel1.Text = "Panel1";
			// 
			// splitter1.Panel2
			// 
			this.splitter1.Panel2.Controls.Add(this.chart);
			this.splitter1.Panel2.Text = "Panel2";
			this.splitter1.Size = new System.Drawing.Size(739, 407);
			this.splitter1.SplitterPosition = 160;
			this.splitter1.TabIndex = 7;
			// 
			// ucHistogram
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelControl1);
			this.Name = "ucHistogram";
			this.Size = new System.Drawing.Size(739, 407);
			((System.ComponentModel.ISupportInitialize)(xyDiagram1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(series1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chart)).EndInit();
			this.chartContextMenu.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.gridContextMenu.ResumeLayout(false);
			this.panelControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitter1)).EndInit();
			this.splitter1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private DevExpress.XtraCharts.ChartControl chart;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraVerticalGrid.VGridControl grid;
		/// <summary>
		/// Each editor row reads the Histogram property named by its FieldName; their display order
		/// is the one given to grid.Rows in InitializeComponent.
		/// </summary>
		private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow1;
		private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow2;
		private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow4;
		private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow3;
		private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow7;
		private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow9;
		private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow6;
		private System.Windows.Forms.ContextMenuStrip chartContextMenu;
		private System.Windows.Forms.ToolStripMenuItem copyChartToClipboardToolStripMenuItem;
		private System.Windows.Forms.ContextMenuStrip gridContextMenu;
		private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
		private System.Windows.Forms.ToolTip toolTip1;
		private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow8;
		private System.Windows.Forms.Panel panelControl1;
		private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow5;
		private SplitContainerControl splitter1;
	}
}
