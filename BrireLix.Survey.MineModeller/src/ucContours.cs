/*
 * Generates contour lines across triangulated surfaces in the drawing, at evenly spaced levels
 * measured along a direction vector, and shows the results. The user sets the direction, start
 * level, interval and count by typing, by picking points in the drawing (one point-event handler
 * serves all three pick modes), or from the extent of the current selection. Calculate copies the
 * controls into a ContourJob and gathers the selected TINs, or builds one from selected points. It
 * runs the job on the UI thread, then adds each contour, with optional fill colour and labels, to
 * a layer chosen by name. The job's Contours list feeds a table whose rows link back to the drawn
 * elements, and a profile chart for the focused row; both can be printed or copied to the
 * clipboard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.IO;
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.Survey.MineModellerSurveyCalcs;
using BrireLix.Survey.MineModeller.Properties;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraCharts;

namespace BrireLix.Survey.MineModeller
{
    public partial class ucContours : UserControl, IEditorDocument
    {
        /// <summary>
        /// Set by SetContainer. Most handlers and DoIt use it without a null check, so SetContainer
        /// must run before any pick, Calculate or table command.
        /// </summary>
        IEditContainer _container;
        /// <summary>
        /// False until the first point of a two-click direction pick has been taken.
        /// _direction_CheckedChanged resets it to false each time direction picking is armed.
        /// </summary>
        bool _pointClicked = false;
        /// <summary>
        /// First point of a direction pick. The second click measures the direction vector from it.
        /// </summary>
        SPoint3D _startPosition;
        /// <summary>
        /// Holds the EMF export only while _copyChart_Click runs. It is disposed at the end of that
        /// handler.
        /// </summary>
        System.IO.MemoryStream storeStream;
        /// <summary>
        /// Holds both the settings used for a run and its results. The Job setter replaces it. The
        /// table is bound to its Contours list, and CopyUIToJob writes the controls into it only at
        /// the start of DoIt.
        /// </summary>
        ContourJob _contourJob = new ContourJob();

        /// <summary>
        /// Owns the context menus, printing system, printable link and tooltip created with it.
        /// Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel _panel;
        private System.Windows.Forms.Label _title;
        private System.Windows.Forms.Button _close;
        private System.Windows.Forms.Label _statusText;
        private System.Windows.Forms.CheckBox _direction;
        private System.Windows.Forms.CheckBox _levels;
        private System.Windows.Forms.CheckBox _level;
        /// <summary>
        /// This is the button captioned Reverse and wired to _reverse_Click. Its Enabled state is
        /// also what Busy reports.
        /// </summary>
        private System.Windows.Forms.Button _OK;
        /// <summary>
        /// This is the button captioned Calculate and wired to _OK_Click. Enable changes its
        /// caption to "Cancel" while a run is in progress.
        /// </summary>
        private System.Windows.Forms.Button _cancel;
        /// <summary>
        /// Read-only display of the last contour level. UpdateContours recomputes it whenever
        /// count, interval or start level changes.
        /// </summary>
        private System.Windows.Forms.NumericUpDown _iEndLevel;
        private System.Windows.Forms.Label _lblEndLevel;
        private System.Windows.Forms.NumericUpDown _iCount;
        private System.Windows.Forms.Label _lblCount;
        private System.Windows.Forms.NumericUpDown _iInterval;
        private System.Windows.Forms.Label _lblInterval;
        private System.Windows.Forms.NumericUpDown _iStartLevel;
        private System.Windows.Forms.Label _lblStartLevel;
        private System.Windows.Forms.Label _lblDx;
        private System.Windows.Forms.Label _lblDy;
        private System.Windows.Forms.NumericUpDown _dx;
        private System.Windows.Forms.NumericUpDown _dy;
        private System.Windows.Forms.NumericUpDown _dz;
        private System.Windows.Forms.Label _lblDirection;
        private DevExpress.XtraGrid.GridControl _gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView _gridView;
        private DevExpress.XtraGrid.Columns.GridColumn _colLevel;
        private DevExpress.XtraGrid.Columns.GridColumn _colId;
        private DevExpress.XtraGrid.Columns.GridColumn _colLength;
        private DevExpress.XtraGrid.Columns.GridColumn _colArea;
        private System.Windows.Forms.ContextMenuStrip _tableMenu;
        private System.Windows.Forms.ToolStripMenuItem _zoomTo;
        private System.Windows.Forms.ToolStripMenuItem _find;
        private System.Windows.Forms.ToolStripMenuItem _unfind;
        private DevExpress.XtraTab.XtraTabControl _tabs;
        private DevExpress.XtraTab.XtraTabPage _tabTable;
        private DevExpress.XtraTab.XtraTabPage _tabProfile;
        private DevExpress.XtraCharts.ChartControl _chartProfile;
        private System.Windows.Forms.ContextMenuStrip _chartMenu;
        private System.Windows.Forms.ToolStripMenuItem _copyChart;
        private System.Windows.Forms.ToolStripMenuItem _copyTable;
        private System.Windows.Forms.Button _levelsMin;
        private System.Windows.Forms.CheckBox _filled;
        private System.Windows.Forms.Button _fillColour2;
        private System.Windows.Forms.Button _fillColour1;
        private System.Windows.Forms.NumericUpDown _fontHeight;
        private System.Windows.Forms.Label _lblFontHeight;
        private System.Windows.Forms.CheckBox _labelContours;
        private System.Windows.Forms.GroupBox _labelGroup;
        private System.Windows.Forms.Label _lblLabelInterval;
        private System.Windows.Forms.NumericUpDown _iLabelInterval;
        /// <summary>
        /// When checked, DoIt still calculates and refreshes the table and chart but adds no
        /// elements to the drawing.
        /// </summary>
        private System.Windows.Forms.CheckBox _repaintOnly;
        private System.Windows.Forms.Label _lblLayer;
        private System.Windows.Forms.ComboBox _layers;
        private System.Windows.Forms.NumericUpDown _uiTension;
        private System.Windows.Forms.Label _lblTension;
        private DevExpress.XtraPrinting.PrintingSystem _printingSystem;
        /// <summary>
        /// Print points its Component at the grid or the chart, depending on which tab is selected.
        /// </summary>
        private DevExpress.XtraPrinting.PrintableComponentLink _PrintableLink;
        private System.Windows.Forms.ToolTip _toolTip;
        private System.Windows.Forms.Button _viewDirection;

        /// <summary>
        /// Builds the controls, then seeds the job's tension with the value saved the last time the
        /// panel was closed.
        /// </summary>
        public ucContours()
        {
            InitializeComponent();
            Killer();
            _contourJob.Tension = BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().LastContourTension;
        }

        #region Overridden Functions

        /// <summary>
        /// Always returns true and does nothing else, so the container can close the panel at any
        /// time.
        /// </summary>
        public bool Close()
        {
            return true;
        }

        /// <summary>
        /// Always reports success. The panel has nothing of its own to write out.
        /// </summary>
        public bool Save()
        {
            return true;
        }

        /// <summary>
        /// Always returns true, so closing is never vetoed.
        /// </summary>
        public bool CanClose()
        {
            return true;
        }

        public void Print()
        {
            // The table tab opens the grid's own ribbon preview. The profile tab uses the
            // link preview.
            if (_tabs.SelectedTabPage == _tabTable)
            {
                _PrintableLink.Component = _gridControl;
                _gridControl.ShowRibbonPrintPreview();
                return;
            }
            else if (_tabs.SelectedTabPage == _tabProfile)
            {
                _PrintableLink.Component = _chartProfile;
            }

            // On the profile tab, the chart was assigned above. If neither tab matched, the link
            // keeps whichever component it was last given.
            _PrintableLink.CreateDocument();
            _PrintableLink.ShowRibbonPreviewDialog(null);
        }

        #endregion

        private void _close_Click(object sender, EventArgs e)
        {
            // Tension is saved on close so the next panel starts with it (see the constructor).
            BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().LastContourTension = UITension;
            // Saved immediately so the value survives even if the application exits without saving
            // settings again.
            BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().Save();
            if (_container != null)
            {
                // Hands control back to the container with no editor current. The null check lets
                // Close work before SetContainer has been called.
                _container.SetCurrentEditor(null);
            }
        }

        /// <summary>
        /// Must be called before the panel is used. Besides storing the container, it lets
        /// IEditContainerFunctions.InitJob prepare the current job against it.
        /// </summary>
        public void SetContainer(IEditContainer ic)
        {
            _container = ic;
            IEditContainerFunctions.InitJob(_contourJob, _container);
        }

        /// <summary>
        /// This is the single point-event handler for all three pick modes. Level is tested first,
        /// then levels, then direction, so at most one mode acts on a click. Each mode ends by
        /// unchecking its box, and the CheckedChanged handler then disarms point events.
        /// </summary>
        void _graphics_Line(IGraphics sender, PointEventArgs e)
        {
            SPoint3D pt = new SPoint3D(e.X, e.Y, e.Z);
            if (_level.Checked)
            {
                // Unchecking first disarms point events and clears the status text through
                // _level_CheckedChanged, so a single click ends this mode.
                _level.Checked = false;
                // The start level is the point's projection onto the direction. For example,
                // direction (0, 0, 1) and a pick at (5, 7, 123.4) give a start level of 123.4.
                UIStartLevel = pt.Dot(UIDirection);
            }
            else if (_levels.Checked)
            {
                // Unchecking ends the mode before the count is worked out, as in the single-level
                // case.
                _levels.Checked = false;
                // The picked point's projection onto the direction, less the start level, gives
                // how far the range must reach. For example, start 100, interval 10 and pick at
                // 135 give ceil(3.5) = 4 contours.
                double v = pt.Dot(UIDirection) - UIStartLevel;
                int count = 0;
                if (UIInterval != 0.0)
                    count = (int)Math.Ceiling(v / UIInterval);
                // A pick below the start level gives a negative count. The direction is reversed
                // and the count made positive so the range extends toward the picked point. The
                // start level is negated to match the reversed direction.
                if (count < 0)
                {
                    // FlipDirection negates all three direction controls, and each projection then
                    // changes sign. That is why the start level is negated in the next line.
                    FlipDirection();
                    UIStartLevel = -UIStartLevel;
                    count = (int)Math.Ceiling(-v / UIInterval);
                }
                // A count outside 1.._iCount.Maximum is ignored, because setting it on the
                // NumericUpDown would throw.
                if (count > 0 && count <= _iCount.Maximum)
                {
                    // Setting UICount fires _iCount_ValueChanged, so the end level updates at
                    // once.
                    UICount = count;
                }
            }
            else if (_direction.Checked)
            {
                // Direction picking takes two clicks. The first stores the start point and re-arms
                // point events for the second; the second sets the direction from the vector
                // between them.
                if (!_pointClicked)
                {
                    _pointClicked = true;
                    _startPosition = pt;
                    // This is an interim start level against the old direction. The second click
                    // recomputes it against the new direction.
                    UIStartLevel = pt.Dot(UIDirection);
                    // The same handler is passed again, so the second click returns here with
                    // _pointClicked set to true.
                    _container.Graphics.EnablePointEvents(@"Select a second point to determine direction of contours", _graphics_Line, null);
                    SetStatusText(@"Select a second point to determine direction of contours");
                }
                else
                {
                    // The direction is normalised, so the start level and counts are measured in
                    // model units along a unit vector.
                    UIDirection = (pt - _startPosition).Normalize();
                    // The start level is recomputed against the new direction so the first contour
                    // still passes through the first picked point.
                    UIStartLevel = _startPosition.Dot(UIDirection);
                    // For example, first point (0, 0, 0), second (0, 0, 35) and interval 10 give
                    // direction (0, 0, 1), start level 0, v = 35 and a count of ceil(3.5) = 4.
                    double v = pt.Dot(UIDirection) - UIStartLevel;
                    int count = 0;
                    if (UIInterval != 0.0)
                        count = (int)Math.Ceiling(v / UIInterval);
                    if (count > 0 && count <= _iCount.Maximum)
                    {
                        UICount = count;
                    }
                    // Unchecking disarms point events through _direction_CheckedChanged, which
                    // ends the two-click pick.
                    _direction.Checked = false;
                }
            }
        }

        public SPoint3D UIDirection
        {
            get
            {
                // Controls map across axes: _dz holds X, _dy holds Y and _dx holds Z, matching the
                // labels "Direction X", "Y" and "Z". UIDirection, FlipDirection, _direction_Click
                // and _levels_min_Click all depend on this mapping.
                return new SPoint3D((double)_dz.Value, (double)_dy.Value, (double)_dx.Value);
            }
            // Each component goes through a NumericUpDown. A value outside a control's Minimum and
            // Maximum throws, and each assignment stands on its own, so a failure can leave the
            // direction partly updated.
            set
            {
                _dz.Value = (decimal)value.X;
                _dy.Value = (decimal)value.Y;
                _dx.Value = (decimal)value.Z;
            }
        }

        /// <summary>
        /// Bound by the control's range. Setting a value outside it throws. The value is saved to
        /// settings when the panel is closed.
        /// </summary>
        public double UITension
        {
            get
            {
                return (double)_uiTension.Value;
            }
            set
            {
                _uiTension.Value = (decimal)value;
            }
        }
        /// <summary>
        /// Setting this raises _iStartLevel_ValueChanged, which recalculates the end level.
        /// </summary>
        public double UIStartLevel
        {
            get
            {
                return (double)_iStartLevel.Value;
            }
            set
            {
                _iStartLevel.Value = (decimal)value;
            }
        }

        /// <summary>
        /// Setting this raises _iInterval_ValueChanged. _OK_Click rejects an interval whose
        /// absolute value is below 1e-4 before calculating.
        /// </summary>
        public double UIInterval
        {
            get
            {
                return (double)_iInterval.Value;
            }
            set
            {
                _iInterval.Value = (decimal)value;
            }
        }

        /// <summary>
        /// The control's Minimum is 1, so setting 0 or a negative count throws. Callers either
        /// check the range first or raise 0 to 1.
        /// </summary>
        public int UICount
        {
            get
            {
                return (int)_iCount.Value;
            }
            set
            {
                _iCount.Value = (decimal)value;
            }
        }

        /// <summary>
        /// Rebuilds the layer list from the drawing in layer order. Duplicate names are added as
        /// they come.
        /// </summary>
        public void SetLayers(IGraphics graphics)
        {
            _layers.Items.Clear();
            for (int i = 0; i < graphics.Layers.Count; i++)
            {
                _layers.Items.Add(graphics.Layers[i].Name);
            }
            // This restores the last layer used. The text may name a layer that is not in the
            // list.
            _layers.Text = BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().ContourLayer;
        }

        /// <summary>
        /// The getter returns the live job, which lags behind the controls until DoIt calls
        /// CopyUIToJob. The setter replaces the job and pushes all of its values into the controls.
        /// </summary>
        public ContourJob Job
        {
            get
            {
                return _contourJob;
            }
            set
            {
                _contourJob = value;
                CopyJobToUI();
            }
        }

        void CopyJobToUI()
        {
            // Count is set first. Each setter triggers UpdateContours, so the end level ends up
            // consistent once all four are set.
            UICount = _contourJob.GenerationCount;
            UIDirection = _contourJob.Direction;
            UIInterval = _contourJob.Interval;
            UIStartLevel = _contourJob.StartLevel;
            // Binding the table to the new job's results is what later lets the table commands and
            // ShowProfile find ContourItems.
            _gridControl.DataSource = _contourJob.Contours;
            _filled.Checked = _contourJob.Filled;
            UITension = _contourJob.Tension;
            // The data source has just changed, so the chart is redrawn for whichever row now has
            // focus.
            ShowProfile();
        }

        /// <summary>
        /// Called only at the start of DoIt, so the controls' values at the moment of Calculate
        /// define the run.
        /// </summary>
        void CopyUIToJob()
        {
            _contourJob.GenerationCount = UICount;
            _contourJob.Direction = UIDirection;
            _contourJob.Interval = UIInterval;
            _contourJob.StartLevel = UIStartLevel;
            _contourJob.Filled = _filled.Checked;
            _contourJob.Tension = UITension;
        }

        /// <summary>
        /// Plots the focused row's profile against the current UIDirection, not the direction
        /// stored in the job. Changing the direction after a run therefore changes the profile
        /// shown next.
        /// </summary>
        void ShowProfile()
        {
            // The data source is cleared first so a row with no profile leaves the chart empty
            // instead of showing the previous contour.
            _chartProfile.DataSource = null;
            // The result is null when the table is empty or no row has focus. The cast also gives
            // null for any row that is not a ContourItem.
            ContourJob.ContourItem item = _gridView.GetFocusedRow() as ContourJob.ContourItem;
            if (item == null)
            {
                _chartProfile.RefreshData();
                return;
            }
            // Computed on every focus change, not cached, so each row switch re-runs the profile
            // calculation.
            IList<SPoint2D> profile = item.Profile(UIDirection);
            // Title shows the focused contour's level to two decimals, e.g. "125.50".
            _chartProfile.Titles[0].Text = item.Level.ToString(@"f2");
            _chartProfile.DataSource = profile;
            _chartProfile.RefreshData();
        }

        /// <summary>
        /// Handles the button captioned Calculate, which reads "Cancel" while a run is in progress.
        /// </summary>
        private void _OK_Click(object sender, EventArgs e)
        {
            // The layer check runs before the Cancel branch, so a cancel click also needs a
            // non-empty layer name.
            if (string.IsNullOrEmpty(_layers.Text))
            {
                MessageBox.Show(@"Please select a layer for the contour lines to be placed on.", _container.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The chosen layer is saved before calculating. DoIt reads the layer back from
            // settings, not from the combo box.
            BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().ContourLayer = _layers.Text;
            BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().Save();
            // The button labelled Calculate is relabelled "Cancel" while a job runs (see Enable).
            // Pressing it then only flags the running job as cancelled. This relies on
            // SetStatusText pumping messages during the calculation.
            if (_cancel.Text == @"Cancel")
            {
                _contourJob.Cancelled = true;
            }
            else
            {
                _contourJob.Cancelled = false;
                // Near-zero interval or direction is rejected before calculating. Either one would
                // make level spacing or projections meaningless.
                if (Math.Abs(UIInterval) < 1.0e-4)
                {
                    MessageBox.Show(@"Please select a non-zero value for the interval between contour lines.");
                    _iInterval.Focus();
                    return;
                }
                // For example, (0, 0, 0) has length 0 and is rejected, while (0, 0, −1) has length
                // 1 and passes.
                if (UIDirection.Length() < 1.0e-4)
                {
                    MessageBox.Show(@"Please select a valid size for the contour direction.");
                    _dz.Focus();
                    return;
                }
                DoIt();
            }
        }

        /// <summary>
        /// Copies the controls into the job, collects surfaces from the selection and calculates.
        /// Unless "Repaint only" is checked, it draws the contours and labels. The finally block
        /// then rebinds the table and resizes the chart axes.
        /// </summary>
        private void DoIt()
        {
            CopyUIToJob();
            // Unsubscribe before subscribing so repeated runs never attach the progress handler
            // more than once.
            _contourJob.NotifyProgress -= this.SetStatusText;
            _contourJob.NotifyProgress += this.SetStatusText;

            Cursor.Current = Cursors.WaitCursor;
            SetStatusText(@"Calculating...");
            try
            {
                Enable(false);
                // Cleared on every run so surfaces from an earlier selection never carry over.
                _contourJob.Surfaces.Clear();
                IGraphicElement ge;
                Geometry geom;
                List<PointZ> pointSurfaces = new List<PointZ>();
                // Only TinZ and PointZ geometry is used. Any other selected element is ignored.
                foreach (IGraphicElement ie in _container.Graphics.GetSelectedElements())
                {
                    geom = ie.AsGeometry();
                    if (geom is TinZ)
                        _contourJob.Surfaces.Add(geom as TinZ);
                    else if (geom is PointZ)
                        pointSurfaces.Add(geom as PointZ);
                }
                // Loose points are triangulated only when no surface is selected. If any TIN is
                // selected, selected points are ignored.
                if (_contourJob.Surfaces.Count == 0 && pointSurfaces.Count > 0)
                {
                    // Join points into a triangulated surface 
                    MultiPointZ points = new MultiPointZ(pointSurfaces.ToArray());
                    // Builds the surface against the plane normal of the selected points
                    // themselves.
                    TinZ tin = TinZ.BuildFromPoints(points, points.PlaneNormal());
                    _contourJob.Surfaces.Add(tin);
                }
                if (_contourJob.Surfaces.Count == 0)
                {
                    MessageBox.Show(@"You need to select one or more surfaces before trying this job.");
                    SetStatusText(@"You need to select one or more surfaces before trying this job.");
                    Enable(true);
                    return;
                }
                // The layer is looked up by the name saved in _OK_Click just before DoIt runs.
                IGraphicLayer layer = IEditContainerFunctions.GetGraphicsLayer(_container.Graphics, BrireLix.Survey.MineModeller.Properties.Settings.GetInstance().ContourLayer);
                // Calculate runs on the UI thread. Progress and cancel clicks come through
                // SetStatusText's Application.DoEvents.
                _contourJob.Calculate();
                if (_contourJob.Cancelled)
                {
                    SetStatusText(@"Operation cancelled.");
                    Enable(true);
                    return;
                }
                // These three values are assigned only when elements are drawn. The repaint-only
                // branch never reads them.
                AffineTransform tr;
                double conv, secs;
                // With "Repaint only" checked, nothing is added to the drawing. The calculated
                // contours only refresh the table and chart.
                if (!_repaintOnly.Checked)
                {
                    // Labels are laid out in view space, so the inverse view transform maps label
                    // positions back into model space.
                    tr = _container.Graphics.ViewTransform(Settings.GetInstance().ActiveView).Inverse();
                    // Label text height comes from the "Text height" control. secs is the spacing
                    // between characters, fixed here at 0.
                    conv = (double)_fontHeight.Value;
                    secs = 0;
                    // The button back colours are converted through their ARGB values so that
                    // SVUColor.Interpolate can blend them.
                    SVUColor col1 = SVUColor.FromArgb(_fillColour1.BackColor.ToArgb());
                    SVUColor col2 = SVUColor.FromArgb(_fillColour2.BackColor.ToArgb());
                    foreach (ContourJob.ContourItem ci in _contourJob.Contours)
                    {
                        // A new state object is made for each contour. It ties the contour row to
                        // this panel for the boundary filter used when labelling filled contours.
                        ContourState state = new ContourState();
                        state.Owner = this;
                        state.Item = ci;
                        // The element is created from the contour geometry and given its layer
                        // before AddElement puts it in the drawing.
                        ge = _container.Graphics.CreateElement(ci.Contour, null);
                        ge.Layer = layer;
                        if (_contourJob.Filled)
                        {
                            // Fill colour is interpolated linearly by level between the two colour
                            // buttons. For example, with start 100, end 200 and level 150, the
                            // result is halfway between the two colours.
                            ge.Color = System.Drawing.Color.FromArgb(SVUColor.Interpolate(col1, col2, _contourJob.StartLevel, _contourJob.EndLevel, ci.Level).ToArgb());
                        }
                        _container.Graphics.AddElement(ge);
                        // Links the table row to the drawn element so Zoom to, Select and Unselect
                        // can find it later.
                        ci.ExternalGeometry = ge;
                        ci.ID = ge.ID;
                        if (_labelContours.Checked)
                        {
                            // The level is written in full with the current culture's default
                            // format. For example, 125.5 becomes "125.5", not a fixed number of
                            // decimals.
                            string label = ci.Level.ToString();
                            // This estimates label length as characters times (spacing plus text
                            // height). For example, "125.5" with height 2 and spacing 0 gives 5 ×
                            // 2 = 10.
                            double leg = label.Length * (secs + conv);
                            if (_contourJob.Filled)
                            {
                                // Filled contours come back as TinZ. Their labels go on boundary
                                // rings, not on the surface itself.
                                TinZ tinZ = ci.Contour as TinZ;
                                if (tinZ != null)
                                {
                                    MultiLineStringZ mls = tinZ.Boundary() as MultiLineStringZ;
                                    if (mls != null)
                                    {
                                        // For filled contours, labels go only on boundary rings
                                        // that state.Filter accepts. The filter defaults to the
                                        // state's Accept method when none is set.
                                        if (state.Filter == null)
                                            state.Filter = state.Accept;
                                        foreach (LineStringZ ls in mls.Objects.Cast<LineStringZ>().Where(state.Filter))
                                        {
                                            JoinUp(layer, tr, conv, secs, label, leg, ls);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Unfilled contours are treated as a MultiLineStringZ. Each line
                                // in it is labelled on its own.
                                foreach (LineStringZ ls in ci.Contour as MultiLineStringZ)
                                {
                                    JoinUp(layer, tr, conv, secs, label, leg, ls);
                                }
                            }
                        }
                    }
                    // The view is refreshed once, after every contour and label has been added,
                    // not once per element.
                    _container.Graphics.Refresh(Settings.GetInstance().ActiveView);
                    string message = @"Calculated contour lines to ";
                    int iCount = _contourJob.Surfaces.Count;
                    // For example, two selected TINs give "Calculated contour lines to 2
                    // triangulated surface(s)".
                    SetStatusText(message + iCount.ToString() + @" triangulated surface(s)");
                    if (_contourJob.Contours.Count == 0)
                    {
                        MessageBox.Show(@"The calculation produced no contour lines. Please ensure the Levels are within range of the selected TIN/Surface");
                    }
                }
                else
                {
                    // No elements are added in this branch. Only the status text changes, and the
                    // table and chart refresh in finally.
                    string message = @"Repainted contour lines to ";
                    int iCount = _contourJob.Surfaces.Count;
                    SetStatusText(message + iCount.ToString() + @" triangulated surface(s)");
                    if (_contourJob.Contours.Count == 0)
                    {
                        MessageBox.Show(@"The calculation produced no contour lines. Please ensure the Levels are within range of the selected TIN/Surface");
                    }
                }
            }
            catch (Exception e2)
            {
                // The message box comes first and the status text last, so the full error message
                // is what stays in the status line.
                MessageBox.Show(@"The calculation failed. The error was: " + e2.Message);
                SetStatusText(@"The calculation failed");
                SetStatusText(@"The calculation failed. The error was: " + e2.Message);
                Enable(true);
                return;
            }
            finally
            {
                // The finally block re-enables the controls and rebinds the table on every path,
                // including early returns and failures.
                Enable(true);
                // Rebinding, then calling RefreshDataSource, makes the table show this run's
                // contours even if the list object is the same one.
                _gridControl.DataSource = _contourJob.Contours;
                _gridControl.RefreshDataSource();
                // The bounds of the job's profiles set the chart's axis ranges in the tries that
                // follow.
                BoundingBox2D bounds = _contourJob.ProfileBounds();
                XYDiagram xyD = _chartProfile.Diagram as XYDiagram;
                // Each axis range is set twice, once min-first and once max-first. Setting a min
                // above the current max, or a max below the current min, throws. One of the two
                // orders succeeds whichever way the new range moves. Failures are swallowed, so an
                // empty or degenerate bounds leaves the old range.
                try
                {
                    xyD.AxisX.Range.MinValue = bounds.Lower.X;
                    // One is added to the upper bound so a flat profile (lower equal to upper)
                    // still gets a non-empty range.
                    xyD.AxisX.Range.MaxValue = bounds.Upper.X + 1;
                }
                catch
                {
                }
                try
                {
                    xyD.AxisX.Range.MaxValue = bounds.Upper.X + 1;
                    xyD.AxisX.Range.MinValue = bounds.Lower.X;
                }
                catch
                {
                }
                try
                {
                    xyD.AxisY.Range.MinValue = bounds.Lower.Y;
                    xyD.AxisY.Range.MaxValue = bounds.Upper.Y + 1;
                }
                catch
                {
                }
                try
                {
                    xyD.AxisY.Range.MaxValue = bounds.Upper.Y + 1;
                    xyD.AxisY.Range.MinValue = bounds.Lower.Y;
                }
                catch
                {
                }
                // The wait cursor set at the start is reset here on every path.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Adds copies of one label along a single line, in view-aligned text on the given layer.
        /// leg is the estimated label length and conv is the text height.
        /// </summary>
        private void JoinUp(IGraphicLayer layer, AffineTransform tr, double conv, double secs, string label, double leg, LineStringZ item)
        {
            IGraphicElement text;
            // The interval is read from the control for each line, so every line in a run uses the
            // same spacing.
            double interval = (double)_iLabelInterval.Value;
            // A label interval of 0 means one label per line: the step becomes the line length
            // minus the label length, so only target 0 fits. When the label is longer than the
            // line, the step falls back to the label length so the loop still advances and ends.
            if (interval == 0) interval = ((Geometry)item).Length() - leg;
            if (interval <= 0) interval = leg;
            double target = 0;
            // Labels are placed every interval along the line, starting at distance 0. For
            // example, a line of length 25 with interval 10 gets labels at 0, 10 and 20.
            while (target < ((Geometry)item).Length())
            {
                SPoint3D orig;
                AffineTransform trn;
                // LabelPosition works out where this label starts and how it is rotated. It uses
                // the distance along the line, the label length, the text height and the inverse
                // view transform.
                _contourJob.LabelPosition(leg, conv, item, target, tr, out orig, out trn);
                // Text width is set equal to the height, which matches the characters-times-height
                // estimate used for leg.
                text = _container.Graphics.CreateTextElement(orig, label, trn);
                text.TextAlignment = TextAlignment.Left;
                text.TextHeight = conv;
                text.TextWidth = conv;
                text.InterCharacterSpacing = secs;
                text.Layer = layer;
                _container.Graphics.AddElement(text);
                // The text element is disposed after AddElement, so the graphics container has to
                // keep whatever it needs from it.
                text.Dispose();
                target += interval;
            }
        }

        /// <summary>
        /// Handles the button captioned Reverse.
        /// </summary>
        private void _reverse_Click(object sender, EventArgs e)
        {
            FlipDirection();
        }

        /// <summary>
        /// Negating every component reverses the direction. Every level measured along it changes
        /// sign, so a start level of 100 becomes −100 for the same plane.
        /// </summary>
        private void FlipDirection()
        {
            _dz.Value = -_dz.Value;
            _dy.Value = -_dy.Value;
            _dx.Value = -_dx.Value;
        }

        /// <summary>
        /// Handles the button captioned View. The vector is written as it comes from the transform
        /// and is not normalised.
        /// </summary>
        private void _direction_Click(object sender, EventArgs e)
        {
            // The view's Z axis mapped through the view transform gives the direction facing the
            // viewer.
            SPoint3D n = _container.Graphics.ViewTransform(Settings.GetInstance().ActiveView).Apply(SPoint3D.ZAxis);
            _dz.Value = (decimal)n.X;
            _dy.Value = (decimal)n.Y;
            _dx.Value = (decimal)n.Z;
        }

        /// <summary>
        /// The arithmetic is done in decimal on the control values, so the three-decimal inputs add
        /// up without binary rounding.
        /// </summary>
        private void UpdateContours()
        {
            // End level = count × interval + start. For example, 5 × 10 + 100 = 150. The end-level
            // box is read-only and kept current by the three ValueChanged handlers.
            _iEndLevel.Value = _iCount.Value * _iInterval.Value + _iStartLevel.Value;
        }

        /// <summary>
        /// Start level, interval and count each call UpdateContours, so the end level follows any
        /// change, including those made in code.
        /// </summary>
        private void _iStartLevel_ValueChanged(object sender, EventArgs e)
        {
            UpdateContours();
        }
        /// <summary>
        /// Also serves as the job's NotifyProgress handler, so every progress message from
        /// Calculate passes through here.
        /// </summary>
        public void SetStatusText(string text)
        {
            _statusText.Text = text;
            _statusText.Update();
            // DoEvents lets the status label repaint and lets the Cancel button be clicked during
            // long calculations. It also lets other UI events run re-entrantly.
            Application.DoEvents();
        }

        /// <summary>
        /// The other two modes are cleared before arming. Clearing them fires their handlers, which
        /// disarm point events, and arming last leaves this mode's handler in place.
        /// </summary>
        private void _level_CheckedChanged(object sender, EventArgs e)
        {
            if (_level.Checked)
            {
                _direction.Checked = false;
                _levels.Checked = false;
                // The three pick modes exclude each other. Turning one on clears the others, and
                // turning any off disarms point events.
                _container.Graphics.EnablePointEvents(@"Select a point to get a contour that goes through that point", _graphics_Line, null);
                SetStatusText(@"Select a point to get a contour that goes through that point");
            }
            else
            {
                // Passing a null handler disarms picking, and the prompt is cleared to match.
                _container.Graphics.EnablePointEvents(@"", null, null);
                SetStatusText(@"");
            }
        }

        /// <summary>
        /// This follows the same exclusion and arming order as _level_CheckedChanged, with the
        /// range-end prompt.
        /// </summary>
        private void _levels_CheckedChanged(object sender, EventArgs e)
        {
            if (_levels.Checked)
            {
                _direction.Checked = false;
                _level.Checked = false;
                _container.Graphics.EnablePointEvents(@"Select a point to define where the start/end of the range of contours falls", _graphics_Line, null);
                SetStatusText(@"Select a point to define where the start/end of the range of contours falls");
            }
            else
            {
                _container.Graphics.EnablePointEvents(@"", null, null);
                SetStatusText(@"");
            }
        }

        /// <summary>
        /// Arming direction picking resets the two-click state, so the next click is always taken
        /// as the start point.
        /// </summary>
        private void _direction_CheckedChanged(object sender, EventArgs e)
        {
            if (!_direction.Checked)
            {
                _container.Graphics.EnablePointEvents(@"", null, null);
                SetStatusText(@"");
            }
            else
            {
                _level.Checked = false;
                _levels.Checked = false;
                _container.Graphics.EnablePointEvents(@"Select the start point for the direction vector", _graphics_Line, null);
                // The click state is reset so a fresh direction pick always starts from the first
                // point.
                _pointClicked = false;
                SetStatusText(@"Select the start point for the direction vector");
            }
        }

        /// <summary>
        /// True only between Enable(false) and Enable(true), which in this code means while DoIt is
        /// running.
        /// </summary>
        public bool Busy
        {
            get
            {
                // Busy is derived from the enabled state that Enable sets, not from a separate
                // flag.
                return !_OK.Enabled;
            }
        }

        /// <summary>
        /// Holds the Calculate button's caption while a run is in progress. It stays null until the
        /// first Enable(false), so an earlier Enable(true) leaves the caption alone.
        /// </summary>
        string _prevText;
        /// <summary>
        /// Swaps the Calculate button's text to "Cancel" while running and restores it afterwards.
        /// The button itself stays enabled so the job can be cancelled; the inputs are locked.
        /// </summary>
        public void Enable(bool enable)
        {
            if (enable)
            {
                if (_prevText != null)
                    _cancel.Text = _prevText;
            }
            else
            {
                _prevText = _cancel.Text;
                _cancel.Text = @"Cancel";
            }
            // Only the controls listed here are locked. The fill, label, layer, repaint-only and
            // tension controls stay editable during a run.
            _OK.Enabled =
            _level.Enabled =
            _levels.Enabled =
            _direction.Enabled =
            _iCount.Enabled =
            _dz.Enabled =
            _dy.Enabled =
            _dx.Enabled =
            _iStartLevel.Enabled =
            _iInterval.Enabled =
            _iEndLevel.Enabled =
                enable;
        }

        /// <summary>
        /// Handles "Zoom to". It merges the bounds of each selected row's contour, counting only
        /// rows that have a drawn element. It then expands the box and zooms the active view to it.
        /// </summary>
        private static void SelectContours(GridView _gridView, IGraphics drawing)
        {
            int[] rowHandles = _gridView.GetSelectedRows();
            ContourJob.ContourItem item;
            BrireLix.Spatial.SqlServer.BoundingBox bounds = BrireLix.Spatial.SqlServer.BoundingBox.Null;
            foreach (int rowHandle in rowHandles)
            {
                item = _gridView.GetRow(rowHandle) as ContourJob.ContourItem;
                if (item != null && item.ExternalGeometry != null)
                {
                    bounds.UnionWithBox(item.Contour.Bounds());
                }
            }
            // The combined box is grown by a factor of 0.3 for margin. Zooming is skipped when the
            // result is tiny, for example when no selected row has a drawn element and the box
            // stays null.
            bounds = bounds.ExpandByFactor(0.3);
            if (bounds.Size() > 0.1)
            {
                drawing.ZoomTo(Settings.GetInstance().ActiveView,
                               bounds.Lower.X, bounds.Lower.Y, bounds.Lower.Z,
                               bounds.Upper.X, bounds.Upper.Y, bounds.Upper.Z);
            }
        }

        /// <summary>
        /// Handles "Select". Each selected table row whose contour was drawn has its element
        /// selected in the drawing. Rows without a drawn element are skipped.
        /// </summary>
        private static void SelectContourLines(GridView _gridView, IGraphics drawing)
        {
            int[] rowHandles = _gridView.GetSelectedRows();
            ContourJob.ContourItem item;
            foreach (int rowHandle in rowHandles)
            {
                item = _gridView.GetRow(rowHandle) as ContourJob.ContourItem;
                if (item != null && item.ExternalGeometry != null)
                {
                    drawing.Select(item.ExternalGeometry as IGraphicElement);
                }
            }
        }

        /// <summary>
        /// Handles "Unselect". This mirrors SelectContourLines, calling UnSelect for each selected
        /// row that has a drawn element.
        /// </summary>
        private static void UnSelectContourLines(GridView _gridView, IGraphics drawing)
        {
            int[] rowHandles = _gridView.GetSelectedRows();
            ContourJob.ContourItem item;
            foreach (int rowHandle in rowHandles)
            {
                item = _gridView.GetRow(rowHandle) as ContourJob.ContourItem;
                if (item != null && item.ExternalGeometry != null)
                {
                    drawing.UnSelect(item.ExternalGeometry as IGraphicElement);
                }
            }
        }

        /// <summary>
        /// The table's context menu works on whichever rows are selected in the grid, which allows
        /// several at once.
        /// </summary>
        private void _zoomto_Click(object sender, EventArgs e)
        {
            SelectContours(_gridView, _container.Graphics);
        }

        private void _find_Click(object sender, EventArgs e)
        {
            SelectContourLines(_gridView, _container.Graphics);
        }
        private void _unfind_Click(object sender, EventArgs e)
        {
            UnSelectContourLines(_gridView, _container.Graphics);
        }
        #region Clipboard functions

        /// <summary>
        /// Win32 clipboard and metafile calls used by PutEnhMetafileOnClipboard to hand over a
        /// native enhanced-metafile handle.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool OpenClipboard(IntPtr hWndNewOwner);

        [DllImport("user32.dll")]
        static extern bool EmptyClipboard();

        [DllImport("user32.dll")]
        static extern IntPtr SetClipboardData(uint uFormat, IntPtr data);

        [DllImport("user32.dll")]
        static extern bool CloseClipboard();

        /// <summary>
        /// With a null file name, CopyEnhMetaFile makes the copy in memory and returns a new
        /// handle.
        /// </summary>
        [DllImport("gdi32.dll")]
        static extern IntPtr CopyEnhMetaFile(IntPtr srchandle, IntPtr hNULL);

        [DllImport("gdi32.dll")]
        static extern bool DeleteEnhMetaFile(IntPtr hemf);


        /// <summary>
        /// Puts an enhanced metafile on the Windows clipboard through user32/gdi32. Returns true
        /// only when the clipboard accepted the copied handle.
        /// </summary>
        public static bool PutEnhMetafileOnClipboard(IntPtr hWnd, System.Drawing.Imaging.Metafile mf)
        {
            bool bResult = false;

            IntPtr hEMF;
            // GetHenhmetafile hands the native handle over to the caller, so the Metafile object
            // cannot be drawn or saved again after this call.
            hEMF = mf.GetHenhmetafile(); // invalidates mf
            if (!hEMF.Equals(new IntPtr(0)))
            {
                IntPtr hEMF2;
                // The clipboard takes ownership of whatever handle it is given, so a copy goes on
                // the clipboard and the original handle stays ours to delete.
                hEMF2 = CopyEnhMetaFile(hEMF, new IntPtr(0));
                if (!hEMF2.Equals(new IntPtr(0)))
                {
                    if (OpenClipboard(hWnd))
                    {
                        if (EmptyClipboard())
                        {

                            // Format 14 is the standard Windows enhanced-metafile clipboard
                            // format; on success SetClipboardData returns the same handle that was
                            // passed in.
                            IntPtr hRes = SetClipboardData(14 /*CF_ENHMETAFILE*/, hEMF2);
                            bResult = hRes.Equals(hEMF2);
                            CloseClipboard();
                        }
                    }
                }
                // Only the original handle is deleted here; the copy now belongs to the clipboard.
                // If opening or emptying the clipboard fails, the copy is not deleted.
                DeleteEnhMetaFile(hEMF);
            }
            // False when the metafile had no handle, the copy failed, the clipboard could not be
            // opened or emptied, or SetClipboardData returned a different handle.
            return bResult;
        }



        private void _copyChart_Click(object sender, EventArgs e)
        {
            // The chart is exported as EMF and read back as a Metafile so the clipboard gets
            // vector output. The stream stays open until the Image built from it has been
            // disposed.
            storeStream = new System.IO.MemoryStream();
            _chartProfile.ExportToImage(storeStream, ImageFormat.Emf);
            // The stream has to be rewound after export, or Image.FromStream reads from the end
            // and fails.
            storeStream.Position = 0;
            Image image = Image.FromStream(storeStream);
            PutEnhMetafileOnClipboard(this.Handle, image as Metafile);
            image.Dispose();
            storeStream.Dispose();
        }

        /// <summary>
        /// GridView.CopyToClipboard copies the selected rows, so several rows can be copied in one
        /// go.
        /// </summary>
        private void _copyTable_Click(object sender, EventArgs e)
        {
            _gridView.CopyToClipboard();
        }
        #endregion

        private void _iCount_ValueChanged(object sender, EventArgs e)
        {
            UpdateContours();
        }

        private void _iInterval_ValueChanged(object sender, EventArgs e)
        {
            UpdateContours();
        }

        /// <summary>
        /// Handles "Levels from selection". It projects every vertex of the selected TINs, or the
        /// selected points when there is no TIN, onto the direction. It then sets the start level
        /// and count so the range covers the whole selection. For example, direction (0, 0, 1),
        /// interval 10 and heights from 12.7 to 57.3 give start 12, count ceil(45.3 / 10) = 5 and
        /// end level 62.
        /// </summary>
        private void _levels_min_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                double dot;
                double emin = double.MaxValue;
                double emax = double.MinValue;
                int count = 0;
                List<PointZ> point = new List<PointZ>();
                // The vector is read straight from the controls with the same axis mapping as
                // UIDirection and is not normalised. A direction of length 2 therefore doubles
                // every projected level.
                SPoint3D vector = new SPoint3D((double)_dz.Value, (double)_dy.Value, (double)_dx.Value);
                foreach (IGraphicElement ge in _container.Graphics.GetSelectedElements())
                {
                    Geometry geom = ge.AsGeometry();
                    if (geom is TinZ)
                    {
                        count++;
                        foreach (TinZ.Vertex tv in (geom as TinZ).Vertices)
                        {
                            dot = tv.Position.Dot(vector);
                            if (dot < emin) emin = dot;
                            if (dot > emax) emax = dot;
                        }
                    }
                    else if (geom is PointZ)
                    {
                        point.Add(geom as PointZ);
                    }
                }
                // As in DoIt, loose points count only when no TIN is selected.
                if (count == 0 && point.Count > 0)
                {
                    count++;
                    foreach (PointZ p in point)
                    {
                        dot = p.Position.Dot(vector);
                        if (dot < emin) emin = dot;
                        if (dot > emax) emax = dot;
                    }
                }
                if (count == 0)
                {
                    MessageBox.Show(@"You need to select one or more surfaces before trying this job.");
                    return;
                }
                else
                {
                    // The start level is rounded down to a whole unit, toward negative infinity
                    // for negatives. For example, 12.7 → 12 and −3.2 → −4.
                    if (emin >= 0.0)
                    {
                        UIStartLevel = Math.Truncate(emin);
                    }
                    else
                    {
                        UIStartLevel = -Math.Ceiling(-emin);
                    }
                    // The count covers the whole span from start to the highest projection. The
                    // interval is floored at 0.001 to avoid dividing by zero, and a zero count is
                    // raised to 1 to respect the control's minimum.
                    int iCount = (int)Math.Ceiling((emax - UIStartLevel) / Math.Max(UIInterval, 0.001));
                    // For example, when every projection equals the start level, the span is 0 and
                    // the count would be 0, so it is raised to 1.
                    if (iCount == 0) iCount = 1;
                    UICount = iCount;
                    UpdateContours();
                }
            }
            catch (Exception x)
            {
                MessageBox.Show(@"Failed, error was: " + x.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void _filled_CheckedChanged(object sender, EventArgs e)
        {
            Killer();
        }

        private void Killer()
        {
        }

        /// <summary>
        /// Cancelling the dialog leaves the colour unchanged. The button's back colour is the
        /// colour DoIt reads for the start of the fill range.
        /// </summary>
        private void _fillColour1_Click(object sender, EventArgs e)
        {
            ColorDialog dialog = new ColorDialog() { Color = _fillColour1.BackColor };
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                _fillColour1.BackColor = dialog.Color;
            }
        }

        /// <summary>
        /// This sets the colour DoIt uses for the end of the fill range.
        /// </summary>
        private void _fillColour2_Click(object sender, EventArgs e)
        {
            ColorDialog dialog = new ColorDialog() { Color = _fillColour2.BackColor };
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                _fillColour2.BackColor = dialog.Color;
            }
        }

        /// <summary>
        /// Keeps the profile chart in step with the focused table row.
        /// </summary>
        private void _gridView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            ShowProfile();
        }

        /// <summary>
        /// The container disposes the menus, printing objects and tooltip. The base class disposes
        /// the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out every control, and wires events that the rest of the class depends
        /// on. The button captioned Reverse calls _reverse_Click, the one captioned Calculate calls
        /// _OK_Click, and View calls _direction_Click. The start, interval and count controls call
        /// UpdateContours through their ValueChanged handlers. The grid columns bind to the
        /// ContourItem fields Level, ID, Length and Area. The chart series plots the X and Y
        /// members of the profile points.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraCharts.XYDiagram xyDiagram1 = new DevExpress.XtraCharts.XYDiagram();
            DevExpress.XtraCharts.Series series1 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.PointSeriesLabel pointSeriesLabel1 = new DevExpress.XtraCharts.PointSeriesLabel();
            DevExpress.XtraCharts.ScatterLineSeriesView scatterLineSeriesView1 = new DevExpress.XtraCharts.ScatterLineSeriesView();
            DevExpress.XtraCharts.PointSeriesLabel pointSeriesLabel2 = new DevExpress.XtraCharts.PointSeriesLabel();
            DevExpress.XtraCharts.ScatterLineSeriesView scatterLineSeriesView2 = new DevExpress.XtraCharts.ScatterLineSeriesView();
            DevExpress.XtraCharts.ChartTitle chartTitle1 = new DevExpress.XtraCharts.ChartTitle();
            this._panel = new System.Windows.Forms.Panel();
            this._viewDirection = new System.Windows.Forms.Button();
            this._uiTension = new System.Windows.Forms.NumericUpDown();
            this._lblTension = new System.Windows.Forms.Label();
            this._lblLayer = new System.Windows.Forms.Label();
            this._layers = new System.Windows.Forms.ComboBox();
            this._repaintOnly = new System.Windows.Forms.CheckBox();
            this._labelGroup = new System.Windows.Forms.GroupBox();
            this._lblLabelInterval = new System.Windows.Forms.Label();
            this._iLabelInterval = new System.Windows.Forms.NumericUpDown();
            this._lblFontHeight = new System.Windows.Forms.Label();
            this._fontHeight = new System.Windows.Forms.NumericUpDown();
            this._labelContours = new System.Windows.Forms.CheckBox();
            this._filled = new System.Windows.Forms.CheckBox();
            this._fillColour2 = new System.Windows.Forms.Button();
            this._fillColour1 = new System.Windows.Forms.Button();
            this._levelsMin = new System.Windows.Forms.Button();
            this._statusText = new System.Windows.Forms.Label();
            this._direction = new System.Windows.Forms.CheckBox();
            this._levels = new System.Windows.Forms.CheckBox();
            this._level = new System.Windows.Forms.CheckBox();
            this._OK = new System.Windows.Forms.Button();
            this._cancel = new System.Windows.Forms.Button();
            this._iEndLevel = new System.Windows.Forms.NumericUpDown();
            this._lblEndLevel = new System.Windows.Forms.Label();
            this._iCount = new System.Windows.Forms.NumericUpDown();
            this._lblCount = new System.Windows.Forms.Label();
            this._iInterval = new System.Windows.Forms.NumericUpDown();
            this._lblInterval = new System.Windows.Forms.Label();
            this._iStartLevel = new System.Windows.Forms.NumericUpDown();
            this._lblStartLevel = new System.Windows.Forms.Label();
            this._lblDx = new System.Windows.Forms.Label();
            this._lblDy = new System.Windows.Forms.Label();
            this._dx = new System.Windows.Forms.NumericUpDown();
            this._dy = new System.Windows.Forms.NumericUpDown();
            this._dz = new System.Windows.Forms.NumericUpDown();
            this._lblDirection = new System.Windows.Forms.Label();
            this._close = new System.Windows.Forms.Button();
            this._title = new System.Windows.Forms.Label();
            this._gridControl = new DevExpress.XtraGrid.GridControl();
            this._tableMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._zoomTo = new System.Windows.Forms.ToolStripMenuItem();
            this._find = new System.Windows.Forms.ToolStripMenuItem();
            this._unfind = new System.Windows.Forms.ToolStripMenuItem();
            this._copyTable = new System.Windows.Forms.ToolStripMenuItem();
            this._gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._colLevel = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colId = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colLength = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colArea = new DevExpress.XtraGrid.Columns.GridColumn();
            this._tabs = new DevExpress.XtraTab.XtraTabControl();
            this._tabTable = new DevExpress.XtraTab.XtraTabPage();
            this._tabProfile = new DevExpress.XtraTab.XtraTabPage();
            this._chartProfile = new DevExpress.XtraCharts.ChartControl();
            this._chartMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._copyChart = new System.Windows.Forms.ToolStripMenuItem();
            this._printingSystem = new DevExpress.XtraPrinting.PrintingSystem(this.components);
            this._PrintableLink = new DevExpress.XtraPrinting.PrintableComponentLink(this.components);
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._uiTension)).BeginInit();
            this._labelGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._iLabelInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._fontHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._iEndLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._iCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._iInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._iStartLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dx)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gridControl)).BeginInit();
            this._tableMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tabs)).BeginInit();
            this._tabs.SuspendLayout();
            this._tabTable.SuspendLayout();
            this._tabProfile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._chartProfile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pointSeriesLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(scatterLineSeriesView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pointSeriesLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(scatterLineSeriesView2)).BeginInit();
            this._chartMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._printingSystem)).BeginInit();
            this.SuspendLayout();
            // 
            // _panel
            // 
            this._panel.Controls.Add(this._viewDirection);
            this._panel.Controls.Add(this._uiTension);
            this._panel.Controls.Add(this._lblTension);
            this._panel.Controls.Add(this._lblLayer);
            this._panel.Controls.Add(this._layers);
            this._panel.Controls.Add(this._repaintOnly);
            this._panel.Controls.Add(this._labelGroup);
            this._panel.Controls.Add(this._filled);
            this._panel.Controls.Add(this._fillColour2);
            this._panel.Controls.Add(this._fillColour1);
            this._panel.Controls.Add(this._levelsMin);
            this._panel.Controls.Add(this._statusText);
            this._panel.Controls.Add(this._direction);
            this._panel.Controls.Add(this._levels);
            this._panel.Controls.Add(this._level);
            this._panel.Controls.Add(this._OK);
            this._panel.Controls.Add(this._cancel);
            this._panel.Controls.Add(this._iEndLevel);
            this._panel.Controls.Add(this._lblEndLevel);
            this._panel.Controls.Add(this._iCount);
            this._panel.Controls.Add(this._lblCount);
            this._panel.Controls.Add(this._iInterval);
            this._panel.Controls.Add(this._lblInterval);
            this._panel.Controls.Add(this._iStartLevel);
            this._panel.Controls.Add(this._lblStartLevel);
            this._panel.Controls.Add(this._lblDx);
            this._panel.Controls.Add(this._lblDy);
            this._panel.Controls.Add(this._dx);
            this._panel.Controls.Add(this._dy);
            this._panel.Controls.Add(this._dz);
            this._panel.Controls.Add(this._lblDirection);
            this._panel.Controls.Add(this._close);
            this._panel.Controls.Add(this._title);
            this._panel.Dock = System.Windows.Forms.DockStyle.Top;
            this._panel.Location = new System.Drawing.Point(0, 0);
            this._panel.Name = "_panel";
            this._panel.Size = new System.Drawing.Size(483, 262);
            this._panel.TabIndex = 0;
            // 
            // _viewDirection
            // 
            this._viewDirection.Location = new System.Drawing.Point(124, 109);
            this._viewDirection.Name = "_viewDirection";
            this._viewDirection.Size = new System.Drawing.Size(49, 23);
            this._viewDirection.TabIndex = 32;
            this._viewDirection.Text = "View";
            this._toolTip.SetToolTip(this._viewDirection, "Take the direction from the current view");
            this._viewDirection.UseVisualStyleBackColor = true;
            this._viewDirection.Click += new System.EventHandler(this._direction_Click);
            // 
            // _uiTension
            // 
            this._uiTension.DecimalPlaces = 2;
            this._uiTension.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this._uiTension.Location = new System.Drawing.Point(65, 139);
            this._uiTension.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            this._uiTension.Name = "_uiTension";
            this._uiTension.Size = new System.Drawing.Size(52, 20);
            this._uiTension.TabIndex = 22;
            // 
            // _lblTension
            // 
            this._lblTension.AutoSize = true;
            this._lblTension.Location = new System.Drawing.Point(13, 141);
            this._lblTension.Name = "_lblTension";
            this._lblTension.Size = new System.Drawing.Size(48, 13);
            this._lblTension.TabIndex = 21;
            this._lblTension.Text = "Tension";
            // 
            // _lblLayer
            // 
            this._lblLayer.AutoSize = true;
            this._lblLayer.Location = new System.Drawing.Point(267, 211);
            this._lblLayer.Name = "_lblLayer";
            this._lblLayer.Size = new System.Drawing.Size(33, 13);
            this._lblLayer.TabIndex = 27;
            this._lblLayer.Text = "Layer";
            // 
            // _layers
            // 
            this._layers.FormattingEnabled = true;
            this._layers.Location = new System.Drawing.Point(306, 208);
            this._layers.Name = "_layers";
            this._layers.Size = new System.Drawing.Size(169, 21);
            this._layers.TabIndex = 28;
            // 
            // _repaintOnly
            // 
            this._repaintOnly.AutoSize = true;
            this._repaintOnly.Location = new System.Drawing.Point(285, 185);
            this._repaintOnly.Name = "_repaintOnly";
            this._repaintOnly.Size = new System.Drawing.Size(140, 17);
            this._repaintOnly.TabIndex = 26;
            this._repaintOnly.Text = "Repaint only";
            this._repaintOnly.UseVisualStyleBackColor = true;
            // 
            // _labelGroup
            // 
            this._labelGroup.Controls.Add(this._lblLabelInterval);
            this._labelGroup.Controls.Add(this._iLabelInterval);
            this._labelGroup.Controls.Add(this._lblFontHeight);
            this._labelGroup.Controls.Add(this._fontHeight);
            this._labelGroup.Controls.Add(this._labelContours);
            this._labelGroup.Location = new System.Drawing.Point(7, 162);
            this._labelGroup.Name = "_labelGroup";
            this._labelGroup.Size = new System.Drawing.Size(254, 71);
            this._labelGroup.TabIndex = 24;
            this._labelGroup.TabStop = false;
            this._labelGroup.Text = "Labels";
            // 
            // _lblLabelInterval
            // 
            this._lblLabelInterval.AutoSize = true;
            this._lblLabelInterval.Location = new System.Drawing.Point(11, 47);
            this._lblLabelInterval.Name = "_lblLabelInterval";
            this._lblLabelInterval.Size = new System.Drawing.Size(168, 13);
            this._lblLabelInterval.TabIndex = 3;
            this._lblLabelInterval.Text = "Distance between labels";
            // 
            // _iLabelInterval
            // 
            this._iLabelInterval.DecimalPlaces = 2;
            this._iLabelInterval.Location = new System.Drawing.Point(196, 45);
            this._iLabelInterval.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this._iLabelInterval.Name = "_iLabelInterval";
            this._iLabelInterval.Size = new System.Drawing.Size(53, 20);
            this._iLabelInterval.TabIndex = 4;
            // 
            // _lblFontHeight
            // 
            this._lblFontHeight.AutoSize = true;
            this._lblFontHeight.Location = new System.Drawing.Point(130, 20);
            this._lblFontHeight.Name = "_lblFontHeight";
            this._lblFontHeight.Size = new System.Drawing.Size(59, 13);
            this._lblFontHeight.TabIndex = 1;
            this._lblFontHeight.Text = "Text height";
            // 
            // _fontHeight
            // 
            this._fontHeight.DecimalPlaces = 2;
            this._fontHeight.Location = new System.Drawing.Point(195, 18);
            this._fontHeight.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this._fontHeight.Name = "_fontHeight";
            this._fontHeight.Size = new System.Drawing.Size(53, 20);
            this._fontHeight.TabIndex = 2;
            this._fontHeight.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // _labelContours
            // 
            this._labelContours.AutoSize = true;
            this._labelContours.Location = new System.Drawing.Point(14, 19);
            this._labelContours.Name = "_labelContours";
            this._labelContours.Size = new System.Drawing.Size(81, 17);
            this._labelContours.TabIndex = 0;
            this._labelContours.Text = "Add labels";
            this._labelContours.UseVisualStyleBackColor = true;
            // 
            // _filled
            // 
            this._filled.AutoSize = true;
            this._filled.Location = new System.Drawing.Point(285, 162);
            this._filled.Name = "_filled";
            this._filled.Size = new System.Drawing.Size(121, 17);
            this._filled.TabIndex = 25;
            this._filled.Text = "Filled contours";
            this._filled.UseVisualStyleBackColor = true;
            this._filled.CheckedChanged += new System.EventHandler(this._filled_CheckedChanged);
            // 
            // _fillColour2
            // 
            this._fillColour2.BackColor = System.Drawing.Color.Crimson;
            this._fillColour2.Location = new System.Drawing.Point(394, 101);
            this._fillColour2.Name = "_fillColour2";
            this._fillColour2.Size = new System.Drawing.Size(31, 27);
            this._fillColour2.TabIndex = 19;
            this._fillColour2.UseVisualStyleBackColor = false;
            this._fillColour2.Click += new System.EventHandler(this._fillColour2_Click);
            // 
            // _fillColour1
            // 
            this._fillColour1.BackColor = System.Drawing.Color.Green;
            this._fillColour1.Location = new System.Drawing.Point(394, 22);
            this._fillColour1.Name = "_fillColour1";
            this._fillColour1.Size = new System.Drawing.Size(31, 27);
            this._fillColour1.TabIndex = 9;
            this._fillColour1.UseVisualStyleBackColor = false;
            this._fillColour1.Click += new System.EventHandler(this._fillColour1_Click);
            // 
            // _levelsMin
            // 
            this._levelsMin.Image = ImageResources.GetBitmap12();
            this._levelsMin.Location = new System.Drawing.Point(268, 131);
            this._levelsMin.Name = "_levelsMin";
            this._levelsMin.Size = new System.Drawing.Size(167, 23);
            this._levelsMin.TabIndex = 23;
            this._levelsMin.Text = "Levels from selection";
            this._levelsMin.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._levelsMin.UseVisualStyleBackColor = true;
            this._levelsMin.Click += new System.EventHandler(this._levels_min_Click);
            // 
            // _statusText
            // 
            this._statusText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._statusText.Location = new System.Drawing.Point(4, 236);
            this._statusText.Name = "_statusText";
            this._statusText.Size = new System.Drawing.Size(323, 23);
            this._statusText.TabIndex = 29;
            this._statusText.Text = "Ready";
            this._statusText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _direction
            // 
            this._direction.AutoSize = true;
            this._direction.Location = new System.Drawing.Point(16, 113);
            this._direction.Name = "_direction";
            this._direction.Size = new System.Drawing.Size(47, 17);
            this._direction.TabIndex = 15;
            this._direction.Text = "Pick";
            this._toolTip.SetToolTip(this._direction, "Pick two points to set the direction");
            this._direction.UseVisualStyleBackColor = true;
            this._direction.CheckedChanged += new System.EventHandler(this._direction_CheckedChanged);
            // 
            // _levels
            // 
            this._levels.AutoSize = true;
            this._levels.Location = new System.Drawing.Point(430, 106);
            this._levels.Name = "_levels";
            this._levels.Size = new System.Drawing.Size(47, 17);
            this._levels.TabIndex = 20;
            this._levels.Text = "Pick";
            this._levels.UseVisualStyleBackColor = true;
            this._levels.CheckedChanged += new System.EventHandler(this._levels_CheckedChanged);
            // 
            // _level
            // 
            this._level.AutoSize = true;
            this._level.Location = new System.Drawing.Point(431, 29);
            this._level.Name = "_level";
            this._level.Size = new System.Drawing.Size(47, 17);
            this._level.TabIndex = 10;
            this._level.Text = "Pick";
            this._level.UseVisualStyleBackColor = true;
            this._level.CheckedChanged += new System.EventHandler(this._level_CheckedChanged);
            // 
            // _OK
            // 
            this._OK.Location = new System.Drawing.Point(69, 109);
            this._OK.Name = "_OK";
            this._OK.Size = new System.Drawing.Size(49, 23);
            this._OK.TabIndex = 16;
            this._OK.Text = "Reverse";
            this._toolTip.SetToolTip(this._OK, "Reverse the direction");
            this._OK.UseVisualStyleBackColor = true;
            this._OK.Click += new System.EventHandler(this._reverse_Click);
            // 
            // _cancel
            // 
            this._cancel.Location = new System.Drawing.Point(333, 236);
            this._cancel.Name = "_cancel";
            this._cancel.Size = new System.Drawing.Size(75, 23);
            this._cancel.TabIndex = 30;
            this._cancel.Text = "Calculate";
            this._cancel.UseVisualStyleBackColor = true;
            this._cancel.Click += new System.EventHandler(this._OK_Click);
            // 
            // _iEndLevel
            // 
            this._iEndLevel.DecimalPlaces = 3;
            this._iEndLevel.Location = new System.Drawing.Point(268, 105);
            this._iEndLevel.Maximum = new decimal(new int[] { 410065408, 2, 0, 0 });
            this._iEndLevel.Minimum = new decimal(new int[] { 410065408, 2, 0, int.MinValue });
            this._iEndLevel.Name = "_iEndLevel";
            this._iEndLevel.ReadOnly = true;
            this._iEndLevel.Size = new System.Drawing.Size(120, 20);
            this._iEndLevel.TabIndex = 18;
            // 
            // _lblEndLevel
            // 
            this._lblEndLevel.AutoSize = true;
            this._lblEndLevel.Location = new System.Drawing.Point(200, 107);
            this._lblEndLevel.Name = "_lblEndLevel";
            this._lblEndLevel.Size = new System.Drawing.Size(58, 13);
            this._lblEndLevel.TabIndex = 17;
            this._lblEndLevel.Text = "End level";
            // 
            // _iCount
            // 
            this._iCount.Location = new System.Drawing.Point(268, 79);
            this._iCount.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this._iCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this._iCount.Name = "_iCount";
            this._iCount.Size = new System.Drawing.Size(59, 20);
            this._iCount.TabIndex = 14;
            this._iCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this._iCount.ValueChanged += new System.EventHandler(this._iCount_ValueChanged);
            // 
            // _lblCount
            // 
            this._lblCount.AutoSize = true;
            this._lblCount.Location = new System.Drawing.Point(200, 81);
            this._lblCount.Name = "_lblCount";
            this._lblCount.Size = new System.Drawing.Size(38, 13);
            this._lblCount.TabIndex = 13;
            this._lblCount.Text = "Count";
            // 
            // _iInterval
            // 
            this._iInterval.DecimalPlaces = 3;
            this._iInterval.Location = new System.Drawing.Point(268, 53);
            this._iInterval.Maximum = new decimal(new int[] { 410065408, 2, 0, 0 });
            this._iInterval.Minimum = new decimal(new int[] { 410065408, 2, 0, int.MinValue });
            this._iInterval.Name = "_iInterval";
            this._iInterval.Size = new System.Drawing.Size(120, 20);
            this._iInterval.TabIndex = 12;
            this._iInterval.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this._iInterval.ValueChanged += new System.EventHandler(this._iInterval_ValueChanged);
            // 
            // _lblInterval
            // 
            this._lblInterval.AutoSize = true;
            this._lblInterval.Location = new System.Drawing.Point(200, 55);
            this._lblInterval.Name = "_lblInterval";
            this._lblInterval.Size = new System.Drawing.Size(45, 13);
            this._lblInterval.TabIndex = 11;
            this._lblInterval.Text = "Interval";
            // 
            // _iStartLevel
            // 
            this._iStartLevel.DecimalPlaces = 3;
            this._iStartLevel.Location = new System.Drawing.Point(268, 27);
            this._iStartLevel.Maximum = new decimal(new int[] { 410065408, 2, 0, 0 });
            this._iStartLevel.Minimum = new decimal(new int[] { 410065408, 2, 0, int.MinValue });
            this._iStartLevel.Name = "_iStartLevel";
            this._iStartLevel.Size = new System.Drawing.Size(120, 20);
            this._iStartLevel.TabIndex = 8;
            this._iStartLevel.ValueChanged += new System.EventHandler(this._iStartLevel_ValueChanged);
            // 
            // _lblStartLevel
            // 
            this._lblStartLevel.AutoSize = true;
            this._lblStartLevel.Location = new System.Drawing.Point(200, 29);
            this._lblStartLevel.Name = "_lblStartLevel";
            this._lblStartLevel.Size = new System.Drawing.Size(61, 13);
            this._lblStartLevel.TabIndex = 7;
            this._lblStartLevel.Text = "Start level";
            // 
            // _lblDx
            // 
            this._lblDx.AutoSize = true;
            this._lblDx.Location = new System.Drawing.Point(49, 81);
            this._lblDx.Name = "_lblDx";
            this._lblDx.Size = new System.Drawing.Size(17, 13);
            this._lblDx.TabIndex = 5;
            this._lblDx.Text = "Z";
            // 
            // _lblDy
            // 
            this._lblDy.AutoSize = true;
            this._lblDy.Location = new System.Drawing.Point(49, 55);
            this._lblDy.Name = "_lblDy";
            this._lblDy.Size = new System.Drawing.Size(17, 13);
            this._lblDy.TabIndex = 3;
            this._lblDy.Text = "Y";
            // 
            // _dx
            // 
            this._dx.DecimalPlaces = 3;
            this._dx.Location = new System.Drawing.Point(70, 79);
            this._dx.Maximum = new decimal(new int[] { 410065408, 2, 0, 0 });
            this._dx.Minimum = new decimal(new int[] { 410065408, 2, 0, int.MinValue });
            this._dx.Name = "_dx";
            this._dx.Size = new System.Drawing.Size(120, 20);
            this._dx.TabIndex = 6;
            this._dx.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // _dy
            // 
            this._dy.DecimalPlaces = 3;
            this._dy.Location = new System.Drawing.Point(70, 53);
            this._dy.Maximum = new decimal(new int[] { 410065408, 2, 0, 0 });
            this._dy.Minimum = new decimal(new int[] { 410065408, 2, 0, int.MinValue });
            this._dy.Name = "_dy";
            this._dy.Size = new System.Drawing.Size(120, 20);
            this._dy.TabIndex = 4;
            // 
            // _dz
            // 
            this._dz.DecimalPlaces = 3;
            this._dz.Location = new System.Drawing.Point(70, 27);
            this._dz.Maximum = new decimal(new int[] { 410065408, 2, 0, 0 });
            this._dz.Minimum = new decimal(new int[] { 410065408, 2, 0, int.MinValue });
            this._dz.Name = "_dz";
            this._dz.Size = new System.Drawing.Size(120, 20);
            this._dz.TabIndex = 2;
            // 
            // _lblDirection
            // 
            this._lblDirection.AutoSize = true;
            this._lblDirection.Location = new System.Drawing.Point(4, 29);
            this._lblDirection.Name = "_lblDirection";
            this._lblDirection.Size = new System.Drawing.Size(62, 13);
            this._lblDirection.TabIndex = 1;
            this._lblDirection.Text = "Direction X";
            // 
            // _close
            // 
            this._close.Image = ImageResources.GetBitmap34();
            this._close.Location = new System.Drawing.Point(409, 236);
            this._close.Name = "_close";
            this._close.Size = new System.Drawing.Size(66, 23);
            this._close.TabIndex = 31;
            this._close.Text = "Close";
            this._close.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._close.UseVisualStyleBackColor = true;
            this._close.Click += new System.EventHandler(this._close_Click);
            // 
            // _title
            // 
            this._title.AutoSize = true;
            this._title.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._title.Location = new System.Drawing.Point(3, 7);
            this._title.Name = "_title";
            this._title.Size = new System.Drawing.Size(112, 13);
            this._title.TabIndex = 0;
            this._title.Text = "Contours";
            // 
            // _gridControl
            // 
            this._gridControl.ContextMenuStrip = this._tableMenu;
            this._gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gridControl.Location = new System.Drawing.Point(0, 0);
            this._gridControl.MainView = this._gridView;
            this._gridControl.Name = "_gridControl";
            this._gridControl.Size = new System.Drawing.Size(481, 242);
            this._gridControl.TabIndex = 0;
            this._gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this._gridView });
            // 
            // _tableMenu
            // 
            this._tableMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this._zoomTo,
                this._find,
                this._unfind,
                this._copyTable});
            this._tableMenu.Name = "_tableMenu";
            this._tableMenu.Size = new System.Drawing.Size(182, 92);
            // 
            // _zoomTo
            // 
            this._zoomTo.Image = ImageResources.GetBitmap89();
            this._zoomTo.Name = "_zoomTo";
            this._zoomTo.Size = new System.Drawing.Size(181, 22);
            this._zoomTo.Text = "Zoom to";
            this._zoomTo.Click += new System.EventHandler(this._zoomto_Click);
            // 
            // _find
            // 
            this._find.Image = ImageResources.GetBitmap28();
            this._find.Name = "_find";
            this._find.Size = new System.Drawing.Size(181, 22);
            this._find.Text = "Select";
            this._find.Click += new System.EventHandler(this._find_Click);
            // 
            // _unfind
            // 
            this._unfind.Image = ImageResources.GetBitmap15();
            this._unfind.Name = "_unfind";
            this._unfind.Size = new System.Drawing.Size(181, 22);
            this._unfind.Text = "Unselect";
            this._unfind.Click += new System.EventHandler(this._unfind_Click);
            // 
            // _copyTable
            // 
            this._copyTable.Image = ImageResources.GetBitmap01();
            this._copyTable.Name = "_copyTable";
            this._copyTable.Size = new System.Drawing.Size(181, 22);
            this._copyTable.Text = "Copy";
            this._copyTable.Click += new System.EventHandler(this._copyTable_Click);
            // 
            // _gridView
            // 
            this._gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                this._colLevel,
                this._colId,
                this._colLength,
                this._colArea});
            this._gridView.GridControl = this._gridControl;
            this._gridView.Name = "_gridView";
            this._gridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this._gridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this._gridView.OptionsBehavior.Editable = false;
            this._gridView.OptionsNavigation.AutoFocusNewRow = true;
            this._gridView.OptionsSelection.MultiSelect = true;
            this._gridView.OptionsView.EnableAppearanceEvenRow = true;
            this._gridView.OptionsView.EnableAppearanceOddRow = true;
            this._gridView.OptionsView.ShowFooter = true;
            this._gridView.OptionsView.ShowGroupPanel = false;
            this._gridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this._gridView_FocusedRowChanged);
            // 
            // _colLevel
            // 
            this._colLevel.Caption = "Level";
            this._colLevel.FieldName = "Level";
            this._colLevel.Name = "_colLevel";
            this._colLevel.ToolTip = "Level of the contour";
            this._colLevel.Visible = true;
            this._colLevel.VisibleIndex = 0;
            // 
            // _colId
            // 
            this._colId.Caption = "ID";
            this._colId.FieldName = "ID";
            this._colId.Name = "_colId";
            this._colId.ToolTip = "Identifier of the drawn element";
            this._colId.Visible = true;
            this._colId.VisibleIndex = 1;
            // 
            // _colLength
            // 
            this._colLength.AppearanceHeader.Options.UseTextOptions = true;
            this._colLength.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._colLength.Caption = "Length";
            this._colLength.DisplayFormat.FormatString = "0.00";
            this._colLength.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this._colLength.FieldName = "Length";
            this._colLength.Name = "_colLength";
            this._colLength.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
                new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Length", "{0:0.00}")});
            this._colLength.ToolTip = "Length of the contour";
            this._colLength.Visible = true;
            this._colLength.VisibleIndex = 2;
            // 
            // _colArea
            // 
            this._colArea.Caption = "Area";
            this._colArea.FieldName = "Area";
            this._colArea.Name = "_colArea";
            this._colArea.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
                new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "Area", "{0:0.00}")});
            this._colArea.Visible = true;
            this._colArea.VisibleIndex = 3;
            // 
            // _tabs
            // 
            this._tabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabs.Location = new System.Drawing.Point(0, 262);
            this._tabs.Name = "_tabs";
            this._tabs.SelectedTabPage = this._tabTable;
            this._tabs.Size = new System.Drawing.Size(483, 267);
            this._tabs.TabIndex = 1;
            this._tabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
                this._tabTable,
                this._tabProfile});
            // 
            // _tabTable
            // 
            this._tabTable.Controls.Add(this._gridControl);
            this._tabTable.Name = "_tabTable";
            this._tabTable.Size = new System.Drawing.Size(481, 242);
            this._tabTable.Text = "Table";
            // 
            // _tabProfile
            // 
            this._tabProfile.Controls.Add(this._chartProfile);
            this._tabProfile.Name = "_tabProfile";
            this._tabProfile.Size = new System.Drawing.Size(481, 242);
            this._tabProfile.Text = "Profile";
            // 
            // _chartProfile
            // 
            this._chartProfile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this._chartProfile.ContextMenuStrip = this._chartMenu;
            xyDiagram1.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram1.AxisY.VisibleInPanesSerializable = "-1";
            this._chartProfile.Diagram = xyDiagram1;
            this._chartProfile.EmptyChartText.Text = "Select a contour to see its profile";
            this._chartProfile.Legend.Name = "Default Legend";
            this._chartProfile.Legend.Visibility = DevExpress.Utils.DefaultBoolean.False;
            this._chartProfile.Location = new System.Drawing.Point(3, 0);
            this._chartProfile.Name = "_chartProfile";
            series1.ArgumentDataMember = "X";
            series1.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
            pointSeriesLabel1.LineVisibility = DevExpress.Utils.DefaultBoolean.True;
            series1.Label = pointSeriesLabel1;
            series1.Name = "Profile";
            series1.ValueDataMembersSerializable = "Y";
            scatterLineSeriesView1.MarkerVisibility = DevExpress.Utils.DefaultBoolean.False;
            series1.View = scatterLineSeriesView1;
            this._chartProfile.SeriesSerializable = new DevExpress.XtraCharts.Series[] { series1 };
            pointSeriesLabel2.LineVisibility = DevExpress.Utils.DefaultBoolean.True;
            this._chartProfile.SeriesTemplate.Label = pointSeriesLabel2;
            this._chartProfile.SeriesTemplate.View = scatterLineSeriesView2;
            this._chartProfile.Size = new System.Drawing.Size(465, 227);
            this._chartProfile.TabIndex = 1;
            chartTitle1.Text = "Profile";
            this._chartProfile.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] { chartTitle1 });
            // 
            // _chartMenu
            // 
            this._chartMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this._copyChart });
            this._chartMenu.Name = "_chartMenu";
            this._chartMenu.Size = new System.Drawing.Size(103, 26);
            // 
            // _copyChart
            // 
            this._copyChart.Image = ImageResources.GetBitmap01();
            this._copyChart.Name = "_copyChart";
            this._copyChart.Size = new System.Drawing.Size(102, 22);
            this._copyChart.Text = "Copy";
            this._copyChart.Click += new System.EventHandler(this._copyChart_Click);
            // 
            // _printingSystem
            // 
            this._printingSystem.Links.AddRange(new object[] { this._PrintableLink });
            // 
            // _PrintableLink
            // 
            this._PrintableLink.PrintingSystemBase = this._printingSystem;
            // 
            // ucContours
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tabs);
            this.Controls.Add(this._panel);
            this.Name = "ucContours";
            this.Size = new System.Drawing.Size(483, 529);
            this._panel.ResumeLayout(false);
            this._panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._uiTension)).EndInit();
            this._labelGroup.ResumeLayout(false);
            this._labelGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._iLabelInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._fontHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._iEndLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._iCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._iInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._iStartLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gridControl)).EndInit();
            this._tableMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tabs)).EndInit();
            this._tabs.ResumeLayout(false);
            this._tabTable.ResumeLayout(false);
            this._tabProfile.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pointSeriesLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(scatterLineSeriesView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pointSeriesLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(scatterLineSeriesView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chartProfile)).EndInit();
            this._chartMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._printingSystem)).EndInit();
            this.ResumeLayout(false);
        }

        private sealed partial class ContourState
        {
            /// <summary>
            /// Set by DoIt for each contour, together with Owner, before Filter is applied to that
            /// contour's boundary rings.
            /// </summary>
            public ContourJob.ContourItem Item;
            /// <summary>
            /// The panel that created this state. DoIt sets it for each contour.
            /// </summary>
            public ucContours Owner;
            /// <summary>
            /// When set, this chooses which boundary rings of a filled contour get labels.
            /// </summary>
            public Func<LineStringZ, bool> Filter;
        }
    }
}
