/*
 * Hosts a spreadsheet of input points and vehicles for a QVRW routing problem, converts its named
 * tables into DataTables on the problem, shows them on map layers and writes results back into the
 * sheet. LoadInputSheet exports the sheet tables through ExportTableToDataTable and carries point
 * highlights from the previous point table into the new one. Long runs start on a background task
 * and only store their progress in fields. A 500 ms WinForms timer and the GetStatusText and
 * GetProgress methods read those fields back on the UI thread. The Write* methods set isLoading
 * while they change sheet cells and clear it in a finally block. Layers are looked up by the
 * project GUID and a fixed suffix, so the Find*, Ensure* and Save*Themes methods must use the same
 * names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Spreadsheet;
using DevExpress.Spreadsheet.Export;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraSplashScreen;
using BrireLix.Spatial;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.RoutingDB.QVRW;
using BrireLix.Spatial.VU;
using RoutingDBControls.Routing.Cluster;

namespace RoutingDBControls
{
    public partial class QvrwClusterControl : UserControl, IRoutingControl
    {
        /// <summary>
        /// Router used for weight calculation, variable captions and cancellation; the Router
        /// property can replace it.
        /// </summary>
        private Router routerEngine = new Router();
        /// <summary>
        /// The constructor attaches the Progress handler to this initial instance; the Problem
        /// setter moves the handler when the instance is replaced.
        /// </summary>
        private QvrwProblem problem = new QvrwProblem();		// the problem
        /// <summary>
        /// Written by ReportProgress and SetStatus, and read by GetStatusText, so both report paths
        /// share one status line.
        /// </summary>
        private string statusText = string.Empty;
        /// <summary>
        /// Written only by SetCalcStatus, from the router's progress events, so router progress is
        /// kept apart from the problem's status line.
        /// </summary>
        private string calcStatusText = string.Empty;
        private List<HashSet<int>> pointClusters = new List<HashSet<int>>();
        private List<DevExpress.XtraBars.BarEditItem> variableItems = new List<DevExpress.XtraBars.BarEditItem>();
        private string routeStatusText = string.Empty;
        /// <summary>
        /// Data source of gridLookUpRepository: key 0 is the first router variable and key 1 the
        /// second. DisplayRouterSettings overwrites each Right text with the variable name and
        /// units.
        /// </summary>
        private Pair<int, string>[] variableLabels = new Pair<int, string>[]
        {
            new Pair<int, string>(0, StringTable.gf(-1931707458)),
            new Pair<int, string>(1, StringTable.gf(-1931707395))
        };
        /// <summary>
        /// Filled from the saved XML settings in the constructor. It stays at its defaults when the
        /// setting is blank or cannot be read.
        /// </summary>
        private ConnectionSettings gpxExportSettings = new ConnectionSettings();

        /// <summary>
        /// Creates the designer components first, because the rest of the constructor configures
        /// them and binds data to them.
        /// </summary>
        public QvrwClusterControl()
        {
            InitializeComponent();
            splashManager = new SplashScreenManager(this, typeof(BusyForm), true, true, typeof(UserControl));
            ucRoutingPresentation.UpdateImageScaling(this);
            gridContextMenu.ImageScalingSize = new System.Drawing.Size(16, 16);
            contextMenu.ImageScalingSize = new System.Drawing.Size(16, 16);
            // The Problem setter removes this handler with a new delegate instance. Delegate
            // removal matches on target and method, so the handler is still detached.
            problem.Progress += new QvrwProblem.ProgressDelegate(ReportProgress);
            gridView.DataSourceChanged += OnGridDataSourceChanged;
            gridLookUpRepository.DataSource = variableLabels;
            // Binds the history grid directly to the problem's SolutionSummaries collection.
            historyGrid.DataSource = problem.SolutionSummaries;
            // A failure while reading the saved export settings only shows a message. Construction
            // still completes, with default export settings.
            try
            {
                string settings = Properties.Settings.GetInstance().GpxExportSettings;
                if (!string.IsNullOrWhiteSpace(settings))
                    gpxExportSettings.ReadXmlString(settings);
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.gf(-1931730920) + ex.Message);
            }
        }

        /// <summary>
        /// Each tuple maps a display name to a cluster type and to the control type that edits it;
        /// one mapping is defined.
        /// </summary>
        private static Tuple<string, Type, Type>[] clusterViewMappings =
        {
            new Tuple<string,Type,Type> ("Radial Auto Cluster", typeof(RadialAutoCluster),typeof(RadialAutoClusterCtl)),
        };

        public string Heading { get { return "QVRW"; } }

        public Router Router { get { return routerEngine; } set { routerEngine = value; } }

        /// <summary>
        /// Exposes the problem's point table, which stays null until LoadInputSheet or loaded
        /// project data sets it.
        /// </summary>
        public System.Data.DataTable Data { get { return Problem.PointTable; } }

        public bool IsPointFiltered(int index)
        {
            // With no points table, every point counts as unfiltered.
            Table table = GetPointsTable();
            if (table == null)
                return false;

            var cellRange = table.DataRange;
            // The index is relative to the first data row of the points table, and the header row
            // is not counted. For example, with TopRowIndex 4 and index 2, sheet row 6 is checked.
            // The method returns the inverse of the row's Visible flag, so it is true when the row is hidden.
            return !cellRange.Worksheet.Rows[cellRange.TopRowIndex + index].Visible;
        }

        public QvrwProblem Problem
        {
            get { return problem; }
            set
            {
                // Detaching before the swap stops the old problem from still calling
                // ReportProgress after it has been replaced.
                if (problem != null)					// detach from the progress event currently attached to
					problem.Progress -= new QvrwProblem.ProgressDelegate(ReportProgress);

                problem = value;

                if (problem != null)					// attach to the progress event in the new Problem
					problem.Progress += new QvrwProblem.ProgressDelegate(ReportProgress);

                // Runs only after the new problem's Progress handler is attached, so progress
                // raised during the reload reaches this control.
                LoadData(true);
			}
		}

        /// <summary>
        /// The has been progress made while performing a long operation (event handler)
        /// </summary>
        private void ReportProgress(string status, int value)
        {
            // Stores the values for polling. Application.DoEvents runs only on the UI thread;
            // calls from a background thread just store the status and value, and the timer-driven
            // readers pick them up.
            statusText = status;
            frameCount = value;
            if (!this.InvokeRequired)
                Application.DoEvents();
        }

        private void BindComboToColumn(System.Windows.Forms.ComboBox comboBox, string property)
        {
            // Clearing first is needed because WinForms refuses a second binding to the same
            // control property.
            comboBox.DataBindings.Clear();
            // Binds the combo's SelectedIndex to the named problem property, with the value
            // written back on validation.
            comboBox.DataBindings.Add("SelectedIndex", problem, property, false, DataSourceUpdateMode.OnValidation, string.Empty);
        }
        #region Router Settings
        public void DisplayRouterSettings()
		{
            // Without a router the labels and captions keep their current text.
            if (Router == null)
                return;

            // The caption is the variable name followed by its units in parentheses when units are
            // set. For example, "Distance" with "km" gives "Distance (km)", and blank units give
            // "Distance".
            string s = Router.FirstVariableName;
            if (!string.IsNullOrWhiteSpace(Router.FirstVariableUnits))
                s += " (" + Router.FirstVariableUnits + ")";
            // The same caption goes to both the lookup label and the grid column, so the two stay
            // in step.
            variableLabels[0].Right = s;
            distanceColumn.Caption = s;

            s = Router.SecondVariableName;
            if (!string.IsNullOrWhiteSpace(Router.SecondVariableUnits))
                s += " (" + Router.SecondVariableUnits + ")";
            variableLabels[1].Right = s;
            routeColumn3.Caption = s;
        }

        /// <summary>
        /// Load the project INPUT spreadsheet
        /// </summary>
        public void LoadInputSheetData()
        {
            // The sheet is stored as a base64 string in the problem's property bag. Only a missing
            // entry (null) creates a blank document. Malformed base64 makes
            // Convert.FromBase64String throw FormatException, which is not caught here.
            string data = problem.SafegetProperty(StringTable.gf(-1931730843));
            if (data == null)
            {
                spreadsheet.Document.CreateNewDocument();
            }
            else
            {
                byte[] blob = Convert.FromBase64String(data);
                spreadsheet.Document.LoadDocument(blob);
            }
        }

        /// <summary>
        /// Save the project INPUT spreadsheet
        /// </summary>
        public void SaveInputSheetData()
        {
            // Saves as Xlsx and stores the bytes as base64 under the key LoadInputSheetData reads,
            // so the two methods round-trip.
            byte[] bytes = spreadsheet.Document.SaveDocument(DevExpress.Spreadsheet.DocumentFormat.Xlsx);
            problem.PropertyBag[StringTable.gf(-1931730843)] = Convert.ToBase64String(bytes);
        }

        #region Selecting from the spreadsheet

        /// <summary>
        /// Get the named table from the Spreadsheet
        /// </summary>
        private Table FindTableByName(string tableName)
        {
            // Searches worksheets in order and returns the first table whose name matches,
            // ignoring case; null when none matches.
            foreach (Worksheet ws in spreadsheet.Document.Worksheets)
                foreach (Table table in ws.Tables)
                    if (string.Compare(table.Name, tableName, true) == 0)
                        return table;
            return null;
        }

        /// <summary>
        /// Get the Input Points table
        /// </summary>
        private Table GetPointsTable()
        {
            return FindTableByName(StringTable.gf(-1931729299));
        }

        /// <summary>
        /// Get the Input Vehicle table
        /// </summary>
        private Table GetVehicleTable()
        {
            return FindTableByName(StringTable.gf(-1931730542));
        }

        /// <summary>
        /// Get the column of the table that is referenced
        /// </summary>
        /// <param name="table">the table</param>
        /// <param name="columnName">the column name</param>
        /// <returns>the zero-based column index</returns>
        private int FindColumnIndex(Table table, string columnName)
		{
			// Header names are trimmed but the requested name is not; the match ignores case. For
			// example, header " X " matches "x", but "x " matches nothing. Returns -1 when no
			// column matches.
			for (int i = 0; i < table.Columns.Count; i++)
				if (string.Compare(columnName, table.Columns[i].Name.Trim(), true) == 0)
					return i;
			return -1;
		}

        /// <summary>
        /// Get the selected row (if in the table)
        /// </summary>
        private int GetActiveRowInTable(Table table)
        {
            // Uses the top-left cell of the active cell and requires the active sheet to be the
            // table's sheet (compared by name). The result is an offset into the data rows. For
            // example, with data top row 4 and active row 7 it returns 3. A cell outside the data
            // range gives -1.
            if (table == null)
                return -1;

            Cell cell = spreadsheet.ActiveCell;
            Worksheet worksheet = spreadsheet.ActiveSheet;
            if (worksheet == null || table.Range.Worksheet.Name != worksheet.Name)
                return -1;

            int record = cell.TopRowIndex;
            int column = cell.LeftColumnIndex;
            CellRange dataRange = table.DataRange;
            if (dataRange.LeftColumnIndex <= column && dataRange.RightColumnIndex >= column && dataRange.TopRowIndex <= record && dataRange.BottomRowIndex >= record)
                return record - dataRange.TopRowIndex;
            return -1;
        }

		/// <summary>
		/// Get the selected record number (if in Inputs)
		/// </summary>
		private int GetActiveRowIndex()
        {
            return GetActiveRowInTable(GetPointsTable());
        }

        /// <summary>
        /// Get the selected record number (if in the vehicle table)
        /// </summary>
        private int GetVehicleRowIndex()
        {
            return GetActiveRowInTable(GetVehicleTable());
        }

        /// <summary>
        /// Select the record from the Inputs
        /// </summary>
        /// <returns>the selected record</returns>
        private int[] GetSelectedRowIndices()
        {
            // Without a points table there is nothing to select, so an empty array is returned.
            Table table = GetPointsTable();
            if (table == null)
                return new int[0];

            CellRange dataRange = table.DataRange;
            List<int> selectedRowIndexes = new List<int>();

            // Loop through each selection area in the spreadsheet
            foreach (CellRange areaRange in spreadsheet.Selection.Areas)
            {
                // Find any intersection
                int startRow = areaRange.TopRowIndex;
                int endRow = areaRange.BottomRowIndex;
                int startColumn = areaRange.LeftColumnIndex;
                int endColumn = areaRange.RightColumnIndex;

                // Clips the selection area to the table's data range, which already excludes the
                // header. For example, a selection of rows 2–10 over data rows 4–8 yields indices
                // 0–4.
                startRow = Math.Max(startRow, dataRange.TopRowIndex);
                endRow = Math.Min(endRow, dataRange.BottomRowIndex);
                startColumn = Math.Max(startColumn, dataRange.LeftColumnIndex);
                endColumn = Math.Min(endColumn, dataRange.RightColumnIndex);

                if (startColumn <= endColumn && startRow <= endRow)
                {
                    // record the selected areas
                    for (int row = startRow; row <= endRow; row++)
                    {
                        // Overlapping selection areas add the same row more than once; callers
                        // here only set flags, so repeats change nothing.
                        selectedRowIndexes.Add(row - dataRange.TopRowIndex);
                    }
                }
            }

            return selectedRowIndexes.ToArray();
        }

		/// <summary>
		/// Get the point associated with an input sheet record
		/// </summary>
		/// <param name="record">the record to select</param>
		/// <returns>the corresponding point</returns>
		private SPoint3D GetPointAt(int record)
		{
			// Load the input data
            Table sheet = GetPointsTable();

            // Both shown callers reach this only after GetActiveRowIndex returned a valid row,
            // which means the points table was found.
            int x = FindColumnIndex(sheet, problem.XCoordColumn);
            int y = FindColumnIndex(sheet, problem.YCoordColumn);
			CellRange range = sheet.DataRange;
            // A missing X or Y column yields SPoint3D.Null; callers test IsNull before using the
            // point.
            if (x == -1 || y == -1)
                return SPoint3D.Null;
			// Builds a 2D point from the cells' numeric values, with Z fixed at 0.
			return new SPoint3D(range[record, x].Value.NumericValue, range[record, y].Value.NumericValue, 0.0);
		}
        #endregion
        #endregion
        /// <summary>
        /// Load the input sheet
        /// </summary>
        public void LoadInputSheet()
        {
            Table sheet = GetPointsTable();
            if (sheet == null)
            {
                // With no points table, the problem's point and vehicle tables are left unchanged.
                SetInputStatus("No Input Points Data found!", true);
            }
            else
            {
                // Loads the content of the input sheet (_with_ row names from the table)
                System.Data.DataTable oldtable = problem.PointTable;
                System.Data.DataTable table = ExportTableToDataTable(sheet);
                // The new DataTable replaces the problem's point table before the layer is
                // updated, so the layer and the problem share one table.
                problem.PointTable = table;
                BrireLix.Spatial.VU.Layer layer = FindPointLayer();
                if (layer != null)
                {
                    layer.Data = table;
                    // Highlights are carried over only when the old table had a geometry column;
                    // the new table first gets its own geometry column.
                    if (oldtable != null && oldtable.GeoColumnIndex() >= 0)
                    {
                        problem.AddGeometryColumn();
                        // With a primary key the old row is found through Rows.Find; otherwise a
                        // dictionary is built over the key column values.
                        if (oldtable.PrimaryKey != null && oldtable.PrimaryKey.Length > 0)
                        {
                            foreach (DataRow row in problem.PointTable.Rows)
                            {
                                DataRow oldrow = oldtable.Rows.Find(row[problem.PointKeyColumn]);
                                if (oldrow != null)
                                {
                                    Geometry oldg = oldrow.GetGeometry();
                                    if (oldg != null)
                                    {
                                        Geometry g = row.GetGeometry();
                                        g.Highlighted = oldg.Highlighted;
                                    }
                                }
                            }
                        }
                        else if (oldtable.Columns.Contains(problem.PointKeyColumn))
                        {
                            // When key values repeat, the later row overwrites the earlier one, so
                            // its highlight is the one copied.
                            Dictionary<object, DataRow> oldindex = new Dictionary<object, DataRow>();
                            foreach (DataRow row in oldtable.Rows)
                            {
                                object value = row[problem.PointKeyColumn];
                                oldindex[value] = row;
                            }
                            foreach (DataRow row in problem.PointTable.Rows)
                            {
                                DataRow oldrow;
                                if (oldindex.TryGetValue(row[problem.PointKeyColumn], out oldrow))
                                {
                                    Geometry oldg = oldrow.GetGeometry();
                                    if (oldg != null)
                                    {
                                        Geometry g = row.GetGeometry();
                                        g.Highlighted = oldg.Highlighted;
                                    }
                                }
                            }
                        }
                    }
                    // Recomputes the layer's visibility after the data and highlights have
                    // changed.
                    BrireLix.Spatial.VU.Filtering.Manager.UpdateLayerVisibility(layer);
                }

                sheet = GetVehicleTable();
                if (sheet != null)
                {
                    // The vehicle table is exported the same way. It is set to null when the sheet
                    // has none, so an older vehicle table is not kept.
                    problem.VehicleTable = ExportTableToDataTable(sheet);
                }
                else
                    problem.VehicleTable = null;
            }
        }

        /// <summary>
        /// Event triggered if an invalid number in the sheet prevents loading 
        /// </summary>
        private void OnCellValueConversionError(object sender, CellValueConversionErrorEventArgs e)
        {
            // Only the first failing cell is recorded. ExportTableToDataTable resets the message
            // before each export.
            if (cellErrorMessage == null)
                cellErrorMessage = StringTable.gf(-1931730683) + e.Cell.GetReferenceA1();				// record the source of the error

            // Suppress the error and continue
            e.Cell.Worksheet.ScrollTo(e.Cell.RowIndex, e.Cell.ColumnIndex);
            e.DataTableValue = (object)null;
            e.Action = DataTableExporterAction.Continue;
        }

        /// <summary>
        /// Get the DataTable associated with a Spreadsheet Table
        /// </summary>
        private System.Data.DataTable ExportTableToDataTable(Table table)
        {
            // Reset so the message shown after the export refers to this export only.
            cellErrorMessage = null;

            // Create a DataTable. The column names will be taken from the first row of the range.
            System.Data.DataTable dataTable = table.Range.Worksheet.CreateDataTable(table.Range, true);

            // Wrap the range with DataTable. It will be used as the DataTable data source.
            DataTableExporter exporter = table.Range.Worksheet.CreateDataTableExporter(table.Range, dataTable, true);
            exporter.CellValueConversionError += OnCellValueConversionError;
            // Empty cells are converted rather than skipped, and error values are not skipped;
            // failed conversions go to OnCellValueConversionError.
            exporter.Options.ConvertEmptyCells = true;
            exporter.Options.DefaultCellValueToColumnTypeConverter.SkipErrorValues = false;

            // Export data
            exporter.Export();

            // Handle export error
            if (cellErrorMessage != null)
            {
                // At most one message per export, naming the first cell that failed.
                MessageBox.Show(StringTable.gf(-1931730626) + cellErrorMessage);
            }

            return dataTable;
        }
        #region Status and cancellation
        public BrireLix.Spatial.VU.SpatialVUScene Scene { get { return scene; } set { scene = value; } }

        private void SetBusy(bool status)
        {
            // Only sets the flag that GetCancelVisibility returns, so the cancel button's
            // visibility follows the busy state.
            cancelVisible = status;
        }

        public bool GetCancelVisibility()
        {
            return cancelVisible;
        }

        /// <summary>
        /// Callback to update status text once
        /// </summary>
        private void SetStatus(string setStatus, int progress)
		{
            // Same fields as ReportProgress but without DoEvents, so it does not pump messages.
            statusText = setStatus;
            frameCount = progress;
		}

		/// <summary>
		/// Get the status as text
		/// </summary>
		public string GetStatusText()
		{
			// Without a stopwatch the plain status is returned. Parts are not zero-padded, so 1 h
			// 2 min 5 s gives "1:2:5". Hours is the hour component only, so whole days are not
			// shown.
			TimeSpan? ts = elapsedWatch?.Elapsed;
			if(ts.HasValue)
				return string.Format("{0} - Time Taken: {1}:{2}:{3}",statusText, ts?.Hours, ts?.Minutes, ts?.Seconds);
			else
				return statusText;
		}

		/// <summary>
		/// Get the progress status
		/// </summary>
		public int GetProgress()
		{
			return frameCount;
		}

		/// <summary>
		/// Cancel tasks in progress
		/// </summary>
		public void Cancel()
		{
			// Cancels both the router's routing and the problem's own work, since either may be
			// running.
			Router.CancelRouting();
            Problem.Cancel();
		}
        #endregion

        #region Calculation
        /// <summary>
        /// Calculate the network weights
        /// </summary>
        public void CalculateWeights()
        {
            // PrepareRouter runs first so NodeCount reflects the current setup; with zero nodes an
            // error is shown and nothing starts.
            PrepareRouter();
            if (Router.NodeCount == 0)
            {
                ucRoutingPresentation.ShowError("No cost matrix defined.");
                return;
            }
            // A failed validation stops the run before anything else changes.
            if (!ValidateProblem(true))
                return;

            // Without a point table no calculation starts, and no message is shown.
            if (Problem.PointTable != null)
                StartCalculation();
        }

        /// <summary>
        /// Enumerate the pairs to process
        /// </summary>
        private IEnumerable<Tuple<int, int>> CreatePairSequence()
        {
            // Yields an endless sequence whose first item is always 0; the counter keeps
            // increasing across passes over the summaries. For example, with two summaries: (0,0),
            // (0,1), (0,2), (0,3)… The consumer decides when to stop.
            int cnt = 0;
            while (true)
            {
                foreach (var route in Problem.SolutionSummaries)
                {
                    yield return Tuple.Create(0, cnt);
                    cnt++;
                }
            }
        }

        /// <summary>
        /// Run the optimisation in a background thread
        /// </summary>
        private void StartCalculation()
        {
            // The run object holds its owner, clock, attempts and outcome; its timer tick reports
            // back on the UI thread.
            CalculationRun run = new CalculationRun();
            run.Owner = this;
            SetBusy(true);
            SetStatus(StringTable.gf(-1931730584), 1);
            mainTabs.SelectedTabPage = mainTabPage3;
            run.Clock = Stopwatch.StartNew();
            try
            {
                // Convert.ToInt32 throws on non-numeric edit values, which leads to ShowException
                // and clears the busy state.
                Convert.ToInt32(iterationItem.EditValue);
                run.Attempts = Convert.ToInt32(firstVariableItem.EditValue);
                run.Succeeded = false;
                run.Error = null;
                // Detaches the point grid while the run is in progress.
                pointGrid.DataSource = null;

                // A WinForms timer ticks on the UI thread, so run.OnTimerTick can update controls
                // every 500 ms.
                refreshTimer = new System.Windows.Forms.Timer() { Interval = 500 };
                refreshTimer.Tick += run.OnTimerTick;
                refreshTimer.Start();

                // Removing before adding keeps exactly one subscription when calculations are
                // started repeatedly.
                Router.OnProgress -= SetCalcStatus;
                Router.OnProgress += SetCalcStatus;

                // run.Run executes on the thread pool. Exceptions inside it are not caught by the
                // catch below, which only covers setup.
                Task.Factory.StartNew(new System.Action(run.Run));
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        private void ShowException(Exception ex)
        {
            StringBuilder msg = new StringBuilder();
            // Joins the messages of the exception and each inner exception, each followed by CRLF.
            // For example, outer "A" with inner "B" gives "A\r\nB\r\n".
            for (Exception x = ex; x != null; x = x.InnerException)
            {			// build up complete error message
                msg.Append(x.Message);
                msg.Append("\r\n");
            }
            ucRoutingPresentation.ShowError("Error occured: " + msg.ToString());
            // Clears the busy flag and resets the status with progress 0 after showing the error.
            SetBusy(false);
            SetStatus(StringTable.gf(-1931730220), 0);
        }

        /// <summary>
        /// Callback to record the calculation status
        /// </summary>
        private void SetCalcStatus(string status, int progress)
        {
            // May run on the router's background thread, so it only stores the values for polling.
            calcStatusText = status;
            clusterProgressValue = progress;
        }
        #region Grid data
        private Tuple<int, int> GetFocusedRowPair()
        {
            // The pair holds the second-variable combo index and the focused grid row handle;
            // BuildSelectedRoute uses them as the two end points.
            return Tuple.Create(secondVariableCombo.SelectedIndex, pointGridView.FocusedRowHandle);
        }

        private void FillUnboundColumn(object sender, CustomColumnDataEventArgs e)
        {
            // Only reading values is handled; values edited in the unbound columns are ignored.
            if (!e.IsGetData)
            {
                return;
            }

            try
            {
                DataRow dataRow = (e.Row as System.Data.DataRowView)?.Row;

                // The first-variable combo chooses which column of the data row the key column
                // shows; no selection leaves all three columns empty.
                int n = firstVariableCombo.SelectedIndex;
                if (n == -1)
                    return;

                int p = secondVariableCombo.SelectedIndex;
                if (e.Column == keyColumn)
                {
                    e.Value = dataRow[n];
                }
                else if (e.Column == distanceColumn)
                {
                    e.Value = null;
                    // Without an origin selected or without matrices the cell stays empty.
                    if (p >= 0 && Problem.Distances != null)
                    {
                        int q = dataRow.Table.Rows.IndexOf(dataRow);
                        // The value is the matrix entry from origin p to this row q plus both node
                        // offsets. For example, Distances[2,5]=10, NodeDistances[2]=1 and
                        // NodeDistances[5]=0.5 give 11.5.
                        e.Value = Problem.Distances[p, q] + Problem.NodeDistances[p] + Problem.NodeDistances[q];
                    }
                }
                else if (e.Column == routeColumn3)
                {
                    e.Value = null;
                    if (p >= 0 && Problem.Times != null)
                    {
                        int q = dataRow.Table.Rows.IndexOf(dataRow);
                        // Times are computed the same way from the time matrix and the node time
                        // offsets.
                        e.Value = Problem.Times[p, q] + Problem.NodeTimes[p] + Problem.NodeTimes[q];
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is caught per cell, so one failing value shows a message for each cell
                // that fails.
                System.Windows.Forms.MessageBox.Show("Error occured in gridDrops_CustomUnboundColumnData:" + ex.Message);
            }
        }
        #endregion
        #endregion End of calculate
        /// <summary>
        /// Get the points layer
        /// </summary>
        private BrireLix.Spatial.VU.Layer FindPointLayer()
        {
            // The points layer uses the bare project GUID as its key; the route and cluster layers
            // use the same GUID with a suffix.
            if (sceneManager == null)
                return null;
            return sceneManager.LayerSet.Lookup(Problem.ProjectGuid);
        }

        /// <summary>
        /// Get the route layer
        /// </summary>
        private BrireLix.Spatial.VU.Layer FindRouteLayer()
        {
            if (sceneManager == null)
                return null;
            return sceneManager.LayerSet.Lookup(Problem.ProjectGuid + "-routes");
        }

        /// <summary>
        /// Get the cluster layer
        /// </summary>
        private BrireLix.Spatial.VU.Layer FindClusterLayer()
        {
            if (sceneManager == null)
                return null;
            return sceneManager.LayerSet.Lookup(Problem.ProjectGuid + "-cluster");
        }

        /// <summary>
        /// Ensure the cluster layer exists
        /// </summary>
        private bool EnsureClusterLayer()
        {
            // Creates the layer only when it is absent, so an existing layer keeps its current
            // data and theme. Returns false only when there is no scene manager or an exception
            // occurs.
            if (sceneManager == null)
                return false;

            try
            {
                BrireLix.Spatial.VU.Layer layer = FindClusterLayer();
                if (layer == null)
                {
                    layer = sceneManager.LayerSet.Add(Problem.ProjectGuid + "-cluster", false);
                    layer.Description = "Cluster";
                    layer.Transparency = 0.5f;
                    if (!string.IsNullOrWhiteSpace(Problem.ClusterThemeSettings))
                    {
                        try
                        {
                            // A theme string that cannot be parsed, or that yields no theme, is
                            // ignored and the layer keeps its default theme.
                            layer.Themes.FromString(Problem.ClusterThemeSettings);
                            layer.CurrentTheme = layer.Themes[0];
                        }
                        catch { }
                    }
                    spatialHost.LayerControl.RefreshData();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Load Overlay Result exception: " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Ensure the route layer exists
        /// </summary>
        private bool EnsureRouteLayer()
        {
            // Same pattern as EnsureClusterLayer, for the route layer and the stored route themes,
            // without a transparency setting.
            if (sceneManager == null)
                return false;

            try
            {
                BrireLix.Spatial.VU.Layer layer = FindRouteLayer();
                if (layer == null)
                {
                    layer = sceneManager.LayerSet.Add(Problem.ProjectGuid + "-routes", false);
                    layer.Description = "Route";
                    if (!string.IsNullOrWhiteSpace(Problem.RouteThemeSettings))
                    {
                        try
                        {
                            layer.Themes.FromString(Problem.RouteThemeSettings);
                            layer.CurrentTheme = layer.Themes[0];
                        }
                        catch { }
                    }
                    spatialHost.LayerControl.RefreshData();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Load Overlay Result exception: " + ex.Message);
                return false;
            }
            return true;
        }
        #region Displaying Results
        private void RefreshPointLayer()
        {
            try
            {
                BrireLix.Spatial.VU.Layer layer = FindPointLayer();
                // Does nothing when the points layer does not exist; EnsurePointLayer is the
                // method that creates it.
                if (layer != null)
                {
                    // The grid is detached while the geometry column is added and rebound
                    // afterwards, so it picks up the new column.
                    pointGrid.DataSource = null;
                    Problem.AddGeometryColumn();
                    pointGrid.DataSource = Problem.PointTable;
                    layer.Data = Problem.PointTable;

                    sceneManager?.RefreshScenes();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Error occured:" + ex.Message);
            }
        }

        /// <summary>
        /// Ensure the points layer exists and shows the point table
        /// </summary>
        /// <returns>true if the layer was loaded, false otherwise</returns>
        private bool EnsurePointLayer()
        {
            // Rebinds the grid, creates the layer when absent, gives it the point table, updates
            // visibility and zooms to fit. Returns false when there is no scene manager or on an
            // exception.
            if (sceneManager == null)
                return false;

            try
            {
                pointGrid.DataSource = null;
                Problem.AddGeometryColumn();
                pointGrid.DataSource = Problem.PointTable;

                BrireLix.Spatial.VU.Layer layer = FindPointLayer();
                if (layer == null)
                {
                    layer = sceneManager.LayerSet.Add(Problem.ProjectGuid, false);
                    layer.Description = "Points";
                    // Themes saved by SavePointThemes are restored here when the layer is
                    // recreated; parse failures leave the default theme.
                    if (!string.IsNullOrWhiteSpace(Problem.PointThemeSettings))
                    {
                        try
                        {
                            layer.Themes.FromString(Problem.PointThemeSettings);
                            layer.CurrentTheme = layer.Themes[0];
                        }
                        catch { }
                    }
                    spatialHost.LayerControl.RefreshData();
                }
                layer.Data = Problem.PointTable;
                BrireLix.Spatial.VU.Filtering.Manager.UpdateLayerVisibility(layer);

                sceneManager.ActiveScene.ZoomFit(layer);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Load Overlay Result exception: " + ex.Message);
                return false;
            }
            return true;
        }
        #endregion
        /// <summary>
        /// Callback to remove the cluster layer
        /// </summary>
        private void SaveClusterThemes()
        {
            // Stores the layer's themes on the problem before removing the layer, so
            // EnsureClusterLayer can restore them when it recreates it.
            BrireLix.Spatial.VU.Layer layer = FindClusterLayer();
            if (layer != null)
            {
                Problem.ClusterThemeSettings = layer.Themes.ToString();
                layer.ParentSet.Remove(layer, true);
                spatialHost.LayerControl.RefreshData();
            }
        }

        /// <summary>
        /// Callback to remove the points layer
        /// </summary>
        private void SavePointThemes()
        {
            // Same save-then-remove step for the points layer, read back by EnsurePointLayer.
            BrireLix.Spatial.VU.Layer layer = FindPointLayer();
            if (layer != null)
            {
                Problem.PointThemeSettings = layer.Themes.ToString();
                layer.ParentSet.Remove(layer, true);
                spatialHost.LayerControl.RefreshData();
            }
        }

        /// <summary>
        /// Callback to remove the route layer
        /// </summary>
        private void SaveRouteThemes()
        {
            // Same save-then-remove step for the route layer, read back by EnsureRouteLayer.
            BrireLix.Spatial.VU.Layer layer = FindRouteLayer();
            if (layer != null)
            {
                Problem.RouteThemeSettings = layer.Themes.ToString();
                layer.ParentSet.Remove(layer, true);
                spatialHost.LayerControl.RefreshData();
            }
        }
        #region Export data
        /// <summary>
        /// Copy data from the input to a table
        /// </summary>
        private void WriteColumnToSheet(string tableName, string columnName)
        {
            try
            {
                // isLoading stays true while cells are written and is cleared in the finally
                // block.
                isLoading = true;
                spreadsheet.BeginUpdate();
                Table table = FindTableByName(tableName);
                if (table == null)
                {
                    return;
                }

                // The same name is used for the sheet header and for the PointTable column; a
                // missing sheet column writes nothing.
                int column = FindColumnIndex(table, columnName);

                if (column != -1)
                {
                    CellRange range = table.DataRange;
                    for (int row = 0; row < Problem.PointTable.Rows.Count; row++)
                    {
                        // PointTable row i goes to data row i, matching the order in which
                        // LoadInputSheet exported them. DBNull is written as an empty string, and
                        // every value is written as text.
                        object o = Problem.PointTable.Rows[row][columnName];
                        if (o == DBNull.Value)
                        {
                            o = string.Empty;
                        }
                        range[row, column].Value = o.ToString();
                    }
                }
            }
            finally
            {
                // The finally block pairs EndUpdate with BeginUpdate, also for an early return.
                spreadsheet.EndUpdate();
                isLoading = false;
            }
        }

        /// <summary>
        /// Callback to write out results details into the spreadsheet
        /// </summary>
        private void WriteVehicleColumns()
        {
            try
            {
                isLoading = true;
                spreadsheet.BeginUpdate();
                Table resultTable = FindTableByName(StringTable.gf(-1931730542));
                // A missing vehicle table or missing used column skips the vehicle flags, but the
                // point columns below are still written.
                int usedColumn = resultTable == null ? -1 : FindColumnIndex(resultTable, StringTable.gf(-1931729992));

                if (usedColumn != -1)
                {
                    CellRange dataRange = resultTable.DataRange;
                    for (int i = 0; i < Problem.VehicleUsed.Count; i++)
                    {
                        // Entry i of VehicleUsed goes to vehicle data row i.
                        dataRange[i, usedColumn].Value = Problem.VehicleUsed[i];
                    }
                }
                Table sheet = FindTableByName(StringTable.gf(-1931729299));
                if (sheet == null)
                {
                    // The early return still runs EndUpdate and clears isLoading in the finally
                    // block.
                    return;
                }
                int vehicleColumn = FindColumnIndex(sheet, Problem.PointVehicleColumn);
                int clusterColumn = FindColumnIndex(sheet, Problem.PointPoolColumn);
                CellRange range = sheet.DataRange;

                // Each point row gets its vehicle and pool values; each missing column is skipped
                // on its own.
                for (int i = 0; i < Problem.PointTable.Rows.Count; i++)
                {
                    if (vehicleColumn > -1)
                    {
                        range[i, vehicleColumn].Value = Problem.GetPointVehicle(i);
                    }
                    if (clusterColumn > -1)
                    {
                       range[i, clusterColumn].Value = Problem.GetPointPool(i);
                    }
                }
            }
            finally
            {
                spreadsheet.EndUpdate();
                isLoading = false;
            }
        }

        /// <summary>
        /// Callback to write out results details into the spreadsheet
        /// </summary>
        private void WriteClusterColumns()
        {
            try
            {
                isLoading = true;
                Table table = FindTableByName(StringTable.gf(-1931729299));
                if (table == null)
                {
                    return;
                }

                // Column positions are resolved once before the loop; a -1 entry marks a column
                // the sheet lacks.
                string[] columns = Problem.GetClusterColumns();
                int[] column = new int[columns.Length];
                for (int i = 0; i < columns.Length; i++)
                    column[i] = FindColumnIndex(table, columns[i]);

                CellRange dataRange = table.DataRange;
                spreadsheet.BeginUpdate();
                for (int i = 0; i < Problem.PointTable.Rows.Count; i++)
                {

                    for (int j = 0; j < column.Length; j++)
                    {
                        if (column[j] != -1)
                        {
                            // SetValue writes the value itself rather than its string form as in
                            // WriteColumnToSheet.
                            dataRange[i, column[j]].SetValue(Problem.GetColumnValue(Problem.PointTable.Rows[i], columns[j]));
                        }
                    }
                }
                spreadsheet.EndUpdate();
            }
            finally
            {
                isLoading = false;
            }
        }
        #endregion

        /// <summary>
        /// Start a background run over the given items, reporting progress on a timer
        /// </summary>
        private void StartStatusRun(IEnumerable<string> items)
        {
            // The context runs the items in the background and reports back through its timer
            // tick.
            SelectionContext context = new SelectionContext();
            context.Owner = this;
            context.Items = items;
            // Restarting the stopwatch makes GetStatusText show the time taken by this run.
            elapsedWatch = Stopwatch.StartNew();
            context.IsEnabled = false;
            context.Label = null;
            context.Key = null;
            // Clears the previous results before the new run starts.
            SetResults(null, null);
            mainTabs.SelectedTabPage = mainTabPage4;
            detailTabs.SelectedTabPage = detailTab;

            refreshTimer = new System.Windows.Forms.Timer() { Interval = 500 };
            refreshTimer.Tick += context.OnTimerTick;
            refreshTimer.Start();
            // Lets the tab switch paint before the background task starts.
            Application.DoEvents();

            Task.Factory.StartNew(new System.Action(context.Run));
        }

        /// <summary>
        /// Copy the grid content to the clipboard
        /// </summary>
        private void CopyGridToClipboard(GridView view, bool withHeaders)
        {
            // The header option is stored on the view, so it is set on every call to match the
            // request.
            view.OptionsClipboard.CopyColumnHeaders = withHeaders ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            view.CopyToClipboard();
        }

        // Point Information tasks

        /// <summary>
        /// Zoom to the current point
        /// </summary>
        private void ZoomToSelectedPoint()
        {
            // Find the current point
            int point = GetActiveRowIndex();
            // Works only when the active cell lies in the points table's data rows.
            if (point == -1)
                return;
			SPoint3D location = GetPointAt(point);
			if(location.IsNull)
				return;
			if(sceneManager != null)
			{
				// The point is in the router's projection and is converted to the scene's
				// projection before zooming.
				CoordinateTransformation trans = new CoordinateTransformation(Router.ProjectionWKT, sceneManager.ProjectionWKT);
				// Both corners of the box are the same point, so the zoom centres on one location.
				sceneManager.ActiveScene.Zoom(new BoundingBox(trans.Transform3D(location), trans.Transform3D(location)), true);
			}
        }

        /// <summary>
        /// Center on the current point
        /// </summary>
        private void CenterOnSelectedPoint()
        {
            // Find the current point
            int point = GetActiveRowIndex();
            if (point == -1)
                return;
            SPoint3D location = GetPointAt(point);
            if (location.IsNull)
                return;
            if (sceneManager != null)
            {
                // Moves the view centre to the converted point without changing the zoom.
                CoordinateTransformation trans = new CoordinateTransformation(Router.ProjectionWKT, sceneManager.ProjectionWKT);
                sceneManager.ActiveScene.Center = trans.Transform3D(location);
            }
        }

        /// <summary>
        /// Callback to highlight the selected points in the map scene
        /// </summary>
        private void HighlightSelectedPoints()
        {
            // Spreadsheet row offsets index the PointTable rows directly, because LoadInputSheet
            // exported the table in sheet order.
            int[] points = GetSelectedRowIndices();
            if (points.Length == 0)
                return;
            if (sceneManager != null)
            {
                foreach (int point in points)
                {
                    Geometry g = Problem.PointTable.Rows[point].GetGeometry();
                    if (g != null)
                        g.Highlighted = true;
                }
                // Raises the highlight-changed notification before redrawing the scenes.
                sceneManager.FireHighlightedChanged();
                sceneManager.RefreshScenes();
            }
        }

        /// <summary>
        /// Callback to unhighlight the selected points in the map scene
        /// </summary>
        private void UnhighlightSelectedPoints()
        {
            // Mirrors HighlightSelectedPoints and clears the flags instead.
            int[] points = GetSelectedRowIndices();
            if (points.Length == 0)
                return;
            if (sceneManager != null)
            {
                foreach (int point in points)
                {
                    Geometry g = Problem.PointTable.Rows[point].GetGeometry();
                    if (g != null)
                        g.Highlighted = false;
                }
                sceneManager.FireHighlightedChanged();
                sceneManager.RefreshScenes();
            }
        }

        #region Result Settings

        /// <summary>
        /// Show the whole route pair selected
        /// </summary>
        private void ZoomToRoute(object sender, EventArgs e)
        {
            if (sceneManager != null)
            {
                // The route is the straight line between the two points of the focused pair, and
                // the zoom fits its bounds.
                LineString l = BuildSelectedRoute();
                sceneManager.ActiveScene.Zoom(l.Bounds(), true);
            }
        }

        /// <summary>
        /// Get the geometry of the entire route
        /// </summary>
        private LineString BuildSelectedRoute()
        {
            Tuple<int, int> ndi = GetFocusedRowPair();
            // The geometries come in the scene's projection, so the line needs no further
            // conversion.
            return new LineString(new Point[]{Problem.GetPointGeometry(ndi.Item1, sceneManager.ProjectionWKT),
                                                Problem.GetPointGeometry(ndi.Item2, sceneManager.ProjectionWKT)});
        }

        /// <summary>
        /// Center the selected itinerary
        /// </summary>
        private void CenterOnRoute(object sender, EventArgs e)
        {
            if (sceneManager != null)
            {
                LineString l = BuildSelectedRoute();
                // Centres on the midpoint of the line, with Z set to 0.
                sceneManager.ActiveScene.Center = new SPoint3D(l.Centroid().X, l.Centroid().Y, 0);
            }
        }

        /// <summary>
        /// Callback to highlight the selected rows in the map scene
        /// </summary>
        private void HighlightSelectedRows(object sender, EventArgs e)
        {
            if (sceneManager != null)
            {
                // GetSelectedRows returns grid row handles, which GetDataRow maps back to the
                // point table's rows.
                int[] rows = pointGridView.GetSelectedRows();
                // Without a geometry column there is nothing to highlight, so a message is shown
                // and no rows change.
                if (Problem.PointTable.GetGeometryColumn()==null)
                {
                   System.Windows.Forms.MessageBox.Show("No geometry column found in the point table!");
                    return;
                }

                foreach (int row in rows)
                {
                    Geometry g = pointGridView.GetDataRow(row).GetGeometry();
                    g.Highlighted = true;
                }
                // Redraws before raising the highlight-changed notification, the opposite order to
                // HighlightSelectedPoints.
                sceneManager.RefreshScenes();
                sceneManager.FireHighlightedChanged();
            }
        }
        #endregion // Result callbacks
    }
}
