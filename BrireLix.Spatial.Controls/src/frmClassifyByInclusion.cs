/*
 * Copies attribute values from a classifier table onto the rows of a target layer's geometries,
 * taking the values from the classifier entries that contain each geometry. The classifier comes
 * either from another layer's data table or from a shapefile read fully into memory. Its columns
 * are listed in the grid, where the user ticks the ones to copy and can rename them. Classify
 * starts a background task that adds any missing target columns, asks a ContainsClassifier for
 * each geometry's values and writes them into the geometry's DataRow. The worker and the UI thread
 * share processedCount and totalCount, which a one-second timer turns into the progress bar. All
 * control updates go through BeginInvoke, and the same button cancels a running task.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

namespace BrireLix.Spatial.Controls
{
    using System.Collections;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Repository;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using BrireLix.Extensions;
    using VU;

    public partial class frmClassifyByInclusion : Form
    {
        private SceneManager manager;
        /// <summary>
        /// Non-null while a run is in progress, which is how Classify_Click tells a start from a
        /// cancel; it is cleared back to null on the UI thread when the run ends.
        /// </summary>
        private Task classifyTask = null;
        /// <summary>
        /// Written by the worker with Interlocked and read by the progress timer; totalCount starts
        /// at 1 so a division made before any run has a non-zero divisor.
        /// </summary>
        private long processedCount = 0;
        private long totalCount = 1;
        private TaskFactory taskFactory = new TaskFactory();
        /// <summary>
        /// A new source is created for every run; only the button's cancel branch ever signals it.
        /// </summary>
        private CancellationTokenSource cancellationSource = null;

        public frmClassifyByInclusion()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter passes the same manager to both layer choosers so that they can list its
        /// layers.
        /// </summary>
        public SceneManager Manager
        {
            get
            {
                return manager;
            }
            set
            {
                manager = value;
                targetLayerChoices.Manager = value;
                sourceLayerChoices.Manager = value;
            }
        }

        /// <summary>
        /// Reads and writes the target chooser's selection, so a caller can preselect the layer to
        /// classify before showing the form.
        /// </summary>
        public Layer LayerToClassify
        {
            get
            {
                return targetLayerChoices.SelectedLayer;
            }
            set
            {
                targetLayerChoices.SelectedLayer = value;
            }
        }

        #region UI Events

        private void BrowseShapefile_Click(object sender, EventArgs e)
        {
            OpenFileDialog db = new OpenFileDialog();
            db.Title = "Open Shapefile";
            db.Filter = "Shapefiles (*.shp)|*.shp";
            // Prefilling with the current path lets the dialog reopen at the previous choice.
            db.FileName = txtShapefilePath.Text;
            if (db.ShowDialog(this) == DialogResult.OK)
            {
                txtShapefilePath.Text = db.FileName;
                LoadShapefileSchema();
            }
        }

        /// <summary>
        /// Opens the shapefile only to list its columns. On any exception the status label shows
        /// the message and the grid keeps its old contents; the cursor is restored in every case.
        /// </summary>
        private void LoadShapefileSchema()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                lblShapefileStatus.Text = "Loading Shapefile Schema";

                using (ShapeFileAccessor sfa = new ShapeFileAccessor())
                {
                    sfa.Open(txtShapefilePath.Text);

                    ShowColumns(sfa.DataTable);

                    lblShapefileStatus.Text = "";
                }

            }
            catch (Exception eg)
            {
                lblShapefileStatus.Text = "Error reading shapefile schema: " + eg.Message;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Each column becomes an unticked ColumnSelection whose NewName equals its own name, and
        /// this replaces any earlier ticks or renames; a null table yields an empty list, which
        /// clears the grid.
        /// </summary>
        private void ShowColumns(DataTable dataTable)
        {
            List<ColumnSelection> selections = new List<ColumnSelection>();
            if (dataTable != null)
            {
                foreach (DataColumn dataColumn in dataTable.Columns) selections.Add(new ColumnSelection(dataColumn.ColumnName));
            }
            gridColumns.DataSource = selections;
        }

        /// <summary>
        /// Reads back the same objects the grid edits, keeping their order, which
        /// ClassifyGeometries relies on to pair returned values with columns. Before any schema has
        /// been shown the DataSource is not such a list, and an empty array is returned.
        /// </summary>
        private IList<ColumnSelection> GetSelectedColumns()
        {
            var columnSelections = gridColumns.DataSource as IList<ColumnSelection>;
            if (columnSelections == null)
            {
                return new ColumnSelection[0];
            }
            var selected = new List<ColumnSelection>();
            foreach (var item in columnSelections)
            {
                if (item.Use)
                {
                    selected.Add(item);
                }
            }
            return selected;
        }

        /// <summary>
        /// A null selection leaves the grid as it was.
        /// </summary>
        private void SourceLayer_SelectedLayerChanged(object sender, EventArgs e)
        {
            var layer = sourceLayerChoices.SelectedLayer;
            if (layer != null)
            {
                ShowColumns(layer.Data as DataTable);
            }
        }

        /// <summary>
        /// The checks run in order, and the first one that fails shows a message and returns before
        /// anything is disabled. The geometries are copied into a new list so that the worker
        /// iterates a fixed snapshot.
        /// </summary>
        private void Classify_Click(object sender, EventArgs e)
        {
            if (classifyTask == null)
            {
                var layer = targetLayerChoices.SelectedLayer;
                if (layer == null)
                {
                    MessageBox.Show("Must Select a Target Layer");
                    return;
                }
                var data = layer.Data as DataTable;
                if (data == null)
                {
                    MessageBox.Show("Target Layer has no data");
                    return;
                }
                IList<Geometry> geometries;
                if (chkUseHighlighted.Checked)
                {
                    geometries = new List<Geometry>(layer.HighlightedGeometries());

                }
                else
                {
                    geometries = new List<Geometry>(layer.AllGeometries);
                }

                if (geometries.Count == 0)
                {
                    MessageBox.Show("Target Layer has no geometries; or none are highlighted");
                    return;
                }

                DataTable classifier = GetClassifierTable();
                if (classifier == null)
                {
                    MessageBox.Show("Error Opening classification shapefile!");
                    return;
                }
                var columns = GetSelectedColumns();
                if (columns.Count == 0)
                {
                    MessageBox.Show("Must select at least one column to add to your target layer");
                    return;
                }

                // Busy mode relabels the button as Cancel, so a second click reaches the else
                // branch below.
                SetBusy(true);

                this.cancellationSource = new CancellationTokenSource();
                // Passing CancellationToken.None means the task always starts; cancellation is
                // only observed inside the loop through the run's token.
                classifyTask = taskFactory.StartNew(
                    () =>
                    {
                        ClassifyGeometries(
                            classifierTable: classifier,
                            columnSelections: columns,
                            geometries: geometries,
                            targetTable: data,
                            token: cancellationSource.Token);
                    }, CancellationToken.None);

            }
            else
            {
                // Cancel only sets the flag. The loop stops at its next check, and the finally
                // block still clears the task and re-enables the form.
                cancellationSource.Cancel();
            }
        }

        /// <summary>
        /// Index 0 is the "Use Layer" tab and returns that layer's table, or null if its Data is
        /// not a DataTable. Otherwise the shapefile's rows are copied into a new table, and any
        /// exception, such as an empty path, yields null.
        /// </summary>
        private DataTable GetClassifierTable()
        {
            if (tabSource.SelectedIndex == 0)
            {
                var layer = sourceLayerChoices.SelectedLayer;
                if (layer == null)
                {
                    return null;
                }
                return layer.Data as DataTable;
            }
            try
            {
                // try shapefile
                using (ShapeFileAccessor sfa = new ShapeFileAccessor())
                {
                    sfa.Open(txtShapefilePath.Text);

                    // Clone copies only the schema; rows are added from their ItemArray so the
                    // data outlives the disposed accessor.
                    var classifier = sfa.DataTable.Clone();
                    DataRow row;
                    while ((row = sfa.Read()) != null) classifier.Rows.Add(row.ItemArray);
                    return classifier;
                }

            }
            catch (Exception)
            {

            }
            return null;
        }

        /// <summary>
        /// Runs on a worker thread and touches controls only through BeginInvoke.
        /// </summary>
        void ClassifyGeometries(DataTable classifierTable,
            IList<ColumnSelection> columnSelections, IList<Geometry> geometries, DataTable targetTable, CancellationToken token)
        {
            try
            {
                processedCount = 0;
                // For example, with 250 geometries and 100 processed, the next timer tick shows 40
                // percent.
                totalCount = geometries.Count;

                var classifier = new ContainsClassifier();
                classifier.Table = classifierTable;

                // Events on the classifier table are switched off for the loop and switched back
                // on in the finally block, even on an exception.
                DataSetExtensions.RespondToEvents(classifierTable, false);

                this.BeginInvoke(new Action(() =>
                {
                    this.lblLayer.Text = string.Empty;
                }));

                int ii;
                var indices = new List<int>();
                // The indices follow the selection order and tell the classifier which of its
                // columns to return. A NewName already present in the target table is reused with
                // its existing type; otherwise it is created with the classifier column's type.
                foreach (var col in columnSelections)
                {
                    var cl = classifierTable.Columns[col.Name];
                    indices.Add(cl.Ordinal);

                    string colName = col.NewName;
                    if (!targetTable.Columns.Contains(colName))
                    {
                        targetTable.Columns.Add(colName, cl.DataType); // add a field linking to the first value of the class
                    }
                }
                classifier.ClassificationIndices = indices;

                for (int i = 0; i < geometries.Count; i++)
                {
                    // The count is raised before the cancellation check, so it includes the
                    // geometry at which the loop breaks.
                    Interlocked.Increment(ref processedCount);

                    var geometry = geometries[i];

                    if (token.IsCancellationRequested)
                    {
                        break;
                    }
                    // Value ii is written to columnSelections[ii].NewName, so the values follow
                    // the order of ClassificationIndices.
                    var values = classifier.ClassifyMulti(geometry);
                    if (values != null)
                    {
                        var row = geometry.Tag as DataRow;
                        if (row != null)
                        {
                            for (ii = 0; ii < values.Length; ii++)
                            {
                                row[columnSelections[ii].NewName] = values[ii];
                            }
                        }
                    }
                    else
                    {
                        // With no containing entry, the chosen columns are set to DBNull,
                        // replacing values left by an earlier run. Geometries whose Tag is not a
                        // DataRow are skipped in both branches.
                        var row = geometry.Tag as DataRow;
                        if (row != null)
                        {
                            for (var _i = 0; _i < columnSelections.Count; _i++)
                            {
                                row[columnSelections[_i].NewName] = DBNull.Value;
                            }
                        }
                    }
                }
                // A cancelled run also ends up here, because break only leaves the loop.
                this.BeginInvoke(new Action(() =>
                {
                    this.lblLayer.Text = "Done";
                }));

            }
            catch (Exception ef)
            {
                this.BeginInvoke(new Action(() =>
                {
                    MessageBox.Show(ef.ToString());
                }));
            }
            finally
            {
                // Runs after both success and failure, undoing the switch-off made before the
                // loop.
                DataSetExtensions.RespondToEvents(classifierTable, true);

                this.BeginInvoke(new Action(() =>
                {
                    // Cleared on the UI thread, where Classify_Click also runs, so a click never
                    // sees a finished task as still running.
                    classifyTask = null;
                    SetBusy(false);
                }));
            }
        }

        /// <summary>
        /// The inputs are disabled but the button is not, since it serves as the cancel control;
        /// the timer runs only while busy.
        /// </summary>
        private void SetBusy(bool busy)
        {
            targetLayerChoices.Enabled =
                chkUseHighlighted.Enabled =
                tabSource.Enabled =
                gridColumns.Enabled = busy == false;
            btnClassify.Text = busy ? "...Cancel..." : "Classify...";
            progressClassify.Visible = busy;
            timerProgress.Enabled = busy;
        }

        private void ProgressTimer_Tick(object sender, EventArgs e)
        {
            if (progressClassify.Enabled)
            {
                if (totalCount > 0)
                {
                    // Multiplying before dividing keeps integer precision: 3 processed out of 8
                    // gives 300 / 8 = 37.
                    progressClassify.Value = (int)((processedCount * 100) / totalCount);
                }
                else
                {
                    progressClassify.Value = 0;
                }
            }
        }

        #endregion
        /// <summary>
        /// One grid row per classifier column: Name is bound to the read-only Source column, Use to
        /// Add, and NewName to NewName.
        /// </summary>
        public class ColumnSelection
        {
            /// <summary>
            /// NewName defaults to the source name, so an entry left unrenamed writes into a target
            /// column of the same name.
            /// </summary>
            public ColumnSelection(string name, bool use = false)
            {
                this.name = name;
                newName = name;
                this.use = use;
            }
            private string name;
            private string newName;
            private bool use;

            public string Name
            {
                get
                {
                    return name;
                }
                set
                {
                    name = value;
                }
            }

            public string NewName
            {
                get
                {
                    return newName;
                }
                set
                {
                    newName = value;
                }
            }

            public bool Use
            {
                get
                {
                    return use;
                }
                set
                {
                    use = value;
                }
            }
        }
    }
}
