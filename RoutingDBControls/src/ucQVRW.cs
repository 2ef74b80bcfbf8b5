/*
 * Hosts a route-planning workspace: an embedded spreadsheet holds the stop and vehicle tables, and
 * map layers show the stops, clusters and routes. LoadInputSheet turns the named sheet tables into
 * DataTables on the QvrwProblem, and the map layers bind to the point table under the problem's
 * ProjectGuid. After a calculation, the Write*ToSheet methods copy assignments back by row
 * position, so row i of PointTable must stay row i of the sheet table. Progress arrives through
 * callbacks that only store text and a percentage, and the host reads them by polling
 * GetStatusText, GetProgress and GetCancelVisibility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using BrireLix.Spatial;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.RoutingDB.QVRW;
using BrireLix.Spatial.VU;

using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.Spreadsheet;
using DevExpress.Spreadsheet.Export;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Data;
using BrireLix.Spatial.VU.Filtering;

namespace RoutingDBControls
{
    public partial class ucQVRW : UserControl, IRoutingControl
    {
        /// <summary>
        /// Router whose node count, projection and cancel call are used when weights are calculated
        /// and points are drawn; the host can swap it through the Router property.
        /// </summary>
        Router mRouter = new Router();

        /// <summary>
        /// Pairs a menu caption with the model type to create and the editor control type that goes
        /// with it.
        /// </summary>
        static Tuple<string, Type, Type>[] mCreateTypes = {
            new Tuple<string, Type, Type>("New Radial Auto-cluster 2", typeof(RadialAutoCluster), typeof(RoutingDBControls.Routing.Cluster.RadialAutoClusterCtl)),
        };

        /// <summary>
        /// Problem that owns the point and vehicle tables, the distance and time matrices and the
        /// saved layer themes; the constructor subscribes to its Progress event, and the Problem
        /// setter moves that subscription to a new instance.
        /// </summary>
        QvrwProblem mProblem = new QvrwProblem();

        /// <summary>
        /// Last progress message from the problem's weight calculation, returned by GetStatusText.
        /// </summary>
        private string mProgressText = string.Empty;
        /// <summary>
        /// Router progress is kept apart from mProgressText, so router callbacks never overwrite
        /// the weight message.
        /// </summary>
        private string mRouterProgressText = string.Empty;
        private List<HashSet<int>> mNodeSets = new List<HashSet<int>>();
        private List<BarEditItem> mBarEditItems = new List<BarEditItem>();
        private string mLastValue = string.Empty;

        /// <summary>
        /// Index and caption pairs bound to campoQVRWIDType. DisplayRouterSettings replaces both
        /// captions with the router's variable names, so the starting texts only show until it
        /// runs.
        /// </summary>
        private Pair<int, string>[] mControlStrings = new Pair<int, string>[]
        {
            new Pair<int, string>(0, "Choose Problem"),
            new Pair<int, string>(1, "Create based on Problem"),
        };

        /// <summary>
        /// GPX export options, filled from the saved application setting in the constructor; if
        /// that fails, the defaults stay.
        /// </summary>
        private GpxSettings mGpxSettings = new GpxSettings();

        public ucQVRW()
        {
            InitializeComponent();

            // The splash manager shows BusyForm over this control during long work.
            mSplashManager = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(BusyForm), true, true, typeof(UserControl));

            ucRoutingPresentation.UpdateImageScaling(this);

            pnlStates.ImageScalingSize = new System.Drawing.Size(16, 16);
            pnlPivotTabs.ImageScalingSize = new System.Drawing.Size(16, 16);

            // Subscribes to the first problem's progress; the Problem setter removes this handler
            // before subscribing a new problem.
            mProblem.Progress += new QvrwProblem.ProgressDelegate(WeightsProgress);
            gridView1.DataSourceChanged += new EventHandler(gridView_DataSourceChanged);

            campoQVRWIDType.DataSource = mControlStrings;

            // The summary grid binds to this problem's collection, so a problem set later through
            // the property is not picked up here.
            solutionSummaryBindingSource.DataSource = mProblem.SolutionSummaries;

            // Bad saved settings only show a message and leave mGpxSettings at its defaults, so
            // the control is still created.
            try
            {
                string serializedSettings = global::RoutingDBControls.Properties.Settings.GetInstance().GpxExportSettings;
                if (!String.IsNullOrWhiteSpace(serializedSettings))
                {
                    mGpxSettings.DeserializeSettings(serializedSettings);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Invalid GPX export settings detected, using defaults" + ex.Message);
            }
        }

        public string Heading
        {
            get
            {
                return "QVRW";
            }
        }

        public Router Router
        {
            get
            {
                return mRouter;
            }
            set
            {
                mRouter = value;
            }
        }

        /// <summary>
        /// Gives the host the current point table, which LoadInputSheet replaces each time it runs.
        /// </summary>
        public System.Data.DataTable Data
        {
            get
            {
                return mProblem.PointTable;
            }
        }

        /// <summary>
        /// Turns a zero-based data row index into a worksheet row by adding the data range's top
        /// row, and returns that row's Visible flag; with no key table it returns false. Example:
        /// data starting at sheet row 4 and index 2 reads row 6.
        /// </summary>
        public bool IsPointFiltered(int index)
        {
            Table set = GetPointTable(KeyPointTable);
            if (set == null)
            {
                return false;
            }
            else
            {
                CellRange dataRange = set.DataRange;
                return dataRange.Worksheet.Rows[dataRange.TopRowIndex + index].Visible;
            }
        }

        public QvrwProblem Problem
        {
            get
            {
                return mProblem;
            }

            // Moves the progress handler from the old problem to the new one, so only the current
            // problem drives the status text. Removing with a new delegate works because delegates
            // are equal when target and method match. A null value is accepted, and the view is
            // always rebuilt afterwards.
            set
            {
                if (mProblem != null)
                {
                    mProblem.Progress -= new QvrwProblem.ProgressDelegate(WeightsProgress);
                }

                mProblem = value;

                if (mProblem != null)
                {
                    mProblem.Progress += new QvrwProblem.ProgressDelegate(WeightsProgress);
                }

                UpdateViewForProblem(true);
            }
        }

        /// <summary>
        /// Only stores the message and percentage for polling. DoEvents runs only on the UI thread,
        /// so the form can repaint during a calculation that runs on that thread; calls from other
        /// threads just update the fields.
        /// </summary>
        private void WeightsProgress(string s, int progress)
        {
            mProgressText = s;
            mCurrentProgress = progress;
            if (!InvokeRequired)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Clears old bindings before binding SelectedValue to the problem property. The value
        /// reaches the problem on validation, and a null value is shown as an empty string.
        /// </summary>
        private void BindComboToProperty(System.Windows.Forms.ComboBox combo, string propertyName)
        {
            combo.DataBindings.Clear();
            combo.DataBindings.Add("SelectedValue", mProblem, propertyName, false, DataSourceUpdateMode.OnValidation, String.Empty);
        }

        /// <summary>
        /// Builds each caption as name plus units in parentheses, such as "Distance" and "km"
        /// giving "Distance (km)". Blank units leave the bare name. Each caption goes into the
        /// combo's data pairs and the matching bar item. Does nothing without a router.
        /// </summary>
        public void DisplayRouterSettings()
        {
            if (Router == null)
                return;

            string s = Router.FirstVariableName;
            if (!string.IsNullOrWhiteSpace(Router.FirstVariableUnits))
                s = s + " (" + Router.FirstVariableUnits + ")";

            mControlStrings[0].Right = s;
            barFirstVarUnits.Caption = s;

            s = Router.SecondVariableName;
            if (!string.IsNullOrWhiteSpace(Router.SecondVariableUnits))
                s = s + " (" + Router.SecondVariableUnits + ")";

            mControlStrings[1].Right = s;
            barSecondVarUnits.Caption = s;
        }

        /// <summary>
        /// The sheet lives in the problem's property bag as a Base64 string of XLSX bytes, written
        /// by SaveInputSheetData. A missing property starts a new empty workbook instead.
        /// </summary>
        public void LoadInputSheetData()
        {
            string fileData = mProblem.SafegetProperty(c_propInputSheet);
            if (fileData == null)
            {
                spreadsheetControl1.Document.CreateNewDocument();
            }
            else
            {
                spreadsheetControl1.Document.LoadDocument(Convert.FromBase64String(fileData));
            }
        }

        /// <summary>
        /// Counterpart of LoadInputSheetData: saves the whole workbook as XLSX and stores it
        /// Base64-encoded under the same property key, so the sheet travels with the problem.
        /// </summary>
        public void SaveInputSheetData()
        {
            byte[] raw = spreadsheetControl1.Document.SaveDocument(DocumentFormat.Xlsx);
            mProblem.PropertyBag[c_propInputSheet] = Convert.ToBase64String(raw);
        }

        #region Spreadsheet Processing
        /// <summary>
        /// Searches every worksheet for a table with this name, ignoring case, and returns the
        /// first match in workbook order, or null if none matches.
        /// </summary>
        private Table GetPointTable(string tableName)
        {
            foreach (Worksheet sheet in spreadsheetControl1.Document.Worksheets)
            {
                foreach (Table table in sheet.Tables)
                {
                    if (String.Compare(table.Name, tableName, true) == 0)
                    {
                        return table;
                    }
                }
            }

            return null;
        }

        private Table GetKeyTable()
        {
            return GetPointTable(KeyPointTable);
        }

        private Table GetVehicleTable()
        {
            return GetPointTable(KeyVehicleTable);
        }

        /// <summary>
        /// Matches header names ignoring case. Header names are trimmed but the search name is not,
        /// so a search name with surrounding spaces never matches. Returns -1 when no column
        /// matches.
        /// </summary>
        private int FindColumnIndex(Table table, string columnName)
        {
            for (int i = 0; i < table.Columns.Count; ++i)
            {
                if (String.Compare(columnName, table.Columns[i].Name.Trim(), true) == 0)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the active cell's row as an offset into the table's data rows, or -1 when the
        /// cell is outside the data range or the table is null. Example: data starting at sheet row
        /// 4 and the active cell on row 7 gives 3.
        /// </summary>
        private int GetSelectedRowInTable(Table table)
        {
            if (table == null)
                return -1;

            Cell activeCell = spreadsheetControl1.ActiveCell;
            Worksheet sheet = spreadsheetControl1.ActiveSheet;
            if (sheet == null || table.Range.Worksheet.Name != sheet.Name)
                return -1;
            int row = activeCell.TopRowIndex;
            int column = activeCell.LeftColumnIndex;

            CellRange tableRange = table.DataRange;
            if (tableRange.LeftColumnIndex <= column && tableRange.RightColumnIndex >= column && tableRange.TopRowIndex <= row && tableRange.BottomRowIndex >= row)
            {
                return row - tableRange.TopRowIndex;
            }

            return -1;
        }

        private int GetKeySelectedRow()
        {
            return GetSelectedRowInTable(GetKeyTable());
        }

        private int GetVehicleSelectedRow()
        {
            return GetSelectedRowInTable(GetVehicleTable());
        }

        /// <summary>
        /// Clips each selected area to the key table's data range and adds every row left over, as
        /// an offset from the first data row. Example: a selection over sheet rows 2 to 10 with
        /// data on rows 5 to 8 gives 0, 1, 2, 3. An area that only touches columns outside the
        /// table adds nothing, and overlapping areas add the same index more than once.
        /// </summary>
        private int[] GetSelectedRows()
        {
            Table table = GetKeyTable();
            if (table == null)
            {
                return new int[0];
            }

            CellRange dataRange = table.DataRange;

            List<int> rows = new List<int>();
            foreach (CellRange zone in spreadsheetControl1.Selection.Areas)
            {
                int top = zone.TopRowIndex;
                int bottom = zone.BottomRowIndex;
                int left = zone.LeftColumnIndex;
                int right = zone.RightColumnIndex;

                top = Math.Max(top, dataRange.TopRowIndex);
                bottom = Math.Min(bottom, dataRange.BottomRowIndex);
                left = Math.Max(left, dataRange.LeftColumnIndex);
                right = Math.Min(right, dataRange.RightColumnIndex);

                if (left <= right && top <= bottom)
                {
                    for (int y = top; y <= bottom; ++y)
                    {
                        rows.Add(y - dataRange.TopRowIndex);
                    }
                }
            }

            return rows.ToArray();
        }

        /// <summary>
        /// Reads the coordinate cells for a data row from the columns the problem names as X and Y,
        /// with Z set to 0. If either column is missing, it returns SPoint3D.Null, which callers
        /// check with IsNull.
        /// </summary>
        SPoint3D GetXYCoordinate(int row)
        {
            Table table = GetKeyTable();
            int xCoordIndex = FindColumnIndex(table, mProblem.XCoordColumn);
            int yCoordIndex = FindColumnIndex(table, mProblem.YCoordColumn);

            CellRange dataRange = table.DataRange;
            if (xCoordIndex == -1 || yCoordIndex == -1)
            {
                return SPoint3D.Null;
            }
            else
            {
                return new SPoint3D(dataRange[row, xCoordIndex].Value.NumericValue,
                                    dataRange[row, yCoordIndex].Value.NumericValue,
                                    0);
            }
        }

        /// <summary>
        /// Rebuilds PointTable from the key sheet table, or offers to create blank tables when that
        /// table is missing. If the map layer exists, it is pointed at the new table, and highlight
        /// flags are copied from old rows to new rows that have the same key. The vehicle table is
        /// rebuilt the same way, or set to null when its sheet table is absent.
        /// </summary>
        public void LoadInputSheet()
        {
            Table table = GetKeyTable();
            if (table == null)
            {
                CreateBlankProblemTablesMessage(KeyPointTable, true);
                return;
            }

            // The old table is kept so that its highlight state can be moved to the rebuilt rows.
            System.Data.DataTable oldTable = mProblem.PointTable;

            System.Data.DataTable newTable = ConvertSpreadsheetToTable(table);
            mProblem.PointTable = newTable;

            Layer layer = GetPointLayer();
            if (layer != null)
            {
                layer.Data = newTable;

                // Highlights are only copied when the old table had a geometry column; the new
                // table gets its geometry column first, because the loops below read each new
                // row's geometry.
                if (oldTable != null && oldTable.GeoColumnIndex() >= 0)
                {
                    mProblem.AddGeometryColumn();

                    // When the old table has a primary key, Rows.Find looks up each new row's key;
                    // otherwise a key-to-row map is built below.
                    if (oldTable.PrimaryKey != null && oldTable.PrimaryKey.Length > 0)
                    {
                        foreach (System.Data.DataRow row in mProblem.PointTable.Rows)
                        {
                            System.Data.DataRow oldRow = oldTable.Rows.Find(row[mProblem.PointKeyColumn]);
                            if (oldRow != null)
                            {
                                Geometry oldGeom = oldRow.GetGeometry();
                                if (oldGeom != null)
                                {
                                    row.GetGeometry().Highlighted = oldGeom.Highlighted;
                                }
                            }
                        }
                    }
                    else if (oldTable.Columns.Contains(mProblem.PointKeyColumn))
                    {
                        // Without a primary key, this map links each key to its old row; if a key
                        // appears twice, the later row wins.
                        Dictionary<object, System.Data.DataRow> oldKeyMap = new Dictionary<object, System.Data.DataRow>();

                        foreach (System.Data.DataRow row in oldTable.Rows)
                        {
                            object key = row[mProblem.PointKeyColumn];
                            oldKeyMap[key] = row;
                        }

                        System.Data.DataRow oldRow;
                        foreach (System.Data.DataRow row in mProblem.PointTable.Rows)
                        {
                            if (oldKeyMap.TryGetValue(row[mProblem.PointKeyColumn], out oldRow))
                            {
                                Geometry oldGeom = oldRow.GetGeometry();
                                if (oldGeom != null)
                                {
                                    row.GetGeometry().Highlighted = oldGeom.Highlighted;
                                }
                            }
                        }
                    }

                }

                // Reapplies the layer's filter visibility, since the layer now holds a new table.
                BrireLix.Spatial.VU.Filtering.Manager.UpdateLayerVisibility(layer);
            }

            // The vehicle table is optional; when its sheet table is absent, the problem's vehicle
            // table is set to null.
            table = GetVehicleTable();
            if (table != null)
            {
                mProblem.VehicleTable = ConvertSpreadsheetToTable(table);
            }
            else
            {
                mProblem.VehicleTable = null;
            }
        }

        /// <summary>
        /// Called for each cell that will not convert. Only the first cell's A1 reference goes into
        /// the message that ConvertSpreadsheetToTable shows, and the sheet scrolls to each bad
        /// cell. The bad value is left empty and the row is kept, so the exported table has as many
        /// rows as the sheet table.
        /// </summary>
        private void Table_CellValueConversionError(object sender, DevExpress.Spreadsheet.Export.CellValueConversionErrorEventArgs e)
        {
            if (mFirstConvertErrorRange == null)
            {
                mFirstConvertErrorRange = "The Excel sheet contains bad values that couldn't be converted in cell(s) starting at ";
                mFirstConvertErrorRange += e.Cell.GetReferenceA1();
            }

            e.Cell.Worksheet.ScrollTo(e.Cell.RowIndex, e.Cell.ColumnIndex);
            e.DataTableValue = null;
            e.Action = DevExpress.Spreadsheet.Export.DataTableExporterAction.Continue;
        }

        /// <summary>
        /// Builds a DataTable whose columns come from the table range, using the first row as
        /// headers, then fills it with the exporter. The error text is cleared first, so the
        /// message after the export only covers this table. Empty cells are converted, and error
        /// values go to the conversion handler.
        /// </summary>
        private System.Data.DataTable ConvertSpreadsheetToTable(Table table)
        {
            mFirstConvertErrorRange = null;

            System.Data.DataTable tableTable = table.Range.Worksheet.CreateDataTable(table.Range, true);

            DevExpress.Spreadsheet.Export.DataTableExporter exporter = table.Range.Worksheet.CreateDataTableExporter(table.Range, tableTable, true);
            exporter.CellValueConversionError += new DevExpress.Spreadsheet.Export.CellValueConversionErrorEventHandler(Table_CellValueConversionError);
            exporter.Options.ConvertEmptyCells = true;
            exporter.Options.DefaultCellValueToColumnTypeConverter.SkipErrorValues = false;

            // Performs the DataTable export operation, which fills in the previously created tableTable.
            exporter.Export();

            if (mFirstConvertErrorRange != null)
                MessageBox.Show("Conversion issues in the sheet were found causing invalid data - " + mFirstConvertErrorRange);

            return tableTable;
        }
        #endregion

        public BrireLix.Spatial.VU.SpatialVUScene Scene
        {
            get { return mScene; }
            set { mScene = value; }
        }

        /// <summary>
        /// Only sets the flag that GetCancelVisibility reports; the host decides what to show from
        /// it.
        /// </summary>
        private void SetProgressVisible(bool f)
        {
            mCalculatingWeights = f;
        }

        public bool GetCancelVisibility()
        {
            return mCalculatingWeights;
        }

        private void SetProgress(string s, int i)
        {
            mProgressText = s;
            mCurrentProgress = i;
        }

        /// <summary>
        /// Adds the calculation's elapsed time as hours, minutes and seconds when the stopwatch
        /// exists. Example: "Routing" after 1 hour 2 minutes 5 seconds gives "Routing (1:02:05)".
        /// With no stopwatch, only the message is returned.
        /// </summary>
        public string GetStatusText()
        {
            TimeSpan? elapsed = mCalcTime?.Elapsed;
            if (elapsed.HasValue)
            {
                return String.Format("{0} ({1}:{2:00}:{3:00})", mProgressText, elapsed.Value.Hours, elapsed.Value.Minutes, elapsed.Value.Seconds);
            }
            else
            {
                return mProgressText;
            }
        }

        public int GetProgress()
        {
            return mCurrentProgress;
        }

        /// <summary>
        /// Cancels the router first and then the problem, so both parts of a running calculation
        /// are told to stop.
        /// </summary>
        public void Cancel()
        {
            Router.CancelRouting();
            mProblem.Cancel();
        }

        /// <summary>
        /// Applies CorrectFromData before any checks. A router with no nodes shows an error.
        /// Otherwise the node keys must pass CheckNodeKeys and the point table must exist before
        /// StartWeights runs; if not, nothing starts.
        /// </summary>
        public void CalculateWeights()
        {
            CorrectFromData();

            if (Router.NodeCount == 0)
            {
                ucRoutingPresentation.ShowError("Router is empty");
            }
            else if (CheckNodeKeys(true))
            {
                if (mProblem.PointTable != null)
                {
                    StartWeights();
                }
            }
        }

        private IEnumerable<Tuple<int, int>> GetSelectedIndicesEnumerable()
        {
            return new TwoRowEnumerable(GetSelectedRows());
        }

        /// <summary>
        /// Joins the message of every nested exception, outermost first, each followed by ". ".
        /// Example: outer "Failed" with inner "Timeout" gives "Failed. Timeout. ". It then clears
        /// the calculating flag and resets the progress to 0, so the host stops showing the
        /// calculation as running.
        /// </summary>
        private void CatchWeightProcError(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            for (Exception temp = ex; temp != null; temp = temp.InnerException)
            {
                sb.Append(temp.Message);
                sb.Append(". ");
            }

            ucRoutingPresentation.ShowError("Exception when starting calculation: " + sb.ToString());

            SetProgressVisible(false);
            SetProgress("Calculation Aborted", 0);
        }

        /// <summary>
        /// Stores router progress separately from the weight progress written by WeightsProgress.
        /// </summary>
        private void RouterProgress(string s, int progress)
        {
            mRouterProgressText = s;
            mRouterProgress = progress;
        }

        /// <summary>
        /// Item1 is the origin chosen in listBoxOrigin and Item2 is the row focused in gridView2;
        /// CurrentRouteLine uses both as point indices, and either can be -1 when nothing is
        /// selected.
        /// </summary>
        private Tuple<int,int> GetSelectedLegIndices()
        {
            int row = this.listBoxOrigin.SelectedIndex;
            int leg = ((ColumnView)this.gridView2).FocusedRowHandle; 
            return new Tuple<int, int>(row, leg);
        }

        /// <summary>
        /// Fills the unbound grid columns and ignores set requests. The key column is taken by
        /// position from comboKeyColumn, and no value is filled until a key column is chosen.
        /// Distance and time cells need a selected origin and a calculated matrix; otherwise they
        /// show null.
        /// </summary>
        private void gridView_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            if (!e.IsGetData)
            {
                return;
            }

            try
            {
                System.Data.DataRow row = (e.Row as System.Data.DataRowView)?.Row;
                int keyColumn = comboKeyColumn.SelectedIndex;
                if (keyColumn == -1)
                {
                    return;
                }

                int origin = listBoxOrigin.SelectedIndex;
                if (e.Column == colPointKey)
                {
                    e.Value = row[keyColumn];
                }
                else if (e.Column == barFirstVarUnits)
                {
                    e.Value = null;
                    if (origin >= 0 && mProblem.Distances != null)
                    {
                        // IndexOf scans the table to find the row's position, which is also its
                        // index in the matrices.
                        int rowIndex = row.Table.Rows.IndexOf(row);
                        // Total distance is the matrix entry plus each end's node distance.
                        // Example: Distances[2,5] = 10 with NodeDistances 0.5 and 1.5 gives 12.
                        e.Value = mProblem.Distances[origin, rowIndex] + mProblem.NodeDistances[origin] + mProblem.NodeDistances[rowIndex];
                    }
                }
                else if (e.Column == barSecondVarUnits)
                {
                    e.Value = null;
                    if (origin >= 0 && mProblem.Times != null)
                    {
                        int rowIndex = row.Table.Rows.IndexOf(row);
                        // Time follows the same rule as distance, using the time matrix and node
                        // times.
                        e.Value = mProblem.Times[origin, rowIndex] + mProblem.NodeTimes[origin] + mProblem.NodeTimes[rowIndex];
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error when filling grid values - " + ex.Message);
            }
        }

        #region Map View

        /// <summary>
        /// The point layer is keyed by the problem's ProjectGuid; the route and cluster layers use
        /// the same key with ".LineString" and ".MultiPoint" added, so each problem has its own
        /// three layers. Each lookup returns null when there is no map scene.
        /// </summary>
        private Layer GetPointLayer()
        {
            if (mMapScene == null)
            {
                return null;
            }

            return mMapScene.LayerSet.Lookup(mProblem.ProjectGuid);
        }

        private Layer GetRouteLayer()
        {
            if (mMapScene == null)
            {
                return null;
            }

            return mMapScene.LayerSet.Lookup(mProblem.ProjectGuid + ".LineString");
        }

        private Layer GetClusterLayer()
        {
            if (mMapScene == null)
            {
                return null;
            }

            return mMapScene.LayerSet.Lookup(mProblem.ProjectGuid + ".MultiPoint");
        }

        /// <summary>
        /// Adds the cluster layer only if it does not exist yet and gives it half transparency. It
        /// restores the theme string saved by ClearClusterLayer and makes the first theme current;
        /// theme errors are ignored. Returns false when there is no scene or the layer cannot be
        /// created.
        /// </summary>
        private bool CreateClusterLayer()  
        {
            if (mMapScene == null)
            {
                return false;
            }

            try
            {
                Layer layer = GetClusterLayer();
                if (layer == null)
                {
                    layer = mMapScene.LayerSet.Add(mProblem.ProjectGuid + ".MultiPoint", false);
                    layer.Description = "QVRW Clusters";
                    layer.Transparency = 0.5F;

                    if (!String.IsNullOrWhiteSpace(mProblem.ClusterThemeSettings))
                    {
                        try
                        {
                            layer.Themes.FromString(mProblem.ClusterThemeSettings);
                            layer.CurrentTheme = layer.Themes[0];
                        }
                        catch
                        {
                            // Ignore any issues loading the theme settings.
                        }
                    }

                    m_Layers.LayerControl.RefreshData();
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Problem creating cluster layer, resulting in exception: " + ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same pattern as CreateClusterLayer for the route layer: create it once, restore its
        /// saved theme, refresh the layer list, and return false on failure or when there is no
        /// scene.
        /// </summary>
        private bool CreateRouteLayer()
        {
            if (mMapScene == null)
            {
                return false;
            }

            try
            {
                Layer layer = GetRouteLayer();
                if (layer == null)
                {
                    layer = mMapScene.LayerSet.Add(mProblem.ProjectGuid + ".LineString", false);
                    layer.Description = "QVRW Route";

                    if (!String.IsNullOrWhiteSpace(mProblem.RouteThemeSettings))
                    {
                        try
                        {
                            layer.Themes.FromString(mProblem.RouteThemeSettings);
                            layer.CurrentTheme = layer.Themes[0];
                        }
                        catch
                        {
                            // Ignore any issues loading the theme settings.
                        }
                    }

                    m_Layers.LayerControl.RefreshData();
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Problem creating cluster layer, resulting in exception: " + ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Detaches the binding source before the geometry column is added and reattaches it
        /// afterwards, so the grid sees the table with its new column. The layer then gets the same
        /// table and the scenes are redrawn. Does nothing when the point layer does not exist.
        /// </summary>
        private void RefreshPointLayer()
        {
            try
            {
                Layer layer = GetPointLayer();
                if (layer != null)
                {
                    pointTableBindingSource.DataSource = null;
                    mProblem.AddGeometryColumn();
                    pointTableBindingSource.DataSource = mProblem.PointTable;
                    layer.Data = mProblem.PointTable;

                    if (mMapScene != null)
                    {
                        mMapScene.RefreshScenes();
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error when updating clusters - " + ex.Message);
            }
        }

        /// <summary>
        /// Unlike the other Create methods, this always rebinds the table, reapplies filter
        /// visibility and zooms to the layer, even when the layer already exists.
        /// </summary>
        private bool CreatePointLayer()
        {
            if (mMapScene == null)
            {
                return false;
            }

            try
            {
                pointTableBindingSource.DataSource = null;
                mProblem.AddGeometryColumn();
                pointTableBindingSource.DataSource = mProblem.PointTable;

                Layer layer = GetPointLayer();
                if (layer == null)
                {
                    layer = mMapScene.LayerSet.Add(mProblem.ProjectGuid, false);
                    layer.Description = "Nodes";

                    if (!String.IsNullOrWhiteSpace(mProblem.PointThemeSettings))
                    {
                        try
                        {
                            layer.Themes.FromString(mProblem.PointThemeSettings);
                            layer.CurrentTheme = layer.Themes[0];
                        }
                        catch
                        {
                            // Ignore any issues loading the theme settings.
                        }
                    }

                    m_Layers.LayerControl.RefreshData();
                }

                layer.Data = mProblem.PointTable;
                BrireLix.Spatial.VU.Filtering.Manager.UpdateLayerVisibility(layer);

                mMapScene.ActiveScene.ZoomFit(layer);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Problem creating cluster layer, resulting in exception: " + ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Saves the layer's theme string into the problem before removing the layer, so
        /// CreateClusterLayer can restore it later; the other Clear methods do the same for their
        /// layers.
        /// </summary>
        private void ClearClusterLayer()
        {
            Layer layer = GetClusterLayer();
            if (layer != null)
            {
                mProblem.ClusterThemeSettings = layer.Themes.ToString();

                layer.ParentSet.Remove(layer, true);
                m_Layers.LayerControl.RefreshData();
            }
        }

        private void ClearPointLayer()
        {
            Layer layer = GetPointLayer();
            if (layer != null)
            {
                mProblem.PointThemeSettings = layer.Themes.ToString();

                layer.ParentSet.Remove(layer, true);
                m_Layers.LayerControl.RefreshData();
            }
        }

        private void ClearRouteLayer()
        {
            Layer layer = GetRouteLayer();
            if (layer != null)
            {
                mProblem.RouteThemeSettings = layer.Themes.ToString();
                layer.ParentSet.Remove(layer, true);
                m_Layers.LayerControl.RefreshData();
            }
        }
        #endregion

        #region Writing Results To Sheet
        /// <summary>
        /// Copies one PointTable column into the sheet column with the same name, matching rows by
        /// position: row i of PointTable goes to data row i. Values are written as text, and DBNull
        /// becomes an empty string. mIsUpdating stays true for the whole write and is cleared in
        /// finally.
        /// </summary>
        private void WriteColumnToSheet(string tableName, string columnName)
        {
            try
            {
                mIsUpdating = true;

                Table table = GetPointTable(tableName);
                if (table == null)
                {
                    return;
                }

                int columnIndex = FindColumnIndex(table, columnName);
                spreadsheetControl1.BeginUpdate();
                if (columnIndex != -1)
                {
                    CellRange dataRange = table.DataRange;
                    for (int i = 0; i < mProblem.PointTable.Rows.Count; ++i)
                    {
                        object value = mProblem.PointTable.Rows[i][columnName];
                        if (value == System.DBNull.Value)
                        {
                            value = String.Empty;
                        }

                        dataRange[i, columnIndex].Value = value.ToString();
                    }
                }
            }
            finally
            {
                spreadsheetControl1.EndUpdate();
                mIsUpdating = false;
            }
        }

        /// <summary>
        /// Writes each vehicle's Used value by position into the vehicle table's "Used" column. It
        /// then writes each point's vehicle and pool into the point columns the problem names. Any
        /// missing column is skipped. If there is no point table, the vehicle part is still
        /// written.
        /// </summary>
        private void WriteVehicleAssignmentsToSheet()
        {
            try
            {
                mIsUpdating = true;

                spreadsheetControl1.BeginUpdate();
                Table vehicleTable = GetPointTable(KeyVehicleTable);

                int usedIndex = vehicleTable == null ? -1 : FindColumnIndex(vehicleTable, "Used");
                if (usedIndex != -1)
                {
                    CellRange vehicleRange = vehicleTable.DataRange;
                    for (int i = 0; i < mProblem.VehicleUsed.Count; ++i)
                    {
                        vehicleRange[i, usedIndex].Value = mProblem.VehicleUsed[i];
                    }
                }

                Table pointTable = GetPointTable(KeyPointTable);
                if (pointTable == null)
                {
                    return;
                }

                int vehicleIndex = FindColumnIndex(pointTable, mProblem.PointVehicleColumn);
                int poolIndex = FindColumnIndex(pointTable, mProblem.PointPoolColumn);
                CellRange pointRange = pointTable.DataRange;
                for (int i = 0; i < mProblem.PointTable.Rows.Count; ++i)
                {
                    if (vehicleIndex != -1)
                    {
                        pointRange[i, vehicleIndex].Value = mProblem.GetPointVehicle(i);
                    }

                    if (poolIndex != -1)
                    {
                        pointRange[i, poolIndex].Value = mProblem.GetPointPool(i);
                    }
                }
            }
            finally
            {
                spreadsheetControl1.EndUpdate();
                mIsUpdating = false;
            }
        }

        /// <summary>
        /// Finds the sheet column for each cluster column once, before the loop; a column with
        /// index -1 is skipped for every row. Values come from GetColumnValue and are written by
        /// row position.
        /// </summary>
        private void WriteClusterColumnsToSheet()
        {
            try
            {
                mIsUpdating = true;

                Table table = GetPointTable(KeyPointTable);
                if (table == null)
                {
                    return;
                }

                string[] columns = mProblem.GetClusterColumns();
                int[] columnIndices = new int[columns.Length];
                for (int i = 0; i < columns.Length; ++i)
                {
                    columnIndices[i] = FindColumnIndex(table, columns[i]);
                }

                CellRange dataRange = table.DataRange;
                spreadsheetControl1.BeginUpdate();
                for (int row = 0; row < mProblem.PointTable.Rows.Count; ++row)
                {
                    for (int c = 0; c < columnIndices.Length; ++c)
                    {
                        if (columnIndices[c] != -1)
                        {
                            dataRange[row, columnIndices[c]].Value = mProblem.GetColumnValue(Problem.PointTable.Rows[row], columns[c]);
                        }
                    }
                }
                spreadsheetControl1.EndUpdate();
            }
            finally
            {
                mIsUpdating = false;
            }
        }
        #endregion

        /// <summary>
        /// Sets the header option before copying, because the setting stays on the view and applies
        /// to this copy.
        /// </summary>
        private void CopyToClipboard(GridView item, bool copyHeaders)
        {
            item.OptionsClipboard.CopyColumnHeaders = copyHeaders ? DefaultBoolean.True : DefaultBoolean.False;
            item.CopyToClipboard();
        }

        /// <summary>
        /// Converts the selected stop's coordinates from the router's projection into the map's
        /// projection. It then zooms to a box whose two corners are that same point. Does nothing
        /// when no key table row is active or the coordinate columns are missing.
        /// </summary>
        private void DrawSelectedPoint()
        {
            int activeRow = GetKeySelectedRow();
            if (activeRow == -1)
            {
                return;
            }

            SPoint3D pt = GetXYCoordinate(activeRow);
            if (!pt.IsNull && mMapScene != null)
            {
                CoordinateTransformation map = new CoordinateTransformation(mRouter.ProjectionWKT, mMapScene.ProjectionWKT);
                mMapScene.ActiveScene.Zoom(new BoundingBox(map.Transform3D(pt), map.Transform3D(pt)), true);
            }
        }

        /// <summary>
        /// Same lookup and conversion as DrawSelectedPoint, but moves the view's centre without
        /// changing the zoom.
        /// </summary>
        private void CenterSelectedPoint() 
        {
            int activeRow = GetKeySelectedRow();
            if (activeRow == -1)
            {
                return;
            }

            SPoint3D pt = GetXYCoordinate(activeRow);
            if (!pt.IsNull && mMapScene != null)
            {
                CoordinateTransformation map = new CoordinateTransformation(mRouter.ProjectionWKT, mMapScene.ProjectionWKT);
                mMapScene.ActiveScene.Center = map.Transform3D(pt);
            }
        }

        /// <summary>
        /// Selected sheet row offsets are used directly as PointTable row indices. The scene is
        /// told the highlights changed and then redrawn; rows without a geometry are skipped.
        /// </summary>
        private void HighlightSelectedPoints()
        {
            int[] rows = GetSelectedRows();
            if (rows.Length > 0 && mMapScene != null)
            {
                foreach (var row in rows)
                {
                    Geometry geom = mProblem.PointTable.Rows[row].GetGeometry();
                    if (geom != null)
                    {
                        geom.Highlighted = true;
                    }
                }

                mMapScene.FireHighlightedChanged();
                mMapScene.RefreshScenes();
            }
        }

        /// <summary>
        /// Mirror of HighlightSelectedPoints that clears the flag on the same rows.
        /// </summary>
        private void UnhighlightSelectedPoints()
        {
            int[] rows = GetSelectedRows();
            if (rows.Length > 0 && mMapScene != null)
            {
                foreach (var row in rows)
                {
                    Geometry geom = mProblem.PointTable.Rows[row].GetGeometry();
                    if (geom != null)
                    {
                        geom.Highlighted = false;
                    }
                }
                mMapScene.FireHighlightedChanged();
                mMapScene.RefreshScenes();
            }
        }

        /// <summary>
        /// Zooms the map to the bounds of the leg between the selected origin and the focused grid
        /// row.
        /// </summary>
        private void mCurrentViewItem_ItemClick( object p, System.EventArgs x)
        {
            if (mMapScene != null)
            {
                LineString ls = CurrentRouteLine();
                mMapScene.ActiveScene.Zoom(ls.Bounds(), true);
            }
        }

        /// <summary>
        /// Builds a two-point line from the problem's geometries for the origin and leg indices,
        /// both in the map's projection.
        /// </summary>
        private LineString CurrentRouteLine()
        {
            Tuple<int, int> legs = GetSelectedLegIndices();
            return new LineString(new BrireLix.Spatial.Point[] { mProblem.GetPointGeometry(legs.Item1, mMapScene.ProjectionWKT), mProblem.GetPointGeometry(legs.Item2, mMapScene.ProjectionWKT) });
        }

        /// <summary>
        /// Centres the map on the midpoint of the current leg line, with Z set to 0.
        /// </summary>
        private void CenterRouteLineMapSelection(object p, System.EventArgs x)
        {
            if (mMapScene != null)
            {
                LineString ls = CurrentRouteLine();
                mMapScene.ActiveScene.Center = new SPoint3D(ls.Centroid().X, ls.Centroid().Y, 0);
            }
        }

        /// <summary>
        /// Highlights the geometry of every row selected in gridView2. If the point table has no
        /// geometry column, it shows a message instead. Does nothing when there is no map scene.
        /// </summary>
        private void HighlightGridCluster( object p, System.EventArgs x)
        {
            if (mMapScene != null)
            {
                int[] iSelect = ((ColumnView)this.gridView2).GetSelectedRows();

                if (GeometryExtensions.GetGeometryColumn(mProblem.PointTable) == null)
                {
                    MessageBox.Show("There is a problem in highlighting the selected area, since there is no attached geometry.");
                }
                else
                {
                    foreach (int row in iSelect)
                    {
                        ((ColumnView)this.gridView2).GetDataRow(row).GetGeometry().Highlighted = true;
                    }
                    mMapScene.RefreshScenes();
                    mMapScene.FireHighlightedChanged();
                }
            }
        }

        /// <summary>
        /// Copies gridView2 with its column headers, the same as CopyToClipboard with headers
        /// turned on.
        /// </summary>
        private void CopyGeometries(object p, System.EventArgs x)
        {
            this.gridView2.OptionsClipboard.CopyColumnHeaders = DefaultBoolean.True;
            this.gridView2.CopyToClipboard();
        }
    }
}
