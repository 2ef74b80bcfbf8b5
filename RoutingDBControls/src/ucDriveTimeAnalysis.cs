/*
 * Runs drive-time analyses from a start node and keeps a history of each run. The start node is
 * either typed in or found by the router from X and Y coordinates. Coordinate edits, node text
 * edits, range changes and interval changes all lead to AnalyseDriveTime. The ignoreNodeChange,
 * validX and validY flags decide whether a given change actually reaches the router. Batch
 * contouring hands a table to a shared background router, whose completion or error callback
 * informs subscribers and re-enables the controls. Status text, progress and cancel visibility are
 * only stored in fields, which a host reads through the getters, while map actions are raised as
 * events carrying a history item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraSplashScreen;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;

namespace RoutingDBControls
{
    /// <summary>
    /// Results and the history are shown in two grids; the history binds to a list that grows with
    /// each analysis.
    /// </summary>
    public class ucDriveTimeAnalysis : UserControl, IRoutingControl
    {
        /// <summary>
        /// Selecting index 0 raises the combo's change handler, which keeps the contour variable at
        /// weight1. The history grid is bound here once, to the list that every later analysis
        /// appends to.
        /// </summary>
        public ucDriveTimeAnalysis()
        {
            InitializeComponent();
            cbDisplay.SelectedIndex = 0;
            this.gdAnalysis.DataSource = analysisDataList;
        }

        /// <summary>
        /// Written together with status by OnStatusAlert and returned by GetProgress.
        /// </summary>
        private int progressPercentage;
        /// <summary>
        /// While true, the coordinate lookup and the node-text handler both return early, so the
        /// clear button can reset every box without starting a lookup or an analysis.
        /// </summary>
        private bool ignoreNodeChange;
        /// <summary>
        /// Set by their own box's change handler and cleared after each analysis and in
        /// EnableControls; SetAboutNode queries the router only while both are true.
        /// </summary>
        private bool validX;
        private bool validY;
        /// <summary>
        /// Set by OnCancelVisible and read back by GetCancelVisibility.
        /// </summary>
        private bool showCancel;
        /// <summary>
        /// Remembered by DisableControls so that EnableControls re-enables the same control;
        /// MultiContour passes this control itself.
        /// </summary>
        private Control parentControl;
        /// <summary>
        /// Each successful analysis appends one item here, and the history grid shows it through
        /// the list's change notifications.
        /// </summary>
        private BindingList<AnalysisItem> analysisDataList = new BindingList<AnalysisItem>();

        #region Properties

        public string Heading => "Drive Time Analysis";

        private BrireLix.Spatial.RoutingDB.Router targetRouter;
        /// <summary>
        /// Assigning a router relabels the combo items and weight columns at once; assigning null
        /// keeps whatever captions were there before.
        /// </summary>
        public BrireLix.Spatial.RoutingDB.Router Router
        {
            get
            {
                return this.targetRouter;
            }
            set
            {
                this.targetRouter = value;
                this.DisplayRouterSettings();
            }
        }

        /// <summary>
        /// Captions are the router's variable names with units in brackets when units are given,
        /// for example a name "Time" with units "min" gives "Time [min]". Combo item 0 and the
        /// distance column show the first variable; item 1 and the weight column the second.
        /// </summary>
        public void DisplayRouterSettings()
        {
            if (this.targetRouter == null)
            {
                return;
            }

            string weightLabel = this.targetRouter.FirstVariableName;
            string sweightLabel = this.targetRouter.SecondVariableName;

            if (!String.IsNullOrWhiteSpace(this.targetRouter.FirstVariableUnits))
            {
                weightLabel = weightLabel + " [" + this.targetRouter.FirstVariableUnits + "]";
            }

            if (!String.IsNullOrWhiteSpace(this.targetRouter.SecondVariableUnits))
            {
                sweightLabel = sweightLabel + " [" + this.targetRouter.SecondVariableUnits + "]";
            }

            // Items are replaced by index, so both entries must already exist, which the two items
            // added in InitializeComponent provide.
            this.cbDisplay.Items[0] = weightLabel;
            this.colDistance.Caption = weightLabel;

            this.cbDisplay.Items[1] = sweightLabel;
            this.colWeight.Caption = sweightLabel;
        }

        private SpatialVUScene spatialVUScene;
        public SpatialVUScene Scene
        {
            get
            {
                return this.spatialVUScene;
            }
            set
            {
                this.spatialVUScene = value;
            }
        }

        /// <summary>
        /// Setting both boxes raises their change handlers, so a node lookup can follow once both
        /// values have changed.
        /// </summary>
        public void SetAboutNode(SPoint3D p)
        {
            // A NumericUpDown raises ValueChanged only when the value actually differs. If a
            // coordinate matches the box's current value, its flag stays unset and no lookup
            // happens. Values beyond plus or minus one billion fall outside the boxes' range and
            // throw.
            this.udX.Value = (decimal)p.X;
            this.udY.Value = (decimal)p.Y;
        }

        /// <summary>
        /// Resolves the current X and Y boxes to a node ID and writes it into the node box, but
        /// only after both boxes have changed.
        /// </summary>
        public void SetAboutNode()
        {
            if (this.ignoreNodeChange)
            {
                return;
            }

            // A lookup runs only once both X and Y have changed since the last reset; changing one
            // coordinate alone never replaces the node.
            if (!this.validX || !this.validY)
            {
                return;
            }

            try
            {
                // The boxes hold six decimal places but are narrowed to float, which keeps about
                // seven significant digits, before the lookup. An exception here, including one
                // from a missing router, ends in the message box below.
                string id = this.Router.LookupID((float)this.udX.Value, (float)this.udY.Value);
                // An empty ID from the router clears the node text, which in turn reruns the
                // analysis through the text-change handler.
                if (id != String.Empty)
                {
                    // Writing a new ID raises tbFromNode_TextChanged, which runs AnalyseDriveTime
                    // for that node. Writing the same text again raises nothing.
                    this.tbFromNode.Text = id.ToString();
                }
                else
                {
                    this.tbFromNode.Text = String.Empty;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Exception searching for gps location: " + e.Message);
            }
        }

        /// <summary>
        /// The node text is trimmed before the emptiness check, so whitespace alone counts as no
        /// node.
        /// </summary>
        public bool GetAboutNode(out string fromNode, bool giveMessage = false)
        {
            // Reports the trimmed node text through the out parameter and returns false when it is
            // blank; an error box is shown only when giveMessage is true.
            fromNode = this.tbFromNode.Text.Trim();
            if (string.IsNullOrWhiteSpace(fromNode))
            {
                if (giveMessage)
                {
                    ucRoutingPresentation.ShowError("No about node GPS location specified");
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts at weight1 and is switched between weight1 and weight2 by the combo; MultiContour
        /// passes it to the background router.
        /// </summary>
        private string contourVariable = @"weight1";
        public string ContourVariable => this.contourVariable;

        #endregion

        /// <summary>
        /// Each change of range or interval count also reruns the analysis and appends another
        /// history entry.
        /// </summary>
        private void udRange_ValueChanged(object sender, EventArgs e)
        {
            this.AnalyseDriveTime(false);
        }

        #region AnalysisFunctions

        /// <summary>
        /// Returns silently when there is no router or no node. Otherwise it clears the result
        /// grid, queries under a wait form, records the run and resets the coordinate flags. If the
        /// query throws, no history item is added and the flags keep their values.
        /// </summary>
        public void AnalyseDriveTime(bool giveMessage = false)
        {
            if (this.Router == null)
            {
                return;
            }

            if (!GetAboutNode(out string aboutNode, giveMessage))
            {
                return;
            }

            // Clearing first means a failed query leaves an empty grid rather than the previous
            // run's rows.
            this.gdDriveTime.DataSource = null;
            try
            {
                this.spinnerForm.ShowWaitForm();
                this.spinnerForm.SetWaitFormDescription("Calculating...");

                // The elapsed time covers the router query, the history append and the grid
                // binding that come before the status message.
                Stopwatch timer1 = Stopwatch.StartNew();

                // Index 1 selects the second router variable; any other index, including 0, uses
                // the first.
                bool useWeight2 = this.cbDisplay.SelectedIndex == 1;
                // The query radius is 1.1 times the entered range; for a range of 10,000 the
                // router is asked for weights up to 11,000, so the list can hold nodes beyond the
                // entered range.
                IList<BrireLix.Spatial.RoutingDB.NodeWeights> weightsInRange = this.Router.GetWeightsInRange(aboutNode, (double)this.udRange.Value * 1.1, useWeight2);

                // Node stores the untrimmed box text, although the query used the trimmed value.
                // WeightUsed stores the combo's caption text, not its index.
                AnalysisItem item = new AnalysisItem()
                {
                    WeightsInRange = weightsInRange,
                    Range = (double) this.udRange.Value,
                    Intervals = (int) this.udIntervals.Value,
                    Node = this.tbFromNode.Text,
                    WeightUsed = this.cbDisplay.Text
                };
                // The history entry is added even when the result is empty, but the zoom, pan and
                // delete events never fire for such an entry.
                this.analysisDataList.Add(item);

                // The grid binds to the same list object that the history item holds. The binding
                // raises gdvDriveTime_DataSourceChanged, which resets the column number formats.
                this.gdDriveTime.DataSource = item.WeightsInRange;

                // Both coordinate flags are cleared after every analysis, so a later lookup needs
                // both X and Y to change again before SetAboutNode queries the router.
                this.validX = false;
                this.validY = false;

                // The map is told to display the item only when at least one node lies in range.
                if (weightsInRange.Count > 0)
                {
                    // The "#,0" format shows 1234 ms as "1,234" in cultures that use a comma as
                    // group separator.
                    this.OnStatusAlert("DriveTime analysis complete in " + timer1.ElapsedMilliseconds.ToString("#,0") + " ms", 0);
                    // The row index passed is that of the last row.
                    this.gdvDriveTime.MakeRowVisible(weightsInRange.Count - 1);
                    // The display event is raised only for a non-empty result, which keeps map
                    // subscribers from receiving an empty item.
                    this.DisplayAnalysisItem(item);
                }
                else
                {
                    this.OnStatusAlert("No data found", 0);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Exception finding drivetime distances: " + e.Message);
            }
            finally
            {
                // The wait form is closed on every path, including after an exception has been
                // shown.
                this.spinnerForm.CloseWaitForm();
            }
        }


        #endregion

        /// <summary>
        /// Runs the analysis with no message for a missing node, so the button does nothing visible
        /// when the node box is blank.
        /// </summary>
        private void btnAnalyse_Click(object sender, EventArgs e)
        {
            AnalyseDriveTime(false);
        }

        #region Drawing

        /// <summary>
        /// Holds one run's inputs and its result list; this same object is the history row and the
        /// payload of the display, zoom, pan and delete events.
        /// </summary>
        public class AnalysisItem
        {
            private string node;

            public string Node
            {
                get
                {
                    return this.node;
                }
                set
                {
                    this.node = value;
                }
            }

            private IList<BrireLix.Spatial.RoutingDB.NodeWeights> weightsInRange;

            public IList<BrireLix.Spatial.RoutingDB.NodeWeights> WeightsInRange
            {
                get
                {
                    return this.weightsInRange;
                }
                set
                {
                    this.weightsInRange = value;
                }
            }

            private string weightUsed;

            public string WeightUsed
            {
                get
                {
                    return this.weightUsed;
                }
                set
                {
                    this.weightUsed = value;
                }
            }

            private int intervals;

            public int Intervals
            {
                get
                {
                    return this.intervals;
                }
                set
                {
                    this.intervals = value;
                }
            }


            private double range;

            public double Range
            {
                get
                {
                    return this.range;
                }
                set
                {
                    this.range = value;
                }
            }


        }

        public delegate void AnalysisDataDelegate(AnalysisItem item);

        /// <summary>
        /// Raised only by AnalyseDriveTime, after a run that found at least one node.
        /// </summary>
        public event AnalysisDataDelegate DisplayAnalysis;

        /// <summary>
        /// Does nothing without subscribers; the null check on the item keeps the event from ever
        /// receiving null.
        /// </summary>
        private void DisplayAnalysisItem(AnalysisItem item)
        {
            if (item == null || this.DisplayAnalysis == null)
            {
                return;
            }

            this.DisplayAnalysis(item);
        }

        #endregion

        #region Progress

        /// <summary>
        /// Last status message; read by GetStatusText.
        /// </summary>
        private string status = string.Empty;

        /// <summary>
        /// Only stores the values and repaints nothing. Callers include the background router's
        /// status relay and error handler as well as the UI-thread methods.
        /// </summary>
        public void OnStatusAlert(string status, int perc)
        {
            this.status = status;
            this.progressPercentage = perc;
        }
        #endregion

        #region Events

        /// <summary>
        /// When the clipboard parse succeeds, setting both boxes goes through their change
        /// handlers. A node lookup therefore follows only if both values differ from the current
        /// ones.
        /// </summary>
        private void btnParseClipboard_Click(object sender, EventArgs e)
        {
            if (Functions.GetCoordsFromClipBoard(out double x, out double y))
            {
                this.udX.Value = (decimal) x;
                this.udY.Value = (decimal) y;
            }
        }

        /// <summary>
        /// Runs the same guarded lookup as the boxes, so the button does nothing until both X and Y
        /// have changed since the last analysis.
        /// </summary>
        private void btnLookupNode_Click(object sender, EventArgs e)
        {
            this.SetAboutNode();
        }

        /// <summary>
        /// Marks X as changed and tries the lookup, which still waits for Y.
        /// </summary>
        private void udX_ValueChanged(object sender, EventArgs e)
        {
            this.validX = true;
            this.SetAboutNode();
        }

        /// <summary>
        /// This handler is wired to the clear button. It zeroes both coordinates, empties the node
        /// box and the result grid, and leaves the history untouched.
        /// </summary>
        private void btnLookupFromNodeGPS_Click(object sender, EventArgs e)
        {
            // The flag suppresses both the node lookup from the coordinate boxes and the analysis
            // that clearing the node text would trigger; it must be set before the first value
            // change and cleared only after the text is emptied.
            this.ignoreNodeChange = true;
            this.udX.Value = 0;
            this.validX = false;
            this.udY.Value = 0;
            this.validY = false;
            this.tbFromNode.Text = string.Empty;
            this.gdDriveTime.DataSource = null;
            this.ignoreNodeChange = false;
        }

        /// <summary>
        /// Marks Y as changed and tries the lookup, which still waits for X.
        /// </summary>
        private void udY_ValueChanged(object sender, EventArgs e)
        {
            this.validY = true;
            this.SetAboutNode();
        }

        /// <summary>
        /// Wired to the intervals box; it reruns the analysis just as a range change does.
        /// </summary>
        private void nudIntervals_ValueChanged(object sender, EventArgs e)
        {
            this.AnalyseDriveTime(false);
        }

        /// <summary>
        /// Every edit of the node text runs a full analysis and adds a new entry to the history
        /// list, even while typing.
        /// </summary>
        private void tbFromNode_TextChanged(object sender, EventArgs e)
        {
            if (this.ignoreNodeChange)
            {
                return;
            }

            this.AnalyseDriveTime(false);
        }

        /// <summary>
        /// Changing the weight does not rerun the analysis; the new index is used from the next run
        /// or batch on.
        /// </summary>
        private void cbDisplay_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The contour variable tracks the selected weight: index 0 uses weight1, anything else
            // weight2, matching the grid's field names.
            this.contourVariable = this.cbDisplay.SelectedIndex == 0 ? "weight1" : "weight2";
        }

        #endregion

        #region Contours

        /// <summary>
        /// Reads and writes the checkbox directly, so there is no separate field to keep in step.
        /// </summary>
        public bool AutoContour
        {
            get
            {
                return this.chkAutoContour.Checked;
            }
            set
            {
                this.chkAutoContour.Checked = value;
            }
        }

        /// <summary>
        /// A successful batch passes the table, the elapsed time, the current interval count and
        /// the unscaled range; a failure passes null and zeros.
        /// </summary>
        public delegate void MultiContourCompletedDelegate(DataTable dt, long elapsedMilliseconds, int intervals, double range);

        public event MultiContourCompletedDelegate MultiContourCompleted;

        /// <summary>
        /// Created on first use by CreateBackgroundRouter and reused by every later batch and by
        /// Cancel.
        /// </summary>
        private BackgroundRouter backgroundRouter;

        /// <summary>
        /// This can be raised off the UI thread; completion subscribers get a null table with zeros
        /// to mark failure, and control re-enabling is marshalled to the UI thread.
        /// </summary>
        private void Background_ErrorOccured(Exception p)
        {
            if (this.MultiContourCompleted != null)
            {
                MultiContourCompleted(null, 0, 0, 0);
            }

            if (this.InvokeRequired)
            {
                this.Invoke(new Action(EncounteredError));
            }
            else
            {
                this.EnableControls();
            }

            // The status message is stored after the re-enable has been dispatched, so a host
            // polling the status sees the error text.
            this.OnStatusAlert(p.Message, 0);
        }

        /// <summary>
        /// Gives Invoke a parameterless target for re-enabling the controls from the background
        /// error path.
        /// </summary>
        private void EncounteredError()
        {
            this.EnableControls();
        }

        /// <summary>
        /// Stores the flag only; a host reads it through GetCancelVisibility.
        /// </summary>
        protected void OnCancelVisible(bool visible)
        {
            this.showCancel = visible;
        }

        /// <summary>
        /// Also clears both coordinate flags, so after a batch both X and Y must change again
        /// before a lookup runs.
        /// </summary>
        protected void EnableControls()
        {
            if (this.parentControl != null)
            {
                this.parentControl.Enabled = true;
            }

            this.OnCancelVisible(false);
            this.validX = false;
            this.validY = false;
        }

        /// <summary>
        /// DoEvents lets the disabled state and cancel visibility repaint before the long-running
        /// work starts.
        /// </summary>
        protected void DisableControls(Control parentControl)
        {
            // Kept in the field so that EnableControls later re-enables exactly this control.
            this.parentControl = parentControl;
            if (this.parentControl != null)
            {
                parentControl.Enabled = false;
            }

            this.OnCancelVisible(true);
            Application.DoEvents();
        }
        #endregion

        #region Routing

        /// <summary>
        /// The background router is cancelled only if one was ever created; the foreground router
        /// is always cancelled and must not be null here.
        /// </summary>
        public void Cancel()
        {
            if (this.backgroundRouter != null)
            {
                this.backgroundRouter.Cancel();
            }

            this.Router.CancelRouting();
        }

        /// <summary>
        /// The null guard means the status and error handlers are attached once, when the router is
        /// first created.
        /// </summary>
        private void CreateBackgroundRouter()
        {
            if (backgroundRouter == null)
            {
                backgroundRouter = new BackgroundRouter();
                backgroundRouter.StatusAlert += Router_StatusAlert;
                backgroundRouter.ErrorOccured +=Background_ErrorOccured;
            }
        }

        /// <summary>
        /// Relays background progress into the same stored fields that foreground status uses.
        /// </summary>
        private void Router_StatusAlert(string status, int perc)
        {
            this.OnStatusAlert(status, perc);
        }
        #endregion
        #region MultiContour
        /// <summary>
        /// Captures the weight choice and contour variable from the combo at call time. It then
        /// disables this control until Background_CreateTinZsCompleted or Background_ErrorOccured
        /// re-enables it.
        /// </summary>
        public void MultiContour(DataTable dt, int geoCol, bool selectedGeometries)
        {
            bool useWeight2 = this.cbDisplay.SelectedIndex == 1;
            string contourVariable = this.ContourVariable;

            this.CreateBackgroundRouter();
            // Unsubscribing before subscribing keeps exactly one completion handler however many
            // times MultiContour runs on the shared background router.
            this.backgroundRouter.CreateTinZsCompleted -= Background_CreateTinZsCompleted;
            this.backgroundRouter.CreateTinZsCompleted += Background_CreateTinZsCompleted;

            // This control itself is disabled, which blocks every box and button inside it while
            // the batch runs.
            this.DisableControls(this);
            // Batch contouring asks for 1.3 times the entered range, wider than the single
            // analysis; for a range of 10,000 that is 13,000. The interval count and unscaled
            // range are read again from the controls when the batch completes.
            this.backgroundRouter.CreateTinZs(dt, geoCol, useWeight2, contourVariable, this.Router, (double) this.udRange.Value * 1.3, selectedGeometries);
        }

        /// <summary>
        /// Subscribers run on whatever thread the background router raises this on; the finally
        /// block always re-enables the controls, on the UI thread, even if a subscriber throws.
        /// </summary>
        private void Background_CreateTinZsCompleted(DataTable dt, long elapsedMilliseconds)
        {
            try
            {
                if (this.MultiContourCompleted != null)
                {
                    this.MultiContourCompleted(dt, elapsedMilliseconds, (int) this.udIntervals.Value, (double) this.udRange.Value);
                }
            }
            catch (Exception e)
            {
                // An exception thrown by a subscriber is turned into status text rather than
                // passed back to the background router.
                this.OnStatusAlert("Exception occured in multi contour: " + e.Message, 0);
            }
            finally
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new Action(DoneMultiContour));
                }
                else
                {
                    this.EnableControls();
                }
            }
        }

        /// <summary>
        /// Gives Invoke a parameterless target for re-enabling the controls once a batch has
        /// finished.
        /// </summary>
        private void DoneMultiContour()
        {
            this.EnableControls();
        }

        #endregion

        #region Save

        /// <summary>
        /// Save the drivetime network as a CSV
        /// </summary>
        public void SaveCSV()
        {
            // Cancelling the dialog leaves everything unchanged, and no status is written.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "Save drive time routes as CSV";
            saveFileDialog.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";

            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Progress 1 marks the start of the save, and the closing status resets it to 0.
                this.OnStatusAlert("Saving nodes in drive time route to " + saveFileDialog.FileName, 1);

                // Results bound from an analysis are a list rather than a DataTable, so those are
                // exported through the grid view; only a DataTable source writes every column in
                // its own order.
                DataTable srdt = this.gdDriveTime.DataSource as DataTable;

                // The DataTable check fails for the bound list from an analysis and for an empty
                // grid, so both go through the grid export.
                if (srdt == null)
                {
                    this.gdvDriveTime.ExportToCsv(saveFileDialog.FileName);
                    this.OnStatusAlert("Saving nodes in drive time route...done", 0);
                    return;
                }

                // Ordinals list every column index in order, so for three columns the array is 0,
                // 1, 2.
                int[] ordinals = new int[srdt.Columns.Count];
                for (int i = 0;i < srdt.Columns.Count;i++)
                {
                    ordinals[i] = i;
                }

                // File.CreateText creates the file or overwrites an existing one and writes UTF-8.
                var tw = File.CreateText(saveFileDialog.FileName);
                srdt.WriteCSV(ordinals, tw);

                this.OnStatusAlert("Saving nodes in drive time route...done", 0);
            }
        }

        /// <summary>
        /// Wired to the save menu item of the result grid.
        /// </summary>
        private void btnSaveRoute_Click(object sender, EventArgs e)
        {
            this.SaveCSV();
        }

        /// <summary>
        /// This handler is attached to the "with headers" menu item and turns headers on.
        /// </summary>
        private void btnCopyRoute_Click(object sender, EventArgs e)
        {
            // The option stays set on the view, so later copies from anywhere keep headers until
            // the other menu item turns them off.
            this.gdvDriveTime.OptionsBehavior.CopyToClipboardWithColumnHeaders = true;
            this.gdvDriveTime.CopyToClipboard();
        }

        /// <summary>
        /// Despite its name, this handler serves the "without headers" menu item and turns headers
        /// off.
        /// </summary>
        private void btnCopyToClipboardWithHeaders_Click(object sender, EventArgs e)
        {
            // Copies the selected rows, since the result view allows multiple selection, as plain
            // cell text.
            this.gdvDriveTime.OptionsBehavior.CopyToClipboardWithColumnHeaders = false;
            this.gdvDriveTime.CopyToClipboard();
        }

        #endregion

        /// <summary>
        /// The history panel starts hidden, and this toggle is the only thing that shows it.
        /// </summary>
        private void btnPaging_CheckedChanged(object sender, EventArgs e)
        {
            this.panelData.Visible = this.btnPaging.Checked;
        }

        #region Analysis Captions

        public event AnalysisDataDelegate ZoomToAnalysisItem;

        /// <summary>
        /// Raised only with subscribers, a focused item and at least one result node.
        /// </summary>
        private void RaiseZoomToAnalysisItem(AnalysisItem item)
        {
            if (this.ZoomToAnalysisItem != null && item != null && item.WeightsInRange.Count > 0)
            {
                this.ZoomToAnalysisItem(item);
            }
        }

        /// <summary>
        /// GetFocusedRow returns null when the history grid has no rows, so the menu item then does
        /// nothing.
        /// </summary>
        private void ZoomToAnalysisItem_Click(object sender, EventArgs e)
        {
            AnalysisItem item = this.gdvAnalysis.GetFocusedRow() as AnalysisItem;
            if (item != null)
            {
                this.RaiseZoomToAnalysisItem(item);
            }
        }

        public event AnalysisDataDelegate PanToAnalysisItem;

        /// <summary>
        /// Applies the same three conditions as the zoom event.
        /// </summary>
        private void RaisePanToAnalysisItem(AnalysisItem item)
        {
            if (this.PanToAnalysisItem != null && item != null && item.WeightsInRange.Count > 0)
            {
                this.PanToAnalysisItem(item);
            }
        }

        /// <summary>
        /// Pans to the focused history item under the same empty-row rule as zoom.
        /// </summary>
        private void PanToAnalysisItem_Click(object sender, EventArgs e)
        {
            AnalysisItem item = this.gdvAnalysis.GetFocusedRow() as AnalysisItem;
            if (item != null)
            {
                this.RaisePanToAnalysisItem(item);
            }

        }

        public event AnalysisDataDelegate DeleteAnalysisItem;

        /// <summary>
        /// Applies the same conditions as zoom and pan, so an item with no nodes is never reported
        /// for deletion.
        /// </summary>
        private void RaiseDeleteAnalysisItem(AnalysisItem item)
        {
            if (this.DeleteAnalysisItem != null && item != null && item.WeightsInRange.Count > 0)
            {
                this.DeleteAnalysisItem(item);
            }
        }

        /// <summary>
        /// The delete event fires before the item leaves the history, so handlers can still find it
        /// in the list.
        /// </summary>
        private void DeleteAnalysisItem_Click(object sender, EventArgs e)
        {
            // An item with an empty result is still removed from the history even though no delete
            // event is raised for it.
            AnalysisItem item = this.gdvAnalysis.GetFocusedRow() as AnalysisItem;
            if (item != null)
            {
                this.RaiseDeleteAnalysisItem(item);
                this.analysisDataList.Remove(item);
            }
        }

        /// <summary>
        /// Each item is reported for deletion before the whole list is cleared, so the list is
        /// never modified while it is enumerated.
        /// </summary>
        private void btnRemoveAnalysis_Click(object sender, EventArgs e)
        {
            // Items with empty results are skipped by the raise method yet still cleared with the
            // rest.
            foreach (AnalysisItem item in analysisDataList)
            {
                this.RaiseDeleteAnalysisItem(item);
            }

            this.analysisDataList.Clear();
        }

        #endregion

        #region Progress Reporting

        /// <summary>
        /// Returns the flag last set by OnCancelVisible, true while a batch runs.
        /// </summary>
        public bool GetCancelVisibility()
        {
            return this.showCancel;
        }

        /// <summary>
        /// Returns the last message stored by OnStatusAlert.
        /// </summary>
        public string GetStatusText()
        {
            return this.status;
        }

        /// <summary>
        /// Returns the percentage stored with the last status.
        /// </summary>
        public int GetProgress()
        {
            return this.progressPercentage;
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Forcing a period as decimal separator keeps displayed and copied numbers independent of
        /// the machine's regional settings.
        /// </summary>
        private void gdvDriveTime_DataSourceChanged(object sender, EventArgs e)
        {
            // A freshly constructed NumberFormatInfo has invariant-culture settings, so apart from
            // the separator the group separator is also a comma.
            NumberFormatInfo numberFormat = new NumberFormatInfo()
            {
                NumberDecimalSeparator = ".",
            };

            // Every column gets the provider, but it affects only the numerically formatted ones,
            // such as the two weight columns.
            foreach (GridColumn dr in this.gdvDriveTime.Columns)
            {
                dr.DisplayFormat.Format = numberFormat;
            }
        }

        private void gdvAnalysis_DataSourceChanged(object sender, EventArgs e)
        {
            // Also runs when the constructor binds the history list, so the formats are set before
            // the first run is added.
            NumberFormatInfo numberFormat = new NumberFormatInfo()
            {
                NumberDecimalSeparator = ".",
            };

            foreach (GridColumn dr in this.gdvAnalysis.Columns)
            {
                dr.DisplayFormat.Format = numberFormat;
            }
        }
        #endregion

        #region Designer

        /// <summary>
        /// Owns the two context menus and is disposed with the control.
        /// </summary>
        private IContainer components;
        private ToolStrip tsDisplay;
        private ToolStripComboBox cbDisplay;
        private GridControl gdDriveTime;
        private GridView gdvDriveTime;
        private GridColumn colNodeId;
        private GridColumn colDistance;
        private GridColumn colWeight;
        private GridColumn colAttribute1;
        private GridColumn colAttribute2;
        private GridView gdvDriveTimeAlt;
        private Panel panelAboutNode;
        private Label lblAboutNode;
        private NumericUpDown udX;
        private NumericUpDown udY;
        private Button btnParseClipboard;
        private Button btnLookupNode;
        private TextBox tbFromNode;
        private Panel panelAnalysis;
        private CheckBox chkAutoContour;
        private Button btnAnalyse;
        private NumericUpDown udRange;
        private NumericUpDown udIntervals;
        private Label lblIntervals;
        private Label lblRange;
        private ContextMenuStrip cmsDriveTime;
        private ToolStripMenuItem miCopy;
        private ToolStripMenuItem miCopyWithHeaders;
        private ToolStripMenuItem miCopyWithoutHeaders;
        private ToolStripMenuItem miSave;
        private Panel panelDriveTime;
        private Panel panelData;
        private GridControl gdAnalysis;
        private GridView gdvAnalysis;
        private GridColumn colAnalysisNode;
        private GridColumn colAnalysisWeight;
        private Button btnClear;
        private DevExpress.XtraEditors.CheckButton btnPaging;
        private ContextMenuStrip cmsAnalysis;
        private ToolStripMenuItem miZoomToAnalysis;
        private ToolStripMenuItem miPanToAnalysis;
        private ToolStripSeparator miSeparator;
        private ToolStripMenuItem miDeleteAnalysis;
        private ToolStripMenuItem miRemoveAllAnalysis;
        private GridColumn colAnalysisRange;
        private GridColumn colAnalysisIntervals;
        /// <summary>
        /// Shows a BusyForm as the wait form during an analysis; its closing delay is 500 ms.
        /// </summary>
        private SplashScreenManager spinnerForm;

        /// <summary>
        /// Disposing the container also disposes the context menus created with it.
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
        /// Builds the layout and wires every handler. udRange starts at 10,000 with three decimals
        /// and udIntervals at 10 with a minimum of 1. Both values are set before their change
        /// handlers are attached, so no analysis runs during construction. Controls are added Fill
        /// first, so the later top-docked panels stack above the result grid.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ucDriveTimeAnalysis));
            this.gdDriveTime = new GridControl();
            this.cmsDriveTime = new ContextMenuStrip(this.components);
            this.miCopy = new ToolStripMenuItem();
            this.miCopyWithHeaders = new ToolStripMenuItem();
            this.miCopyWithoutHeaders = new ToolStripMenuItem();
            this.miSave = new ToolStripMenuItem();
            this.gdvDriveTime = new GridView();
            this.colNodeId = new GridColumn();
            this.colDistance = new GridColumn();
            this.colWeight = new GridColumn();
            this.colAttribute1 = new GridColumn();
            this.colAttribute2 = new GridColumn();
            this.gdvDriveTimeAlt = new GridView();
            this.panelAboutNode = new Panel();
            this.lblAboutNode = new Label();
            this.udX = new NumericUpDown();
            this.udY = new NumericUpDown();
            this.btnParseClipboard = new Button();
            this.btnLookupNode = new Button();
            this.tbFromNode = new TextBox();
            this.panelAnalysis = new Panel();
            this.btnClear = new Button();
            this.btnPaging = new DevExpress.XtraEditors.CheckButton();
            this.chkAutoContour = new CheckBox();
            this.btnAnalyse = new Button();
            this.udRange = new NumericUpDown();
            this.udIntervals = new NumericUpDown();
            this.lblIntervals = new Label();
            this.lblRange = new Label();
            this.tsDisplay = new ToolStrip();
            this.cbDisplay = new ToolStripComboBox();
            this.panelDriveTime = new Panel();
            this.panelData = new Panel();
            this.gdAnalysis = new GridControl();
            this.cmsAnalysis = new ContextMenuStrip(this.components);
            this.miZoomToAnalysis = new ToolStripMenuItem();
            this.miPanToAnalysis = new ToolStripMenuItem();
            this.miSeparator = new ToolStripSeparator();
            this.miDeleteAnalysis = new ToolStripMenuItem();
            this.miRemoveAllAnalysis = new ToolStripMenuItem();
            this.gdvAnalysis = new GridView();
            this.colAnalysisNode = new GridColumn();
            this.colAnalysisWeight = new GridColumn();
            this.colAnalysisRange = new GridColumn();
            this.colAnalysisIntervals = new GridColumn();
            this.spinnerForm = new SplashScreenManager(this, typeof(BusyForm), true, true, typeof(UserControl));
            ((ISupportInitialize)this.gdDriveTime).BeginInit();
            this.cmsDriveTime.SuspendLayout();
            ((ISupportInitialize)this.gdvDriveTime).BeginInit();
            ((ISupportInitialize)this.gdvDriveTimeAlt).BeginInit();
            this.panelAboutNode.SuspendLayout();
            ((ISupportInitialize)this.udX).BeginInit();
            ((ISupportInitialize)this.udY).BeginInit();
            this.panelAnalysis.SuspendLayout();
            ((ISupportInitialize)this.udRange).BeginInit();
            ((ISupportInitialize)this.udIntervals).BeginInit();
            this.tsDisplay.SuspendLayout();
            this.panelDriveTime.SuspendLayout();
            this.panelData.SuspendLayout();
            ((ISupportInitialize)this.gdAnalysis).BeginInit();
            this.cmsAnalysis.SuspendLayout();
            ((ISupportInitialize)this.gdvAnalysis).BeginInit();
            this.SuspendLayout();
            // 
            // gdDriveTime
            // 
            this.gdDriveTime.ContextMenuStrip = this.cmsDriveTime;
            this.gdDriveTime.Dock = DockStyle.Fill;
            this.gdDriveTime.EmbeddedNavigator.Margin = new Padding(6, 6, 6, 6);
            this.gdDriveTime.Location = new System.Drawing.Point(0, 0);
            this.gdDriveTime.MainView = this.gdvDriveTime;
            this.gdDriveTime.Margin = new Padding(6, 6, 6, 6);
            this.gdDriveTime.Name = StringTable.gf(-1931723372);
            this.gdDriveTime.Size = new System.Drawing.Size(750, 573);
            this.gdDriveTime.TabIndex = 69;
            this.gdDriveTime.ViewCollection.AddRange(new BaseView[] { this.gdvDriveTime, this.gdvDriveTimeAlt });
            // 
            // cmsDriveTime
            // 
            this.cmsDriveTime.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.cmsDriveTime.Items.AddRange(new ToolStripItem[] { this.miCopy, this.miSave });
            this.cmsDriveTime.Name = StringTable.gf(-1931723367);
            this.cmsDriveTime.Size = new System.Drawing.Size(297, 80);
            // 
            // miCopy
            // 
            this.miCopy.DropDownItems.AddRange(new ToolStripItem[] { this.miCopyWithHeaders, this.miCopyWithoutHeaders });
            this.miCopy.Image = (System.Drawing.Image)resources.GetObject(StringTable.gf(-1931724890));
            this.miCopy.Name = StringTable.gf(-1931724853);
            this.miCopy.Size = new System.Drawing.Size(296, 38);
            this.miCopy.Text = StringTable.gf(-1931725038);
            // 
            // miCopyWithHeaders
            // 
            this.miCopyWithHeaders.Name = StringTable.gf(-1931725046);
            this.miCopyWithHeaders.Size = new System.Drawing.Size(294, 38);
            this.miCopyWithHeaders.Text = StringTable.gf(-1931725015);
            this.miCopyWithHeaders.Click += new EventHandler(this.btnCopyRoute_Click);
            // 
            // miCopyWithoutHeaders
            // 
            this.miCopyWithoutHeaders.Name = StringTable.gf(-1931724988);
            this.miCopyWithoutHeaders.Size = new System.Drawing.Size(294, 38);
            this.miCopyWithoutHeaders.Text = StringTable.gf(-1931724946);
            this.miCopyWithoutHeaders.Click += new EventHandler(this.btnCopyToClipboardWithHeaders_Click);
            // 
            // miSave
            // 
            this.miSave.Image = (System.Drawing.Image)resources.GetObject(StringTable.gf(-1931723381));
            this.miSave.Name = StringTable.gf(-1931723310);
            this.miSave.Size = new System.Drawing.Size(296, 38);
            this.miSave.Text = StringTable.gf(-1931726688);
            this.miSave.Click += new EventHandler(this.btnSaveRoute_Click);
            // 
            // gdvDriveTime
            // 
            this.gdvDriveTime.Columns.AddRange(new GridColumn[] { this.colNodeId, this.colDistance, this.colWeight, this.colAttribute1, this.colAttribute2 });
            this.gdvDriveTime.GridControl = this.gdDriveTime;
            this.gdvDriveTime.Name = StringTable.gf(-1931723277);
            this.gdvDriveTime.OptionsBehavior.Editable = false;
            this.gdvDriveTime.OptionsCustomization.AllowGroup = false;
            this.gdvDriveTime.OptionsCustomization.AllowSort = false;
            this.gdvDriveTime.OptionsSelection.MultiSelect = true;
            this.gdvDriveTime.OptionsView.ShowFooter = true;
            this.gdvDriveTime.OptionsView.ShowGroupPanel = false;
            this.gdvDriveTime.DataSourceChanged += new EventHandler(this.gdvDriveTime_DataSourceChanged);
            // 
            // colNodeId
            // 
            this.colNodeId.Caption = StringTable.gf(-1931723289);
            this.colNodeId.FieldName = StringTable.gf(-1931713710);
            this.colNodeId.Name = StringTable.gf(-1931723284);
            this.colNodeId.Visible = true;
            this.colNodeId.VisibleIndex = 0;
            // 
            // colDistance
            // 
            this.colDistance.Caption = StringTable.gf(-1931723501);
            this.colDistance.DisplayFormat.FormatString = StringTable.gf(-1931723519);
            this.colDistance.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colDistance.FieldName = "weight1";
            this.colDistance.Name = StringTable.gf(-1931723468);
            this.colDistance.Visible = true;
            this.colDistance.VisibleIndex = 1;
            // 
            // colWeight
            // 
            this.colWeight.Caption = StringTable.gf(-1931723488);
            this.colWeight.DisplayFormat.FormatString = StringTable.gf(-1931723519);
            this.colWeight.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colWeight.FieldName = "weight2";
            this.colWeight.Name = StringTable.gf(-1931723425);
            this.colWeight.Visible = true;
            this.colWeight.VisibleIndex = 2;
            // 
            // colAttribute1
            // 
            this.colAttribute1.Caption = StringTable.gf(-1931711312);
            this.colAttribute1.FieldName = StringTable.gf(-1931711312);
            this.colAttribute1.Name = StringTable.gf(-1931723448);
            this.colAttribute1.Visible = true;
            this.colAttribute1.VisibleIndex = 3;
            // 
            // colAttribute2
            // 
            this.colAttribute2.Caption = StringTable.gf(-1931711304);
            this.colAttribute2.FieldName = StringTable.gf(-1931711304);
            this.colAttribute2.Name = StringTable.gf(-1931723394);
            this.colAttribute2.Visible = true;
            this.colAttribute2.VisibleIndex = 4;
            // 
            // gdvDriveTimeAlt
            // 
            this.gdvDriveTimeAlt.GridControl = this.gdDriveTime;
            this.gdvDriveTimeAlt.Name = StringTable.gf(-1931723420);
            // 
            // panelAboutNode
            // 
            this.panelAboutNode.BackColor = System.Drawing.Color.Transparent;
            this.panelAboutNode.Controls.Add(this.lblAboutNode);
            this.panelAboutNode.Controls.Add(this.udX);
            this.panelAboutNode.Controls.Add(this.udY);
            this.panelAboutNode.Controls.Add(this.btnParseClipboard);
            this.panelAboutNode.Controls.Add(this.btnLookupNode);
            this.panelAboutNode.Controls.Add(this.tbFromNode);
            this.panelAboutNode.Dock = DockStyle.Top;
            this.panelAboutNode.Location = new System.Drawing.Point(0, 40);
            this.panelAboutNode.Margin = new Padding(0);
            this.panelAboutNode.Name = StringTable.gf(-1931723116);
            this.panelAboutNode.Size = new System.Drawing.Size(750, 48);
            this.panelAboutNode.TabIndex = 71;
            // 
            // lblAboutNode
            // 
            this.lblAboutNode.AutoSize = true;
            this.lblAboutNode.Location = new System.Drawing.Point(0, 10);
            this.lblAboutNode.Margin = new Padding(6, 0, 6, 0);
            this.lblAboutNode.Name = StringTable.gf(-1931723109);
            this.lblAboutNode.Size = new System.Drawing.Size(74, 25);
            this.lblAboutNode.TabIndex = 24;
            this.lblAboutNode.Text = StringTable.gf(-1931723081);
            this.lblAboutNode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // udX
            // 
            this.udX.DecimalPlaces = 6;
            this.udX.Location = new System.Drawing.Point(88, 6);
            this.udX.Margin = new Padding(6, 6, 6, 6);
            this.udX.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            this.udX.Minimum = new decimal(new int[] { 1000000000, 0, 0, -2147483648 });
            this.udX.Name = StringTable.gf(-1931723080);
            this.udX.Size = new System.Drawing.Size(130, 31);
            this.udX.TabIndex = 25;
            this.udX.ValueChanged += new EventHandler(this.udX_ValueChanged);
            // 
            // udY
            // 
            this.udY.DecimalPlaces = 6;
            this.udY.Location = new System.Drawing.Point(230, 6);
            this.udY.Margin = new Padding(6, 6, 6, 6);
            this.udY.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            this.udY.Minimum = new decimal(new int[] { 1000000000, 0, 0, -2147483648 });
            this.udY.Name = StringTable.gf(-1931723096);
            this.udY.Size = new System.Drawing.Size(130, 31);
            this.udY.TabIndex = 26;
            this.udY.ValueChanged += new EventHandler(this.udY_ValueChanged);
            // 
            // btnParseClipboard
            // 
            this.btnParseClipboard.Location = new System.Drawing.Point(372, 0);
            this.btnParseClipboard.Margin = new Padding(6, 6, 6, 6);
            this.btnParseClipboard.Name = StringTable.gf(-1931723048);
            this.btnParseClipboard.Size = new System.Drawing.Size(96, 44);
            this.btnParseClipboard.TabIndex = 27;
            this.btnParseClipboard.Text = StringTable.gf(-1931711175);
            this.btnParseClipboard.UseVisualStyleBackColor = true;
            this.btnParseClipboard.Click += new EventHandler(this.btnParseClipboard_Click);
            // 
            // btnLookupNode
            // 
            this.btnLookupNode.Location = new System.Drawing.Point(480, 0);
            this.btnLookupNode.Margin = new Padding(6, 6, 6, 6);
            this.btnLookupNode.Name = StringTable.gf(-1931723020);
            this.btnLookupNode.Size = new System.Drawing.Size(118, 44);
            this.btnLookupNode.TabIndex = 28;
            this.btnLookupNode.Text = StringTable.gf(-1931723039);
            this.btnLookupNode.UseVisualStyleBackColor = true;
            this.btnLookupNode.Click += new EventHandler(this.btnLookupNode_Click);
            // 
            // tbFromNode
            // 
            this.tbFromNode.Location = new System.Drawing.Point(610, 4);
            this.tbFromNode.Margin = new Padding(6, 6, 6, 6);
            this.tbFromNode.Name = StringTable.gf(-1931723246);
            this.tbFromNode.Size = new System.Drawing.Size(118, 31);
            this.tbFromNode.TabIndex = 29;
            this.tbFromNode.TextChanged += new EventHandler(this.tbFromNode_TextChanged);
            // 
            // panelAnalysis
            // 
            this.panelAnalysis.Controls.Add(this.btnClear);
            this.panelAnalysis.Controls.Add(this.btnPaging);
            this.panelAnalysis.Controls.Add(this.chkAutoContour);
            this.panelAnalysis.Controls.Add(this.btnAnalyse);
            this.panelAnalysis.Controls.Add(this.udRange);
            this.panelAnalysis.Controls.Add(this.udIntervals);
            this.panelAnalysis.Controls.Add(this.lblIntervals);
            this.panelAnalysis.Controls.Add(this.lblRange);
            this.panelAnalysis.Dock = DockStyle.Top;
            this.panelAnalysis.Location = new System.Drawing.Point(0, 88);
            this.panelAnalysis.Margin = new Padding(6, 6, 6, 6);
            this.panelAnalysis.Name = StringTable.gf(-1931723263);
            this.panelAnalysis.Size = new System.Drawing.Size(750, 100);
            this.panelAnalysis.TabIndex = 70;
            // 
            // btnClear
            // 
            this.btnClear.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnClear.Location = new System.Drawing.Point(432, 50);
            this.btnClear.Margin = new Padding(6, 6, 6, 6);
            this.btnClear.Name = StringTable.gf(-1931723214);
            this.btnClear.Size = new System.Drawing.Size(150, 44);
            this.btnClear.TabIndex = 77;
            this.btnClear.Text = StringTable.gf(-1931723218);
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new EventHandler(this.btnLookupFromNodeGPS_Click);
            // 
            // btnPaging
            // 
            this.btnPaging.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnPaging.Location = new System.Drawing.Point(594, 50);
            this.btnPaging.Margin = new Padding(6, 6, 6, 6);
            this.btnPaging.Name = StringTable.gf(-1931723182);
            this.btnPaging.Size = new System.Drawing.Size(150, 44);
            this.btnPaging.TabIndex = 76;
            this.btnPaging.Text = StringTable.gf(-1931723197);
            this.btnPaging.CheckedChanged += new EventHandler(this.btnPaging_CheckedChanged);
            // 
            // chkAutoContour
            // 
            this.chkAutoContour.AutoSize = true;
            this.chkAutoContour.Location = new System.Drawing.Point(168, 58);
            this.chkAutoContour.Margin = new Padding(6, 6, 6, 6);
            this.chkAutoContour.Name = StringTable.gf(-1931723147);
            this.chkAutoContour.Size = new System.Drawing.Size(247, 29);
            this.chkAutoContour.TabIndex = 66;
            this.chkAutoContour.Text = StringTable.gf(-1931723154);
            this.chkAutoContour.UseVisualStyleBackColor = true;
            // 
            // btnAnalyse
            // 
            this.btnAnalyse.Location = new System.Drawing.Point(6, 50);
            this.btnAnalyse.Margin = new Padding(6, 6, 6, 6);
            this.btnAnalyse.Name = StringTable.gf(-1931722875);
            this.btnAnalyse.Size = new System.Drawing.Size(150, 44);
            this.btnAnalyse.TabIndex = 65;
            this.btnAnalyse.Text = StringTable.gf(-1931722825);
            this.btnAnalyse.UseVisualStyleBackColor = true;
            this.btnAnalyse.Click += new EventHandler(this.btnAnalyse_Click);
            // 
            // udRange
            // 
            this.udRange.DecimalPlaces = 3;
            this.udRange.Location = new System.Drawing.Point(102, 8);
            this.udRange.Margin = new Padding(6, 6, 6, 6);
            this.udRange.Maximum = new decimal(new int[] { 1410065408, 2, 0, 0 });
            this.udRange.Name = StringTable.gf(-1931722823);
            this.udRange.Size = new System.Drawing.Size(216, 31);
            this.udRange.TabIndex = 14;
            this.udRange.Value = new decimal(new int[] { 10000, 0, 0, 0 });
            this.udRange.ValueChanged += new EventHandler(this.udRange_ValueChanged);
            // 
            // udIntervals
            // 
            this.udIntervals.Cursor = Cursors.IBeam;
            this.udIntervals.Location = new System.Drawing.Point(442, 6);
            this.udIntervals.Margin = new Padding(6, 6, 6, 6);
            this.udIntervals.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.udIntervals.Name = StringTable.gf(-1931722840);
            this.udIntervals.Size = new System.Drawing.Size(78, 31);
            this.udIntervals.TabIndex = 13;
            this.udIntervals.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.udIntervals.ValueChanged += new EventHandler(this.nudIntervals_ValueChanged);
            // 
            // lblIntervals
            // 
            this.lblIntervals.AutoSize = true;
            this.lblIntervals.Location = new System.Drawing.Point(330, 12);
            this.lblIntervals.Margin = new Padding(6, 0, 6, 0);
            this.lblIntervals.Name = StringTable.gf(-1931707367);
            this.lblIntervals.Size = new System.Drawing.Size(99, 25);
            this.lblIntervals.TabIndex = 12;
            this.lblIntervals.Text = StringTable.gf(-1931722809);
            // 
            // lblRange
            // 
            this.lblRange.AutoSize = true;
            this.lblRange.Location = new System.Drawing.Point(6, 12);
            this.lblRange.Margin = new Padding(6, 0, 6, 0);
            this.lblRange.Name = StringTable.gf(-1931706902);
            this.lblRange.Size = new System.Drawing.Size(81, 25);
            this.lblRange.TabIndex = 0;
            this.lblRange.Text = StringTable.gf(-1931722764);
            // 
            // tsDisplay
            // 
            this.tsDisplay.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.tsDisplay.Items.AddRange(new ToolStripItem[] { this.cbDisplay });
            this.tsDisplay.Location = new System.Drawing.Point(0, 0);
            this.tsDisplay.Name = StringTable.gf(-1931722759);
            this.tsDisplay.Padding = new Padding(0, 0, 2, 0);
            this.tsDisplay.Size = new System.Drawing.Size(750, 40);
            this.tsDisplay.TabIndex = 64;
            // 
            // cbDisplay
            // 
            this.cbDisplay.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbDisplay.FlatStyle = FlatStyle.Standard;
            this.cbDisplay.Items.AddRange(new object[] { StringTable.gf(-1931706797), StringTable.gf(-1931706378) });
            this.cbDisplay.Name = StringTable.gf(-1931725491);
            this.cbDisplay.Size = new System.Drawing.Size(346, 40);
            this.cbDisplay.ToolTipText = StringTable.gf(-1931722988);
            this.cbDisplay.SelectedIndexChanged += new EventHandler(this.cbDisplay_SelectedIndexChanged);
            // 
            // panelDriveTime
            // 
            this.panelDriveTime.Controls.Add(this.gdDriveTime);
            this.panelDriveTime.Dock = DockStyle.Fill;
            this.panelDriveTime.Location = new System.Drawing.Point(0, 365);
            this.panelDriveTime.Margin = new Padding(6, 6, 6, 6);
            this.panelDriveTime.Name = StringTable.gf(-1931722965);
            this.panelDriveTime.Size = new System.Drawing.Size(750, 573);
            this.panelDriveTime.TabIndex = 72;
            // 
            // panelData
            // 
            this.panelData.Controls.Add(this.gdAnalysis);
            this.panelData.Dock = DockStyle.Top;
            this.panelData.Location = new System.Drawing.Point(0, 188);
            this.panelData.Margin = new Padding(6, 6, 6, 6);
            this.panelData.Name = StringTable.gf(-1931722920);
            this.panelData.Size = new System.Drawing.Size(750, 177);
            this.panelData.TabIndex = 76;
            this.panelData.Visible = false;
            // 
            // gdAnalysis
            // 
            this.gdAnalysis.ContextMenuStrip = this.cmsAnalysis;
            this.gdAnalysis.Dock = DockStyle.Fill;
            this.gdAnalysis.EmbeddedNavigator.Margin = new Padding(6, 6, 6, 6);
            this.gdAnalysis.Location = new System.Drawing.Point(0, 0);
            this.gdAnalysis.MainView = this.gdvAnalysis;
            this.gdAnalysis.Margin = new Padding(6, 6, 6, 6);
            this.gdAnalysis.Name = StringTable.gf(-1931722935);
            this.gdAnalysis.Size = new System.Drawing.Size(750, 177);
            this.gdAnalysis.TabIndex = 0;
            this.gdAnalysis.ViewCollection.AddRange(new BaseView[] { this.gdvAnalysis });
            // 
            // cmsAnalysis
            // 
            this.cmsAnalysis.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.cmsAnalysis.Items.AddRange(new ToolStripItem[] { this.miZoomToAnalysis, this.miPanToAnalysis, this.miSeparator, this.miDeleteAnalysis, this.miRemoveAllAnalysis });
            this.cmsAnalysis.Name = StringTable.gf(-1931722906);
            this.cmsAnalysis.Size = new System.Drawing.Size(243, 162);
            // 
            // miZoomToAnalysis
            // 
            this.miZoomToAnalysis.Image = (System.Drawing.Image)resources.GetObject(StringTable.gf(-1931724649));
            this.miZoomToAnalysis.Name = StringTable.gf(-1931724664);
            this.miZoomToAnalysis.Size = new System.Drawing.Size(242, 38);
            this.miZoomToAnalysis.Text = StringTable.gf(-1931724637);
            this.miZoomToAnalysis.Click += new EventHandler(this.ZoomToAnalysisItem_Click);
            // 
            // miPanToAnalysis
            // 
            this.miPanToAnalysis.Image = (System.Drawing.Image)resources.GetObject(StringTable.gf(-1931724587));
            this.miPanToAnalysis.Name = StringTable.gf(-1931724599);
            this.miPanToAnalysis.Size = new System.Drawing.Size(242, 38);
            this.miPanToAnalysis.Text = StringTable.gf(-1931724573);
            this.miPanToAnalysis.Click += new EventHandler(this.PanToAnalysisItem_Click);
            // 
            // miSeparator
            // 
            this.miSeparator.Name = StringTable.gf(-1931726626);
            this.miSeparator.Size = new System.Drawing.Size(239, 6);
            // 
            // miDeleteAnalysis
            // 
            this.miDeleteAnalysis.Image = (System.Drawing.Image)resources.GetObject(StringTable.gf(-1931724780));
            this.miDeleteAnalysis.Name = StringTable.gf(-1931724786);
            this.miDeleteAnalysis.Size = new System.Drawing.Size(242, 38);
            this.miDeleteAnalysis.Text = StringTable.gf(-1931724738);
            this.miDeleteAnalysis.Click += new EventHandler(this.DeleteAnalysisItem_Click);
            // 
            // miRemoveAllAnalysis
            // 
            this.miRemoveAllAnalysis.Image = (System.Drawing.Image)resources.GetObject(StringTable.gf(-1931724765));
            this.miRemoveAllAnalysis.Name = StringTable.gf(-1931724729);
            this.miRemoveAllAnalysis.Size = new System.Drawing.Size(242, 38);
            this.miRemoveAllAnalysis.Text = StringTable.gf(-1931724687);
            this.miRemoveAllAnalysis.Click += new EventHandler(this.btnRemoveAnalysis_Click);
            // 
            // gdvAnalysis
            // 
            this.gdvAnalysis.Columns.AddRange(new GridColumn[] { this.colAnalysisNode, this.colAnalysisWeight, this.colAnalysisRange, this.colAnalysisIntervals });
            this.gdvAnalysis.GridControl = this.gdAnalysis;
            this.gdvAnalysis.Name = StringTable.gf(-1931724691);
            this.gdvAnalysis.OptionsBehavior.Editable = false;
            this.gdvAnalysis.OptionsCustomization.AllowColumnMoving = false;
            this.gdvAnalysis.OptionsCustomization.AllowGroup = false;
            this.gdvAnalysis.OptionsView.ShowGroupPanel = false;
            this.gdvAnalysis.DataSourceChanged += new EventHandler(this.gdvAnalysis_DataSourceChanged);
            // 
            // colAnalysisNode
            // 
            this.colAnalysisNode.Caption = StringTable.gf(-1931724387);
            this.colAnalysisNode.FieldName = StringTable.gf(-1931724406);
            this.colAnalysisNode.Name = StringTable.gf(-1931724367);
            this.colAnalysisNode.Visible = true;
            this.colAnalysisNode.VisibleIndex = 0;
            // 
            // colAnalysisWeight
            // 
            this.colAnalysisWeight.Caption = "weight1";
            this.colAnalysisWeight.FieldName = StringTable.gf(-1931724369);
            this.colAnalysisWeight.Name = StringTable.gf(-1931724324);
            this.colAnalysisWeight.Visible = true;
            this.colAnalysisWeight.VisibleIndex = 1;
            // 
            // colAnalysisRange
            // 
            this.colAnalysisRange.Caption = StringTable.gf(-1931724341);
            this.colAnalysisRange.FieldName = StringTable.gf(-1931724341);
            this.colAnalysisRange.Name = StringTable.gf(-1931724289);
            this.colAnalysisRange.Visible = true;
            this.colAnalysisRange.VisibleIndex = 2;
            // 
            // colAnalysisIntervals
            // 
            this.colAnalysisIntervals.Caption = StringTable.gf(-1931724319);
            this.colAnalysisIntervals.FieldName = StringTable.gf(-1931724319);
            this.colAnalysisIntervals.Name = StringTable.gf(-1931724527);
            this.colAnalysisIntervals.Visible = true;
            this.colAnalysisIntervals.VisibleIndex = 3;
            // 
            // spinnerForm
            // 
            this.spinnerForm.ClosingDelay = 500;
            // 
            // ucDriveTimeAnalysis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panelDriveTime);
            this.Controls.Add(this.panelData);
            this.Controls.Add(this.panelAnalysis);
            this.Controls.Add(this.panelAboutNode);
            this.Controls.Add(this.tsDisplay);
            this.Margin = new Padding(6, 6, 6, 6);
            this.Name = StringTable.gf(-1931724529);
            this.Size = new System.Drawing.Size(750, 938);
            ((ISupportInitialize)this.gdDriveTime).EndInit();
            this.cmsDriveTime.ResumeLayout(false);
            ((ISupportInitialize)this.gdvDriveTime).EndInit();
            ((ISupportInitialize)this.gdvDriveTimeAlt).EndInit();
            this.panelAboutNode.ResumeLayout(false);
            this.panelAboutNode.PerformLayout();
            ((ISupportInitialize)this.udX).EndInit();
            ((ISupportInitialize)this.udY).EndInit();
            this.panelAnalysis.ResumeLayout(false);
            this.panelAnalysis.PerformLayout();
            ((ISupportInitialize)this.udRange).EndInit();
            ((ISupportInitialize)this.udIntervals).EndInit();
            this.tsDisplay.ResumeLayout(false);
            this.tsDisplay.PerformLayout();
            this.panelDriveTime.ResumeLayout(false);
            this.panelData.ResumeLayout(false);
            ((ISupportInitialize)this.gdAnalysis).EndInit();
            this.cmsAnalysis.ResumeLayout(false);
            ((ISupportInitialize)this.gdvAnalysis).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
