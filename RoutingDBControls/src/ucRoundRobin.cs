/*
 * Turns the point rows of a map layer into a route table, hands it to a RouteOptimizer that orders
 * and weights the stops, and shows the result in three tabs: the stops, the arcs between them, and
 * a history of loaded routes. Calculate reloads the chosen layer through LoadLayer and
 * LoadRouteData, then starts either a network route job or a straight-line job on a worker task,
 * while UI timers or Invoke bring results back. Status and progress live in plain fields that
 * SetStatus and the OnProgress callbacks write and that the host polls. Hand edits to the stop
 * order (drag and drop, delete, start here, reverse) change the optimizer's table and then raise
 * RouteChanged. Map moves are only requested through events such as ZoomTo, PanTo, ZoomBounds and
 * SelectionChanged, and the layer list stays empty until SceneManager is set.
 */
namespace RoutingDBControls
{
    using DevExpress.Data;
    using DevExpress.Utils;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using DevExpress.XtraTab;
    using BrireLix.Routing.Network.Optimize;
    using BrireLix.Spatial;
    using static BrireLix.Spatial.CoordinateTransformation;
    using BrireLix.Spatial.RoutingDB;
    using BrireLix.Spatial.VU;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Globalization;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public partial class ucRoundRobin : UserControl, IRoutingControl
    {
        /// <summary>
        /// Backing field of Scene. This class only stores and returns it.
        /// </summary>
        private SpatialVUScene WithEventsSpatialVUScene;
        /// <summary>
        /// Set to true when a job starts and back to false by ShowCalculationError or the
        /// straight-line error path. The host reads it through GetCancelVisibility.
        /// </summary>
        private bool calculating;
        /// <summary>
        /// Last progress value from SetStatus or OnProgress, which the host polls through
        /// GetProgress.
        /// </summary>
        private int progress;
        /// <summary>
        /// Row hit recorded by a plain left press in the data grid. A non-null value means a drag
        /// may start on the next mouse move. It is cleared on every press and once the drag begins.
        /// </summary>
        private GridHitInfo downHitInfo;
        /// <summary>
        /// Backing field of SceneManager. It supplies the layer list to FillLayerList and the
        /// projection that LoadLayer passes on with the route table.
        /// </summary>
        private SceneManager WithEventsStandardSceneManager;
        /// <summary>
        /// Re-entry guard shared by FillLayerList and the layer selection step of LoadLayer, so
        /// rebinding the layer combo cannot start a nested rebuild.
        /// </summary>
        private bool loadingLayers;
        /// <summary>
        /// Running total of the custom footer summary of the second weight. It is valid only during
        /// one Start to Finalize pass.
        /// </summary>
        private double totalSum;
        /// <summary>
        /// Owns the context menus and tooltip that InitializeComponent creates. Dispose releases
        /// it.
        /// </summary>
        private IContainer components;
        private GridControl gcData;
        private GridView gridViewData;
        private GridControl gcArcs;
        private GridView gridViewArcs;
        private GridColumn colArcTo;
        private GridColumn colArcFrom;
        private GridColumn grdcWeight1;
        private GridColumn grdcWeight2;
        private System.Windows.Forms.ComboBox cbxLabelColumn;
        private System.Windows.Forms.Label lblLabelColumn;
        private System.Windows.Forms.Button btnCalculateWeights;
        private System.Windows.Forms.ComboBox cbxVariableType;
        private System.Windows.Forms.NumericUpDown nudIterations;
        private System.Windows.Forms.Label lblIterations;
        private System.Windows.Forms.Button btnOptimize;
        private System.Windows.Forms.ContextMenuStrip cmsData;
        private System.Windows.Forms.ToolStripMenuItem tsmiCopyData;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ToolStripMenuItem tsmiStartRouteHere;
        private System.Windows.Forms.ToolStripMenuItem tsmiDataDelete;
        private System.Windows.Forms.ToolStripMenuItem tsmiCopyCoordinates;
        private System.Windows.Forms.ToolStripSeparator tssData1;
        private System.Windows.Forms.ToolStripMenuItem tsmiDataZoomTo;
        private System.Windows.Forms.ToolStripMenuItem tsmiDataPanTo;
        private System.Windows.Forms.ToolStripSeparator tssData2;
        private System.Windows.Forms.ToolStripMenuItem tsmiReverseRoute;
        private System.Windows.Forms.CheckBox chkZoomOnArcTableSelection;
        private System.Windows.Forms.ContextMenuStrip cmsArcs;
        private System.Windows.Forms.ToolStripMenuItem tsmiArcsCopy;
        private System.Windows.Forms.ToolStripSeparator tssArcs;
        private System.Windows.Forms.ToolStripMenuItem tsmiArcsZoomTo;
        private System.Windows.Forms.ToolStripMenuItem tsmiArcsPanTo;
        private System.Windows.Forms.ToolStripMenuItem tsmiArcsCopyWithHeaders;
        private System.Windows.Forms.ToolStripMenuItem tsmiArcsCopyWithoutHeaders;
        private System.Windows.Forms.Panel pnlSettings;
        private System.Windows.Forms.Panel pnlResults;
        private GridControl gcHistory;
        private GridView gridViewHistory;
        private GridColumn colHistoryRows;
        private GridColumn colHistoryRoute;
        private System.Windows.Forms.ContextMenuStrip cmsHistory;
        private System.Windows.Forms.ToolStripMenuItem tsmiHistoryZoomTo;
        private System.Windows.Forms.ToolStripMenuItem tsmiHistoryPanTo;
        private System.Windows.Forms.ToolStripSeparator tssHistory;
        private System.Windows.Forms.ToolStripMenuItem tsmiHistoryDelete;
        private System.Windows.Forms.ToolStripMenuItem tsmiHistoryDeleteAll;
        private System.Windows.Forms.Panel pnlArcs;
        private System.Windows.Forms.Panel pnlArcsHeader;
        private System.Windows.Forms.ComboBox cbxMethod;
        private System.Windows.Forms.CheckBox chkSelectedOnly;
        private System.Windows.Forms.Label lblLayer;
        private System.Windows.Forms.ComboBox cbxLayer;
        private GridColumn colHistoryDescription;
        private System.Windows.Forms.ComboBox cbxTotalColumn;
        private System.Windows.Forms.Label lblTotalColumn;
        private System.Windows.Forms.TableLayoutPanel tlpMethod;
        private XtraTabControl xtcOptimzeResults;
        private XtraTabPage xtpData;
        private XtraTabPage xtpArcs;
        private XtraTabPage xtpHistory;
        private System.Windows.Forms.Label lblGroupField;
        private System.Windows.Forms.ComboBox cbxGroupField;
        /// <summary>
        /// Only the decimal separator is set here. Every other setting is the culture-independent
        /// default, so grid numbers look the same on every machine culture.
        /// </summary>
        private NumberFormatInfo numberFormat = new NumberFormatInfo { NumberDecimalSeparator = StringTable.Get(-1931710795) };
        /// <summary>
        /// Owns the route table, arc list, field names and route number. Every grid and handler
        /// here reads its state through this instance.
        /// </summary>
        private RouteOptimizer optimizer = new RouteOptimizer();
        /// <summary>
        /// Default router. It is replaced through the Router property, which also moves the
        /// progress subscription to the new instance.
        /// </summary>
        private Router router = new Router();
        /// <summary>
        /// Status shown while the optimizer is not busy. GetStatusText prefers the optimizer's own
        /// text while it works.
        /// </summary>
        private string statusText = string.Empty;
        /// <summary>
        /// One entry per fresh load. An entry's index is the route number given to the optimizer,
        /// and the list is bound directly to the history grid, so grid data source indexes equal
        /// list indexes.
        /// </summary>
        private BindingList<OptimizeHistoryItem> history = new BindingList<OptimizeHistoryItem>();

        /// <summary>
        /// Defaults are the first method, network routing, and the second variable. The constructor
        /// also binds the history grid and subscribes to optimizer progress so that its reports
        /// reach the polled status fields.
        /// </summary>
        public ucRoundRobin()
        {
            this.InitializeComponent();
            this.cbxMethod.SelectedIndex = 0;
            this.cbxVariableType.SelectedIndex = 1;
            this.gcHistory.DataSource = this.history;
            this.optimizer.OnProgress += new RouteOptimizer.ProgressDelegate(this.OnProgress);
        }

        /// <summary>
        /// Tab or panel caption for the host, taken from the string table.
        /// </summary>
        public string Heading =>
            StringTable.Get(-1931655815);

        /// <summary>
        /// Raised after any change to the stop order or to the live route description. It carries
        /// the optimizer's table and the name of its order column, so listeners can sort the stops
        /// the same way the grid does.
        /// </summary>
        public event OptimizeDelegate RouteChanged;

        /// <summary>
        /// Raised only when the description of an older history entry is edited, because those
        /// routes are no longer held by the optimizer.
        /// </summary>
        public event RowsChangedDelegate RowsChanged;

        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        private void OnRouteChanged()
        {
            if (this.RouteChanged != null)
            {
                this.RouteChanged(this.optimizer.RouteDataTable, this.optimizer.OrderFieldName);
            }
        }

        /// <summary>
        /// Receives the link row of the focused stop, or null when following is switched off, so
        /// that listeners can clear what they show.
        /// </summary>
        public event ShowArcDelegate SelectionChanged;

        /// <summary>
        /// Following the focused row happens only while the zoom checkbox is on. Otherwise focus
        /// changes stay local to the grid.
        /// </summary>
        private void gridViewData_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (!this.chkZoomOnArcTableSelection.Checked)
            {
                return;
            }
            this.ShowSelectedArc();
        }

        /// <summary>
        /// The optimizer maps the focused stop to its link row before the event is raised. With no
        /// focused row or no subscriber nothing is sent.
        /// </summary>
        private void ShowSelectedArc()
        {
            DataRow focusedDataRow = this.gridViewData.GetFocusedDataRow();
            if ((focusedDataRow != null) && (this.SelectionChanged != null))
            {
                this.SelectionChanged(this.optimizer.GetLinkRowData(focusedDataRow));
            }
        }

