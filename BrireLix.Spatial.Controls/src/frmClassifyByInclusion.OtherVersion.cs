/*
 * Lets the user pick a layer to classify and a source table, either another layer's live data or a
 * shape file read in full, then tick source columns in a grid and give each a target name. A
 * background task copies the classifier's values for each feature into those target columns on the
 * feature's DataRow. The one Classify button starts a run when task is null and cancels it
 * otherwise. The fields task, tokenSource, processCount and processTotal are shared between the
 * button, the worker and the progress timer. The worker reaches the UI only through BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public partial class frmClassifyByInclusion : Form
    {
        private SceneManager _Manager;
        /// <summary>
        /// The setter passes the same manager to both layer combo boxes, so it must be set before
        /// they can list layers.
        /// </summary>
        public SceneManager Manager
        {
            get { return _Manager; }
            set
            {
                _Manager = value;
                cbLayerToClassify.Manager = value;
                cbUsingLayer.Manager = value;
            }
        }

        /// <summary>
        /// Reads the combo box live, and Process uses it on success. SetBusy disables that combo
        /// box during a run, so it still names the layer the run started with.
        /// </summary>
        public Layer LayerToClassify
        {
            get { return cbLayerToClassify.SelectedLayer as Layer; }
            set { cbLayerToClassify.SelectedLayer = value; }
        }


        // Process and cancellation
        private Task task = null;
        private TaskFactory taskFactory = new TaskFactory();
        /// <summary>
        /// The worker raises this with Interlocked and the UI timer reads it. Process resets it to
        /// 0 and sets processTotal to the feature count before the loop.
        /// </summary>
        private long processCount = 0;
        private long processTotal = 1;//avoid div by zero
        /// <summary>
        /// A new source is made for each run, and cmdClassify cancels through it while a task
        /// exists.
        /// </summary>
        private CancellationTokenSource tokenSource;


        public frmClassifyByInclusion()
        {
            InitializeComponent();
        }

        private void cmdBrowseShape_Click(object sender, EventArgs e)
        {
            var dlg = new OpenFileDialog();//modal here
            dlg.Title = "Browns for shape file";
            dlg.Filter = "Shape files (*.shp)|*.shp|All files (*.*)|*.*";
            // The dialog starts at the current path. Choosing OK reopens the file only to rebuild
            // the column list.
            dlg.FileName = txtShapeFile.Text;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                txtShapeFile.Text = dlg.FileName;
                OpenShapeFile();
            }

        }

        /// <summary>
        /// Opens the file just to read its table schema into the grid, then disposes the accessor.
        /// Any failure is shown in the prompt label instead of being thrown, and the cursor is
        /// restored in finally.
        /// </summary>
        private void OpenShapeFile()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                lblShapeFilePrompt.Text = "Loading...";
                using (var acc = new ShapeFileAccessor())
                {
                    acc.Open(txtShapeFile.Text);
                    SetColumns(acc.DataTable);
                    lblShapeFilePrompt.Text ="";
                }
            }
            catch (Exception ex)
            { 
                lblShapeFilePrompt.Text = "Failed: " + ex.Message;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// One grid row: Name is the source column, NewName is the target column and starts equal
        /// to Name, and Use marks it for copying. The grid binds to these through the column
        /// FieldNames.
        /// </summary>
        public class ColumnSelection
        {
            private string _Name;
            public ColumnSelection(string name, bool use = false)
            {
                _Name = name;
                _NewName = name;
                _Use = use;
            }

            public string Name
            {
                get { return _Name; }
                set { _Name = value; }
            }
            private string _NewName;

            public string NewName
            {
                get { return _NewName; }
                set { _NewName = value; }
            }
            private bool _Use;

            public bool Use
            {
                get { return _Use; }
                set { _Use = value; }
            }

        }

        /// <summary>
        /// Replaces the whole grid source with unticked rows, so earlier choices are lost. A null
        /// table gives an empty grid.
        /// </summary>
        private void SetColumns(DataTable dt)
        {
            var coll = new List<ColumnSelection>();
            if (dt != null)
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    coll.Add(new ColumnSelection(dc.ColumnName, false));
                }
            }
            gdColumns.DataSource = coll;
        }

        /// <summary>
        /// Returns the ticked rows in grid order. Process pairs these with the classifier's values
        /// by position, so the order must not change between the two. With no data source bound it
        /// returns an empty array.
        /// </summary>
        private IList<ColumnSelection> UsedCols
        {
            get
            {
                var coll = gdColumns.DataSource as IList<ColumnSelection>;
                if (coll == null) return new ColumnSelection[0];
                var colsUsed = new List<ColumnSelection>();
                foreach (ColumnSelection col in coll)
                {
                    if (col.Use) colsUsed.Add(col);
                }
                return colsUsed;
            }
        }

        private void cbUsingLayer_SelectedIndexChanged(object sender, EventArgs e)
        {
            var lyr = cbUsingLayer.SelectedLayer;
            // A null selection leaves the previous column list in place.
            if (lyr != null)
            {
                SetColumns(lyr.Data as DataTable);
            }
        }

        /// <summary>
        /// Tab 0 gives the chosen layer's own table. Otherwise the whole shape file is copied into
        /// a detached table with the same schema; a file with 3 rows yields 3 rows. Any failure
        /// returns null, which cmdClassify reports.
        /// </summary>
        private DataTable GetClassifyDataTable()
        {
            if (tabUsing.SelectedIndex == 0)
            {
                var lyr = cbUsingLayer.SelectedLayer;
                if (lyr == null) return null;
                var dt = lyr.Data as DataTable;// note not cloning here
                return dt;
            }
            else
            {
                try
                {
                    using (var acc = new ShapeFileAccessor())
                    {
                        acc.Open(txtShapeFile.Text);
                        var dt = acc.DataTable.Clone();
                        DataRow dr;
                        while ((dr = acc.Read()) != null)
                        {
                            // The values are copied through ItemArray because a DataRow that
                            // belongs to another table cannot be added here.
                            dt.Rows.Add(dr.ItemArray);
                        }
                        return dt;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
 
        }


        private void cmdClassify_Click(object sender, EventArgs e)
        {
            if (task == null)
            {
                var lyr = cbLayerToClassify.SelectedLayer;
                if (lyr == null)
                {
                    MessageBox.Show("No layer to classify selected");
                    return;
                }
                var dtToClass = lyr.Data as DataTable;
                if (dtToClass == null)
                {
                    MessageBox.Show("Layer to classify has no compatible data loaded");
                    return;
                }

                // The features are copied into a new list, so the worker walks a fixed snapshot.
                IList<Geometry> geosToClass;
                if (chkClassifySelected.Checked)
                {
                    geosToClass = new List<Geometry>(lyr.HighlightedGeometries());
                }
                else
                {
                    geosToClass = new List<Geometry>(lyr.AllGeometries);
                }
                if (geosToClass.Count == 0)
                {
                    MessageBox.Show("No selected features to classify");
                    return;
                }
                // Every check runs before SetBusy, so an early return leaves task null and the
                // form idle.
                var classDt = GetClassifyDataTable(); 
                if (classDt == null)
                {
                    MessageBox.Show("Classification layer has no data or shapefile could not be loaded");
                    return;
                }
                // Need at least one column
                var cols = UsedCols;
                if (cols.Count == 0)
                {
                    MessageBox.Show("No columns for classification selected");
                    return;
                }

                SetBusy(true);
                tokenSource = new CancellationTokenSource();

                // The token goes to Process, which checks it once per feature.
                var token = tokenSource.Token;
                task = taskFactory.StartNew(() => Process(classDt, cols, geosToClass, dtToClass, token));

            }
            else
            { 
                // This only requests cancellation. The loop stops at its next feature, and cleanup
                // still runs through Process's finally block.
                tokenSource.Cancel();
            }
        }


        /// <summary>
        /// Runs on a worker thread.
        /// </summary>
        private void Process(DataTable classDt, IList<ColumnSelection> cols, IList<Geometry> geosToClass, DataTable dtToClass, CancellationToken cancellationToken)
        {
            try
            {
                processCount = 0;
                processTotal = geosToClass.Count;
                var classifier = new ContainsClassifier();

                classifier.Table = classDt;
                classDt.RespondToEvents(false);
                this.BeginInvoke(new Action(() =>
                {
                    // Data table for the layer to change
                    frmGrid.BeginUpdateAllSources(dtToClass, true);
                }));

                // indices is built in the order of cols, so the classifier's values[j] belongs to
                // cols[j]. A target column is added with the source column's type only when
                // missing, so an existing column keeps its type and gets overwritten.
                var indices = new List<int>();
                foreach (var col in cols)
                {
                    var dcIn = classDt.Columns[col.Name];
                    indices.Add(dcIn.Ordinal);
                    var newName = col.NewName;
                    if (!dtToClass.Columns.Contains(newName))
                    {
                        dtToClass.Columns.Add(newName, dcIn.DataType);
                    }
                }
                classifier.ClassificationIndices = indices;
                for (int i = 0; i < geosToClass.Count; i++)
                {
                    // The count is raised before the cancel check, so the progress includes the
                    // feature at which cancellation was seen.
                    Interlocked.Increment(ref processCount);
                    var geo = geosToClass[i];
                    if (cancellationToken.IsCancellationRequested) break;
                    var values = classifier.ClassifyMulti(geo);
                    if (values != null)
                    {
                        // Features whose Tag is not a DataRow are skipped.
                        var dr = geo.Tag as DataRow;
                        if (dr != null)
                        {
                            for (int j = 0; j < values.Length; j++)
                            {
                                var nextCol = cols[j];
                                dr[nextCol.NewName] = values[j];
                            }
                        }
                    }
                    else
                    {
                        // try to blank cols
                        var dr = geo.Tag as DataRow;
                        // A null result sets every target column to DBNull, so values from an
                        // earlier run do not remain on that row.
                        if (dr != null)
                        {
                            for (int j = 0; j < cols.Count; j++)
                            {
                                dr[cols[j].NewName] = System.DBNull.Value;
                            }
                        }
                    }
                }
                classDt.RespondToEvents(true);
                // On success this reports the new column names through the manager and closes the
                // form. When cancelled it shows a message and keeps the form open.
                this.BeginInvoke(new Action(() =>
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        MessageBox.Show("Cancelled");
                    }
                    else
                    {
                        _Manager.FireLayerColumnDataChanged(LayerToClassify, cols.Select(c => c.NewName).ToArray());
                        this.Close();
                    }
                    frmGrid.BeginUpdateAllSources(dtToClass, false);
                }));

            }
            catch (Exception ex)
            {
                classDt.RespondToEvents(true);
                this.BeginInvoke(new Action(() =>
                {
                    if (ex is AggregateException)
                    {
                        var ae = ex as AggregateException;
                        // Only the first inner exception's message is shown.
                        MessageBox.Show("Failed: " + ae.InnerExceptions[0].Message);
                    }
                    else
                    {
                        MessageBox.Show("Failed: " + ex.Message);
                    }
                }));
            }
            finally
            {
                // BeginInvoke callbacks run in the order they were posted, so resetting busy state
                // and clearing task come after the success or failure callback.
                this.BeginInvoke(new Action(() =>
                {
                    frmGrid.BeginUpdateAllSources(dtToClass, false);
                    SetBusy(false);
                    task = null;
                }));
            }
        }

        private void SetBusy(bool isBusy)
        {
            cbLayerToClassify.Enabled = !isBusy;
            chkClassifySelected.Enabled = !isBusy;
            tabUsing.Enabled = !isBusy;
            gdColumns.Enabled = !isBusy;
            cmdClassify.Text = isBusy ? "Cancel" : "Classify";
            pgMain.Visible = isBusy;
            // The timer runs only while busy.
            tmrProgress.Enabled = isBusy;
        }

        private void tmrProgress_Tick(object sender, EventArgs e)
        {
            if (pgMain.Enabled)
            {
                if (processTotal > 0)
                {
                    // The multiplication is done before the division in long arithmetic. For
                    // example, 37 of 120 gives 3700 / 120 = 30.
                    pgMain.Value = (int)(processCount * 100 / processTotal);
                }
                else
                {
                    pgMain.Value = 0;
                }
            }
        }
    }
}
