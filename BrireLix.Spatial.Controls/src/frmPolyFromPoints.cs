/*
 * Builds outline polygons from the valid highlighted geometries of Manager and places them in
 * Manager.NewObjectlayer. The button handler takes each geometry's centroid, buffers those points,
 * triangulates them into a TIN and keeps the TIN boundary edges up to a length limit set by the
 * slider. Each boundary line becomes one polygon in a shared MultiPolygon, which is added to the
 * layer and recorded for undo. The tin, histogram and polygons fields carry state from the button
 * handler to the slider handler, so the slider only acts after a successful build. Manager must be
 * assigned before either handler runs, since both use it without a null check.
 */
using BrireLix.Spatial.VU;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// A tool window that turns the selected features into outline polygons in
    /// Manager.NewObjectlayer. The build is recorded for undo, and the slider then reshapes the
    /// outline live.
    /// </summary>
    public class frmPolyFromPoints : global::System.Windows.Forms.Form
    {
        /// <summary>
        /// Backing field for Manager. Both event handlers read it directly, so a click before it is
        /// assigned throws.
        /// </summary>
        private SceneManager manager;

        /// <summary>
        /// Built on each click and kept so the slider can recompute the boundary without
        /// triangulating again.
        /// </summary>
        private global::BrireLix.Spatial.SqlServer.TinZ tin;

        /// <summary>
        /// Its Minimum and Maximum are the edge-length range that the slider's 0–100 value is
        /// mapped onto.
        /// </summary>
        private global::BrireLix.Spatial.SqlServer.Histogram histogram;

        /// <summary>
        /// The single MultiPolygon that sits in the layer. It is null until the first successful
        /// build, and each later click deletes it from the layer and replaces it with a new
        /// instance.
        /// </summary>
        private MultiPolygon polygons;

        private global::System.ComponentModel.IContainer components;

        private global::System.Windows.Forms.Label lblThresholdTop;

        private global::System.Windows.Forms.NumericUpDown nudThresholdTop;

        private global::DevExpress.XtraEditors.SimpleButton btnMakePolygons;

        private global::System.Windows.Forms.Label label2;

        private global::System.Windows.Forms.ToolTip toolTip;

        private global::System.Windows.Forms.Label lblBufferWidth;

        private global::System.Windows.Forms.NumericUpDown nudBufferWidth;

        private global::DevExpress.XtraEditors.ZoomTrackBarControl trackEdgeLimit;

        private global::System.Windows.Forms.Label lblZoomHint;

        public frmPolyFromPoints()
        {
            this.InitializeComponent();
        }

        public SceneManager Manager
        {
            get
            {
                return this.manager;
            }
            set
            {
                this.manager = value;
            }
        }

        private void btnMakePolygons_Click(object e, EventArgs g)
        {
            if (this.Manager.NewObjectlayer == null)
            {
                global::System.Windows.Forms.MessageBox.Show("Select a new boundary layer");
                return;
            }
            // Only valid highlighted geometries are counted. Each of them contributes its centroid
            // as a single point.
            global::System.Collections.Generic.IEnumerable<Geometry> selected = from x in this.Manager.HighlightedGeometries()
                                                                                where x.IsValid()
                                                                                select x;
            int count = selected.Count<Geometry>();
            if (count == 0)
            {
                global::System.Windows.Forms.MessageBox.Show("Nothing selected");
                return;
            }
            // Triangulation needs more than one point, so this case is rejected before any work is
            // done.
            if (count == 1)
            {
                global::System.Windows.Forms.MessageBox.Show("Can't build a TIN with one point");
                return;
            }
            global::System.Windows.Forms.Cursor.Current = global::System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                // Each centroid's BasePoint3D is reduced by Project() to an SPoint2D, the point
                // type that the buffer and TIN calls take.
                global::System.Collections.Generic.List<global::BrireLix.Spatial.SqlServer.SPoint2D> list = new global::System.Collections.Generic.List<global::BrireLix.Spatial.SqlServer.SPoint2D>();
                foreach (Geometry geometry in selected)
                {
                    list.Add(geometry.BaseObject().Centroid().BasePoint3D.Project());
                }
                double bufferDistance;
                // In geographic coordinates the metre value is converted to degrees. For example,
                // 5 m becomes 5 / MetersPerDegree. Without this step a degree-based layer would
                // get a buffer that is far too wide.
                if (manager.ProjectionData.IsProjected)
                    bufferDistance = (double)this.nudThresholdTop.Value;
                else
                    bufferDistance = (double)this.nudThresholdTop.Value / global::BrireLix.Spatial.CoordinateTransformation.MetersPerDegree;
                // nudBufferWidth is limited to 2–16 by the control and defaults to 6. It is passed
                // as an integer, so it can never be fractional.
                global::System.Collections.Generic.IEnumerable<global::BrireLix.Spatial.SqlServer.SPoint2D> bufferedPoints = global::BrireLix.Spatial.SqlServer.GeometryOps.BufferredPoints(list, bufferDistance, (int)this.nudBufferWidth.Value);
                // The TIN is built from the buffered points, not from the centroids alone.
                this.tin = global::BrireLix.Spatial.SqlServer.TinZ.BuildFrom2DPoints(bufferedPoints);
                this.histogram = this.tin.GetEdgeLengthHistogram(10);
                // Maps the slider's 0–100 value linearly onto the observed edge-length range. With
                // min 2.0, max 12.0 and the default 80, the limit is 2 + 10 × 0.8 = 10.0. At 0
                // only edges of the shortest length can pass, and at 100 every edge passes.
                double edgeLimit = this.histogram.Minimum + (this.histogram.Maximum - this.histogram.Minimum) * (double)this.trackEdgeLimit.Value / 100.0;
                // The cast gives null for any other result type, and the loop below would then
                // throw into the catch.
                MultiLineString obj = this.tin.GetBoundaryEdgeLengthLimit(edgeLimit).Project2D() as MultiLineString;
                // Rebuilding replaces the polygons from the previous click in the layer. Without
                // this delete, each click would leave an extra copy behind.
                if (this.polygons != null)
                {
                    this.Manager.NewObjectlayer.DeleteGeometry(this.polygons);
                }
                this.polygons = new MultiPolygon();
                foreach (LineString line in obj.Objects)
                {
                    Polygon item = new Polygon(new LineString[]
                    {
                        line
                    });
                    this.polygons.Add(item);
                }
                // The geometry is added to the layer before the undo row is written as Added, and
                // the scenes are redrawn last, so the redraw shows the new polygons.
                this.Manager.NewObjectlayer.AddGeometry(this.polygons, null);
                this.Manager.SetUndoRow(global::BrireLix.Spatial.VU.UndoItem.State.Added, this.polygons, "Make polygons from points");
                this.Manager.RefreshScenes();
            }
            catch (Exception ex)
            {
                // Any failure in buffering, triangulation or a layer call is reported in a message
                // box. The cursor is still reset afterwards.
                global::System.Windows.Forms.MessageBox.Show("Something went wrong: " + ex.Message);
            }
            global::System.Windows.Forms.Cursor.Current = global::System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Fires while the slider moves and rebuilds the outline from the stored TIN, without
        /// buffering or triangulating again.
        /// </summary>
        private void trackEdgeLimit_EditValueChanged(object e, EventArgs g)
        {
            // The slider has no effect until a build has produced the TIN, histogram and polygons.
            if (this.tin != null && this.histogram != null && this.polygons != null)
            {
                // Same mapping as the button handler. Both must stay identical so a slider
                // position gives the same limit as a rebuild at that position.
                double edgeLimit = this.histogram.Minimum + (this.histogram.Maximum - this.histogram.Minimum) * (double)this.trackEdgeLimit.Value / 100.0;
                // The old bounds are captured before Clear(), so the layer can be given the old
                // extent along with the new geometry.
                BoundingBox boundingBox = this.polygons.Bounds();
                MultiLineString obj = this.tin.GetBoundaryEdgeLengthLimit(edgeLimit).Project2D() as MultiLineString;
                // The same MultiPolygon instance is refilled in place. The layer and the undo row
                // both hold this object, so replacing it would break their link to it.
                this.polygons.Clear();
                foreach (LineString line in obj.Objects)
                {
                    Polygon item = new Polygon(new LineString[]
                    {
                        line
                    });
                    this.polygons.Add(item);
                }
                // No undo row is written here, so a slider change only alters the polygons already
                // recorded by the last build.
                this.Manager.NewObjectlayer.UpdateBounds(boundingBox, this.polygons);
                this.Manager.RefreshScenes();
            }
        }

        /// <summary>
        /// components owns toolTip, so disposing it also releases the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the input ranges used above. nudThresholdTop allows 0 to 10,000,000 in steps of 0.1
        /// with two decimals and starts at 0. nudBufferWidth allows 2 to 16 and starts at 6.
        /// trackEdgeLimit runs to 100 and starts at 80. Only the button's Click and the slider's
        /// EditValueChanged are wired, so typing in the numeric boxes changes nothing until the
        /// next click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new global::System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager componentResourceManager = new global::System.ComponentModel.ComponentResourceManager(typeof(frmPolyFromPoints));
            this.lblThresholdTop = new global::System.Windows.Forms.Label();
            this.nudThresholdTop = new global::System.Windows.Forms.NumericUpDown();
            this.btnMakePolygons = new global::DevExpress.XtraEditors.SimpleButton();
            this.label2 = new global::System.Windows.Forms.Label();
            this.toolTip = new global::System.Windows.Forms.ToolTip(this.components);
            this.nudBufferWidth = new global::System.Windows.Forms.NumericUpDown();
            this.lblBufferWidth = new global::System.Windows.Forms.Label();
            this.trackEdgeLimit = new global::DevExpress.XtraEditors.ZoomTrackBarControl();
            this.lblZoomHint = new global::System.Windows.Forms.Label();
            ((global::System.ComponentModel.ISupportInitialize)this.nudThresholdTop).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)this.nudBufferWidth).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)this.trackEdgeLimit).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)this.trackEdgeLimit.Properties).BeginInit();
            base.SuspendLayout();
            this.lblThresholdTop.AutoSize = true;
            this.lblThresholdTop.Location = new global::System.Drawing.Point(12, 9);
            this.lblThresholdTop.Name = "lblThresHolOtop";
            this.lblThresholdTop.Size = new global::System.Drawing.Size(96, 13);
            this.lblThresholdTop.TabIndex = 0;
            this.lblThresholdTop.Text = "Edge Distance (m):";
            this.nudThresholdTop.DecimalPlaces = 2;
            this.nudThresholdTop.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudThresholdTop.Location = new global::System.Drawing.Point(120, 8);
            this.nudThresholdTop.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.nudThresholdTop.Name = "nudThresholdTop";
            this.nudThresholdTop.Size = new global::System.Drawing.Size(70, 20);
            this.nudThresholdTop.TabIndex = 1;
            this.toolTip.SetToolTip(this.nudThresholdTop, "Set this value to near the resolution of your point/mesh object.");
            this.btnMakePolygons.Location = new global::System.Drawing.Point(256, 34);
            this.btnMakePolygons.Name = "simpleButton1";
            this.btnMakePolygons.Size = new global::System.Drawing.Size(118, 23);
            this.btnMakePolygons.TabIndex = 2;
            this.btnMakePolygons.Text = "Make Polygons";
            this.btnMakePolygons.Click += new global::System.EventHandler(this.btnMakePolygons_Click);
            this.label2.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
            this.label2.Location = new global::System.Drawing.Point(12, 64);
            this.label2.Name = "label2";
            this.label2.Size = new global::System.Drawing.Size(362, 18);
            this.label2.TabIndex = 3;
            this.nudBufferWidth.Location = new global::System.Drawing.Point(120, 38);
            this.nudBufferWidth.Maximum = new decimal(new int[] { 16, 0, 0, 0 });
            this.nudBufferWidth.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.nudBufferWidth.Name = "nudBufferWidth";
            this.nudBufferWidth.Size = new global::System.Drawing.Size(53, 20);
            this.nudBufferWidth.TabIndex = 5;
            this.toolTip.SetToolTip(this.nudBufferWidth, "Set high if points are uneven distances apart from each other.");
            this.nudBufferWidth.Value = new decimal(new int[] { 6, 0, 0, 0 });
            this.lblBufferWidth.AutoSize = true;
            this.lblBufferWidth.Location = new global::System.Drawing.Point(12, 39);
            this.lblBufferWidth.Name = "lblBufferWidth";
            this.lblBufferWidth.Size = new global::System.Drawing.Size(83, 13);
            this.lblBufferWidth.TabIndex = 4;
            this.lblBufferWidth.Text = "Buffer Points (m):";
            this.trackEdgeLimit.EditValue = 80;
            this.trackEdgeLimit.Location = new global::System.Drawing.Point(14, 98);
            this.trackEdgeLimit.Margin = new global::System.Windows.Forms.Padding(2, 2, 2, 2);
            this.trackEdgeLimit.Name = "zoomTrackBarControl1";
            this.trackEdgeLimit.Properties.Maximum = 100;
            this.trackEdgeLimit.Size = new global::System.Drawing.Size(360, 16);
            this.trackEdgeLimit.TabIndex = 6;
            this.trackEdgeLimit.Value = 80;
            this.trackEdgeLimit.EditValueChanged += new global::System.EventHandler(this.trackEdgeLimit_EditValueChanged);
            this.lblZoomHint.Location = new global::System.Drawing.Point(12, 65);
            this.lblZoomHint.Margin = new global::System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblZoomHint.Name = "label1";
            this.lblZoomHint.Size = new global::System.Drawing.Size(281, 32);
            this.lblZoomHint.TabIndex = 7;
            this.lblZoomHint.Text = "zoom out to see more polygons";
            base.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(386, 135);
            base.Controls.Add(this.lblZoomHint);
            base.Controls.Add(this.trackEdgeLimit);
            base.Controls.Add(this.nudBufferWidth);
            base.Controls.Add(this.lblBufferWidth);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.btnMakePolygons);
            base.Controls.Add(this.nudThresholdTop);
            base.Controls.Add(this.lblThresholdTop);
            base.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            base.Icon = (global::System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
            base.Name = "frmPolyFromPoints";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = global::System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Polygons from Points";
            ((global::System.ComponentModel.ISupportInitialize)this.nudThresholdTop).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)this.nudBufferWidth).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)this.trackEdgeLimit.Properties).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)this.trackEdgeLimit).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
