/*
 * Loads a table of points from a CSV file or the clipboard, maps each row's latitude and longitude
 * to a network node through the router, and runs an origin–destination matrix over those node IDs
 * on a background task. The loaded table lives in m_Data, and DoSearchAndAdd fills both its ID
 * column and _nodeLookupTable, which maps node IDs back to rows. The result grid's Origin and
 * Destination cells and the pivot export both read that lookup to show a chosen CSV column instead
 * of raw node IDs. A Router has to be assigned and a table loaded before Add Column or Calculate
 * Matrix can do anything, and result labels depend on Add Column having run. Progress, status and
 * cancel visibility are kept in plain fields that the host reads through the IRoutingControl
 * getters.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Diagnostics;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.RoutingDB;

using RoutingDBControls.ExcelOutput;
using System.Text;
using System.IO;
using System.Drawing;

namespace RoutingDBControls
{
	/// <summary>
	/// Hosted panel that matches point lists to network nodes and runs origin–destination matrices.
	/// The host polls GetStatusText, GetProgress and GetCancelVisibility, because UpdateProgress
	/// and OnCancelVisible only set fields and never touch a control.
	/// </summary>
	public class ucMatrixRouting : System.Windows.Forms.UserControl, IRoutingControl
	{
		/// <summary>
		/// DoSearchAndAdd, DoSearchAndCalculate, Cancel and the pivot export read this directly, so
		/// a Router has to be assigned through the Router property before any of them runs.
		/// </summary>
		private BrireLix.Spatial.RoutingDB.Router m_Router;
        private SpatialVUScene m_Scene;
        /// <summary>
        /// Written by UpdateProgress from the UI thread or the calculation task, and read by the
        /// host through GetStatusText.
        /// </summary>
        private string m_StatusText = string.Empty;
        /// <summary>
        /// Set to 1 when a save starts and back to 0 when it ends. During a calculation it takes
        /// whatever values the router passes to OnProgress.
        /// </summary>
        private int m_Progress = 0;
        /// <summary>
        /// Null until the first load. Each load replaces it with a new table, which is what
        /// gridLatLong shows and what the four column combos list in column order.
        /// </summary>
        private DataTable m_Data = null;
        /// <summary>
        /// Maps a node ID returned by LookupID to the CSV row it came from. Two rows that snap to
        /// the same node share one key, so the later row wins and the earlier row cannot be reached
        /// from results.
        /// </summary>
        private Dictionary<string, DataRow> _nodeLookupTable = new Dictionary<string, DataRow>();

        /// <summary>
        /// True from the start of a calculation until the background task's finally block clears
        /// it.
        /// </summary>
        private bool m_bCancelVisible;

        /// <summary>
        /// Owns the two context menus and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabMatrix;
        /// <summary>
        /// Designer range is 0 to 32 with a default of 1. The value is passed to CalcMatrix as the
        /// nearest-node count.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numNearestNodes;
		private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Button btnSearchAndCalculate;
		/// <summary>
		/// Checked by default, and passed to CalcMatrix as the evaluate-all-nodes flag.
		/// </summary>
		private System.Windows.Forms.CheckBox ckbEvaluateAllNodes;
        private System.Windows.Forms.Button btnSearchAndAdd;
        /// <summary>
        /// Unlike the latitude and longitude combos, this one is editable, so its text can name a
        /// column that does not exist yet.
        /// </summary>
        private System.Windows.Forms.ComboBox cwcIDColumn;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cwcLonColumn;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cwcLatColumn;
        private System.Windows.Forms.Label label7;
        private DevExpress.XtraGrid.GridControl gridLatLong;
        private DevExpress.XtraGrid.Views.Grid.GridView gridLatLongView;
        private System.Windows.Forms.TabPage tabResult;
        private System.Windows.Forms.ContextMenuStrip cmsResult;
        private System.Windows.Forms.ToolStripMenuItem tsmResultLoadCsv;
        private System.Windows.Forms.ToolStripMenuItem tsmResultCopyWithHeaders;
        private System.Windows.Forms.ToolStripMenuItem tsmResultCopyRowsOnly;
        private System.Windows.Forms.ContextMenuStrip cmsLatLong;
        private System.Windows.Forms.ToolStripMenuItem tsmLatLongLoadCsv;
        private System.Windows.Forms.ToolStripMenuItem tsmLatLongPaste;
        /// <summary>
        /// Index 0 selects the first router variable and index 1 the second. Its items are
        /// rewritten by DisplayRouterSettings.
        /// </summary>
        private System.Windows.Forms.ComboBox cboVariable;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem tsmResultPivotData;
        private System.Windows.Forms.ToolStripMenuItem tsmLatLongCopy;
        private System.Windows.Forms.ToolStripMenuItem tsmLatLongCopyWithHeaders;
        private System.Windows.Forms.ToolStripMenuItem tsmLatLongCopyRowsOnly;
        private System.Windows.Forms.ToolStripMenuItem tsmResultPaste;
        private System.Windows.Forms.ToolStripSeparator periodToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmLatLongSaveCsv;
        /// <summary>
        /// Its DataSource is the List&lt;RouteResult&gt; from CalcMatrix. SaveCSV and the pivot
        /// export cast it back from there.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gridResult;
        private DevExpress.XtraGrid.Views.Grid.GridView gridResultView;
        /// <summary>
        /// Origin and Destination are unbound Object columns, so their cell values come only from
        /// OnCustomUnboundColumnData.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn colSourceNodeID;
        private DevExpress.XtraGrid.Columns.GridColumn colTargetNodeID;
        private DevExpress.XtraGrid.Columns.GridColumn colVariableA;
        private DevExpress.XtraGrid.Columns.GridColumn colVariableB;
        /// <summary>
        /// Its selected index is also used as a column index into m_Data for the matched rows.
        /// </summary>
        private System.Windows.Forms.ComboBox cboOutputID;
        private System.Windows.Forms.Label lblOutputID;
        /// <summary>
        /// Shows a wait form during result copies, the results save and building the pivot table.
        /// </summary>
        private DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1;
		public ucMatrixRouting()
		{
			// Has to run first, because cboVariable and its designer items only exist after this
			// call.
			InitializeComponent();

            // Index 0 makes the calculation use the first router variable. DoSearchAndCalculate
            // turns index 1 into the override flag.
            cboVariable.SelectedIndex = 0;

		}

        public string Heading
        {
            get
            {
                return "Matrix";
            }
        }

        public BrireLix.Spatial.RoutingDB.Router Router
		{
			get
			{
				return m_Router;
			}
			set
			{
				m_Router = value;
				// Assigning null keeps the previous captions, because DisplayRouterSettings
				// returns early.
				DisplayRouterSettings();
			}
		}

        /// <summary>
        /// Both combo items and both result column captions are rewritten from the router's
        /// variable names. The designer defaults "Distance" and "Time" show only until a Router is
        /// assigned.
        /// </summary>
        public void DisplayRouterSettings()
        {
            if (Router == null)
            {
                return;
            }

            string firstCaption, secondCaption;
            GetVariableCaptions(out firstCaption, out secondCaption);

            // Writing Items[1] needs the combo to hold at least two items already. The designer
            // adds "Distance" and "Time" for that.
            cboVariable.Items[0] = firstCaption;
            colVariableA.Caption = firstCaption;
            cboVariable.Items[1] = secondCaption;
            colVariableB.Caption = secondCaption;
        }

        /// <summary>
        /// Adds the units in brackets when they are present, e.g. name "Distance" with units "km"
        /// gives "Distance [km]". Empty or whitespace-only units leave the name alone.
        /// </summary>
        private void GetVariableCaptions(out string p_Var1Caption, out string p_Var2Caption)
        {
            p_Var1Caption = Router.FirstVariableName;
            // A null units string counts as empty too, so the name is used unchanged.
            if (!string.IsNullOrWhiteSpace(Router.FirstVariableUnits))
            {
                p_Var1Caption = p_Var1Caption + " [" + Router.FirstVariableUnits + "]";
            }

            p_Var2Caption = Router.SecondVariableName;
            if (!string.IsNullOrWhiteSpace(Router.SecondVariableUnits))
            {
                p_Var2Caption = p_Var2Caption + " [" + Router.SecondVariableUnits + "]";
            }
        }

        public BrireLix.Spatial.VU.SpatialVUScene Scene
        {
            get
            {
                return m_Scene;
            }
            set
            {
                m_Scene = value;
            }
        }

        /// <summary>
        /// Runs on the calculation task as well as on the UI thread. It only stores values, so it
        /// never needs a cross-thread call.
        /// </summary>
        private void UpdateProgress(string p_Text, int p_Value)
        {
            m_StatusText = p_Text;
            m_Progress = p_Value;
        }

        /// <summary>
        /// Each combo gets its own list. If the lists were shared, the combos could end up tied to
        /// the same selection through one binding.
        /// </summary>
        private List<DataColumn> GetColumns()
        {
            // m_Data must already be set. Both callers reach this only after a table has been
            // loaded.
            List<DataColumn> cols = new List<DataColumn>();
            foreach (DataColumn col in m_Data.Columns)
            {
                cols.Add(col);
            }
            return cols;
        }

        /// <summary>
        /// Returns true on cancel as well as on success. Only an exception gives false.
        /// </summary>
        public bool LoadCsv()
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Open CSV file";
                dlg.Filter = "CSV files|*.csv|All files|*.*";

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    using (CsvFile file = new CsvFile())
                    {
                        // If the file cannot be opened or parsed, the exception reaches the catch
                        // below and the method returns false.
                        file.Open(dlg.FileName);
                        // This runs inside the using block so that the reader is still open while
                        // its rows are copied.
                        LoadCsv(file);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred: " + ex.Message);
                return false;
            }
            // Reached when the dialog is cancelled.
            return true;
        }

        /// <summary>
        /// Clone copies the schema but not the rows. Rows are then copied one at a time from the
        /// reader, so m_Data does not depend on the CSV object after it is disposed.
        /// </summary>
        private void LoadCsv(CsvFile csv)
        {
            m_Data = csv.DataTable.Clone();
            // Reads until Read returns null. CurrentRow holds the row that has just been read.
            while (csv.Read() != null)
            {
                // Only the values are copied into a new row owned by m_Data. Adding the reader's
                // own DataRow would fail, because that row belongs to another table.
                m_Data.Rows.Add(csv.CurrentRow.ItemArray);
            }

            // The data source is cleared and the columns removed before rebinding, so the grid
            // builds its columns from the new schema. Otherwise columns from the previous file
            // would remain.
            gridLatLong.DataSource = null;
            gridLatLongView.Columns.Clear();
            gridLatLong.DataSource = m_Data;
            // Each combo item is a DataColumn shown by its ColumnName, which is what SetComboValue
            // compares.
            cwcLatColumn.DataSource = GetColumns();
            cwcLonColumn.DataSource = GetColumns();
            cwcIDColumn.DataSource = GetColumns();
            cboOutputID.DataSource = GetColumns();

            //Set LatLon column indexes using fuzzy logic...
            SetComboValue(cwcLatColumn, "lat");
            // If no column name starts with "lat", a name starting with "y" is tried. Both checks
            // use prefix matching that ignores case.
            if (cwcLatColumn.SelectedIndex == -1)
            {
                SetComboValue(cwcLatColumn, "y");
            }

            SetComboValue(cwcLonColumn, "lon");
            if (cwcLonColumn.SelectedIndex == -1)
            {
                SetComboValue(cwcLonColumn, "lng");
            }

            // Example: with columns Name, Latitude, Longitude, ID, the combos select indexes 1, 2
            // and 3.
            SetComboValue(cwcIDColumn, "id");
            // If no ID column is found, the editable combo gets a proposed new column name.
            // DoSearchAndAdd then creates that column.
            if (cwcIDColumn.SelectedIndex == -1)
            {
                cwcIDColumn.Text = "Node ID";
            }

            // There is no fallback for this prefix. If nothing matches, the index stays -1 and
            // results show raw node IDs until a column is chosen.
            SetComboValue(cboOutputID, "dest"); 
            // Brings the point grid forward after a load, even when the load started from the
            // results tab.
            tabControl.SelectedTab = tabMatrix;
        }

        /// <summary>
        /// Selects the first column whose name starts with refValue. If none matches, the selection
        /// is set to -1, and callers test for that to try a fallback prefix.
        /// </summary>
        private static void SetComboValue(ComboBox cbo, string refValue)
        {
            // Each item is cast to DataColumn, which holds because every combo is bound to a
            // GetColumns list.
            foreach (DataColumn col in cbo.Items)
            {
                if (col != null && col.ColumnName.StartsWith(refValue, StringComparison.CurrentCultureIgnoreCase))
                {
                    // Because the list follows table order, the resulting SelectedIndex equals the
                    // column's index in m_Data.
                    cbo.SelectedItem = col;
                    return;
                }
            }
            cbo.SelectedIndex = -1;
        }

        private void DoSearchAndAdd(object sender, System.EventArgs e)
		{
			// The wait cursor is reset in the finally block on every exit, including the early
			// returns.
			Cursor.Current = Cursors.WaitCursor;
			try
			{
                // Every point is looked up against the loaded network, so nothing is matched while
                // the router holds no nodes.
                if (m_Router.NodeCount == 0)
                {
                    MessageBox.Show("Data tables have not been loaded to begin calculation.");
                    return;
                }

                float latValue, lonValue;
                // Both indexes are used directly as column indexes into m_Data's rows below.
                int latIndex = cwcLatColumn.SelectedIndex;
                int lonIndex = cwcLonColumn.SelectedIndex;
                if (latIndex == -1 || lonIndex == -1)
                {
                    MessageBox.Show("Select latitude and longitude fields from CSV.");
                    return;
                }

                int idColIndex = cwcIDColumn.SelectedIndex;
                // Example: with no column selected and "Node" typed, the test passes and the block
                // below adds a string column named "Node".
                if (idColIndex == -1 && cwcIDColumn.Text.Trim() == string.Empty)
                {
                    MessageBox.Show("Enter or select an ID column from CSV.");
                    return;

                    //Node ID: This can not be ignored as it is the unique reference back to the csv origins/destinations.
                }

                // Text typed into the ID combo names a new string column. The check against
                // existing names stops the Add call from throwing on a duplicate.
                if (idColIndex == -1)
                {
                    if (m_Data.Columns.Contains(cwcIDColumn.Text))
                    {
                        MessageBox.Show("The column name already exists.");
                        return;
                    }
                    // The new column goes at the end, so its index is Count - 1. Existing rows
                    // hold DBNull in it until the loop below fills them.
                    m_Data.Columns.Add(cwcIDColumn.Text, typeof(string));
                    idColIndex = m_Data.Columns.Count - 1;
                    // The grid is rebound the same way as after a load, so that it shows the new
                    // column.
                    gridLatLong.DataSource = null;
                    gridLatLongView.Columns.Clear();
                    gridLatLong.DataSource = m_Data;
                    // Only this combo is rebound. The other three keep the lists from the last
                    // load.
                    cwcIDColumn.DataSource = GetColumns();
                    // The combo is rebound so that it lists the new column, then pointed at it.
                    // Later calls then write into that column instead of adding another.
                    cwcIDColumn.SelectedIndex = idColIndex;
                }

                // The lookup is rebuilt from scratch, so it always matches the current IDs in the
                // table.
                _nodeLookupTable.Clear();
                foreach (DataRow dr in m_Data.Rows)
                {
                    // Convert.ToSingle uses the current culture. Values that are empty, DBNull or
                    // not numeric throw, and the shared handler stops the loop part way through.
                    latValue = Convert.ToSingle(dr[latIndex]);
                    lonValue = Convert.ToSingle(dr[lonIndex]);
                    // The router turns the point into a node ID string, which is written into the
                    // row and also used as the lookup key.
                    string id = m_Router.LookupID(latValue, lonValue);
                    dr[idColIndex] = id;
                    // The indexer is used instead of Add, so a repeated node ID replaces the
                    // earlier row instead of throwing.
                    _nodeLookupTable[id] = dr;
                }
                // The row values changed in place, so the grid is told to redraw them.
                gridLatLong.RefreshDataSource();
            }
			catch (Exception ex)
			{
				MessageBox.Show("An error occurred: " + ex.Message);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

        /// <summary>
        /// Supplies the Origin and Destination cells. With no output ID column chosen, the raw node
        /// ID is shown. Otherwise the value comes from the matched CSV row, and a node that is not
        /// in the lookup gives no value, so the cell is blank.
        /// </summary>
        private void OnCustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            // The grid also raises this event to push edited values back. Only reads are answered
            // here.
            if (!e.IsGetData)
            {
                return;
            }

            // e.Row is the RouteResult item from the bound result list.
            RouteResult rr = e.Row as RouteResult;

            // Example: a StartNodeID whose lookup row holds "Site 7" in the output column shows
            // "Site 7" as the Origin.
            if (e.Column == colSourceNodeID)
            {
                if (cboOutputID.SelectedIndex == -1)
                {
                    e.Value = rr.StartNodeID;
                    return;
                }
                else if (_nodeLookupTable.TryGetValue(rr.StartNodeID, out DataRow drStart))
                {
                    // The combo index is used as a column index in m_Data. This holds because
                    // cboOutputID is bound to that table's column list in order.
                    e.Value = drStart[cboOutputID.SelectedIndex];
                    return;
                }
            }
            else if (e.Column == colTargetNodeID)
            {
                if (cboOutputID.SelectedIndex == -1)
                {
                    e.Value = rr.EndNodeID;
                    return;
                }
                else if (_nodeLookupTable.TryGetValue(rr.EndNodeID, out DataRow drEnd))
                {
                    e.Value = drEnd[cboOutputID.SelectedIndex];
                    return;
                }
            }
        }

        public void SaveCSV()
        {
            // The save acts on whichever tab is visible: the point table on the Matrix tab, and
            // the calculated pairs on the Result tab.
            if (tabControl.SelectedTab == tabMatrix)
            {
                //Matrix...
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Title = "Save CSV file";
                dlg.Filter = "CSV files|*.csv|All files|*.*";

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // This is null when no table has been bound to the point grid.
                    DataTable dtMatrix = gridLatLong.DataSource as DataTable;
                    if (dtMatrix == null)
                    {
                        MessageBox.Show("No data has been loaded.");
                        return;
                    }
                    UpdateProgress("Saving " + dlg.FileName, 1);
                    // Example: a table with 4 columns gives the index list {0, 1, 2, 3}.
                    List<int> columns = new List<int>();
                    for (int i = 0; i < dtMatrix.Columns.Count; i++)
                    {
                        columns.Add(i);
                    }

                    // Every column is written, in table order, including any node ID column added
                    // by DoSearchAndAdd.
                    dtMatrix.WriteCSV(columns.ToArray(), File.CreateText(dlg.FileName));
                    // Progress goes back to 0 once the file has been written.
                    UpdateProgress("Saved", 0);
                }
            }
            else if (tabControl.SelectedTab == tabResult)
            {
                // This check only guards the results export. The export writes raw node IDs and
                // does not use the chosen column.
                int cboOutputIDIndex = cboOutputID.SelectedIndex;
                if (cboOutputIDIndex == -1)
                {
                    MessageBox.Show("No id lookup has been selected.");
                    cboOutputID.Focus();
                    return;
                }

                //Results...
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Title = "Save CSV file";
                dlg.Filter = "CSV files|*.csv|All files|*.*";

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    string cw1, cw2;
                    GetVariableCaptions(out cw1, out cw2);

                    UpdateProgress("Saving " + dlg.FileName, 1);
                    try
                    {
                        // The wait form is closed in the finally block, so it closes even when the
                        // save throws.
                        splashScreenManager1.ShowWaitForm();
                        splashScreenManager1.SetWaitFormDescription("Saving CSV file.");
                        // Each of the four selectors supplies one field per result: the start
                        // node, the end node, then both weights as text.
                        Functions.SaveCsv(gridResult.DataSource as List<RouteResult>, dlg.FileName,
                             rcd => rcd.StartNodeID,
                             rcd => rcd.EndNodeID,
                             rcd => rcd.Weight.ToString(),
                             rcd => rcd.AdditionalWeight.ToString()
                             );
                        UpdateProgress("Saved", 0);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("An error occurred: " + ex.Message);
                    }
                    finally
                    {
                        splashScreenManager1.CloseWaitForm();
                    }
                }
            }
        }

        private void btnSaveCSV_Click(object sender, EventArgs e)
        {
            SaveCSV();
        }

        private void tsmLatLongSaveCsv_Click(object sender, EventArgs e)
        {
            SaveCSV();
        }

		private void DoSearchAndCalculate(object sender, System.EventArgs e)
		{
            Cursor.Current = Cursors.WaitCursor;
            // Removing the handler before adding it stops it from being attached twice when the
            // button is clicked repeatedly.
            m_Router.OnProgress -= UpdateProgress;
            m_Router.OnProgress += UpdateProgress;
            // Records whether the background task has taken over detaching UpdateProgress from the
            // router.
            bool taskStarted = false;

            try
			{
                // This guard is the same as in DoSearchAndAdd: with no nodes loaded there is
                // nothing to route.
                if (m_Router.NodeCount == 0)
                {
                    MessageBox.Show("Data tables have not been loaded to begin calculation.");
                    return;
                }

                // Typed text is not accepted here. The ID column must be an existing, selected
                // column, as it is after Add Column has run.
                int idColIndex = cwcIDColumn.SelectedIndex;
                if (idColIndex == -1)
                {
                    MessageBox.Show("Enter or select an ID column from CSV.");
                    return;

                    //Node ID: This can not be ignored as it is the unique reference back to the csv origins/destinations.
                }

                //Build sources...
                List<string> sources = new List<string>();
                // The values returned are view row handles, not indexes into m_Data.
                int[] indexes = gridLatLongView.GetSelectedRows();
                // A single selected row counts as no selection, so the whole table is used. Two or
                // more selected rows limit the sources to those rows.
                if (indexes.Count() > 1)
                {
                    foreach(int i in indexes)
                    {
                        // Row handles belong to the view, whose filter reorders and hides rows.
                        // The handle has to be resolved through the view to reach the right
                        // DataRow, so it cannot be used as an index into m_Data.
                        DataRowView drV = gridLatLongView.GetRow(i) as DataRowView;//<--Because the Sort and Filter overrides the DataSet.
                        if (drV != null)
                        {
                            DataRow dr = drV.Row;
                            // A row whose ID cell is still DBNull contributes an empty string.
                            sources.Add(dr[idColIndex].ToString());
                        }
                    }
                }
                else
                {
                    // This walks every row of m_Data, including rows hidden by the grid's
                    // auto-filter row.
                    for (int i = 0; i < m_Data.Rows.Count; i++)
                    {
                        DataRow dr = m_Data.Rows[i];
                        sources.Add(dr[idColIndex].ToString());
                    }
                }

                // The list is empty when the table has no rows, or when none of the selected
                // handles resolves to a DataRowView.
                if (sources.Count == 0)
                {
                    MessageBox.Show("Select multiple source rows from matrix.");
                    return;
                }

                // The combo values are read here on the UI thread because the task below must not
                // touch controls.
                bool override_variant = cboVariable.SelectedIndex == 1;
                bool eval_all_nodes = ckbEvaluateAllNodes.Checked;
                int nearest_nodes = (int)numNearestNodes.Value;

                // The flag is set before the task starts, so the host can show Cancel for the
                // whole run.
                OnCancelVisible(true);
                UpdateProgress("Calculating", 0);

                // The task is not awaited, so control reaches the finally block straight away.
                // The task detaches OnProgress itself once CalcMatrix has finished, and shows
                // any exception raised inside it.
                Task.Factory.StartNew(() => 
                {
                    try
                    {
                    Stopwatch sw = Stopwatch.StartNew();

                    List<BrireLix.Spatial.RoutingDB.RouteResult> results;

                    // This runs on a pool thread, so the router's OnProgress calls reach
                    // UpdateProgress on that thread.
                    results = m_Router.CalcMatrix(sources, override_variant, eval_all_nodes, nearest_nodes);

                    // The grid and tab can only be changed on the UI thread, so the task marshals
                    // the update back with Invoke.
                    Invoke((Action)(() =>
                    {
                        // Binding the new list raises the unbound-column event, which labels the
                        // rows through _nodeLookupTable.
                        gridResult.DataSource = results;
                        tabControl.SelectedTab = tabResult;
                    }));

                    sw.Stop();
                    }
                    catch (Exception ex)
                    {
                        // BeginInvoke is used so that the pool thread does not wait for the
                        // message box to be closed.
                        BeginInvoke((Action)(() => MessageBox.Show("An error occurred: " + ex.Message)));
                    }
                    finally
                    {
                        // Detaching here pairs with the attach at the start. This happens whether
                        // CalcMatrix returned, threw or was cancelled.
                        m_Router.OnProgress -= UpdateProgress;
                        OnCancelVisible(false);
                    }
                });
                // Set only after StartNew has returned. If StartNew itself threw, the outer
                // finally detaches the handler instead.
                taskStarted = true;

            }
			catch (Exception ex)
			{
				MessageBox.Show("An error occurred: " + ex.Message);
			}
			finally
			{
                // Runs as soon as the task has been started, not when it finishes. A started
                // task detaches the handler itself.
                if (!taskStarted)
                {
                    m_Router.OnProgress -= UpdateProgress;
                }
                Cursor.Current = Cursors.Default;
            }
        }

        private void tsmResultCopyWithHeaders_Click(object sender, EventArgs e)
        {
            try
            {
                splashScreenManager1.ShowWaitForm();
                splashScreenManager1.SetWaitFormDescription("Copying selections to clipboard.");

                // The header option is set before every copy, because both menu items share this
                // one view setting.
                gridResultView.OptionsBehavior.CopyToClipboardWithColumnHeaders = true;
                gridResultView.CopyToClipboard();
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred: " + ex.Message);
            }
            finally
            {
                splashScreenManager1.CloseWaitForm();
            }
        }

        private void tsmResultCopyRowsOnly_Click(object sender, EventArgs e)
        {
            try
            {
                splashScreenManager1.ShowWaitForm();
                splashScreenManager1.SetWaitFormDescription("Copying selections to clipboard.");
                gridResultView.OptionsBehavior.CopyToClipboardWithColumnHeaders = false;
                gridResultView.CopyToClipboard();
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred: " + ex.Message);
            }
            finally
            {
                splashScreenManager1.CloseWaitForm();
            }
        }

        private void tsmLatLongCopyWithHeaders_Click(object sender, EventArgs e)
        {
            // This works the same way as the result copies, but without a wait form.
            gridLatLongView.OptionsBehavior.CopyToClipboardWithColumnHeaders = true;
            gridLatLongView.CopyToClipboard();
        }

        private void tsmLatLongCopyRowsOnly_Click(object sender, EventArgs e)
        {
            gridLatLongView.OptionsBehavior.CopyToClipboardWithColumnHeaders = false;
            gridLatLongView.CopyToClipboard();
        }

        /// <summary>
        /// Every grid column gets a "." decimal separator, whatever the regional settings are.
        /// </summary>
        private void ucLatLongToMatrix_DataSourceChanged(object sender, EventArgs e)
        {
            // A new NumberFormatInfo starts from invariant settings, so only the decimal separator
            // is set explicitly.
            System.Globalization.NumberFormatInfo formatInfo = new System.Globalization.NumberFormatInfo() { NumberDecimalSeparator = "." };
            foreach (DevExpress.XtraGrid.Columns.GridColumn col in gridLatLongView.Columns)
            {
                col.DisplayFormat.Format = formatInfo;
            }
        }

        #region Import/Export Files
        private void Paste()
        {
            //Read clipboard, create virtual file...
            string text = Clipboard.GetText();
            // An empty or whitespace-only clipboard is rejected before any existing data is
            // touched.
            if (string.IsNullOrWhiteSpace(text))
            {
                ucRoutingPresentation.ShowError("The clipboard appears to be empty.");
                return;
            }

            // A null table means nothing has been loaded yet, so the user is only asked before
            // existing data would be replaced.
            if (m_Data != null)//<--Overwrite? Only if (probably) existing data.
            {
                if (MessageBox.Show("Do want to overwrite the exising data.", "Data Exists", MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.Yes)
                {
                    return;
                }
            }

            try
            {
                // Pasted text is parsed through the same CSV reader as a file. Tab- or
                // comma-separated clipboard data only parses if the reader accepts that format.
                MemoryStream stream = new MemoryStream(new UTF8Encoding().GetBytes(text));
                using (CsvFile csv = new CsvFile())
                {
                    csv.Open(stream, 512000);
                    // Process data...
                    LoadCsv(csv);
                }
            }
            catch (Exception ex)
            {
                ucRoutingPresentation.ShowError("A problem was encountered: " + ex.Message);
            }
        }

        /// <summary>
        /// Wired to the Paste item on the point grid's context menu.
        /// </summary>
        private void resultsPasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Paste();
        }

        /// <summary>
        /// Wired to the point grid's Load CSV item. The result is ignored, because LoadCsv shows
        /// its own message on failure.
        /// </summary>
        private void ucLatLongToMatrix_Load(object sender, EventArgs e)
        {
            LoadCsv();
        }

        /// <summary>
        /// The refresh makes the grid request Origin and Destination values again, so they are
        /// relabelled from the newly chosen column.
        /// </summary>
        private void cboOutputID_SelectedIndexChanged(object sender, EventArgs e)
        {
            gridResult.RefreshDataSource();
        }

        /// <summary>
        /// Builds a flat table of origin, destination and both variables, lets the user pick the
        /// row, column and value fields, then sends the pivot to a sheet through the host's
        /// callback.
        /// </summary>
        private void pivotDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // CreateSheet is a static callback that the host sets. Without it the pivot result has
            // nowhere to go.
            if (ucRoutingPresentation.CreateSheet == null)
            {
                MessageBox.Show("No callback to create an excel sheet was available.");
                return;
            }

            DataTable dataTable;
            DataRow row;

            frmPivotData frm = new frmPivotData();

            //Load the data into the pivot table...
            dataTable = new DataTable();
            dataTable.Columns.Add("EndNodeID", typeof(string));
            dataTable.Columns.Add("StartNodeID", typeof(string));
            // The columns are named after the router variables. If both names are equal, the
            // second Add throws a duplicate-column error.
            dataTable.Columns.Add(Router.FirstVariableName);
            dataTable.Columns.Add(Router.SecondVariableName);

            // This is null until a calculation has bound its results to the grid.
            IEnumerable<RouteResult> results = gridResult.DataSource as IEnumerable<RouteResult>;
            if (results == null)
            {
                MessageBox.Show("No results have been calculated.");
                return;
            }

            try
            {
                splashScreenManager1.ShowWaitForm();
                splashScreenManager1.SetWaitFormDescription("Copying selections to clipboard.");

                foreach (RouteResult rr in results)
                {
                    row = dataTable.NewRow();

                    // IDs are mapped in the same way as OnCustomUnboundColumnData, so the pivot
                    // shows the same labels as the grid. A node with no lookup entry leaves its
                    // cell DBNull.
                    if (cboOutputID.SelectedIndex == -1)
                    {
                        // With no output column chosen, the raw node IDs are used, as in the grid.
                        row["EndNodeID"] = rr.EndNodeID.ToString();
                        row["StartNodeID"] = rr.StartNodeID.ToString();
                    }
                    else
                    {
                        if (_nodeLookupTable.TryGetValue(rr.StartNodeID, out DataRow drStart))
                        {
                            row["StartNodeID"] = drStart[cboOutputID.SelectedIndex].ToString();
                        }
                        if (_nodeLookupTable.TryGetValue(rr.EndNodeID, out DataRow drEnd))
                        {
                            row["EndNodeID"] = drEnd[cboOutputID.SelectedIndex].ToString();
                        }
                    }

                    // Weight goes under the first variable's name and AdditionalWeight under the
                    // second, matching the grid's colVariableA and colVariableB.
                    row[Router.FirstVariableName] = rr.Weight;
                    row[Router.SecondVariableName] = rr.AdditionalWeight;

                    dataTable.Rows.Add(row);
                }
            }
            finally
            {
                splashScreenManager1.CloseWaitForm();
            }

            // The form shows this table and returns the chosen row, column and value indexes
            // together with a sheet name.
            frm.DataTable = dataTable;
            if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // Any exception from the pivot or from the host's callback is shown instead of
                    // being passed on.
                    object[,] results_table = dataTable.Pivot(frm.RowIndex, frm.ColIndex, frm.ResultIndex);
                    ucRoutingPresentation.CreateSheet(results_table, frm.SheetName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("An error occurred: " + ex.Message);
                }
            }
        }

        #endregion

        #region IRoutingControl methods...

        /// <summary>
        /// The host polls these three getters. None of them touches a control, so they can be read
        /// at any time.
        /// </summary>
        public bool GetCancelVisibility()
        {
            return m_bCancelVisible;
        }

        public string GetStatusText()
        {
            return m_StatusText;
        }

        public int GetProgress()
        {
            return m_Progress;
        }
        #endregion


        /// <summary>
        /// Only stores the flag. The host reads it through GetCancelVisibility, so it is safe to
        /// call from the calculation task.
        /// </summary>
        protected void OnCancelVisible(bool visible)
        {
            m_bCancelVisible = visible;
        }
		
        /// <summary>
        /// Cancellation is requested from the router. The running task then ends on whatever
        /// CalcMatrix returns.
        /// </summary>
        public void Cancel()
        {
            m_Router.CancelRouting();
        }

        #region Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Only a true flag releases the managed components, including the context menus. The
			// base call then disposes the child controls.
			if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
			base.Dispose( disposing );
		}

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucMatrixRouting));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabMatrix = new System.Windows.Forms.TabPage();
            this.cboVariable = new System.Windows.Forms.ComboBox();
            this.numNearestNodes = new System.Windows.Forms.NumericUpDown();
            this.label41 = new System.Windows.Forms.Label();
            this.btnSearchAndCalculate = new System.Windows.Forms.Button();
            this.ckbEvaluateAllNodes = new System.Windows.Forms.CheckBox();
            this.btnSearchAndAdd = new System.Windows.Forms.Button();
            this.cwcIDColumn = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cwcLonColumn = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cwcLatColumn = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.gridLatLong = new DevExpress.XtraGrid.GridControl();
            this.cmsLatLong = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmLatLongLoadCsv = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmLatLongPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.periodToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this.tsmLatLongCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmLatLongCopyWithHeaders = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmLatLongCopyRowsOnly = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmLatLongSaveCsv = new System.Windows.Forms.ToolStripMenuItem();
            this.gridLatLongView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tabResult = new System.Windows.Forms.TabPage();
            this.cboOutputID = new System.Windows.Forms.ComboBox();
            this.lblOutputID = new System.Windows.Forms.Label();
            this.gridResult = new DevExpress.XtraGrid.GridControl();
            this.cmsResult = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmResultLoadCsv = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmResultCopyWithHeaders = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmResultCopyRowsOnly = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmResultPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmResultPivotData = new System.Windows.Forms.ToolStripMenuItem();
            this.gridResultView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSourceNodeID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTargetNodeID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colVariableA = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colVariableB = new DevExpress.XtraGrid.Columns.GridColumn();
            this.splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(RoutingDBControls.BusyForm), true, true, typeof(System.Windows.Forms.UserControl));
            this.tabControl.SuspendLayout();
            this.tabMatrix.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numNearestNodes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridLatLong)).BeginInit();
            this.cmsLatLong.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridLatLongView)).BeginInit();
            this.tabResult.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridResult)).BeginInit();
            this.cmsResult.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridResultView)).BeginInit();
            this.SuspendLayout();
            this.tabControl.Controls.Add(this.tabMatrix);
            this.tabControl.Controls.Add(this.tabResult);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(318, 472);
            this.tabControl.TabIndex = 0;
            this.tabMatrix.Controls.Add(this.cboVariable);
            this.tabMatrix.Controls.Add(this.numNearestNodes);
            this.tabMatrix.Controls.Add(this.label41);
            this.tabMatrix.Controls.Add(this.btnSearchAndCalculate);
            this.tabMatrix.Controls.Add(this.ckbEvaluateAllNodes);
            this.tabMatrix.Controls.Add(this.btnSearchAndAdd);
            this.tabMatrix.Controls.Add(this.cwcIDColumn);
            this.tabMatrix.Controls.Add(this.label9);
            this.tabMatrix.Controls.Add(this.cwcLonColumn);
            this.tabMatrix.Controls.Add(this.label8);
            this.tabMatrix.Controls.Add(this.cwcLatColumn);
            this.tabMatrix.Controls.Add(this.label7);
            this.tabMatrix.Controls.Add(this.gridLatLong);
            this.tabMatrix.Location = new System.Drawing.Point(4, 22);
            this.tabMatrix.Name = "tabMatrix";
            this.tabMatrix.Padding = new System.Windows.Forms.Padding(3);
            this.tabMatrix.Size = new System.Drawing.Size(310, 446);
            this.tabMatrix.TabIndex = 3;
            this.tabMatrix.Text = "Matrix";
            this.tabMatrix.UseVisualStyleBackColor = true;
            this.cboVariable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboVariable.FormattingEnabled = true;
            this.cboVariable.Items.AddRange(new object[] {
            "Distance",
            "Time"});
            this.cboVariable.Location = new System.Drawing.Point(159, 38);
            this.cboVariable.Name = "cboVariable";
            this.cboVariable.Size = new System.Drawing.Size(137, 21);
            this.cboVariable.TabIndex = 41;
            this.numNearestNodes.Location = new System.Drawing.Point(96, 66);
            this.numNearestNodes.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.numNearestNodes.Name = "numNearestNodes";
            this.numNearestNodes.Size = new System.Drawing.Size(41, 20);
            this.numNearestNodes.TabIndex = 36;
            this.numNearestNodes.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.label41.AutoSize = true;
            this.label41.Location = new System.Drawing.Point(8, 68);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(82, 13);
            this.label41.TabIndex = 35;
            this.label41.Text = "Nearest nodes:";
            this.btnSearchAndCalculate.Location = new System.Drawing.Point(173, 91);
            this.btnSearchAndCalculate.Name = "btnSearchAndCalculate";
            this.btnSearchAndCalculate.Size = new System.Drawing.Size(123, 21);
            this.btnSearchAndCalculate.TabIndex = 34;
            this.btnSearchAndCalculate.Text = "Calculate Matrix";
            this.btnSearchAndCalculate.UseVisualStyleBackColor = true;
            this.btnSearchAndCalculate.Click += new System.EventHandler(this.DoSearchAndCalculate);
            this.ckbEvaluateAllNodes.AutoSize = true;
            this.ckbEvaluateAllNodes.Checked = true;
            this.ckbEvaluateAllNodes.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbEvaluateAllNodes.Location = new System.Drawing.Point(143, 67);
            this.ckbEvaluateAllNodes.Name = "ckbEvaluateAllNodes";
            this.ckbEvaluateAllNodes.Size = new System.Drawing.Size(153, 17);
            this.ckbEvaluateAllNodes.TabIndex = 32;
            this.ckbEvaluateAllNodes.Text = "Evaluate coincident nodes";
            this.ckbEvaluateAllNodes.UseVisualStyleBackColor = true;
            this.btnSearchAndAdd.Location = new System.Drawing.Point(11, 91);
            this.btnSearchAndAdd.Name = "btnSearchAndAdd";
            this.btnSearchAndAdd.Size = new System.Drawing.Size(123, 21);
            this.btnSearchAndAdd.TabIndex = 31;
            this.btnSearchAndAdd.Text = "Add Column";
            this.btnSearchAndAdd.UseVisualStyleBackColor = true;
            this.btnSearchAndAdd.Click += new System.EventHandler(this.DoSearchAndAdd);
            this.cwcIDColumn.DisplayMember = "ColumnName";
            this.cwcIDColumn.FormattingEnabled = true;
            this.cwcIDColumn.Location = new System.Drawing.Point(69, 38);
            this.cwcIDColumn.Name = "cwcIDColumn";
            this.cwcIDColumn.Size = new System.Drawing.Size(80, 21);
            this.cwcIDColumn.TabIndex = 30;
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(8, 41);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(50, 13);
            this.label9.TabIndex = 29;
            this.label9.Text = "ID Column:";
            this.cwcLonColumn.DisplayMember = "ColumnName";
            this.cwcLonColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cwcLonColumn.FormattingEnabled = true;
            this.cwcLonColumn.Location = new System.Drawing.Point(217, 11);
            this.cwcLonColumn.Name = "cwcLonColumn";
            this.cwcLonColumn.Size = new System.Drawing.Size(79, 21);
            this.cwcLonColumn.TabIndex = 28;
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(156, 14);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(55, 13);
            this.label8.TabIndex = 27;
            this.label8.Text = "Longitude:";
            this.cwcLatColumn.DisplayMember = "ColumnName";
            this.cwcLatColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cwcLatColumn.FormattingEnabled = true;
            this.cwcLatColumn.Location = new System.Drawing.Point(69, 11);
            this.cwcLatColumn.Name = "cwcLatColumn";
            this.cwcLatColumn.Size = new System.Drawing.Size(80, 21);
            this.cwcLatColumn.TabIndex = 26;
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 14);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(55, 13);
            this.label7.TabIndex = 25;
            this.label7.Text = "Latitude:";
            this.gridLatLong.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridLatLong.ContextMenuStrip = this.cmsLatLong;
            this.gridLatLong.Location = new System.Drawing.Point(11, 118);
            this.gridLatLong.MainView = this.gridLatLongView;
            this.gridLatLong.Name = "gridLatLong";
            this.gridLatLong.Size = new System.Drawing.Size(285, 320);
            this.gridLatLong.TabIndex = 24;
            this.gridLatLong.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridLatLongView});
            this.cmsLatLong.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.cmsLatLong.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmLatLongLoadCsv,
            this.tsmLatLongPaste,
            this.periodToolStripMenuItem,
            this.tsmLatLongCopy,
            this.tsmLatLongSaveCsv});
            this.cmsLatLong.Name = "cmsLatLong";
            this.cmsLatLong.Size = new System.Drawing.Size(203, 162);
            this.tsmLatLongLoadCsv.Image = ((System.Drawing.Image)(resources.GetObject("tsmLatLongLoadCsv.Image")));
            this.tsmLatLongLoadCsv.Name = "tsmLatLongLoadCsv";
            this.tsmLatLongLoadCsv.Size = new System.Drawing.Size(202, 38);
            this.tsmLatLongLoadCsv.Text = "Load CSV...";
            this.tsmLatLongLoadCsv.Click += new System.EventHandler(this.ucLatLongToMatrix_Load);
            this.tsmLatLongPaste.Image = ((System.Drawing.Image)(resources.GetObject("tsmLatLongPaste.Image")));
            this.tsmLatLongPaste.Name = "tsmLatLongPaste";
            this.tsmLatLongPaste.Size = new System.Drawing.Size(202, 38);
            this.tsmLatLongPaste.Text = "Paste";
            this.tsmLatLongPaste.Click += new System.EventHandler(this.resultsPasteToolStripMenuItem_Click);
            this.periodToolStripMenuItem.Name = "periodToolStripMenuItem";
            this.periodToolStripMenuItem.Size = new System.Drawing.Size(199, 6);
            this.tsmLatLongCopy.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmLatLongCopyWithHeaders,
            this.tsmLatLongCopyRowsOnly});
            this.tsmLatLongCopy.Image = ((System.Drawing.Image)(resources.GetObject("tsmLatLongCopy.Image")));
            this.tsmLatLongCopy.Name = "tsmLatLongCopy";
            this.tsmLatLongCopy.Size = new System.Drawing.Size(202, 38);
            this.tsmLatLongCopy.Text = "Copy";
            this.tsmLatLongCopyWithHeaders.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsmLatLongCopyWithHeaders.Name = "tsmLatLongCopyWithHeaders";
            this.tsmLatLongCopyWithHeaders.Size = new System.Drawing.Size(163, 22);
            this.tsmLatLongCopyWithHeaders.Text = "With headers...";
            this.tsmLatLongCopyWithHeaders.Click += new System.EventHandler(this.tsmLatLongCopyWithHeaders_Click);
            this.tsmLatLongCopyRowsOnly.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsmLatLongCopyRowsOnly.Name = "tsmLatLongCopyRowsOnly";
            this.tsmLatLongCopyRowsOnly.Size = new System.Drawing.Size(163, 22);
            this.tsmLatLongCopyRowsOnly.Text = "Rows only...";
            this.tsmLatLongCopyRowsOnly.Click += new System.EventHandler(this.tsmLatLongCopyRowsOnly_Click);
            this.tsmLatLongSaveCsv.Image = ((System.Drawing.Image)(resources.GetObject("tsmLatLongSaveCsv.Image")));
            this.tsmLatLongSaveCsv.Name = "tsmLatLongSaveCsv";
            this.tsmLatLongSaveCsv.Size = new System.Drawing.Size(202, 38);
            this.tsmLatLongSaveCsv.Text = "Save CSV...";
            this.tsmLatLongSaveCsv.Click += new System.EventHandler(this.tsmLatLongSaveCsv_Click);
            this.gridLatLongView.DetailHeight = 182;
            this.gridLatLongView.FixedLineWidth = 1;
            this.gridLatLongView.GridControl = this.gridLatLong;
            this.gridLatLongView.Name = "gridLatLongView";
            this.gridLatLongView.OptionsBehavior.Editable = false;
            this.gridLatLongView.OptionsCustomization.AllowGroup = false;
            this.gridLatLongView.OptionsCustomization.AllowSort = false;
            this.gridLatLongView.OptionsSelection.MultiSelect = true;
            this.gridLatLongView.OptionsView.ColumnAutoWidth = false;
            this.gridLatLongView.OptionsView.ShowAutoFilterRow = true;
            this.gridLatLongView.OptionsView.ShowFooter = true;
            this.gridLatLongView.PreviewIndent = 0;
            this.gridLatLongView.DataSourceChanged += new System.EventHandler(this.ucLatLongToMatrix_DataSourceChanged);
            this.tabResult.Controls.Add(this.cboOutputID);
            this.tabResult.Controls.Add(this.lblOutputID);
            this.tabResult.Controls.Add(this.gridResult);
            this.tabResult.Location = new System.Drawing.Point(4, 22);
            this.tabResult.Name = "tabResult";
            this.tabResult.Padding = new System.Windows.Forms.Padding(3);
            this.tabResult.Size = new System.Drawing.Size(310, 446);
            this.tabResult.TabIndex = 4;
            this.tabResult.Text = "Result";
            this.tabResult.UseVisualStyleBackColor = true;
            this.cboOutputID.DisplayMember = "ColumnName";
            this.cboOutputID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOutputID.FormattingEnabled = true;
            this.cboOutputID.Location = new System.Drawing.Point(75, 6);
            this.cboOutputID.Name = "cboOutputID";
            this.cboOutputID.Size = new System.Drawing.Size(105, 21);
            this.cboOutputID.TabIndex = 45;
            this.cboOutputID.SelectedIndexChanged += new System.EventHandler(this.cboOutputID_SelectedIndexChanged);
            this.lblOutputID.AutoSize = true;
            this.lblOutputID.Location = new System.Drawing.Point(5, 9);
            this.lblOutputID.Name = "lblOutputID";
            this.lblOutputID.Size = new System.Drawing.Size(64, 13);
            this.lblOutputID.TabIndex = 44;
            this.lblOutputID.Text = "Output ID as:";
            this.gridResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridResult.ContextMenuStrip = this.cmsResult;
            this.gridResult.Location = new System.Drawing.Point(3, 33);
            this.gridResult.MainView = this.gridResultView;
            this.gridResult.Name = "gridResult";
            this.gridResult.Size = new System.Drawing.Size(304, 410);
            this.gridResult.TabIndex = 25;
            this.gridResult.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridResultView});
            this.cmsResult.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.cmsResult.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmResultLoadCsv,
            this.tsmResultPaste,
            this.toolStripMenuItem1,
            this.tsmResultPivotData});
            this.cmsResult.Name = "cmsResult";
            this.cmsResult.Size = new System.Drawing.Size(197, 146);
            this.tsmResultLoadCsv.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmResultCopyWithHeaders,
            this.tsmResultCopyRowsOnly});
            this.tsmResultLoadCsv.Image = ((System.Drawing.Image)(resources.GetObject("tsmResultLoadCsv.Image")));
            this.tsmResultLoadCsv.Name = "tsmResultLoadCsv";
            this.tsmResultLoadCsv.Size = new System.Drawing.Size(196, 38);
            this.tsmResultLoadCsv.Text = "Copy";
            this.tsmResultCopyWithHeaders.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsmResultCopyWithHeaders.Name = "tsmResultCopyWithHeaders";
            this.tsmResultCopyWithHeaders.Size = new System.Drawing.Size(180, 22);
            this.tsmResultCopyWithHeaders.Text = "With headers...";
            this.tsmResultCopyWithHeaders.Click += new System.EventHandler(this.tsmResultCopyWithHeaders_Click);
            this.tsmResultCopyRowsOnly.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsmResultCopyRowsOnly.Name = "tsmResultCopyRowsOnly";
            this.tsmResultCopyRowsOnly.Size = new System.Drawing.Size(180, 22);
            this.tsmResultCopyRowsOnly.Text = "Rows only...";
            this.tsmResultCopyRowsOnly.Click += new System.EventHandler(this.tsmResultCopyRowsOnly_Click);
            this.tsmResultPaste.Image = ((System.Drawing.Image)(resources.GetObject("tsmResultPaste.Image")));
            this.tsmResultPaste.Name = "tsmResultPaste";
            this.tsmResultPaste.Size = new System.Drawing.Size(196, 38);
            this.tsmResultPaste.Text = "Save CSV...";
            this.tsmResultPaste.Click += new System.EventHandler(this.btnSaveCSV_Click);
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(193, 6);
            this.tsmResultPivotData.Image = ((System.Drawing.Image)(resources.GetObject("tsmResultPivotData.Image")));
            this.tsmResultPivotData.Name = "tsmResultPivotData";
            this.tsmResultPivotData.Size = new System.Drawing.Size(196, 38);
            this.tsmResultPivotData.Text = "Pivot data";
            this.tsmResultPivotData.Click += new System.EventHandler(this.pivotDataToolStripMenuItem_Click);
            this.gridResultView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSourceNodeID,
            this.colTargetNodeID,
            this.colVariableA,
            this.colVariableB});
            this.gridResultView.DetailHeight = 182;
            this.gridResultView.FixedLineWidth = 1;
            this.gridResultView.GridControl = this.gridResult;
            this.gridResultView.Name = "gridResultView";
            this.gridResultView.OptionsBehavior.Editable = false;
            this.gridResultView.OptionsSelection.MultiSelect = true;
            this.gridResultView.OptionsView.ShowAutoFilterRow = true;
            this.gridResultView.OptionsView.ShowFooter = true;
            this.gridResultView.PreviewIndent = 0;
            this.gridResultView.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.OnCustomUnboundColumnData);
            this.colSourceNodeID.Caption = "Origin";
            this.colSourceNodeID.FieldName = "StartNodeID";
            this.colSourceNodeID.MinWidth = 10;
            this.colSourceNodeID.Name = "colSourceNodeID";
            this.colSourceNodeID.UnboundType = DevExpress.Data.UnboundColumnType.Object;
            this.colSourceNodeID.Visible = true;
            this.colSourceNodeID.VisibleIndex = 0;
            this.colSourceNodeID.Width = 37;
            this.colTargetNodeID.Caption = "Destination";
            this.colTargetNodeID.FieldName = "EndNodeID";
            this.colTargetNodeID.MinWidth = 10;
            this.colTargetNodeID.Name = "colTargetNodeID";
            this.colTargetNodeID.UnboundType = DevExpress.Data.UnboundColumnType.Object;
            this.colTargetNodeID.Visible = true;
            this.colTargetNodeID.VisibleIndex = 1;
            this.colTargetNodeID.Width = 37;
            this.colVariableA.Caption = "Distance";
            this.colVariableA.FieldName = "Weight";
            this.colVariableA.MinWidth = 10;
            this.colVariableA.Name = "colVariableA";
            this.colVariableA.Visible = true;
            this.colVariableA.VisibleIndex = 2;
            this.colVariableA.Width = 37;
            this.colVariableB.Caption = "Time";
            this.colVariableB.FieldName = "AdditionalWeight";
            this.colVariableB.MinWidth = 10;
            this.colVariableB.Name = "colVariableB";
            this.colVariableB.Visible = true;
            this.colVariableB.VisibleIndex = 3;
            this.colVariableB.Width = 37;
            this.splashScreenManager1.ClosingDelay = 500;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "ucMatrixRouting";
            this.Size = new System.Drawing.Size(318, 472);
            this.tabControl.ResumeLayout(false);
            this.tabMatrix.ResumeLayout(false);
            this.tabMatrix.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numNearestNodes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridLatLong)).EndInit();
            this.cmsLatLong.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridLatLongView)).EndInit();
            this.tabResult.ResumeLayout(false);
            this.tabResult.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridResult)).EndInit();
            this.cmsResult.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridResultView)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
