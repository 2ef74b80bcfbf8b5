/*
 * Pairs each feature of a reference layer with the highest-scoring nearby feature of an input
 * layer or shape file, where candidates are scored by the words they share in chosen text columns.
 * btnMatch_Click checks the choices and starts DoMatching on a worker thread. DoMatching indexes
 * the input rows, searches a square around each reference centroid, sums the MatchItem scores, and
 * writes one result row for each reference row it processes through FillMatches. The finished
 * table and its matches map, keyed by result-row instance, reach the UI thread together. Choosing,
 * clearing, highlighting, transferring, saving and reloading all rely on that map and on the fixed
 * result column layout.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTab;
using BrireLix.Spatial.Controls.Forms;
using BrireLix.Spatial.VU;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using BrireLix.Spatial.Controls.UserControls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System.Drawing;
using System.Xml;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// Reference rows come from ucLayerPicker. Input rows come from ucBaseLayerPicker or from a
    /// shape file. Names such as ucBaseLayerPicker, dtBase and odtBase do not follow that split, so
    /// go by which control or table each method actually reads. The worker thread and the UI
    /// handlers share the fields below, so any change must keep the thread each field is touched
    /// on.
    /// </summary>
    public class frmMatchPoints : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        #region Private Fields

        /// <summary>
        /// Distance, HighlightMatches, barTransferColumns and ReadXml all use this field directly,
        /// with no null check, so the Manager property has to be set before those paths run.
        /// </summary>
        private SceneManager manager;
        /// <summary>
        /// The constructor binds this list to grdMatchItems, so rows added, edited or deleted in
        /// that grid change the list directly. Every score in a run is the sum over all items in
        /// this list.
        /// </summary>
        private BindingList<MatchItem> matchItems = new BindingList<MatchItem>();
        /// <summary>
        /// Holds the input table of the last run or load. FillInput, mnuHighlightMatchColumns and
        /// barTransferColumns compute result-row offsets from its column count, so it has to be the
        /// table that the shown results were built from.
        /// </summary>
        private DataTable dtInput;
        /// <summary>
        /// Holds the reference table of the last run or load. WriteXml turns each result row's
        /// reference row into a row index within this table.
        /// </summary>
        private DataTable dtBase;
        /// <summary>
        /// Stays null until the first run or load. ShowSettings searches this index for the
        /// candidates that the Choose Match dialog offers.
        /// </summary>
        private Octree<DataRow> odtBase;
        /// <summary>
        /// Maps each result row shown in grdMatcher to its reference row. The keys are DataRow
        /// instances, so a row copied into another table needs a new entry, as
        /// barClearSort_ItemClick does.
        /// </summary>
        private Dictionary<DataRow, DataRow> matches = new Dictionary<DataRow, DataRow>();
        /// <summary>
        /// FillMatches fills this map during a run. It becomes matches only when the run finishes,
        /// so the shown grid and its map stay paired while a run is in progress.
        /// </summary>
        private Dictionary<DataRow, DataRow> runMatches = new Dictionary<DataRow, DataRow>();
        /// <summary>
        /// btnMatch_Click sets this field, and a BeginInvoke delegate in DoMatching's finally block
        /// clears it. Both happen on the UI thread.
        /// </summary>
        private Task matchTask;
        /// <summary>
        /// The worker thread writes this counter and timer_Tick reads it on the UI thread to show
        /// progress.
        /// </summary>
        private long iPointsComplete = 0;
        /// <summary>
        /// Each run replaces this value with the reference row count before the loop starts.
        /// </summary>
        private long iPointsTotal = 1;
        /// <summary>
        /// The factory is created without a scheduler. StartNew is called from a UI event handler,
        /// so the task runs on the thread pool and not on the UI thread.
        /// </summary>
        private TaskFactory factory = new TaskFactory();
        /// <summary>
        /// btnMatch_Click creates a new source for every run. Cancelling one run therefore leaves
        /// the token of the next run untouched.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        #endregion Private Fields

        public frmMatchPoints()
        {
            InitializeComponent();
            // Binding the BindingList lets the grid's new-item row at the bottom add MatchItem
            // objects through their public parameterless constructor.
            grdMatchItems.DataSource = matchItems;
        }

        /// <summary>
        /// The same manager is passed to both layer pickers, so the form and the pickers always
        /// work against one layer set.
        /// </summary>
        public SceneManager Manager
        {
            get { return manager; }
            set
            {
                manager = value;
                ucLayerPicker.Manager = value;
                ucBaseLayerPicker.Manager = value;
            }
        }

        /// <summary>
        /// This is the reference layer, the same one that BaseLayer and BaseTable read. WriteXml
        /// stores its Key, and ReadXml selects the layer again by that key.
        /// </summary>
        public Layer LayerToMatch
        {
            get { return ucLayerPicker.SelectedLayer; }
            set { ucLayerPicker.SelectedLayer = value; }
        }

        /// <summary>
        /// The current path is used as the dialog's starting file name. Columns are read only when
        /// the user confirms, so cancelling keeps the previous file and its column choices.
        /// </summary>
        private void btnBrowseFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog d = new OpenFileDialog();
            d.Title = "Open Shape File";
            d.Filter = "Shape Files (*.shp)|*.shp";
            d.FileName = txtShapeFile.Text;
            if (d.ShowDialog(this) == DialogResult.OK)
            {
                txtShapeFile.Text = d.FileName;
                LoadShapeFile();
            }
        }

        /// <summary>
        /// This only reads the file's columns to fill the input column choices. The rows are loaded
        /// later by InputTable.
        /// </summary>
        private void LoadShapeFile()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                lblShapeFileError.Text = "Loading ...";
                using (ShapeFileAccessor accessor = new ShapeFileAccessor())
                {
                    // If Open throws, FillBaseColumns is not reached, so the input column choices
                    // from before stay listed and the label shows the error.
                    accessor.Open(txtShapeFile.Text);
                    // Only the schema is used here. InputTable reads the rows again when a run
                    // starts, so the file must still be readable at that point.
                    FillBaseColumns(accessor.DataTable);
                    lblShapeFileError.Text = string.Empty;
                }
            }
            catch (Exception exc)
            {
                lblShapeFileError.Text = "Error:  " + exc.Message;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Fills the choices of the "Reference Columns" editor, which sets
        /// MatchItem.InMatchColumns. A null table leaves the list empty.
        /// </summary>
        private void FillColumns(DataTable dataTable)
        {
            // The list is cleared first, so switching layers never leaves column names from the
            // previous table.
            repSourceMatchColumns.Items.Clear();
            if (dataTable != null)
            {
                foreach (DataColumn dc in dataTable.Columns)
                {
                    // Geometry columns are left out, since only text values are compared.
                    if (dc.DataType != typeof(Geometry)) repSourceMatchColumns.Items.Add(dc.ColumnName);
                }
            }
        }

        /// <summary>
        /// Works like FillColumns but fills the "Input Columns" editor, which sets
        /// MatchItem.BaseMatchColumns. Both the input layer picker and LoadShapeFile call it.
        /// </summary>
        private void FillBaseColumns(DataTable dataTable)
        {
            repBaseMatchColumns.Items.Clear();
            if (dataTable != null)
            {
                foreach (DataColumn dc in dataTable.Columns)
                {
                    if (dc.DataType != typeof(Geometry)) repBaseMatchColumns.Items.Add(dc.ColumnName);
                }
            }
        }

        /// <summary>
        /// Both centroids are projected before DistanceEarth, so the result is in metres whatever
        /// the layer units. A missing row gives 0.
        /// </summary>
        private double Distance(DataRow dr1, DataRow dr2)
        {
            if (dr2 == null || dr1 == null) return 0d;
            // The centroid is used for every geometry type, so for lines and polygons the distance
            // is measured between centres, not between nearest edges.
            SPoint3D pt1 = dr1.GetGeometry().Centroid().UnderlyingPoint;
            SPoint3D pt2 = dr2.GetGeometry().Centroid().UnderlyingPoint;
            return this.manager.ProjectionData.DistanceEarth(pt1.Project(), pt2.Project());
        }

        /// <summary>
        /// Adds up the item scores. With no match items every candidate scores 0, so DoMatching
        /// keeps the first candidate it finds for each reference row.
        /// </summary>
        private double Match(DataRow inpDr, DataRow baseDr)
        {
            double dScore = 0d;
            foreach (MatchItem mi in matchItems)
            {
                dScore += mi.Match(inpDr, baseDr);
            }
            return dScore;
        }

        /// <summary>
        /// ucBaseLayerPicker picks the input layer, so this fills the input ("base match") column
        /// choices.
        /// </summary>
        private void layerPicker_SelectedLayerChanged(object sender, EventArgs e)
        {
            Layer l = ucBaseLayerPicker.SelectedLayer;
            if (l != null) FillBaseColumns(l.Data as DataTable);
        }

        /// <summary>
        /// The reference layer comes from ucLayerPicker.
        /// </summary>
        private Layer BaseLayer()
        {
            return ucLayerPicker.SelectedLayer;
        }

        /// <summary>
        /// Tab 0 means the input comes from ucBaseLayerPicker. Tab 1 means it comes from the shape
        /// file, and then this returns null.
        /// </summary>
        private Layer InputLayer()
        {
            if (tabControl.SelectedIndex == 0)
            {
                return ucBaseLayerPicker.SelectedLayer;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Mirrors InputLayer: it returns the path only on tab 1 and null otherwise. WriteXml
        /// writes an empty string in place of that null.
        /// </summary>
        private string InputShapeFile()
        {
            if (tabControl.SelectedIndex == 1)
            {
                return txtShapeFile.Text;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// For a shape file, the file is opened again and every row is copied into a clone of its
        /// schema, so the table outlives the accessor. Any failure returns null, which callers
        /// report as no input chosen.
        /// </summary>
        private DataTable InputTable()
        {
            if (tabControl.SelectedIndex == 0)
            {
                Layer l = ucBaseLayerPicker.SelectedLayer;
                if (l == null) return null;
                // Tab 0 returns the layer's own DataTable object, not a copy, so a run reads the
                // live rows of the input layer.
                return l.Data as DataTable;
            }
            else
            {
                try
                {
                    using (ShapeFileAccessor accessor = new ShapeFileAccessor())
                    {
                        accessor.Open(txtShapeFile.Text);
                        // Clone copies the column definitions without any rows.
                        DataTable dtClone = accessor.DataTable.Clone();
                        DataRow dr;
                        while ((dr = accessor.Read()) != null) dtClone.Rows.Add(dr.ItemArray);
                        return dtClone;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// A clashing column name is first prefixed, e.g. "source Name". If that is taken too, a
        /// counter is added: "source Name(1)", then "(2)" and so on. With an empty prefix, as used
        /// by the transfer, the first rename has a leading space: " Name".
        /// </summary>
        private DataColumn AddResultColumn(DataTable table, DataColumn originalColumn, string potentialDuplicateName)
        {
            // The new column always keeps the original data type. Only its name may change.
            if (!table.Columns.Contains(originalColumn.ColumnName))
                return table.Columns.Add(originalColumn.ColumnName, originalColumn.DataType);
            else
            {
                string sRenamed = potentialDuplicateName + " " + originalColumn.ColumnName;
                if (!table.Columns.Contains(sRenamed)) return table.Columns.Add(sRenamed, originalColumn.DataType);
                int i = 1;
                // The loop ends because each pass tries a higher counter and the table holds a
                // finite number of columns.
                while (true)
                {
                    string s = String.Format("{0}({1})", sRenamed, i);
                    if (!table.Columns.Contains(s)) return table.Columns.Add(s, originalColumn.DataType);
                    i++;
                }
            }
        }

        /// <summary>
        /// Reference columns are added first, so they keep their names unless they clash with the
        /// three fixed columns. Clashing input columns get the "match" prefix.
        /// </summary>
        private DataTable CreateMatchesTable(DataTable baseTable, DataTable inputTable)
        {
            // The three fixed columns come first, so FillMatches can write them at indexes 0, 1
            // and 2 whatever the two schemas hold.
            DataTable result = new DataTable();
            result.Columns.Add("Matching Percentage", typeof(double));
            result.Columns.Add("Distance (m)", typeof(double));
            result.Columns.Add("Near Points", typeof(int));
            foreach (DataColumn dc in baseTable.Columns)
            {
                AddResultColumn(result, dc, "source");
            }
            foreach (DataColumn dc in inputTable.Columns)
            {
                // Example: if both tables have a column "Name", the result keeps the reference one
                // as "Name" and adds the input one as "match Name".
                AddResultColumn(result, dc, "match");
            }
            return result;
        }

        /// <summary>
        /// The result row layout is fixed. Column 0 is the score, 1 the distance and 2 the near
        /// count. Then come all reference columns, then all input columns, in table order.
        /// FillInput, mnuHighlightMatchColumns and barTransferColumns all index by this layout.
        /// </summary>
        private void FillMatches(DataTable target, double score, double distance, int near, DataRow baseRow, DataRow inputRow)
        {
            DataRow dr = target.NewRow();
            // With no match, the score and distance stay DBNull and the input columns stay empty.
            if (inputRow != null)
            {
                dr[0] = score;
                dr[1] = distance;
            }
            dr[2] = near;
            int iCurrentColumn = 3;
            // Values are copied by position, so the target table must have been built by
            // CreateMatchesTable from these same two tables, in this order.
            for (int i = 0; i < baseRow.Table.Columns.Count; i++)
            {
                dr[iCurrentColumn++] = baseRow[i];
            }
            if (inputRow != null)
                for (int i = 0; i < inputRow.Table.Columns.Count; i++)
                {
                    dr[iCurrentColumn++] = inputRow[i];
                }
            target.Rows.Add(dr);
            // Every result row maps back to its reference row. Highlighting, transfer, choosing a
            // match and saving all depend on this, so any code that replaces result rows must
            // rebuild the dictionary.
            runMatches[dr] = baseRow;
        }

        /// <summary>
        /// inputRow is a result row and baseRow is a row from the ShowSettings table: score,
        /// distance, then input columns. The start index is the first input column of the result
        /// row. Example: 3 fixed + 5 reference + 4 input = 12 columns, and the chosen table has 2 +
        /// 4 = 6, so the start is 12 - 6 + 2 = 8, the first input column.
        /// </summary>
        private void FillInput(DataRow inputRow, DataRow baseRow)
        {
            int iCurrentColumn = inputRow.Table.Columns.Count - baseRow.Table.Columns.Count + 2;
            // The chosen candidate's score and distance overwrite the ones from the run. "Near
            // Points" keeps its value.
            inputRow[0] = baseRow[0];
            inputRow[1] = baseRow[1];
            if (baseRow != null)
                for (int i = 0; i < baseRow.Table.Columns.Count - 2; i++)
                {
                    // Adding 2 skips the candidate row's own score and distance, which were
                    // already written to columns 0 and 1.
                    inputRow[iCurrentColumn++] = baseRow[i + 2];
                }
        }

        /// <summary>
        /// This clears a match by blanking the score, the distance and the input columns, which are
        /// the last dtInput.Columns.Count columns of the result row. The reference columns and
        /// "Near Points" stay as they are.
        /// </summary>
        private void FillInput(DataRow inputRow)
        {
            if (dtInput != null)
            {
                int iCurrentColumn = inputRow.Table.Columns.Count - dtInput.Columns.Count;
                inputRow[0] = DBNull.Value;
                inputRow[1] = DBNull.Value;
                // Only the input columns are blanked, so the row keeps its reference values and
                // the matches map still points to the same reference row.
                for (int i = 0; i < dtInput.Columns.Count; i++)
                {
                    inputRow[iCurrentColumn++] = DBNull.Value;
                }
            }
        }

        /// <summary>
        /// Returns the reference layer's own DataTable and shows a message for each failure, so
        /// callers only need to check for null.
        /// </summary>
        private DataTable BaseTable()
        {
            Layer l = ucLayerPicker.SelectedLayer;
            if (l == null)
            {
                MessageBox.Show("You must choose a base layer");
                return null;
            }
            DataTable dt = l.Data as DataTable;
            if (dt == null)
            {
                MessageBox.Show("This layer does not have a shape table");
                return null;
            }
            return dt;
        }

        /// <summary>
        /// The one button both starts and cancels. A non-null matchTask means a run is in progress,
        /// so a second click only signals the token.
        /// </summary>
        private void btnMatch_Click(object sender, EventArgs e)
        {
            if (matchTask == null)
            {
                dtBase = BaseTable();
                if (dtBase == null) return;
                // Layer.FromObject maps the table back to its layer, to check the highlights
                // before any work starts.
                if (barOnlySelected.Checked && Layer.FromObject(dtBase).HighlightedGeometries().Count == 0)
                {
                    MessageBox.Show("You must have some highlighted points on the reference layer");
                    return;
                }
                dtInput = InputTable();
                if (dtInput == null)
                {
                    MessageBox.Show("You must pick an input shape file or layer");
                    return;
                }
                // The controls are locked before the task starts, so the pickers and the match
                // items cannot change while the worker reads them.
                ShowMatchButtonState(true);
                cancellationTokenSource = new CancellationTokenSource();
                // The token source is created before the task starts, so DoMatchParallel reads the
                // current one.
                matchTask = factory.StartNew(new Action(DoMatchParallel));
            }
            else
            {
                // Cancel only sets the flag. The worker sees it at its next check, and the button
                // returns to "Match" when DoMatching's finally block runs on the UI thread.
                cancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// The spin value is in metres. For an unprojected layer it is divided by
        /// CoordinateTransformation.MetersPerDegree, so the search box is in the same degree units
        /// as the geometry.
        /// </summary>
        private double Distance()
        {
            double distance = System.Convert.ToDouble(barDistance.EditValue);
            if (!this.manager.ProjectionData.IsProjected) distance /= CoordinateTransformation.MetersPerDegree;
            return distance;
        }

        private int ScoreThresholdCount()
        {
            // Convert.ToInt32 accepts the designer's string value "30" as well as the spin
            // editor's numeric value.
            return System.Convert.ToInt32(barScoreThresholdCount.EditValue);
        }

        /// <summary>
        /// The candidates for the choose-match dialog come from the same box-and-centroid search as
        /// DoMatching, around the reference row passed in. They keep index order, not score order,
        /// and the list stops after scoreThresh rows. With no candidates, the table has only the
        /// score and distance columns.
        /// </summary>
        private DataTable ShowSettings(DataRow inputRow, double distance, int scoreThresh)
        {
            // The box is centred on the reference row's centroid, with the same half-width in X, Y
            // and Z. The search runs in layer units, because callers pass Distance().
            BoundingBox bounds = BoundingBox.MakeAboutPoint(inputRow.GetGeometry().Centroid().UnderlyingPoint, distance, distance, distance);
            List<DataRow> candidates = new List<DataRow>(odtBase.TouchingBounds(bounds).Where(new Func<DataRow, bool>(delegate(DataRow dr) { return bounds.PointInBoundsXY(dr.GetGeometry().ZeroMCentroid()); })));
            DataTable dt = new DataTable();
            dt.Columns.Add("Matching Percentage", typeof(double));
            dt.Columns.Add("Distance (m)", typeof(double));
            int i = 0;
            foreach (DataRow drMatch in candidates)
            {
                // Input columns are added when the first candidate is seen, so the row layout is 2
                // + the input columns. FillInput relies on this layout.
                if (dt.Columns.Count == 2) foreach (DataColumn dc in drMatch.Table.Columns) dt.Columns.Add(dc.ColumnName, dc.DataType);
                // The reference row goes first and the candidate second, the same order DoMatching
                // uses, so the dialog shows the same scores that the run computed.
                double dScore = Match(inputRow, drMatch);
                // The distance is reported in metres from the projected centroids, even though the
                // search box is measured in layer units.
                double dDistance = Distance(inputRow, drMatch);
                DataRow dr = dt.NewRow();
                dr[0] = dScore;
                dr[1] = dDistance;
                for (int j = 0; j < drMatch.Table.Columns.Count; j++)
                {
                    dr[j + 2] = drMatch[j];
                }
                dt.Rows.Add(dr);
                i++;
                // The check runs only after a row has been added, so a threshold of 0 or less
                // still returns one candidate whenever at least one exists.
                if (i >= scoreThresh) break;
            }
            return dt;
        }

        /// <summary>
        /// Runs on a worker thread started by btnMatch_Click. The spatial index is built over the
        /// input rows, not the reference rows, so every reference row searches for nearby input
        /// rows. Results reach the grid only through BeginInvoke, because this thread must not
        /// touch controls.
        /// </summary>
        private void DoMatching(double distance, bool chkOnlySelectedChecked, CancellationToken ct)
        {
            try
            {
                // odtBase always indexes dtInput, despite its name. ShowSettings searches the same
                // index later, so it must stay built over the input table after a run.
                odtBase = dtInput.BuildSpatialIndex(false);
                // Each run starts a fresh map, so rows from a cancelled or failed run never mix
                // into the matches that are shown.
                runMatches = new Dictionary<DataRow, DataRow>();
                iPointsComplete = 0;
                // iPointsTotal counts all reference rows, even when only highlighted ones are
                // matched. With "Only Highlighted" on, the bar still reaches 100 because every row
                // advances iPointsComplete.
                iPointsTotal = dtBase.Rows.Count;
                // The result table is built up front from both schemas. Rows are then added in the
                // order the reference rows are processed.
                DataTable matchesTab = CreateMatchesTable(dtBase, dtInput);

                // AsEnumerable walks dtBase in row order, so result rows follow the order of the
                // reference table.
                foreach (DataRow drBase in dtBase.AsEnumerable())
                {
                    // The counter advances before the highlight test, so skipped rows still count
                    // toward progress.
                    iPointsComplete++;
                    // When Only Highlighted is on, a reference row that is not highlighted gets no
                    // result row and no entry in the matches map.
                    if (!chkOnlySelectedChecked || drBase.GetGeometry().Highlighted)
                    {
                        BoundingBox bounds = BoundingBox.MakeAboutPoint(drBase.GetGeometry().Centroid().UnderlyingPoint, distance, distance, distance);
                        // The bounding box gives a coarse candidate list. The Where filter then
                        // keeps only input rows whose centroid lies inside the box in X and Y. The
                        // search area is therefore a square of half-width distance, not a circle.
                        List<DataRow> candidates = new List<DataRow>(odtBase.TouchingBounds(bounds).Where(new Func<DataRow, bool>(delegate(DataRow dr) { return bounds.PointInBoundsXY(dr.GetGeometry().ZeroMCentroid()); })));
                        DataRow drBestMatch = null;
                        double dScore = 0d;
                        // The first candidate is always taken, even with a score of 0. After that,
                        // only a strictly higher score replaces it, so on a tie the earlier
                        // candidate in index order wins.
                        foreach (DataRow drMatch in candidates)
                        {
                            // The run checks for cancellation for each candidate. An early return
                            // skips the grid update, but the finally block still resets the button
                            // and matchTask.
                            if (ct.IsCancellationRequested) return;
                            // Match reads matchItems, the list bound to grdMatchItems. That grid
                            // is disabled for the whole run, so the list is not edited while it is
                            // read.
                            double d = Match(drBase, drMatch);
                            if (drBestMatch == null)
                            {
                                drBestMatch = drMatch;
                                dScore = d;
                            }
                            else if (d > dScore)
                            {
                                drBestMatch = drMatch;
                                dScore = d;
                            }
                        }
                        // This second check also covers a reference row with no candidates, where
                        // the loop above never ran.
                        if (ct.IsCancellationRequested) return;
                        // When no candidate was found, drBestMatch is null and Distance returns 0.
                        double dDistance = Distance(drBase, drBestMatch);
                        // candidates.Count goes into "Near Points", so a row with 0 near points
                        // has no match.
                        FillMatches(matchesTab, dScore, dDistance, candidates.Count, drBase, drBestMatch);
                    }
                }
                // The finished table replaces the grid's data source only on full completion, so a
                // cancelled run leaves the previous results in place.
                this.BeginInvoke(new Action(delegate() { matches = runMatches; grdMatcher.DataSource = matchesTab; }));
            }
            catch (Exception e)
            {
                // The message goes through BeginInvoke because this code runs on the worker
                // thread. matches and the grid keep whatever they held before the run.
                this.BeginInvoke(new Action(delegate() { MessageBox.Show("Error doing match:  " + e.Message + e.StackTrace + e.TargetSite); }));
            }
            finally
            {
                // The finally block always runs, whether the run completed, was cancelled or
                // failed. It clears matchTask so the next click on the button starts a new run
                // instead of cancelling.
                this.BeginInvoke(new Action(delegate()
                {
                    ShowMatchButtonState(false);
                    // Clearing matchTask here, on the UI thread, is what lets the next click on
                    // the button start a run again.
                    matchTask = null;
                }));
            }
        }

        /// <summary>
        /// While a run is going, the inputs that DoMatching reads are disabled, and the progress
        /// timer runs only during that time.
        /// </summary>
        private void ShowMatchButtonState(bool wantMatch)
        {
            // barDistance and barScoreThresholdCount stay enabled. DoMatchParallel reads the
            // distance once at the start, so later edits do not change the running search.
            ucLayerPicker.Enabled = !wantMatch;
            barOnlySelected.Enabled = !wantMatch;
            tabControl.Enabled = !wantMatch;
            grdMatchItems.Enabled = !wantMatch;
            btnMatch.Text = wantMatch ? "Cancel" : "Match";
            // The bar's visibility also gates timer_Tick, so ticks while the bar is hidden write
            // nothing.
            barMatchProgress.Visibility = wantMatch ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
            // The timer ticks every 1000 ms, so the bar updates about once a second during a run.
            timer.Enabled = wantMatch;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // ClearSelectedMatches and barTransferColumns also show this bar. The timer runs only
            // during a match, so those two set the bar's value from their own loops.
            if (barMatchProgress.Visibility == DevExpress.XtraBars.BarItemVisibility.Always)
            {
                // Progress is iPointsComplete * 100 / iPointsTotal in integer maths, e.g. 250 of
                // 1000 gives 25. iPointsTotal starts at 1 and is checked here so the division is
                // never by zero.
                if (iPointsTotal > 0) barMatchProgress.EditValue = (int)(iPointsComplete * 100 / iPointsTotal); else barMatchProgress.EditValue = 0;
            }
        }

        /// <summary>
        /// ucLayerPicker is the reference layer, so its columns fill the reference ("in match")
        /// choices.
        /// </summary>
        private void ucLayerPicker_SelectedLayerChanged(object sender, EventArgs e)
        {
            // This local hides the dtBase field, so choosing another reference layer leaves the
            // table behind the shown results unchanged.
            DataTable dtBase = ucLayerPicker.SelectedLayer?.Data as DataTable;
            FillColumns(dtBase);
        }

        private void matchItemColumn_Click(object sender, EventArgs e)
        {
            ShowChooseColumn();
        }

        private void ShowChooseColumn()
        {
            // GetFocusedDataRow gives null when no data row has the focus, and then the message is
            // shown instead of the dialog.
            DataRow dr = gvMatcher.GetFocusedDataRow();
            if (dr == null)
            {
                MessageBox.Show("You must choose a row");
                return;
            }
            frmMatchChoices f = new frmMatchChoices();
            // matches[dr] is the reference row behind the focused result row; it is the centre of
            // the search.
            f.Data = ShowSettings(matches[dr], Distance(), ScoreThresholdCount());
            f.ShowDialog();
            // The focused row is read again after the modal dialog, and it is that row that
            // receives the choice.
            if (f.ChosenRow != null) FillInput(gvMatcher.GetFocusedDataRow(), f.ChosenRow);
        }

        /// <summary>
        /// This fires on every new data source, including loaded and re-sorted tables, which always
        /// have these two columns.
        /// </summary>
        private void grdMatcher_DataSourceChanged(object sender, EventArgs e)
        {
            GridColumn column = gvMatcher.Columns["Matching Percentage"];
            column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // The format "0.###" shows at most three decimals, e.g. 66.6667 is shown as 66.667.
            column.DisplayFormat.FormatString = "0.###";
            GridColumn columnDistance = gvMatcher.Columns["Distance (m)"];
            columnDistance.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            columnDistance.DisplayFormat.FormatString = "0.###";
            columnDistance.ToolTip = "Where no match is found the distance is automatically set to zero";
        }

        private void mnuDeleteMatchItems_Click(object sender, EventArgs e)
        {
            int[] rows = gvMatchItems.GetSelectedRows();
            // Only Yes deletes. No and Cancel both leave the list unchanged.
            if (MessageBox.Show(String.Format("Delete {0} selected match items?", rows.Length), "Delete", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
            {
                // Rows are removed from the highest index down, so each removal leaves the lower
                // indices still valid.
                foreach (int i in rows.OrderByDescending(a => a))
                {
                    matchItems.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// This moves the match columns of each selected item next to the three fixed columns and
        /// tints their headers. "In" columns are looked up in dtBase and "base" columns in dtInput,
        /// offset by the result layout that FillMatches builds.
        /// </summary>
        private void mnuHighlightMatchColumns_Click(object sender, EventArgs e)
        {
            // Nothing happens before a run or a load, since the column lookups below need both
            // tables.
            if (dtInput == null || dtBase == null) return;
            int[] rows = gvMatchItems.GetSelectedRows();
            // The counter starts after the three fixed columns, so the chosen columns are placed
            // next to them, in the order the items are selected.
            int iColumn = 3;
            foreach (int i in rows)
            {
                MatchItem mi = matchItems[i];
                foreach (string s in mi.GetInMatchColumns())
                {
                    int j = dtBase.Columns.IndexOf(s);
                    // Grid columns are indexed by result-table position: after the 3 fixed
                    // columns, reference column j sits at 3 + j.
                    GridColumn gc = gvMatcher.Columns[3 + j];
                    gc.VisibleIndex = iColumn++;
                    gc.AppearanceHeader.BackColor = Color.Bisque;
                }
                foreach (string s in mi.GetBaseMatchColumns())
                {
                    int j = dtInput.Columns.IndexOf(s);
                    // Input column j sits after the fixed and all reference columns. Example: with
                    // 5 reference columns, input column 2 is grid column 3 + 5 + 2 = 10.
                    GridColumn gc = gvMatcher.Columns[3 + dtBase.Columns.Count + j];
                    gc.VisibleIndex = iColumn++;
                    gc.AppearanceHeader.BackColor = Color.BurlyWood;
                }
            }
            // Switches to the Matches tab so the reordered, tinted columns are in view.
            tabMain.SelectedTabPageIndex = 1;
        }

        private void barChooseMatch_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowChooseColumn();
        }

        private void barClearMatch_ItemClick(object sender, ItemClickEventArgs e)
        {
            ClearSelectedMatches();
        }

        /// <summary>
        /// Row handles are turned into DataRows before any row is edited. Events are held back and
        /// DoEvents runs every 10 rows, so the progress bar still paints during a long clear.
        /// </summary>
        private void ClearSelectedMatches()
        {
            // These are row handles in the view's current order. They are turned into DataRows
            // below before any value changes.
            int[] rows = gvMatcher.GetSelectedRows();
            if (rows.Length != 0 && MessageBox.Show("Clear the matches of the selected rows?", "Clear Matches", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
            {
                DataTable dt = grdMatcher.DataSource as DataTable;
                if (dt != null)
                {
                    try
                    {
                        barMatchProgress.EditValue = 0;
                        barMatchProgress.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                        dt.BeginLoadData();
                        // BeginLoadData turns off notifications, index upkeep and constraints
                        // while many rows change. The finally block turns them back on.
                        dt.RespondToEvents(false);
                        int n = 0;
                        List<DataRow> selectedRows = new List<DataRow>();
                        foreach (int i in rows)
                        {
                            selectedRows.Add(gvMatcher.GetDataRow(i));
                        }
                        for (int i = 0; i < selectedRows.Count; i++)
                        {
                            if (n % 10 == 0)
                            {
                                // Example: with 45 selected rows the bar updates at n = 0, 10, 20,
                                // 30 and 40 and shows 0, 22, 44, 66 and 88, since the division is
                                // an integer one.
                                barMatchProgress.EditValue = n * 100 / rows.Length;
                                // DoEvents repaints the progress bar. It also lets other queued UI
                                // events run in the middle of the loop.
                                Application.DoEvents();
                            }
                            n++;
                            // Each row is cleared in place. Its entry in matches stays, so it can
                            // still be highlighted, saved or given a new match.
                            FillInput(selectedRows[i]);
                        }
                    }
                    catch (Exception ee)
                    {
                        MessageBox.Show("Error:  " + ee.Message);
                    }
                    finally
                    {
                        // Events resume in finally, so an error part-way does not leave the table
                        // silent.
                        dt.RespondToEvents(true);
                        dt.EndLoadData();
                        barMatchProgress.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    }
                }
            }
        }

        private void mnuClearMatch_Click(object sender, EventArgs e)
        {
            ClearSelectedMatches();
        }

        private void mnuHighlight_Click(object sender, EventArgs e)
        {
            HighlightMatches(true);
        }

        /// <summary>
        /// Highlighting acts on the reference features behind the selected result rows, not on the
        /// matched input features.
        /// </summary>
        private void HighlightMatches(bool highlight)
        {
            int[] rows = gvMatcher.GetSelectedRows();
            if (rows.Length != 0)
            {
                foreach (int i in rows)
                {
                    // Each selected row must have an entry in matches. The lookup uses the result
                    // row instance, so the grid's data source must be the table that the map was
                    // built for.
                    matches[gvMatcher.GetDataRow(i)].GetGeometry().Highlighted = highlight;
                }
                // The manager is notified once after every row is set, so listeners and the redraw
                // run once per action and not once per row.
                manager.FireHighlightedChanged();
                manager.RefreshScenes();
            }
        }

        private void mnuUnhighlight_Click(object sender, EventArgs e)
        {
            HighlightMatches(false);
        }

        /// <summary>
        /// This runs on the worker thread and reads barDistance and barOnlySelected from there.
        /// </summary>
        private void DoMatchParallel()
        {
            DoMatching(Distance(), barOnlySelected.Checked, cancellationTokenSource.Token);
        }

        private void barExportXlsx_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveFileDialog d = new SaveFileDialog();
            d.Title = "Export to XLSX";
            d.DefaultExt = "XLSX";
            d.Filter = "XLSX Files (*.xlsx)|*.xlsx";

            // Export errors are shown in a message and the form stays open. Cancelling the dialog
            // writes nothing.
            if (d.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    gvMatcher.ExportToXlsx(d.FileName);
                }
                catch (Exception ee)
                {
                    MessageBox.Show("Export failed:  " + ee.Message);
                }
            }
        }

        private void barExportCsv_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveFileDialog d = new SaveFileDialog();
            d.Title = "Export to CSV";
            d.DefaultExt = "CSV";
            d.Filter = "CSV Files (*.csv)|*.csv";

            // Same flow as the XLSX export, but the view is written as CSV.
            if (d.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    gvMatcher.ExportToCsv(d.FileName);
                }
                catch (Exception ee)
                {
                    MessageBox.Show("Export failed:  " + ee.Message);
                }
            }
        }

        private void mnuCopy_Click(object sender, EventArgs e)
        {
            try
            {
                // The view copies its selected rows. An error, such as a busy clipboard, is shown
                // in a message instead of being thrown.
                gvMatcher.CopyToClipboard();
            }
            catch (Exception ee)
            {
                MessageBox.Show("Error:  " + ee.Message);
            }
        }

        private void barCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Same copy as mnuCopy_Click, started from the ribbon.
                gvMatcher.CopyToClipboard();
            }
            catch (Exception ee)
            {
                MessageBox.Show("Error:  " + ee.Message);
            }
        }

        /// <summary>
        /// The offered columns are the three fixed ones plus every result column after the
        /// reference ones, i.e. the input columns. Chosen values are written into new columns of
        /// the reference layer's own table, through the matches map.
        /// </summary>
        private void barTransferColumns_ItemClick(object sender, ItemClickEventArgs e)
        {
            DataTable dt = null;
            frmChooseColumns choose = new frmChooseColumns();
            List<string> choices = new List<string>();
            choices.Add("Matching Percentage");
            choices.Add("Distance (m)");
            choices.Add("Near Points");
            // This local holds the results table and hides the dtInput field. The field is reached
            // below as this.dtInput.
            DataTable dtInput = grdMatcher.DataSource as DataTable;
            if (dtInput == null || this.dtInput == null)
            {
                MessageBox.Show("You must have run a match first");
                return;
            }
            // dt is the reference layer's live table, so the transfer changes that layer's data in
            // place, and the changes are not undone if the loop fails part-way.
            dt = BaseTable();
            if (dt == null) return;
            // Skip drops the fixed and reference columns. Example: 12 result columns and 4 input
            // columns skip 8, which offers result columns 8 to 11.
            choices.AddRange(dtInput.Columns.Cast<DataColumn>().Skip(dtInput.Columns.Count - this.dtInput.Columns.Count).Select(a => a.ColumnName));
            choose.PossibleColumns = choices;
            if (choose.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    barMatchProgress.EditValue = 0;
                    barMatchProgress.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                    Cursor = Cursors.WaitCursor;
                    IList<string> columnsChosen = choose.SelectedColumns;
                    if (columnsChosen.Count == 0)
                    {
                        MessageBox.Show("You must choose at least one column");
                        return;
                    }
                    // The column count is saved before columns are added, so that index is where
                    // the new columns start, both when writing values and when naming the changed
                    // columns.
                    int iBaseColCount = dt.Columns.Count;
                    foreach (string sColumn in columnsChosen)
                    {
                        // Each chosen column adds exactly one column to the reference table, in
                        // the order chosen, whatever name it ends up with.
                        AddResultColumn(dt, dtInput.Columns[sColumn], String.Empty);
                    }
                    dt.BeginLoadData();
                    dt.RespondToEvents(false);
                    int n = 0;
                    // Reference rows with no entry in matches, such as those skipped by Only
                    // Highlighted, keep DBNull in the new columns.
                    foreach (KeyValuePair<DataRow, DataRow> p in matches)
                    {
                        if (n % 10 == 0)
                        {
                            // Progress is n * 100 / matches.Count. The loop only runs when the
                            // dictionary has entries, so the division is never by zero.
                            barMatchProgress.EditValue = n * 100 / matches.Count;
                            Application.DoEvents();
                        }
                        n++;
                        DataRow drInput = p.Key;
                        DataRow drBase = p.Value;
                        for (int i = 0; i < columnsChosen.Count; i++)
                        {
                            // Because one column was added per choice, column iBaseColCount + i
                            // receives chosen column i even when AddResultColumn had to rename it.
                            drBase[iBaseColCount + i] = drInput[columnsChosen[i]];
                        }
                    }
                    dt.RespondToEvents(true);
                    dt.EndLoadData();
                    // Only the added column names are reported to the manager.
                    manager.FireLayerColumnDataChanged(Layer.FromObject(dt), dt.Columns.Cast<DataColumn>().Skip(iBaseColCount).Select(a => a.ColumnName));
                    return;
                }
                catch (Exception ee)
                {
                    MessageBox.Show("Error:  " + ee.Message);
                    return;
                }
                finally
                {
                    barMatchProgress.EditValue = 0;
                    barMatchProgress.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Results are saved as the grid table plus a "MatchedBase" list of reference row indexes,
        /// separated by spaces, in result-row order. Reloading needs the reference layer to have
        /// the same rows in the same order.
        /// </summary>
        public void WriteXml(XmlWriter xw)
        {
            // The element holds the search settings as attributes, then one child per match item,
            // then the results table, the row-index list and the grid layout.
            xw.WriteStartElement("MatchManager");
            // The raw EditValue in metres is saved, not the value converted by Distance(), so a
            // reload on an unprojected layer converts it again the same way.
            xw.WriteAttributeString("distance", NumberFormatter.ToString(System.Convert.ToDouble(barDistance.EditValue)));
            xw.WriteAttributeString("maxCount", ScoreThresholdCount().ToString());
            xw.WriteAttributeString("baseLayerKey", LayerToMatch.Key);
            xw.WriteAttributeString("inputLayerKey", InputLayer()?.Key ?? string.Empty);
            xw.WriteAttributeString("inputShapeFileName", InputShapeFile() ?? string.Empty);
            foreach (MatchItem mi in matchItems)
            {
                mi.WriteXml(xw);
            }
            DataTable dtResults = grdMatcher.DataSource as DataTable;
            if (dtResults != null)
            {
                dtResults.WriteDataSourceXml(xw, 0, 0, false);
                xw.WriteStartElement("MatchedBase");
                DataTable dtMatchedBase = dtBase;
                foreach (DataRow dr in dtResults.Rows)
                {
                    // IndexOf finds the reference row's current position in dtBase, not a key, so
                    // reordering that table between save and load pairs rows wrongly.
                    xw.WriteString(dtMatchedBase.Rows.IndexOf(matches[dr]).ToString());
                    // Every index is followed by a space, so the text ends with one. ReadXml drops
                    // empty entries when it splits, so "3 0 7 " reads back as 3, 0 and 7.
                    xw.WriteString(" ");
                }
                xw.WriteEndElement();
                MemoryStream ms = new MemoryStream();
                // The view's layout is kept in memory first and then stored as base64 text.
                gvMatcher.SaveLayoutToStream(ms);
                xw.WriteStartElement("GridLayout");
                // The focused row handle is saved so that ReadXml can focus the same row and
                // scroll it to the top.
                xw.WriteAttributeString("FocusedRowHandle", gvMatcher.FocusedRowHandle.ToString());
                // The grid layout is stored as base64 text inside the element, with the focused
                // row as an attribute.
                xw.WriteString(System.Convert.ToBase64String(ms.ToArray()));
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
        }

        /// <summary>
        /// The order matters. The layers and tab are set first so that BaseTable and InputTable
        /// resolve. The saved table and index list are checked for equal length, and each index is
        /// range-checked before the matches map is rebuilt.
        /// </summary>
        public void ReadXml(XmlElement elt)
        {
            if (elt.Name != "MatchManager") throw new SpatialVUException("Element should have been 'MatchManager'!");
            // The defaults 500 and 30 match the designer's starting values for the two ribbon
            // editors.
            barDistance.EditValue = XmlHelper.AttributeDouble(elt, "distance", 500d);
            barScoreThresholdCount.EditValue = XmlHelper.AttributeInt(elt, "maxCount", 30);
            string sBaseLayerKey = XmlHelper.Attribute(elt, "baseLayerKey", null);
            string sInputLayerKey = XmlHelper.Attribute(elt, "inputLayerKey", null);
            string sInputShapeFile = XmlHelper.Attribute(elt, "inputShapeFileName", null);
            Layer l = manager.LayerSet.Lookup(sBaseLayerKey);
            if (l == null) throw new SpatialVUException("A base layer must be specified");
            // The reference picker has to be set before BaseTable runs below, since BaseTable
            // reads the picker and not the saved key.
            ucLayerPicker.SelectedLayer = l;
            Layer lInputLayer = manager.LayerSet.Lookup(sInputLayerKey);
            if (lInputLayer != null)
            {
                ucBaseLayerPicker.SelectedLayer = lInputLayer;
                // Tab 0 makes InputTable and InputLayer read the input layer from this picker.
                tabControl.SelectedIndex = 0;
            }
            else
            {
                // With no input layer found, the shape-file path is used, and a missing attribute
                // here is an error.
                if (sInputShapeFile == null) throw new SpatialVUException("There must be an input layer");
                tabControl.SelectedIndex = 1;
                // Only the path is set here. InputTable reads the file's rows further down.
                txtShapeFile.Text = sInputShapeFile;
            }
            XmlNodeList nl = elt.SelectNodes("MatchItem");
            // The items are replaced before the results are checked, so a throw further down
            // leaves the loaded items alongside the results shown before.
            matchItems.Clear();
            foreach (XmlElement eltMatch in nl)
            {
                MatchItem mi = new MatchItem();
                mi.ReadXml(eltMatch);
                matchItems.Add(mi);
            }
            DataTable dt = new DataTable();
            XmlNode xn = elt.SelectSingleNode("DataSource");
            dt.ReadDataSourceXml(xn);
            // Each token must parse as an integer. Int32.Parse throws on any other text, and
            // barLoadSettings_ItemClick shows that error.
            int[] rowIndexes = XmlHelper.InnerText(elt, "MatchedBase", String.Empty).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(b => Int32.Parse(b)).ToArray();
            dtBase = BaseTable();
            DataTable dtBuiltBase = dtBase;
            if (dt.Rows.Count != rowIndexes.Length) throw new SpatialVUException("Data Integrity Error: The number of match indexes did not coincide with the number of rows in the source table");
            dtInput = InputTable();
            if (dtInput == null) throw new SpatialVUException("It must be using a table from an input layer - ensure that the input shape table is checked before clicking the Match button.");
            // The spatial index is rebuilt over the input table, so Choose Match works on the
            // loaded results without a new run.
            odtBase = dtInput.BuildSpatialIndex(false);
            // The map is cleared only after both tables have resolved, so the earlier failures
            // keep the old map.
            matches.Clear();
            for (int i = 0; i < rowIndexes.Length; i++)
            {
                int iIndex = rowIndexes[i];
                if (iIndex >= dtBuiltBase.Rows.Count || iIndex < 0) throw new SpatialVUException("Data Integrity Error: The table must contain a sequence of row indexes of the base table");
                // Row i of the loaded table is paired with the reference row at the i-th saved
                // index.
                matches[dt.Rows[i]] = dtBuiltBase.Rows[rowIndexes[i]];
            }
            // Setting the data source raises DataSourceChanged, which formats the two numeric
            // columns before the saved layout is applied.
            grdMatcher.DataSource = dt;
            MemoryStream memoryStream = new MemoryStream(System.Convert.FromBase64String(XmlHelper.InnerText(elt, "GridLayout", String.Empty)));
            memoryStream.Position = 0;
            gvMatcher.RestoreLayoutFromStream(memoryStream);
            // -1 is used when the attribute is missing.
            int i2 = XmlHelper.AttributeInt(elt.SelectSingleNode("GridLayout"), "FocusedRowHandle", -1);
            gvMatcher.FocusedRowHandle = i2;
            // The focused row is also made the top visible row, so the view scrolls to it.
            gvMatcher.TopRowIndex = i2;
            tabMain.SelectedTabPageIndex = 1;
        }

        private void barSaveSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveFileDialog f = new SaveFileDialog();
            f.Title = "Save Match Settings";
            f.Filter = "XML Files (*.xml)|*.xml";
            f.DefaultExt = "XML";
            if (f.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    waitFormManager.ShowWaitForm();
                    waitFormManager.SetWaitFormDescription("Saving Match Settings");
                    // The using block disposes the writer, which closes and flushes it, even when
                    // WriteXml throws.
                    using (XmlWriter xw = XmlWriter.Create(f.FileName))
                    {
                        WriteXml(xw);
                    }
                }
                catch (Exception eXc)
                {
                    MessageBox.Show("Error:  " + eXc.Message);
                }
                finally
                {
                    // The wait form is closed on every path, success or failure.
                    waitFormManager.CloseWaitForm();
                }
            }
        }

        private void barLoadSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            OpenFileDialog f = new OpenFileDialog();
            f.Title = "Load Match Settings";
            f.Filter = "XML Files (*.xml)|*.xml";
            f.DefaultExt = "XML";
            if (f.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, the document cannot pull in external entities or DTDs
                    // while loading.
                    doc.XmlResolver = null;
                    waitFormManager.ShowWaitForm();
                    waitFormManager.SetWaitFormDescription("Loading Match Settings");
                    doc.Load(f.FileName);
                    // Any XML or integrity error from ReadXml is shown in the message below. State
                    // that ReadXml changed before the error stays changed.
                    ReadXml(doc.DocumentElement);
                }
                catch (Exception eXc)
                {
                    MessageBox.Show("Error:  " + eXc.Message);
                }
                finally
                {
                    waitFormManager.CloseWaitForm();
                }
            }
        }

        /// <summary>
        /// Rows are copied in the grid's current sort and filter order into a fresh table, so rows
        /// hidden by a filter are dropped. matches is keyed by DataRow instance, so each new row is
        /// mapped again to its reference row.
        /// </summary>
        private void barClearSort_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to clear the sorting and filtering of the table?", "Warning", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
            {
                try
                {
                    waitFormManager.ShowWaitForm();
                    waitFormManager.SetWaitFormDescription("Clearing Sort");
                    DataTable dt = grdMatcher.DataSource as DataTable;
                    // Throwing here reaches the catch, which closes the wait form and shows the
                    // message.
                    if (dt == null) throw new Exception("You must have run a match first");
                    DataTable dtNew = dt.Clone();
                    Dictionary<DataRow, DataRow> newMatches = new Dictionary<DataRow, DataRow>();
                    for (int i = 0; i < gvMatcher.RowCount; i++)
                    {
                        DataRow dr = gvMatcher.GetDataRow(i);
                        DataRow dr2 = dtNew.Rows.Add(dr.ItemArray);
                        newMatches[dr2] = matches[dr];
                    }
                    matches = newMatches;
                    // Sorting is cleared before the new source is set, so the copied rows are
                    // shown in the order they were copied, not sorted again.
                    gvMatcher.ClearSorting();
                    grdMatcher.DataSource = dtNew;
                    // The wait form is closed here on success. The catch and finally blocks close
                    // it only if it is still visible.
                    waitFormManager.CloseWaitForm();
                }
                catch (Exception eXc)
                {
                    if (waitFormManager.IsSplashFormVisible) waitFormManager.CloseWaitForm();
                    MessageBox.Show("Error:  " + eXc.Message);
                }
                finally
                {
                    if (waitFormManager.IsSplashFormVisible) waitFormManager.CloseWaitForm();
                }
            }
        }

        private void mnuIgnoreWords_Click(object sender, EventArgs e)
        {
            // The cast gives null when the focused row is not a MatchItem, and then a message is
            // shown.
            MatchItem mi = gvMatchItems.GetFocusedRow() as MatchItem;
            if (mi == null)
            {
                MessageBox.Show("You must click a valid row");
                return;
            }
            try
            {
                waitFormManager.ShowWaitForm();
                waitFormManager.SetWaitFormDescription("Clearing Sort");
                frmIgnoreWords frm = new frmIgnoreWords();
                // Locals, so the tables the results were built from stay in dtInput and dtBase.
                DataTable inputDt = InputTable();
                DataTable baseDt = BaseTable();
                if (baseDt == null && inputDt == null) throw new Exception("You must specify the match parameters before sorting words..");
                // The input table goes in as the first argument, which GetCounts reads with
                // baseMatchColumns. This matches how Match pairs the columns during a run.
                Dictionary<string, WordOccurrence> occurrences = mi.GetCounts(inputDt, baseDt);
                foreach (string s in mi.IgnoreList)
                {
                    WordOccurrence word;
                    if (occurrences.TryGetValue(s, out word)) word.Used = true;
                }
                waitFormManager.CloseWaitForm();
                // The dialog receives the WordOccurrence objects themselves, not copies. Used is
                // read from the same objects after the dialog closes.
                frm.WordOccurrences = occurrences.Values;
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    StringBuilder words = new StringBuilder();
                    foreach (WordOccurrence info in occurrences.Values)
                    {
                        if (info.Used)
                        {
                            // Words are joined with ", ", and MakeIgnoreList splits on both ','
                            // and ' ', so the list reads back as the same words.
                            if (words.Length > 0) words.Append(", ");
                            words.Append(info.Word);
                        }
                    }
                    // A kept word that contains a space or comma, which can happen when Separators
                    // lacks those characters, is split apart when MakeIgnoreList reads the list
                    // back.
                    mi.IgnoreWords = words.ToString();
                    // RefreshData makes the grid show the new IgnoreWords text of the edited item.
                    gvMatchItems.RefreshData();
                }
            }
            catch (Exception eXc)
            {
                if (waitFormManager.IsSplashFormVisible) waitFormManager.CloseWaitForm();
                MessageBox.Show("Error:  " + eXc.Message);
            }
            finally
            {
                if (waitFormManager.IsSplashFormVisible) waitFormManager.CloseWaitForm();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer created the timer and both context menus in this container, so
            // disposing it disposes them too.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabInputLayer;
        private System.Windows.Forms.Label lblInputLayer;
        private System.Windows.Forms.TabPage tabInputShapeFile;
        private DevExpress.XtraEditors.SimpleButton btnBrowseFile;
        private System.Windows.Forms.TextBox txtShapeFile;
        private System.Windows.Forms.Label lblShapeFile;
        private DevExpress.XtraGrid.GridControl grdMatchItems;
        private DevExpress.XtraGrid.Views.Grid.GridView gvMatchItems;
        private DevExpress.XtraEditors.SimpleButton btnMatch;
        private System.Windows.Forms.Label lblBaseLayer;
        private System.Windows.Forms.Label lblShapeFileError;
        /// <summary>
        /// Runs timer_Tick every 1000 ms. ShowMatchButtonState turns it on and off.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        /// <summary>
        /// Picker for the reference layer, read by BaseTable, BaseLayer and LayerToMatch.
        /// </summary>
        private BrireLix.Spatial.Controls.UserControls.ucLayerChoices ucLayerPicker;
        /// <summary>
        /// Picker for the input layer, used when the input tab is selected.
        /// </summary>
        private BrireLix.Spatial.Controls.UserControls.ucLayerChoices ucBaseLayerPicker;
        private DevExpress.XtraGrid.Columns.GridColumn colInMatchColumns;
        private DevExpress.XtraGrid.Columns.GridColumn colBaseMatchColumns;
        private DevExpress.XtraGrid.Columns.GridColumn colSeparators;
        private DevExpress.XtraGrid.Columns.GridColumn colIgnoreChars;
        private DevExpress.XtraGrid.Columns.GridColumn colIgnoreWords;
        private DevExpress.XtraGrid.Columns.GridColumn colWeighting;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repSourceMatchColumns;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repWeighting;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repBaseMatchColumns;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit repIgnoreWords;
        private DevExpress.XtraTab.XtraTabControl tabMain;
        private DevExpress.XtraTab.XtraTabPage tabSettings;
        private DevExpress.XtraTab.XtraTabPage tabResults;
        private DevExpress.XtraGrid.GridControl grdMatcher;
        private DevExpress.XtraGrid.Views.Grid.GridView gvMatcher;
        private System.Windows.Forms.ContextMenuStrip mnuMatches;
        private System.Windows.Forms.ToolStripMenuItem mnuChooseMatch;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbon;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageMatch;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup grpSettings;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup grpMatches;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage2;
        /// <summary>
        /// DoMatchParallel reads this check item on the worker thread at the start of a run.
        /// </summary>
        private DevExpress.XtraBars.BarCheckItem barOnlySelected;
        /// <summary>
        /// The search distance in metres. Its EditValue starts as the string "500".
        /// </summary>
        private DevExpress.XtraBars.BarEditItem barDistance;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repDistance;
        private System.Windows.Forms.ContextMenuStrip mnuMatchItems;
        private System.Windows.Forms.ToolStripMenuItem mnuDeleteMatchItems;
        /// <summary>
        /// The largest number of candidates ShowSettings returns for the Choose Match dialog.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem barScoreThresholdCount;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repScoreThresholdCount;
        private DevExpress.XtraBars.BarEditItem barMatchProgress;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repMatchProgress;
        private System.Windows.Forms.ToolStripMenuItem mnuHighlightMatchColumns;
        private DevExpress.XtraBars.BarButtonItem barChooseMatch;
        private DevExpress.XtraBars.BarButtonItem barClearMatch;
        private System.Windows.Forms.ToolStripMenuItem mnuClearMatch;
        private System.Windows.Forms.ToolStripMenuItem mnuHighlight;
        private System.Windows.Forms.ToolStripMenuItem mnuUnhighlight;
        private DevExpress.XtraBars.BarButtonItem barExportXlsx;
        private DevExpress.XtraBars.BarButtonItem barExportCsv;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup grpExport;
        private System.Windows.Forms.ToolStripMenuItem mnuCopy;
        private DevExpress.XtraBars.BarButtonItem barCopy;
        private DevExpress.XtraBars.BarButtonItem barTransferColumns;
        private DevExpress.XtraBars.BarButtonItem barSaveSettings;
        private DevExpress.XtraBars.BarButtonItem barLoadSettings;
        /// <summary>
        /// Shows WaitForm while saving, loading, clearing the sort and counting words for the
        /// ignore list.
        /// </summary>
        private DevExpress.XtraSplashScreen.SplashScreenManager waitFormManager;
        private System.Windows.Forms.ToolStripMenuItem mnuIgnoreWords;
        private DevExpress.XtraBars.BarButtonItem barClearSort;

        #endregion Designer Fields

        /// <summary>
        /// Designer-built layout and event wiring. Ctrl+C is bound to Choose Match and Ctrl+U to
        /// Clear Match, mnuChooseMatch runs matchItemColumn_Click, and grdMatcher's
        /// DataSourceChanged event is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMatchPoints));
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem8 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem9 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip10 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem10 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabInputLayer = new System.Windows.Forms.TabPage();
            this.ucBaseLayerPicker = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
            this.lblInputLayer = new System.Windows.Forms.Label();
            this.tabInputShapeFile = new System.Windows.Forms.TabPage();
            this.lblShapeFileError = new System.Windows.Forms.Label();
            this.btnBrowseFile = new DevExpress.XtraEditors.SimpleButton();
            this.txtShapeFile = new System.Windows.Forms.TextBox();
            this.lblShapeFile = new System.Windows.Forms.Label();
            this.grdMatchItems = new DevExpress.XtraGrid.GridControl();
            this.mnuMatchItems = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuDeleteMatchItems = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHighlightMatchColumns = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuIgnoreWords = new System.Windows.Forms.ToolStripMenuItem();
            this.gvMatchItems = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colInMatchColumns = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repSourceMatchColumns = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.colBaseMatchColumns = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repBaseMatchColumns = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.colSeparators = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIgnoreChars = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIgnoreWords = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repIgnoreWords = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
            this.colWeighting = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repWeighting = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.btnMatch = new DevExpress.XtraEditors.SimpleButton();
            this.lblBaseLayer = new System.Windows.Forms.Label();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.ucLayerPicker = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
            this.tabMain = new DevExpress.XtraTab.XtraTabControl();
            this.tabSettings = new DevExpress.XtraTab.XtraTabPage();
            this.tabResults = new DevExpress.XtraTab.XtraTabPage();
            this.grdMatcher = new DevExpress.XtraGrid.GridControl();
            this.mnuMatches = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuChooseMatch = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuClearMatch = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHighlight = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUnhighlight = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.gvMatcher = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.barOnlySelected = new DevExpress.XtraBars.BarCheckItem();
            this.barDistance = new DevExpress.XtraBars.BarEditItem();
            this.repDistance = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.barScoreThresholdCount = new DevExpress.XtraBars.BarEditItem();
            this.repScoreThresholdCount = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.barMatchProgress = new DevExpress.XtraBars.BarEditItem();
            this.repMatchProgress = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.barChooseMatch = new DevExpress.XtraBars.BarButtonItem();
            this.barClearMatch = new DevExpress.XtraBars.BarButtonItem();
            this.barExportXlsx = new DevExpress.XtraBars.BarButtonItem();
            this.barExportCsv = new DevExpress.XtraBars.BarButtonItem();
            this.barCopy = new DevExpress.XtraBars.BarButtonItem();
            this.barTransferColumns = new DevExpress.XtraBars.BarButtonItem();
            this.barSaveSettings = new DevExpress.XtraBars.BarButtonItem();
            this.barLoadSettings = new DevExpress.XtraBars.BarButtonItem();
            this.barClearSort = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPageMatch = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.grpSettings = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.grpMatches = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.grpExport = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.ribbonPage2 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.waitFormManager = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(BrireLix.Spatial.Controls.Forms.WaitForm), true, true);
            this.tabControl.SuspendLayout();
            this.tabInputLayer.SuspendLayout();
            this.tabInputShapeFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdMatchItems)).BeginInit();
            this.mnuMatchItems.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvMatchItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repSourceMatchColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repBaseMatchColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repIgnoreWords)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repWeighting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).BeginInit();
            this.tabMain.SuspendLayout();
            this.tabSettings.SuspendLayout();
            this.tabResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdMatcher)).BeginInit();
            this.mnuMatches.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvMatcher)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repDistance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repScoreThresholdCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repMatchProgress)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabInputLayer);
            this.tabControl.Controls.Add(this.tabInputShapeFile);
            this.tabControl.Location = new System.Drawing.Point(8, 53);
            this.tabControl.Margin = new System.Windows.Forms.Padding(5);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(1830, 150);
            this.tabControl.TabIndex = 0;
            // 
            // tabInputLayer
            // 
            this.tabInputLayer.Controls.Add(this.ucBaseLayerPicker);
            this.tabInputLayer.Controls.Add(this.lblInputLayer);
            this.tabInputLayer.Location = new System.Drawing.Point(4, 32);
            this.tabInputLayer.Margin = new System.Windows.Forms.Padding(5);
            this.tabInputLayer.Name = "tabInputLayer";
            this.tabInputLayer.Padding = new System.Windows.Forms.Padding(5);
            this.tabInputLayer.Size = new System.Drawing.Size(1822, 114);
            this.tabInputLayer.TabIndex = 0;
            this.tabInputLayer.Text = "Input Layer";
            this.tabInputLayer.UseVisualStyleBackColor = true;
            // 
            // ucBaseLayerPicker
            // 
            this.ucBaseLayerPicker.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucBaseLayerPicker.ExcludeBackground = true;
            this.ucBaseLayerPicker.Location = new System.Drawing.Point(78, 11);
            this.ucBaseLayerPicker.Manager = null;
            this.ucBaseLayerPicker.Margin = new System.Windows.Forms.Padding(10, 11, 10, 11);
            this.ucBaseLayerPicker.Name = "ucBaseLayerPicker";
            this.ucBaseLayerPicker.OnlyWithData = true;
            this.ucBaseLayerPicker.SelectedLayer = null;
            this.ucBaseLayerPicker.Size = new System.Drawing.Size(1725, 37);
            this.ucBaseLayerPicker.TabIndex = 3;
            this.ucBaseLayerPicker.SelectedLayerChanged += new System.EventHandler(this.layerPicker_SelectedLayerChanged);
            // 
            // lblInputLayer
            // 
            this.lblInputLayer.AutoSize = true;
            this.lblInputLayer.Location = new System.Drawing.Point(10, 16);
            this.lblInputLayer.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblInputLayer.Name = "lblInputLayer";
            this.lblInputLayer.Size = new System.Drawing.Size(66, 24);
            this.lblInputLayer.TabIndex = 0;
            this.lblInputLayer.Text = "Layer:";
            // 
            // tabInputShapeFile
            // 
            this.tabInputShapeFile.Controls.Add(this.lblShapeFileError);
            this.tabInputShapeFile.Controls.Add(this.btnBrowseFile);
            this.tabInputShapeFile.Controls.Add(this.txtShapeFile);
            this.tabInputShapeFile.Controls.Add(this.lblShapeFile);
            this.tabInputShapeFile.Location = new System.Drawing.Point(4, 32);
            this.tabInputShapeFile.Margin = new System.Windows.Forms.Padding(5);
            this.tabInputShapeFile.Name = "tabInputShapeFile";
            this.tabInputShapeFile.Padding = new System.Windows.Forms.Padding(5);
            this.tabInputShapeFile.Size = new System.Drawing.Size(1822, 114);
            this.tabInputShapeFile.TabIndex = 1;
            this.tabInputShapeFile.Text = "Input Shape File";
            this.tabInputShapeFile.UseVisualStyleBackColor = true;
            // 
            // lblShapeFileError
            // 
            this.lblShapeFileError.AutoSize = true;
            this.lblShapeFileError.ForeColor = System.Drawing.Color.LightCoral;
            this.lblShapeFileError.Location = new System.Drawing.Point(13, 58);
            this.lblShapeFileError.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblShapeFileError.Name = "lblShapeFileError";
            this.lblShapeFileError.Size = new System.Drawing.Size(206, 24);
            this.lblShapeFileError.TabIndex = 3;
            this.lblShapeFileError.Text = "No shape file loaded";
            // 
            // btnBrowseFile
            // 
            this.btnBrowseFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseFile.Location = new System.Drawing.Point(1753, 9);
            this.btnBrowseFile.Margin = new System.Windows.Forms.Padding(5);
            this.btnBrowseFile.Name = "btnBrowseFile";
            this.btnBrowseFile.Size = new System.Drawing.Size(50, 41);
            this.btnBrowseFile.TabIndex = 2;
            this.btnBrowseFile.Text = "...";
            this.btnBrowseFile.Click += new System.EventHandler(this.btnBrowseFile_Click);
            // 
            // txtShapeFile
            // 
            this.txtShapeFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtShapeFile.Location = new System.Drawing.Point(158, 12);
            this.txtShapeFile.Margin = new System.Windows.Forms.Padding(5);
            this.txtShapeFile.Name = "txtShapeFile";
            this.txtShapeFile.ReadOnly = true;
            this.txtShapeFile.Size = new System.Drawing.Size(1582, 30);
            this.txtShapeFile.TabIndex = 1;
            // 
            // lblShapeFile
            // 
            this.lblShapeFile.AutoSize = true;
            this.lblShapeFile.Location = new System.Drawing.Point(10, 18);
            this.lblShapeFile.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblShapeFile.Name = "lblShapeFile";
            this.lblShapeFile.Size = new System.Drawing.Size(151, 24);
            this.lblShapeFile.TabIndex = 0;
            this.lblShapeFile.Text = "Shape File:";
            // 
            // grdMatchItems
            // 
            this.grdMatchItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grdMatchItems.ContextMenuStrip = this.mnuMatchItems;
            this.grdMatchItems.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(5);
            this.grdMatchItems.Location = new System.Drawing.Point(15, 214);
            this.grdMatchItems.MainView = this.gvMatchItems;
            this.grdMatchItems.Margin = new System.Windows.Forms.Padding(5);
            this.grdMatchItems.Name = "grdMatchItems";
            this.grdMatchItems.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repSourceMatchColumns,
            this.repWeighting,
            this.repBaseMatchColumns,
            this.repIgnoreWords});
            this.grdMatchItems.Size = new System.Drawing.Size(1830, 463);
            this.grdMatchItems.TabIndex = 1;
            this.grdMatchItems.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvMatchItems});
            // 
            // mnuMatchItems
            // 
            this.mnuMatchItems.ImageScalingSize = new System.Drawing.Size(28, 28);
            this.mnuMatchItems.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDeleteMatchItems,
            this.mnuHighlightMatchColumns,
            this.mnuIgnoreWords});
            this.mnuMatchItems.Name = "mnuMatchItems";
            this.mnuMatchItems.Size = new System.Drawing.Size(310, 106);
            // 
            // mnuDeleteMatchItems
            // 
            this.mnuDeleteMatchItems.Image = global::ImageResources.GetBitmap070();
            this.mnuDeleteMatchItems.Name = "mnuDeleteMatchItems";
            this.mnuDeleteMatchItems.Size = new System.Drawing.Size(309, 34);
            this.mnuDeleteMatchItems.Text = "Delete";
            this.mnuDeleteMatchItems.Click += new System.EventHandler(this.mnuDeleteMatchItems_Click);
            // 
            // mnuHighlightMatchColumns
            // 
            this.mnuHighlightMatchColumns.Image = global::ImageResources.GetBitmap116();
            this.mnuHighlightMatchColumns.Name = "mnuHighlightMatchColumns";
            this.mnuHighlightMatchColumns.Size = new System.Drawing.Size(309, 34);
            this.mnuHighlightMatchColumns.Text = "Show Match Columns";
            this.mnuHighlightMatchColumns.Click += new System.EventHandler(this.mnuHighlightMatchColumns_Click);
            // 
            // mnuIgnoreWords
            // 
            this.mnuIgnoreWords.Image = global::ImageResources.GetBitmap023();
            this.mnuIgnoreWords.Name = "mnuIgnoreWords";
            this.mnuIgnoreWords.Size = new System.Drawing.Size(309, 34);
            this.mnuIgnoreWords.Text = "Choose Ignored Words...";
            this.mnuIgnoreWords.Click += new System.EventHandler(this.mnuIgnoreWords_Click);
            // 
            // gvMatchItems
            // 
            this.gvMatchItems.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colInMatchColumns,
            this.colBaseMatchColumns,
            this.colSeparators,
            this.colIgnoreChars,
            this.colIgnoreWords,
            this.colWeighting});
            this.gvMatchItems.DetailHeight = 619;
            this.gvMatchItems.FixedLineWidth = 4;
            this.gvMatchItems.GridControl = this.grdMatchItems;
            this.gvMatchItems.Name = "gvMatchItems";
            this.gvMatchItems.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gvMatchItems.OptionsView.ShowGroupPanel = false;
            // 
            // colInMatchColumns
            // 
            this.colInMatchColumns.Caption = "Reference Columns";
            this.colInMatchColumns.ColumnEdit = this.repSourceMatchColumns;
            this.colInMatchColumns.FieldName = "InMatchColumns";
            this.colInMatchColumns.MinWidth = 33;
            this.colInMatchColumns.Name = "colInMatchColumns";
            this.colInMatchColumns.ToolTip = "The columns of the reference layer whose words are compared";
            this.colInMatchColumns.Visible = true;
            this.colInMatchColumns.VisibleIndex = 0;
            this.colInMatchColumns.Width = 125;
            // 
            // repSourceMatchColumns
            // 
            this.repSourceMatchColumns.AutoHeight = false;
            this.repSourceMatchColumns.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repSourceMatchColumns.Name = "repSourceMatchColumns";
            // 
            // colBaseMatchColumns
            // 
            this.colBaseMatchColumns.Caption = "Input Columns";
            this.colBaseMatchColumns.ColumnEdit = this.repBaseMatchColumns;
            this.colBaseMatchColumns.FieldName = "BaseMatchColumns";
            this.colBaseMatchColumns.MinWidth = 33;
            this.colBaseMatchColumns.Name = "colBaseMatchColumns";
            this.colBaseMatchColumns.ToolTip = "The columns of the input layer or shape file whose words are compared";
            this.colBaseMatchColumns.Visible = true;
            this.colBaseMatchColumns.VisibleIndex = 1;
            this.colBaseMatchColumns.Width = 125;
            // 
            // repBaseMatchColumns
            // 
            this.repBaseMatchColumns.AutoHeight = false;
            this.repBaseMatchColumns.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repBaseMatchColumns.Name = "repBaseMatchColumns";
            // 
            // colSeparators
            // 
            this.colSeparators.Caption = "Separators";
            this.colSeparators.FieldName = "Separators";
            this.colSeparators.MinWidth = 33;
            this.colSeparators.Name = "colSeparators";
            this.colSeparators.ToolTip = "The characters that split the text into words";
            this.colSeparators.Visible = true;
            this.colSeparators.VisibleIndex = 2;
            this.colSeparators.Width = 125;
            // 
            // colIgnoreChars
            // 
            this.colIgnoreChars.Caption = "Ignored Characters";
            this.colIgnoreChars.FieldName = "IgnoreChars";
            this.colIgnoreChars.MinWidth = 33;
            this.colIgnoreChars.Name = "colIgnoreChars";
            this.colIgnoreChars.ToolTip = "The characters removed from the text before it is split into words";
            this.colIgnoreChars.Visible = true;
            this.colIgnoreChars.VisibleIndex = 3;
            this.colIgnoreChars.Width = 125;
            // 
            // colIgnoreWords
            // 
            this.colIgnoreWords.Caption = "Ignored Words";
            this.colIgnoreWords.ColumnEdit = this.repIgnoreWords;
            this.colIgnoreWords.FieldName = "IgnoreWords";
            this.colIgnoreWords.MinWidth = 33;
            this.colIgnoreWords.Name = "colIgnoreWords";
            this.colIgnoreWords.ToolTip = "Words that are not taken into account when matching";
            this.colIgnoreWords.Visible = true;
            this.colIgnoreWords.VisibleIndex = 4;
            this.colIgnoreWords.Width = 125;
            // 
            // repIgnoreWords
            // 
            this.repIgnoreWords.AutoHeight = false;
            this.repIgnoreWords.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repIgnoreWords.Name = "repIgnoreWords";
            // 
            // colWeighting
            // 
            this.colWeighting.Caption = "Weighting";
            this.colWeighting.ColumnEdit = this.repWeighting;
            this.colWeighting.DisplayFormat.FormatString = "0.##";
            this.colWeighting.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colWeighting.FieldName = "Weighting";
            this.colWeighting.MinWidth = 33;
            this.colWeighting.Name = "colWeighting";
            this.colWeighting.ToolTip = "The weight of this match item in the total score";
            this.colWeighting.Visible = true;
            this.colWeighting.VisibleIndex = 5;
            this.colWeighting.Width = 125;
            // 
            // repWeighting
            // 
            this.repWeighting.AutoHeight = false;
            this.repWeighting.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repWeighting.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.repWeighting.Name = "repWeighting";
            // 
            // btnMatch
            // 
            this.btnMatch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMatch.Location = new System.Drawing.Point(1713, 688);
            this.btnMatch.Margin = new System.Windows.Forms.Padding(5);
            this.btnMatch.Name = "btnMatch";
            this.btnMatch.Size = new System.Drawing.Size(125, 41);
            this.btnMatch.TabIndex = 2;
            this.btnMatch.Text = "Match";
            this.btnMatch.Click += new System.EventHandler(this.btnMatch_Click);
            // 
            // lblBaseLayer
            // 
            this.lblBaseLayer.AutoSize = true;
            this.lblBaseLayer.Location = new System.Drawing.Point(3, 11);
            this.lblBaseLayer.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblBaseLayer.Name = "lblBaseLayer";
            this.lblBaseLayer.Size = new System.Drawing.Size(198, 24);
            this.lblBaseLayer.TabIndex = 4;
            this.lblBaseLayer.Text = "Reference layer:";
            // 
            // timer
            // 
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // ucLayerPicker
            // 
            this.ucLayerPicker.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ucLayerPicker.ExcludeBackground = true;
            this.ucLayerPicker.Location = new System.Drawing.Point(217, 5);
            this.ucLayerPicker.Manager = null;
            this.ucLayerPicker.Margin = new System.Windows.Forms.Padding(10, 11, 10, 11);
            this.ucLayerPicker.Name = "ucLayerPicker";
            this.ucLayerPicker.OnlyWithData = true;
            this.ucLayerPicker.SelectedLayer = null;
            this.ucLayerPicker.Size = new System.Drawing.Size(1622, 37);
            this.ucLayerPicker.TabIndex = 7;
            this.ucLayerPicker.SelectedLayerChanged += new System.EventHandler(this.ucLayerPicker_SelectedLayerChanged);
            // 
            // tabMain
            // 
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 246);
            this.tabMain.Margin = new System.Windows.Forms.Padding(5);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedTabPage = this.tabSettings;
            this.tabMain.Size = new System.Drawing.Size(1853, 784);
            this.tabMain.TabIndex = 10;
            this.tabMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabSettings,
            this.tabResults});
            // 
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this.grdMatchItems);
            this.tabSettings.Controls.Add(this.tabControl);
            this.tabSettings.Controls.Add(this.btnMatch);
            this.tabSettings.Controls.Add(this.ucLayerPicker);
            this.tabSettings.Controls.Add(this.lblBaseLayer);
            this.tabSettings.Margin = new System.Windows.Forms.Padding(5);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.Size = new System.Drawing.Size(1842, 734);
            this.tabSettings.Text = "Settings";
            // 
            // tabResults
            // 
            this.tabResults.Controls.Add(this.grdMatcher);
            this.tabResults.Margin = new System.Windows.Forms.Padding(5);
            this.tabResults.Name = "tabResults";
            this.tabResults.Size = new System.Drawing.Size(1842, 734);
            this.tabResults.Text = "Matches";
            // 
            // grdMatcher
            // 
            this.grdMatcher.ContextMenuStrip = this.mnuMatches;
            this.grdMatcher.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdMatcher.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(5);
            this.grdMatcher.Location = new System.Drawing.Point(0, 0);
            this.grdMatcher.MainView = this.gvMatcher;
            this.grdMatcher.Margin = new System.Windows.Forms.Padding(5);
            this.grdMatcher.Name = "grdMatcher";
            this.grdMatcher.Size = new System.Drawing.Size(1842, 734);
            this.grdMatcher.TabIndex = 0;
            this.grdMatcher.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvMatcher});
            this.grdMatcher.DataSourceChanged += new System.EventHandler(this.grdMatcher_DataSourceChanged);
            // 
            // mnuMatches
            // 
            this.mnuMatches.ImageScalingSize = new System.Drawing.Size(28, 28);
            this.mnuMatches.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuChooseMatch,
            this.mnuClearMatch,
            this.mnuHighlight,
            this.mnuUnhighlight,
            this.mnuCopy});
            this.mnuMatches.Name = "mnuMatches";
            this.mnuMatches.Size = new System.Drawing.Size(285, 174);
            // 
            // mnuChooseMatch
            // 
            this.mnuChooseMatch.Image = global::ImageResources.GetBitmap024();
            this.mnuChooseMatch.Name = "mnuChooseMatch";
            this.mnuChooseMatch.Size = new System.Drawing.Size(284, 34);
            this.mnuChooseMatch.Text = "Choose Match...";
            this.mnuChooseMatch.Click += new System.EventHandler(this.matchItemColumn_Click);
            // 
            // mnuClearMatch
            // 
            this.mnuClearMatch.Image = global::ImageResources.GetBitmap049();
            this.mnuClearMatch.Name = "mnuClearMatch";
            this.mnuClearMatch.Size = new System.Drawing.Size(284, 34);
            this.mnuClearMatch.Text = "Clear Match";
            this.mnuClearMatch.Click += new System.EventHandler(this.mnuClearMatch_Click);
            // 
            // mnuHighlight
            // 
            this.mnuHighlight.Image = global::ImageResources.GetBitmap099();
            this.mnuHighlight.Name = "mnuHighlight";
            this.mnuHighlight.Size = new System.Drawing.Size(284, 34);
            this.mnuHighlight.Text = "Highlight";
            this.mnuHighlight.Click += new System.EventHandler(this.mnuHighlight_Click);
            // 
            // mnuUnhighlight
            // 
            this.mnuUnhighlight.Image = global::ImageResources.GetBitmap100();
            this.mnuUnhighlight.Name = "mnuUnhighlight";
            this.mnuUnhighlight.Size = new System.Drawing.Size(284, 34);
            this.mnuUnhighlight.Text = "Unhighlight";
            this.mnuUnhighlight.Click += new System.EventHandler(this.mnuUnhighlight_Click);
            // 
            // mnuCopy
            // 
            this.mnuCopy.Image = global::ImageResources.GetBitmap056();
            this.mnuCopy.Name = "mnuCopy";
            this.mnuCopy.Size = new System.Drawing.Size(284, 34);
            this.mnuCopy.Text = "Copy";
            this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
            // 
            // gvMatcher
            // 
            this.gvMatcher.DetailHeight = 619;
            this.gvMatcher.FixedLineWidth = 4;
            this.gvMatcher.GridControl = this.grdMatcher;
            this.gvMatcher.Name = "gvMatcher";
            this.gvMatcher.OptionsBehavior.Editable = false;
            this.gvMatcher.OptionsBehavior.ReadOnly = true;
            this.gvMatcher.OptionsMenu.ShowFooterItem = true;
            this.gvMatcher.OptionsSelection.MultiSelect = true;
            this.gvMatcher.OptionsView.ColumnAutoWidth = false;
            this.gvMatcher.OptionsView.EnableAppearanceEvenRow = true;
            this.gvMatcher.OptionsView.EnableAppearanceOddRow = true;
            this.gvMatcher.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;
            this.gvMatcher.OptionsView.ShowAutoFilterRow = true;
            this.gvMatcher.OptionsView.ShowFooter = true;
            // 
            // ribbon
            // 
            this.ribbon.ExpandCollapseItem.Id = 0;
            this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbon.ExpandCollapseItem,
            this.barOnlySelected,
            this.barDistance,
            this.barScoreThresholdCount,
            this.barMatchProgress,
            this.barChooseMatch,
            this.barClearMatch,
            this.barExportXlsx,
            this.barExportCsv,
            this.barCopy,
            this.barTransferColumns,
            this.barSaveSettings,
            this.barLoadSettings,
            this.barClearSort});
            this.ribbon.Location = new System.Drawing.Point(0, 0);
            this.ribbon.Margin = new System.Windows.Forms.Padding(5);
            this.ribbon.MaxItemId = 14;
            this.ribbon.Name = "ribbon";
            this.ribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageMatch});
            this.ribbon.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repDistance,
            this.repScoreThresholdCount,
            this.repMatchProgress});
            this.ribbon.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2019;
            this.ribbon.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbon.Size = new System.Drawing.Size(1853, 246);
            this.ribbon.StatusBar = this.ribbonStatusBar;
            // 
            // barOnlySelected
            // 
            this.barOnlySelected.Caption = "Only Highlighted";
            this.barOnlySelected.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            this.barOnlySelected.Id = 1;
            this.barOnlySelected.Name = "barOnlySelected";
            toolTipTitleItem1.Text = "Only Highlighted";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Match only the highlighted features of the reference layer";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.barOnlySelected.SuperTip = superToolTip1;
            // 
            // barDistance
            // 
            this.barDistance.Caption = "Distance";
            this.barDistance.Edit = this.repDistance;
            this.barDistance.EditValue = "500";
            this.barDistance.Id = 2;
            this.barDistance.Name = "barDistance";
            toolTipTitleItem2.Text = "Distance (m)";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "The distance within which candidate matches are searched";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.barDistance.SuperTip = superToolTip2;
            // 
            // repDistance
            // 
            this.repDistance.AutoHeight = false;
            this.repDistance.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repDistance.DisplayFormat.FormatString = "0.##";
            this.repDistance.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repDistance.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.repDistance.MaxValue = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.repDistance.Name = "repDistance";
            // 
            // barScoreThresholdCount
            // 
            this.barScoreThresholdCount.Caption = "Choices";
            this.barScoreThresholdCount.Edit = this.repScoreThresholdCount;
            this.barScoreThresholdCount.EditValue = "30";
            this.barScoreThresholdCount.Id = 3;
            this.barScoreThresholdCount.Name = "barScoreThresholdCount";
            toolTipTitleItem3.Text = "Maximum Choices";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "The largest number of candidates offered when choosing a match";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.barScoreThresholdCount.SuperTip = superToolTip3;
            // 
            // repScoreThresholdCount
            // 
            this.repScoreThresholdCount.AutoHeight = false;
            this.repScoreThresholdCount.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repScoreThresholdCount.IsFloatValue = false;
            this.repScoreThresholdCount.Mask.EditMask = "N00";
            this.repScoreThresholdCount.Name = "repScoreThresholdCount";
            // 
            // barMatchProgress
            // 
            this.barMatchProgress.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.barMatchProgress.AutoFillWidthInMenu = DevExpress.Utils.DefaultBoolean.False;
            this.barMatchProgress.Caption = "Progress";
            this.barMatchProgress.Edit = this.repMatchProgress;
            this.barMatchProgress.EditWidth = 200;
            this.barMatchProgress.Id = 4;
            this.barMatchProgress.Name = "barMatchProgress";
            this.barMatchProgress.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // repMatchProgress
            // 
            this.repMatchProgress.Name = "repMatchProgress";
            this.repMatchProgress.ShowTitle = true;
            // 
            // barChooseMatch
            // 
            this.barChooseMatch.Caption = "Choose Match";
            this.barChooseMatch.Id = 5;
            this.barChooseMatch.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barChooseMatch.ImageOptions.SvgImage")));
            this.barChooseMatch.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C));
            this.barChooseMatch.Name = "barChooseMatch";
            this.barChooseMatch.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barChooseMatch.ShowItemShortcut = DevExpress.Utils.DefaultBoolean.True;
            toolTipTitleItem4.Text = "Choose Match";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "Choose the match of the focused row from the nearby candidates";
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            this.barChooseMatch.SuperTip = superToolTip4;
            this.barChooseMatch.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barChooseMatch_ItemClick);
            // 
            // barClearMatch
            // 
            this.barClearMatch.Caption = "Clear Match";
            this.barClearMatch.Id = 6;
            this.barClearMatch.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barClearMatch.ImageOptions.SvgImage")));
            this.barClearMatch.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U));
            this.barClearMatch.Name = "barClearMatch";
            this.barClearMatch.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barClearMatch.ShowItemShortcut = DevExpress.Utils.DefaultBoolean.True;
            toolTipTitleItem5.Text = "Clear Match";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "Remove the matches of the selected rows";
            superToolTip5.Items.Add(toolTipTitleItem5);
            superToolTip5.Items.Add(toolTipItem5);
            this.barClearMatch.SuperTip = superToolTip5;
            this.barClearMatch.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barClearMatch_ItemClick);
            // 
            // barExportXlsx
            // 
            this.barExportXlsx.Caption = "Export to XLSX";
            this.barExportXlsx.Id = 7;
            this.barExportXlsx.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barExportXlsx.ImageOptions.Image")));
            this.barExportXlsx.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barExportXlsx.ImageOptions.LargeImage")));
            this.barExportXlsx.Name = "barExportXlsx";
            this.barExportXlsx.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barExportXlsx_ItemClick);
            // 
            // barExportCsv
            // 
            this.barExportCsv.Caption = "Export to CSV";
            this.barExportCsv.Id = 8;
            this.barExportCsv.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barExportCsv.ImageOptions.Image")));
            this.barExportCsv.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barExportCsv.ImageOptions.LargeImage")));
            this.barExportCsv.Name = "barExportCsv";
            this.barExportCsv.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barExportCsv_ItemClick);
            // 
            // barCopy
            // 
            this.barCopy.Caption = "Copy";
            this.barCopy.Id = 9;
            this.barCopy.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barCopy.ImageOptions.SvgImage")));
            this.barCopy.Name = "barCopy";
            toolTipTitleItem6.Text = "Copy to Clipboard";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = "Copy the selected rows to the clipboard";
            superToolTip6.Items.Add(toolTipTitleItem6);
            superToolTip6.Items.Add(toolTipItem6);
            this.barCopy.SuperTip = superToolTip6;
            this.barCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCopy_ItemClick);
            // 
            // barTransferColumns
            // 
            this.barTransferColumns.Caption = "Transfer Columns";
            this.barTransferColumns.Id = 10;
            this.barTransferColumns.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barTransferColumns.ImageOptions.SvgImage")));
            this.barTransferColumns.Name = "barTransferColumns";
            toolTipTitleItem7.Text = "Transfer Columns to Reference Layer";
            toolTipItem7.LeftIndent = 6;
            toolTipItem7.Text = "Copy chosen columns of the matches into the reference layer";
            superToolTip7.Items.Add(toolTipTitleItem7);
            superToolTip7.Items.Add(toolTipItem7);
            this.barTransferColumns.SuperTip = superToolTip7;
            this.barTransferColumns.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barTransferColumns_ItemClick);
            // 
            // barSaveSettings
            // 
            this.barSaveSettings.Caption = "Save";
            this.barSaveSettings.Id = 11;
            this.barSaveSettings.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barSaveSettings.ImageOptions.SvgImage")));
            this.barSaveSettings.Name = "barSaveSettings";
            toolTipTitleItem8.Text = "Save Match Settings";
            toolTipItem8.LeftIndent = 6;
            toolTipItem8.Text = "Save the match settings and results to a file";
            superToolTip8.Items.Add(toolTipTitleItem8);
            superToolTip8.Items.Add(toolTipItem8);
            this.barSaveSettings.SuperTip = superToolTip8;
            this.barSaveSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barSaveSettings_ItemClick);
            // 
            // barLoadSettings
            // 
            this.barLoadSettings.Caption = "Load";
            this.barLoadSettings.Id = 12;
            this.barLoadSettings.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barLoadSettings.ImageOptions.SvgImage")));
            this.barLoadSettings.Name = "barLoadSettings";
            toolTipTitleItem9.Text = "Load";
            toolTipItem9.LeftIndent = 6;
            toolTipItem9.Text = "Load match settings and results from a file";
            superToolTip9.Items.Add(toolTipTitleItem9);
            superToolTip9.Items.Add(toolTipItem9);
            this.barLoadSettings.SuperTip = superToolTip9;
            this.barLoadSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barLoadSettings_ItemClick);
            // 
            // barClearSort
            // 
            this.barClearSort.Caption = "Clear Sort";
            this.barClearSort.Id = 13;
            this.barClearSort.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barClearSort.ImageOptions.SvgImage")));
            this.barClearSort.Name = "barClearSort";
            this.barClearSort.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem10.Text = "Clear Sort";
            toolTipItem10.LeftIndent = 6;
            toolTipItem10.Text = "Clear the sorting and filtering of the matches table";
            superToolTip10.Items.Add(toolTipTitleItem10);
            superToolTip10.Items.Add(toolTipItem10);
            this.barClearSort.SuperTip = superToolTip10;
            this.barClearSort.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barClearSort_ItemClick);
            // 
            // ribbonPageMatch
            // 
            this.ribbonPageMatch.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.grpSettings,
            this.grpMatches,
            this.grpExport});
            this.ribbonPageMatch.Name = "ribbonPageMatch";
            this.ribbonPageMatch.Text = "Match";
            // 
            // grpSettings
            // 
            this.grpSettings.ItemLinks.Add(this.barOnlySelected);
            this.grpSettings.ItemLinks.Add(this.barDistance);
            this.grpSettings.ItemLinks.Add(this.barSaveSettings);
            this.grpSettings.ItemLinks.Add(this.barLoadSettings);
            this.grpSettings.Name = "grpSettings";
            this.grpSettings.Text = "Settings";
            // 
            // grpMatches
            // 
            this.grpMatches.ItemLinks.Add(this.barScoreThresholdCount);
            this.grpMatches.ItemLinks.Add(this.barChooseMatch, "C");
            this.grpMatches.ItemLinks.Add(this.barClearMatch, "U");
            this.grpMatches.ItemLinks.Add(this.barClearSort);
            this.grpMatches.Name = "grpMatches";
            this.grpMatches.Text = "Matches";
            // 
            // grpExport
            // 
            this.grpExport.ItemLinks.Add(this.barExportXlsx);
            this.grpExport.ItemLinks.Add(this.barExportCsv);
            this.grpExport.ItemLinks.Add(this.barCopy);
            this.grpExport.ItemLinks.Add(this.barTransferColumns);
            this.grpExport.Name = "grpExport";
            this.grpExport.Text = "Export";
            // 
            // ribbonStatusBar
            // 
            this.ribbonStatusBar.ItemLinks.Add(this.barMatchProgress);
            this.ribbonStatusBar.Location = new System.Drawing.Point(0, 1030);
            this.ribbonStatusBar.Margin = new System.Windows.Forms.Padding(5);
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbon;
            this.ribbonStatusBar.Size = new System.Drawing.Size(1853, 47);
            // 
            // ribbonPage2
            // 
            this.ribbonPage2.Name = "ribbonPage2";
            this.ribbonPage2.Text = "ribbonPage2";
            // 
            // waitFormManager
            // 
            this.waitFormManager.ClosingDelay = 500;
            // 
            // frmMatchPoints
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 23F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1853, 1077);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.ribbon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "frmMatchPoints";
            this.Ribbon = this.ribbon;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.StatusBar = this.ribbonStatusBar;
            this.Text = "Match Points";
            this.tabControl.ResumeLayout(false);
            this.tabInputLayer.ResumeLayout(false);
            this.tabInputLayer.PerformLayout();
            this.tabInputShapeFile.ResumeLayout(false);
            this.tabInputShapeFile.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdMatchItems)).EndInit();
            this.mnuMatchItems.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvMatchItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repSourceMatchColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repBaseMatchColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repIgnoreWords)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repWeighting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).EndInit();
            this.tabMain.ResumeLayout(false);
            this.tabSettings.ResumeLayout(false);
            this.tabSettings.PerformLayout();
            this.tabResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdMatcher)).EndInit();
            this.mnuMatches.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvMatcher)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repDistance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repScoreThresholdCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repMatchProgress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// One scoring rule: which reference and input columns to compare, how their text is split
        /// into words, which characters and words are dropped, and how much the rule counts in the
        /// total score.
        /// </summary>
        public class MatchItem
        {
            /// <summary>
            /// The form's ReadXml selects child nodes with the same literal "MatchItem", so that
            /// name and this constant must change together.
            /// </summary>
            public const string RootElementName = "MatchItem";
            private string sInMatchColumns = string.Empty;
            /// <summary>
            /// The property setter keeps this array in step with sInMatchColumns. It starts empty,
            /// not null, so an item with no columns set produces no words.
            /// </summary>
            private string[] inMatchColumns = new string[0];
            private string sBaseMatchColumns = string.Empty;
            private string[] baseMatchColumns = new string[0];
            /// <summary>
            /// The default separators contain no space and no letter. With them, "Main Street"
            /// stays the single word "main street".
            /// </summary>
            private string sSeparators = ",;./\\[]{}()<>?-=+_!@#$%^&*:'\"\r\n\t";
            /// <summary>
            /// These characters are removed before splitting whenever doIgnore is true. '-', '_',
            /// quotes and brackets are also separators, so during scoring they join words instead
            /// of splitting them.
            /// </summary>
            private string sIgnoreChars = "-_'\"()[]{}";
            /// <summary>
            /// The IgnoreWords setter rebuilds this set. MakeWords checks each split word against
            /// it when doIgnore is true.
            /// </summary>
            private HashSet<string> ignoreList = new HashSet<string>();
            private string sIgnoreWords = string.Empty;
            /// <summary>
            /// The weight multiplies this item's score. The grid editor caps it at 10000.
            /// </summary>
            private double dWeight = 1d;

            public MatchItem()
            {
            }

            /// <summary>
            /// Returns the live array, not a copy.
            /// </summary>
            public string[] GetInMatchColumns()
            {
                return inMatchColumns;
            }

            public string InMatchColumns
            {
                get
                {
                    return sInMatchColumns;
                }
                set
                {
                    sInMatchColumns = value;
                    // The column list is split on ',' and empty entries are dropped. An empty
                    // string gives an empty array, so MakeWordString returns an empty string.
                    inMatchColumns = sInMatchColumns.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                }
            }

            public string[] GetBaseMatchColumns()
            {
                return baseMatchColumns;
            }

            public string BaseMatchColumns
            {
                get
                {
                    return sBaseMatchColumns;
                }
                set
                {
                    sBaseMatchColumns = value;
                    baseMatchColumns = sBaseMatchColumns.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                }
            }

            /// <summary>
            /// MakeWords reads this on every call, so a change applies to the next score computed.
            /// </summary>
            public string Separators
            {
                get
                {
                    return sSeparators;
                }
                set
                {
                    sSeparators = value;
                }
            }

            public string IgnoreChars
            {
                get
                {
                    return sIgnoreChars;
                }
                set
                {
                    sIgnoreChars = value;
                }
            }

            /// <summary>
            /// Exposes the live set, so a caller sees it rebuilt after each IgnoreWords change.
            /// </summary>
            public IEnumerable<string> IgnoreList
            {
                get
                {
                    return ignoreList;
                }
            }

            public string IgnoreWords
            {
                get
                {
                    return sIgnoreWords;
                }
                set
                {
                    sIgnoreWords = value;
                    // sIgnoreWords is assigned first because MakeIgnoreList reads the IgnoreWords
                    // property.
                    ignoreList = MakeIgnoreList();
                }
            }

            public double Weighting
            {
                get
                {
                    return dWeight;
                }
                set
                {
                    dWeight = value;
                }
            }

            /// <summary>
            /// inpDr is read with inMatchColumns and baseDr with baseMatchColumns. DoMatching
            /// passes the reference row first and the input candidate second, so "in" columns
            /// belong to the reference layer and "base" columns to the input. The score is the
            /// share of the second row's words that also occur in the first row, times 100 and the
            /// weighting.
            /// </summary>
            public double Match(DataRow inpDr, DataRow baseDr)
            {
                // Both word sets are rebuilt from the rows on every call. Nothing is cached
                // between candidates, so the cost grows with the number of candidates times the
                // number of items.
                HashSet<string> baseWords = MakeWords(MakeWordString(baseDr, baseMatchColumns), true); // remove ignored terms, and chars
                HashSet<string> inputWords = MakeWords(MakeWordString(inpDr, inMatchColumns), true);
                int iCommon = 0;
                foreach (string s in inputWords)
                {
                    // Both are sets, so iCommon counts distinct shared words, never repeats within
                    // one row.
                    if (baseWords.Contains(s)) iCommon++;
                }
                // Worked example: second-row words {main, street, north} and first-row words
                // {main, street} share 2 words. The score is 100 * 2 / 3 * 1 = 66.67; with
                // weighting 2 it becomes 133.33. Scores from several items are added together, so
                // totals can exceed 100.
                if (baseWords.Count == 0) return 0d;
                return 100d * iCommon / baseWords.Count * Weighting;
            }

            private HashSet<string> MakeIgnoreList()
            {
                var set = new HashSet<string>(new BrireLix.Spatial.VU.CaseInsensitiveComparer());
                // Splitting on space, comma, semicolon and line breaks accepts lists typed by hand
                // as well as those written by the dialog. The case-insensitive set drops
                // duplicates such as "Road" and "road".
                string[] ignore = IgnoreWords.Split(new char[] { ' ', ',', ';', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string s in ignore)
                {
                    // The Contains check and Add together keep a single entry per word.
                    if (!set.Contains(s)) set.Add(s);
                }
                return set;
            }

            /// <summary>
            /// The words are counted for the ignore-words dialog. The ignore list is not applied
            /// here (doIgnore is false), so words already ignored still appear and can be unticked.
            /// Each table is read with its own column list: rows of baseDt with baseMatchColumns,
            /// rows of inputDt with inMatchColumns.
            /// </summary>
            public Dictionary<string, WordOccurrence> GetCounts(DataTable baseDt, DataTable inputDt)
            {
                var occurrences = new Dictionary<string, WordOccurrence>(new BrireLix.Spatial.VU.CaseInsensitiveComparer());

                void CountWord(string word)
                {
                    WordOccurrence wo;
                    if (occurrences.TryGetValue(word, out wo))
                    {
                        // WordOccurrence is a class, so incrementing the object from TryGetValue
                        // updates the entry held in the dictionary.
                        wo.Count++;
                    }
                    else
                    {
                        occurrences[word] = new WordOccurrence() { Word = word, Count = 1 };
                    }
                }

                if (baseDt != null) foreach (DataRow dr in baseDt.Rows)
                    {
                        foreach (string s in MakeWords(MakeWordString(dr, baseMatchColumns), false))
                        {
                            CountWord(s);
                        }
                    }
                if (inputDt != null) foreach (DataRow dr in inputDt.Rows)
                    {
                        foreach (string s in MakeWords(MakeWordString(dr, inMatchColumns), false))
                        {
                            CountWord(s);
                        }
                    }
                // Words already in the ignore list start marked Used, so the dialog opens with
                // them ticked.
                foreach (string s in ignoreList)
                {
                    WordOccurrence word;
                    if (occurrences.TryGetValue(s, out word)) word.Used = true;
                }
                int iRows = 0;
                if (baseDt != null) iRows += baseDt.Rows.Count;
                if (inputDt != null) iRows += inputDt.Rows.Count;
                // This guard keeps the percentage from dividing by zero when both tables are null
                // or empty.
                if (iRows == 0) iRows++;
                // A word counts at most once per row, so the percentage is the share of rows that
                // contain it. Example: a word found in 40 of 200 rows gives 20.
                foreach (WordOccurrence info in occurrences.Values) info.Percentage = info.Count * 100d / iRows;
                return occurrences;
            }

            /// <summary>
            /// Values of the chosen columns are joined with a space, so words never run together
            /// across columns. A DBNull value adds nothing but its space.
            /// </summary>
            private string MakeWordString(DataRow dr, string[] columns)
            {
                StringBuilder sb = new StringBuilder();
                foreach (string column in columns)
                {
                    // With the default Separators this joining space does not split anything, so
                    // values "Main" and "St" from two columns form the single word "main st".
                    if (sb.Length > 0) sb.Append(' ');
                    // The DataRow indexer throws for a name that is not in the row's table. During
                    // a run, DoMatching's catch reports that error.
                    sb.Append(dr[column] == DBNull.Value ? string.Empty : dr[column].ToString());
                }
                return sb.ToString();
            }

            /// <summary>
            /// With doIgnore, the ignored characters are stripped before splitting. With the
            /// defaults, "North-East" becomes the single word "northeast". Without doIgnore, '-'
            /// acts as a separator and gives "north" and "east". GetCounts therefore lists words
            /// that Match may never see.
            /// </summary>
            private HashSet<string> MakeWords(string wordString, bool doIgnore)
            {
                StringBuilder sb = new StringBuilder();
                foreach (char c in wordString)
                {
                    if (!doIgnore || IgnoreChars.IndexOf(c) < 0)
                        sb.Append(c);
                }
                // If Separators is empty, ToCharArray gives an empty array, and String.Split then
                // splits on white space instead.
                string[] parts = sb.ToString().Split(Separators.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                HashSet<string> list = new HashSet<string>();
                foreach (string s in parts)
                {
                    // The ignore list compares without regard to case, while kept words are
                    // lowercased. Returning a set means a word repeated in one row counts only
                    // once.
                    if (!doIgnore || !ignoreList.Contains(s)) list.Add(s.ToLower());
                }
                return list;
            }

            /// <summary>
            /// IgnoreChars is not written, so a loaded item keeps the default characters.
            /// </summary>
            public void WriteXml(XmlWriter xw)
            {
                xw.WriteStartElement(RootElementName);
                xw.WriteAttributeString("inMatchColumns", InMatchColumns);
                xw.WriteAttributeString("baseMatchColumns", BaseMatchColumns);
                xw.WriteAttributeString("separators", Separators);
                // NumberFormatter writes the weighting, and ReadXml reads it back with
                // AttributeDouble.
                xw.WriteAttributeString("weighting", NumberFormatter.ToString(Weighting));
                xw.WriteStartElement("ignoreWords");
                // The ignore words are written as element text rather than as an attribute.
                xw.WriteString(IgnoreWords);
                xw.WriteEndElement();
                xw.WriteEndElement();
            }

            public void ReadXml(XmlElement elt)
            {
                if (elt.Name != RootElementName) throw new SpatialVUException("Element name wasn't '" + RootElementName + "'");
                // Setting the properties rather than the fields splits the column lists again and
                // rebuilds the ignore set.
                InMatchColumns = XmlHelper.Attribute(elt, "inMatchColumns", string.Empty);
                BaseMatchColumns = XmlHelper.Attribute(elt, "baseMatchColumns", string.Empty);
                // A missing attribute gives no separators. Text then splits into no words, and the
                // item scores 0.
                Separators = XmlHelper.Attribute(elt, "separators", string.Empty);
                // A missing attribute gives weight 1, the same as a new item.
                Weighting = XmlHelper.AttributeDouble(elt, "weighting", 1d);
                IgnoreWords = XmlHelper.InnerText(elt, "ignoreWords", string.Empty);
            }
        }

        /// <summary>
        /// Holds one word's tally for the ignore-words dialog: Count is the number of rows that
        /// contain the word, Percentage is that count over all rows of both tables, and Used marks
        /// the word as ignored.
        /// </summary>
        public class WordOccurrence
        {
            private string sWord;
            private int iCount;
            private double dPercentage;
            private bool bUsed;

            public WordOccurrence()
            { }

            public string Word
            {
                get
                {
                    return sWord;
                }
                set
                {
                    sWord = value;
                }
            }

            /// <summary>
            /// GetCounts adds 1 per row that contains the word, since each row's words form a set.
            /// </summary>
            public int Count
            {
                get
                {
                    return iCount;
                }
                set
                {
                    iCount = value;
                }
            }

            public double Percentage
            {
                get
                {
                    return dPercentage;
                }
                set
                {
                    dPercentage = value;
                }
            }

            /// <summary>
            /// GetCounts sets this for words already ignored, and mnuIgnoreWords_Click rebuilds
            /// IgnoreWords from the entries where it is true.
            /// </summary>
            public bool Used
            {
                get
                {
                    return bUsed;
                }
                set
                {
                    bUsed = value;
                }
            }
        }
    }
}
