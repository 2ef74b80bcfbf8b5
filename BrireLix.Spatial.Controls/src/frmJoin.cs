/*
 * Joins columns from a source table onto a target layer's table, matching rows on key columns the
 * user picks. The source table comes from another layer or a shape file. Each source column is a
 * ColumnSelection row in the grid: Use and NewName choose which columns to copy, and LinkName
 * chooses the target column to match on. cmdJoin_Click checks the inputs and starts Process on a
 * background task, after which the same button cancels it through tokenSource. Process reports
 * progress through progressPercentage, which tmrProgress copies to the progress bar, and it posts
 * every UI change back to the form thread with BeginInvoke. Those posted actions add a new layer
 * or announce the changed columns, then always reset the busy state and reattach any data UIs that
 * were detached.
 */
using DevExpress.Spreadsheet;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using BrireLix.Spatial.Controls.Forms.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace BrireLix.Spatial.Controls
{
    public partial class frmJoin : Form
    {
        /// <summary>
        /// Held here and also pushed into both layer pickers by the Manager setter, so both pickers
        /// list layers from the same scene manager.
        /// </summary>
        private VU.SceneManager _Manager=null;
        /// <summary>
        /// Only target columns whose DataType exactly equals one of these types are offered as link
        /// keys. For example, an int "ID" column is listed, but a DateTime or bool column is not.
        /// </summary>
        private static readonly Type[] linkTypes = new Type[] { typeof(byte), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double), typeof(decimal), typeof(string) };
        /// <summary>
        /// Get/Set the VU manager that has the layer dataset to edit
        /// </summary>
        public VU.SceneManager Manager
        {
            get
            {
                return _Manager;
            }
            set
            {
                _Manager = value;
                cbLayerToJoin.Manager = value;
                cbUsingLayer.Manager = value;
            }
        }

        /// <summary>
        /// Update the new title on the column being linked to
        /// </summary>
        private void UpdateLinkColumns()
        {
            var layer = LayerToJoin;
            // Cleared first so names from a previously chosen layer never remain. If there is no
            // layer or no DataTable, the combo is left empty.
            repLinkEdit.Items.Clear();
            if (layer != null)
            {
                var dt = layer.Data as DataTable;
                if (dt != null)
                {
                    foreach (DataColumn dc in dt.Columns)
                    {
                        if( linkTypes.Contains(dc.DataType))
                        {
                            repLinkEdit.Items.Add(dc.ColumnName);
                        }
                    }
              
                }
            }
        }

        /// <summary>
        /// Get/Set the layer to perform classifying on
        /// </summary>
        public VU.Layer LayerToJoin
        {
            get
            {
                return cbLayerToJoin.SelectedLayer;
            }
            set
            {
                cbLayerToJoin.SelectedLayer = value;
            }
        }
        /// <summary>
        /// Initial construction
        /// </summary>
        public frmJoin()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Display a open file dialog to select the shape file
        /// </summary>
        private void cmdBrowseShape_Click( object sender, EventArgs e )
        {
            var diag = new OpenFileDialog();
            diag.Title = "Browse for shape file";
            diag.Filter = "Shape files (*.shp)|*.shp|All files (*.*)|*.*";
            // Starts the dialog at the previously chosen path, if any.
            diag.FileName = txtShapeFile.Text;
            if( diag.ShowDialog( this ) == DialogResult.OK )
            {
                txtShapeFile.Text = diag.FileName;
                // Reads the file right away so the grid shows its columns before any join is
                // attempted.
                OpenShapeFile();
            }
        }
        /// <summary>
        /// Try and open the shape file (if the user has supplied a file name to the shape file) and if successful, attempt to retrieve the column set and display
        /// </summary>
        private void OpenShapeFile()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                lblShapeFilePrompt.Text = "Loading...";
                // The accessor is disposed once the schema is read. Only the column set is kept
                // here, and GetLinkToDataTable reopens the file to read the rows.
                using (var file = new ShapeFileAccessor())
                {
                    file.Open(txtShapeFile.Text);
                    SetColumns(file.DataTable);
                    lblShapeFilePrompt.Text = "";
                }
            }
            catch (Exception ex)
            {
                // If opening fails, SetColumns is never reached, so the grid keeps whatever
                // columns it showed before.
                lblShapeFilePrompt.Text = "Failed: " + ex.Message;
            }
            finally
            {
                // Runs on success and failure alike, so the wait cursor never stays on.
                Cursor.Current = Cursors.Default;

            }
        }
        /// <summary>
        /// Column selection details
        /// </summary>
        public class ColumnSelection
        {
            /// <summary>
            /// One grid row per source column. Edits made in the grid are written straight into
            /// these fields, and UsedCols and LinkCols read them back.
            /// </summary>
            private string _Name;
            private string _NewName;
            private string _LinkName;
            private bool _Use;
            /// <summary>
            /// Construct a column selection
            /// </summary>
            public ColumnSelection(string name, string link = "<None>", bool use = false)
            {
                _Name = name;
                // NewName starts equal to Name, so unless the user edits it, the copied column
                // keeps its source name.
                _NewName = name;
                _Use = use;
                // The default "<None>" is the exact string that LinkCols treats as "not a link
                // column".
                _LinkName = link;
            }
            /// <summary>
            /// Get/Set the original column name
            /// </summary>
            public string Name
            {
                get
                {
                    return _Name;
                }
                set
                {
                    _Name = value;
                }
            }
            /// <summary>
            /// Get/Set the new column name (after the join)
            /// </summary>
            public string NewName
            {
                get
                {
                    return _NewName;
                }
                set
                {
                    _NewName = value;
                }
            }
            /// <summary>
            /// Get/Set the name of the column to link to in the initial table
            /// </summary>
            public string LinkName
            {
                get
                {
                    return _LinkName;
                }
                set
                {
                    _LinkName = value;
                }
            }
            /// <summary>
            /// Get/Set whether this column should feature in the join
            /// </summary>
            public bool Use
            {
                get
                {
                    return _Use;
                }
                set
                {
                    _Use = value;
                }
            }
        }

        /// <summary>
        /// Set the column data based on the data table passed in
        /// </summary>
        private void SetColumns(DataTable dt)
        {
            List<ColumnSelection> cs = new List<ColumnSelection>();
            if (dt != null)
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    // Every source column gets a fresh row with Use false and no link, so earlier
                    // choices are lost whenever the source changes.
                    cs.Add(new ColumnSelection(dc.ColumnName));
                }
            }

            // A null table gives an empty list, so the grid shows no rows.
            gdColumns.DataSource = cs;

        }

        /// <summary>
        /// Supplies the columns currently being used in the join
        /// </summary>
        private IList<ColumnSelection> UsedCols
        {
            get
            {
                // Falls back to an empty array when the grid has not been bound yet, and
                // cmdJoin_Click then reports that no columns are selected.
                var cs = gdColumns.DataSource as IList<ColumnSelection>;
                if (cs == null)
                    return new ColumnSelection[0];
                var res = new List<ColumnSelection>();
                foreach (var c in cs)
                {
                    if (c.Use)
                        res.Add(c);
                }
                return res;
            }
        }
        /// <summary>
        /// Supplies the columns being linked on
        /// </summary>
        private IList<ColumnSelection> LinkCols
        {
            get
            {
                var cs = gdColumns.DataSource as IList<ColumnSelection>;
                if (cs == null)
                    return new ColumnSelection[0];
                var res = new List<ColumnSelection>();
                foreach (var c in cs)
                {
                    // Matched by ordinal string comparison against the sentinel. A row can be both
                    // a link column and a used column.
                    if (c.LinkName!="<None>")
                        res.Add(c);
                }
                return res;
            }
        }
        /// <summary>
        /// Update the column data based on the layer selection
        /// </summary>
        private void cbUsingLayer_SelectedIndexChanged( object sender, EventArgs e )
        {
            var layer = cbUsingLayer.SelectedLayer;
            // A null selection leaves the grid unchanged.
            if( layer != null )
            {
                SetColumns(layer.Data as DataTable);
            }
        }
        /// <summary>
        /// Obtain the data table we are joining to
        /// </summary>
        /// <returns></returns>
        private DataTable GetLinkToDataTable()
        {
            // Tab index 0 is the "Using Layer" page, and any other tab means the shape file.
            if( tabUsing.SelectedIndex == 0 )
            {
                var layer = cbUsingLayer.SelectedLayer;
                if (layer == null)
                    return null;
                // Returns the layer's own table, not a copy, and Process later reads it on the
                // worker thread.
                return layer.Data as DataTable;                
            }
            try
            {
                using (var file = new ShapeFileAccessor())
                {
                    file.Open(txtShapeFile.Text);
                    // Clone copies only the schema. Rows are then added one by one until Read
                    // returns null, so the table still holds its data after the accessor is
                    // disposed.
                    var dt = file.DataTable.Clone();
                    DataRow dr;
                    while ((dr = file.Read()) != null)
                    {
                        dt.Rows.Add(dr.ItemArray);
                    }
                    return dt;
                }
            }
            catch (Exception)
            {
                // Any failure gives null, which cmdJoin_Click reports with a single message
                // covering both sources.
                return null;
            }
        }

        private TaskFactory taskFactory = new TaskFactory();

        /// <summary>
        /// Non-null while a join is running. cmdJoin_Click uses it to decide between starting and
        /// cancelling, and the UI-thread cleanup in Process clears it.
        /// </summary>
        private Task task = null;
        /// <summary>
        /// Written by the worker's progress callback and read by tmrProgress_Tick on the UI thread.
        /// </summary>
        private int progressPercentage;
        private CancellationTokenSource tokenSource;
        /// <summary>
        /// Initiate the join
        /// </summary>
        private void cmdJoin_Click( object sender, EventArgs e )
        {
            // With no task running the button starts a join; otherwise it acts as Cancel.
            if (task == null)
            {
                var layer = cbLayerToJoin.SelectedLayer;
                if (layer == null)
                {
                    MessageBox.Show("No layer to classify selected");
                    return;
                }
                var dtToLink = layer.Data as DataTable;
                if (dtToLink==null)
                {
                    MessageBox.Show("Layer to classify has no compatible data loaded");
                    return;
                }
                var linkToDt = GetLinkToDataTable();
                if (linkToDt == null)
                {
                    MessageBox.Show("Layer to join to has no data or shapefile could not be loaded");
                    return;
                }

                var cols = UsedCols;
                if( cols.Count==0)
                {
                    MessageBox.Show("No columns for join selected");
                    return;
                }
                // Each new column name must be absent from the target. For example, copying source
                // "NAME" into a target that already has "NAME" is refused until NewName is
                // changed.
                foreach( var c in cols)
                {
                    if( dtToLink.Columns.Contains(c.NewName))
                    {
                        MessageBox.Show("Layer to classify already contains a column '" + c.NewName + "', set the new column name to a different value");
                        return;
                    }
                }
                var linkCols = LinkCols;
                if (linkCols.Count == 0)
                {
                    MessageBox.Show("No columns to link on specified");
                    return;
                }

                // Called before the task starts, so the inputs are locked and the button already
                // reads "Cancel".
                SetBusy(true);

                tokenSource = new CancellationTokenSource();

                if (chkCreateLayer.Checked)
                {
                    // A new table is produced, so the target's data UIs stay attached and nothing
                    // is reattached later.
                    dataUIs = null;
                }
                else
                {
                    // For an in-place join the target table's UIs are detached before the worker
                    // changes it. They are kept in dataUIs and reattached in Process's cleanup.
                    dataUIs = DataUIManager.DetachData(dtToLink);
                }
                // The token is passed into Process, where the progress
                // callback polls it.
                task = taskFactory.StartNew(() => Process(dtToLink, chkJoinSelected.Checked, linkToDt, chkUseSelected.Checked, cols, linkCols,chkCreateLayer.Checked, tokenSource.Token));

            }
            else
            {
                tokenSource.Cancel();
            }
        }


        /// <summary>
        /// Shared between cmdJoin_Click, which fills it, and the cleanup at the end of Process,
        /// which hands it back to DataUIManager.AttachData.
        /// </summary>
        IEnumerable<IDataUI> dataUIs;
        /// <summary>
        /// Perform the actual update based on the provided parameters
        /// </summary>
        private void Process(DataTable dt, bool selected, DataTable linkDt, bool linkedSelected, IList<ColumnSelection> cols, IList<ColumnSelection> linkCols, bool createLayer, CancellationToken cancellationToken)
        {
            try
            {
                // Reset so the timer never shows a value left over from the previous run.
                progressPercentage = 0;

                Func<DataRow, bool> checker = null;
                if (selected)
                {
                    // With "Join selected only" ticked, a row passes if it has no geometry or its
                    // geometry is highlighted. With it unticked, checker stays null. The source
                    // table uses linkChecker, set the same way from linkedSelected.
                    checker=(d =>
                    {
                        var geom = d.GetGeometry();
                        if (geom == null)
                            return true;
                        return geom.Highlighted;
                    }
                    );
                }
                Func<DataRow, bool> linkChecker = linkedSelected ? (Func<DataRow, bool>)(d => { var geom = d.GetGeometry(); return geom == null || geom.Highlighted; }) : null;
                DataTable ndt = null;
                // Join returns a new table, whereas JoinTo changes dt itself. The arrays pair up
                // by index: linking target "ID" to source "CODE" gives LinkName "ID" and Name
                // "CODE" at the same position.
                if (createLayer)
                    ndt=dt.Join(linkDt, linkCols.Select(c => c.LinkName).ToArray(), linkCols.Select(c => c.Name).ToArray(), cols.Select(c => c.Name).ToArray(), cols.Select(c => c.NewName).ToArray(), checker, linkChecker,
                        (perc=>
                        {
                            // The callback returns false once cancellation has been requested.
                            this.progressPercentage = perc;
                            return !cancellationToken.IsCancellationRequested;
                        }));
                else
                    dt.JoinTo(linkDt, linkCols.Select(c => c.LinkName).ToArray(), linkCols.Select(c => c.Name).ToArray(), cols.Select(c => c.Name).ToArray(), cols.Select(c => c.NewName).ToArray(), checker, linkChecker,
                        (perc => {
                            this.progressPercentage = perc;
                            return !cancellationToken.IsCancellationRequested;
                        }));



                // UI work is posted back to the form thread because this method runs on a pool
                // thread.
                this.BeginInvoke(new System.Action(() =>
                {
                    // A cancelled run only shows a message and leaves the form open. The cleanup
                    // is posted in the finally block either way.
                    if( cancellationToken.IsCancellationRequested)
                    {
                        MessageBox.Show("Cancelled");
                        return;
                    }
                    var layer = cbLayerToJoin.SelectedLayer;
                    if (createLayer)
                    {
                        // The new layer copies its colour, border width, display and description
                        // from the target layer, and its projection from the manager. It is added
                        // only if the user accepts the properties dialog.
                        var res = new VU.Layer(_Manager);
                        res.DefaultColour = layer.DefaultColour;
                        res.BorderWidth = layer.BorderWidth;
                        res.Display = layer.Display;
                        res.ProjectionWKT = _Manager.ProjectionWKT;
                        res.SRID = _Manager.SRID;
                        res.Data = ndt;
                        var diag = new frmLayerProperties();
                        res.Description = layer.Description;
                        diag.Layer = res;
                        diag.Text = res.Description + " joined";
                        if(diag.ShowDialog()==DialogResult.OK)
                        {
                            _Manager.LayerSet.Add(diag.Layer, false, true);
                            _Manager.RefreshScenes();
                        }
                        diag.Dispose();
                    }
                    else
                    {
                        // For an in-place join, listeners are told which new columns were added to
                        // the layer.
                        _Manager?.FireLayerColumnDataChanged(layer, cols.Select(c => c.NewName).ToArray());
                    }
                    Close();
                }));
                return;
            }
            catch (Exception ex)
            {
                this.BeginInvoke(new System.Action(() =>
                {
                    // For an AggregateException, only the first inner exception's message is
                    // shown.
                    if (ex is AggregateException)
                    {
                        var ae = ex as AggregateException;
                        MessageBox.Show("Failed: " + ae.InnerExceptions[0].Message);
                        return;
                    }
                    MessageBox.Show("Failed: " + ex.Message);

                }));
            }
            finally
            {
                // Posted after the success or failure action, so it runs after it on the UI
                // thread. It clears task so the next click starts a new join, and it reattaches
                // data UIs only when they were detached.
                this.BeginInvoke(new System.Action(() =>
                {
                    SetBusy(false);
                    task = null;
                    if( !createLayer )
                        DataUIManager.AttachData(dt, dataUIs);
                }));
            }
        }

        /// <summary>
        /// Update controls to reflect whether a task is running or not
        /// </summary>
        private void SetBusy( bool isBusy )
        {
            cbLayerToJoin.Enabled = !isBusy;
            chkJoinSelected.Enabled = !isBusy;
            tabUsing.Enabled = !isBusy;
            gdColumns.Enabled = !isBusy;
            cmdJoin.Text = isBusy ? "Cancel" : "Join";
            pgMain.Visible = isBusy;
            // The timer ticks only while a join runs. The designer sets its interval to 1000 ms,
            // so the bar updates once a second.
            tmrProgress.Enabled = isBusy;
        }
        /// <summary>
        /// Update the progress bar on the timer tick
        /// </summary>
        private void tmrProgress_Tick( object sender, EventArgs e )
        {
            if( pgMain.Enabled)
                pgMain.Value = progressPercentage;
        }

        private void cbLayerToJoin_SelectedLayerChanged( object sender, EventArgs e )
        {
            // Refreshes the link-name choices for the new target layer. LinkName values already
            // entered in the grid are kept as they are.
            UpdateLinkColumns();
        }
    }
}
