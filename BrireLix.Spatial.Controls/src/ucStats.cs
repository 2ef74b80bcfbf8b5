/*
 * Shows the statistics of one Histogram object in a property grid next to a bar chart of its
 * buckets. Setting the Histogram property binds the grid and rebuilds the chart points. Each point
 * carries its bucket, and the mouse-move handler reads it back for the tooltip. Context-menu
 * handlers copy the chart as a PNG image or the grid as tab-separated text to the clipboard.
 * GetLayoutString and SetLayoutString round-trip the grid layout as a string.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// User Control for showing statistics and a histogram for all core data types
    /// </summary>
    public partial class ucStats : System.Windows.Forms.UserControl
    {
        private Histogram _Histogram;

        /// <summary>
        /// Reads and writes the first chart title, which starts as "No Data".
        /// </summary>
        public string HistogramTitle { get { return ((DevExpress.XtraCharts.Title)chtHistogram.Titles[0]).Text; } set { ((DevExpress.XtraCharts.Title)chtHistogram.Titles[0]).Text = value; } }

        public ucStats()
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();
        }
         /// <summary>
        /// Get/Set the histogram object to display
        /// </summary>
        public Histogram Histogram
        {
            get { return _Histogram; }
            set
            {
                _Histogram = value;
                // The grid is bound to a one-element array, so the single record view shows one
                // record. Each row's FieldName picks a property of the histogram, such as Count,
                // Average or UniqueCount.
                this.vgStats.DataSource = new Histogram[] { _Histogram };
                var diagram = this.chtHistogram.Diagram;
                var series = chtHistogram.Series["Histogram"];

                // If no series is named "Histogram", the grid is still updated but the chart is
                // left unchanged.
                if ((object)series == null) return;
                // The series stays hidden while its points are rebuilt and is shown again after
                // the loop, even when the histogram is null and no points are added.
                series.Visible = false;

                series.Points.Clear();

                var barView = series.View as DevExpress.XtraCharts.BarSeriesView;

                if (_Histogram != null)
                {
                    // The bar width for every bar is taken from the width of bucket 1.
                    double barWidth = this._Histogram.Bucket(1).To - this._Histogram.Bucket(1).From;
                    // A zero width falls back to 1 so the bars keep a visible width.
                    if (barWidth == 0.0) barWidth = 1.0;
                    barView.BarWidth = barWidth;

                    // The first and last buckets are skipped. For example, with a BucketCount of
                    // 12, buckets 1 to 10 are drawn.
                    for (int i = 1; i < _Histogram.BucketCount - 1; i++)
                    {
                        var h = _Histogram.Bucket(i);
                        // Each bar is placed at the midpoint of its bucket, so From 10 and To 20
                        // gives an argument of 15. The bar height is the bucket count.
                        var point = new DevExpress.XtraCharts.SeriesPoint((h.To + h.From) / 2, h.Count);
                        // The bucket is stored on the point so that chtHistogram_MouseMove can
                        // show its range and figures.
                        point.Tag = h;
                        series.Points.Add(point);
                    }
                }
                
                series.Visible = true;

                ((DevExpress.XtraCharts.XYDiagram)this.chtHistogram.Diagram).AxisX.VisualRange.Auto = true;
            
            }
        }

        private void copyHistogramCtxMnu_Click(object sender, EventArgs e)
        {
            var stream = new MemoryStream();
            // Export the chart and save it as an image in PNG format.
            this.chtHistogram.ExportToImage(stream, DevExpress.Drawing.DXImageFormat.Png);

            // The stream is rewound after export so the image is read from its start.
            stream.Position = 0;
            var image = System.Drawing.Image.FromStream(stream);
            System.Windows.Forms.Clipboard.SetImage(image);
            image.Dispose();
            stream.Dispose();

        }
        private void copyGridCtxMnu_Click(object sender, EventArgs e)
        {
            var stream = new MemoryStream();
            // Exports the grid as tab-separated Unicode text, which is decoded below with the same
            // encoding.
            var exportOptions = new DevExpress.XtraPrinting.TextExportOptions("\t");
            exportOptions.Encoding = System.Text.Encoding.Unicode;
            this.vgStats.ExportToText(stream, exportOptions);

            stream.Position = 0;
            var text = System.Text.Encoding.Unicode.GetString(stream.GetBuffer(), 0, (int)stream.Length);
            System.Windows.Forms.Clipboard.SetText(text);

        }

        private void chtHistogram_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            var toolTip = this.ttMain.GetToolTip(this.chtHistogram);
            var hit = chtHistogram.CalcHitInfo(e.Location.X, e.Location.Y);
            string newToolTip = "";
            if (hit.SeriesPoint != null)
            {
                var histogram = hit.SeriesPoint.Tag as HistogramBucket;
                if (histogram != null)
                    newToolTip = string.Format("From: {0}\r\nTo: {1}\r\nMin: {2}\r\nMax: {3}\r\nAverage: {4}\r\n"
                        , histogram.From.ToString("0.00")
                        , histogram.To.ToString("0.00")
                        , histogram.Minimum.ToString("0.00")
                        , histogram.Maximum.ToString("0.00")
                        , histogram.Average.ToString("0.00")
                        );
            }
            // SetToolTip is called only when the text changes, so moving within the same bar
            // leaves the tooltip as it is. Moving off a bar clears it to an empty string.
            if (newToolTip != toolTip)
                this.ttMain.SetToolTip(this.chtHistogram, newToolTip);
        }

        public string GetLayoutString()
        {
            var ms = new MemoryStream();
            this.vgStats.SaveLayoutToStream(ms);
            ms.Position = 0;
            // Reads back the layout that the grid wrote to the stream, as a string.
            return (new StreamReader(ms)).ReadToEnd();

        }
        public void SetLayoutString(string ser)
        {
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = new StreamWriter(ms);
            sw.Write(ser);
            sw.Flush();
            ms.Position = 0;
            // If the string cannot be restored as a layout, the error is swallowed and the grid
            // keeps its current layout.
            try
            {
                this.vgStats.RestoreLayoutFromStream(ms);
            }
            catch { }
        }
    }
}
