/*
 * Loads a table of origin and destination coordinates from a file or the clipboard into a grid,
 * guesses which columns hold the four coordinates, and routes every row through the assigned
 * Router on a background task. Both import paths end in LoadCsv(CsvFile), which copies the rows
 * into _dataTableToImport, rebinds the grid and refills four column pickers. OnRouteClick then
 * reads the pickers' indexes, routes rows in parallel and writes the two router totals back into
 * added columns. Progress lives in two status fields, readable only through GetStatusText and
 * GetProgress. Router must be set and a table loaded before routing starts.
 */
using BrireLix.Spatial;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace RoutingDBControls
{
    /// <summary>
    /// Control for bulk routing routings
    /// </summary>
    public class ucBulkRouting : UserControl, IRoutingControl
    {
        /// <summary>
        /// Read by DisplayRouterSettings, which checks it for null, and by OnRouteClick and Cancel,
        /// which dereference it directly.
        /// </summary>
        private Router _router;
        private SpatialVUScene _scene;
        /// <summary>
        /// Written through modifyStatus by both the UI thread and the routing task; nothing in this
        /// class raises an event when it changes.
        /// </summary>
        private string _statusText = string.Empty;
        private int _statusProgress;
        /// <summary>
        /// Replaced on every load, and it is the same instance the grid is bound to, so result
        /// columns added by OnRouteClick show up in the grid.
        /// </summary>
        private DataTable _dataTableToImport;
        private bool _cancelVisible;
        /// <summary>
        /// Reset at the start of each run, set by Cancel, and checked by every parallel iteration
        /// before it touches its row.
        /// </summary>
        private bool _cancelRouting;

        public ucBulkRouting()
        {
            InitializeComponent();
            // Index 0 runs routing with walk false and index 1 with walk true; OnRouteClick tests
            // only for index 1.
            comboWalkDrive.SelectedIndex = 0;
        }

        #region IRoutingControl Members

        public string Heading { get { return "Bulk Routing"; } }

        public Router Router
        {
            get { return _router; }
            set
            {
                _router = value;
            }
        }

        /// <summary>
        /// Renames the two mode entries after the router's variables and adds units in parentheses
        /// when present, so name "Distance" with units "km" becomes "Distance (km)". The combo must
        /// already hold two items, which InitializeComponent adds.
        /// </summary>
        public void DisplayRouterSettings()
        {
            if (Router == null) return;

            string f = Router.FirstVariableName;
            if (!String.IsNullOrWhiteSpace(Router.FirstVariableUnits))
                f = f + " (" + Router.FirstVariableUnits + ")";
            comboWalkDrive.Items[0] = f;

            string s = Router.SecondVariableName;
            if (!String.IsNullOrWhiteSpace(Router.SecondVariableUnits))
                s = s + " (" + Router.SecondVariableUnits + ")";
            comboWalkDrive.Items[1] = s;
        }

        public SpatialVUScene Scene
        {
            get { return _scene; }
            set { _scene = value; }
        }

        #endregion

        private void modifyStatus(string s, int p)
        {
            _statusText = s; _statusProgress = p;
        }

        /// <summary>
        /// Get column collection
        /// </summary>
        private List<DataColumn> GetColumns()
        {
            // A new list is built for each caller so that each picker has its own data source;
            // binding one list to several combos would make them share a currency manager and move
            // their selections together.
            List<DataColumn> c = new List<DataColumn>();
            foreach (DataColumn col in _dataTableToImport.Columns)
                c.Add(col);
            return c;
        }

        /// <summary>
        /// Returns false only when opening or reading throws, after showing the message; it returns
        /// true both after a load and when the dialog is dismissed.
        /// </summary>
        public bool LoadCsv()
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Title = "Import Data";
                ofd.Filter = "Tab Separated Values (*.TXT)|*.txt|Comma Separated Values (*.CSV)|*.csv|All files (*.*)|*.*";
                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    using (CsvFile csv = new CsvFile())
                    {
                        csv.Open(ofd.FileName);
                        LoadCsv(csv);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Error importing data" + ex.Message);
                return false;
            }
            return true;
        }

        private void LoadCsv(CsvFile csv)
        {
            // Clone copies the schema without rows, and the rows are then copied across one by
            // one, so the table still holds its data after the caller disposes the CsvFile. Read
            // returns null at the end of the input.
            _dataTableToImport = csv.DataTable.Clone();

            while (csv.Read() != null)
            {
                _dataTableToImport.Rows.Add(csv.CurrentRow.ItemArray);
            }

            // Clearing the data source and the view's columns first makes the grid build its
            // columns from the new table's schema instead of keeping the previous table's.
            gridControlData.DataSource = null;
            (gridView.Columns as GridColumnCollection).Clear();

            gridControlData.DataSource = _dataTableToImport;
            comboLatColumn.DataSource = GetColumns();
            comboLongColumn.DataSource = GetColumns();
            comboLatColumn15.DataSource = GetColumns();
            comboLongColumn15.DataSource = GetColumns();

            // Each picker tries its prefixes in order and keeps the first match, so "lat" also
            // catches "Latitude". Origin and destination share the fallbacks "y" and "x": a table
            // with only X and Y columns sets both pairs to the same columns.
            SelectItemByName(comboLatColumn, "lat");
            if (comboLatColumn.SelectedIndex == -1)
                SelectItemByName(comboLatColumn, "origlat");
            if (comboLatColumn.SelectedIndex == -1)
                SelectItemByName(comboLatColumn, "startlat");
            if (comboLatColumn.SelectedIndex == -1)
                SelectItemByName(comboLatColumn, "y");

            SelectItemByName(comboLongColumn, "long");
            if (comboLongColumn.SelectedIndex == -1)
                SelectItemByName(comboLongColumn, "longitude");
            if (comboLongColumn.SelectedIndex == -1)
                SelectItemByName(comboLongColumn, "lng");
            if (comboLongColumn.SelectedIndex == -1)
                SelectItemByName(comboLongColumn, "x");

            SelectItemByName(comboLatColumn15, "destlat");
            if (comboLatColumn15.SelectedIndex == -1)
                SelectItemByName(comboLatColumn15, "endlat");
            if (comboLatColumn15.SelectedIndex == -1)
                SelectItemByName(comboLatColumn15, "finishlat");
            if (comboLatColumn15.SelectedIndex == -1)
                SelectItemByName(comboLatColumn15, "y");

            SelectItemByName(comboLongColumn15, "destlong");
            if (comboLongColumn15.SelectedIndex == -1)
                SelectItemByName(comboLongColumn15, "destlng");
            if (comboLongColumn15.SelectedIndex == -1)
                SelectItemByName(comboLongColumn15, "lng");
            if (comboLongColumn15.SelectedIndex == -1)
                SelectItemByName(comboLongColumn15, "x");
        }

        /// <summary>
        /// Scans the items in column order and selects the first whose name starts with the prefix,
        /// ignoring case. With no match it sets index -1, which the callers test to try their next
        /// prefix. The items must be DataColumn objects, as supplied by GetColumns.
        /// </summary>
        private static void SelectItemByName(ComboBox comboBox, string startingName)
        {
            foreach (DataColumn c in comboBox.Items)
            {
                if (c != null && c.ColumnName.StartsWith(startingName, StringComparison.CurrentCultureIgnoreCase))
                {
                    comboBox.SelectedItem = c;
                    return;
                }
            }
            comboBox.SelectedIndex = -1;
        }

        private void OnLoadCsv(object sender, EventArgs e)
        {
            LoadCsv();
        }

        /// <summary>
        /// Writes every column of the grid's table, in table order, to the chosen file. It needs a
        /// table to be loaded, because it reads the grid's data source directly.
        /// </summary>
        public void SaveCSV()
        {
            SaveFileDialog ofd = new SaveFileDialog();
            ofd.Title = "Import Data";
            ofd.Filter = "Tab Separated Values (*.TXT)|*.txt|Comma Separated Values (*.CSV)|*.csv|All files (*.*)|*.*";
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                modifyStatus("Saving to " + ofd.FileName, 1);
                DataTable table = gridControlData.DataSource as DataTable;
                // Lists every column index in order, so three columns give {0, 1, 2}.
                int[] columnIndicies = new int[table.Columns.Count];
                for (int i = 0; i < table.Columns.Count; i++)
                    columnIndicies[i] = i;
                var writer = System.IO.File.CreateText(ofd.FileName);
                table.WriteCSV(columnIndicies, writer);
                modifyStatus("File saved", 0);
            }
        }

        private void OnSaveCsv(object sender, EventArgs e)
        {
            SaveCSV();
        }

        protected void OnCancelVisible (bool visible) 
        {
            _cancelVisible = visible;
        }

        public void Cancel()
        {
            Router.CancelRouting();
            _cancelRouting = true;
        }

        /// <summary>
        /// Blank clipboard text shows an error and leaves the current table alone. Any other text
        /// needs the user's confirmation and is then parsed as UTF-8 through the same CsvFile path
        /// as a file import.
        /// </summary>
        private void ImportDataFromClipboard()
        {
            string text = Clipboard.GetText();
            if (String.IsNullOrWhiteSpace(text))
            {
                ucRoutingPresentation.ShowError("No data in the clipboard");
                return;
            }

            if (System.Windows.Forms.MessageBox.Show("This will clear all existing routing data. Proceed?", "Import Data", MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.Yes)
                return;

            try
            {
                MemoryStream stream = new MemoryStream(new UTF8Encoding().GetBytes(text));
                using (CsvFile csv = new CsvFile())
                {
                    csv.Open(stream, 512000);
                    LoadCsv(csv);
                }
            }
            catch (Exception ex)
            {
                ucRoutingPresentation.ShowError("Error importing data" + ex.Message);
            }
        }

        private void OnImportClipboard(object sender, EventArgs e)
        {
            ImportDataFromClipboard();
        }

        private void OnCopyButtonClick(object sender, EventArgs e)
        {
            // The header option stays set on the view, so each copy handler sets it explicitly
            // before copying.
            gridView.OptionsBehavior.CopyToClipboardWithColumnHeaders = true;
            gridView.CopyToClipboard();
        }

        private void OnCopyButtonNoHeadersClick(object sender, EventArgs e)
        {
            gridView.OptionsBehavior.CopyToClipboardWithColumnHeaders = false ;
            gridView.CopyToClipboard();
        }

        private void OnRouteClick(object sender, EventArgs e)
        {
            // Cleared first so that a Cancel from an earlier run does not stop this one.
            _cancelRouting = false;
            if (Router.NodeCount == 0)
            {
                MessageBox.Show("No network loaded for routing");
                return;
            }

            // A picker's SelectedIndex is used as the column index into each row. This holds
            // because each picker's items are the table's columns in order, and Columns.Add
            // appends, so adding result columns leaves earlier indexes unchanged.
            int latColumnIndex = comboLatColumn.SelectedIndex;
            int longColumnIndex = comboLongColumn.SelectedIndex;
            int latColumnIndex15 = comboLatColumn15.SelectedIndex;
            int longColumnIndex15 = comboLongColumn15.SelectedIndex;
            
            if (latColumnIndex == -1 ||
                longColumnIndex == -1 ||
                latColumnIndex15 == -1 ||
                longColumnIndex15 == -1)
            {
                MessageBox.Show("Please first select the columns with the latitude & longitude data points");
                return;
            }
            
            // Columns to store the routing totals of both router variables
            string DriveDistanceColumnName = Router.FirstVariableName;
            string DriveTimeColumnName = Router.SecondVariableName;
            // Columns are added only when missing, so a rerun overwrites the previous totals. If
            // an input column already has a variable's name, that column is reused and
            // overwritten.
            if (!_dataTableToImport.Columns.Contains(DriveDistanceColumnName))
                _dataTableToImport.Columns.Add(DriveDistanceColumnName, typeof(float));
            if (!_dataTableToImport.Columns.Contains(DriveTimeColumnName))
                _dataTableToImport.Columns.Add(DriveTimeColumnName, typeof(float));

            int driveColumnIndex = _dataTableToImport.Columns.IndexOf(DriveDistanceColumnName) ;
            int timeColumnIndex =_dataTableToImport.Columns.IndexOf(DriveTimeColumnName) ;

            // The spinner ranges from 0 to 32 and defaults to 1. A value of 0 becomes -1, which
            // ParallelOptions takes as no limit on concurrency.
            int numParallelTasks = (int)numericMaxDegreesOfParalellism.Value;
            if (numParallelTasks == 0)
                numParallelTasks = -1; //maximize

            ParallelOptions parallelOptions = new ParallelOptions();
            parallelOptions.MaxDegreeOfParallelism = numParallelTasks;

            bool walk = comboWalkDrive.SelectedIndex == 1;

            List<RouteRecord> routes = new List<RouteRecord>();
            // Returns at once. The work runs on a thread-pool task and reports back only through
            // the status fields and the final Invoke.
            Task.Factory.StartNew(() =>
                {
                    Dictionary<string, Dictionary<string, List<int>>> lookup = null;
                    List<List<RouteResult>> results = null;
                    
                    int NumGood = 0;
                    int NumBad = 0;
                    int NumCancelled = 0;
                    int missingData = 0;

                    DataTable table = gridControlData.DataSource as DataTable;
                    // One null slot is made for each row, so each iteration writes only its own
                    // index and the list needs no lock. A slot still null at the end marks a row
                    // with no result.
                    results = new List<List<RouteResult>>(new List<RouteResult>[table.Rows.Count]);
                    Stopwatch sw = Stopwatch.StartNew();
                    
                    modifyStatus("Caching network...", 1);
                    
                    // The cache is rewarmed and the lat/long lookup fetched once, before any row
                    // is routed.
                    Router.RewarmCache();
                    _router.GetLatLong(out lookup);
                    
                    modifyStatus("Calculating...", 1);

                    Parallel.For(0, table.Rows.Count, parallelOptions, (i, ftl) =>
                    {
                        // Stop prevents further iterations from starting; rows that are already
                        // running finish their GetRoute call.
                        if (_cancelRouting)
                        {
                            ftl.Stop();
                            return;
                        }
                        DataRow row = table.Rows[i];
                        try
                        {
                            // Cells are cast straight to double, so a cell holding a string or
                            // DBNull throws InvalidCastException and is counted by the catch under
                            // NumCancelled.
                            double x0 = (double)row[latColumnIndex],
                                   y0 = (double)row[longColumnIndex],
                                   x1 = (double)row[latColumnIndex15],
                                   y1 = (double)row[longColumnIndex15];
                            // A coordinate of exactly zero marks the row as missing data. For
                            // example, an origin latitude of 0 skips routing, and both total cells
                            // stay empty.
                            if (x0 == 0 || y0 == 0 || x1 == 0 || y1 == 0)
                            {
                                missingData++;
                                return;
                            }
                            RouteResult rr = Router.GetRoute(x0, y0, x1, y1, 0, 0, walk);
                            results[i] =
                            new List<BrireLix.Spatial.RoutingDB.RouteResult> { rr };
                            // Interlocked is used because the iterations update these counters
                            // concurrently.
                            if (rr.IsRouted)
                            {
                                Interlocked.Increment(ref NumGood);
                            }
                            else
                            {
                                Interlocked.Increment(ref NumBad);
                            }
                        }
                        catch
                        {
                            Interlocked.Increment(ref NumCancelled);
                        }

                        // Status is refreshed when routed plus unrouted rows reach a multiple of
                        // 500, e.g. 1500 of 6000 rows gives 100 * 1500 / 6000 = 25 percent.
                        // Skipped and failed rows do not advance this count.
                        if ((NumGood + NumBad) % 500 == 0)
                        {
                            modifyStatus(NumGood + NumBad + " of " + table.Rows.Count + " rows processed", (int)(100 * (NumGood + NumBad) / (float)table.Rows.Count));
                        }
                    });

                    // The results go into the added columns on the control's thread, which owns the
                    // grid bound to the table. Skipped rows and rows that threw stay empty; a row with
                    // no route gets the router's -1.
                    Invoke(new Action(() =>
                    {
                        for (int i = 0; i < results.Count; i++)
                            if (results[i] != null)
                            {
                                // Weight fills the first variable's column and AdditionalWeight
                                // the second's, matching the names taken from FirstVariableName
                                // and SecondVariableName.
                                table.Rows[i][driveColumnIndex] = results[i][0].Weight;
                                table.Rows[i][timeColumnIndex] = results[i][0].AdditionalWeight;
                            }
                    }));

                    // Only the routed count is reported; unrouted, skipped and failed rows appear
                    // only as empty or -1 cells.
                    modifyStatus("Complete - " + NumGood.ToString() + " successfully routed", 0);
                });
        }

        /// <summary>
        /// Gives the loaded table to the pivot form. On OK, it pivots by the chosen row, column and
        /// result indexes and passes the array to ucRoutingPresentation.CreateSheet under the
        /// chosen sheet name.
        /// </summary>
        private void OnPivotData(object sender, EventArgs e)
        {
            RoutingDBControls.ExcelOutput.frmPivotData frm = new RoutingDBControls.ExcelOutput.frmPivotData();
            frm.DataTable = _dataTableToImport;
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    var arr = _dataTableToImport.Pivot(frm.RowIndex, frm.ColIndex, frm.ResultIndex);
                    ucRoutingPresentation.CreateSheet(arr, frm.SheetName);
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("Error importing data" + ex.Message);
                }
            }
        }

        public bool GetCancelVisibility()
        {
            return _cancelVisible;
        }

        public string GetStatusText()
        {
            return _statusText;
        }

        public int GetProgress()
        {
            return _statusProgress;
        }

        private void OnGridDataSourceChanged(object sender, EventArgs e)
        {
            // Runs on every rebind and gives all current view columns a number format whose
            // decimal separator comes from StringTable.
            NumberFormatInfo format = new NumberFormatInfo() { NumberDecimalSeparator = StringTable.gf(-1931710795) };
            foreach (GridColumn column in gridView.Columns)
                column.DisplayFormat.Format = format;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the child controls and wires their events. The Route button goes to OnRouteClick,
        /// the grid's context menu items go to the import, load, copy, save and pivot handlers, and
        /// the view's DataSourceChanged goes to OnGridDataSourceChanged. The view is read-only,
        /// with grouping and sorting turned off.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucBulkRouting));
            this.comboWalkDrive = new System.Windows.Forms.ComboBox();
            this.numericMaxDegreesOfParalellism = new System.Windows.Forms.NumericUpDown();
            this.labelParallelism = new System.Windows.Forms.Label();
            this.buttonRoute = new System.Windows.Forms.Button();
            this.comboLongColumn = new System.Windows.Forms.ComboBox();
            this.labelLongColumn = new System.Windows.Forms.Label();
            this.comboLatColumn = new System.Windows.Forms.ComboBox();
            this.labelLatColumn = new System.Windows.Forms.Label();
            this.gridControlData = new DevExpress.XtraGrid.GridControl();
            this.contextMenuGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.importClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadCsvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyWithHeadersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyNoHeadersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveCsvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.pivotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.comboLongColumn15 = new System.Windows.Forms.ComboBox();
            this.labelLongColumn15 = new System.Windows.Forms.Label();
            this.comboLatColumn15 = new System.Windows.Forms.ComboBox();
            this.labelLatColumn15 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericMaxDegreesOfParalellism)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlData)).BeginInit();
            this.contextMenuGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            this.SuspendLayout();
            // 
            // comboWalkDrive
            // 
            this.comboWalkDrive.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboWalkDrive.FormattingEnabled = true;
            this.comboWalkDrive.Items.AddRange(new object[] {
            StringTable.gf(-1931706797),
            StringTable.gf(-1931706378)});
            this.comboWalkDrive.Location = new System.Drawing.Point(330, 110);
            this.comboWalkDrive.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.comboWalkDrive.Name = StringTable.gf(-1931725491);
            this.comboWalkDrive.Size = new System.Drawing.Size(302, 33);
            this.comboWalkDrive.TabIndex = 50;
            // 
            // numericMaxDegreesOfParalellism
            // 
            this.numericMaxDegreesOfParalellism.Location = new System.Drawing.Point(184, 110);
            this.numericMaxDegreesOfParalellism.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.numericMaxDegreesOfParalellism.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.numericMaxDegreesOfParalellism.Name = StringTable.gf(-1931725465);
            this.numericMaxDegreesOfParalellism.Size = new System.Drawing.Size(82, 31);
            this.numericMaxDegreesOfParalellism.TabIndex = 49;
            this.numericMaxDegreesOfParalellism.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelParallelism
            // 
            this.labelParallelism.AutoSize = true;
            this.labelParallelism.Location = new System.Drawing.Point(8, 115);
            this.labelParallelism.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelParallelism.Name = StringTable.gf(-1931725464);
            this.labelParallelism.Size = new System.Drawing.Size(170, 25);
            this.labelParallelism.TabIndex = 48;
            this.labelParallelism.Text = StringTable.gf(-1931725158);
            // 
            // buttonRoute
            // 
            this.buttonRoute.Location = new System.Drawing.Point(14, 160);
            this.buttonRoute.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.buttonRoute.Name = StringTable.gf(-1931725131);
            this.buttonRoute.Size = new System.Drawing.Size(246, 40);
            this.buttonRoute.TabIndex = 47;
            this.buttonRoute.Text = StringTable.gf(-1931725152);
            this.buttonRoute.UseVisualStyleBackColor = true;
            this.buttonRoute.Click += new System.EventHandler(this.OnRouteClick);
            // 
            // comboLongColumn
            // 
            this.comboLongColumn.DisplayMember = StringTable.gf(-1931713802);
            this.comboLongColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboLongColumn.FormattingEnabled = true;
            this.comboLongColumn.Location = new System.Drawing.Point(478, 6);
            this.comboLongColumn.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.comboLongColumn.Name = StringTable.gf(-1931725104);
            this.comboLongColumn.Size = new System.Drawing.Size(154, 33);
            this.comboLongColumn.TabIndex = 46;
            // 
            // labelLongColumn
            // 
            this.labelLongColumn.AutoSize = true;
            this.labelLongColumn.Location = new System.Drawing.Point(338, 12);
            this.labelLongColumn.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelLongColumn.Name = StringTable.gf(-1931712933);
            this.labelLongColumn.Size = new System.Drawing.Size(132, 25);
            this.labelLongColumn.TabIndex = 45;
            this.labelLongColumn.Text = StringTable.gf(-1931725118);
            // 
            // comboLatColumn
            // 
            this.comboLatColumn.DisplayMember = StringTable.gf(-1931713802);
            this.comboLatColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboLatColumn.FormattingEnabled = true;
            this.comboLatColumn.Location = new System.Drawing.Point(166, 6);
            this.comboLatColumn.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.comboLatColumn.Name = StringTable.gf(-1931725071);
            this.comboLatColumn.Size = new System.Drawing.Size(156, 33);
            this.comboLatColumn.TabIndex = 44;
            // 
            // labelLatColumn
            // 
            this.labelLatColumn.AutoSize = true;
            this.labelLatColumn.Location = new System.Drawing.Point(8, 12);
            this.labelLatColumn.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelLatColumn.Name = StringTable.gf(-1931713959);
            this.labelLatColumn.Size = new System.Drawing.Size(149, 25);
            this.labelLatColumn.TabIndex = 43;
            this.labelLatColumn.Text = StringTable.gf(-1931725085);
            // 
            // gridControlData
            // 
            this.gridControlData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControlData.ContextMenuStrip = this.contextMenuGrid;
            this.gridControlData.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.gridControlData.Location = new System.Drawing.Point(14, 213);
            this.gridControlData.MainView = this.gridView;
            this.gridControlData.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.gridControlData.Name = StringTable.gf(-1931725281);
            this.gridControlData.Size = new System.Drawing.Size(622, 660);
            this.gridControlData.TabIndex = 42;
            this.gridControlData.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // contextMenuGrid
            // 
            this.contextMenuGrid.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.contextMenuGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importClipboardToolStripMenuItem,
            this.loadCsvToolStripMenuItem,
            this.toolStripSeparator2,
            this.copyToolStripMenuItem,
            this.saveCsvToolStripMenuItem,
            this.toolStripSeparator1,
            this.pivotToolStripMenuItem});
            this.contextMenuGrid.Name = StringTable.gf(-1931725311);
            this.contextMenuGrid.Size = new System.Drawing.Size(330, 206);
            // 
            // importClipboardToolStripMenuItem
            // 
            this.importClipboardToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.gf(-1931725264))));
            this.importClipboardToolStripMenuItem.Name = StringTable.gf(-1931725267);
            this.importClipboardToolStripMenuItem.Size = new System.Drawing.Size(329, 38);
            this.importClipboardToolStripMenuItem.Text = StringTable.gf(-1931725220);
            this.importClipboardToolStripMenuItem.Click += new System.EventHandler(this.OnImportClipboard);
            // 
            // loadCsvToolStripMenuItem
            // 
            this.loadCsvToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.gf(-1931725197))));
            this.loadCsvToolStripMenuItem.Name = StringTable.gf(-1931725202);
            this.loadCsvToolStripMenuItem.Size = new System.Drawing.Size(329, 38);
            this.loadCsvToolStripMenuItem.Text = StringTable.gf(-1931724909);
            this.loadCsvToolStripMenuItem.Click += new System.EventHandler(this.OnLoadCsv);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = StringTable.gf(-1931724928);
            this.toolStripSeparator2.Size = new System.Drawing.Size(326, 6);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyWithHeadersToolStripMenuItem,
            this.copyNoHeadersToolStripMenuItem});
            this.copyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.gf(-1931724890))));
            this.copyToolStripMenuItem.Name = StringTable.gf(-1931724853);
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(329, 38);
            this.copyToolStripMenuItem.Text = StringTable.gf(-1931725038);
            // 
            // copyWithHeadersToolStripMenuItem
            // 
            this.copyWithHeadersToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.copyWithHeadersToolStripMenuItem.Name = StringTable.gf(-1931725046);
            this.copyWithHeadersToolStripMenuItem.Size = new System.Drawing.Size(294, 38);
            this.copyWithHeadersToolStripMenuItem.Text = StringTable.gf(-1931725015);
            this.copyWithHeadersToolStripMenuItem.Click += new System.EventHandler(this.OnCopyButtonClick);
            // 
            // copyNoHeadersToolStripMenuItem
            // 
            this.copyNoHeadersToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.copyNoHeadersToolStripMenuItem.Name = StringTable.gf(-1931724988);
            this.copyNoHeadersToolStripMenuItem.Size = new System.Drawing.Size(294, 38);
            this.copyNoHeadersToolStripMenuItem.Text = StringTable.gf(-1931724946);
            this.copyNoHeadersToolStripMenuItem.Click += new System.EventHandler(this.OnCopyButtonNoHeadersClick);
            // 
            // saveCsvToolStripMenuItem
            // 
            this.saveCsvToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.gf(-1931726696))));
            this.saveCsvToolStripMenuItem.Name = StringTable.gf(-1931726669);
            this.saveCsvToolStripMenuItem.Size = new System.Drawing.Size(329, 38);
            this.saveCsvToolStripMenuItem.Text = StringTable.gf(-1931726688);
            this.saveCsvToolStripMenuItem.Click += new System.EventHandler(this.OnSaveCsv);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = StringTable.gf(-1931726626);
            this.toolStripSeparator1.Size = new System.Drawing.Size(326, 6);
            // 
            // pivotToolStripMenuItem
            // 
            this.pivotToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.gf(-1931726604))));
            this.pivotToolStripMenuItem.Name = StringTable.gf(-1931726822);
            this.pivotToolStripMenuItem.Size = new System.Drawing.Size(329, 38);
            this.pivotToolStripMenuItem.Text = StringTable.gf(-1931726810);
            this.pivotToolStripMenuItem.Click += new System.EventHandler(this.OnPivotData);
            // 
            // gridView
            // 
            this.gridView.GridControl = this.gridControlData;
            this.gridView.Name = StringTable.gf(-1931726765);
            this.gridView.OptionsBehavior.Editable = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsSelection.MultiSelect = true;
            this.gridView.OptionsView.ShowAutoFilterRow = true;
            this.gridView.OptionsView.ShowFooter = true;
            this.gridView.DataSourceChanged += new System.EventHandler(this.OnGridDataSourceChanged);
            // 
            // comboLongColumn15
            // 
            this.comboLongColumn15.DisplayMember = StringTable.gf(-1931713802);
            this.comboLongColumn15.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboLongColumn15.FormattingEnabled = true;
            this.comboLongColumn15.Location = new System.Drawing.Point(478, 58);
            this.comboLongColumn15.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.comboLongColumn15.Name = StringTable.gf(-1931726779);
            this.comboLongColumn15.Size = new System.Drawing.Size(154, 33);
            this.comboLongColumn15.TabIndex = 54;
            // 
            // labelLongColumn15
            // 
            this.labelLongColumn15.AutoSize = true;
            this.labelLongColumn15.Location = new System.Drawing.Point(338, 63);
            this.labelLongColumn15.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelLongColumn15.Name = StringTable.gf(-1931706902);
            this.labelLongColumn15.Size = new System.Drawing.Size(108, 25);
            this.labelLongColumn15.TabIndex = 53;
            this.labelLongColumn15.Text = StringTable.gf(-1931726775);
            // 
            // comboLatColumn15
            // 
            this.comboLatColumn15.DisplayMember = StringTable.gf(-1931713802);
            this.comboLatColumn15.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboLatColumn15.FormattingEnabled = true;
            this.comboLatColumn15.Location = new System.Drawing.Point(166, 58);
            this.comboLatColumn15.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.comboLatColumn15.Name = StringTable.gf(-1931726746);
            this.comboLatColumn15.Size = new System.Drawing.Size(156, 33);
            this.comboLatColumn15.TabIndex = 52;
            // 
            // labelLatColumn15
            // 
            this.labelLatColumn15.AutoSize = true;
            this.labelLatColumn15.Location = new System.Drawing.Point(8, 63);
            this.labelLatColumn15.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelLatColumn15.Name = StringTable.gf(-1931707367);
            this.labelLatColumn15.Size = new System.Drawing.Size(125, 25);
            this.labelLatColumn15.TabIndex = 51;
            this.labelLatColumn15.Text = StringTable.gf(-1931726742);
            // 
            // ucBulkRouting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboLongColumn15);
            this.Controls.Add(this.labelLongColumn15);
            this.Controls.Add(this.comboLatColumn15);
            this.Controls.Add(this.labelLatColumn15);
            this.Controls.Add(this.comboWalkDrive);
            this.Controls.Add(this.numericMaxDegreesOfParalellism);
            this.Controls.Add(this.labelParallelism);
            this.Controls.Add(this.buttonRoute);
            this.Controls.Add(this.comboLongColumn);
            this.Controls.Add(this.labelLongColumn);
            this.Controls.Add(this.comboLatColumn);
            this.Controls.Add(this.labelLatColumn);
            this.Controls.Add(this.gridControlData);
            this.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.Name = StringTable.gf(-1931726440);
            this.Size = new System.Drawing.Size(644, 873);
            ((System.ComponentModel.ISupportInitialize)(this.numericMaxDegreesOfParalellism)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlData)).EndInit();
            this.contextMenuGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox comboWalkDrive;
        /// <summary>
        /// Its value sets the degree of parallelism for OnRouteClick.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericMaxDegreesOfParalellism;
        private System.Windows.Forms.Label labelParallelism;
        private System.Windows.Forms.Button buttonRoute;
        private System.Windows.Forms.ComboBox comboLongColumn;
        private System.Windows.Forms.Label labelLongColumn;
        private System.Windows.Forms.ComboBox comboLatColumn;
        private System.Windows.Forms.Label labelLatColumn;
        /// <summary>
        /// Bound to _dataTableToImport by LoadCsv; SaveCSV and the routing task read the table back
        /// through its DataSource.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gridControlData;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private System.Windows.Forms.ComboBox comboLongColumn15;
        private System.Windows.Forms.Label labelLongColumn15;
        private System.Windows.Forms.ComboBox comboLatColumn15;
        private System.Windows.Forms.Label labelLatColumn15;
        private System.Windows.Forms.ContextMenuStrip contextMenuGrid;
        private System.Windows.Forms.ToolStripMenuItem importClipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadCsvToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyWithHeadersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyNoHeadersToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem pivotToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem saveCsvToolStripMenuItem;

        internal sealed class RouteRecord
        {
            private string _firstKey;
            private string _secondKey;
            private int _index;
        }
    }
}