        /// <summary>
        /// Switching the option off sends null so the map drops its highlight. Switching it on
        /// immediately shows the current focus rather than waiting for the next focus change.
        /// </summary>
        private void chkZoomOnArcTableSelection_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.chkZoomOnArcTableSelection.Checked)
            {
                this.SelectionChanged?.Invoke(null);
                return;
            }
            this.ShowSelectedArc();
        }

        /// <summary>
        /// The scene is only stored. The getter returns whatever was last set, including null.
        /// </summary>
        public SpatialVUScene Scene
        {
            get => 
                this.WithEventsSpatialVUScene;
            set
            {
                this.WithEventsSpatialVUScene = value;
            }
        }

        private bool GetSelectedOnly()
        {
            return this.chkSelectedOnly.Checked;
        }

        private void SetSelectedOnly(bool selectedOnly)
        {
            this.chkSelectedOnly.Checked = selectedOnly;
        }

        /// <summary>
        /// Rebinds the stop grid to the optimizer's table and formats it. A null table is ignored.
        /// If loading throws, the message box is shown and the grid stays unbound because its data
        /// source was already cleared.
        /// </summary>
        private void LoadRouteData(DataTable table, CoordinateSystemData projection, bool append)
        {
            if (table == null)
            {
                return;
            }
            try
            {
                // The data source is cleared before the optimizer reloads, so the grid never binds
                // to a table while it is being replaced.
                this.gcData.DataSource = null;
                this.optimizer.LoadData(table, projection, append);
                this.gcData.DataSource = this.optimizer.RouteDataTable;
                if (this.optimizer.RouteDataTable != null)
                {
                    // Every column gets the shared format, so decimals use the configured
                    // separator.
                    foreach (GridColumn column in this.gridViewData.Columns)
                    {
                        column.DisplayFormat.Format = this.numberFormat;
                    }
                    // The grid sorts on the order column and hides it. Visual row order is the
                    // route order, and MoveRow relies on this to find the next row by handle + 1.
                    this.gridViewData.Columns[this.optimizer.OrderFieldName].SortOrder = ColumnSortOrder.Ascending;
                    this.gridViewData.Columns[this.optimizer.OrderFieldName].Visible = false;
                    this.gridViewData.Columns[this.optimizer.IndexFieldName].Visible = false;
                    this.gridViewData.Columns[this.optimizer.GeometryFieldName].Visible = false;
                    // The first weight uses a plain sum in the footer, unlike the second weight
                    // below.
                    this.gridViewData.Columns[this.optimizer.Weight1FieldName].SummaryItem.SummaryType = SummaryItemType.Sum;
                    this.gridViewData.Columns[this.optimizer.Weight1FieldName].SummaryItem.Format = this.numberFormat;
                    this.gridViewData.Columns[this.optimizer.Weight1FieldName].SummaryItem.DisplayFormat = StringTable.Get(-1931732504);
                    this.gridViewData.Columns[this.optimizer.Weight1FieldName].DisplayFormat.FormatString = StringTable.Get(-1931655521);
                    // Captions come from the router's variable names, so they reflect whichever
                    // router was set before the load.
                    this.gridViewData.Columns[this.optimizer.Weight1FieldName].Caption = this.Router.FirstVariableName;
                    if (!string.IsNullOrWhiteSpace(this.Router.FirstVariableUnits))
                    {
                        GridColumn weight1Column = this.gridViewData.Columns[this.optimizer.Weight1FieldName];
                        weight1Column.Caption = weight1Column.Caption + StringTable.Get(-1931719904) + this.Router.FirstVariableUnits + StringTable.Get(-1931719895);
                    }
                    // The second weight uses a custom summary, computed in
                    // gridViewData_CustomSummaryCalculate. That total also adds the column chosen
                    // in cbxTotalColumn, so it differs from a plain sum of the second weight.
                    this.gridViewData.Columns[this.optimizer.Weight2FieldName].SummaryItem.SummaryType = SummaryItemType.Custom;
                    this.gridViewData.Columns[this.optimizer.Weight2FieldName].SummaryItem.Format = this.numberFormat;
                    this.gridViewData.Columns[this.optimizer.Weight2FieldName].SummaryItem.DisplayFormat = StringTable.Get(-1931732504);
                    this.gridViewData.Columns[this.optimizer.Weight2FieldName].DisplayFormat.FormatString = StringTable.Get(-1931655521);
                    this.gridViewData.Columns[this.optimizer.Weight2FieldName].Caption = this.Router.SecondVariableName;
                    if (!string.IsNullOrWhiteSpace(this.Router.SecondVariableUnits))
                    {
                        GridColumn weight2Column = this.gridViewData.Columns[this.optimizer.Weight2FieldName];
                        weight2Column.Caption = weight2Column.Caption + StringTable.Get(-1931719904) + this.Router.SecondVariableUnits + StringTable.Get(-1931719895);
                    }
                    // The first column in the view's collection shows the row count in its footer.
                    this.gridViewData.Columns[0].SummaryItem.SummaryType = SummaryItemType.Count;
                    this.gridViewData.Columns[0].SummaryItem.DisplayFormat = StringTable.Get(-1931655547);
                    // These are the two coordinate columns that LoadLayer fills from each point,
                    // and both get the same display format.
                    this.gridViewData.Columns[StringTable.Get(-1931711312)].DisplayFormat.FormatString = StringTable.Get(-1931650586);
                    this.gridViewData.Columns[StringTable.Get(-1931711304)].DisplayFormat.FormatString = StringTable.Get(-1931650586);
                    // Widths are fitted after all formats and captions are set, so they match the
                    // formatted text.
                    this.gridViewData.BestFitColumns();
                    this.xtcOptimzeResults.SelectedTabPage = this.xtpData;
                    // Arcs from an earlier run belong to the previous table, so they are dropped
                    // when new data is loaded.
                    this.gcArcs.DataSource = null;
                    // The label combo lists the optimizer's columns. Its selected index is later
                    // used directly as a column index into route rows by the arc grid and
                    // GetFocusedLinkData.
                    this.cbxLabelColumn.DataSource = this.optimizer.GetColumnList();
                    // Only a fresh load creates a history entry. When appending, the rows join the
                    // newest entry, so the route number is still history.Count - 1.
                    if (!append)
                    {
                        this.history.Add(new OptimizeHistoryItem { Data = this.optimizer.RouteDataTable, ProjectionWKT = projection.WKT, OrderFieldName = this.optimizer.OrderFieldName });
                    }
                    // The route number is the index of the newest history entry.
                    // gridViewHistory_RowUpdated depends on the last entry being the live route.
                    this.optimizer.SetRouteNumber(this.history.Count - 1);
                }
            }
            catch (Exception ex)
            {
                // Load errors are reported with their message and not rethrown, so Calculate goes
                // on to check RouteDataTable.
                MessageBox.Show(StringTable.Get(-1931655499) + ex.Message);
            }
        }

        /// <summary>
        /// The router is shared with the optimizer, so both route over the same network.
        /// </summary>
        public Router Router
        {
            get => 
                this.router;
            // The handler is detached from the old router before attaching to the new one, so
            // progress is never reported twice. Setting null leaves the router null, and the
            // following += then throws.
            set
            {
                if (this.router != null)
                {
                    this.router.OnProgress -= new Router.ProgressDelegate(this.OnProgress);
                }
                this.router = value;
                this.optimizer.Router = value;
                this.Router.OnProgress += new Router.ProgressDelegate(this.OnProgress);
            }
        }

        /// <summary>
        /// Rewrites both items of the variable combo and both weight captions in the arc grid from
        /// the router's names. Units are appended between two string-table delimiters when present.
        /// The combo must already hold two items, which the designer adds. Nothing changes when
        /// there is no router.
        /// </summary>
        public void DisplayRouterSettings()
        {
            if (this.Router != null)
            {
                string firstCaption = this.Router.FirstVariableName;
                if (!string.IsNullOrWhiteSpace(this.Router.FirstVariableUnits))
                {
                    firstCaption = firstCaption + StringTable.Get(-1931719904) + this.Router.FirstVariableUnits + StringTable.Get(-1931719895);
                }
                this.cbxVariableType.Items[0] = firstCaption;
                this.grdcWeight1.Caption = firstCaption;
                string secondCaption = this.Router.SecondVariableName;
                if (!string.IsNullOrWhiteSpace(this.Router.SecondVariableUnits))
                {
                    secondCaption = secondCaption + StringTable.Get(-1931719904) + this.Router.SecondVariableUnits + StringTable.Get(-1931719895);
                }
                this.cbxVariableType.Items[1] = secondCaption;
                this.grdcWeight2.Caption = secondCaption;
            }
        }

        /// <summary>
        /// Only records the flag. The host decides what to show from GetCancelVisibility.
        /// </summary>
        private void SetCalculating(bool value)
        {
            this.calculating = value;
        }

        /// <summary>
        /// True while a job started here is running, so the host can show its cancel control.
        /// </summary>
        public bool GetCancelVisibility()
        {
            return this.calculating;
        }

        /// <summary>
        /// Writes the same two fields as OnProgress, so whichever of them ran last decides what the
        /// host sees.
        /// </summary>
        private void SetStatus(string text, int value)
        {
            this.statusText = text;
            this.progress = value;
        }

        /// <summary>
        /// While the optimizer reports Busy its own status text wins, otherwise the last text
        /// stored here is returned.
        /// </summary>
        public string GetStatusText()
        {
            if (this.optimizer.Busy)
            {
                return this.optimizer.StatusText;
            }
            return this.statusText;
        }

        /// <summary>
        /// Returns the stored value as written, with no clamping.
        /// </summary>
        public int GetProgress()
        {
            return this.progress;
        }

        /// <summary>
        /// Both the router and the optimizer are asked to stop, because a run may be busy in
        /// either.
        /// </summary>
        public void Cancel()
        {
            this.Router.CancelRouting();
            this.optimizer.Cancel();
        }

        private void btnOptimize_Click(object sender, EventArgs e)
        {
            this.Calculate();
        }

        /// <summary>
        /// Optimizing always reloads the chosen layer first, as a fresh load that adds a history
        /// entry. Method index 0 routes over the network and index 1 uses straight-line distance.
        /// Any other index does nothing.
        /// </summary>
        public void Calculate()
        {
            // With an empty network there is nothing to route on, so nothing is started.
            if (this.Router.NodeCount == 0)
            {
                ucRoutingPresentation.ShowError(StringTable.Get(-1931725545));
                return;
            }
            // With no layer chosen nothing is reloaded, and whatever table the optimizer already
            // holds is used.
            Layer layer = this.cbxLayer.SelectedItem as Layer;
            if (layer != null)
            {
                this.LoadLayer(layer, this.chkSelectedOnly.Checked, false, true);
            }
            // LoadLayer returns without loading when it finds no rows, so in that case a table
            // from an earlier load, if any, is the one optimized.
            if (this.optimizer.RouteDataTable != null)
            {
                if (this.cbxMethod.SelectedIndex == 0)
                {
                    this.StartRouteCalculation();
                    return;
                }
                if (this.cbxMethod.SelectedIndex == 1)
                {
                    this.StartCrowsFlightCalculation();
                }
            }
        }

        /// <summary>
        /// The route job runs on a worker task. A 500 ms UI timer polls its progress, so the worker
        /// never touches controls directly. Status and progress are plain fields that are read back
        /// through GetStatusText and GetProgress.
        /// </summary>
        private void StartRouteCalculation()
        {
            // The job object carries every input the worker needs, so the worker does not read
            // controls.
            RouteCalcJob job = new RouteCalcJob();
            job.owner = this;
            // Status progress starts at 1 rather than 0.
            this.SetCalculating(true);
            this.SetStatus(StringTable.Get(-1931655511), 1);
            this.gcArcs.DataSource = null;
            this.xtcOptimzeResults.SelectedTabPage = this.xtpArcs;
            job.stopwatch = Stopwatch.StartNew();
            // An empty string is passed when no group field is chosen.
            this.optimizer.GroupFieldName = this.cbxGroupField.SelectedItem?.ToString() ?? string.Empty;
            try
            {
                // Index 1 of the variable combo selects the second variable.
                job.useSelectedMethod = this.cbxVariableType.SelectedIndex == 1;
                job.iterations = (int) this.nudIterations.Value;
                // Both completion markers are reset before the timer starts, so a tick cannot see
                // values left from a previous run.
                job.finished = false;
                job.error = null;
                this.gcArcs.DataSource = null;
                // A Windows Forms timer ticks on the UI thread, so its handler may touch controls.
                job.progressTimer = new System.Windows.Forms.Timer { Interval = 500 };
                job.progressTimer.Tick += new EventHandler(job.OnTimerTick);
                job.progressTimer.Start();
                // The catch covers only the setup and the start of the task. Exceptions thrown
                // inside job.Run do not reach it.
                Task.Factory.StartNew(new Action(job.Run));
            }
            catch (Exception ex)
            {
                this.ShowCalculationError(ex);
            }
        }

        /// <summary>
        /// Shows the message, clears the busy flag and resets progress to 0, so the host hides its
        /// cancel control.
        /// </summary>
        private void ShowCalculationError(Exception ex)
        {
            ucRoutingPresentation.ShowError(StringTable.Get(-1931730250) + ex.Message);
            this.SetCalculating(false);
            this.SetStatus(StringTable.Get(-1931730220), 0);
        }

        /// <summary>
        /// Shared handler for router and optimizer progress. Each report overwrites the fields, so
        /// the latest report from either source is the one polled.
        /// </summary>
        private void OnProgress(string description, int value)
        {
            this.statusText = description;
            this.progress = value;
        }

        /// <summary>
        /// Unbound From and To cells show the value of the chosen label column for the arc's end
        /// nodes. The match is a linear search on the node id text, so each cell costs O(rows). A
        /// node id with no match leaves the cell empty.
        /// </summary>
        private void gridViewArcs_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            // Only reads are handled, because these unbound columns are not edited.
            if (!e.IsGetData)
            {
                return;
            }
            RouteResult result = e.Row as RouteResult;
            // With a label column chosen, a matched cell shows that column's value for the node
            // rather than the raw node id.
            int columnIndex = this.cbxLabelColumn.SelectedIndex;
            if (e.Column == this.colArcTo)
            {
                // Rows are compared by the text of their node id, so ids of different types that
                // print the same way match. The first match wins.
                for (int i = 0; i < this.optimizer.RouteDataTable.Rows.Count; i++)
                {
                    DataRow row = this.optimizer.RouteDataTable.Rows[i];
                    if (row[this.optimizer.NodeIDFieldName].ToString() == result.EndNodeID)
                    {
                        e.Value = row[columnIndex];
                        return;
                    }
                }
                return;
            }
            if (e.Column == this.colArcFrom)
            {
                for (int i = 0; i < this.optimizer.RouteDataTable.Rows.Count; i++)
                {
                    DataRow row = this.optimizer.RouteDataTable.Rows[i];
                    if (row[this.optimizer.NodeIDFieldName].ToString() == result.StartNodeID)
                    {
                        e.Value = row[columnIndex];
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The arc rows stay the same, but their unbound label cells must be fetched again for the
        /// new label column.
        /// </summary>
        private void cbxLabelColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.gcArcs.RefreshDataSource();
        }

        private void gridViewData_MouseDown(object sender, MouseEventArgs e)
        {
            // The view, not the control, raises these mouse events, so the sender is the view.
            GridView view = sender as GridView;
            this.downHitInfo = null;
            GridHitInfo info = view.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));
            // Drag starts only on a plain left press inside a real row. Any held modifier key
            // keeps normal selection behaviour. The value -2147483647 is the grid's invalid row
            // handle.
            if (Control.ModifierKeys != Keys.None)
            {
                return;
            }
            if (((e.Button == MouseButtons.Left) && info.InRow) && (info.RowHandle != -2147483647))
            {
                this.downHitInfo = info;
            }
        }

        private void gridViewData_MouseMove(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            // A move only matters while the left button is held and a press was recorded in a row.
            if ((e.Button == MouseButtons.Left) && (this.downHitInfo != null))
            {
                System.Drawing.Size dragSize = SystemInformation.DragSize;
                // The drag starts only after the mouse leaves a rectangle of the system drag size
                // centred on the press point, so small jitters stay clicks.
                System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(new System.Drawing.Point(this.downHitInfo.HitPoint.X - dragSize.Width / 2, this.downHitInfo.HitPoint.Y - dragSize.Height / 2), dragSize);
                if (!rectangle.Contains(new System.Drawing.Point(e.X, e.Y)))
                {
                    // The hit info itself is the drag payload, and DragOver and DragDrop read its
                    // row handle back.
                    view.GridControl.DoDragDrop(this.downHitInfo, DragDropEffects.All);
                    // Clearing the hit stops a second drag from starting in the same press.
                    this.downHitInfo = null;
                }
            }
        }

        private void gcData_DragOver(object sender, DragEventArgs e)
        {
            // Drags that carry anything other than a grid hit are ignored, and their effect is
            // left as it was.
            if (e.Data.GetDataPresent(typeof(GridHitInfo)))
            {
                GridHitInfo data = e.Data.GetData(typeof(GridHitInfo)) as GridHitInfo;
                if (data == null)
                {
                    return;
                }
                GridControl control = sender as GridControl;
                // Screen coordinates of the drag event are converted to grid client coordinates
                // before hit testing.
                GridHitInfo info2 = (control.MainView as GridView).CalcHitInfo(control.PointToClient(new System.Drawing.Point(e.X, e.Y)));
                // A move is allowed only onto a different, valid row. Any other target shows no
                // drop effect.
                if ((info2.InRow && (info2.RowHandle != data.RowHandle)) && (info2.RowHandle != -2147483647))
                {
                    e.Effect = DragDropEffects.Move;
                    return;
                }
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// The drop reuses the handles checked in DragOver. MoveRow itself ignores a drop on the
        /// source row or on the row just before it.
        /// </summary>
        private void gcData_DragDrop(object sender, DragEventArgs e)
        {
            GridControl control = sender as GridControl;
            GridView mainView = control.MainView as GridView;
            GridHitInfo data = e.Data.GetData(typeof(GridHitInfo)) as GridHitInfo;
            GridHitInfo info2 = mainView.CalcHitInfo(control.PointToClient(new System.Drawing.Point(e.X, e.Y)));
            int rowHandle = data.RowHandle;
            int handle2 = info2.RowHandle;
            this.MoveRow(rowHandle, handle2);
        }

        /// <summary>
        /// Moves the row at sourceHandle so that it follows targetHandle by giving it an order
        /// value between the target and the next row. Example: target order 3.0, next 4.0, so the
        /// moved row gets 3.5 and the ascending sort on the order column places it between them.
        /// Dropping a row on itself, or on the row just before it (source == target + 1), changes
        /// nothing and returns early.
        /// </summary>
        private void MoveRow(int sourceHandle, int targetHandle)
        {
            // Row handles here are view positions in the ascending order sort, so handle + 1 is
            // the next stop in the route.
            if ((sourceHandle == targetHandle) || (sourceHandle == (targetHandle + 1)))
            {
                return;
            }
            GridView view = this.gridViewData;
            DataRow targetRow = view.GetDataRow(targetHandle);
            DataRow nextRow = view.GetDataRow(targetHandle + 1);
            DataRow sourceRow = view.GetDataRow(sourceHandle);
            // The order column must hold doubles, otherwise this cast throws.
            double targetOrder = (double) targetRow[this.optimizer.OrderFieldName];
            // When the target is the last row, there is no next row, so the moved row goes one
            // past it. Example: target order 7.0 gives 8.0.
            if (nextRow == null)
            {
                sourceRow[this.optimizer.OrderFieldName] = targetOrder + 1.0;
            }
            else
            {
                double nextOrder = (double) nextRow[this.optimizer.OrderFieldName];
                // Repeated halving narrows the gap each time. After many drops into the same gap,
                // two order values can become equal in double precision, and the sort order of
                // those rows is then undecided.
                sourceRow[this.optimizer.OrderFieldName] = (targetOrder + nextOrder) / 2.0;
            }
            // Weights depend on the visiting order, so they are recomputed before listeners are
            // told that the route changed.
            this.UpdateWeights();
            this.OnRouteChanged();
        }

        /// <summary>
        /// Weights need both a network and arcs already held by the optimizer, and each missing
        /// input gets its own message before anything starts.
        /// </summary>
        private void btnCalculateWeights_Click(object sender, EventArgs e)
        {
            if (this.Router.NodeCount == 0)
            {
                MessageBox.Show(StringTable.Get(-1931725545));
                return;
            }
            if ((this.optimizer.ArcList == null) || (this.optimizer.ArcList.Count == 0))
            {
                MessageBox.Show(StringTable.Get(-1931655475));
                return;
            }
            this.SetStatus(StringTable.Get(-1931655650), 1);
            // Status is set before the busy flag, so the host sees the new text as soon as it
            // shows cancel.
            this.SetCalculating(true);
            this.xtcOptimzeResults.SelectedTabPage = this.xtpData;
            this.optimizer.GroupFieldName = this.cbxGroupField.SelectedItem?.ToString() ?? string.Empty;
            // Index 0 of the variable combo means weighting by the first variable, which is passed
            // as weightByNode.
            this.StartWeightCalculation(this.cbxVariableType.SelectedIndex == 0);
        }

        /// <summary>
        /// Sets up the worker and a 500 ms UI timer in the same way as StartRouteCalculation, but
        /// leaves the data grid suspended while the worker runs.
        /// </summary>
        private void StartWeightCalculation(bool weightByNode)
        {
            RouteWeightJob job = new RouteWeightJob();
            job.owner = this;
            job.weightByNode = weightByNode;
            job.stopwatch = Stopwatch.StartNew();
            job.finished = false;
            // A null status marks that the worker has not yet reported anything for this run.
            job.statusText = null;
            job.progressTimer = new System.Windows.Forms.Timer { Interval = 500 };
            job.progressTimer.Tick += new EventHandler(job.OnTimerTick);
            job.progressTimer.Start();
            // The data grid stays in BeginUpdate while the worker rewrites weights. The matching
            // EndUpdate is left to the job, so the grid does not repaint rows that are being
            // changed.
            this.gcData.BeginUpdate();
            // Pumps pending messages so the status and tab change are painted before the worker
            // starts.
            Application.DoEvents();
            Task.Factory.StartNew(new Action(job.Run));
        }

        /// <summary>
        /// The fraction is dropped by the int cast. Example: 42.9 gives 42.
        /// </summary>
        private void SetWeightProgress(double value)
        {
            this.SetStatus(StringTable.Get(-1931655650), (int) value);
        }

        /// <summary>
        /// Runs on the calling thread. The grid is suspended only for the recalculation, so it
        /// repaints once afterwards.
        /// </summary>
        private void UpdateWeights()
        {
            this.gcData.BeginUpdate();
            this.optimizer.UpdateWeights();
            this.gcData.EndUpdate();
        }

        /// <summary>
        /// Starts the straight-line job on a worker without a progress timer. The worker reports
        /// back through Invoke instead.
        /// </summary>
        private void StartCrowsFlightCalculation()
        {
            try
            {
                this.gcArcs.DataSource = null;
                this.xtcOptimzeResults.SelectedTabPage = this.xtpArcs;
                this.SetCalculating(true);
                Task.Factory.StartNew(new Action(this.CalculateCrowsFlight));
            }
            catch (Exception ex)
            {
                // Only a failure to start the task is caught here. Errors during the calculation
                // are handled in CalculateCrowsFlight.
                MessageBox.Show(StringTable.Get(-1931717622) + ex.Message);
                this.SetCalculating(false);
            }
        }

        private void tsmiCopyData_Click(object sender, EventArgs e)
        {
            // The focused handle is saved because SelectAll changes the selection.
            int focusedRowHandle = this.gridViewData.FocusedRowHandle;
            // Multi-select is turned on just long enough to copy every row with headers.
            // Afterwards only the row that had focus is selected again.
            this.gridViewData.OptionsSelection.MultiSelect = true;
            this.gridViewData.SelectAll();
            // The header option stays on after the copy. The arc grid sets its own option each
            // time, so it is not affected.
            this.gridViewData.OptionsBehavior.CopyToClipboardWithColumnHeaders = true;
            this.gridViewData.CopyToClipboard();
            this.gridViewData.OptionsSelection.MultiSelect = false;
            this.gridViewData.SelectRow(focusedRowHandle);
        }

        /// <summary>
        /// The optimizer reorders the table so that the focused stop comes first, and the refresh
        /// re-sorts the grid on the changed order values.
        /// </summary>
        private void tsmiStartRouteHere_Click(object sender, EventArgs e)
        {
            // Nothing happens when no row is focused.
            DataRow focusedDataRow = this.gridViewData.GetFocusedDataRow();
            if (focusedDataRow != null)
            {
                this.gcData.BeginUpdate();
                this.optimizer.StartRouteWithRow(focusedDataRow);
                this.gcData.EndUpdate();
                this.gcData.RefreshDataSource();
                this.OnRouteChanged();
            }
        }

        private void tsmiDataDelete_Click(object sender, EventArgs e)
        {
            DataRow focusedDataRow = this.gridViewData.GetFocusedDataRow();
            if (focusedDataRow != null)
            {
                int focusedRowHandle = this.gridViewData.FocusedRowHandle;
                // The nested BeginUpdate in UpdateWeights keeps the grid suspended until the outer
                // EndUpdate here.
                this.gcData.BeginUpdate();
                // The row is removed from the optimizer's table itself, so the route and its
                // weights drop the stop.
                this.optimizer.RouteDataTable.Rows.Remove(focusedDataRow);
                this.UpdateWeights();
                this.gcData.EndUpdate();
                this.gcData.RefreshDataSource();
                // Focus is restored to the same handle, which after the removal points at the row
                // that followed the deleted one.
                this.gridViewData.FocusedRowHandle = focusedRowHandle;
                this.OnRouteChanged();
            }
        }

        /// <summary>
        /// X and Y are joined by a tab, so a paste fills two adjacent spreadsheet cells.
        /// </summary>
        private void tsmiCopyCoordinates_Click(object sender, EventArgs e)
        {
            DataRow focusedDataRow = this.gridViewData.GetFocusedDataRow();
            if (focusedDataRow != null)
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(focusedDataRow[StringTable.Get(-1931711312)]);
                builder.Append('\t');
                builder.Append(focusedDataRow[StringTable.Get(-1931711304)]);
                Clipboard.SetText(builder.ToString());
            }
        }

        /// <summary>
        /// The optimizer reverses the visiting order in its table. Listeners are told once the grid
        /// is repainted.
        /// </summary>
        private void tsmiReverseRoute_Click(object sender, EventArgs e)
        {
            this.gcData.BeginUpdate();
            this.optimizer.ReverseRoute();
            this.gcData.EndUpdate();
            this.OnRouteChanged();
        }

        /// <summary>
        /// Requests a zoom to one stop in the layer's coordinates.
        /// </summary>
        public event XYDelegate ZoomTo;

        private void tsmiDataZoomTo_Click(object sender, EventArgs e)
        {
            DataRow focusedDataRow = this.gridViewData.GetFocusedDataRow();
            if ((focusedDataRow != null) && (this.ZoomTo != null))
            {
                // Both coordinate columns must hold doubles. LoadLayer creates them as double when
                // the layer lacks them.
                double x = (double) focusedDataRow[StringTable.Get(-1931711312)];
                double y = (double) focusedDataRow[StringTable.Get(-1931711304)];
                this.ZoomTo(x, y);
            }
        }

        /// <summary>
        /// Shared by stop and arc pan requests. The arc handler passes the link's centroid.
        /// </summary>
        public event XYDelegate PanTo;

        private void tsmiDataPanTo_Click(object sender, EventArgs e)
        {
            DataRow focusedDataRow = this.gridViewData.GetFocusedDataRow();
            if ((focusedDataRow != null) && (this.PanTo != null))
            {
                double x = (double) focusedDataRow[StringTable.Get(-1931711312)];
                double y = (double) focusedDataRow[StringTable.Get(-1931711304)];
                this.PanTo(x, y);
            }
        }

        /// <summary>
        /// Lets the map drive the grids. The active tab decides whether the stop grid or the arc
        /// grid is searched.
        /// </summary>
        public void SelectRow(DataRow dr)
        {
            if (this.xtcOptimzeResults.SelectedTabPage == this.xtpData)
            {
                // On the data tab the row is found by its index field. On any other tab the
                // matching arc is selected, but only once arcs exist.
                int rowHandle = this.gridViewData.LocateByValue(this.optimizer.IndexFieldName, (int) dr[this.optimizer.IndexFieldName], (OperationCompleted[]) null);
                this.gridViewData.MakeRowVisible(rowHandle);
                this.gridViewData.FocusedRowHandle = rowHandle;
                this.gridViewData.SelectRow(rowHandle);
                return;
            }
            if (this.gcArcs.DataSource != null)
            {
                // The optimizer maps the stop row to its arc index, and GetRowHandle turns that
                // data source index into the view's handle.
                int arcIndex = this.optimizer.GetArcIndex(dr);
                int rowHandle = this.gridViewArcs.GetRowHandle(arcIndex);
                this.gridViewArcs.MakeRowVisible(rowHandle);
                this.gridViewArcs.FocusedRowHandle = rowHandle;
                this.gridViewArcs.SelectRow(rowHandle);
            }
        }

        /// <summary>
        /// Requests a zoom to a bounding box, used for a whole arc.
        /// </summary>
        public event ZoomBoundsDelegate ZoomBounds;

        private void tsmiArcsZoomTo_Click(object sender, EventArgs e)
        {
            if (this.ZoomBounds != null)
            {
                // Nothing is raised when no arc is focused.
                Geometry geometry = this.GetFocusedLinkGeometry();
                if (geometry != null)
                {
                    this.ZoomBounds(geometry.Bounds());
                }
            }
        }

        private void tsmiArcsPanTo_Click(object sender, EventArgs e)
        {
            if (this.PanTo != null)
            {
                Geometry geometry = this.GetFocusedLinkGeometry();
                if (geometry != null)
                {
                    // The centroid is computed twice, once for X and once for Y.
                    this.PanTo(geometry.Centroid().X, geometry.Centroid().Y);
                }
            }
        }

        /// <summary>
        /// The header option is set on every copy because the two menu items share one view.
        /// </summary>
        private void tsmiArcsCopyWithHeaders_Click(object sender, EventArgs e)
        {
            this.gridViewArcs.OptionsBehavior.CopyToClipboardWithColumnHeaders = true;
            this.gridViewArcs.CopyToClipboard();
        }

        private void tsmiArcsCopyWithoutHeaders_Click(object sender, EventArgs e)
        {
            this.gridViewArcs.OptionsBehavior.CopyToClipboardWithColumnHeaders = false;
            this.gridViewArcs.CopyToClipboard();
        }

        /// <summary>
        /// The data source index of the focused arc is used rather than its view handle, so the
        /// auto-filter row of the arc grid cannot shift which arc is read.
        /// </summary>
        private DataRow GetFocusedLinkData()
        {
            int dataSourceRowIndex = this.gridViewArcs.GetFocusedDataSourceRowIndex();
            int selectedIndex = this.cbxLabelColumn.SelectedIndex;
            return this.optimizer.GetLinkData(dataSourceRowIndex, selectedIndex);
        }

        private void gridViewArcs_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
        }

        /// <summary>
        /// Builds a line from the start and end coordinates of the focused link row, or returns
        /// null when no link row is found.
        /// </summary>
        private Geometry GetFocusedLinkGeometry()
        {
            DataRow row = this.GetFocusedLinkData();
            if (row != null)
            {
                List<SPoint2D> points = new List<SPoint2D>();
                double x = Convert.ToDouble(row[StringTable.Get(-1931655628)]);
                double y = Convert.ToDouble(row[StringTable.Get(-1931655624)]);
                points.Add(SPoint2D.FromXY(x, y));
                double dX = Convert.ToDouble(row[StringTable.Get(-1931655636)]);
                double dY = Convert.ToDouble(row[StringTable.Get(-1931655598)]);
                points.Add(SPoint2D.FromXY(dX, dY));
                // The link is drawn as a two-point line from its start to its end coordinates.
                // Only its bounds or centroid are used.
                return ((Geometry) new LineString(points.ToArray())).Close();
            }
            return null;
        }

        /// <summary>
        /// Carries the table of the chosen history entry, so the map can zoom to a route other than
        /// the live one.
        /// </summary>
        public event DataTableDelegate ZoomToOptimizedItem;

        /// <summary>
        /// Does nothing when there are no subscribers. The same pattern serves the pan and delete
        /// events.
        /// </summary>
        private void RaiseZoomToOptimizedItem(OptimizeHistoryItem item)
        {
            if (this.ZoomToOptimizedItem != null)
            {
                this.ZoomToOptimizedItem(item.Data);
            }
        }

        /// <summary>
        /// GetFocusedRow returns the bound history item, or null when the history is empty.
        /// </summary>
        private void tsmiHistoryZoomTo_Click(object sender, EventArgs e)
        {
            OptimizeHistoryItem item = this.gridViewHistory.GetFocusedRow() as OptimizeHistoryItem;
            if (item != null)
            {
                this.RaiseZoomToOptimizedItem(item);
            }
        }

        /// <summary>
        /// Carries the table of the chosen history entry for a pan.
        /// </summary>
        public event DataTableDelegate PanToOptimizeItem;

        private void RaisePanToOptimizeItem(OptimizeHistoryItem item)
        {
            if (this.PanToOptimizeItem != null)
            {
                this.PanToOptimizeItem(item.Data);
            }
        }

        private void tsmiHistoryPanTo_Click(object sender, EventArgs e)
        {
            OptimizeHistoryItem item = this.gridViewHistory.GetFocusedRow() as OptimizeHistoryItem;
            if (item != null)
            {
                this.RaisePanToOptimizeItem(item);
            }
        }

        /// <summary>
        /// Listeners receive the table of each removed entry so they can drop what they show for
        /// it.
        /// </summary>
        public event DataTableDelegate DeleteOptimizedItem;

        private void RaiseDeleteOptimizedItem(OptimizeHistoryItem item)
        {
            if (this.DeleteOptimizedItem != null)
            {
                this.DeleteOptimizedItem(item.Data);
            }
        }

        private void tsmiHistoryDelete_Click(object sender, EventArgs e)
        {
            OptimizeHistoryItem item = this.gridViewHistory.GetFocusedRow() as OptimizeHistoryItem;
            // Listeners are told before the entry is removed, so they still receive its data
            // table.
            if (item != null)
            {
                this.RaiseDeleteOptimizedItem(item);
                this.history.Remove(item);
            }
        }

        private void tsmiHistoryDeleteAll_Click(object sender, EventArgs e)
        {
            // Every entry is raised before the list is cleared, because clearing inside the loop
            // would invalidate the enumeration.
            foreach (OptimizeHistoryItem item in this.history)
            {
                this.RaiseDeleteOptimizedItem(item);
            }
            this.history.Clear();
        }

        /// <summary>
        /// Fills the two read-only columns: the row count, which is 0 for an entry without data,
        /// and the entry's route text.
        /// </summary>
        private void gridViewHistory_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            if (!e.IsGetData)
            {
                return;
            }
            // Rows of this grid are always history items, because the grid is bound to the history
            // list.
            OptimizeHistoryItem row = e.Row as OptimizeHistoryItem;
            if (e.Column.FieldName == StringTable.Get(-1931655592))
            {
                e.Value = (row.Data != null) ? row.Data.Rows.Count : 0;
                return;
            }
            if (e.Column.FieldName == StringTable.Get(-1931655604))
            {
                e.Value = row.RouteString;
            }
        }

        /// <summary>
        /// The re-entry guard stops a rebuild from starting while the combo's own events fire. With
        /// no scene manager it clears the guard and returns early.
        /// </summary>
        private void FillLayerList()
        {
            if (this.loadingLayers)
            {
                return;
            }
            this.loadingLayers = true;
            // The data source is cleared before DisplayMember is set, so the new display member
            // applies to the rebuilt list.
            this.cbxLayer.DataSource = null;
            this.cbxLayer.DisplayMember = StringTable.Get(-1931709892);
            if (this.WithEventsStandardSceneManager == null)
            {
                this.loadingLayers = false;
                return;
            }
            // Only layers whose data is a DataTable can supply route points. Removing from the end
            // keeps the remaining indexes valid.
            List<Layer> list = new List<Layer>(this.WithEventsStandardSceneManager.LayerSet.ItemsPlusDescendentsReverse);
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (!(list[i].Data is DataTable))
                {
                    list.RemoveAt(i);
                }
            }
            // Rebinding can raise SelectedIndexChanged, which rebuilds the total and group combos
            // for the selected layer.
            this.cbxLayer.DataSource = list;
            this.loadingLayers = false;
        }

        /// <summary>
        /// Nothing is loaded when this is set. The layer combo is filled on its next drop-down or
        /// on the next LoadLayer call.
        /// </summary>
        public SceneManager SceneManager
        {
            get => 
                this.WithEventsStandardSceneManager;
            set
            {
                this.WithEventsStandardSceneManager = value;
            }
        }

        /// <summary>
        /// Layer rows become a flat table with added X and Y columns taken from each point
        /// geometry. Rows without a point geometry are skipped. With selectedGeometries set, only
        /// highlighted points are kept. Geometry columns are dropped afterwards, so the optimizer
        /// receives plain values.
        /// </summary>
        public void LoadLayer(Layer layer, bool selectedGeometries, bool append = false, bool fromLayer = true)
        {
            // With fromLayer set, the combo is refreshed and made to show this layer. The guard
            // blocks a nested FillLayerList, but cbxLayer_SelectedIndexChanged still runs and
            // rebuilds the total and group combos.
            if (fromLayer)
            {
                this.FillLayerList();
                this.loadingLayers = true;
                for (int index = 0; index < this.cbxLayer.Items.Count; index++)
                {
                    // Matching is by reference, so a different layer object with the same data is
                    // not selected.
                    if (object.ReferenceEquals(this.cbxLayer.Items[index] as Layer, layer))
                    {
                        this.cbxLayer.SelectedIndex = index;
                        break;
                    }
                }
                this.loadingLayers = false;
            }
            DataTable data;
            int geometryColumn;
            // The helper provides the layer's table and the index of its geometry column. When it
            // returns false, nothing is loaded and no message is shown here.
            if (!Functions.CheckLayerData(layer, out data, out geometryColumn))
            {
                return;
            }
            // Clone copies only the schema, so rows are added one by one below.
            DataTable source = data.Clone();
            if (!source.Columns.Contains(StringTable.Get(-1931711312)))
            {
                source.Columns.Add(StringTable.Get(-1931711312), typeof(double));
            }
            if (!source.Columns.Contains(StringTable.Get(-1931711304)))
            {
                source.Columns.Add(StringTable.Get(-1931711304), typeof(double));
            }
            for (int rowIndex = 0; rowIndex < data.Rows.Count; rowIndex++)
            {
                DataRow row = data.Rows[rowIndex];
                Point point = row[geometryColumn] as Point;
                if (point != null)
                {
                    if (!selectedGeometries || point.Highlighted)
                    {
                        // ItemArray copies every value, geometry included. The geometry columns
                        // are removed after the loop.
                        DataRow row2 = source.Rows.Add(row.ItemArray);
                        row2[StringTable.Get(-1931711312)] = point.X;
                        row2[StringTable.Get(-1931711304)] = point.Y;
                    }
                }
            }
            // Only columns whose type is exactly Geometry are removed. Columns typed as a more
            // specific geometry class stay.
            for (int columnIndex = source.Columns.Count - 1; columnIndex >= 0; columnIndex--)
            {
                if (source.Columns[columnIndex].DataType == typeof(Geometry))
                {
                    source.Columns.RemoveAt(columnIndex);
                }
            }
            // An empty result is reported with a message that differs depending on whether only
            // selected points were wanted, and nothing is loaded.
            if (source.Rows.Count == 0)
            {
                if (selectedGeometries)
                {
                    ucRoutingPresentation.ShowError(StringTable.Get(-1931655568) + Environment.NewLine + StringTable.Get(-1931655288));
                    return;
                }
                ucRoutingPresentation.ShowError(StringTable.Get(-1931655403) + Environment.NewLine + StringTable.Get(-1931655381));
                return;
            }
            // The projection of the scene manager travels with the table, and LoadRouteData
            // records its WKT in the history entry.
            this.LoadRouteData(source, this.WithEventsStandardSceneManager.ProjectionData, append);
        }

        private void cbxLayer_DropDown(object sender, EventArgs e)
        {
            this.FillLayerList();
        }

        /// <summary>
        /// Runs on every rebind of the arc grid, so columns created for a new data source get the
        /// same separator format as the stop grid.
        /// </summary>
        private void gridViewArcs_DataSourceChanged(object sender, EventArgs e)
        {
            NumberFormatInfo info = new NumberFormatInfo
            {
                NumberDecimalSeparator = StringTable.Get(-1931710795)
            };
            foreach (GridColumn column in this.gridViewArcs.Columns)
            {
                column.DisplayFormat.Format = info;
            }
        }

        /// <summary>
        /// Both combos are rebuilt from the new layer's columns, then the previous choices are
        /// restored by text. A name missing from the new layer leaves no item selected. Only
        /// numeric columns can be totalled, while any column can group.
        /// </summary>
        private void cbxLayer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The texts are saved before clearing so the choices can be restored by name after the
            // rebuild.
            string totalColumn = this.cbxTotalColumn.Text;
            string groupField = this.cbxGroupField.Text;
            this.cbxTotalColumn.Items.Clear();
            this.cbxGroupField.Items.Clear();
            // Both lists start with the same string-table placeholder, so there is always an entry
            // meaning no column.
            this.cbxTotalColumn.Items.Add(StringTable.Get(-1931709870));
            this.cbxGroupField.Items.Add(StringTable.Get(-1931709870));
            Layer selectedItem = this.cbxLayer.SelectedItem as Layer;
            if (selectedItem != null)
            {
                DataTable data = selectedItem.Data as DataTable;
                if (data != null)
                {
                    foreach (DataColumn column in data.Columns)
                    {
                        // Only float, double, int and decimal count as numeric. Other types, such
                        // as long, appear only in the group list.
                        if ((column.DataType == typeof(float)) || (column.DataType == typeof(double)) || (column.DataType == typeof(int)) || (column.DataType == typeof(decimal)))
                        {
                            this.cbxTotalColumn.Items.Add(column.ColumnName);
                        }
                        this.cbxGroupField.Items.Add(column.ColumnName);
                    }
                }
            }
            // When the combo is rebuilt without a layer, both lists hold only the placeholder.
            this.cbxTotalColumn.SelectedItem = totalColumn;
            this.cbxGroupField.SelectedItem = groupField;
        }

        /// <summary>
        /// The custom summary runs in three phases over the whole view: Start resets the running
        /// total, Calculate adds each row, and Finalize publishes it. totalSum is shared state, so
        /// it only holds a valid total between Start and Finalize of the same pass.
        /// </summary>
        private void gridViewData_CustomSummaryCalculate(object sender, CustomSummaryEventArgs e)
        {
            GridView view = sender as GridView;
            // The three checks are independent ifs, but a single call carries only one phase.
            if (e.SummaryProcess == CustomSummaryProcess.Start)
            {
                this.totalSum = 0.0;
            }
            if (e.SummaryProcess == CustomSummaryProcess.Calculate)
            {
                DataRow dataRow = view.GetDataRow(e.RowHandle);
                // The placeholder names no real column, so choosing it adds nothing from the total
                // column.
                if (this.cbxTotalColumn.SelectedItem != null)
                {
                    string colName = this.cbxTotalColumn.SelectedItem.ToString();
                    // Rows that lack the chosen total column, or have a null in it, add nothing,
                    // so an empty or null column yields 0 rather than an error. Example: total
                    // column values 2 and 3 with weights 10 and 5 give 20.
                    if (dataRow.Table.Columns.Contains(colName) && !dataRow.IsNull(colName))
                    {
                        this.totalSum += Convert.ToDouble(dataRow[colName]);
                    }
                }
                // The second weight is added for every row that has a value, whether or not a
                // total column is chosen.
                if (dataRow.Table.Columns.Contains(this.optimizer.Weight2FieldName) && !dataRow.IsNull(this.optimizer.Weight2FieldName))
                {
                    this.totalSum += Convert.ToDouble(dataRow[this.optimizer.Weight2FieldName]);
                }
            }
            if (e.SummaryProcess == CustomSummaryProcess.Finalize)
            {
                e.TotalValue = this.totalSum;
            }
        }

        /// <summary>
        /// RefreshData makes the grid run the custom summary again with the new total column.
        /// </summary>
        private void cbxTotalColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.gridViewData.RefreshData();
        }

        /// <summary>
        /// Editing the description of the newest history entry updates the live route through the
        /// optimizer. Editing an older entry is instead forwarded through RowsChanged, keyed by its
        /// route number, which is its index in the history list.
        /// </summary>
        private void gridViewHistory_RowUpdated(object sender, RowObjectEventArgs e)
        {
            // The grid is bound straight to the history list, so the data source index is the list
            // index and therefore the route number.
            int index = this.gridViewHistory.GetDataSourceRowIndex(e.RowHandle);
            if (index == (this.history.Count - 1))
            {
                this.optimizer.SetRouteDescription(this.history[index].Description);
                this.OnRouteChanged();
                return;
            }
            // Arguments in order: the route number field, the entry's route number, the
            // description field and the new text. Listeners update the matching rows of that older
            // route.
            this.RowsChanged?.Invoke(this.optimizer.RouteNumberFieldName, index, this.optimizer.DescriptionFieldName, this.history[index].Description);
        }

        /// <summary>
        /// Releases the designer-created components before the base control disposes its children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the settings panel and the three result tabs and wires every handler used
        /// above. The stop grid allows drops and forbids editing and user sorting, so the sort on
        /// the order column stays in control. Iterations range from 0 to 32 and start at 1.
        /// Selected-only and zoom-on-selection start checked, and the arc grid allows multi-select.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucRoundRobin));
            this.gcHistory = new DevExpress.XtraGrid.GridControl();
            this.cmsHistory = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiHistoryZoomTo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiHistoryPanTo = new System.Windows.Forms.ToolStripMenuItem();
            this.tssHistory = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiHistoryDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiHistoryDeleteAll = new System.Windows.Forms.ToolStripMenuItem();
            this.gridViewHistory = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colHistoryDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colHistoryRoute = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colHistoryRows = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcData = new DevExpress.XtraGrid.GridControl();
            this.cmsData = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiCopyCoordinates = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCopyData = new System.Windows.Forms.ToolStripMenuItem();
            this.tssData1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiStartRouteHere = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDataZoomTo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDataPanTo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDataDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tssData2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiReverseRoute = new System.Windows.Forms.ToolStripMenuItem();
            this.gridViewData = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.pnlArcs = new System.Windows.Forms.Panel();
            this.gcArcs = new DevExpress.XtraGrid.GridControl();
            this.cmsArcs = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiArcsCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiArcsCopyWithHeaders = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiArcsCopyWithoutHeaders = new System.Windows.Forms.ToolStripMenuItem();
            this.tssArcs = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiArcsZoomTo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiArcsPanTo = new System.Windows.Forms.ToolStripMenuItem();
            this.gridViewArcs = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colArcTo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colArcFrom = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grdcWeight1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grdcWeight2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.pnlArcsHeader = new System.Windows.Forms.Panel();
            this.cbxLabelColumn = new System.Windows.Forms.ComboBox();
            this.lblLabelColumn = new System.Windows.Forms.Label();
            this.btnCalculateWeights = new System.Windows.Forms.Button();
            this.cbxVariableType = new System.Windows.Forms.ComboBox();
            this.nudIterations = new System.Windows.Forms.NumericUpDown();
            this.lblIterations = new System.Windows.Forms.Label();
            this.btnOptimize = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.chkZoomOnArcTableSelection = new System.Windows.Forms.CheckBox();
            this.cbxMethod = new System.Windows.Forms.ComboBox();
            this.chkSelectedOnly = new System.Windows.Forms.CheckBox();
            this.cbxLayer = new System.Windows.Forms.ComboBox();
            this.cbxTotalColumn = new System.Windows.Forms.ComboBox();
            this.cbxGroupField = new System.Windows.Forms.ComboBox();
            this.pnlSettings = new System.Windows.Forms.Panel();
            this.lblGroupField = new System.Windows.Forms.Label();
            this.tlpMethod = new System.Windows.Forms.TableLayoutPanel();
            this.lblTotalColumn = new System.Windows.Forms.Label();
            this.lblLayer = new System.Windows.Forms.Label();
            this.pnlResults = new System.Windows.Forms.Panel();
            this.xtcOptimzeResults = new DevExpress.XtraTab.XtraTabControl();
            this.xtpData = new DevExpress.XtraTab.XtraTabPage();
            this.xtpArcs = new DevExpress.XtraTab.XtraTabPage();
            this.xtpHistory = new DevExpress.XtraTab.XtraTabPage();
            ((System.ComponentModel.ISupportInitialize)(this.gcHistory)).BeginInit();
            this.cmsHistory.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewHistory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcData)).BeginInit();
            this.cmsData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewData)).BeginInit();
            this.pnlArcs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcArcs)).BeginInit();
            this.cmsArcs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewArcs)).BeginInit();
            this.pnlArcsHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudIterations)).BeginInit();
            this.pnlSettings.SuspendLayout();
            this.tlpMethod.SuspendLayout();
            this.pnlResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtcOptimzeResults)).BeginInit();
            this.xtcOptimzeResults.SuspendLayout();
            this.xtpData.SuspendLayout();
            this.xtpArcs.SuspendLayout();
            this.xtpHistory.SuspendLayout();
            this.SuspendLayout();
            // 
            // gcHistory
            // 
            this.gcHistory.ContextMenuStrip = this.cmsHistory;
            this.gcHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcHistory.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(4);
            this.gcHistory.Location = new System.Drawing.Point(0, 0);
            this.gcHistory.MainView = this.gridViewHistory;
            this.gcHistory.Margin = new System.Windows.Forms.Padding(4);
            this.gcHistory.Name = StringTable.Get(-1931722935);
            this.gcHistory.Size = new System.Drawing.Size(495, 422);
            this.gcHistory.TabIndex = 1;
            this.gcHistory.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridViewHistory });
            // 
            // cmsHistory
            // 
            this.cmsHistory.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.cmsHistory.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsmiHistoryZoomTo, this.tsmiHistoryPanTo, this.tssHistory, this.tsmiHistoryDelete, this.tsmiHistoryDeleteAll });
            this.cmsHistory.Name = StringTable.Get(-1931722906);
            this.cmsHistory.Size = new System.Drawing.Size(180, 162);
            // 
            // tsmiHistoryZoomTo
            // 
            this.tsmiHistoryZoomTo.Image = (System.Drawing.Image)resources.GetObject(StringTable.Get(-1931724649));
            this.tsmiHistoryZoomTo.Name = StringTable.Get(-1931724664);
            this.tsmiHistoryZoomTo.Size = new System.Drawing.Size(179, 38);
            this.tsmiHistoryZoomTo.Text = StringTable.Get(-1931724637);
            this.tsmiHistoryZoomTo.Click += new System.EventHandler(this.tsmiHistoryZoomTo_Click);
            // 
            // tsmiHistoryPanTo
            // 
            this.tsmiHistoryPanTo.Image = (System.Drawing.Image)resources.GetObject(StringTable.Get(-1931724587));
            this.tsmiHistoryPanTo.Name = StringTable.Get(-1931724599);
            this.tsmiHistoryPanTo.Size = new System.Drawing.Size(179, 38);
            this.tsmiHistoryPanTo.Text = StringTable.Get(-1931724573);
            this.tsmiHistoryPanTo.Click += new System.EventHandler(this.tsmiHistoryPanTo_Click);
            // 
            // tssHistory
            // 
            this.tssHistory.Name = StringTable.Get(-1931652189);
            this.tssHistory.Size = new System.Drawing.Size(176, 6);
            // 
            // tsmiHistoryDelete
            // 
            this.tsmiHistoryDelete.Image = (System.Drawing.Image)resources.GetObject(StringTable.Get(-1931724780));
            this.tsmiHistoryDelete.Name = StringTable.Get(-1931724786);
            this.tsmiHistoryDelete.Size = new System.Drawing.Size(179, 38);
            this.tsmiHistoryDelete.Text = StringTable.Get(-1931724738);
            this.tsmiHistoryDelete.Click += new System.EventHandler(this.tsmiHistoryDelete_Click);
            // 
            // tsmiHistoryDeleteAll
            // 
            this.tsmiHistoryDeleteAll.Image = (System.Drawing.Image)resources.GetObject(StringTable.Get(-1931724765));
            this.tsmiHistoryDeleteAll.Name = StringTable.Get(-1931724729);
            this.tsmiHistoryDeleteAll.Size = new System.Drawing.Size(179, 38);
            this.tsmiHistoryDeleteAll.Text = StringTable.Get(-1931724687);
            this.tsmiHistoryDeleteAll.Click += new System.EventHandler(this.tsmiHistoryDeleteAll_Click);
            // 
            // gridViewHistory
            // 
            this.gridViewHistory.ColumnPanelRowHeight = 0;
            this.gridViewHistory.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { this.colHistoryDescription, this.colHistoryRoute, this.colHistoryRows });
            this.gridViewHistory.DetailHeight = 224;
            this.gridViewHistory.FixedLineWidth = 1;
            this.gridViewHistory.FooterPanelHeight = 0;
            this.gridViewHistory.GridControl = this.gcHistory;
            this.gridViewHistory.GroupRowHeight = 0;
            this.gridViewHistory.LevelIndent = 0;
            this.gridViewHistory.Name = StringTable.Get(-1931724691);
            this.gridViewHistory.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewHistory.OptionsCustomization.AllowGroup = false;
            this.gridViewHistory.OptionsEditForm.PopupEditFormWidth = 1067;
            this.gridViewHistory.OptionsView.ShowGroupPanel = false;
            this.gridViewHistory.PreviewIndent = 0;
            this.gridViewHistory.RowHeight = 0;
            this.gridViewHistory.ViewCaptionHeight = 0;
            this.gridViewHistory.RowUpdated += new DevExpress.XtraGrid.Views.Base.RowObjectEventHandler(this.gridViewHistory_RowUpdated);
            this.gridViewHistory.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridViewHistory_CustomUnboundColumnData);
            // 
            // colHistoryDescription
            // 
            this.colHistoryDescription.Caption = StringTable.Get(-1931655310);
            this.colHistoryDescription.FieldName = StringTable.Get(-1931655310);
            this.colHistoryDescription.MinWidth = 13;
            this.colHistoryDescription.Name = StringTable.Get(-1931655328);
            this.colHistoryDescription.Visible = true;
            this.colHistoryDescription.VisibleIndex = 0;
            this.colHistoryDescription.Width = 49;
            // 
            // colHistoryRoute
            // 
            this.colHistoryRoute.Caption = StringTable.Get(-1931655604);
            this.colHistoryRoute.FieldName = StringTable.Get(-1931655604);
            this.colHistoryRoute.MinWidth = 13;
            this.colHistoryRoute.Name = StringTable.Get(-1931657060);
            this.colHistoryRoute.OptionsColumn.AllowEdit = false;
            this.colHistoryRoute.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colHistoryRoute.Visible = true;
            this.colHistoryRoute.VisibleIndex = 1;
            this.colHistoryRoute.Width = 49;
            // 
            // colHistoryRows
            // 
            this.colHistoryRows.Caption = StringTable.Get(-1931655592);
            this.colHistoryRows.FieldName = StringTable.Get(-1931655592);
            this.colHistoryRows.MinWidth = 13;
            this.colHistoryRows.Name = StringTable.Get(-1931657074);
            this.colHistoryRows.OptionsColumn.AllowEdit = false;
            this.colHistoryRows.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            this.colHistoryRows.Visible = true;
            this.colHistoryRows.VisibleIndex = 2;
            this.colHistoryRows.Width = 49;
            // 
            // gcData
            // 
            this.gcData.AllowDrop = true;
            this.gcData.ContextMenuStrip = this.cmsData;
            this.gcData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcData.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(4);
            this.gcData.Location = new System.Drawing.Point(0, 0);
            this.gcData.MainView = this.gridViewData;
            this.gcData.Margin = new System.Windows.Forms.Padding(4);
            this.gcData.MinimumSize = new System.Drawing.Size(400, 0);
            this.gcData.Name = StringTable.Get(-1931657040);
            this.gcData.Size = new System.Drawing.Size(495, 325);
            this.gcData.TabIndex = 0;
            this.toolTip.SetToolTip(this.gcData, StringTable.Get(-1931657056));
            this.gcData.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridViewData });
            this.gcData.DragDrop += new System.Windows.Forms.DragEventHandler(this.gcData_DragDrop);
            this.gcData.DragOver += new System.Windows.Forms.DragEventHandler(this.gcData_DragOver);
            // 
            // cmsData
            // 
            this.cmsData.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.cmsData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsmiCopyCoordinates, this.tsmiCopyData, this.tssData1, this.tsmiStartRouteHere, this.tsmiDataZoomTo, this.tsmiDataPanTo, this.tsmiDataDelete, this.tssData2, this.tsmiReverseRoute });
            this.cmsData.Name = StringTable.Get(-1931733378);
            this.cmsData.Size = new System.Drawing.Size(217, 282);
            // 
            // tsmiCopyCoordinates
            // 
            this.tsmiCopyCoordinates.Image = (System.Drawing.Image)resources.GetObject(StringTable.Get(-1931656976));
            this.tsmiCopyCoordinates.Name = StringTable.Get(-1931657211);
            this.tsmiCopyCoordinates.Size = new System.Drawing.Size(216, 38);
            this.tsmiCopyCoordinates.Text = StringTable.Get(-1931657172);
            this.tsmiCopyCoordinates.Click += new System.EventHandler(this.tsmiCopyCoordinates_Click);
            // 
            // tsmiCopyData
            // 
            this.tsmiCopyData.Image = (System.Drawing.Image)resources.GetObject(StringTable.Get(-1931657145));
            this.tsmiCopyData.Name = StringTable.Get(-1931657092);
            this.tsmiCopyData.Size = new System.Drawing.Size(216, 38);
            this.tsmiCopyData.Text = StringTable.Get(-1931733108);
            this.tsmiCopyData.Click += new System.EventHandler(this.tsmiCopyData_Click);
            // 
            // tssData1
            // 
            this.tssData1.Name = StringTable.Get(-1931726626);
            this.tssData1.Size = new System.Drawing.Size(213, 6);
            // 
            // tsmiStartRouteHere
            // 
            this.tsmiStartRouteHere.Image = (System.Drawing.Image)resources.GetObject(StringTable.Get(-1931657109));
            this.tsmiStartRouteHere.Name = StringTable.Get(-1931656793);
            this.tsmiStartRouteHere.Size = new System.Drawing.Size(216, 38);
            this.tsmiStartRouteHere.Text = StringTable.Get(-1931656759);
            this.tsmiStartRouteHere.Click += new System.EventHandler(this.tsmiStartRouteHere_Click);
            // 
            // tsmiDataZoomTo
            // 
            this.tsmiDataZoomTo.Image = (System.Drawing.Image)resources.GetObject(StringTable.Get(-1931656712));
            this.tsmiDataZoomTo.Name = StringTable.Get(-1931656946);
            this.tsmiDataZoomTo.Size = new System.Drawing.Size(216, 38);
            this.tsmiDataZoomTo.Text = StringTable.Get(-1931724637);
            this.tsmiDataZoomTo.Click += new System.EventHandler(this.tsmiDataZoomTo_Click);
            // 
            // tsmiDataPanTo
            // 
            this.tsmiDataPanTo.Image = (System.Drawing.Image)resources.GetObject(StringTable.Get(-1931656918));
            this.tsmiDataPanTo.Name = StringTable.Get(-1931656887);
            this.tsmiDataPanTo.Size = new System.Drawing.Size(216, 38);
            this.tsmiDataPanTo.Text = StringTable.Get(-1931724573);
            this.tsmiDataPanTo.Click += new System.EventHandler(this.tsmiDataPanTo_Click);
            // 
            // tsmiDataDelete
            // 
            this.tsmiDataDelete.Image = (System.Drawing.Image)resources.GetObject(StringTable.Get(-1931656854));
            this.tsmiDataDelete.Name = StringTable.Get(-1931656522);
            this.tsmiDataDelete.Size = new System.Drawing.Size(216, 38);
            this.tsmiDataDelete.Text = StringTable.Get(-1931724738);
            this.tsmiDataDelete.Click += new System.EventHandler(this.tsmiDataDelete_Click);
            // 
            // tssData2
            // 
            this.tssData2.Name = StringTable.Get(-1931724928);
            this.tssData2.Size = new System.Drawing.Size(213, 6);
            // 
            // tsmiReverseRoute
            // 
            this.tsmiReverseRoute.Image = (System.Drawing.Image)resources.GetObject(StringTable.Get(-1931656536));
            this.tsmiReverseRoute.Name = StringTable.Get(-1931656450);
            this.tsmiReverseRoute.Size = new System.Drawing.Size(216, 38);
            this.tsmiReverseRoute.Text = StringTable.Get(-1931712749);
            this.tsmiReverseRoute.Click += new System.EventHandler(this.tsmiReverseRoute_Click);
            // 
            // gridViewData
            // 
            this.gridViewData.ColumnPanelRowHeight = 0;
            this.gridViewData.DetailHeight = 224;
            this.gridViewData.FixedLineWidth = 1;
            this.gridViewData.FooterPanelHeight = 0;
            this.gridViewData.GridControl = this.gcData;
            this.gridViewData.GroupRowHeight = 0;
            this.gridViewData.LevelIndent = 0;
            this.gridViewData.Name = StringTable.Get(-1931656678);
            this.gridViewData.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewData.OptionsBehavior.Editable = false;
            this.gridViewData.OptionsCustomization.AllowGroup = false;
            this.gridViewData.OptionsCustomization.AllowSort = false;
            this.gridViewData.OptionsEditForm.PopupEditFormWidth = 1067;
            this.gridViewData.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewData.OptionsView.ColumnAutoWidth = false;
            this.gridViewData.OptionsView.ShowFooter = true;
            this.gridViewData.OptionsView.ShowGroupPanel = false;
            this.gridViewData.PreviewIndent = 0;
            this.gridViewData.RowHeight = 0;
            this.gridViewData.ViewCaptionHeight = 0;
            this.gridViewData.CustomSummaryCalculate += new DevExpress.Data.CustomSummaryEventHandler(this.gridViewData_CustomSummaryCalculate);
            this.gridViewData.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewData_FocusedRowChanged);
            this.gridViewData.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewData_MouseDown);
            this.gridViewData.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridViewData_MouseMove);
            // 
            // pnlArcs
            // 
            this.pnlArcs.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pnlArcs.Controls.Add(this.gcArcs);
            this.pnlArcs.Location = new System.Drawing.Point(4, 44);
            this.pnlArcs.Margin = new System.Windows.Forms.Padding(4);
            this.pnlArcs.Name = StringTable.Get(-1931732564);
            this.pnlArcs.Size = new System.Drawing.Size(453, 180);
            this.pnlArcs.TabIndex = 51;
            // 
            // gcArcs
            // 
            this.gcArcs.ContextMenuStrip = this.cmsArcs;
            this.gcArcs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcArcs.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(4);
            this.gcArcs.Location = new System.Drawing.Point(0, 0);
            this.gcArcs.MainView = this.gridViewArcs;
            this.gcArcs.Margin = new System.Windows.Forms.Padding(4);
            this.gcArcs.Name = StringTable.Get(-1931732520);
            this.gcArcs.Size = new System.Drawing.Size(453, 180);
            this.gcArcs.TabIndex = 28;
            this.gcArcs.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridViewArcs });
            // 
            // cmsArcs
            // 
            this.cmsArcs.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.cmsArcs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsmiArcsCopy, this.tssArcs, this.tsmiArcsZoomTo, this.tsmiArcsPanTo });
            this.cmsArcs.Name = StringTable.Get(-1931733378);
            this.cmsArcs.Size = new System.Drawing.Size(217, 124);
            // 
            // tsmiArcsCopy
            // 
            this.tsmiArcsCopy.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsmiArcsCopyWithHeaders, this.tsmiArcsCopyWithoutHeaders });
            this.tsmiArcsCopy.Image = (System.Drawing.Image)resources.GetObject(StringTable.Get(-1931733395));
            this.tsmiArcsCopy.Name = StringTable.Get(-1931729583);
            this.tsmiArcsCopy.Size = new System.Drawing.Size(216, 38);
            this.tsmiArcsCopy.Text = StringTable.Get(-1931733108);
            // 
            // tsmiArcsCopyWithHeaders
            // 
            this.tsmiArcsCopyWithHeaders.Name = StringTable.Get(-1931725046);
            this.tsmiArcsCopyWithHeaders.Size = new System.Drawing.Size(204, 26);
            this.tsmiArcsCopyWithHeaders.Text = StringTable.Get(-1931725015);
            this.tsmiArcsCopyWithHeaders.Click += new System.EventHandler(this.tsmiArcsCopyWithHeaders_Click);
            // 
            // tsmiArcsCopyWithoutHeaders
            // 
            this.tsmiArcsCopyWithoutHeaders.Name = StringTable.Get(-1931724988);
            this.tsmiArcsCopyWithoutHeaders.Size = new System.Drawing.Size(204, 26);
            this.tsmiArcsCopyWithoutHeaders.Text = StringTable.Get(-1931724946);
            this.tsmiArcsCopyWithoutHeaders.Click += new System.EventHandler(this.tsmiArcsCopyWithoutHeaders_Click);
            // 
            // tssArcs
            // 
            this.tssArcs.Name = StringTable.Get(-1931733084);
            this.tssArcs.Size = new System.Drawing.Size(213, 6);
            // 
            // tsmiArcsZoomTo
            // 
            this.tsmiArcsZoomTo.Image = (System.Drawing.Image)resources.GetObject(StringTable.Get(-1931729553));
            this.tsmiArcsZoomTo.Name = StringTable.Get(-1931729266);
            this.tsmiArcsZoomTo.Size = new System.Drawing.Size(216, 38);
            this.tsmiArcsZoomTo.Text = StringTable.Get(-1931724637);
            this.tsmiArcsZoomTo.Click += new System.EventHandler(this.tsmiArcsZoomTo_Click);
            // 
            // tsmiArcsPanTo
            // 
            this.tsmiArcsPanTo.Image = (System.Drawing.Image)resources.GetObject(StringTable.Get(-1931733030));
            this.tsmiArcsPanTo.Name = StringTable.Get(-1931732995);
            this.tsmiArcsPanTo.Size = new System.Drawing.Size(216, 38);
            this.tsmiArcsPanTo.Text = StringTable.Get(-1931724573);
            this.tsmiArcsPanTo.Click += new System.EventHandler(this.tsmiArcsPanTo_Click);
            // 
            // gridViewArcs
            // 
            this.gridViewArcs.ColumnPanelRowHeight = 0;
            this.gridViewArcs.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { this.colArcTo, this.colArcFrom, this.grdcWeight1, this.grdcWeight2 });
            this.gridViewArcs.DetailHeight = 224;
            this.gridViewArcs.FixedLineWidth = 1;
            this.gridViewArcs.FooterPanelHeight = 0;
            this.gridViewArcs.GridControl = this.gcArcs;
            this.gridViewArcs.GroupRowHeight = 0;
            this.gridViewArcs.LevelIndent = 0;
            this.gridViewArcs.Name = StringTable.Get(-1931732490);
            this.gridViewArcs.OptionsBehavior.Editable = false;
            this.gridViewArcs.OptionsEditForm.PopupEditFormWidth = 1067;
            this.gridViewArcs.OptionsSelection.MultiSelect = true;
            this.gridViewArcs.OptionsView.ShowAutoFilterRow = true;
            this.gridViewArcs.OptionsView.ShowFooter = true;
            this.gridViewArcs.PreviewIndent = 0;
            this.gridViewArcs.RowHeight = 0;
            this.gridViewArcs.ViewCaptionHeight = 0;
            this.gridViewArcs.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewArcs_FocusedRowChanged);
            this.gridViewArcs.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridViewArcs_CustomUnboundColumnData);
            this.gridViewArcs.DataSourceChanged += new System.EventHandler(this.gridViewArcs_DataSourceChanged);
            // 
            // colArcTo
            // 
            this.colArcTo.Caption = StringTable.Get(-1931724071);
            this.colArcTo.FieldName = StringTable.Get(-1931729706);
            this.colArcTo.MinWidth = 13;
            this.colArcTo.Name = StringTable.Get(-1931729323);
            this.colArcTo.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colArcTo.Visible = true;
            this.colArcTo.VisibleIndex = 1;
            this.colArcTo.Width = 49;
            // 
            // colArcFrom
            // 
            this.colArcFrom.Caption = StringTable.Get(-1931724078);
            this.colArcFrom.FieldName = StringTable.Get(-1931729754);
            this.colArcFrom.MinWidth = 13;
            this.colArcFrom.Name = StringTable.Get(-1931729339);
            this.colArcFrom.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colArcFrom.Visible = true;
            this.colArcFrom.VisibleIndex = 0;
            this.colArcFrom.Width = 49;
            // 
            // grdcWeight1
            // 
            this.grdcWeight1.Caption = StringTable.Get(-1931706797);
            this.grdcWeight1.DisplayFormat.FormatString = StringTable.Get(-1931732504);
            this.grdcWeight1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.grdcWeight1.FieldName = StringTable.Get(-1931713668);
            this.grdcWeight1.MinWidth = 13;
            this.grdcWeight1.Name = StringTable.Get(-1931723468);
            this.grdcWeight1.Visible = true;
            this.grdcWeight1.VisibleIndex = 2;
            this.grdcWeight1.Width = 49;
            // 
            // grdcWeight2
            // 
            this.grdcWeight2.Caption = StringTable.Get(-1931706378);
            this.grdcWeight2.DisplayFormat.FormatString = StringTable.Get(-1931732504);
            this.grdcWeight2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.grdcWeight2.FieldName = StringTable.Get(-1931713695);
            this.grdcWeight2.MinWidth = 13;
            this.grdcWeight2.Name = StringTable.Get(-1931723425);
            this.grdcWeight2.Visible = true;
            this.grdcWeight2.VisibleIndex = 3;
            this.grdcWeight2.Width = 49;
            // 
            // pnlArcsHeader
            // 
            this.pnlArcsHeader.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pnlArcsHeader.Controls.Add(this.cbxLabelColumn);
            this.pnlArcsHeader.Controls.Add(this.lblLabelColumn);
            this.pnlArcsHeader.Location = new System.Drawing.Point(3, 4);
            this.pnlArcsHeader.Margin = new System.Windows.Forms.Padding(4);
            this.pnlArcsHeader.Name = StringTable.Get(-1931656650);
            this.pnlArcsHeader.Size = new System.Drawing.Size(455, 39);
            this.pnlArcsHeader.TabIndex = 50;
            // 
            // cbxLabelColumn
            // 
            this.cbxLabelColumn.DisplayMember = StringTable.Get(-1931713802);
            this.cbxLabelColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLabelColumn.FormattingEnabled = true;
            this.cbxLabelColumn.Location = new System.Drawing.Point(101, 7);
            this.cbxLabelColumn.Margin = new System.Windows.Forms.Padding(4);
            this.cbxLabelColumn.Name = StringTable.Get(-1931729171);
            this.cbxLabelColumn.Size = new System.Drawing.Size(189, 24);
            this.cbxLabelColumn.TabIndex = 49;
            this.cbxLabelColumn.SelectedIndexChanged += new System.EventHandler(this.cbxLabelColumn_SelectedIndexChanged);
            // 
            // lblLabelColumn
            // 
            this.lblLabelColumn.AutoSize = true;
            this.lblLabelColumn.Location = new System.Drawing.Point(8, 11);
            this.lblLabelColumn.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLabelColumn.Name = StringTable.Get(-1931706902);
            this.lblLabelColumn.Size = new System.Drawing.Size(74, 16);
            this.lblLabelColumn.TabIndex = 48;
            this.lblLabelColumn.Text = StringTable.Get(-1931729378);
            // 
            // btnCalculateWeights
            // 
            this.btnCalculateWeights.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnCalculateWeights.Location = new System.Drawing.Point(437, 140);
            this.btnCalculateWeights.Margin = new System.Windows.Forms.Padding(4);
            this.btnCalculateWeights.Name = StringTable.Get(-1931656670);
            this.btnCalculateWeights.Size = new System.Drawing.Size(115, 26);
            this.btnCalculateWeights.TabIndex = 11;
            this.btnCalculateWeights.Text = StringTable.Get(-1931656624);
            this.toolTip.SetToolTip(this.btnCalculateWeights, StringTable.Get(-1931656627));
            this.btnCalculateWeights.UseVisualStyleBackColor = true;
            this.btnCalculateWeights.Click += new System.EventHandler(this.btnCalculateWeights_Click);
            // 
            // cbxVariableType
            // 
            this.cbxVariableType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbxVariableType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxVariableType.FormattingEnabled = true;
            this.cbxVariableType.Items.AddRange(new object[] { StringTable.Get(-1931706797), StringTable.Get(-1931706378) });
            this.cbxVariableType.Location = new System.Drawing.Point(275, 4);
            this.cbxVariableType.Margin = new System.Windows.Forms.Padding(4);
            this.cbxVariableType.Name = StringTable.Get(-1931656600);
            this.cbxVariableType.Size = new System.Drawing.Size(264, 24);
            this.cbxVariableType.TabIndex = 1;
            this.toolTip.SetToolTip(this.cbxVariableType, StringTable.Get(-1931656315));
            // 
            // nudIterations
            // 
            this.nudIterations.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.nudIterations.Location = new System.Drawing.Point(501, 81);
            this.nudIterations.Margin = new System.Windows.Forms.Padding(4);
            this.nudIterations.Maximum = new decimal(new int[] { 32, 0, 0, 0 });
            this.nudIterations.Name = StringTable.Get(-1931725465);
            this.nudIterations.Size = new System.Drawing.Size(55, 22);
            this.nudIterations.TabIndex = 5;
            this.toolTip.SetToolTip(this.nudIterations, StringTable.Get(-1931656279));
            this.nudIterations.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblIterations
            // 
            this.lblIterations.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblIterations.AutoSize = true;
            this.lblIterations.Location = new System.Drawing.Point(423, 84);
            this.lblIterations.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblIterations.Name = StringTable.Get(-1931725464);
            this.lblIterations.Size = new System.Drawing.Size(77, 16);
            this.lblIterations.TabIndex = 4;
            this.lblIterations.Text = StringTable.Get(-1931641997);
            // 
            // btnOptimize
            // 
            this.btnOptimize.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnOptimize.Location = new System.Drawing.Point(421, 111);
            this.btnOptimize.Margin = new System.Windows.Forms.Padding(4);
            this.btnOptimize.Name = StringTable.Get(-1931725131);
            this.btnOptimize.Size = new System.Drawing.Size(131, 26);
            this.btnOptimize.TabIndex = 8;
            this.btnOptimize.Text = StringTable.Get(-1931656215);
            this.toolTip.SetToolTip(this.btnOptimize, StringTable.Get(-1931726517));
            this.btnOptimize.UseVisualStyleBackColor = true;
            this.btnOptimize.Click += new System.EventHandler(this.btnOptimize_Click);
            // 
            // chkZoomOnArcTableSelection
            // 
            this.chkZoomOnArcTableSelection.AutoSize = true;
            this.chkZoomOnArcTableSelection.Checked = true;
            this.chkZoomOnArcTableSelection.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkZoomOnArcTableSelection.Location = new System.Drawing.Point(9, 82);
            this.chkZoomOnArcTableSelection.Margin = new System.Windows.Forms.Padding(4);
            this.chkZoomOnArcTableSelection.Name = StringTable.Get(-1931656447);
            this.chkZoomOnArcTableSelection.Size = new System.Drawing.Size(81, 20);
            this.chkZoomOnArcTableSelection.TabIndex = 2;
            this.chkZoomOnArcTableSelection.Text = StringTable.Get(-1931656388);
            this.toolTip.SetToolTip(this.chkZoomOnArcTableSelection, StringTable.Get(-1931656404));
            this.chkZoomOnArcTableSelection.UseVisualStyleBackColor = true;
            this.chkZoomOnArcTableSelection.CheckedChanged += new System.EventHandler(this.chkZoomOnArcTableSelection_CheckedChanged);
            // 
            // cbxMethod
            // 
            this.cbxMethod.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbxMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxMethod.FormattingEnabled = true;
            this.cbxMethod.Items.AddRange(new object[] { StringTable.Get(-1931656351), StringTable.Get(-1931653987) });
            this.cbxMethod.Location = new System.Drawing.Point(4, 4);
            this.cbxMethod.Margin = new System.Windows.Forms.Padding(4);
            this.cbxMethod.Name = StringTable.Get(-1931653967);
            this.cbxMethod.Size = new System.Drawing.Size(263, 24);
            this.cbxMethod.TabIndex = 0;
            this.toolTip.SetToolTip(this.cbxMethod, StringTable.Get(-1931653972));
            // 
            // chkSelectedOnly
            // 
            this.chkSelectedOnly.AutoSize = true;
            this.chkSelectedOnly.Checked = true;
            this.chkSelectedOnly.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSelectedOnly.Location = new System.Drawing.Point(96, 82);
            this.chkSelectedOnly.Margin = new System.Windows.Forms.Padding(4);
            this.chkSelectedOnly.Name = StringTable.Get(-1931726203);
            this.chkSelectedOnly.Size = new System.Drawing.Size(111, 20);
            this.chkSelectedOnly.TabIndex = 3;
            this.chkSelectedOnly.Text = StringTable.Get(-1931726145);
            this.toolTip.SetToolTip(this.chkSelectedOnly, StringTable.Get(-1931726165));
            this.chkSelectedOnly.UseVisualStyleBackColor = true;
            // 
            // cbxLayer
            // 
            this.cbxLayer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cbxLayer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLayer.FormattingEnabled = true;
            this.cbxLayer.Location = new System.Drawing.Point(56, 12);
            this.cbxLayer.Margin = new System.Windows.Forms.Padding(4);
            this.cbxLayer.Name = StringTable.Get(-1931706739);
            this.cbxLayer.Size = new System.Drawing.Size(493, 24);
            this.cbxLayer.TabIndex = 1;
            this.toolTip.SetToolTip(this.cbxLayer, StringTable.Get(-1931726112));
            this.cbxLayer.DropDown += new System.EventHandler(this.cbxLayer_DropDown);
            this.cbxLayer.SelectedIndexChanged += new System.EventHandler(this.cbxLayer_SelectedIndexChanged);
            // 
            // cbxTotalColumn
            // 
            this.cbxTotalColumn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cbxTotalColumn.FormattingEnabled = true;
            this.cbxTotalColumn.Location = new System.Drawing.Point(63, 110);
            this.cbxTotalColumn.Margin = new System.Windows.Forms.Padding(4);
            this.cbxTotalColumn.Name = StringTable.Get(-1931734819);
            this.cbxTotalColumn.Size = new System.Drawing.Size(349, 24);
            this.cbxTotalColumn.TabIndex = 7;
            this.toolTip.SetToolTip(this.cbxTotalColumn, StringTable.Get(-1931654060));
            this.cbxTotalColumn.SelectedIndexChanged += new System.EventHandler(this.cbxTotalColumn_SelectedIndexChanged);
            // 
            // cbxGroupField
            // 
            this.cbxGroupField.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cbxGroupField.FormattingEnabled = true;
            this.cbxGroupField.Location = new System.Drawing.Point(63, 140);
            this.cbxGroupField.Margin = new System.Windows.Forms.Padding(4);
            this.cbxGroupField.Name = StringTable.Get(-1931653732);
            this.cbxGroupField.Size = new System.Drawing.Size(349, 24);
            this.cbxGroupField.TabIndex = 10;
            this.toolTip.SetToolTip(this.cbxGroupField, StringTable.Get(-1931653752));
            // 
            // pnlSettings
            // 
            this.pnlSettings.Controls.Add(this.lblGroupField);
            this.pnlSettings.Controls.Add(this.cbxGroupField);
            this.pnlSettings.Controls.Add(this.tlpMethod);
            this.pnlSettings.Controls.Add(this.cbxTotalColumn);
            this.pnlSettings.Controls.Add(this.lblTotalColumn);
            this.pnlSettings.Controls.Add(this.lblLayer);
            this.pnlSettings.Controls.Add(this.cbxLayer);
            this.pnlSettings.Controls.Add(this.chkSelectedOnly);
            this.pnlSettings.Controls.Add(this.chkZoomOnArcTableSelection);
            this.pnlSettings.Controls.Add(this.btnCalculateWeights);
            this.pnlSettings.Controls.Add(this.nudIterations);
            this.pnlSettings.Controls.Add(this.lblIterations);
            this.pnlSettings.Controls.Add(this.btnOptimize);
            this.pnlSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSettings.Location = new System.Drawing.Point(0, 0);
            this.pnlSettings.Margin = new System.Windows.Forms.Padding(4);
            this.pnlSettings.Name = StringTable.Get(-1931726255);
            this.pnlSettings.Size = new System.Drawing.Size(561, 269);
            this.pnlSettings.TabIndex = 0;
            // 
            // lblGroupField
            // 
            this.lblGroupField.AutoSize = true;
            this.lblGroupField.Location = new System.Drawing.Point(7, 144);
            this.lblGroupField.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblGroupField.Name = StringTable.Get(-1931717347);
            this.lblGroupField.Size = new System.Drawing.Size(47, 16);
            this.lblGroupField.TabIndex = 9;
            this.lblGroupField.Text = StringTable.Get(-1931653693);
            // 
            // tlpMethod
            // 
            this.tlpMethod.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tlpMethod.ColumnCount = 2;
            this.tlpMethod.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpMethod.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpMethod.Controls.Add(this.cbxVariableType, 1, 0);
            this.tlpMethod.Controls.Add(this.cbxMethod, 0, 0);
            this.tlpMethod.Location = new System.Drawing.Point(9, 42);
            this.tlpMethod.Margin = new System.Windows.Forms.Padding(4);
            this.tlpMethod.Name = StringTable.Get(-1931726258);
            this.tlpMethod.RowCount = 1;
            this.tlpMethod.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMethod.Size = new System.Drawing.Size(543, 32);
            this.tlpMethod.TabIndex = 62;
            // 
            // lblTotalColumn
            // 
            this.lblTotalColumn.AutoSize = true;
            this.lblTotalColumn.Location = new System.Drawing.Point(5, 116);
            this.lblTotalColumn.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTotalColumn.Name = StringTable.Get(-1931713928);
            this.lblTotalColumn.Size = new System.Drawing.Size(46, 16);
            this.lblTotalColumn.TabIndex = 6;
            this.lblTotalColumn.Text = StringTable.Get(-1931651082);
            // 
            // lblLayer
            // 
            this.lblLayer.AutoSize = true;
            this.lblLayer.Location = new System.Drawing.Point(5, 16);
            this.lblLayer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLayer.Name = StringTable.Get(-1931707367);
            this.lblLayer.Size = new System.Drawing.Size(44, 16);
            this.lblLayer.TabIndex = 0;
            this.lblLayer.Text = StringTable.Get(-1931725998);
            // 
            // pnlResults
            // 
            this.pnlResults.Controls.Add(this.xtcOptimzeResults);
            this.pnlResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlResults.Location = new System.Drawing.Point(0, 269);
            this.pnlResults.Margin = new System.Windows.Forms.Padding(4);
            this.pnlResults.Name = StringTable.Get(-1931726009);
            this.pnlResults.Size = new System.Drawing.Size(561, 327);
            this.pnlResults.TabIndex = 57;
            // 
            // xtcOptimzeResults
            // 
            this.xtcOptimzeResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtcOptimzeResults.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Top;
            this.xtcOptimzeResults.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.xtcOptimzeResults.Location = new System.Drawing.Point(0, 0);
            this.xtcOptimzeResults.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.xtcOptimzeResults.Name = StringTable.Get(-1931653644);
            this.xtcOptimzeResults.SelectedTabPage = this.xtpData;
            this.xtcOptimzeResults.Size = new System.Drawing.Size(561, 327);
            this.xtcOptimzeResults.TabIndex = 0;
            this.xtcOptimzeResults.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { this.xtpData, this.xtpArcs, this.xtpHistory });
            // 
            // xtpData
            // 
            this.xtpData.Controls.Add(this.gcData);
            this.xtpData.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.xtpData.Name = StringTable.Get(-1931653662);
            this.xtpData.Size = new System.Drawing.Size(495, 325);
            this.xtpData.Text = StringTable.Get(-1931655604);
            // 
            // xtpArcs
            // 
            this.xtpArcs.Controls.Add(this.pnlArcsHeader);
            this.xtpArcs.Controls.Add(this.pnlArcs);
            this.xtpArcs.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.xtpArcs.Name = StringTable.Get(-1931653870);
            this.xtpArcs.Size = new System.Drawing.Size(495, 325);
            this.xtpArcs.Text = StringTable.Get(-1931653888);
            // 
            // xtpHistory
            // 
            this.xtpHistory.Controls.Add(this.gcHistory);
            this.xtpHistory.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.xtpHistory.Name = StringTable.Get(-1931653838);
            this.xtpHistory.Size = new System.Drawing.Size(495, 422);
            this.xtpHistory.Text = StringTable.Get(-1931723197);
            // 
            // ucRoundRobin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlResults);
            this.Controls.Add(this.pnlSettings);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = StringTable.Get(-1931653856);
            this.Size = new System.Drawing.Size(561, 596);
            ((System.ComponentModel.ISupportInitialize)(this.gcHistory)).EndInit();
            this.cmsHistory.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridViewHistory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcData)).EndInit();
            this.cmsData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridViewData)).EndInit();
            this.pnlArcs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcArcs)).EndInit();
            this.cmsArcs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridViewArcs)).EndInit();
            this.pnlArcsHeader.ResumeLayout(false);
            this.pnlArcsHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudIterations)).EndInit();
            this.pnlSettings.ResumeLayout(false);
            this.pnlSettings.PerformLayout();
            this.tlpMethod.ResumeLayout(false);
            this.pnlResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtcOptimzeResults)).EndInit();
            this.xtcOptimzeResults.ResumeLayout(false);
            this.xtpData.ResumeLayout(false);
            this.xtpArcs.ResumeLayout(false);
            this.xtpHistory.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Runs on a worker task. The results are marshalled back to the UI thread through Invoke,
        /// because grid updates have to happen there.
        /// </summary>
        private void CalculateCrowsFlight()
        {
            // The job object is created on the worker, and its stopwatch times only the
            // straight-line calculation.
            CrowsFlightJob job = new CrowsFlightJob();
            job.owner = this;
            job.stopwatch = Stopwatch.StartNew();
            // This status write happens on the worker thread and only sets plain fields, which the
            // host reads later.
            this.SetStatus(StringTable.Get(-1931655511), 1);
            try
            {
                // The calculation runs on the worker. Only the display of results is marshalled
                // back.
                this.optimizer.CalcCrowsFlightWeights();
                this.Invoke(new Action(job.ShowResults));
            }
            catch (Exception ex)
            {
                // The lambda captures the exception, so the message box shows it on the UI thread,
                // and there the busy flag is cleared.
                this.Invoke(new Action(() =>
                {
                    MessageBox.Show(StringTable.Get(-1931717622) + ex.Message);
                    this.SetCalculating(false);
                }));
            }
        }

        private sealed partial class RouteWeightJob
        {
            /// <summary>
            /// Inputs and state of one weight run. They are filled on the UI thread before the task
            /// starts.
            /// </summary>
            public ucRoundRobin owner;
            /// <summary>
            /// Reset to false before the task starts.
            /// </summary>
            public bool finished;
            public System.Windows.Forms.Timer progressTimer;
            public Stopwatch stopwatch;
            /// <summary>
            /// Null until the worker has a status to report for this run.
            /// </summary>
            public string statusText;
            /// <summary>
            /// True when the first variable is chosen in the variable combo.
            /// </summary>
            public bool weightByNode;
        }

        private sealed partial class RouteCalcJob
        {
            /// <summary>
            /// Inputs and state of one network route run. They are filled on the UI thread before
            /// the task starts.
            /// </summary>
            public ucRoundRobin owner;
            public Stopwatch stopwatch;
            public bool finished;
            public System.Windows.Forms.Timer progressTimer;
            /// <summary>
            /// Cleared before each run, so an error from a previous run is not reported again.
            /// </summary>
            public Exception error;
            /// <summary>
            /// True when the second variable is chosen in the variable combo.
            /// </summary>
            public bool useSelectedMethod;
            /// <summary>
            /// Taken from the iterations box, so it lies between 0 and 32.
            /// </summary>
            public int iterations;
        }

        private sealed partial class CrowsFlightJob
        {
            /// <summary>
            /// Started on the worker before the straight-line calculation.
            /// </summary>
            public Stopwatch stopwatch;
            public ucRoundRobin owner;
        }

        /// <summary>
        /// Used by the history events. The table is the one stored in the history entry.
        /// </summary>
        public delegate void DataTableDelegate(DataTable dt);

        /// <summary>
        /// Lets a listener sort the route table by the given order column to get the visiting
        /// order.
        /// </summary>
        public delegate void OptimizeDelegate(DataTable dt, string orderFieldName);

        /// <summary>
        /// Identifies the rows to change with fieldWhere and whereVal, then sets fieldChange to
        /// changeVal.
        /// </summary>
        public delegate void RowsChangedDelegate(string fieldWhere, object whereVal, string fieldChange, object changeVal);

        /// <summary>
        /// The row may be null, which means the shown arc should be cleared.
        /// </summary>
        public delegate void ShowArcDelegate(DataRow dr);

        /// <summary>
        /// Coordinates are in the layer's coordinate system, as read from the route table or from
        /// the link geometry.
        /// </summary>
        public delegate void XYDelegate(double x, double y);

        /// <summary>
        /// Bounds of the focused arc's two-point line.
        /// </summary>
        public delegate void ZoomBoundsDelegate(BoundingBox bounds);
    }
}
