/*
 * Fills chosen worksheet columns with attribute values from classification tables, matched against
 * the geometry of each row of TableToClassify. The caller sets Scene and TableToClassify and then
 * calls SetRanges. The user then checks layers or adds shapefiles, which fills the lookup of
 * source column names, and pairs sheet columns with them. Classify reads the sheet block into
 * sheetData on the UI thread and runs Process on a background task. For each source table, Process
 * builds a ContainsClassifier and fills sheetData in parallel through ProcessLayer, then writes
 * the block back through BeginInvoke. The progress counters are shared with the timer, and the
 * tab, shapefile list and column choices persist in the settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using BrireLix.OfficeTools;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using System.Threading;
using System.Threading.Tasks;

namespace SpatialXL
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class frmClassifyByInclusion: Form
    {
        /// <summary>
        /// Null while idle. cmdClassify_Click uses it to choose between starting and cancelling,
        /// and Process resets it to null when it ends.
        /// </summary>
        private Task task = null;
        /// <summary>
        /// Written by the worker threads and read by tmrProgress_Tick on the UI thread.
        /// </summary>
        private long processCount = 0;
        private long processTotal = 1;
        private SpatialVUScene _Scene = null;
        /// <summary>
        /// Each row carries its worksheet row number in field 1 and a geometry read through
        /// GetGeometry.
        /// </summary>
        private DataTable _TableToClassify = null;
        private int _StartCol;
        private int _EndCol;
        /// <summary>
        /// A flat list of 1-based inclusive start/end row pairs, for example 5,9,12,14.
        /// </summary>
        private IList<int> _RowRanges;
        /// <summary>
        /// Set from the table's Excel loader in SetRanges. Both stay 0 when the table belongs to no
        /// layer.
        /// </summary>
        private int _DTStartColumn;
        private int _DTEndColumn;
        /// <summary>
        /// Holds the values of sheetRange for the run. Worker threads overwrite cells in it, and it
        /// is written back only on success.
        /// </summary>
        private object[,] sheetData;
        private Microsoft.Office.Interop.Excel.Range sheetRange;
        private TaskFactory taskFactory = new TaskFactory();
        /// <summary>
        /// A new source is created for each run, so a Cancel press affects only the current task.
        /// </summary>
        private CancellationTokenSource tokenSource;

        private IContainer components = null;
        private TabControl tabUsing;
        private TabPage tpByLayer;
        private Label label1;
        private TabPage tpByShapeFile;
        private Button cmdBrowseShape;
        private GridControl gdColumns;
        private GridView gvColumns;
        private CheckBox chkUseSelected;
        private Button cmdClassify;
        private ProgressBar pgMain;
        private Label lblShapeFilePrompt;
        private GridColumn gcColumn;
        private GridColumn gcClassifyColumn;
        private System.Windows.Forms.Timer tmrProgress;
        private RepositoryItemGridLookUpEdit repGLookup;
        private GridView repositoryItemGridLookUpEdit1View;
        private Label label3;
        private TextBox txtWorksheet;
        private CheckedListBox cbUsingLayer;
        private Button cmdRemoveShape;
        private ListBox listBoxShapeFiles;

        public frmClassifyByInclusion()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting this property replaces the checkable layer list. A null scene leaves the list
        /// empty.
        /// </summary>
        public SpatialVUScene Scene
        {
            get { return _Scene; }
            set
            {
                // The list is cleared first, so layers from a previous scene never remain.
                this.cbUsingLayer.Items.Clear();
                _Scene = value;
                if (_Scene != null)
                {
                    // The items are copied into a new list before the loop, so the checked list
                    // shows a stable snapshot of the layers.
                    foreach (Layer l in new List<Layer>(_Scene.Layers.ItemsPlusDescendentsReverse))
                    {
                        this.cbUsingLayer.Items.Add(l);
                    }
                    this.cbUsingLayer.DisplayMember = "IndentedDescription";
                }
            }
        }

        /// <summary>
        /// Must be set before SetRanges, which looks up this table's layer, and before Classify,
        /// which reads its rows.
        /// </summary>
        public DataTable TableToClassify
        {
            get { return _TableToClassify; }
            set { _TableToClassify = value; }
        }

        /// <summary>
        /// Builds one grid row per sheet column from startCol to endCol inclusive. For example,
        /// columns 3 to 5 give rows C, D and E, and the earlier saved choices are restored onto
        /// them by position.
        /// </summary>
        public void SetRanges(IList<int> rowRanges, int startCol, int endCol)
        {
            _RowRanges = rowRanges;
            _StartCol = startCol;
            _EndCol = endCol;

            // When the table belongs to no layer, the result is null and both column bounds stay
            // 0.
            Layer layer = Layer.FromObject(_TableToClassify);
            _DTStartColumn = 0;
            _DTEndColumn = 0;
            if (layer != null)
            {
                ExcelLayerLoader ell = layer.Loader as ExcelLayerLoader;
                _DTStartColumn = ell.FirstColumnIndex;
                _DTEndColumn = ell.lastColumnIndex;
            }
            List<ColumnSelection> csList = new List<ColumnSelection>();
            // n runs from 0 alongside i, so with startCol 3 it is 0 at column 3 and 2 at column 5.
            int n = 0;
            for (int i = startCol; i <= endCol; i++)
            {
                csList.Add(new ColumnSelection(i));
                // Saved choices are matched to sheet columns by position, so the first saved name
                // goes to the first sheet column in the range.
                if (n < Properties.Settings.Default.LastClassifyColumns.Count)
                    csList[n].Column = Properties.Settings.Default.LastClassifyColumns[n];
                n++;
            }
            // The grid edits this same list, so the choices made in the Classify Column cells land
            // in each ColumnSelection.Column that UsedCols reads back.
            this.gdColumns.DataSource = csList;
        }

        /// <summary>
        /// Adds one shapefile path and reloads the column names from every listed file.
        /// </summary>
        private void cmdBrowseShape_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Browns for shape file";
            ofd.Filter = "Shape files (*.shp)|*.shp|All files (*.*)|*.*";
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                // Paths are not checked against the list, so the same file can be listed twice and
                // is then opened twice.
                this.listBoxShapeFiles.Items.Add(ofd.FileName);
                LoadShapeFiles();
            }
        }

        /// <summary>
        /// Does nothing when no file is selected. Otherwise it drops the selected file and rebuilds
        /// the column names from the files that remain.
        /// </summary>
        private void cmdRemoveShape_Click(object sender, EventArgs e)
        {
            object obj = this.listBoxShapeFiles.SelectedItem;
            if (obj != null)
            {
                this.listBoxShapeFiles.Items.Remove(obj);
                LoadShapeFiles();
            }
        }

        /// <summary>
        /// Opens each listed shapefile to collect its schema, then offers the union of the column
        /// names in the lookup. The label reports an empty list or a failure.
        /// </summary>
        private void LoadShapeFiles()
        {
            try
            {
                // The lookup is cleared first, so a failure part way through leaves no names from
                // an earlier load.
                this.repGLookup.DataSource = null;

                Cursor.Current = Cursors.WaitCursor;
                lblShapeFilePrompt.Text = "Loading...";
                List<System.Data.DataTable> dtList = new List<System.Data.DataTable>();
                foreach (string shapeFile in listBoxShapeFiles.Items)
                {
                    using (ShapeFileAccessor sfa = new ShapeFileAccessor())
                    {
                        sfa.Open(shapeFile);
                        // Only the schema is cloned here, which is enough to list the column names
                        // without reading every record.
                        dtList.Add(sfa.DataTable.Clone());
                    }
                }

                // With no files listed, the lookup stays null and the prompt label is brought over
                // the list.
                if (dtList.Count > 0)
                {
                    lblShapeFilePrompt.Text = "";
                    lblShapeFilePrompt.SendToBack();
                    SetColumns(dtList);
                }
                else
                {
                    lblShapeFilePrompt.Text = "No shapefiles loaded.";
                    lblShapeFilePrompt.BringToFront();
                }
            }
            catch (Exception ex)
            {
                // On failure the lookup keeps the null set above, so no columns can be chosen.
                lblShapeFilePrompt.Text = "Failed: " + ex.Message;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // Runs after the finally block, so the grid prompt is updated on both success and
            // failure.
            SetGroupPanelText();
        }

        /// <summary>
        /// Collects column names from all the given tables in order. A name found in several tables
        /// appears once per table.
        /// </summary>
        void SetColumns(List<DataTable> dtList)
        {
            List<string> columns = new List<string>();
            // The empty first entry lets a sheet column be left unassigned; UsedCols skips entries
            // whose Column is "".
            columns.Add("");
            foreach (DataTable dt in dtList)
            {
                if (dt != null)
                {
                    foreach (DataColumn dc in dt.Columns)
                    {
                        // Binary and geometry fields cannot be written into cells, so they are not
                        // offered.
                        if (dc.DataType != typeof(byte[]) && dc.DataType != typeof(Geometry))
                            columns.Add(dc.ColumnName);
                    }
                }
            }
            // Assigning the list makes the names the choices of every Classify Column cell.
            this.repGLookup.DataSource = columns;
            SetGroupPanelText();
        }

        /// <summary>
        /// Returns the grid rows that have a source column chosen. It returns an empty array when
        /// SetRanges has not yet bound the grid.
        /// </summary>
        IList<ColumnSelection> UsedCols
        {
            get
            {
                IList<ColumnSelection> columns = this.gdColumns.DataSource as IList<ColumnSelection>;
                // The grid is bound only after SetRanges runs.
                if (columns == null)
                    return new ColumnSelection[] { };

                List<ColumnSelection> usedColumns = new List<ColumnSelection>();
                // Reading this property also replaces the saved column choices with the current
                // non-empty ones and saves the settings.
                Properties.Settings.Default.LastClassifyColumns.Clear();
                foreach (ColumnSelection sc in columns)
                {
                    if (sc.Column != "")
                    {
                        usedColumns.Add(sc);
                        Properties.Settings.Default.LastClassifyColumns.Add(sc.Column);
                    }

                }
                Properties.Settings.Default.Save();
                return usedColumns;
            }
        }

        /// <summary>
        /// One grid row that pairs a 1-based sheet column number with the source column name whose
        /// values go into it.
        /// </summary>
        public class ColumnSelection
        {
            private int _SheetColumn;
            /// <summary>
            /// Starts empty, so a new row counts as unassigned until a name is chosen.
            /// </summary>
            private string _Column = "";

            public ColumnSelection(int sheetColumn = 0)
            {
                _SheetColumn = sheetColumn;
            }

            public int SheetColumn
            {
                get { return _SheetColumn; }
                set { _SheetColumn = value; }
            }

            public string SheetColumnName
            {
                // For 27, (27-1)/26-1 = 0 gives 'A' and (27-1)%26 = 0 gives 'A', so the result is
                // "AA". 26 takes the first branch and gives "Z".
                get 
                {
                    // Column numbers are 1-based. Two-letter names are made up to column 702; for
                    // example, 28 gives "AB".
                    if (_SheetColumn <= 26)
                        return new string((char)('A' + _SheetColumn - 1), 1);
                    else
                        return new string((char)('A' + (_SheetColumn - 1) / 26 - 1), 1) + new string((char)('A' + (_SheetColumn - 1) % 26), 1);
                }
            }

            public string Column
            {
                get { return _Column; }
                set { _Column = value; }
            }

        }

        /// <summary>
        /// Rebuilds the source columns from the checked layers whenever the list selection changes.
        /// </summary>
        void cbUsingLayer_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshLayerChoices();
        }

        /// <summary>
        /// Index 0 is the layers tab and index 1 is the shapefiles tab. Switching tabs reloads the
        /// columns from that source.
        /// </summary>
        private void tabUsing_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.tabUsing.SelectedIndex == 0)
            {
                RefreshLayerChoices();
            }
            else
            {
                LoadShapeFiles();
            }
            // The tab is saved so the Load handler can reopen the dialog on it.
            Properties.Settings.Default.LastClassifyTab = this.tabUsing.SelectedIndex;
            Properties.Settings.Default.Save();
        }
        /// <summary>
        /// Offers the columns of the checked layers' tables. When no checked layer has a DataTable,
        /// it clears the lookup so the grid shows the prompt.
        /// </summary>
        void RefreshLayerChoices()
        {
            List<System.Data.DataTable> dt = GetLayerTables();
            if (dt.Count > 0)
            {
                SetColumns(dt);
                SetGroupPanelText();
            }
            else
            {
                this.repGLookup.DataSource = null;
                SetGroupPanelText();
            }
        }

        /// <summary>
        /// Returns the DataTables of the checked layers and skips layers whose Data is not a
        /// DataTable. It returns an empty list, not null, when none qualify.
        /// </summary>
        List<DataTable> GetLayerTables()
        {
            List<DataTable> l = new List<DataTable>();
            foreach (object o in this.cbUsingLayer.CheckedItems)
            {
                Layer layer = o as Layer;
                if (layer != null)
                {
                    DataTable dt = layer.Data as DataTable;
                    if (dt != null)
                        l.Add(dt);

                }
            }
            // Every item in the list is a reference to the layer's own table; none is a copy.
            return l;
        }

        /// <summary>
        /// Returns the full tables for the source of the current tab. It returns null when any
        /// shapefile fails to open or read, and an empty list when no shapefiles are listed.
        /// </summary>
        List<DataTable> GetClassifyDataTable()
        {
            if (this.tabUsing.SelectedIndex == 0)
            {
                return GetLayerTables();
            }
            else
            {
                try
                {
                    List<System.Data.DataTable> dtList = new List<System.Data.DataTable>();
                    foreach (string shapeFile in listBoxShapeFiles.Items)
                    {
                        using (ShapeFileAccessor sfa = new ShapeFileAccessor())
                        {
                            sfa.Open(shapeFile);
                            System.Data.DataTable dt = sfa.DataTable.Clone();
                            System.Data.DataRow dr;
                            // Every record is copied into the clone, because the accessor is
                            // disposed when the using block ends.
                            while ((dr = sfa.Read()) != null)
                            {
                                dt.Rows.Add(dr.ItemArray);
                            }
                            dtList.Add(dt);
                        }
                    }
                    return dtList;
                }
                catch (Exception) { }

            }
            // Reached only from the shapefile branch after an exception, which cmdClassify_Click
            // reports as a load failure.
            return null;
        }

        void cmdClassify_Click(object sender, EventArgs e)
        {
            // The button starts the run when no task exists and cancels it while one is running;
            // SetBusy swaps its caption to match.
            if (task == null) // start
            {
                // The full data is read here, on the UI thread, before any worker starts.
                List<DataTable> classDt = GetClassifyDataTable();
                if (classDt == null)
                {
                    MessageBox.Show("Classification layer has no data or shapefile could not be loaded");
                    return;
                }

                // Reading UsedCols saves the current choices to the settings even if the run fails
                // later.
                IList<ColumnSelection> cols = UsedCols;
                if (cols.Count == 0)
                {
                    MessageBox.Show("No columns for classification selected");
                    return;
                }

                try
                {
                    // _RowRanges and the columns are 1-based sheet positions, and CellRef takes
                    // them 0-based. The range spans from the first range start to the last range
                    // end, so the ranges must be in ascending order.
                    sheetRange = (ThisAddIn.ExcelApplication.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet).Range[ExcelReference.CellRef(_RowRanges[0] - 1, _StartCol - 1),
                         ExcelReference.CellRef(_RowRanges[_RowRanges.Count - 1] - 1, _EndCol - 1)];

                    // For a single cell, Value2 is a scalar and not an array, so it is wrapped in
                    // a 1x1 array to keep the indexing in ProcessLayer the same.
                    if (sheetRange.Count > 1)
                        sheetData = (object[,])sheetRange.Value2;
                    else
                    {
                        sheetData = new object[1, 1];
                        sheetData[0, 0] = sheetRange.Value2;
                    }

                    // The form is put into its busy state before the task starts, so the Classify
                    // button already reads Cancel while the task runs.
                    SetBusy(true);
                    tokenSource = new CancellationTokenSource();
                    // The same token is passed to StartNew so that a task cancelled before it
                    // starts never runs Process.
                    task = taskFactory.StartNew(() => Process(classDt, cols, tokenSource.Token), tokenSource.Token);
                }
                catch (Exception ex)
                {
                    // Restores the idle controls. task is still null here, so the next click tries
                    // a fresh start.
                    MessageBox.Show("Classify failed: " + ex.Message);
                    SetBusy(false);
                }
            }
            else
            {
                // cancel
                tokenSource.Cancel();
            }

        }

        /// <summary>
        /// Runs on the background task. For each source table, it maps the chosen columns to that
        /// table's column ordinals and hands the classifier to ProcessLayer, which writes into the
        /// shared sheetData.
        /// </summary>
        void Process(List<DataTable> classDtList, IList<ColumnSelection> cols, CancellationToken cancellationToken)
        {
            try
            {
                // Counters restart for each run, so the bar starts from zero.
                processCount = 0;
                // The total is the number of rows in one pass times the number of tables, as
                // processCount counts each row again for each table.
                processTotal = _TableToClassify.Rows.Count * classDtList.Count;
                foreach (DataTable classDt in classDtList)
                {
                    ContainsClassifier cc = new BrireLix.Spatial.ContainsClassifier();
                    cc.Table = classDt;
                    List<int> indexList = new List<int>();
                    List<ColumnSelection> selectedList = new List<ColumnSelection>();
                    foreach (ColumnSelection cs in cols)
                    {
                        // Selected columns that this table lacks are skipped, so each source table
                        // fills only the sheet columns it can supply, and later tables overwrite
                        // earlier ones where they share a column.
                        if (cc.Table.Columns.Contains(cs.Column))
                        {
                            DataColumn dc = cc.Table.Columns[cs.Column];
                            indexList.Add(dc.Ordinal);
                            selectedList.Add(cs);
                        }
                    }
                    // The ordinals keep the order of selectedList, which ProcessLayer relies on to
                    // match values to sheet columns.
                    cc.ClassificationIndices = indexList;

                    // Value2 returns a 1-based array, while the 1x1 array built for a single cell
                    // is 0-based; adding the lower bounds covers both cases.
                    int lbr = sheetData.GetLowerBound(0);
                    int lbc = sheetData.GetLowerBound(1);

                    // When the table to classify belongs to no layer, the pass writes nothing, and
                    // the unchanged block is still written back.
                    Layer dtLayer = Layer.FromObject(_TableToClassify);
                    if (dtLayer != null)
                    {
                        ProcessLayer(selectedList, cancellationToken, cc, lbr, lbc);
                    }
                }

                // Excel and the form must be touched from the UI thread, so the results go through
                // BeginInvoke.
                this.BeginInvoke(new Action(() =>
                {
                    // Checked on the UI thread when the queued action runs, so a Cancel press that
                    // lands after the last pass still counts as cancelled.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        MessageBox.Show("Cancelled");
                    }
                    else
                    {
                        // Results are written back to the sheet in a single assignment on the UI
                        // thread, and only when the run was not cancelled, so a cancelled run
                        // leaves the sheet unchanged.
                        sheetRange.Value2 = sheetData;
                        this.Close();
                        MessageBox.Show(String.Format("Processed {0} rows", processCount));
                    }
                }));
            }
            catch (Exception ex)
            {
                this.BeginInvoke(new Action(() =>
                {
                    // The task machinery can wrap errors in an AggregateException; only the first
                    // inner message is shown.
                    if (ex is AggregateException)
                    {
                        AggregateException aggException = ex as AggregateException;
                        MessageBox.Show("Failed: " + aggException.InnerExceptions[0].Message);
                    }
                    else
                    {
                        MessageBox.Show("Failed: " + ex.Message);
                    }
                }));
            }
            finally
            {
                // SetBusy is queued after the result action, so the controls return to idle after
                // the message or close.
                this.BeginInvoke(new Action(() =>
                {
                    SetBusy(false);
                }));
                // Set on the worker thread, which lets the next Classify click start a new run.
                task = null;
            }
        }

        /// <summary>
        /// Classifies every row of TableToClassify that lies within one of the row pairs, and
        /// writes the values into sheetData at the row's offset from the first range start.
        /// </summary>
        void ProcessLayer(IList<ColumnSelection> cols, CancellationToken cancellationToken, ContainsClassifier cc, int lbr, int lbc)
        {
            // Iterations run on several threads and write to distinct cells of the shared
            // sheetData array, one row per iteration.
            Parallel.For(0, _TableToClassify.Rows.Count, (ind, pls) =>
            {
                // The count goes up before any work is done, so the progress bar counts rows
                // started, and it counts them again for each classification table.
                Interlocked.Increment(ref processCount);
                // Stop keeps new iterations from starting but does not end this one, which still
                // classifies its row. The cancel check in Process then keeps the results off the
                // sheet.
                if (cancellationToken.IsCancellationRequested || pls.ShouldExitCurrentIteration)
                {
                    pls.Stop();
                }
                DataRow dr = _TableToClassify.Rows[ind];
                // The second field of each row to classify holds its worksheet row number, which
                // places the result in sheetData.
                int row = Convert.ToInt32(dr[1]);
                // _RowRanges holds inclusive start/end pairs, so it is read two entries at a time;
                // rows outside every pair are left unchanged.
                for (int r = 0; r < _RowRanges.Count; r += 2)
                {
                    if (_RowRanges[r] <= row && _RowRanges[r + 1] >= row)
                    {
                        // Rows without a geometry are skipped, and their cells keep their old
                        // values.
                        Geometry g = dr.GetGeometry();
                        if (g != null)
                        {
                            // The values come back in the order of ClassificationIndices, which
                            // was built in the same order as cols, so classList[ci] belongs to
                            // cols[ci].
                            object[] classList = cc.ClassifyMulti(g);
                            if (classList != null)
                            {
                                for (int ci = 0; ci < cols.Count; ci++)
                                {
                                    // The target cell is found from the row's sheet row number
                                    // minus the first row of the range, and the sheet column minus
                                    // _StartCol. For example, with ranges starting at row 5 and
                                    // _StartCol 3, a row at sheet row 7 written to column 4 lands
                                    // at [lbr + 2, lbc + 1].
                                    sheetData[lbr + row - _RowRanges[0], lbc + cols[ci].SheetColumn - _StartCol] = classList[ci];
                                }
                            }
                            else
                            {
                                // When no feature contains the geometry, the chosen cells are
                                // cleared rather than left with their old values.
                                for (int ci = 0; ci < cols.Count; ci++)
                                {
                                    sheetData[lbr + row - _RowRanges[0], lbc + cols[ci].SheetColumn - _StartCol] = null;
                                }
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Locks the tab and grid while a run is active, and shows the progress bar and starts the
        /// timer only while busy.
        /// </summary>
        void SetBusy(bool isBusy)
        {
            tabUsing.Enabled = !isBusy;
            this.gdColumns.Enabled = !isBusy;
            this.cmdClassify.Text = isBusy ? "Cancel" : "Classify";
            pgMain.Visible = isBusy;
            this.tmrProgress.Enabled = isBusy;
        }

        /// <summary>
        /// Fires every 1000 ms while busy. With two source tables and 1000 rows, processTotal is
        /// 2000, so 1000 rows counted shows 50.
        /// </summary>
        private void tmrProgress_Tick(object sender, EventArgs e)
        {
            if (pgMain.Enabled)
            {
                // The integer percentage is taken before the cast; for example, 250 of 1000 rows
                // gives 25.
                if (processTotal > 0)
                    pgMain.Value = (int)((processCount * 100) / processTotal);
                else
                    pgMain.Value = 0;
            }
        }

        /// <summary>
        /// Restores the saved shapefile list and tab, and registers the handler that saves the list
        /// on close.
        /// </summary>
        private void frmClassifyByInclusion_Load(object sender, EventArgs e)
        {
            // The name is shown read-only. Classify writes to whatever sheet is active when it
            // runs.
            this.txtWorksheet.Text = (ThisAddIn.ExcelApplication.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet).Name;

            // With no saved files, the prompt label is brought over the empty list.
            if (Properties.Settings.Default.LastClassifyShapefile.Count > 0)
            {
                foreach (string s in Properties.Settings.Default.LastClassifyShapefile)
                    this.listBoxShapeFiles.Items.Add(s);
            }
            else
            {
                this.lblShapeFilePrompt.BringToFront();
            }

            // Setting the saved tab raises SelectedIndexChanged when the index changes, which
            // loads the matching column choices.
            this.tabUsing.SelectedIndex = Properties.Settings.Default.LastClassifyTab;

            // The shapefile list is saved when the form closes, so it is restored the next time
            // the dialog opens.
            this.FormClosing += (s, ee) =>
            {
                // Cleared first, so removed files do not stay in the settings.
                Properties.Settings.Default.LastClassifyShapefile.Clear();
                foreach (var o in this.listBoxShapeFiles.Items)
                {
                    Properties.Settings.Default.LastClassifyShapefile.Add(o as string);
                }
                Properties.Settings.Default.Save();
            };
            SetGroupPanelText();
        }

        /// <summary>
        /// Shows the prompt when the lookup is null or holds only the placeholder, and otherwise
        /// asks for columns to be chosen.
        /// </summary>
        void SetGroupPanelText()
        {
            // A count of 1 means only the empty placeholder entry is present, so there are no real
            // columns to choose from.
            if (this.repGLookup.DataSource == null || (this.repGLookup.DataSource as List<string>).Count <= 1)
            {
                gvColumns.GroupPanelText = "Select layers or shapefiles to classify with";
            }
            else
            {
                gvColumns.GroupPanelText = "Choose columns from classification source";
            }
        }

        /// <summary>
        /// Disposes the components container, which owns tmrProgress.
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
        /// Creates and lays out the controls, and wires the handlers for the tab change, the layer
        /// selection, the Add, Remove and Classify buttons, the timer tick and Load. gcColumn shows
        /// SheetColumnName read-only, and gcClassifyColumn edits Column through repGLookup. The
        /// timer belongs to components with a 1000 ms interval and runs only after SetBusy enables
        /// it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabUsing = new System.Windows.Forms.TabControl();
            this.tpByLayer = new System.Windows.Forms.TabPage();
            this.cbUsingLayer = new System.Windows.Forms.CheckedListBox();
            this.chkUseSelected = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tpByShapeFile = new System.Windows.Forms.TabPage();
            this.listBoxShapeFiles = new System.Windows.Forms.ListBox();
            this.cmdRemoveShape = new System.Windows.Forms.Button();
            this.lblShapeFilePrompt = new System.Windows.Forms.Label();
            this.cmdBrowseShape = new System.Windows.Forms.Button();
            this.gdColumns = new DevExpress.XtraGrid.GridControl();
            this.gvColumns = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcClassifyColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repGLookup = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
            this.repositoryItemGridLookUpEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.cmdClassify = new System.Windows.Forms.Button();
            this.pgMain = new System.Windows.Forms.ProgressBar();
            this.tmrProgress = new System.Windows.Forms.Timer(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.txtWorksheet = new System.Windows.Forms.TextBox();
            this.tabUsing.SuspendLayout();
            this.tpByLayer.SuspendLayout();
            this.tpByShapeFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repGLookup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemGridLookUpEdit1View)).BeginInit();
            this.SuspendLayout();
            // 
            // tabUsing
            // 
            this.tabUsing.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabUsing.Controls.Add(this.tpByLayer);
            this.tabUsing.Controls.Add(this.tpByShapeFile);
            this.tabUsing.Location = new System.Drawing.Point(2, 36);
            this.tabUsing.Name = "tabUsing";
            this.tabUsing.SelectedIndex = 0;
            this.tabUsing.Size = new System.Drawing.Size(411, 119);
            this.tabUsing.TabIndex = 0;
            this.tabUsing.SelectedIndexChanged += new System.EventHandler(this.tabUsing_SelectedIndexChanged);
            // 
            // tpByLayer
            // 
            this.tpByLayer.Controls.Add(this.cbUsingLayer);
            this.tpByLayer.Controls.Add(this.chkUseSelected);
            this.tpByLayer.Controls.Add(this.label1);
            this.tpByLayer.Location = new System.Drawing.Point(4, 22);
            this.tpByLayer.Name = "tpByLayer";
            this.tpByLayer.Padding = new System.Windows.Forms.Padding(3);
            this.tpByLayer.Size = new System.Drawing.Size(403, 93);
            this.tpByLayer.TabIndex = 0;
            this.tpByLayer.Text = "Using Layers";
            this.tpByLayer.UseVisualStyleBackColor = true;
            // 
            // cbUsingLayer
            // 
            this.cbUsingLayer.CheckOnClick = true;
            this.cbUsingLayer.FormattingEnabled = true;
            this.cbUsingLayer.Location = new System.Drawing.Point(9, 32);
            this.cbUsingLayer.Name = "cbUsingLayer";
            this.cbUsingLayer.Size = new System.Drawing.Size(386, 49);
            this.cbUsingLayer.TabIndex = 7;
            this.cbUsingLayer.SelectedIndexChanged += new System.EventHandler(this.cbUsingLayer_SelectedIndexChanged);
            // 
            // chkUseSelected
            // 
            this.chkUseSelected.AutoSize = true;
            this.chkUseSelected.Location = new System.Drawing.Point(66, 9);
            this.chkUseSelected.Name = "chkUseSelected";
            this.chkUseSelected.Size = new System.Drawing.Size(151, 17);
            this.chkUseSelected.TabIndex = 2;
            this.chkUseSelected.Text = "Use selected features only";
            this.chkUseSelected.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Layers:";
            // 
            // tpByShapeFile
            // 
            this.tpByShapeFile.Controls.Add(this.listBoxShapeFiles);
            this.tpByShapeFile.Controls.Add(this.cmdRemoveShape);
            this.tpByShapeFile.Controls.Add(this.lblShapeFilePrompt);
            this.tpByShapeFile.Controls.Add(this.cmdBrowseShape);
            this.tpByShapeFile.Location = new System.Drawing.Point(4, 22);
            this.tpByShapeFile.Name = "tpByShapeFile";
            this.tpByShapeFile.Padding = new System.Windows.Forms.Padding(3);
            this.tpByShapeFile.Size = new System.Drawing.Size(403, 93);
            this.tpByShapeFile.TabIndex = 1;
            this.tpByShapeFile.Text = "Using ShapeFiles";
            this.tpByShapeFile.UseVisualStyleBackColor = true;
            // 
            // listBoxShapeFiles
            // 
            this.listBoxShapeFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxShapeFiles.FormattingEnabled = true;
            this.listBoxShapeFiles.Location = new System.Drawing.Point(3, 3);
            this.listBoxShapeFiles.Name = "listBoxShapeFiles";
            this.listBoxShapeFiles.Size = new System.Drawing.Size(328, 69);
            this.listBoxShapeFiles.TabIndex = 5;
            // 
            // cmdRemoveShape
            // 
            this.cmdRemoveShape.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdRemoveShape.Location = new System.Drawing.Point(340, 34);
            this.cmdRemoveShape.Name = "cmdRemoveShape";
            this.cmdRemoveShape.Size = new System.Drawing.Size(55, 23);
            this.cmdRemoveShape.TabIndex = 4;
            this.cmdRemoveShape.Text = "Remove";
            this.cmdRemoveShape.UseVisualStyleBackColor = true;
            this.cmdRemoveShape.Click += new System.EventHandler(this.cmdRemoveShape_Click);
            // 
            // lblShapeFilePrompt
            // 
            this.lblShapeFilePrompt.AutoSize = true;
            this.lblShapeFilePrompt.ForeColor = System.Drawing.Color.LightCoral;
            this.lblShapeFilePrompt.Location = new System.Drawing.Point(6, 75);
            this.lblShapeFilePrompt.Name = "lblShapeFilePrompt";
            this.lblShapeFilePrompt.Size = new System.Drawing.Size(109, 13);
            this.lblShapeFilePrompt.TabIndex = 3;
            this.lblShapeFilePrompt.Text = "No shapefiles loaded.";
            // 
            // cmdBrowseShape
            // 
            this.cmdBrowseShape.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdBrowseShape.Location = new System.Drawing.Point(340, 5);
            this.cmdBrowseShape.Name = "cmdBrowseShape";
            this.cmdBrowseShape.Size = new System.Drawing.Size(55, 23);
            this.cmdBrowseShape.TabIndex = 2;
            this.cmdBrowseShape.Text = "Add";
            this.cmdBrowseShape.UseVisualStyleBackColor = true;
            this.cmdBrowseShape.Click += new System.EventHandler(this.cmdBrowseShape_Click);
            // 
            // gdColumns
            // 
            this.gdColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gdColumns.Location = new System.Drawing.Point(4, 157);
            this.gdColumns.MainView = this.gvColumns;
            this.gdColumns.Name = "gdColumns";
            this.gdColumns.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repGLookup});
            this.gdColumns.Size = new System.Drawing.Size(409, 255);
            this.gdColumns.TabIndex = 1;
            this.gdColumns.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvColumns});
            // 
            // gvColumns
            // 
            this.gvColumns.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcColumn,
            this.gcClassifyColumn});
            this.gvColumns.GridControl = this.gdColumns;
            this.gvColumns.Name = "gvColumns";
            this.gvColumns.OptionsFilter.AllowFilterEditor = false;
            // 
            // gcColumn
            // 
            this.gcColumn.Caption = "Sheet Column";
            this.gcColumn.FieldName = "SheetColumnName";
            this.gcColumn.Name = "gcColumn";
            this.gcColumn.OptionsColumn.AllowEdit = false;
            this.gcColumn.OptionsColumn.ReadOnly = true;
            this.gcColumn.Visible = true;
            this.gcColumn.VisibleIndex = 0;
            // 
            // gcClassifyColumn
            // 
            this.gcClassifyColumn.Caption = "Classify Column";
            this.gcClassifyColumn.ColumnEdit = this.repGLookup;
            this.gcClassifyColumn.FieldName = "Column";
            this.gcClassifyColumn.Name = "gcClassifyColumn";
            this.gcClassifyColumn.Visible = true;
            this.gcClassifyColumn.VisibleIndex = 1;
            // 
            // repGLookup
            // 
            this.repGLookup.AutoHeight = false;
            this.repGLookup.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repGLookup.Name = "repGLookup";
            this.repGLookup.View = this.repositoryItemGridLookUpEdit1View;
            // 
            // repositoryItemGridLookUpEdit1View
            // 
            this.repositoryItemGridLookUpEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.repositoryItemGridLookUpEdit1View.Name = "repositoryItemGridLookUpEdit1View";
            this.repositoryItemGridLookUpEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.repositoryItemGridLookUpEdit1View.OptionsView.ShowGroupPanel = false;
            // 
            // cmdClassify
            // 
            this.cmdClassify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClassify.Location = new System.Drawing.Point(334, 418);
            this.cmdClassify.Name = "cmdClassify";
            this.cmdClassify.Size = new System.Drawing.Size(75, 23);
            this.cmdClassify.TabIndex = 2;
            this.cmdClassify.Text = "Classify";
            this.cmdClassify.UseVisualStyleBackColor = true;
            this.cmdClassify.Click += new System.EventHandler(this.cmdClassify_Click);
            // 
            // pgMain
            // 
            this.pgMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pgMain.Location = new System.Drawing.Point(4, 418);
            this.pgMain.Name = "pgMain";
            this.pgMain.Size = new System.Drawing.Size(324, 23);
            this.pgMain.TabIndex = 3;
            this.pgMain.Visible = false;
            // 
            // tmrProgress
            // 
            this.tmrProgress.Interval = 1000;
            this.tmrProgress.Tick += new System.EventHandler(this.tmrProgress_Tick);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(4, 13);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(62, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Worksheet:";
            // 
            // txtWorksheet
            // 
            this.txtWorksheet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtWorksheet.Location = new System.Drawing.Point(72, 10);
            this.txtWorksheet.Name = "txtWorksheet";
            this.txtWorksheet.ReadOnly = true;
            this.txtWorksheet.Size = new System.Drawing.Size(334, 20);
            this.txtWorksheet.TabIndex = 5;
            // 
            // frmClassifyByInclusion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(413, 448);
            this.Controls.Add(this.txtWorksheet);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pgMain);
            this.Controls.Add(this.cmdClassify);
            this.Controls.Add(this.gdColumns);
            this.Controls.Add(this.tabUsing);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "frmClassifyByInclusion";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Classify by inclusion";
            this.Load += new System.EventHandler(this.frmClassifyByInclusion_Load);
            this.tabUsing.ResumeLayout(false);
            this.tpByLayer.ResumeLayout(false);
            this.tpByLayer.PerformLayout();
            this.tpByShapeFile.ResumeLayout(false);
            this.tpByShapeFile.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repGLookup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemGridLookUpEdit1View)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
