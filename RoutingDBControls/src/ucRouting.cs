/*
 * Provides a WinForms panel for building a route from an ordered list of points and for starting
 * bulk routing jobs. Points come from map clicks, grid edits or pasted CSV text. Each point is
 * snapped to a network node and routed from the point before it on a background task, and the
 * results are copied into a parallel DataTable that is published through DisplayData. Bulk and
 * weight jobs are handed to a lazily created BackgroundRouter and report back through completion
 * events. While any job runs the whole control is disabled, and status and progress are stored for
 * the ProgressDialog getters to read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

using BrireLix.Spatial;
using BrireLix.Spatial.RoutingDB;
using RoutingDBControls.Routing;
using BrireLix.Spatial.VU;

using System.IO;
using BrireLix.Routing.Network;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using RoutingDBControls;

namespace RoutingDBControls
{
    public class ucRouting : UserControl, IRoutingControl
    {
        #region Non UI Objects, Members & Variables
        /// <summary>
        /// Network used for node lookup, routing and the names and units of the two weight
        /// variables; most members assume it has been set.
        /// </summary>
        Router router;
        /// <summary>
        /// Bound to the grid; list order defines the route, since each point is routed from the one
        /// before it.
        /// </summary>
        BindingList<RoutePoint> routePoints = new BindingList<RoutePoint>();
        /// <summary>
        /// Parallel table published to DisplayData: columns Index, Geometry, first variable and
        /// second variable come first, followed by any pasted columns.
        /// </summary>
        DataTable routeTable;
        /// <summary>
        /// Status text and progress are only stored here and are exposed through GetStatusText and
        /// GetProgress.
        /// </summary>
        string statusText = string.Empty;
        int progress;
        SpatialVUScene scene;
        /// <summary>
        /// Reported through GetCancelVisibility; set true while controls are disabled for a job.
        /// </summary>
        bool cancelVisible;
        /// <summary>
        /// The control disabled by the last DisableControls call, which EnableControls re-enables.
        /// </summary>
        Control disabledControl;
        /// <summary>
        /// Created on first bulk or weight job by EnsureBackgroundRouter and reused after that.
        /// </summary>
        BackgroundRouter backgroundRouter;
        #endregion

        #region UI Objects
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem copyToClipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem withColumnHeadersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem withoutColumnHeadersToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripComboBox cbCentreFlag;
        private System.Windows.Forms.ToolStripComboBox cbRouteMode;
        private System.Windows.Forms.CheckBox cbPreserveRows;
        private System.Windows.Forms.ToolStripMenuItem pasteCoOrdinatesOnMapToolStripMenuItem;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnDirections;
        private DevExpress.XtraGrid.GridControl gridRoute;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView3;
        private DevExpress.XtraGrid.Columns.GridColumn ncIndex;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn ncDistance;
        private DevExpress.XtraGrid.Columns.GridColumn ncTime;
        private System.Windows.Forms.Button btnClearRoute;
        private System.Windows.Forms.ToolStripMenuItem directionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn19;
        private System.Windows.Forms.TextBox filterColumnName;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label3;
        #endregion

        #region Initialization and Member Properties
        public ucRouting()
        {
            InitializeComponent();

            // RoutePoint objects bound to the grid are changed on a Task thread by CalculateRoute,
            // so the grid's cross-thread check is switched off.
            DevExpress.Data.CurrencyDataController.DisableThreadingProblemsDetection = true;
            // Index 0 selects the first variable and Dijkstra; RouteAction and CurrentRouteMode
            // map these indexes directly.
            cbCentreFlag.SelectedIndex = 0;
            cbRouteMode.SelectedIndex = 0;

            gridRoute.DataSource = routePoints;
        }

        public string Heading
        {
            get { return "Routing"; }
        }

        /// <summary>
        /// Setting the router relabels the weight choices and grid captions, then rebuilds
        /// routeTable for its variables.
        /// </summary>
        public Router Router
        {
            get
            {
                return router;
            }
            set
            {
                router = value;
                DisplayRouterSettings();
            }
        }

        /// <summary>
        /// Label is the variable name with units in brackets when units are non-blank, e.g. name
        /// "Length" and units "km" give "Length (km)". It overwrites the two existing combo items
        /// in place, so cbCentreFlag must already hold two items.
        /// </summary>
        public void DisplayRouterSettings()
        {
            if (router == null) return;
            string sc = Router.FirstVariableName;
            if (!string.IsNullOrWhiteSpace(Router.FirstVariableUnits)) sc += " (" + Router.FirstVariableUnits + ")";
            cbCentreFlag.Items[0] = sc;

            string ecForTimeOnly = Router.SecondVariableName;
            if (!string.IsNullOrWhiteSpace(Router.SecondVariableUnits)) ecForTimeOnly += " (" + Router.SecondVariableUnits + ")";
            cbCentreFlag.Items[1] = ecForTimeOnly;

            ncDistance.Caption = sc;
            ncTime.Caption = ecForTimeOnly;

            CreateRouterTable();
        }

        /// <summary>
        /// Builds a fresh, empty routeTable, replacing the old one and its rows. Extra columns are
        /// appended in order, and a name that clashes gets the first free numeric suffix: pasting a
        /// column "Index" adds "Index1", or "Index2" if "Index1" is taken.
        /// </summary>
        public void CreateRouterTable(DataTable extra = null)
        {
            if (router == null) return;

            string v1 = Router.FirstVariableName;
            if (!string.IsNullOrWhiteSpace(Router.FirstVariableUnits)) v1 += " (" + Router.FirstVariableUnits + ")";

            string v2 = Router.SecondVariableName;
            if (!string.IsNullOrWhiteSpace(Router.SecondVariableUnits)) v2 += " (" + Router.SecondVariableUnits + ")";

            routeTable = new DataTable();
            routeTable.Columns.Add("Index", typeof(int));
            routeTable.Columns.Add("Geometry", typeof(Geometry));
            routeTable.Columns.Add(v1, typeof(double));
            routeTable.Columns.Add(v2, typeof(double));
            if (extra != null)
            {
                foreach (DataColumn dc in extra.Columns)
                {
                    if (routeTable.Columns.Contains(dc.ColumnName))
                    {
                        int i = 1;
                        for (; routeTable.Columns.Contains(dc.ColumnName + i.ToString()); i++) { }
                        routeTable.Columns.Add(dc.ColumnName + i.ToString(), dc.DataType);
                    }
                    else
                        routeTable.Columns.Add(dc.ColumnName, dc.DataType);
                }
            }
        }

        public bool AutoDrawRoute
        {
            get
            {
                return cbPreserveRows.Checked;
            }
            set
            {
                cbPreserveRows.Checked = value;
            }
        }
        #endregion

        #region UI Events 

        public event RouteDataDelegate DisplayData;

        /// <summary>
        /// With preserveRows the existing rows are rewritten by position, which needs exactly one
        /// row per point and keeps any pasted columns. Otherwise the table is rebuilt with only the
        /// four route columns. Either way each point's Index is renumbered from 1.
        /// </summary>
        private void UpdateRouteTable(bool preserveRows)
        {
            // Callers pass routeTable.Rows.Count == routePoints.Count, so adding or removing a
            // point always takes the rebuild path.
            if (preserveRows)
            {
                int index = 1;
                foreach (RoutePoint rp in routePoints)
                {
                    rp.Index = index;
                    routeTable.Rows[index - 1][0] = index;
                    routeTable.Rows[index - 1][1] = rp.Geometry;
                    routeTable.Rows[index - 1][2] = rp.Distance;
                    routeTable.Rows[index - 1][3] = rp.Time;
                    index++;
                }
            }
            else
            {
                CreateRouterTable();
                routeTable.BeginLoadData();
                int index = 1;
                foreach (RoutePoint rp in routePoints)
                {
                    rp.Index = index++;
                    routeTable.Rows.Add(new object[] { rp.Index, rp.Geometry, rp.Distance, rp.Time });
                }
                routeTable.EndLoadData();
            }

            DisplayData?.Invoke(routeTable);
        }

        /// <summary>
        /// True when the second router variable is chosen as the weight to minimise.
        /// </summary>
        public bool OptimizeAdditionalWeight { get { return cbCentreFlag.SelectedIndex == 1; } }

        /// <summary>
        /// Casts the combo index to the nested enum, so its members must stay in the combo's item
        /// order.
        /// </summary>
        public RouteMode CurrentRouteMode { get { return (RouteMode)cbRouteMode.SelectedIndex; } }

        /// <summary>
        /// Runs a routing step off the UI thread. The action receives the weight choice and
        /// algorithm and returns an error message or null; uiAction runs only on success.
        /// </summary>
        public void RouteAction(Func<bool, Router.RouteMode, string> action, Action<bool> uiAction)
        {
            // Checked first so nothing is disabled when no network is loaded.
            if (router.NodeCount == 0)
            {
                ucRoutingPresentation.ShowError("Network has not been loaded.");
                return;
            }
            SetStatus("Calculating route", 10);
            DisableControls(this);

            // Both combo choices are read here on the UI thread before the task starts, because
            // the task must not touch the controls.
            bool weightOptimized = false;
            if (cbCentreFlag.SelectedIndex == 1) weightOptimized = true;

            Router.RouteMode routeMode = (cbRouteMode.SelectedIndex == 0) ? Router.RouteMode.Dijkstra : Router.RouteMode.AStar;

            Task.Factory.StartNew(() =>
            {
                string error;
                try
                {
                    // A thrown exception is turned into the same error path as a returned message.
                    error = action(weightOptimized, routeMode);
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                }

                if (InvokeRequired)
                {
                    // Marshals the results back to the UI thread so the table refresh and
                    // re-enabling happen where the controls live.
                    this.Invoke(new Action(() =>
                        {
                            try
                            {
                                if (error == null)
                                    uiAction(true);

                                EnableControls();
                                SetStatus(string.Empty, 0);
                            }
                            finally
                            {
                                // Runs even if uiAction throws, raising both completion events
                                // with null after every interactive route.
                                NotifyEmptyResults();
                            }

                            // The error is shown only after the controls are enabled again.
                            if (error != null) ucRoutingPresentation.ShowError(error);
                        }));
                }
            });
        }

        /// <summary>
        /// The second point's node is the shared destination for many-to-one bulk routing; fewer
        /// than two points fails with a message.
        /// </summary>
        public bool GetToNode(out string toNode)
        {
            if (routePoints.Count <= 1)
            {
                toNode = string.Empty;
                ucRoutingPresentation.ShowError("There must be at least two points in the table for single to calculations.");
                return false;
            }

            toNode = routePoints[1].NodeID;
            return true;
        }

        /// <summary>
        /// The first point's node is the shared origin; this needs only one point.
        /// </summary>
        public bool GetFromNode(out string fromNode)
        {
            if (routePoints.Count <= 0)
            {
                fromNode = string.Empty;
                ucRoutingPresentation.ShowError("There must be at least two points in the table for from/to paths.");
                return false;
            }

            fromNode = routePoints[0].NodeID;
            return true;
        }

        private void btnClearRoute_Click(object sender, EventArgs e)
        {
            double x, y;
            Functions.GetCoordsFromClipBoard(out x, out y);
        }


        private void pasteCoOrdinatesOnMapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            double x, y;
            Functions.GetCoordsFromClipBoard(out x, out y);
        }
        #endregion

        #region Status Text
        private void SetStatus(string text, int percent)
        {
            statusText = text;
            progress = percent;
        }
        #endregion

        #region Component Infrastructure
        /// <summary>
        /// Scene whose engine projection the route geometry is transformed into; GetTransformation
        /// reads it.
        /// </summary>
        public SpatialVUScene Scene
        {
            get
            {
                return scene;
            }
            set
            {
                scene = value;
            }
        }
        private bool IsAdditionalWeightSelected()
        {
            return cbCentreFlag.SelectedIndex == 1;
        }
        private Router.RouteMode GetSelectedRouteMode()
        {
            return cbRouteMode.SelectedIndex == 0 ? Router.RouteMode.Dijkstra : Router.RouteMode.AStar;
        }
        /// <summary>
        /// Appends a point for a map position, ignoring Z, and routes it from the previous last
        /// point. The new point has no table row yet, so the refresh always rebuilds routeTable.
        /// </summary>
        public void SetNextCoordinate(SPoint3D p)
        {
            RoutePoint rp = new RoutePoint { X = p.X, Y = p.Y };
            routePoints.Add(rp);
            RouteAction((optimize, mode) =>
            {
                CalculateRoute(rp, optimize, mode, -1);
                return null;
            }, _ => UpdateRouteTable(routeTable.Rows.Count == routePoints.Count));
        }

        /// <summary>
        /// Transforms from the router's projection to the scene's. When the scene has no projection
        /// the transform goes from and to the router's own projection.
        /// </summary>
        private CoordinateTransformation GetTransformation()
        {
            string fromSpatial = Router.ProjectionWKT;
            if (!string.IsNullOrWhiteSpace(scene.Engine.ProjectionWKT))
                return new CoordinateTransformation(fromSpatial, scene.Engine.ProjectionWKT);
            else
                return new CoordinateTransformation(fromSpatial, fromSpatial);
        }
        /// <summary>
        /// Maps DBNull to an empty string so missing filter values compare equal to empty text.
        /// </summary>
        private string ToText(object obj)
        {
            if (obj == DBNull.Value) return String.Empty;
            return obj.ToString();
        }

        /// <summary>
        /// Snaps the point to its nearest node and routes from the previous point's node, storing
        /// path nodes, geometry, distance and time on the point. filterColumn is a routeTable
        /// column index, or -1 for none.
        /// </summary>
        private void CalculateRoute(RoutePoint point, bool optimizeWeight, Router.RouteMode mode, int filterColumn)
        {
            point.NodeID = Router.LookupID((float)point.X, (float)point.Y);
            // Old results are cleared first so a recalculation never adds to earlier values.
            point.Nodes.Clear();
            point.Distance = 0;
            point.Time = 0;

            // The point's position in the list picks the leg, so this must run after the point is
            // in routePoints.
            int index = routePoints.IndexOf(point);

            // The first point, or a point whose filter value differs from the previous row, starts
            // a new route. It gets only a point geometry and zero weights. E.g. with filter values
            // A, A, B, the third row begins a new route.
            if (index == 0 || filterColumn != -1 && ToText(routeTable.Rows[index][filterColumn]) != ToText(routeTable.Rows[index - 1][filterColumn]))
            {
                point.Geometry = Geometry.MakePoint(point.X, point.Y).TransformCoordinateSystem(GetTransformation());
                return;
            }
            var nodes = Router.Route(routePoints[index - 1].NodeID, point.NodeID, optimizeWeight, mode);
            if (nodes != null)
            {
                foreach (RouteNode node in nodes)
                {
                    // Each node is given its link name so the directions dialog can list it.
                    node.Name = Router.GetLinkName(node);
                    point.Nodes.Add(node);
                }

                // An empty path has no line to measure, so the point is shown as a point.
                if (nodes.Count == 0)
                {
                    point.Geometry = Geometry.MakePoint(point.X, point.Y).TransformCoordinateSystem(GetTransformation());
                    return;
                }
                double sum;
                double time;
                Geometry route;

                // Distance and time are summed over the node path, along with the path's line
                // geometry.
                Helpers.GetRouteAndWeights(Router, point.Nodes, out sum, out time, out route);

                point.Geometry = route.TransformCoordinateSystem(GetTransformation());
                point.Distance = sum;
                point.Time = time;

                // We add the original end points, not the snapped positions, to the line at each end of the calculations.

                var startI = Geometry.MakePoint(point.X, point.Y).TransformCoordinateSystem(GetTransformation()).UnderlyingPoint.Project();
                var endI = Geometry.MakePoint(routePoints[index - 1].X, routePoints[index - 1].Y).TransformCoordinateSystem(GetTransformation()).UnderlyingPoint.Project();

                double dist;

                // Off-network legs are added only when the route is a line.
                var end1line = point.Geometry as LineString;
                if (end1line != null)
                {
                    // Adds the leg from this point's clicked position to the route's last vertex,
                    // with time from the off-network speed. E.g. 50 units of distance at an offNet
                    // of 5 add 10 to the time.
                    dist = Router.CoordinateData.DistanceEarth(startI, end1line.VertexList.Last());
                    // Time units come from the router's second-variable units, falling back to the
                    // "Centroid Connector" entry when the lookup returns null.
                    var tmu = BrireLix.Spatial.Measurement.Time.Lookup(Router.SecondVariableUnits) ?? BrireLix.Spatial.Measurement.Time.Units["Centroid Connector"];
                    var offNet = Router.OffNetworkSpeedMetresPerSecond / BrireLix.Spatial.Measurement.Time.Units["Metre"].ConvertTo(1, tmu);
                    point.Distance += dist;
                    point.Time += dist / offNet;

                    ((List<SPoint2D>)end1line.VertexList).Add(startI);

                    // The previous point's clicked position goes before the first vertex, so the
                    // line runs from the previous clicked point to this one.
                    dist = Router.CoordinateData.DistanceEarth(endI, ((List<SPoint2D>)end1line.VertexList)[0]);
                    point.Distance += dist;
                    point.Time += dist / offNet;
                    ((List<SPoint2D>)end1line.VertexList).Insert(0, endI);
                }
            }
        }
        private void cbPreserveRows_CheckedChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Opens the directions dialog with the path nodes of the focused row; nothing happens when
        /// no row is focused.
        /// </summary>
        private void btnDirections_Click(object sender, EventArgs e)
        {
            RoutePoint rp = gridView3.GetFocusedRow() as RoutePoint;
            if (rp != null)
            {
                frmDirections dlg = new frmDirections();
                dlg.Nodes = rp.Nodes;
                dlg.ShowDialog();
            }
        }
        /// <summary>
        /// After an edit, both the edited point and the next point are rerouted, because the next
        /// leg starts at the edited point. E.g. editing index 1 of four points recalculates indexes
        /// 1 and 2; editing the last point recalculates only that point.
        /// </summary>
        private void gridView3_ValidateRow(object sender, ValidateRowEventArgs e)
        {
            RoutePoint rp = e.Row as RoutePoint;
            int index = routePoints.IndexOf(rp);
            if (index < routePoints.Count - 1)
                index++;
            else
                index = -1;

            RouteAction((optimize, mode) =>
            {
                CalculateRoute(rp, optimize, mode, -1);
                if (index != -1)
                    CalculateRoute(routePoints[index], optimize, mode, -1);
                return null;
            }, _ => UpdateRouteTable(routeTable.Rows.Count == routePoints.Count));
        }

        /// <summary>
        /// Reroutes every point in order. The filter column lets a value change split the list into
        /// separate routes.
        /// </summary>
        private void RecalculateRoutes(int filterColumn)
        {
            RouteAction((optimize, mode) =>
            {
                foreach (RoutePoint rp in routePoints)
                    CalculateRoute(rp, optimize, mode, filterColumn);
                return null;
            }, _ => UpdateRouteTable(routeTable.Rows.Count == routePoints.Count));
        }

        /// <summary>
        /// Copies the selected grid rows with headers; the other handler is the same copy without
        /// headers.
        /// </summary>
        private void copyRouteToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            gridView3.OptionsBehavior.CopyToClipboardWithColumnHeaders = true;
            gridView3.CopyToClipboard();
        }

        private void copyRouteWithoutColumnsToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            gridView3.OptionsBehavior.CopyToClipboardWithColumnHeaders = false;
            gridView3.CopyToClipboard();
        }
        #endregion

        #region CancelLogic

        protected void SetCancelVisibility(bool visible)
        {
            this.cancelVisible = visible;
        }


        /// <summary>
        /// Re-enables the control recorded by DisableControls and hides cancel.
        /// </summary>
        protected void EnableControls()
        {
            if (disabledControl != null)
                disabledControl.Enabled = true;

            SetCancelVisibility(false);
        }

        /// <summary>
        /// Disables the given control with all its children and shows cancel. DoEvents lets the
        /// disabled state paint before the work starts.
        /// </summary>
        protected void DisableControls(Control parentControl)
        {
            disabledControl = parentControl;

            if (disabledControl != null)
                parentControl.Enabled = false;

            SetCancelVisibility(true);

            Application.DoEvents();
        }

        /// <summary>
        /// Stops the background job if one was created, and interactive routing on the router.
        /// </summary>
        public void Cancel()
        {
            if (backgroundRouter != null)
                backgroundRouter.Cancel();

            Router.CancelRouting();
        }

        #endregion

        #region Background Router
        /// <summary>
        /// Creates the background router once and attaches the status and error handlers only at
        /// that point, so they are never attached twice.
        /// </summary>
        protected void EnsureBackgroundRouter()
        {
            if (backgroundRouter == null)
            {
                backgroundRouter = new BackgroundRouter();
                backgroundRouter.StatusAlert += BackgroundRouter_StatusAlert;
                backgroundRouter.ErrorOccured += BackgroundRouter_ErrorOccured;
            }
        }

        /// <summary>
        /// Sends a table to the background router. With singleToMany every row is routed from the
        /// first point's node; otherwise every row is routed to the second point's node. Each early
        /// exit still raises the completion events with null so listeners stop waiting.
        /// </summary>
        internal void BulkRoute(bool reorder, bool preserveOriginal,
            bool singleToMany, DataTable dataTable, bool useGeometry, bool includeGeometry)
        {
            string fromNode = string.Empty;
            if (singleToMany && !GetFromNode(out fromNode))
            {
                NotifyEmptyResults();
                return;
            }


            string toNode = string.Empty;
            if (!singleToMany && !GetToNode(out toNode))
            {
                NotifyEmptyResults();
                return;
            }

            int geomCol = -1;
            if (useGeometry)
            {
                // With useGeometry, the first column typed Geometry is the one used.
                for (int i = 0; i < dataTable.Columns.Count; i++)
                {
                    if (dataTable.Columns[i].DataType == typeof(Geometry))
                    {
                        geomCol = i;
                        break;
                    }
                }

                if (geomCol == -1)
                {
                    ucRoutingPresentation.ShowError("Could not find geometry column.");
                    NotifyEmptyResults();
                    return;
                }
            }

            EnsureBackgroundRouter();
            // Removing the handler before adding it keeps a single subscription across repeated
            // bulk runs.
            backgroundRouter.BulkRouteCompleted -= BulkRouteComplete;
            backgroundRouter.BulkRouteCompleted += BulkRouteComplete;
            DisableControls(this);
            backgroundRouter.BulkRoute(reorder, preserveOriginal, singleToMany, dataTable, fromNode, toNode,
                CurrentRouteMode, Router, useGeometry, geomCol, includeGeometry);
        }

        /// <summary>
        /// Can be raised off the UI thread, so listeners get the table first and re-enabling is
        /// then marshalled if needed.
        /// </summary>
        void BulkRouteComplete(DataTable table, long period)
        {
            BulkRouteCompleted?.Invoke(table);

            if (this.InvokeRequired)
                this.Invoke(new Action(() => { EnableControls(); }));
            else
                EnableControls();
        }

        /// <summary>
        /// Clears waiting listeners, re-enables the controls and leaves the error message as the
        /// status text.
        /// </summary>
        void BackgroundRouter_ErrorOccured(Exception error)
        {
            NotifyEmptyResults();
            if (this.InvokeRequired)
                this.Invoke(new Action(() => { EnableControls(); }));
            else
                EnableControls();
            SetStatus(error.Message, 0);
        }

        void BackgroundRouter_StatusAlert(string text, int percent)
        {
            SetStatus(text, percent);
        }

        /// <summary>
        /// Raises both completion events with null, which tells listeners that no result table is
        /// coming.
        /// </summary>
        void NotifyEmptyResults()
        {
            BulkRouteCompleted?.Invoke(null);
            CalcWeightsCompleted?.Invoke(null);
        }

        public event BulkRouteCompletedDelegate BulkRouteCompleted;

        #endregion

        #region Calc Weight Action

        public event CalcWeightsCompletedDelegate CalcWeightsCompleted;

        /// <summary>
        /// Sends weight calculation to the background router, using the first point's node as the
        /// origin together with the current weight and algorithm choice.
        /// </summary>
        public void CalcWeightsToPoint(DataTable dt, int geoCol)
        {
            string fromNode;
            if (!GetFromNode(out fromNode)) return;

            EnsureBackgroundRouter();
            backgroundRouter.CalcWeightsCompleted -= CalcWeightsComplete;
            backgroundRouter.CalcWeightsCompleted += CalcWeightsComplete;
            DisableControls(this);
            backgroundRouter.CalcWeightsToPoint(dt, geoCol, fromNode,
                OptimizeAdditionalWeight, CurrentRouteMode, Router);
        }

        void CalcWeightsComplete(DataTable table, long period)
        {
            CalcWeightsCompleted?.Invoke(table);
            if (this.InvokeRequired)
                this.Invoke(new Action(() => { EnableControls(); }));
            else
                EnableControls();
        }

        #endregion

        #region Save CSV

        private void SaveCSVButton_Click(object sender, EventArgs e)
        {
            SaveCSV();
        }

        /// <summary>
        /// Writes every column in order to the chosen file. With the grid bound to routePoints as
        /// set in the constructor, the DataTable cast gives null and routeTable is written.
        /// </summary>
        public void SaveCSV()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "Route Calculations";
            sfd.Filter = "CSV file (*.csv)|*.csv";
            if (sfd.ShowDialog(this) == DialogResult.OK)
            {
                SetStatus("Saving to " + sfd.FileName, 1);

                DataTable dt = gridView3.DataSource as DataTable ?? routeTable;
                if (dt == null) return;
                int[] cols = new int[dt.Columns.Count];
                for (int i = 0; i < dt.Columns.Count; i++)
                    cols[i] = i;
                dt.WriteCSV(cols, File.CreateText(sfd.FileName));
                SetStatus("Save complete", 0);
            }
        }

        #endregion

        #region ProgressDialog

        /// <summary>
        /// Getters polled by a progress display for the values stored by SetStatus and
        /// SetCancelVisibility.
        /// </summary>
        public bool GetCancelVisibility()
        {
            return this.cancelVisible;
        }

        public string GetStatusText()
        {
            return this.statusText;
        }

        public int GetProgress()
        {
            return this.progress;
        }

        #endregion

        #region Routing Table Items
        /// <summary>
        /// Only a Yes answer clears. The rebuild leaves an empty four-column table and drops any
        /// pasted columns.
        /// </summary>
        private void removeAllItems_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to remove all routing entries?",
            "Confirm removal", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                return;

            routePoints.Clear();
            UpdateRouteTable(false);
        }

        private void removeSelectedItems_Click(object sender, EventArgs e)
        {
            // Rows are collected before any removal because removing points shifts the grid's row
            // handles.
            List<RoutePoint> rps = new List<RoutePoint>();
            foreach (int index in gridView3.GetSelectedRows())
                rps.Add(gridView3.GetRow(index) as RoutePoint);

            if (MessageBox.Show(string.Format("Are you sure you want to remove {0} entries?\r\nTHIS CANNOT BE UNDONE!", rps.Count),
                "Confirm removal", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
            {
                foreach (RoutePoint rp in rps)
                    routePoints.Remove(rp);

                // Removal changes the legs, so all points are rerouted. The counts now differ, so
                // the table is rebuilt without the filter.
                RecalculateRoutes(-1);
            }
        }

        /// <summary>
        /// Returns the index of the first name in priority order that the table contains, or -1
        /// when none match.
        /// </summary>
        private int GetCoordColumn(DataTable dt, string[] coordColumns)
        {
            foreach (string c in coordColumns)
            {
                if (dt.Columns.Contains(c))
                    return dt.Columns.IndexOf(c);
            }

            return -1;
        }

        /// <summary>
        /// Replaces the point list with coordinates parsed from CSV text on the clipboard, keeps
        /// the pasted columns in routeTable and routes all points. Answering No to clearing the
        /// existing list cancels the paste.
        /// </summary>
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string text = Clipboard.GetText();
            if (string.IsNullOrWhiteSpace(text))
            {
                ucRoutingPresentation.ShowError("Clipboard is empty.\r\nCopy a series of coordinates into the clipboard and try again.");
                return;
            }

            if (routePoints.Count > 0)
            {
                if (MessageBox.Show("Whould you like to clear the list first?",
                    "Clear first?", MessageBoxButtons.YesNo) != DialogResult.Yes) return;
            }

            try
            {
                MemoryStream ms = new MemoryStream(new UTF8Encoding().GetBytes(text));
                using (CsvFile f = new CsvFile())
                {
                    f.Open(ms, 512000);

                    routePoints.Clear();

                    // Name lookup is tried first; when it fails, the first two columns are used,
                    // but only if the data has exactly two columns.
                    int x = GetCoordColumn(f.DataTable, new string[] { "X", "Easting", "Longitude" });
                    int y = GetCoordColumn(f.DataTable, new string[] { "Y", "Northing", "Latitude" });

                    int i = GetCoordColumn(f.DataTable, new string[] { filterColumnName.Text });

                    if (x == -1 || y == -1)
                    {
                        if (f.DataTable.Columns.Count != 2)
                        {
                            MessageBox.Show("Cannot find \"X\", \"Easting\", or \"Longitude\" column in data and there are not coordinates in the first two columns.");
                            return;
                        }
                        x = 0;
                        y = 1;
                    }

                    // A missing filter column is an error only when a name was typed and the data
                    // has more than the two coordinate columns.
                    if (i == -1 && f.DataTable.Columns.Count != 2 && filterColumnName.Text.Trim() != string.Empty)
                    {
                        MessageBox.Show("Unable to find the column: " + filterColumnName.Text);
                        return;
                    }

                    // Shifts the pasted column index past the four leading route columns, e.g.
                    // pasted column 2 becomes routeTable column 6.
                    if (i != -1)
                        i += 4;

                    // Both coordinate columns must be parsed as doubles.
                    if (f.DataTable.Columns[x].DataType != typeof(double) ||
                        f.DataTable.Columns[y].DataType != typeof(double))
                    {
                        MessageBox.Show("Data is not recognised as a table of coordinates.");
                        return;
                    }

                    // Rebuilds routeTable with the pasted columns appended, so each row below can
                    // be its four route cells followed by the pasted values.
                    CreateRouterTable(f.DataTable);

                    while (f.Read() != null)
                    {
                        routePoints.Add(new RoutePoint { X = Convert.ToDouble(f.CurrentRow[x]), Y = Convert.ToDouble(f.CurrentRow[y]) });
                        // Route cells start as DBNull; RecalculateRoutes fills them in place
                        // because the row and point counts now match.
                        routeTable.Rows.Add(new object[] { DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value }
                            .Concat(f.CurrentRow.ItemArray).ToArray());
                    }
                    RecalculateRoutes(i);
                }
            }
            catch (Exception ex)
            {
                ucRoutingPresentation.ShowError("Error reading data: " + ex.Message);
            }
        }
        #endregion

        #region Disposal
        /// <summary>
        /// Disposes the designer components before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated code
        /// <summary>
        /// Besides layout, this wires the events: "Save to File" to SaveCSVButton_Click, "Remove
        /// Selected Item(s)" to removeSelectedItems_Click, "Remove All Items" to
        /// removeAllItems_Click, "Paste" to pasteToolStripMenuItem_Click and ValidateRow to
        /// gridView3_ValidateRow. Grid columns bind to RoutePoint properties by FieldName.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucRouting));
            contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
            copyToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            withColumnHeadersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            withoutColumnHeadersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            pasteCoOrdinatesOnMapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            directionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            cbPreserveRows = new System.Windows.Forms.CheckBox();
            toolStrip1 = new System.Windows.Forms.ToolStrip();
            cbRouteMode = new System.Windows.Forms.ToolStripComboBox();
            cbCentreFlag = new System.Windows.Forms.ToolStripComboBox();
            panel2 = new System.Windows.Forms.Panel();
            filterColumnName = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            btnClearRoute = new System.Windows.Forms.Button();
            gridRoute = new DevExpress.XtraGrid.GridControl();
            gridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridColumn19 = new DevExpress.XtraGrid.Columns.GridColumn();
            ncIndex = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            ncDistance = new DevExpress.XtraGrid.Columns.GridColumn();
            ncTime = new DevExpress.XtraGrid.Columns.GridColumn();
            btnDirections = new System.Windows.Forms.Button();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            contextMenuStrip1.SuspendLayout();
            toolStrip1.SuspendLayout();
            panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gridRoute).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView3).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { copyToClipboardToolStripMenuItem, pasteCoOrdinatesOnMapToolStripMenuItem, directionsToolStripMenuItem, pasteToolStripMenuItem });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new System.Drawing.Size(352, 196);
            // 
            // copyToClipboardToolStripMenuItem
            // 
            copyToClipboardToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { withColumnHeadersToolStripMenuItem, withoutColumnHeadersToolStripMenuItem });
            copyToClipboardToolStripMenuItem.Image = (System.Drawing.Image)resources.GetObject("copyToClipboardToolStripMenuItem.Image");
            copyToClipboardToolStripMenuItem.Name = "copyToClipboardToolStripMenuItem";
            copyToClipboardToolStripMenuItem.Size = new System.Drawing.Size(351, 48);
            copyToClipboardToolStripMenuItem.Text = "Copy to Clipboard";
            // 
            // withColumnHeadersToolStripMenuItem
            // 
            withColumnHeadersToolStripMenuItem.Name = "withColumnHeadersToolStripMenuItem";
            withColumnHeadersToolStripMenuItem.Size = new System.Drawing.Size(408, 54);
            withColumnHeadersToolStripMenuItem.Text = "with column headers";
            withColumnHeadersToolStripMenuItem.Click += new System.EventHandler(copyRouteToClipboardToolStripMenuItem_Click);
            // 
            // withoutColumnHeadersToolStripMenuItem
            // 
            withoutColumnHeadersToolStripMenuItem.Name = "withoutColumnHeadersToolStripMenuItem";
            withoutColumnHeadersToolStripMenuItem.Size = new System.Drawing.Size(408, 54);
            withoutColumnHeadersToolStripMenuItem.Text = "without column headers";
            withoutColumnHeadersToolStripMenuItem.Click += new System.EventHandler(copyRouteWithoutColumnsToClipboardToolStripMenuItem_Click);
            // 
            // pasteCoOrdinatesOnMapToolStripMenuItem
            // 
            pasteCoOrdinatesOnMapToolStripMenuItem.Image = (System.Drawing.Image)resources.GetObject("pasteCoOrdinatesOnMapToolStripMenuItem.Image");
            pasteCoOrdinatesOnMapToolStripMenuItem.Name = "pasteCoOrdinatesOnMapToolStripMenuItem";
            pasteCoOrdinatesOnMapToolStripMenuItem.Size = new System.Drawing.Size(351, 48);
            pasteCoOrdinatesOnMapToolStripMenuItem.Text = "Save to File";
            pasteCoOrdinatesOnMapToolStripMenuItem.Click += new System.EventHandler(SaveCSVButton_Click);
            // 
            // directionsToolStripMenuItem
            // 
            directionsToolStripMenuItem.Image = (System.Drawing.Image)ImageResources.BitmapResource16();
            directionsToolStripMenuItem.Name = "directionsToolStripMenuItem";
            directionsToolStripMenuItem.Size = new System.Drawing.Size(351, 48);
            directionsToolStripMenuItem.Text = "Remove Selected Item(s)";
            directionsToolStripMenuItem.Click += new System.EventHandler(removeSelectedItems_Click);
            // 
            // pasteToolStripMenuItem
            // 
            pasteToolStripMenuItem.Image = (System.Drawing.Image)ImageResources.BitmapResource37();
            pasteToolStripMenuItem.Name = "removeSelectedItemsToolStripMenuItem";
            pasteToolStripMenuItem.Size = new System.Drawing.Size(351, 48);
            pasteToolStripMenuItem.Text = "Paste";
            pasteToolStripMenuItem.Click += new System.EventHandler(pasteToolStripMenuItem_Click);
            // 
            // cbPreserveRows
            // 
            cbPreserveRows.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            cbPreserveRows.AutoSize = true;
            cbPreserveRows.Location = new System.Drawing.Point(32, 772);
            cbPreserveRows.Margin = new System.Windows.Forms.Padding(7, 8, 7, 8);
            cbPreserveRows.Name = "cbPreserveRows";
            cbPreserveRows.Size = new System.Drawing.Size(226, 36);
            cbPreserveRows.TabIndex = 4;
            cbPreserveRows.Text = "Include in Map";
            cbPreserveRows.UseVisualStyleBackColor = true;
            cbPreserveRows.CheckedChanged += new System.EventHandler(cbPreserveRows_CheckedChanged);
            // 
            // toolStrip1
            // 
            toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { cbRouteMode, cbCentreFlag });
            toolStrip1.Location = new System.Drawing.Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
            toolStrip1.Size = new System.Drawing.Size(1691, 62);
            toolStrip1.TabIndex = 0;
            // 
            // cbRouteMode
            // 
            cbRouteMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRouteMode.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            cbRouteMode.Items.AddRange(new object[] { "Dijkstra", "A*" });
            cbRouteMode.Name = "cbRouteMode";
            cbRouteMode.Size = new System.Drawing.Size(260, 62);
            cbRouteMode.ToolTipText = "Set the route calculation mode for routing.";
            // 
            // cbCentreFlag
            // 
            cbCentreFlag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbCentreFlag.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            cbCentreFlag.Items.AddRange(new object[] { "Distance", "Time" });
            cbCentreFlag.Name = "cbCentreFlag";
            cbCentreFlag.Size = new System.Drawing.Size(393, 62);
            cbCentreFlag.ToolTipText = "Set the route calculation mode for routing.";
            // 
            // panel2
            // 
            panel2.Controls.Add(filterColumnName);
            panel2.Controls.Add(label3);
            panel2.Controls.Add(btnClearRoute);
            panel2.Controls.Add(gridRoute);
            panel2.Controls.Add(btnDirections);
            panel2.Controls.Add(cbPreserveRows);
            panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            panel2.Location = new System.Drawing.Point(0, 62);
            panel2.Margin = new System.Windows.Forms.Padding(7, 8, 7, 8);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(1691, 826);
            panel2.TabIndex = 0;
            // 
            // filterColumnName
            // 
            filterColumnName.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            filterColumnName.Location = new System.Drawing.Point(754, 761);
            filterColumnName.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            filterColumnName.Name = "filterColumnName";
            filterColumnName.Size = new System.Drawing.Size(354, 38);
            filterColumnName.TabIndex = 9;
            toolTip1.SetToolTip(filterColumnName, "Column whose value change starts a new route");
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(537, 767);
            label3.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(207, 32);
            label3.TabIndex = 8;
            label3.Text = "Column to search";
            // 
            // btnClearRoute
            // 
            btnClearRoute.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnClearRoute.Location = new System.Drawing.Point(293, 758);
            btnClearRoute.Margin = new System.Windows.Forms.Padding(7, 8, 7, 8);
            btnClearRoute.Name = "btnClearRoute";
            btnClearRoute.Size = new System.Drawing.Size(199, 54);
            btnClearRoute.TabIndex = 7;
            btnClearRoute.Text = "Remove All Items";
            btnClearRoute.UseVisualStyleBackColor = true;
            btnClearRoute.Click += new System.EventHandler(removeAllItems_Click);
            // 
            // gridRoute
            // 
            gridRoute.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gridRoute.ContextMenuStrip = contextMenuStrip1;
            gridRoute.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(7, 8, 7, 8);
            gridRoute.Location = new System.Drawing.Point(7, 8);
            gridRoute.MainView = gridView3;
            gridRoute.Margin = new System.Windows.Forms.Padding(7, 8, 7, 8);
            gridRoute.Name = "gridRoute";
            gridRoute.Size = new System.Drawing.Size(1675, 736);
            gridRoute.TabIndex = 6;
            gridRoute.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView3 });
            // 
            // gridView3
            // 
            gridView3.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { gridColumn19, ncIndex, gridColumn1, gridColumn2, ncDistance, ncTime });
            gridView3.DetailHeight = 834;
            gridView3.FixedLineWidth = 3;
            gridView3.GridControl = gridRoute;
            gridView3.Name = "gridView3";
            gridView3.OptionsCustomization.AllowGroup = false;
            gridView3.OptionsCustomization.AllowSort = false;
            gridView3.OptionsSelection.MultiSelect = true;
            gridView3.OptionsView.EnableAppearanceEvenRow = true;
            gridView3.OptionsView.EnableAppearanceOddRow = true;
            gridView3.OptionsView.ShowFooter = true;
            gridView3.OptionsView.ShowGroupPanel = false;
            gridView3.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(gridView3_ValidateRow);
            // 
            // gridColumn19
            // 
            gridColumn19.Caption = "Index";
            gridColumn19.FieldName = "Index";
            gridColumn19.MinWidth = 53;
            gridColumn19.Name = "gridColumn19";
            gridColumn19.OptionsColumn.AllowEdit = false;
            gridColumn19.Visible = true;
            gridColumn19.VisibleIndex = 0;
            gridColumn19.Width = 199;
            // 
            // ncIndex
            // 
            ncIndex.Caption = "X";
            ncIndex.DisplayFormat.FormatString = "{0:#,#0.00000}";
            ncIndex.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            ncIndex.FieldName = "X";
            ncIndex.MinWidth = 53;
            ncIndex.Name = "ncIndex";
            ncIndex.ToolTip = "Double Click to edit (no validation)";
            ncIndex.Visible = true;
            ncIndex.VisibleIndex = 1;
            ncIndex.Width = 199;
            // 
            // gridColumn1
            // 
            gridColumn1.Caption = "Y";
            gridColumn1.DisplayFormat.FormatString = "{0:#,#0.00000}";
            gridColumn1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gridColumn1.FieldName = "Y";
            gridColumn1.MinWidth = 53;
            gridColumn1.Name = "gridColumn1";
            gridColumn1.ToolTip = "Double Click to edit (no validation)";
            gridColumn1.Visible = true;
            gridColumn1.VisibleIndex = 2;
            gridColumn1.Width = 199;
            // 
            // gridColumn2
            // 
            gridColumn2.Caption = "Node ID";
            gridColumn2.FieldName = "NodeID";
            gridColumn2.MinWidth = 53;
            gridColumn2.Name = "gridColumn2";
            gridColumn2.OptionsColumn.AllowEdit = false;
            gridColumn2.Visible = true;
            gridColumn2.VisibleIndex = 3;
            gridColumn2.Width = 199;
            // 
            // ncDistance
            // 
            ncDistance.Caption = "Distance";
            ncDistance.DisplayFormat.FormatString = "{0:#,#0.00}";
            ncDistance.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            ncDistance.FieldName = "Distance";
            ncDistance.MinWidth = 53;
            ncDistance.Name = "ncDistance";
            ncDistance.OptionsColumn.AllowEdit = false;
            ncDistance.Visible = true;
            ncDistance.VisibleIndex = 4;
            ncDistance.Width = 199;
            // 
            // ncTime
            // 
            ncTime.Caption = "Time";
            ncTime.DisplayFormat.FormatString = "{0:#,#0.00}";
            ncTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            ncTime.FieldName = "Time";
            ncTime.MinWidth = 53;
            ncTime.Name = "ncTime";
            ncTime.OptionsColumn.AllowEdit = false;
            ncTime.Visible = true;
            ncTime.VisibleIndex = 5;
            ncTime.Width = 199;
            // 
            // btnDirections
            // 
            btnDirections.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnDirections.Location = new System.Drawing.Point(1509, 758);
            btnDirections.Margin = new System.Windows.Forms.Padding(7, 8, 7, 8);
            btnDirections.Name = "btnDirections";
            btnDirections.Size = new System.Drawing.Size(174, 54);
            btnDirections.TabIndex = 5;
            btnDirections.Text = "Directions";
            btnDirections.UseVisualStyleBackColor = true;
            btnDirections.Click += new System.EventHandler(btnDirections_Click);
            // 
            // ucRouting
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(panel2);
            Controls.Add(toolStrip1);
            Margin = new System.Windows.Forms.Padding(7, 8, 7, 8);
            Name = "ucRouting";
            Size = new System.Drawing.Size(1691, 888);
            contextMenuStrip1.ResumeLayout(false);
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)gridRoute).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView3).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region RoutePoint Class
        /// <summary>
        /// One grid row: a point's coordinates, its snapped node, and the path, weights and
        /// geometry of the leg that arrives from the previous point. Nodes is get-only;
        /// CalculateRoute clears and refills it in place.
        /// </summary>
        public class RoutePoint
        {
            BindingList<RouteNode> _Nodes = new BindingList<RouteNode>();
            public int Index { get; set; }
            public double X { get; set; }
            public double Y { get; set; }


            public string NodeID { get; set; }

            public double Distance { get; set; }
            public double Time { get; set; }
            public BindingList<RouteNode> Nodes { get { return _Nodes; } }
            public Geometry Geometry { get; set; }
        }
        #endregion

        #region Delegates and Enums

        /// <summary>
        /// Completion events pass the result table, or null when a job ended without one.
        /// </summary>
        public delegate void BulkRouteCompletedDelegate(DataTable dt);

        public delegate void CalcWeightsCompletedDelegate(DataTable dt);

        public delegate void RouteDataDelegate(DataTable data);

        /// <summary>
        /// Member order must match cbRouteMode's items, because CurrentRouteMode casts the selected
        /// index.
        /// </summary>
        public enum RouteMode { Dijkstra, AStar }

        #endregion
    }
}
