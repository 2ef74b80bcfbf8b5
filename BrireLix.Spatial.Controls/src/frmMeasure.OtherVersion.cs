/*
 * Runs a measurement tool window over a SceneManager. While tracking is on, the scene's tracked
 * line string is rebuilt into one MeasureItem per non-zero-length segment whenever the scene
 * raises DrawRefreshLineString. Those items feed a read-only DevExpress grid of coordinates,
 * deltas and length, with summed footers. Assigning Manager hooks the scene's mouse, redraw and
 * overlay events and starts tracking. A left double click or the Close LineString button stops
 * tracking and keeps the finished line, which the DrawDynamics overlay then paints, with the
 * segments of selected grid rows drawn thicker. Add Vertices clears the line and starts over, and
 * closing the form unhooks the handlers and re-enables the scene's context menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using Brirelix_Spatial.Properties;

namespace BrireLix.Spatial.Controls
{
    public class frmMeasure : Form
    {
        /// <summary>
        /// Set only by StopTracking and reset to null by StartTracking, so the overlay draws a
        /// finished line and nothing while points are still being added.
        /// </summary>
        private LineStringZ trackedLine = null;
        /// <summary>
        /// Both overlay pens use this color at alpha 128 of 255, so the line and highlighted
        /// segments are half transparent.
        /// </summary>
        private Color lineColor = Color.Red;
        private SceneManager sceneManager = null;
        /// <summary>
        /// Bound directly as the grid's data source, so it must stay the same instance; it is
        /// cleared and refilled in place, followed by RefreshDataSource.
        /// </summary>
        private List<MeasureItem> measureItems = new List<MeasureItem>();
        private IContainer components;
        private DevExpress.XtraGrid.GridControl gridControl;
        private GridView gridView;
        private GridColumn colX;
        private GridColumn colZ;
        private GridColumn colDX;
        private GridColumn colDY;
        private GridColumn colDZ;
        private GridColumn colLength;
        private ContextMenuStrip ctxGridControl;
        private ToolStripMenuItem itmCopy;
        private GridColumn colY;
        private CheckBox chkShowEnd;
        private DevExpress.XtraEditors.SimpleButton btnLineStringAdd;
        private DevExpress.XtraEditors.SimpleButton btnCloseLineString;

        public frmMeasure()
        {
            this.InitializeComponent();
            this.gridControl.DataSource = (object)this.measureItems;
            this.FormClosed += new FormClosedEventHandler(this.frmMeasure_FormClosed);
            // chkShowEnd starts unchecked, so the grid first shows only the first two columns.
            this.UpdateColumnVisibility();
        }

        /// <summary>
        /// Turns tracking off and unhooks all four scene handlers, but unlike StopTracking it does
        /// not capture the line.
        /// </summary>
        private void frmMeasure_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this.sceneManager != null)
            {
                this.sceneManager.TrackingLineStringActive = false;
                this.sceneManager.EnableContextMenu(true);
                this.sceneManager.DrawDynamics -= new SceneManager.DrawDynamicsDelegate(this.Manager_DrawDynamics);
                this.sceneManager.MouseDoubleClick -= new EventHandler<MouseEventArgs>(this.Manager_MouseDoubleClick);
                this.sceneManager.MouseClick -= new EventHandler<MouseEventArgs>(this.Manager_MouseClick);
                this.sceneManager.DrawRefreshLineString -= new SceneManager.DrawRefreshDelegate(this.Manager_DrawRefreshLineString);
            }
        }

        /// <summary>
        /// Stops tracking before any new points arrive: it keeps a reference to the traced line so
        /// the overlay can still draw it, focuses the last segment and unhooks the scene input handlers.
        /// </summary>
        private void StopTracking()
        {
            this.sceneManager.MouseDoubleClick -= new EventHandler<MouseEventArgs>(this.Manager_MouseDoubleClick);
            this.sceneManager.MouseClick -= new EventHandler<MouseEventArgs>(this.Manager_MouseClick);
            this.sceneManager.DrawRefreshLineString -= new SceneManager.DrawRefreshDelegate(this.Manager_DrawRefreshLineString);
            this.trackedLine = this.sceneManager.TrackedLineString;
            this.sceneManager.TrackingLineStringActive = false;
            this.sceneManager.EnableContextMenu(true);
            if (this.measureItems.Count > 0)
                this.gridView.FocusedRowHandle = this.measureItems.Count - 1;
        }

        public SceneManager Manager
        {
            get
            {
                return this.sceneManager;
            }
            set
            {
                // The old manager is stopped and its overlay handler removed before switching, so
                // it keeps no handlers that point at this form.
                if (this.sceneManager != null)
                {
                    this.StopTracking();
                    this.sceneManager.DrawDynamics -= new SceneManager.DrawDynamicsDelegate(this.Manager_DrawDynamics);
                }
                this.sceneManager = value;
                // StartTracking returns at once when value is null, so assigning null only
                // detaches the old manager.
                this.StartTracking();
            }
        }

        private void StartTracking()
        {
            if (this.sceneManager == null)
                return;
            // Clearing this hides the previously finished line from the overlay until tracking
            // stops again.
            this.trackedLine = (LineStringZ)null;
            // Each handler is removed before it is added, so repeated StartTracking calls, such as
            // from Add Vertices, never register a handler twice.
            this.sceneManager.MouseDoubleClick -= new EventHandler<MouseEventArgs>(this.Manager_MouseDoubleClick);
            this.sceneManager.MouseDoubleClick += new EventHandler<MouseEventArgs>(this.Manager_MouseDoubleClick);
            this.sceneManager.MouseClick -= new EventHandler<MouseEventArgs>(this.Manager_MouseClick);
            this.sceneManager.MouseClick += new EventHandler<MouseEventArgs>(this.Manager_MouseClick);
            this.sceneManager.DrawRefreshLineString -= new SceneManager.DrawRefreshDelegate(this.Manager_DrawRefreshLineString);
            this.sceneManager.DrawRefreshLineString += new SceneManager.DrawRefreshDelegate(this.Manager_DrawRefreshLineString);
            this.sceneManager.FillTrackLineString = false;
            this.sceneManager.TrackingLineStringActive = true;
            // Empties the scene's tracked line, so every start begins a new line rather than
            // extending the old one.
            this.sceneManager.TrackedLineString.VertexList.Clear();
            this.sceneManager.EditPen = new Pen(Color.Gray, 3f);
            this.sceneManager.EnableContextMenu(false);
            this.sceneManager.DrawDynamics -= new SceneManager.DrawDynamicsDelegate(this.Manager_DrawDynamics);
            this.sceneManager.DrawDynamics += new SceneManager.DrawDynamicsDelegate(this.Manager_DrawDynamics);
        }

        /// <summary>
        /// Paints only the captured line. Each selected grid row gets its segment redrawn from
        /// LastPoint to Point with a 5-pixel pen over the 3-pixel line.
        /// </summary>
        private void Manager_DrawDynamics(SpatialVUScene scene, Graphics graphics)
        {
            if (graphics == null)
                return;
            if (this.trackedLine != null)
            {
                Point[] points = scene.WorldCoordsToScreen((IList<SPoint3D>)this.trackedLine.VertexList);
                // DrawLines needs at least two points, so a line with fewer vertices draws
                // nothing.
                if (points.Length > 1)
                {
                    using (Pen linePen = new Pen(Color.FromArgb(128, this.lineColor), 3f))
                        graphics.DrawLines(linePen, points);
                    // Row handles are used as list indexes. This holds because sorting is disabled
                    // and grouping is not shown, so row order matches measureItems.
                    for (int index = 0; index < this.measureItems.Count; ++index)
                    {
                        if (this.gridView.IsRowSelected(index))
                            using (Pen segmentPen = new Pen(Color.FromArgb(128, this.lineColor), 5f))
                                graphics.DrawLine(segmentPen, scene.WorldCoordsToScreenF(this.measureItems[index].LastPoint), scene.WorldCoordsToScreenF(this.measureItems[index].Point));
                    }
                }
            }
        }

        private void Manager_MouseClick(object sender, MouseEventArgs e)
        {
            // Acts only on right clicks during tracking, and needs at least two vertices, because
            // it removes the last two vertices of the tracked line.
            if (e.Button != MouseButtons.Right || !this.sceneManager.TrackingLineStringActive)
                return;
            LineStringZ lineStringZ = this.sceneManager.TrackedLineString;
            if (lineStringZ.VertexCount < 2)
                return;
            lineStringZ.RemoveAt(lineStringZ.VertexCount - 1);
            lineStringZ.RemoveAt(lineStringZ.VertexCount - 1);
            // The edited line is assigned back so the scene picks up the shortened vertex list.
            this.sceneManager.TrackedLineString = lineStringZ;
        }

        private void Manager_DrawRefreshLineString(Graphics graphics, Point[] points)
        {
            this.RefreshMeasurements();
        }

        private void RefreshMeasurements()
        {
            LineStringZ lineStringZ = this.sceneManager.TrackedLineString;
            this.UpdateMeasurements(lineStringZ);
        }

        /// <summary>
        /// Rebuilds every item from scratch on each call, so cost grows with the vertex count.
        /// </summary>
        private void UpdateMeasurements(LineStringZ lineString)
        {
            this.measureItems.Clear();
            // Runs to VertexCount - 1 because each item spans vertex index to index + 1. An empty
            // or single-vertex line yields no items.
            for (int index = 0; index < lineString.VertexCount - 1; ++index)
            {
                // Zero-length segments are skipped. For vertices A, A, B only one item, from A to
                // B, is produced.
                if (lineString[index + 1].DistanceTo(lineString[index]) > 0.0)
                {
                    // Point is the later vertex and LastPoint the earlier one, so DX, DY and DZ
                    // point forward along the line.
                    this.measureItems.Add(new MeasureItem(this.sceneManager.ProjectionData, lineString[index + 1], lineString[index], this.sceneManager.ActiveScene.ViewZVector));
                    // Each item's FirstPoint is the line's first vertex. Its Area is therefore the
                    // triangle from vertex 0 to this segment, and the signed areas of all items
                    // add up to the area the line encloses.
                    if (this.measureItems.Count > 0)
                        this.measureItems[this.measureItems.Count - 1].FirstPoint = lineString[0];
                }
            }
            // The caption is shown only while the grid is empty.
            this.gridView.OptionsView.ShowViewCaption = this.measureItems.Count == 0;
            this.gridControl.RefreshDataSource();
            // Focuses the newest segment.
            this.gridView.FocusedRowHandle = this.measureItems.Count - 1;
        }

        /// <summary>
        /// A left double click ends the line. The caption reappears afterwards, even when rows
        /// exist.
        /// </summary>
        private void Manager_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            this.StopTracking();
            this.gridView.ViewCaption = Resources.frmMeasure_frmMeasure_DoubleClickToAddPoints;
            this.gridView.OptionsView.ShowViewCaption = true;
        }

        private void itmCopy_Click(object sender, EventArgs e)
        {
            this.gridView.CopyToClipboard();
        }

        private void chkShowEnd_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateColumnVisibility();
        }

        /// <summary>
        /// Shows every column in collection order when checked. Otherwise it keeps only indexes 0
        /// and 1, which are X and Y given the order in InitializeComponent, and hides the rest with
        /// VisibleIndex -1.
        /// </summary>
        private void UpdateColumnVisibility()
        {
            if (this.chkShowEnd.Checked)
            {
                for (int index = 0; index < this.gridView.Columns.Count; ++index)
                    this.gridView.Columns[index].VisibleIndex = index;
            }
            else
            {
                for (int index = 0; index < this.gridView.Columns.Count; ++index)
                {
                    if (index < 2)
                        this.gridView.Columns[index].VisibleIndex = index;
                    else
                        this.gridView.Columns[index].VisibleIndex = -1;
                }
            }
        }

        /// <summary>
        /// StartTracking empties the tracked line, and the refresh that follows empties the grid to
        /// match.
        /// </summary>
        private void btnLineStringAdd_Click(object sender, EventArgs e)
        {
            this.StartTracking();
            this.RefreshMeasurements();
        }

        /// <summary>
        /// Closes and filters the line before measuring, so the grid shows the closing segment.
        /// StopTracking runs last so the overlay captures the closed line and the final row gets
        /// focus.
        /// </summary>
        private void btnCloseLineString_Click(object sender, EventArgs e)
        {
            LineStringZ lineStringZ = this.sceneManager.TrackedLineString;
            lineStringZ.CloseInPlace();
            lineStringZ.FilterDistanceInPlace(1E-06);
            this.UpdateMeasurements(lineStringZ);
            this.StopTracking();
        }

        /// <summary>
        /// MultiSelect is on. Repainting the scenes lets DrawDynamics redraw every selected
        /// segment.
        /// </summary>
        private void gridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.sceneManager.RefreshScenes();
        }

        private void frmMeasure_Move(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Repaints the scenes after a resize. There is no null check on sceneManager.
        /// </summary>
        private void frmMeasure_ResizeEnd(object sender, EventArgs e)
        {
            this.sceneManager.RefreshScenes();
        }

        /// <summary>
        /// Repaints the scenes after the form changes location. There is no null check on
        /// sceneManager.
        /// </summary>
        private void frmMeasure_LocationChanged(object sender, EventArgs e)
        {
            this.sceneManager.RefreshScenes();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Columns are added in the order X, Y, Z, DX, DY, DZ, Length, and UpdateColumnVisibility
        /// depends on that order. Each column has a Sum footer, with only DZ and Length formatted
        /// N3. The context menu is attached to the whole form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmMeasure));
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView = new GridView();
            this.colLength = new GridColumn();
            this.colY = new GridColumn();
            this.colX = new GridColumn();
            this.colZ = new GridColumn();
            this.colDX = new GridColumn();
            this.colDY = new GridColumn();
            this.colDZ = new GridColumn();
            this.ctxGridControl = new ContextMenuStrip(this.components);
            this.itmCopy = new ToolStripMenuItem();
            this.chkShowEnd = new CheckBox();
            this.btnLineStringAdd = new DevExpress.XtraEditors.SimpleButton();
            this.btnCloseLineString = new DevExpress.XtraEditors.SimpleButton();
            this.gridControl.BeginInit();
            this.gridView.BeginInit();
            this.ctxGridControl.SuspendLayout();
            this.SuspendLayout();
            this.gridControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gridControl.Location = new Point(0, 43);
            this.gridControl.MainView = (DevExpress.XtraGrid.Views.Base.BaseView)this.gridView;
            this.gridControl.Name = nameof(gridControl);
            this.gridControl.Size = new Size(423, 242);
            this.gridControl.TabIndex = 0;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[1]
            {
        (DevExpress.XtraGrid.Views.Base.BaseView) this.gridView
            });
            this.gridView.Columns.AddRange(new GridColumn[7]
            {
        this.colX,
        this.colY,
        this.colZ,
        this.colDX,
        this.colDY,
        this.colDZ,
        this.colLength
            });
            this.gridView.DetailHeight = 182;
            this.gridView.FixedLineWidth = 1;
            this.gridView.GridControl = this.gridControl;
            this.gridView.LevelIndent = 0;
            this.gridView.Name = "gridView1";
            this.gridView.OptionsBehavior.Editable = false;
            this.gridView.OptionsBehavior.ReadOnly = true;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsSelection.MultiSelect = true;
            this.gridView.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView.OptionsView.EnableAppearanceOddRow = true;
            this.gridView.OptionsView.GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;
            this.gridView.OptionsView.ShowFooter = true;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowViewCaption = true;
            this.gridView.PreviewIndent = 0;
            this.gridView.ViewCaption = "Double click to add points";
            this.gridView.ViewCaptionHeight = 16;
            this.gridView.SelectionChanged += new SelectionChangedEventHandler(this.gridView_SelectionChanged);
            this.colX.Caption = "X";
            this.colX.DisplayFormat.FormatString = "{0:N3}";
            this.colX.DisplayFormat.FormatType = FormatType.Numeric;
            this.colX.FieldName = "X";
            this.colX.MinWidth = 10;
            this.colX.Name = "colX";
            this.colX.Summary.AddRange(new GridSummaryItem[1]
            {
        (GridSummaryItem) new GridColumnSummaryItem(SummaryItemType.Sum, "X", "{0}")
            });
            this.colX.ToolTip = "X";
            this.colX.Visible = true;
            this.colX.VisibleIndex = 0;
            this.colX.Width = 37;
            this.colY.Caption = "Y";
            this.colY.DisplayFormat.FormatString = "{0:N3}";
            this.colY.DisplayFormat.FormatType = FormatType.Numeric;
            this.colY.FieldName = "Y";
            this.colY.MinWidth = 10;
            this.colY.Name = "colY";
            this.colY.Summary.AddRange(new GridSummaryItem[1]
            {
        (GridSummaryItem) new GridColumnSummaryItem(SummaryItemType.Sum, "Y", "{0}")
            });
            this.colY.Visible = true;
            this.colY.VisibleIndex = 1;
            this.colY.Width = 37;
            this.colZ.Caption = "Z";
            this.colZ.DisplayFormat.FormatString = "{0:N3}";
            this.colZ.DisplayFormat.FormatType = FormatType.Numeric;
            this.colZ.FieldName = "Z";
            this.colZ.MinWidth = 10;
            this.colZ.Name = "colZ";
            this.colZ.Summary.AddRange(new GridSummaryItem[1]
            {
        (GridSummaryItem) new GridColumnSummaryItem(SummaryItemType.Sum, "Z", "{0}")
            });
            this.colZ.Visible = true;
            this.colZ.VisibleIndex = 2;
            this.colZ.Width = 37;
            this.colDX.Caption = "DX";
            this.colDX.DisplayFormat.FormatString = "{0:N3}";
            this.colDX.DisplayFormat.FormatType = FormatType.Numeric;
            this.colDX.FieldName = "DX";
            this.colDX.MinWidth = 10;
            this.colDX.Name = "colDX";
            this.colDX.Summary.AddRange(new GridSummaryItem[1]
            {
        (GridSummaryItem) new GridColumnSummaryItem(SummaryItemType.Sum, "DX", "{0}")
            });
            this.colDX.Visible = true;
            this.colDX.VisibleIndex = 3;
            this.colDX.Width = 37;
            this.colDY.Caption = "DY";
            this.colDY.DisplayFormat.FormatString = "{0:N3}";
            this.colDY.DisplayFormat.FormatType = FormatType.Numeric;
            this.colDY.FieldName = "DY";
            this.colDY.MinWidth = 10;
            this.colDY.Name = "colDY";
            this.colDY.Summary.AddRange(new GridSummaryItem[1]
            {
        (GridSummaryItem) new GridColumnSummaryItem(SummaryItemType.Sum, "DY", "{0}")
            });
            this.colDY.Visible = true;
            this.colDY.VisibleIndex = 4;
            this.colDY.Width = 37;
            this.colDZ.Caption = "DZ";
            this.colDZ.DisplayFormat.FormatString = "{0:N3}";
            this.colDZ.DisplayFormat.FormatType = FormatType.Numeric;
            this.colDZ.FieldName = "DZ";
            this.colDZ.MinWidth = 10;
            this.colDZ.Name = "colDZ";
            this.colDZ.Summary.AddRange(new GridSummaryItem[1]
            {
        (GridSummaryItem) new GridColumnSummaryItem(SummaryItemType.Sum, "DZ", "{0:N3}")
            });
            this.colDZ.Visible = true;
            this.colDZ.VisibleIndex = 5;
            this.colDZ.Width = 37;
            this.colLength.Caption = "Length";
            this.colLength.DisplayFormat.FormatString = "{0:N3}";
            this.colLength.DisplayFormat.FormatType = FormatType.Numeric;
            this.colLength.FieldName = "Length";
            this.colLength.MinWidth = 10;
            this.colLength.Name = nameof(colLength);
            this.colLength.Summary.AddRange(new GridSummaryItem[1]
            {
        (GridSummaryItem) new GridColumnSummaryItem(SummaryItemType.Sum, "Length", "{0:N3}")
            });
            this.colLength.Visible = true;
            this.colLength.VisibleIndex = 6;
            this.colLength.Width = 37;
            this.ctxGridControl.ImageScalingSize = new Size(32, 32);
            this.ctxGridControl.Items.AddRange(new ToolStripItem[1]
            {
        (ToolStripItem) this.itmCopy
            });
            this.ctxGridControl.Name = "ctxpmGridControl";
            this.ctxGridControl.Size = new Size(216, 26);
            this.itmCopy.Name = "itmCopy";
            this.itmCopy.Size = new Size(215, 22);
            this.itmCopy.Text = "Copy selection to the Clipboard";
            this.itmCopy.Click += new EventHandler(this.itmCopy_Click);
            this.chkShowEnd.AutoSize = true;
            this.chkShowEnd.Location = new Point(12, 12);
            this.chkShowEnd.Name = "chkShowEnd";
            this.chkShowEnd.Size = new Size(112, 17);
            this.chkShowEnd.TabIndex = 1;
            this.chkShowEnd.Text = "Show start/end pts";
            this.chkShowEnd.UseVisualStyleBackColor = true;
            this.chkShowEnd.CheckedChanged += new EventHandler(this.chkShowEnd_CheckedChanged);
            this.btnLineStringAdd.Location = new Point(130, 8);
            this.btnLineStringAdd.Name = "btnLineStringAdd";
            this.btnLineStringAdd.Size = new Size(75, 23);
            this.btnLineStringAdd.TabIndex = 2;
            this.btnLineStringAdd.Text = "Add Vertices";
            this.btnLineStringAdd.Click += new EventHandler(this.btnLineStringAdd_Click);
            this.btnCloseLineString.Location = new Point(211, 8);
            this.btnCloseLineString.Name = "btnReset";
            this.btnCloseLineString.Size = new Size(112, 23);
            this.btnCloseLineString.TabIndex = 3;
            this.btnCloseLineString.Text = "Close LineString";
            this.btnCloseLineString.Click += new EventHandler(this.btnCloseLineString_Click);
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(423, 285);
            this.ContextMenuStrip = this.ctxGridControl;
            this.Controls.Add((Control)this.btnCloseLineString);
            this.Controls.Add((Control)this.btnLineStringAdd);
            this.Controls.Add((Control)this.chkShowEnd);
            this.Controls.Add((Control)this.gridControl);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = nameof(frmMeasure);
            this.ShowInTaskbar = false;
            this.Text = "Measurement";
            this.ResizeEnd += new EventHandler(this.frmMeasure_ResizeEnd);
            this.LocationChanged += new EventHandler(this.frmMeasure_LocationChanged);
            this.Move += new EventHandler(this.frmMeasure_Move);
            this.gridControl.EndInit();
            this.gridView.EndInit();
            this.ctxGridControl.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Holds one segment between LastPoint and Point and caches its deltas, length, azimuth,
        /// zenith, earth distance and signed area. Recalculate runs on construction and on every
        /// point setter.
        /// </summary>
        public class MeasureItem
        {
            /// <summary>
            /// When null, Recalculate works on the raw coordinates and leaves EarthLength empty.
            /// </summary>
            private CoordinateTransformation.CoordinateSystemData coordinateSystem = (CoordinateTransformation.CoordinateSystemData)null;
            private SPoint3D point;
            private SPoint3D viewZ;
            private SPoint3D firstPoint;
            private SPoint3D lastPoint;
            private double length;
            /// <summary>
            /// Null when no coordinate system is set or when DistanceEarth returns NaN.
            /// </summary>
            private double? earthLength;
            private double dx;
            private double dy;
            private double dz;
            private double azimuth;
            private double zenith;
            private double area;

            /// <summary>
            /// Area is only meaningful once FirstPoint has been assigned, which UpdateMeasurements
            /// does right after construction.
            /// </summary>
            public MeasureItem(CoordinateTransformation.CoordinateSystemData coord, SPoint3D pt, SPoint3D lastPt, SPoint3D vz)
            {
                this.coordinateSystem = coord;
                this.point = pt;
                this.lastPoint = lastPt;
                this.viewZ = vz;
                this.Recalculate();
            }

            public SPoint3D Point
            {
                get
                {
                    return this.point;
                }
                set
                {
                    this.point = value;
                    this.Recalculate();
                }
            }

            public SPoint3D FirstPoint
            {
                get
                {
                    return this.firstPoint;
                }
                set
                {
                    this.firstPoint = value;
                    this.Recalculate();
                }
            }

            public SPoint3D LastPoint
            {
                get
                {
                    return this.lastPoint;
                }
                set
                {
                    this.lastPoint = value;
                    this.Recalculate();
                }
            }

            private void Recalculate()
            {
                if (this.coordinateSystem != null)
                {
                    // Both points are converted to Cartesian before subtracting, so deltas and
                    // length are in Cartesian units rather than source coordinates.
                    SPoint3D spoint3D = this.coordinateSystem.PointToCartesian(this.point) - this.coordinateSystem.PointToCartesian(this.lastPoint);
                    this.dx = spoint3D.X;
                    this.dy = spoint3D.Y;
                    this.dz = spoint3D.Z;
                    this.azimuth = spoint3D.AzimuthDegrees();
                    this.zenith = spoint3D.ZenithDegrees();
                    this.length = spoint3D.Length();
                    this.earthLength = new double?(this.coordinateSystem.DistanceEarth(this.point.Project(), this.lastPoint.Project()));
                    // A NaN distance is stored as null, so the value reads as missing rather than
                    // NaN.
                    if (double.IsNaN(this.earthLength.Value))
                        this.earthLength = new double?();
                    SPoint3D fromFirst = this.coordinateSystem.PointToCartesian(this.point) - this.coordinateSystem.PointToCartesian(this.firstPoint);
                    // Takes the cross product of the two edges from FirstPoint to form the
                    // triangle (FirstPoint, LastPoint, Point).
                    SPoint3D vector3D = fromFirst.Cross(this.coordinateSystem.PointToCartesian(this.lastPoint) - this.coordinateSystem.PointToCartesian(this.firstPoint));
                    double num = vector3D.Dot(this.viewZ);
                    // The magnitude is the full 3D triangle area, and only the sign comes from the
                    // view direction. A triangle edge-on to viewZ gets area 0 because Math.Sign(0)
                    // is 0.
                    this.area = vector3D.Length() / 2.0 * (double)Math.Sign(num);
                }
                else
                {
                    // Without a coordinate system, the deltas come straight from the stored
                    // coordinates. For Point (4,3,0) and LastPoint (0,0,0), DX is 4, DY is 3, DZ
                    // is 0 and Length is 5.
                    SPoint3D spoint3D = this.point - this.lastPoint;
                    this.dx = spoint3D.X;
                    this.dy = spoint3D.Y;
                    this.dz = spoint3D.Z;
                    this.azimuth = spoint3D.AzimuthDegrees();
                    this.zenith = spoint3D.ZenithDegrees();
                    this.length = spoint3D.Length();
                    this.earthLength = new double?();
                    // This is the area projected onto viewZ. With FirstPoint (0,0,0), LastPoint
                    // (1,0,0), Point (1,1,0) and viewZ (0,0,1), the cross product is (0,0,-1), so
                    // Area is -0.5.
                    this.area = (this.point - this.firstPoint).Cross(this.lastPoint - this.firstPoint).Dot(this.viewZ) / 2.0;
                }
            }

            public double Length
            {
                get
                {
                    return this.length;
                }
            }

            public double? EarthLength
            {
                get
                {
                    return this.earthLength;
                }
            }

            public double DX
            {
                get
                {
                    return this.dx;
                }
            }

            public double DY
            {
                get
                {
                    return this.dy;
                }
            }

            public double DZ
            {
                get
                {
                    return this.dz;
                }
            }

            public double Azimuth
            {
                get
                {
                    return this.azimuth;
                }
            }

            public double Zenith
            {
                get
                {
                    return this.zenith;
                }
            }

            public double Area
            {
                get
                {
                    return this.area;
                }
            }

            /// <summary>
            /// Setting VZ does not run Recalculate, so Area uses the new direction only after the
            /// next point assignment.
            /// </summary>
            public SPoint3D VZ
            {
                get
                {
                    return this.viewZ;
                }
                set
                {
                    this.viewZ = value;
                }
            }
        }
    }
}
