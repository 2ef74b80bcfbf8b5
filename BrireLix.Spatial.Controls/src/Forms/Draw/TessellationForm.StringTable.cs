/*
 * Lets the user pick a tesselator, give it boundaries, set an origin, axes and cell spacing, and
 * run the tessellation on a background task. Boundaries come either from the highlighted
 * geometries or from outlines drawn in the scene. The Manager setter hooks the scene manager's
 * double-click, dynamic drawing and layer-deleted events: a double-click turns the tracked line
 * into a boundary polygon on the selected tesselator, and DrawDynamics fills those boundaries.
 * Tesselate copies the fields into the tesselator's Axes on the UI thread, then a worker writes
 * each result into a new layer and returns through Invoke. A one-second timer polls progress and
 * Stop sets the tesselator's Cancel flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.Geometry;
using System.Linq;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Tesselation;
using System.Threading.Tasks;
using BrireLix.Spatial.Projection;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Forms.Draw
{
    public class TessellationForm : System.Windows.Forms.Form
    {
        private SceneManager _sceneManager;
        /// <summary>
        /// True from the moment the boundary button starts tracking until
        /// completeOutlineInteractive finishes, so a second outline cannot be started in between.
        /// </summary>
        private bool _tesselationActive;
        /// <summary>
        /// Results layer of the latest run. Each Tesselate click replaces it, tesselationFinished
        /// adds it to the layer set, and LayerSet_LayerDeleted clears it.
        /// </summary>
        private Layer _tesselationResults;
        /// <summary>
        /// Set when a run starts and read by the timer and the Stop button. Both only use it when
        /// it is not null.
        /// </summary>
        private BaseTesselator _runningTesselator;
        /// <summary>
        /// True only while completeOutlineInteractive is building a polygon, so a second
        /// double-click during that work is ignored.
        /// </summary>
        private bool _boundaryCollectionActive;
        private System.ComponentModel.IContainer components;
        private ComboBox comboBoxTesselators;
        private Label label1;
        private DevExpress.XtraEditors.SimpleButton simpleButtonTesselate;
        private DevExpress.XtraEditors.SimpleButton btnBoundaryHighlighted;
        private DevExpress.XtraEditors.SimpleButton simpleButtonBoundaryDrawing;
        private Label label2;
        private ComboBox cbxAxisType;
        private Label label3;
        private NumericUpDown OriginX;
        private NumericUpDown OriginY;
        private NumericUpDown OriginZ;
        private NumericUpDown VectorX;
        private NumericUpDown VectorY;
        private NumericUpDown VectorZ;
        private Label label4;
        private NumericUpDown UpVectorZ;
        private NumericUpDown UpVectorY;
        private NumericUpDown UpVectorX;
        private Label label5;
        private DevExpress.XtraEditors.SimpleButton simpleButtonUseCurrentView;
        private Panel panelParams;
        private Panel panelProgress;
        private ProgressBar progressBar1;
        private DevExpress.XtraEditors.SimpleButton btnStopTesselation;
        private NumericUpDown ViewZz;
        private NumericUpDown ViewZy;
        private NumericUpDown ViewZx;
        private Label label6;
        private CheckBox cbxFillInEditFence;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Label label7;
        private Label label8;
        private NumericUpDown nudTessDistX;
        private NumericUpDown nudTessDistY;
        /// <summary>
        /// Enabled only between the start of a run and tesselationFinished; it ticks every 1000 ms.
        /// </summary>
        private System.Windows.Forms.Timer timer1;

        public TessellationForm()
        {
            InitializeComponent();

            // The handlers cast SelectedItem to ITesselator or BaseTesselator and do nothing when
            // that cast gives null.
            comboBoxTesselators.DataSource = TesselatorList.TesselatorItems;
            comboBoxTesselators.DisplayMember = "Key";
            // Index 0 is selection mode and index 1 is drawn-boundary mode. Setting it here raises
            // SelectedIndexChanged, which hides panel1 while Manager is still null.
            cbxAxisType.SelectedIndex = 0;
        }

        private void TessellationForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // A user's close only hides the form, so the Manager subscriptions, the tesselator's
            // boundaries and the field values survive until it is shown again.
            e.Cancel = e.CloseReason == CloseReason.UserClosing;
            // Hiding raises VisibleChanged, so mrefresh_scene redraws the dynamics and the filled
            // boundaries disappear from the scene.
            this.Visible = false;
        }

        /// <summary>
        /// Wired to VisibleChanged. Manager_DrawDynamics draws nothing while the form is hidden, so
        /// the dynamics must be redrawn on every show or hide.
        /// </summary>
        private void mrefresh_scene(object sender, EventArgs e)
        {
            if (Manager != null)
                Manager.RefreshDynamics(null);
        }

        public SceneManager Manager
        {
            get { return _sceneManager; }
            set
            {
                // Detach from the previous manager before swapping, so the old one no longer calls
                // back into this form.
                if (_sceneManager != null)
                {
                    // The getter still returns the old manager here, because _sceneManager is only
                    // replaced below.
                    Manager.MouseDoubleClick -= Manager_MouseDoubleClick;
                    Manager.DrawDynamics -= Manager_DrawDynamics;
                    Manager.LayerSet.LayerDeleted -= LayerSet_LayerDeleted;
                }

                _sceneManager = value;

                // Setting Manager to null leaves the form with no subscriptions.
                if (_sceneManager != null)
                {
                    Manager.MouseDoubleClick += Manager_MouseDoubleClick;
                    Manager.DrawDynamics += Manager_DrawDynamics;
                    Manager.LayerSet.LayerDeleted += LayerSet_LayerDeleted;
                }
            }
        }

        /// <summary>
        /// Drop the reference when the user deletes the results layer, so this form no longer holds
        /// the deleted layer.
        /// </summary>
        private void LayerSet_LayerDeleted(object sender, LayerEventArgs e)
        {
            // Compares references, so only the exact layer built by the last run matches.
            if (e.DeletedLayer == _tesselationResults)
                _tesselationResults = null;
        }

        /// <summary>
        /// Paints the drawn boundaries in the edit brush while the form is visible.
        /// </summary>
        private void Manager_DrawDynamics(SpatialVUScene caller, Graphics g)
        {
            if (!Visible)
                return;

            // The boundaries belong to whichever tesselator is selected now, so switching the
            // combo shows that tesselator's boundaries instead.
            var tesselator = this.comboBoxTesselators.SelectedItem as ITesselator;
            // Boundaries are filled only in drawn-boundary mode (axis index 1) with the fill box
            // checked and at least one boundary stored.
            if (tesselator != null && this.cbxAxisType.SelectedIndex == 1 && cbxFillInEditFence.Checked && tesselator.BoundaryGeometries.Count > 0)
            {
                foreach (Geometry.Geometry geom in tesselator.BoundaryGeometries)
                {
                    // Geometries without 2D vertices cannot be turned into a screen polygon and
                    // are skipped.
                    var vtx = geom as IVertexEnumerable2D;
                    if (vtx == null)
                        continue;

                    // The vertices are converted to screen points of the active scene on every
                    // repaint, so the fill follows pan and zoom.
                    var verts = Manager.ActiveScene.WorldCoordsToScreen(vtx.Vertices2D.ToList());
                    // FillPolygon needs at least two points to draw anything, so single-point
                    // results are skipped.
                    if (verts.Count() > 1)
                    {
                        g.FillPolygon(Manager.EditBrush, verts);
                    }
                }
            }
        }

        /// <summary>
        /// Every double-click in the scene arrives here. completeOutlineInteractive ignores it
        /// unless the boundary button has started tracking.
        /// </summary>
        private void Manager_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            completeOutlineInteractive();
        }

        /// <summary>
        /// Turns the tracked line into a closed boundary polygon and adds it to the selected
        /// tesselator.
        /// </summary>
        private void completeOutlineInteractive()
        {
            // Runs only after the boundary button has started tracking, and never re-enters while
            // a boundary is being collected.
            if (!_tesselationActive || _boundaryCollectionActive)
                return;

            // If no tesselator is selected, the tracked line stays active and _tesselationActive
            // stays true, so the next double-click tries again.
            ITesselator tesselator = this.comboBoxTesselators.SelectedItem as ITesselator;
            if (tesselator != null)
            {
                _boundaryCollectionActive = true;
                try
                {
                    Manager.Cursor = Cursors.WaitCursor;

                    // The tracked line is flattened to 2D and its ring closed, so the polygon
                    // built from it has a closed outer ring.
                    var ls = ((Geometry.Geometry)DrawCommandBase.GetTrackedLineStringFromManager(Manager)).Project2D() as LineString;
                    // If Project2D does not return a LineString, ls is null and this call throws,
                    // which lands in the catch block.
                    ls.CloseInPlace();

                    // Stop tracking and reset the tracked line, so the next outline starts empty
                    // and does not extend this one.
                    Manager.TrackingLineStringActive = false;
                    Manager.TrackedLineString = new LineStringZ();

                    // Each completed outline adds one polygon with a single ring and no holes.
                    // Polygons pile up until the clear button or a selection-mode run empties the
                    // list.
                    tesselator.BoundaryGeometries.Add(new Polygon(new LineString[] { ls }));

                    Manager.Prompt("Continue outlining, or right-click for tessellation choices");
                }
                catch (System.Exception)
                {
                    System.Windows.Forms.MessageBox.Show("Exception generating tessellation. Reverting back to last good known state.");
                    Manager.RefreshScenes();
                }
                finally
                {
                    // Both flags are cleared even on failure, so each further outline needs the
                    // boundary button pressed again.
                    _boundaryCollectionActive = false;
                    _tesselationActive = false;
                    // Restores the form's default cursor in place of the cross or wait cursor set
                    // earlier.
                    Manager.Cursor = this.DefaultCursor;
                    Manager.RefreshScenes();
                }
            }
        }

        /// <summary>
        /// Also wired to comboBoxTesselators.SelectedIndexChanged, so changing the tesselator
        /// redraws the scene with that tesselator's boundaries.
        /// </summary>
        private void simpleButtonRefreshScenes_Click(object sender, EventArgs e)
        {
            if (Manager != null)
                Manager.RefreshScenes();
        }

        /// <summary>
        /// Checks the input for the chosen axis mode, builds an empty results layer, sets the axes
        /// and starts the tessellation in the background.
        /// </summary>
        private void simpleButtonTesselate_Click(object sender, EventArgs e)
        {
            // This check comes first, so a read-only layer set leaves the boundaries, the axes and
            // the panels untouched.
            if (Manager.LayerSet.IsReadOnly)
            {
                MessageBox.Show("Selected layer is read-only.", "Tessellation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The cast is to BaseTesselator rather than ITesselator because _runningTesselator
            // holds that type. A tesselator that only implements ITesselator cannot be run from
            // here.
            var tesselator = this.comboBoxTesselators.SelectedItem as BaseTesselator;
            if (tesselator != null)
            {
                if (cbxAxisType.SelectedIndex == 0)
                {
                    // HighlightedGeometries is enumerated twice: once to count and once to copy
                    // into the boundaries.
                    if (_sceneManager.HighlightedGeometries().Count() == 0)
                    {
                        MessageBox.Show("Select one or more geometries to be tessellated. (Press Escape to leave Tessellation mode.)",
                                            "Tessellation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }

                    // In selection mode the boundaries are replaced by the highlighted geometries
                    // on every run; nothing from an earlier run is kept.
                    tesselator.BoundaryGeometries.Clear();
                    foreach (Geometry.Geometry selGeom in _sceneManager.HighlightedGeometries())
                        tesselator.BoundaryGeometries.Add(selGeom);
                }
                else if (cbxAxisType.SelectedIndex == 1 && tesselator.BoundaryGeometries.Count() == 0)
                {
                    MessageBox.Show("Define a boundary by clicking on the Define Boundary button.",
                                        "Tessellation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                // Parameters are locked while the task runs, and the timer polls progress on the
                // UI thread.
                this.panelParams.Enabled = false;
                // panelProgress is docked at the bottom and hidden again in tesselationFinished.
                this.panelProgress.Visible = true;
                this.timer1.Enabled = true;

                // Clear any cancel request left from a previous stop, or the new run would see it.
                tesselator.Cancel = false;
                // The timer and the Stop button read this field, so it must be set before the task
                // starts.
                _runningTesselator = tesselator;
                // Let the progress panel paint before the work starts.
                System.Windows.Forms.Application.DoEvents();

                // Each run gets a fresh layer; it joins the layer set only in tesselationFinished.
                _tesselationResults = new Layer(Manager);
                _tesselationResults.Description = "Tessellation Results";
                var dt = new System.Data.DataTable();
                // The geometry column holds the Geometry objects themselves. The other two columns
                // take the per-result number and the Tag text in getTesselationGeometries.
                dt.Columns.Add("Geometry", typeof(BrireLix.Spatial.Geometry.Geometry));
                dt.Columns.Add("Tessellator", typeof(string));
                // Receives the text each result carries in its Tag.
                dt.Columns.Add("NodeInfo2", typeof(string));
                _tesselationResults.AllowGraphicEditing = true;
                // Labels show the run number written to the Tessellator column, e.g. "1", "2" and
                // "3" for three cells.
                _tesselationResults.TextColumn = "Tessellator";
                _tesselationResults.TextPlacements.BottomCenter = PositioningPriority.None;
                _tesselationResults.TextPlacements.BottomLeft = PositioningPriority.None;
                _tesselationResults.TextPlacements.BottomRight = PositioningPriority.None;
                // Labels from the Tessellator column are placed only at the middle centre of each
                // cell.
                _tesselationResults.TextPlacements.MiddleCenter = PositioningPriority.Capable;
                _tesselationResults.TextPlacements.MiddleLeft = PositioningPriority.None;
                _tesselationResults.TextPlacements.MiddleRight = PositioningPriority.None;
                _tesselationResults.TextPlacements.TopLeft = PositioningPriority.None;
                _tesselationResults.TextPlacements.TopCenter = PositioningPriority.None;
                _tesselationResults.TextPlacements.TopRight = PositioningPriority.None;
                // Data is assigned only after all three columns exist, so AddGeometry can fill
                // them.
                _tesselationResults.Data = dt;
                // Axes are read from the numeric fields here on the UI thread, before the
                // background task starts.
                computeTesselation(tesselator);

                // The task is not awaited, so the handler returns at once and the UI stays
                // responsive. Everything the worker does to the form goes back through Invoke.
                Task.Factory.StartNew(() => startTesselation(tesselator, _tesselationResults));
            }
        }

        /// <summary>
        /// Runs on a worker thread; every UI update goes back through Invoke.
        /// </summary>
        private void startTesselation(ITesselator tesselator, Layer resultsLayer)
        {
            try
            {
                // AddGeometry is called from the worker thread while the layer is not yet in the
                // layer set.
                IList<Spatial.Geometry.Geometry> addedGeoms = getTesselationGeometries(tesselator, resultsLayer);

                // The added geometries are recorded as one undo step named Tessellation.
                Manager.SetUndoRows(VU.UndoItem.State.Added, addedGeoms, "Tessellation");

                // Invoke blocks the worker until the UI thread has run the callback, so the
                // success prompt comes before tesselationFinished.
                this.Invoke(new Action(tesselationCompleted));
            }
            catch
            {
                // Any exception from the tessellation or the undo step ends here and is reported
                // through a prompt.
                this.Invoke(new Action(tesselationFailed));
            }
            finally
            {
                // Runs after success or failure, so the parameters are unlocked and the results
                // layer is added in both cases.
                this.Invoke(new Action(tesselationFinished));
            }
        }

        /// <summary>
        /// Copies each geometry of the tesselator's Tesselation list into resultsLayer and returns
        /// them in the same order for the undo record. An empty list gives an empty layer and an
        /// empty undo step.
        /// </summary>
        private IList<Geometry.Geometry> getTesselationGeometries(ITesselator tesselator, Layer resultsLayer)
        {
            System.Data.DataRow newRow;
            var addedGeoms = new List<Geometry.Geometry>();
            int tessNumber = 0;
            IList<Geometry.Geometry> results = tesselator.Tesselation;

            foreach (Geometry.Geometry geom in results)
            {
                // The counter goes up before use, so numbering starts at 1. A run with 250 cells
                // labels them "1" to "250".
                tessNumber++;

                // The Tag text is moved into the NodeInfo2 column and cleared from the geometry
                // before it is added to the layer.
                string resultInfo = geom.Tag as string;
                geom.Tag = null;

                // The Tag has already been cleared here, so the geometry stored in the layer
                // carries no Tag text.
                newRow = resultsLayer.AddGeometry(geom) as System.Data.DataRow;

                // AddGeometry may return something other than a DataRow; then the text is not
                // stored.
                if (newRow != null && newRow.Table.Columns.Contains("NodeInfo2"))
                    newRow["NodeInfo2"] = resultInfo;

                if (newRow != null && newRow.Table.Columns.Contains("Tessellator"))
                    newRow["Tessellator"] = tessNumber.ToString();

                // The geometry is kept even when no DataRow came back, so the undo record still
                // holds every result.
                addedGeoms.Add(geom);
            }
                        
            return addedGeoms;
        }

        /// <summary>
        /// Starts interactive boundary tracking; a double-click in the scene completes the outline.
        /// </summary>
        private void btnBoundaryHighlighted_Click(object sender, EventArgs e)
        {
            // Ignored while an outline is already being tracked.
            if (_tesselationActive)
                return;

            // Clear the current command so its mouse handling does not compete with the boundary
            // tracking.
            Manager.CurrentCommand = null;
            // Tracking starts on a new empty LineStringZ. completeOutlineInteractive later reads
            // it back through DrawCommandBase.GetTrackedLineStringFromManager.
            Manager.TrackingLineStringActive = true;
            Manager.TrackedLineString = new LineStringZ();
            Manager.FillTrackLineString = true;
            Manager.Prompt("Use left-click for points along boundary. Double-click to complete.");
            Manager.Cursor = Cursors.Cross;
            // Set last, so this method, the boundary button's click handler, ignores further
            // clicks only once tracking is fully configured.
            _tesselationActive = true;
        }

        /// <summary>
        /// Removes all stored boundaries of the selected tesselator.
        /// </summary>
        private void simpleButtonBoundaryDrawing_Click(object sender, EventArgs e)
        {
            var tesselator = this.comboBoxTesselators.SelectedItem as ITesselator;
            if (tesselator != null)
                tesselator.BoundaryGeometries.Clear();

            // Refreshes even when no tesselator is selected, so the scene stops drawing any
            // cleared fill.
            Manager.RefreshScenes();
        }

        private void cbxAxisType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The boundary buttons are only shown in drawn-boundary mode.
            if (cbxAxisType.SelectedIndex == 0)
                panel1.Visible = false;
            else if (cbxAxisType.SelectedIndex == 1)
                panel1.Visible = true;

            // Manager is null when the constructor sets the first index, so the refresh is skipped
            // then.
            if (Manager != null)
                Manager.RefreshScenes();
        }

        private void cbxFillInEditFence_CheckedChanged(object sender, EventArgs e)
        {
            // Has no null check, so Manager must be set before the fill box is toggled.
            Manager.RefreshScenes();
        }

        private void simpleButtonUseCurrentView_Click(object sender, EventArgs e)
        {
            useCurrentView();
        }

        /// <summary>
        /// Copies the active scene's view axes into the fields; a component outside a field's
        /// Minimum or Maximum makes NumericUpDown throw.
        /// </summary>
        private void useCurrentView()
        {
            // Convert.ToDecimal throws OverflowException for NaN or infinite components, and the
            // fields' range of -32,000,000 to 32,000,000 throws for larger values.
            VectorX.Value = Convert.ToDecimal(Manager.ActiveScene.ViewXVector.X);
            VectorY.Value = Convert.ToDecimal(Manager.ActiveScene.ViewXVector.Y);
            VectorZ.Value = Convert.ToDecimal(Manager.ActiveScene.ViewXVector.Z);
            UpVectorX.Value = Convert.ToDecimal(Manager.ActiveScene.ViewYVector.X);
            UpVectorY.Value = Convert.ToDecimal(Manager.ActiveScene.ViewYVector.Y);
            UpVectorZ.Value = Convert.ToDecimal(Manager.ActiveScene.ViewYVector.Z);
            ViewZx.Value = Convert.ToDecimal(Manager.ActiveScene.ViewZVector.X);
            ViewZy.Value = Convert.ToDecimal(Manager.ActiveScene.ViewZVector.Y);
            ViewZz.Value = Convert.ToDecimal(Manager.ActiveScene.ViewZVector.Z);
        }

        /// <summary>
        /// Set the tesselator axes from the values on the form.
        /// </summary>
        /// <param name="tesselator"></param>
        private void computeTesselation(ITesselator tesselator)
        {
            double dbxInches, dbyInches;

            // NumericUpDown values are decimals, so each is cast to double before building the
            // SPoint3D values.
            SPoint3D origin = new SPoint3D((double)OriginX.Value, (double)OriginY.Value, (double)OriginZ.Value);
            SPoint3D vectorX = new SPoint3D((double)VectorX.Value, (double)VectorY.Value, (double)VectorZ.Value);
            SPoint3D upVec = new SPoint3D((double)UpVectorX.Value, (double)UpVectorY.Value, (double)UpVectorZ.Value);
            SPoint3D viewZ = new SPoint3D((double)ViewZx.Value, (double)ViewZy.Value, (double)ViewZz.Value);
            dbxInches = (double)nudTessDistX.Value;
            dbyInches = (double)nudTessDistY.Value;

            // Spacing is entered in ground units; with unprojected coordinates in degrees it is
            // divided by MetersPerDegree, so one cell spans spacing / MetersPerDegree degrees.
            if (!Manager.ProjectionData.IsProjected)
            {
                dbxInches /= CoordinateTransformation.MetersPerDegree;
                dbyInches /= CoordinateTransformation.MetersPerDegree;
            }

            tesselator.Axes.Origin = origin;
            // With a unit X vector of (1,0,0) and a spacing of 100, XAxis becomes (100,0,0).
            tesselator.Axes.XAxis = vectorX * dbxInches; // x vector is the length of one side of a tesselation element
            // The up vector is scaled by the Y spacing, e.g. (0,1,0) with 50 gives (0,50,0). The
            // vectors are not normalized first, so a vector of length 2 doubles the cell size.
            tesselator.Axes.YAxis = upVec * dbyInches; // y vector is the width of an element
            // The Z axis is passed without scaling.
            tesselator.Axes.ZAxis = viewZ;
        }

        /// <summary>
        /// Load runs on the first show, so the axis fields start from the active scene. Manager
        /// must be set before the form is first shown. The origin fields are not touched and stay
        /// at zero.
        /// </summary>
        private void TessellationForm_Load(object sender, EventArgs e)
        {
            useCurrentView();
        }

        private void btnStopTesselation_Click(object sender, EventArgs e)
        {
            // Cancel only sets a flag; the tesselator is expected to check it and stop.
            var tesselator = _runningTesselator;
            // If the tesselator never checks Cancel, the run goes on until it finishes.
            if (tesselator != null)
                tesselator.Cancel = true;
        }

        /// <summary>
        /// Ticks every second while a run is active and copies the tesselator's percentage into the
        /// progress bar.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            var tesselator = _runningTesselator;
            if (tesselator != null)
            {
                // ProgressBar throws ArgumentOutOfRangeException for a value outside Minimum and
                // Maximum, which are 0 and 100 by default.
                progressBar1.Value = tesselator.PercentageProgress();
            }
        }

        private void tesselationCompleted()
        {
            // Runs on the UI thread through Invoke, after the undo step has been recorded.
            Manager.Prompt(StringTable.alp(-136123854));
        }

        private void tesselationFailed()
        {
            // Called for any exception raised while the geometries are copied into the layer or
            // the undo step is recorded.
            Manager.Prompt(StringTable.alp(-136123818));
        }

        private void tesselationFinished()
        {
            // Runs through Invoke on the UI thread, so the controls can be touched directly.
            panelParams.Enabled = true;
            panelProgress.Visible = false;
            timer1.Enabled = false;
            // Adds the results layer only once the run has ended, including after cancel or
            // failure.
            Manager.LayerSet.Add(_tesselationResults, false, true);
            // Refreshes the scenes so the new results layer is drawn.
            Manager.RefreshScenes();
        }

        /// <summary>
        /// components owns timer1, so disposing it here also stops and releases the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the axis and origin fields to a range of -32,000,000 to 32,000,000 with three
        /// decimals. The spacing fields range from 0.001 up to that maximum, start at 100 and step
        /// by 10. The combo's selection changes are wired to the scene refresh handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TessellationForm));
            this.comboBoxTesselators = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.simpleButtonTesselate = new DevExpress.XtraEditors.SimpleButton();
            this.btnBoundaryHighlighted = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonBoundaryDrawing = new DevExpress.XtraEditors.SimpleButton();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxAxisType = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.OriginX = new System.Windows.Forms.NumericUpDown();
            this.OriginY = new System.Windows.Forms.NumericUpDown();
            this.OriginZ = new System.Windows.Forms.NumericUpDown();
            this.VectorZ = new System.Windows.Forms.NumericUpDown();
            this.VectorY = new System.Windows.Forms.NumericUpDown();
            this.VectorX = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.UpVectorZ = new System.Windows.Forms.NumericUpDown();
            this.UpVectorY = new System.Windows.Forms.NumericUpDown();
            this.UpVectorX = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.simpleButtonUseCurrentView = new DevExpress.XtraEditors.SimpleButton();
            this.panelParams = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.nudTessDistY = new System.Windows.Forms.NumericUpDown();
            this.nudTessDistX = new System.Windows.Forms.NumericUpDown();
            this.ViewZz = new System.Windows.Forms.NumericUpDown();
            this.ViewZy = new System.Windows.Forms.NumericUpDown();
            this.ViewZx = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.panelProgress = new System.Windows.Forms.Panel();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.btnStopTesselation = new DevExpress.XtraEditors.SimpleButton();
            this.cbxFillInEditFence = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.OriginX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OriginY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OriginZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.VectorZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.VectorY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.VectorX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpVectorZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpVectorY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpVectorX)).BeginInit();
            this.panelParams.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTessDistY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTessDistX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ViewZz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ViewZy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ViewZx)).BeginInit();
            this.panelProgress.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxTesselators
            // 
            this.comboBoxTesselators.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxTesselators.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTesselators.FormattingEnabled = true;
            this.comboBoxTesselators.Location = new System.Drawing.Point(88, 3);
            this.comboBoxTesselators.Name = "comboBoxTesselators";
            this.comboBoxTesselators.Size = new System.Drawing.Size(217, 21);
            this.comboBoxTesselators.TabIndex = 0;
            this.comboBoxTesselators.SelectedIndexChanged += new System.EventHandler(this.simpleButtonRefreshScenes_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(1, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = StringTable.alp(-136122860);
            // 
            // simpleButtonTesselate
            // 
            this.simpleButtonTesselate.Location = new System.Drawing.Point(187, 133);
            this.simpleButtonTesselate.Name = "simpleButtonTesselate";
            this.simpleButtonTesselate.Size = new System.Drawing.Size(118, 23);
            this.simpleButtonTesselate.TabIndex = 2;
            this.simpleButtonTesselate.Text = StringTable.alp(-136122817);
            this.simpleButtonTesselate.Click += new System.EventHandler(this.simpleButtonTesselate_Click);
            // 
            // btnBoundaryHighlighted
            // 
            this.btnBoundaryHighlighted.Location = new System.Drawing.Point(4, 3);
            this.btnBoundaryHighlighted.Name = "btnBoundaryHighlighted";
            this.btnBoundaryHighlighted.Size = new System.Drawing.Size(92, 23);
            this.btnBoundaryHighlighted.TabIndex = 3;
            this.btnBoundaryHighlighted.Text = StringTable.alp(-136122770);
            this.btnBoundaryHighlighted.Click += new System.EventHandler(this.btnBoundaryHighlighted_Click);
            // 
            // simpleButtonBoundaryDrawing
            // 
            this.simpleButtonBoundaryDrawing.Location = new System.Drawing.Point(102, 3);
            this.simpleButtonBoundaryDrawing.Name = "simpleButtonBoundaryDrawing";
            this.simpleButtonBoundaryDrawing.Size = new System.Drawing.Size(98, 23);
            this.simpleButtonBoundaryDrawing.TabIndex = 4;
            this.simpleButtonBoundaryDrawing.Text = StringTable.alp(-136122722);
            this.simpleButtonBoundaryDrawing.Click += new System.EventHandler(this.simpleButtonBoundaryDrawing_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(1, 33);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(81, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = StringTable.alp(-136122697);
            // 
            // cbxAxisType
            // 
            this.cbxAxisType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxAxisType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAxisType.FormattingEnabled = true;
            this.cbxAxisType.Items.AddRange(new object[] {
            StringTable.alp(-136122685),
            StringTable.alp(-136122666)});
            this.cbxAxisType.Location = new System.Drawing.Point(88, 30);
            this.cbxAxisType.Name = "cbxAxisType";
            this.cbxAxisType.Size = new System.Drawing.Size(217, 21);
            this.cbxAxisType.TabIndex = 8;
            this.cbxAxisType.SelectedIndexChanged += new System.EventHandler(this.cbxAxisType_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(34, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = StringTable.alp(-136123122);
            // 
            // OriginX
            // 
            this.OriginX.DecimalPlaces = 3;
            this.OriginX.Location = new System.Drawing.Point(68, 3);
            this.OriginX.Maximum = new decimal(new int[] { 32000000, 0, 0, 0 });
            this.OriginX.Minimum = new decimal(new int[] { 32000000, 0, 0, -2147483648 });
            this.OriginX.Name = "OriginX";
            this.OriginX.Size = new System.Drawing.Size(75, 20);
            this.OriginX.TabIndex = 10;
            // 
            // OriginY
            // 
            this.OriginY.DecimalPlaces = 3;
            this.OriginY.Location = new System.Drawing.Point(149, 3);
            this.OriginY.Maximum = new decimal(new int[] { 32000000, 0, 0, 0 });
            this.OriginY.Minimum = new decimal(new int[] { 32000000, 0, 0, -2147483648 });
            this.OriginY.Name = "OriginY";
            this.OriginY.Size = new System.Drawing.Size(75, 20);
            this.OriginY.TabIndex = 11;
            // 
            // OriginZ
            // 
            this.OriginZ.DecimalPlaces = 3;
            this.OriginZ.Location = new System.Drawing.Point(230, 3);
            this.OriginZ.Maximum = new decimal(new int[] { 32000000, 0, 0, 0 });
            this.OriginZ.Minimum = new decimal(new int[] { 32000000, 0, 0, -2147483648 });
            this.OriginZ.Name = "OriginZ";
            this.OriginZ.Size = new System.Drawing.Size(75, 20);
            this.OriginZ.TabIndex = 12;
            // 
            // VectorZ
            // 
            this.VectorZ.DecimalPlaces = 3;
            this.VectorZ.Location = new System.Drawing.Point(230, 29);
            this.VectorZ.Maximum = new decimal(new int[] { 32000000, 0, 0, 0 });
            this.VectorZ.Minimum = new decimal(new int[] { 32000000, 0, 0, -2147483648 });
            this.VectorZ.Name = "VectorZ";
            this.VectorZ.Size = new System.Drawing.Size(75, 20);
            this.VectorZ.TabIndex = 16;
            // 
            // VectorY
            // 
            this.VectorY.DecimalPlaces = 3;
            this.VectorY.Location = new System.Drawing.Point(149, 29);
            this.VectorY.Maximum = new decimal(new int[] { 32000000, 0, 0, 0 });
            this.VectorY.Minimum = new decimal(new int[] { 32000000, 0, 0, -2147483648 });
            this.VectorY.Name = "VectorY";
            this.VectorY.Size = new System.Drawing.Size(75, 20);
            this.VectorY.TabIndex = 15;
            // 
            // VectorX
            // 
            this.VectorX.DecimalPlaces = 3;
            this.VectorX.Location = new System.Drawing.Point(68, 29);
            this.VectorX.Maximum = new decimal(new int[] { 32000000, 0, 0, 0 });
            this.VectorX.Minimum = new decimal(new int[] { 32000000, 0, 0, -2147483648 });
            this.VectorX.Name = "VectorX";
            this.VectorX.Size = new System.Drawing.Size(75, 20);
            this.VectorX.TabIndex = 14;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(5, 31);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(36, 13);
            this.label4.TabIndex = 13;
            this.label4.Text = StringTable.alp(-136122931);
            // 
            // UpVectorZ
            // 
            this.UpVectorZ.DecimalPlaces = 3;
            this.UpVectorZ.Location = new System.Drawing.Point(230, 55);
            this.UpVectorZ.Maximum = new decimal(new int[] { 32000000, 0, 0, 0 });
            this.UpVectorZ.Minimum = new decimal(new int[] { 32000000, 0, 0, -2147483648 });
            this.UpVectorZ.Name = "UpVectorZ";
            this.UpVectorZ.Size = new System.Drawing.Size(75, 20);
            this.UpVectorZ.TabIndex = 20;
            // 
            // UpVectorY
            // 
            this.UpVectorY.DecimalPlaces = 3;
            this.UpVectorY.Location = new System.Drawing.Point(149, 55);
            this.UpVectorY.Maximum = new decimal(new int[] { 32000000, 0, 0, 0 });
            this.UpVectorY.Minimum = new decimal(new int[] { 32000000, 0, 0, -2147483648 });
            this.UpVectorY.Name = "UpVectorY";
            this.UpVectorY.Size = new System.Drawing.Size(75, 20);
            this.UpVectorY.TabIndex = 19;
            // 
            // UpVectorX
            // 
            this.UpVectorX.DecimalPlaces = 3;
            this.UpVectorX.Location = new System.Drawing.Point(68, 55);
            this.UpVectorX.Maximum = new decimal(new int[] { 32000000, 0, 0, 0 });
            this.UpVectorX.Minimum = new decimal(new int[] { 32000000, 0, 0, -2147483648 });
            this.UpVectorX.Name = "UpVectorX";
            this.UpVectorX.Size = new System.Drawing.Size(75, 20);
            this.UpVectorX.TabIndex = 18;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(5, 57);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(36, 13);
            this.label5.TabIndex = 17;
            this.label5.Text = StringTable.alp(-136123338);
            // 
            // simpleButtonUseCurrentView
            // 
            this.simpleButtonUseCurrentView.Location = new System.Drawing.Point(4, 133);
            this.simpleButtonUseCurrentView.Name = "simpleButtonUseCurrentView";
            this.simpleButtonUseCurrentView.Size = new System.Drawing.Size(118, 23);
            this.simpleButtonUseCurrentView.TabIndex = 21;
            this.simpleButtonUseCurrentView.Text = StringTable.alp(-136123299);
            this.simpleButtonUseCurrentView.Click += new System.EventHandler(this.simpleButtonUseCurrentView_Click);
            // 
            // panelParams
            // 
            this.panelParams.Controls.Add(this.label7);
            this.panelParams.Controls.Add(this.label8);
            this.panelParams.Controls.Add(this.nudTessDistY);
            this.panelParams.Controls.Add(this.nudTessDistX);
            this.panelParams.Controls.Add(this.ViewZz);
            this.panelParams.Controls.Add(this.ViewZy);
            this.panelParams.Controls.Add(this.ViewZx);
            this.panelParams.Controls.Add(this.label6);
            this.panelParams.Controls.Add(this.simpleButtonUseCurrentView);
            this.panelParams.Controls.Add(this.simpleButtonTesselate);
            this.panelParams.Controls.Add(this.UpVectorZ);
            this.panelParams.Controls.Add(this.label3);
            this.panelParams.Controls.Add(this.OriginX);
            this.panelParams.Controls.Add(this.UpVectorY);
            this.panelParams.Controls.Add(this.OriginY);
            this.panelParams.Controls.Add(this.UpVectorX);
            this.panelParams.Controls.Add(this.OriginZ);
            this.panelParams.Controls.Add(this.label5);
            this.panelParams.Controls.Add(this.label4);
            this.panelParams.Controls.Add(this.VectorZ);
            this.panelParams.Controls.Add(this.VectorX);
            this.panelParams.Controls.Add(this.VectorY);
            this.panelParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelParams.Location = new System.Drawing.Point(0, 85);
            this.panelParams.Name = "panelParams";
            this.panelParams.Size = new System.Drawing.Size(317, 164);
            this.panelParams.TabIndex = 22;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(5, 109);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(52, 13);
            this.label7.TabIndex = 29;
            this.label7.Text = StringTable.alp(-136123253);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(164, 109);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(55, 13);
            this.label8.TabIndex = 28;
            this.label8.Text = StringTable.alp(-136123211);
            // 
            // nudTessDistY
            // 
            this.nudTessDistY.DecimalPlaces = 3;
            this.nudTessDistY.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudTessDistY.Location = new System.Drawing.Point(230, 107);
            this.nudTessDistY.Maximum = new decimal(new int[] { 32000000, 0, 0, 0 });
            this.nudTessDistY.Minimum = new decimal(new int[] { 1, 0, 0, 196608 });
            this.nudTessDistY.Name = "nudTessDistY";
            this.nudTessDistY.Size = new System.Drawing.Size(75, 20);
            this.nudTessDistY.TabIndex = 27;
            this.nudTessDistY.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // nudTessDistX
            // 
            this.nudTessDistX.DecimalPlaces = 3;
            this.nudTessDistX.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudTessDistX.Location = new System.Drawing.Point(67, 107);
            this.nudTessDistX.Maximum = new decimal(new int[] { 32000000, 0, 0, 0 });
            this.nudTessDistX.Minimum = new decimal(new int[] { 1, 0, 0, 196608 });
            this.nudTessDistX.Name = "nudTessDistX";
            this.nudTessDistX.Size = new System.Drawing.Size(75, 20);
            this.nudTessDistX.TabIndex = 26;
            this.nudTessDistX.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // ViewZz
            // 
            this.ViewZz.DecimalPlaces = 3;
            this.ViewZz.Location = new System.Drawing.Point(229, 81);
            this.ViewZz.Maximum = new decimal(new int[] { 32000000, 0, 0, 0 });
            this.ViewZz.Minimum = new decimal(new int[] { 32000000, 0, 0, -2147483648 });
            this.ViewZz.Name = "ViewZz";
            this.ViewZz.Size = new System.Drawing.Size(75, 20);
            this.ViewZz.TabIndex = 25;
            // 
            // ViewZy
            // 
            this.ViewZy.DecimalPlaces = 3;
            this.ViewZy.Location = new System.Drawing.Point(149, 81);
            this.ViewZy.Maximum = new decimal(new int[] { 32000000, 0, 0, 0 });
            this.ViewZy.Minimum = new decimal(new int[] { 32000000, 0, 0, -2147483648 });
            this.ViewZy.Name = "ViewZy";
            this.ViewZy.Size = new System.Drawing.Size(75, 20);
            this.ViewZy.TabIndex = 24;
            // 
            // ViewZx
            // 
            this.ViewZx.DecimalPlaces = 3;
            this.ViewZx.Location = new System.Drawing.Point(67, 81);
            this.ViewZx.Maximum = new decimal(new int[] { 32000000, 0, 0, 0 });
            this.ViewZx.Minimum = new decimal(new int[] { 32000000, 0, 0, -2147483648 });
            this.ViewZx.Name = "ViewZx";
            this.ViewZx.Size = new System.Drawing.Size(75, 20);
            this.ViewZx.TabIndex = 23;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(5, 83);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(36, 13);
            this.label6.TabIndex = 22;
            this.label6.Text = StringTable.alp(-136123562);
            // 
            // panelProgress
            // 
            this.panelProgress.Controls.Add(this.progressBar1);
            this.panelProgress.Controls.Add(this.btnStopTesselation);
            this.panelProgress.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelProgress.Location = new System.Drawing.Point(0, 249);
            this.panelProgress.Name = "panelProgress";
            this.panelProgress.Size = new System.Drawing.Size(317, 29);
            this.panelProgress.TabIndex = 23;
            this.panelProgress.Visible = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar1.Location = new System.Drawing.Point(0, 0);
            this.progressBar1.MarqueeAnimationSpeed = 30;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(243, 29);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar1.TabIndex = 23;
            // 
            // btnStopTesselation
            // 
            this.btnStopTesselation.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnStopTesselation.Image = ImageResources.GetBitmap183();
            this.btnStopTesselation.Location = new System.Drawing.Point(243, 0);
            this.btnStopTesselation.Name = "btnStopTesselation";
            this.btnStopTesselation.Size = new System.Drawing.Size(74, 29);
            this.btnStopTesselation.TabIndex = 22;
            this.btnStopTesselation.Text = StringTable.alp(-136126960);
            this.btnStopTesselation.Click += new System.EventHandler(this.btnStopTesselation_Click);
            // 
            // cbxFillInEditFence
            // 
            this.cbxFillInEditFence.AutoSize = true;
            this.cbxFillInEditFence.Checked = true;
            this.cbxFillInEditFence.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxFillInEditFence.Location = new System.Drawing.Point(206, 7);
            this.cbxFillInEditFence.Name = "cbxFillInEditFence";
            this.cbxFillInEditFence.Size = new System.Drawing.Size(109, 17);
            this.cbxFillInEditFence.TabIndex = 26;
            this.cbxFillInEditFence.Text = StringTable.alp(-136123478);
            this.cbxFillInEditFence.UseVisualStyleBackColor = true;
            this.cbxFillInEditFence.CheckedChanged += new System.EventHandler(this.cbxFillInEditFence_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cbxFillInEditFence);
            this.panel1.Controls.Add(this.simpleButtonBoundaryDrawing);
            this.panel1.Controls.Add(this.btnBoundaryHighlighted);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 54);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(317, 31);
            this.panel1.TabIndex = 24;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.cbxAxisType);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.comboBoxTesselators);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(317, 54);
            this.panel2.TabIndex = 25;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.panelParams);
            this.panel3.Controls.Add(this.panel1);
            this.panel3.Controls.Add(this.panel2);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(317, 249);
            this.panel3.TabIndex = 26;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // TessellationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(317, 278);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panelProgress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.alp(-136130261))));
            this.Name = "TessellationForm";
            this.ShowIcon = false;
            this.Text = StringTable.alp(-136123880);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TessellationForm_FormClosing);
            this.Load += new System.EventHandler(this.TessellationForm_Load);
            this.VisibleChanged += new System.EventHandler(this.mrefresh_scene);
            ((System.ComponentModel.ISupportInitialize)(this.OriginX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OriginY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OriginZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.VectorZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.VectorY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.VectorX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpVectorZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpVectorY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpVectorX)).EndInit();
            this.panelParams.ResumeLayout(false);
            this.panelParams.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTessDistY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTessDistX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ViewZz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ViewZy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ViewZx)).EndInit();
            this.panelProgress.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
