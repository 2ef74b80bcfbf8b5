/*
 * Lets the user draw a line on a SceneManager's map and shows one grid row per segment, with a Sum
 * footer under each column. Setting Manager ends any session on the old manager and starts one on
 * the new. While a session runs, the form listens to the manager's mouse and line-redraw events.
 * Each redraw rebuilds the MeasureItem list from the tracked line. A left double click, the
 * close-ring button or closing the form ends the session: it unhooks the handlers, stops tracking
 * and turns the manager's context menu back on. MeasureItem recomputes all of its values whenever
 * one of its point setters runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public class frmMeasure : Form
    {
        /// <summary>
        /// One segment from LastPoint to Point, plus the signed area of the triangle it forms with
        /// FirstPoint; summing Area over all rows gives a fan area anchored at FirstPoint.
        /// </summary>
        public class MeasureItem
        {
            /// <summary>
            /// When null, Calculate works on raw point differences and leaves EarthLength null.
            /// </summary>
            CoordinateTransformation.CoordinateSystemData _coord;
            SPoint3D _Point;
            /// <summary>
            /// Orientation vector that decides the sign of Area.
            /// </summary>
            SPoint3D _VZ;
            SPoint3D _FirstPoint;
            SPoint3D _LastPoint;
            double _length;
            double? _EarthLength;
            double _DX;
            double _DY;
            double _DZ;
            double _Azimuth;
            double _Zenith;
            double _Area;

            /// <summary>
            /// Calculate runs here before FirstPoint is assigned, so Area is only meaningful after
            /// the caller sets FirstPoint, which reruns Calculate.
            /// </summary>
            public MeasureItem(CoordinateTransformation.CoordinateSystemData coord, SPoint3D pt, SPoint3D lastPt, SPoint3D vz)
            {
                _coord = coord;
                _Point = pt;
                _LastPoint = lastPt;
                _VZ = vz;
                Calculate();
            }

            public SPoint3D Point
            {
                get { return _Point; }
                set
                {
                    _Point = value;
                    Calculate();
                }
            }
            public SPoint3D FirstPoint
            {
                get { return _FirstPoint; }
                set
                {
                    _FirstPoint = value;
                    Calculate();
                }
            }
            public SPoint3D LastPoint
            {
                get { return _LastPoint; }
                set
                {
                    _LastPoint = value;
                    Calculate();
                }
            }
            /// <summary>
            /// With a coordinate system, differences and angles come from cartesian conversions of
            /// both points; without one, they come straight from the stored points.
            /// </summary>
            private void Calculate()
            {
                SPoint3D ptDiff;
                if (_coord != null)
                {
                    ptDiff = _coord.PointToCartesian(_Point) - _coord.PointToCartesian(_LastPoint);
                    _DX = ptDiff.X;
                    _DY = ptDiff.Y;
                    _DZ = ptDiff.Z;
                    _Azimuth = ptDiff.AzimuthDegrees();
                    _Zenith = ptDiff.ZenithDegrees();
                    _length = ptDiff.Length();
                    // Ground length is taken between the projected points; NaN becomes null so the
                    // cell stays empty instead of feeding NaN into the Length column's Sum footer.
                    _EarthLength = _coord.DistanceEarth(_Point.Project(), _LastPoint.Project());
                    if (double.IsNaN(_EarthLength.Value))
                    {
                        _EarthLength = null;
                    }

                    SPoint3D v1, v2, v3;
                    double dist;

                    v1 = _coord.PointToCartesian(_Point) - _coord.PointToCartesian(_FirstPoint);
                    v2 = _coord.PointToCartesian(_LastPoint) - _coord.PointToCartesian(_FirstPoint);

                    // The cross product's length is twice the triangle area; its dot with VZ gives
                    // the turning direction only.
                    v3 = v1.Cross(v2);
                    dist = v3.Dot(_VZ);

                    // Magnitude times sign; a cross product perpendicular to VZ gives Sign 0, so
                    // Area becomes 0.
                    _Area = (v3.Length() / 2) * Math.Sign(dist);
                }
                else
                {
                    ptDiff = _Point - _LastPoint;
                    _DX = ptDiff.X;
                    _DY = ptDiff.Y;
                    _DZ = ptDiff.Z;
                    _Azimuth = ptDiff.AzimuthDegrees();
                    _Zenith = ptDiff.ZenithDegrees();
                    _length = ptDiff.Length();
                    _EarthLength = null;

                    ptDiff = _Point - _FirstPoint;
                    ptDiff = ptDiff.Cross(_LastPoint - _FirstPoint);
                    // Here the dot product itself is used, so Area is the cross product's
                    // component along VZ rather than its full length. Example: F=(0,0,0),
                    // L=(10,0,0), P=(10,10,0), VZ=(0,0,1) gives cross (0,0,-100) and Area -50.
                    _Area = ptDiff.Dot(_VZ) / 2;
                }
            }

            public double Length { get { return _length; } }
            public double? EarthLength { get { return _EarthLength; } }
            public double DX { get { return _DX; } }
            public double DY { get { return _DY; } }
            public double DZ { get { return _DZ; } }
            public double Azimuth { get { return _Azimuth; } }
            public double Zenith { get { return _Zenith; } }
            public double Area { get { return _Area; } }
            public SPoint3D VZ
            {
                get { return _VZ; }
                set { _VZ = value; }
            }

        }
        /// <summary>
        /// Snapshot of the tracked line, taken in EndMeasuring and reset to null by StartMeasuring.
        /// </summary>
        LineStringZ currentMeasure;
        BrireLix.Spatial.VU.SceneManager _Manager;
        Color lineColour = Color.Red;
        /// <summary>
        /// The grid's DataSource; RefreshWith clears and refills this same instance, so the binding
        /// never needs resetting, but RefreshDataSource must be called after each change.
        /// </summary>
        List<MeasureItem> items = new List<MeasureItem>();

        private IContainer components;
        private DevExpress.XtraGrid.GridControl gdMain;
        private DevExpress.XtraGrid.Views.Grid.GridView gvMain;
        private DevExpress.XtraGrid.Columns.GridColumn gcDX;
        private DevExpress.XtraGrid.Columns.GridColumn gcDY;
        private DevExpress.XtraGrid.Columns.GridColumn gcDZ;
        private DevExpress.XtraGrid.Columns.GridColumn gcAzimuth;
        private DevExpress.XtraGrid.Columns.GridColumn gcZenith;
        private DevExpress.XtraGrid.Columns.GridColumn gcEarthLength;
        private ContextMenuStrip ctxMain;
        private ToolStripMenuItem copyToClipboardToolStripMenuItem;
        private DevExpress.XtraGrid.Columns.GridColumn gcArea;
        private CheckBox chkShowOrientations;
        private DevExpress.XtraEditors.SimpleButton cmdRestart;
        private DevExpress.XtraEditors.SimpleButton cmdClose;

        public frmMeasure()
        {
            InitializeComponent();
            gdMain.DataSource = items;
            this.FormClosed += new FormClosedEventHandler(frmMeasure_FormClosed);
            // The designer makes every column visible, but the checkbox starts unchecked, so the
            // column layout is brought in line with it here.
            SetColVisibility();
        }

        void frmMeasure_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_Manager != null)
            {
                _Manager.MouseDoubleClick -= _Manager_MouseDoubleClick;
                _Manager.MouseClick -= _Manager_MouseClick;
                _Manager.DrawRefreshLineString -= _Manager_DrawRefreshLineString;
                _Manager.TrackingLineStringActive = false;
                _Manager.EnableContextMenu(true);
                Manager.DrawDynamics -= DrawDynamics;
            }
        }
        /// <summary>
        /// Assumes _Manager is not null. The line is copied into currentMeasure before tracking is
        /// turned off.
        /// </summary>
        void EndMeasuring()
        {
            _Manager.MouseDoubleClick -= _Manager_MouseDoubleClick;
            _Manager.MouseClick -= _Manager_MouseClick;
            _Manager.DrawRefreshLineString -= _Manager_DrawRefreshLineString;

            currentMeasure = _Manager.TrackedLineString;
            _Manager.TrackingLineStringActive = false;
            _Manager.EnableContextMenu(true);
            if (items.Count > 0)
            {
                gvMain.FocusedRowHandle = items.Count - 1;
            }
        }

        public SceneManager Manager
        {
            get { return _Manager; }
            // EndMeasuring must run before the assignment so it unhooks from the old manager; a
            // null value just leaves nothing subscribed.
            set
            {
                if (_Manager != null)
                {
                    EndMeasuring();
                    _Manager.DrawDynamics -= DrawDynamics;
                }
                _Manager = value;
                StartMeasuring();
            }
        }

        /// <summary>
        /// Each handler is removed before it is added, so repeated restarts never subscribe twice.
        /// </summary>
        private void StartMeasuring()
        {
            if (_Manager != null)
            {
                currentMeasure = null;
                _Manager.MouseDoubleClick -= _Manager_MouseDoubleClick;
                _Manager.MouseDoubleClick += _Manager_MouseDoubleClick;

                _Manager.MouseClick -= _Manager_MouseClick;
                _Manager.MouseClick += _Manager_MouseClick;

                _Manager.DrawRefreshLineString -= _Manager_DrawRefreshLineString;
                _Manager.DrawRefreshLineString += _Manager_DrawRefreshLineString;

                _Manager.FillTrackLineString = false;
                _Manager.TrackingLineStringActive = true;
                // Clearing the vertices makes the next click start a fresh line.
                _Manager.TrackedLineString.VertexList.Clear();

                _Manager.EditPen = new Pen(System.Drawing.Color.Gray, 3.0f);
                // The manager's menu is turned off so right clicks reach _Manager_MouseClick.
                _Manager.EnableContextMenu(false);
                Manager.DrawDynamics -= DrawDynamics;
                Manager.DrawDynamics += DrawDynamics;
            }
        }

        /// <summary>
        /// Draws the stored line half-transparent at width 3, then redraws each selected row's
        /// segment at width 5.
        /// </summary>
        void DrawDynamics(SpatialVUScene scene, System.Drawing.Graphics g)
        {
            if(g == null)
            {
                return;
            }

            if (currentMeasure != null)
            {
                Point[] pt = scene.WorldCoordsToScreen(currentMeasure.VertexList);
                // A single screen point cannot form a line, so nothing is drawn.
                if (pt.Length > 1)
                {
                    using (Pen linePen = new Pen(Color.FromArgb(128, lineColour), 3.0f))
                    {
                        g.DrawLines(linePen, pt);
                    }

                    // The loop index is used as a row handle; sorting is disabled and there is no
                    // group panel, so row order matches the list.
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (gvMain.IsRowSelected(i))
                        {
                            using (Pen segPen = new Pen(Color.FromArgb(128, lineColour), 5.0f))
                            {
                                g.DrawLine(segPen, scene.WorldCoordsToScreenF(items[i].LastPoint), scene.WorldCoordsToScreenF(items[i].Point));
                            }
                        }

                    }

                }
            }

        }

        /// <summary>
        /// A right click during tracking removes the last two vertices when at least two exist,
        /// then assigns the line back so the manager redraws it.
        /// </summary>
        void _Manager_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (_Manager.TrackingLineStringActive)
                {
                    LineStringZ ls = _Manager.TrackedLineString;
                    if (ls.VertexCount >= 2)
                    {
                        ls.RemoveAt(ls.VertexCount - 1);
                        ls.RemoveAt(ls.VertexCount - 1);
                        _Manager.TrackedLineString = ls;
                    }
                }
            }
        }

        /// <summary>
        /// Fires on every redraw of the tracked line, so the table follows each click and undo.
        /// </summary>
        void _Manager_DrawRefreshLineString(Graphics g, Point[] pt)
        {
            RefreshItems();
        }

        private void RefreshItems()
        {
            LineStringZ ls = _Manager.TrackedLineString;
            RefreshWith(ls);
        }

        /// <summary>
        /// Zero-length segments (repeated points) are skipped, so row i need not be segment i.
        /// Every row uses vertex 0 as FirstPoint. Example: square (0,0),(10,0),(10,10),(0,10) gives
        /// rows of area 0, 50 and 50 in magnitude, totalling 100, with the sign set by ViewZVector.
        /// </summary>
        private void RefreshWith(LineStringZ ls)
        {
            items.Clear();
            for (int i = 0; i < ls.VertexCount - 1; i++)
            {
                if (ls[i + 1].DistanceTo(ls[i]) > 0)
                {
                    items.Add(new MeasureItem(_Manager.ProjectionData, ls[i + 1], ls[i], _Manager.ActiveScene.ViewZVector));
                    if (items.Count > 0)
                    {
                        items[items.Count - 1].FirstPoint = ls[0];
                    }
                }
            }
            // The caption prompt is shown only while there are no rows.
            gvMain.OptionsView.ShowViewCaption = (items.Count == 0);
            gdMain.RefreshDataSource();
            gvMain.FocusedRowHandle = items.Count - 1;
        }


        /// <summary>
        /// Only a left double click ends measuring. The caption then changes from the start prompt
        /// to a completion note.
        /// </summary>
        void _Manager_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                EndMeasuring();
                gvMain.ViewCaption = "Measuring complete";
                gvMain.OptionsView.ShowViewCaption = true;
            }
        }

        private void copyToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            gvMain.CopyToClipboard();
        }

        private void chkShowOrientations_CheckedChanged(object sender, EventArgs e)
        {
            SetColVisibility();
        }

        /// <summary>
        /// Relies on the order of the Columns collection: the first two (EarthLength, Area) always
        /// stay visible, and the checkbox controls the coordinate differences and angles.
        /// </summary>
        private void SetColVisibility()
        {
            if (chkShowOrientations.Checked)
            {
                for (int i = 0; i < gvMain.Columns.Count; i++)
                {
                    gvMain.Columns[i].VisibleIndex = i;
                }
            }
            else
            {
                for (int i = 0; i < gvMain.Columns.Count; i++)
                {
                    if (i < 2)
                    {
                        gvMain.Columns[i].VisibleIndex = i;
                    }
                    else
                    {
                        gvMain.Columns[i].VisibleIndex = -1;
                    }
                }
            }
        }

        private void cmdRestart_Click(object sender, EventArgs e)
        {
            // StartMeasuring empties the tracked line, and RefreshItems then clears the table to
            // match.
            StartMeasuring();
            RefreshItems();
        }

        /// <summary>
        /// The ring is closed, and vertices closer than 0.000001 are then dropped, so a last click
        /// on the start point adds no zero-length segment. Rows are rebuilt explicitly because
        /// EndMeasuring unhooks the redraw event that normally does this.
        /// </summary>
        private void cmdClose_Click(object sender, EventArgs e)
        {
            LineStringZ ls = _Manager.TrackedLineString;
            ls.CloseInPlace();
            ls.FilterDistanceInPlace(.000001);
            RefreshWith(ls);
            EndMeasuring();
        }

        private void gvMain_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            // Redraws the scenes so the highlighted selected segments change with the grid
            // selection.
            _Manager.RefreshScenes();
        }

        private void frmMeasure_Move(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The scenes are redrawn after the window is resized or moved.
        /// </summary>
        private void frmMeasure_ResizeEnd(object sender, EventArgs e)
        {
            _Manager.RefreshScenes();
        }

        private void frmMeasure_LocationChanged(object sender, EventArgs e)
        {
            _Manager.RefreshScenes();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each column's FieldName must match a MeasureItem property name; the Length column binds
        /// EarthLength, not Length.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMeasure));
            this.gdMain = new DevExpress.XtraGrid.GridControl();
            this.gvMain = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcEarthLength = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcArea = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDX = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDY = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDZ = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcAzimuth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcZenith = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ctxMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chkShowOrientations = new System.Windows.Forms.CheckBox();
            this.cmdRestart = new DevExpress.XtraEditors.SimpleButton();
            this.cmdClose = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.gdMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMain)).BeginInit();
            this.ctxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // gdMain
            // 
            this.gdMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gdMain.Location = new System.Drawing.Point(0, 43);
            this.gdMain.MainView = this.gvMain;
            this.gdMain.Name = "gdMain";
            this.gdMain.Size = new System.Drawing.Size(423, 242);
            this.gdMain.TabIndex = 0;
            this.gdMain.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvMain});
            // 
            // gvMain
            // 
            this.gvMain.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcEarthLength,
            this.gcArea,
            this.gcDX,
            this.gcDY,
            this.gcDZ,
            this.gcAzimuth,
            this.gcZenith});
            this.gvMain.DetailHeight = 182;
            this.gvMain.FixedLineWidth = 1;
            this.gvMain.GridControl = this.gdMain;
            this.gvMain.LevelIndent = 0;
            this.gvMain.Name = "gvMain";
            this.gvMain.OptionsBehavior.Editable = false;
            this.gvMain.OptionsBehavior.ReadOnly = true;
            this.gvMain.OptionsCustomization.AllowSort = false;
            this.gvMain.OptionsSelection.MultiSelect = true;
            this.gvMain.OptionsView.EnableAppearanceEvenRow = true;
            this.gvMain.OptionsView.EnableAppearanceOddRow = true;
            this.gvMain.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;
            this.gvMain.OptionsView.ShowFooter = true;
            this.gvMain.OptionsView.ShowGroupPanel = false;
            this.gvMain.OptionsView.ShowViewCaption = true;
            this.gvMain.PreviewIndent = 0;
            this.gvMain.ViewCaption = "Click on map to start measuring, Double Click to end";
            this.gvMain.ViewCaptionHeight = 16;
            this.gvMain.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.gvMain_SelectionChanged);
            // 
            // gcEarthLength
            // 
            this.gcEarthLength.Caption = "Length";
            this.gcEarthLength.DisplayFormat.FormatString = "0,0.0";
            this.gcEarthLength.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcEarthLength.FieldName = "EarthLength";
            this.gcEarthLength.MinWidth = 10;
            this.gcEarthLength.Name = "gcEarthLength";
            this.gcEarthLength.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "EarthLength", "{0:0,0.0}")});
            this.gcEarthLength.ToolTip = "Length";
            this.gcEarthLength.Visible = true;
            this.gcEarthLength.VisibleIndex = 0;
            this.gcEarthLength.Width = 37;
            // 
            // gcArea
            // 
            this.gcArea.Caption = "Area";
            this.gcArea.DisplayFormat.FormatString = "0,0.0";
            this.gcArea.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcArea.FieldName = "Area";
            this.gcArea.MinWidth = 10;
            this.gcArea.Name = "gcArea";
            this.gcArea.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Area", "{0:0,0.0}")});
            this.gcArea.Visible = true;
            this.gcArea.VisibleIndex = 1;
            this.gcArea.Width = 37;
            // 
            // gcDX
            // 
            this.gcDX.Caption = "DX";
            this.gcDX.DisplayFormat.FormatString = "0,0.0";
            this.gcDX.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcDX.FieldName = "DX";
            this.gcDX.MinWidth = 10;
            this.gcDX.Name = "gcDX";
            this.gcDX.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "DX", "{0:0,0.0}")});
            this.gcDX.Visible = true;
            this.gcDX.VisibleIndex = 2;
            this.gcDX.Width = 37;
            // 
            // gcDY
            // 
            this.gcDY.Caption = "DY";
            this.gcDY.DisplayFormat.FormatString = "0,0.0";
            this.gcDY.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcDY.FieldName = "DY";
            this.gcDY.MinWidth = 10;
            this.gcDY.Name = "gcDY";
            this.gcDY.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "DY", "{0:0,0.0}")});
            this.gcDY.Visible = true;
            this.gcDY.VisibleIndex = 3;
            this.gcDY.Width = 37;
            // 
            // gcDZ
            // 
            this.gcDZ.Caption = "DZ";
            this.gcDZ.DisplayFormat.FormatString = "0,0.0";
            this.gcDZ.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcDZ.FieldName = "DZ";
            this.gcDZ.MinWidth = 10;
            this.gcDZ.Name = "gcDZ";
            this.gcDZ.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "DZ", "{0:0,0.0}")});
            this.gcDZ.Visible = true;
            this.gcDZ.VisibleIndex = 4;
            this.gcDZ.Width = 37;
            // 
            // gcAzimuth
            // 
            this.gcAzimuth.Caption = "Azimuth";
            this.gcAzimuth.DisplayFormat.FormatString = "0,0.00";
            this.gcAzimuth.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcAzimuth.FieldName = "Azimuth";
            this.gcAzimuth.MinWidth = 10;
            this.gcAzimuth.Name = "gcAzimuth";
            this.gcAzimuth.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Azimuth", "{0:0,0.00}")});
            this.gcAzimuth.Visible = true;
            this.gcAzimuth.VisibleIndex = 5;
            this.gcAzimuth.Width = 37;
            // 
            // gcZenith
            // 
            this.gcZenith.Caption = "Zenith";
            this.gcZenith.DisplayFormat.FormatString = "0,0.00";
            this.gcZenith.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcZenith.FieldName = "Zenith";
            this.gcZenith.MinWidth = 10;
            this.gcZenith.Name = "gcZenith";
            this.gcZenith.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Zenith", "{0:0,0.00}")});
            this.gcZenith.Visible = true;
            this.gcZenith.VisibleIndex = 6;
            this.gcZenith.Width = 37;
            // 
            // ctxMain
            // 
            this.ctxMain.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctxMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToClipboardToolStripMenuItem});
            this.ctxMain.Name = "ctxMain";
            this.ctxMain.Size = new System.Drawing.Size(216, 26);
            // 
            // copyToClipboardToolStripMenuItem
            // 
            this.copyToClipboardToolStripMenuItem.Name = "copyToClipboardToolStripMenuItem";
            this.copyToClipboardToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.copyToClipboardToolStripMenuItem.Text = "Copy selected to clipboard";
            this.copyToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyToClipboardToolStripMenuItem_Click);
            // 
            // chkShowOrientations
            // 
            this.chkShowOrientations.AutoSize = true;
            this.chkShowOrientations.Location = new System.Drawing.Point(12, 12);
            this.chkShowOrientations.Name = "chkShowOrientations";
            this.chkShowOrientations.Size = new System.Drawing.Size(112, 17);
            this.chkShowOrientations.TabIndex = 1;
            this.chkShowOrientations.Text = "Show Orientations";
            this.chkShowOrientations.UseVisualStyleBackColor = true;
            this.chkShowOrientations.CheckedChanged += new System.EventHandler(this.chkShowOrientations_CheckedChanged);
            // 
            // cmdRestart
            // 
            this.cmdRestart.Location = new System.Drawing.Point(130, 8);
            this.cmdRestart.Name = "cmdRestart";
            this.cmdRestart.Size = new System.Drawing.Size(75, 23);
            this.cmdRestart.TabIndex = 2;
            this.cmdRestart.Text = "Restart";
            this.cmdRestart.Click += new System.EventHandler(this.cmdRestart_Click);
            // 
            // cmdClose
            // 
            this.cmdClose.Location = new System.Drawing.Point(211, 8);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(112, 23);
            this.cmdClose.TabIndex = 3;
            this.cmdClose.Text = "Close line string";
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // frmMeasure
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(423, 285);
            this.ContextMenuStrip = this.ctxMain;
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.cmdRestart);
            this.Controls.Add(this.chkShowOrientations);
            this.Controls.Add(this.gdMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMeasure";
            this.ShowInTaskbar = false;
            this.Text = "Measure Tool";
            this.ResizeEnd += new System.EventHandler(this.frmMeasure_ResizeEnd);
            this.LocationChanged += new System.EventHandler(this.frmMeasure_LocationChanged);
            this.Move += new System.EventHandler(this.frmMeasure_Move);
            ((System.ComponentModel.ISupportInitialize)(this.gdMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMain)).EndInit();
            this.ctxMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
