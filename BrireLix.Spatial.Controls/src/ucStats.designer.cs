namespace BrireLix.Spatial.Controls
{
    partial class ucStats
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraCharts.ChartControl chtHistogram;
        private DevExpress.XtraVerticalGrid.VGridControl vgStats;
        DevExpress.XtraVerticalGrid.Rows.EditorRow vgrCount;
        DevExpress.XtraVerticalGrid.Rows.EditorRow vgrMean;
        DevExpress.XtraVerticalGrid.Rows.EditorRow vgrMedian;
        DevExpress.XtraVerticalGrid.Rows.EditorRow vgrVariance;
        DevExpress.XtraVerticalGrid.Rows.EditorRow vgrStdDev;
        DevExpress.XtraVerticalGrid.Rows.EditorRow vgMinimum;
        DevExpress.XtraVerticalGrid.Rows.EditorRow vgMaximum;
        private System.Windows.Forms.ContextMenuStrip ctxHistogram;
        private System.Windows.Forms.ToolStripMenuItem copyHistogramCtxMnu;
        private System.Windows.Forms.ContextMenuStrip ctxGrid;
        private System.Windows.Forms.ToolStripMenuItem copyGridCtxMnu;
        private System.Windows.Forms.ToolTip ttMain;
        DevExpress.XtraVerticalGrid.Rows.EditorRow vgrSum;
        private System.Windows.Forms.Panel pnlMain;
        DevExpress.XtraVerticalGrid.Rows.EditorRow vgDistinct;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraCharts.XYDiagram xyDiagram3 = new DevExpress.XtraCharts.XYDiagram();
            DevExpress.XtraCharts.RectangleGradientFillOptions rectangleGradientFillOptions3 = new DevExpress.XtraCharts.RectangleGradientFillOptions();
            DevExpress.XtraCharts.Series series3 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel3 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
            DevExpress.XtraCharts.SideBySideBarSeriesView sideBySideBarSeriesView1 = new DevExpress.XtraCharts.SideBySideBarSeriesView();
            DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel4 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
            DevExpress.XtraCharts.ChartTitle chartTitle1 = new DevExpress.XtraCharts.ChartTitle();
            this.chtHistogram = new DevExpress.XtraCharts.ChartControl();
            this.ctxHistogram = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyHistogramCtxMnu = new System.Windows.Forms.ToolStripMenuItem();
            this.vgStats = new DevExpress.XtraVerticalGrid.VGridControl();
            this.ctxGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyGridCtxMnu = new System.Windows.Forms.ToolStripMenuItem();
            this.vgrCount = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.vgrMean = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.vgrSum = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.vgrMedian = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.vgrVariance = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.vgrStdDev = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.vgMinimum = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.vgMaximum = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.vgDistinct = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.pnlMain = new System.Windows.Forms.Panel();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            ((System.ComponentModel.ISupportInitialize)(this.chtHistogram)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel4)).BeginInit();
            this.ctxHistogram.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vgStats)).BeginInit();
            this.ctxGrid.SuspendLayout();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // chtHistogram
            // 
            this.chtHistogram.AnimationStartMode = DevExpress.XtraCharts.ChartAnimationMode.OnDataLoad;
            this.chtHistogram.Breadcrumbs.Visibility = DevExpress.Utils.DefaultBoolean.True;
            this.chtHistogram.ContextMenuStrip = this.ctxHistogram;
            xyDiagram3.AxisX.Label.TextPattern = "{A:G}";
            xyDiagram3.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram3.AxisY.Label.TextPattern = "{V:G}";
            xyDiagram3.AxisY.VisibleInPanesSerializable = "-1";
            xyDiagram3.EnableAxisXScrolling = true;
            xyDiagram3.EnableAxisXZooming = true;
            this.chtHistogram.Diagram = xyDiagram3;
            this.chtHistogram.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chtHistogram.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Gradient;
            rectangleGradientFillOptions3.GradientMode = DevExpress.XtraCharts.RectangleGradientMode.LeftToRight;
            this.chtHistogram.FillStyle.Options = rectangleGradientFillOptions3;
            this.chtHistogram.Legend.Name = "Default Legend";
            this.chtHistogram.Legend.Visibility = DevExpress.Utils.DefaultBoolean.False;
            this.chtHistogram.Location = new System.Drawing.Point(0, 0);
            this.chtHistogram.Name = "chtHistogram";
            this.chtHistogram.SelectionMode = DevExpress.XtraCharts.ElementSelectionMode.Extended;
            this.chtHistogram.SeriesSelectionMode = DevExpress.XtraCharts.SeriesSelectionMode.Point;
            series3.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
            sideBySideBarSeriesLabel3.LineVisibility = DevExpress.Utils.DefaultBoolean.True;
            sideBySideBarSeriesLabel3.TextPattern = "{V:G}";
            series3.Label = sideBySideBarSeriesLabel3;
            series3.Name = "Histogram";
            sideBySideBarSeriesView1.BarWidth = 1;
            series3.View = sideBySideBarSeriesView1;
            this.chtHistogram.SeriesSerializable = new DevExpress.XtraCharts.Series[] {
        series3};
            sideBySideBarSeriesLabel4.LineVisibility = DevExpress.Utils.DefaultBoolean.True;
            sideBySideBarSeriesLabel4.TextPattern = "{V:G}";
            this.chtHistogram.SeriesTemplate.Label = sideBySideBarSeriesLabel4;
            this.chtHistogram.Size = new System.Drawing.Size(569, 407);
            this.chtHistogram.TabIndex = 2;
            chartTitle1.Text = "No Data";
            this.chtHistogram.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] {
            chartTitle1});
            this.chtHistogram.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chtHistogram_MouseMove);
            // 
            // ctxHistogram
            // 
            this.ctxHistogram.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctxHistogram.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyHistogramCtxMnu});
            this.ctxHistogram.Name = "ctxHistogram";
            this.ctxHistogram.Size = new System.Drawing.Size(103, 26);
            // 
            // copyHistogramCtxMnu
            // 
            this.copyHistogramCtxMnu.Name = "copyHistogramCtxMnu";
            this.copyHistogramCtxMnu.Size = new System.Drawing.Size(102, 22);
            this.copyHistogramCtxMnu.Text = "Copy";
            this.copyHistogramCtxMnu.Click += new System.EventHandler(this.copyHistogramCtxMnu_Click);
            // 
            // vgStats
            // 
            this.vgStats.BandsInterval = 1;
            this.vgStats.ContextMenuStrip = this.ctxGrid;
            this.vgStats.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.vgStats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vgStats.LayoutStyle = DevExpress.XtraVerticalGrid.LayoutViewStyle.SingleRecordView;
            this.vgStats.Location = new System.Drawing.Point(0, 0);
            this.vgStats.Name = "vgStats";
            this.vgStats.OptionsView.FixedLineWidth = 1;
            this.vgStats.RecordWidth = 98;
            this.vgStats.RowHeaderWidth = 102;
            this.vgStats.Rows.AddRange(new DevExpress.XtraVerticalGrid.Rows.BaseRow[] {
            this.vgrCount,
            this.vgrMean,
            this.vgrSum,
            this.vgrMedian,
            this.vgrVariance,
            this.vgrStdDev,
            this.vgMinimum,
            this.vgMaximum,
            this.vgDistinct});
            this.vgStats.Size = new System.Drawing.Size(160, 407);
            this.vgStats.TabIndex = 6;
            // 
            // ctxGrid
            // 
            this.ctxGrid.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctxGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyGridCtxMnu});
            this.ctxGrid.Name = "ctxGrid";
            this.ctxGrid.Size = new System.Drawing.Size(103, 26);
            // 
            // copyGridCtxMnu
            // 
            this.copyGridCtxMnu.Name = "copyGridCtxMnu";
            this.copyGridCtxMnu.Size = new System.Drawing.Size(102, 22);
            this.copyGridCtxMnu.Text = "Copy";
            this.copyGridCtxMnu.Click += new System.EventHandler(this.copyGridCtxMnu_Click);
            // 
            // vgrCount
            // 
            this.vgrCount.Name = "vgrCount";
            this.vgrCount.Properties.Caption = "Count";
            this.vgrCount.Properties.FieldName = "Count";
            this.vgrCount.Properties.ReadOnly = true;
            // 
            // vgrMean
            // 
            this.vgrMean.Name = "vgrMean";
            this.vgrMean.Properties.Caption = "Mean";
            this.vgrMean.Properties.FieldName = "Average";
            this.vgrMean.Properties.Format.FormatString = "0.00";
            this.vgrMean.Properties.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.vgrMean.Properties.ReadOnly = true;
            // 
            // vgrSum
            // 
            this.vgrSum.Name = "vgrSum";
            this.vgrSum.Properties.Caption = "Sum";
            this.vgrSum.Properties.FieldName = "Sum";
            this.vgrSum.Properties.Format.FormatString = "0.00";
            this.vgrSum.Properties.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // vgrMedian
            // 
            this.vgrMedian.Height = 16;
            this.vgrMedian.Name = "vgrMedian";
            this.vgrMedian.Properties.Caption = "Median";
            this.vgrMedian.Properties.FieldName = "Median";
            this.vgrMedian.Properties.Format.FormatString = "0.00";
            this.vgrMedian.Properties.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.vgrMedian.Properties.ReadOnly = true;
            // 
            // vgrVariance
            // 
            this.vgrVariance.Name = "vgrVariance";
            this.vgrVariance.Properties.Caption = "Variance";
            this.vgrVariance.Properties.FieldName = "Variance";
            this.vgrVariance.Properties.Format.FormatString = "0.00";
            this.vgrVariance.Properties.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.vgrVariance.Properties.ReadOnly = true;
            // 
            // vgrStdDev
            // 
            this.vgrStdDev.Name = "vgrStdDev";
            this.vgrStdDev.Properties.Caption = "StdDev";
            this.vgrStdDev.Properties.FieldName = "StdDev";
            this.vgrStdDev.Properties.Format.FormatString = "0.00";
            this.vgrStdDev.Properties.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.vgrStdDev.Properties.ReadOnly = true;
            // 
            // vgMinimum
            // 
            this.vgMinimum.Name = "vgMinimum";
            this.vgMinimum.Properties.Caption = "Minimum";
            this.vgMinimum.Properties.FieldName = "Minimum";
            this.vgMinimum.Properties.Format.FormatString = "0.00";
            this.vgMinimum.Properties.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.vgMinimum.Properties.ReadOnly = true;
            // 
            // vgMaximum
            // 
            this.vgMaximum.Height = 16;
            this.vgMaximum.Name = "vgMaximum";
            this.vgMaximum.Properties.Caption = "Maximum";
            this.vgMaximum.Properties.FieldName = "Maximum";
            this.vgMaximum.Properties.Format.FormatString = "0.00";
            this.vgMaximum.Properties.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.vgMaximum.Properties.ReadOnly = true;
            // 
            // vgDistinct
            // 
            this.vgDistinct.Name = "vgDistinct";
            this.vgDistinct.Properties.Caption = "Distinct";
            this.vgDistinct.Properties.FieldName = "UniqueCount";
            this.vgDistinct.Properties.Format.FormatString = "n0";
            this.vgDistinct.Properties.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.vgDistinct.Properties.ToolTip = "Number of distinct values";
            // 
            // ttMain
            // 
            this.ttMain.IsBalloon = true;
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.splitContainerControl1);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Margin = new System.Windows.Forms.Padding(2);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(739, 407);
            this.pnlMain.TabIndex = 7;
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl1.Name = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            this.splitContainerControl1.Panel1.Controls.Add(this.vgStats);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            // 
            // splitContainerControl1.Panel2
            // 
            this.splitContainerControl1.Panel2.Controls.Add(this.chtHistogram);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(739, 407);
            this.splitContainerControl1.SplitterPosition = 160;
            this.splitContainerControl1.TabIndex = 7;
            // 
            // ucStats
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlMain);
            this.Name = "ucStats";
            this.Size = new System.Drawing.Size(739, 407);
            ((System.ComponentModel.ISupportInitialize)(xyDiagram3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chtHistogram)).EndInit();
            this.ctxHistogram.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vgStats)).EndInit();
            this.ctxGrid.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
