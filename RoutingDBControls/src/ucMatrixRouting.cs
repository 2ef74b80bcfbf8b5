/*
 * Loads a table of points from a CSV file or from clipboard text into the input grid, and guesses
 * which columns hold longitude, latitude, node ID and display name. Assign IDs asks the Router for
 * a node ID for each point, writes it into the table and fills nodeIdLookup. The results grid, the
 * CSV export and the pivot export all use nodeIdLookup to turn node IDs back into the chosen name
 * column. Create Routes runs Router.FindRoutesMatrix on a background task and binds the
 * RouteResult list to the results grid. Points must be loaded and IDs assigned first, because
 * routing reads the ID column.
 */
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using BrireLix.Spatial;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using RoutingDBControls.ExcelOutput;
using frmPivotData = RoutingDBControls.ExcelOutput.frmPivotData;
namespace RoutingDBControls {

	public class ucMatrixRouting : UserControl, IRoutingControl {
		public ucMatrixRouting() {
			InitializeComponent();
			// Selects the first cost entry so the combo is never empty. DisplayRouterSettings
			// later overwrites both item texts once a Router is set.
			cmbResultType.SelectedIndex = 0;
		}

		//---------------------------------------------------------------------------------

		#region Routing Control variables

		private string statusText = string.Empty;
		/// <summary>
		/// Holds a value from 0 to 100 for the current stage. It is written only by UpdateProgress
		/// and read through GetProgress.
		/// </summary>
		private int progress = 0;
		private Router router;
		private SpatialVUScene scene;
		/// <summary>
		/// Stays null until a CSV or clipboard load succeeds. LoadDataFromClipboard uses the null
		/// check to decide whether to ask before replacing the data.
		/// </summary>
		private DataTable inputData = null;
		/// <summary>
		/// Maps each node ID to the last input row that was snapped to it. If two points resolve to
		/// the same node, the later row wins, and name lookups for that node show the later row's
		/// name.
		/// </summary>
		private Dictionary<string, DataRow> nodeIdLookup = new Dictionary<string, DataRow>();
		/// <summary>
		/// Exposed through GetCancelVisibility. OnCancelVisible sets it to true when a routing run
		/// starts and to false when it ends.
		/// </summary>
		private bool cancelVisible = false;

		public string Heading {
			get { return "Matrix Route Options"; }
		}

		/// <summary>
		/// Reference to the main Router object.
		/// </summary>
		public Router Router {
			get { return router; }
			set {
				router = value;
				// Refreshes the cost captions as soon as a Router is assigned, so the combo and
				// the result headers match its variable names.
				DisplayRouterSettings();
			}
		}

		/// <summary>
		/// Replaces both cost entries and the third and fourth result column captions with the
		/// router's labels. Item indices 0 and 1 must stay in the same order as the designer items.
		/// Returns at once when no Router is set.
		/// </summary>
		public void DisplayRouterSettings() {
			if (Router == null)
				return;
			string firstVariable, secondVariable;
			GetCostVariables(out firstVariable, out secondVariable);

			cmbResultType.Items[0] = firstVariable;
			gridColumn3.Caption = firstVariable;
			cmbResultType.Items[1] = secondVariable;
			gridColumn4.Caption = secondVariable;
		}

		/// <summary>
		/// Builds each label from the name, plus the units in brackets when the units are not
		/// blank. For example, a name of "Time" with units "Minutes" gives "Time (Minutes)", and
		/// blank units give just "Time".
		/// </summary>
		private void GetCostVariables(out string firstVariable, out string secondVariable) {
			firstVariable = Router.FirstVariableName;
			if (!string.IsNullOrWhiteSpace(Router.FirstVariableUnits))
				firstVariable += " (" + Router.FirstVariableUnits + ")";
			secondVariable = Router.SecondVariableName;
			if (!string.IsNullOrWhiteSpace(Router.SecondVariableUnits))
				secondVariable += " (" + Router.SecondVariableUnits + ")";
		}


		/// <summary>
		/// Reference to the SpatialVUScene to coordinate drawing in the 3D Window.
		/// </summary>
		public SpatialVUScene Scene {
			get { return scene; }
			set { scene = value; }
		}

		/// <summary>
		/// Set the progress variables.
		/// </summary>
		/// <param name="statusText">Any status text for the routing process (e.g. Route started/ended).</param>
		/// <param name="progress">A number from 0 to 100 indicating the progress of the current stage in the routing process.</param>
		private void UpdateProgress(string statusText, int progress) {
			this.statusText = statusText;
			this.progress = progress;
		}


		/// <summary>
		/// Builds a new list on each call, so every combo gets its own data source. WinForms combos
		/// bound to the same list share one current position through the BindingContext, and their
		/// selections would move together.
		/// </summary>
		private List<DataColumn> GetColumnList() {
			List<DataColumn> list = new List<DataColumn>();
			foreach (DataColumn column in inputData.Columns)
				list.Add(column);
			return list;
		}

		/// <summary>
		/// Returns false only when an exception is caught and shown. Cancelling the dialog also
		/// returns true.
		/// </summary>
		public bool LoadCsv() {
			try {
				//Get the event data file
				OpenFileDialog fileDialog = new OpenFileDialog();
				fileDialog.Title = "Open Points File";
				fileDialog.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
				if (fileDialog.ShowDialog(this) == DialogResult.OK) {
					using (CsvFile fileParser = new CsvFile())
					{
						fileParser.Open(fileDialog.FileName);
						LoadDataTable(fileParser);
					}
					return true;
				}
			} catch (Exception ex) {
				MessageBox.Show("An Error Has Occurred.\r\n\r\n" + ex.Message);
				return false;
			}
			return true;
		}

		private void LoadDataTable(CsvFile fileParser) {
			// Clone copies only the parser's schema. Rows are then added one by one as Read
			// advances the parser, until Read returns null.
			inputData = fileParser.DataTable.Clone();

			// Parse the input data and add it to input table.
			while (fileParser.Read() != null)
				inputData.Rows.Add(fileParser.CurrentRow.ItemArray);

			// Bind the list to combo box.
			gridControlMatrix.DataSource = null;
			// Clearing the columns between the null and the new binding makes the grid generate
			// columns from the new table. Otherwise it would keep columns from the old one.
			gridViewMatrix.Columns.Clear();
			gridControlMatrix.DataSource = inputData;
			cmbLongitude.DataSource = GetColumnList();
			cmbLatitude.DataSource = GetColumnList();
			cmbNodeID.DataSource = GetColumnList();
			cmbOutputNames.DataSource = GetColumnList();

			// Each lookup tries a primary prefix and then a projected-coordinate prefix. For
			// example, columns "Name, Easting, Northing" leave "Long" unmatched, so the longitude
			// combo falls back to Easting.
			FindHeaderInList(cmbLongitude, "Long");
			if (cmbLongitude.SelectedIndex == -1)
				FindHeaderInList(cmbLongitude, "Easting");

			FindHeaderInList(cmbLatitude, "Lat");
			if (cmbLatitude.SelectedIndex == -1)
				FindHeaderInList(cmbLatitude, "Northing");

			FindHeaderInList(cmbNodeID, "ID");
			if (cmbNodeID.SelectedIndex == -1)
				cmbNodeID.Text = "<NEW ID Column>";

			FindHeaderInList(cmbOutputNames, "Name");

			tabControl.SelectedTab = tabPageOutput;
		}

		/// <summary>
		/// Selects the first column whose name starts with the prefix, ignoring case under the
		/// current culture. So "Lat" matches "Latitude", and "ID" also matches a column such as
		/// "IDX". With no match, the selection is cleared to -1, and callers test for that to try a
		/// fallback.
		/// </summary>
		private static void FindHeaderInList(ComboBox combobox, string lookingFor) {
			foreach (DataColumn column in combobox.Items)
				if (column != null && column.ColumnName.StartsWith(lookingFor, StringComparison.CurrentCultureIgnoreCase)) {
					combobox.SelectedItem = column;
					return;
				}
			combobox.SelectedIndex = -1;
		}


		private void btnAssignIDs_Click(object sender, EventArgs e) {
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try {
				if (Router.NodeCount == 0) {
					MessageBox.Show("Routing network has not been built.");
					return;
				}

				// These combo indices are used directly as column indices. This works because
				// every combo is bound to the columns in table order.
				int lon = cmbLongitude.SelectedIndex;
				int lat = cmbLatitude.SelectedIndex;
				if ((lon == -1) || (lat == -1)) {
					MessageBox.Show("Latitude and Longitude columns must be selected.");
					return;
				}

				int idCol = cmbNodeID.SelectedIndex;
				// An index of -1 with non-blank text means a new column is wanted. An index of -1
				// with blank text means nothing was chosen.
				if (idCol == -1 && cmbNodeID.Text.Trim() == string.Empty) {
					MessageBox.Show("Node ID needs to be specified.");
					return;
				}
				if (idCol == -1) {
					if (inputData.Columns.Contains(cmbNodeID.Text)) {
						MessageBox.Show("Specified Node ID is already present in data, select a different column.");
						return;
					}
					inputData.Columns.Add(cmbNodeID.Text, typeof(string));
					// A new column is always appended, so its index is the last one. The combo is
					// rebound and pointed at it, so the next call finds idCol already set.
					idCol = inputData.Columns.Count - 1;

					// Rebind the table to get the new id column.
					gridControlMatrix.DataSource = null;
					gridViewMatrix.Columns.Clear();
					gridControlMatrix.DataSource = inputData;
					cmbNodeID.DataSource = GetColumnList();
					cmbNodeID.SelectedIndex = idCol;
				}

				nodeIdLookup.Clear();
				foreach (DataRow row in inputData.Rows) {
					// Convert.ToSingle parses string cells using the current culture. A cell that
					// cannot be converted throws, and the catch below reports it.
					float x = Convert.ToSingle(row[lon]);
					float y = Convert.ToSingle(row[lat]);
					string id = Router.LookupID(x, y);
					row[idCol] = id;
					nodeIdLookup[id] = row;
				}
				gridControlMatrix.RefreshDataSource();
			} catch (Exception ex) {
				MessageBox.Show("An Error Has Occurred.\r\n\r\n" + ex.Message);
			} finally {
				Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// This function matches the node id in the input data to the net results
		/// so we can break down the result into table with original points.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void gridViewResults_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e) {
			// Only supplies values for the two unbound string columns. Both show the raw node ID
			// when no name column is chosen, and the value of the named column otherwise. If a
			// node ID is missing from nodeIdLookup, the value is left unset and the cell shows
			// blank.
			if (!e.IsGetData)
				return;
			RouteResult result = e.Row as RouteResult;

			if (e.Column == gridColumn1) {
				if (cmbOutputNames.SelectedIndex == -1)
					e.Value = result.StartNodeID;
				else {
					if (nodeIdLookup.TryGetValue(result.StartNodeID, out DataRow row))
						e.Value = row[cmbOutputNames.SelectedIndex];
				}
			} else if (e.Column == gridColumn2) {
				if (cmbOutputNames.SelectedIndex == -1)
					e.Value = result.EndNodeID;
				else {
					if (nodeIdLookup.TryGetValue(result.EndNodeID, out DataRow row))
						e.Value = row[cmbOutputNames.SelectedIndex];
				}
			}
		}

		public void SaveCSV() {
			// What gets saved depends on the active tab. The Input tab writes every column of the
			// bound DataTable, using column indices 0 to n-1. The Output tab writes the
			// RouteResult list.
			if (tabControl.SelectedTab == tabPageOutput) {
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.Title = "Save Input";
				saveFileDialog.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
				if (saveFileDialog.ShowDialog(this) == DialogResult.OK) {
					DataTable data = gridControlMatrix.DataSource as DataTable;
					if (data == null) {
						MessageBox.Show("No data has been loaded.");
						return;
					}
					UpdateProgress("Saving " + saveFileDialog.FileName, 1);
					List<int> columns = new List<int>();
					for (int c = 0; c < data.Columns.Count; c++)
						columns.Add(c);
					data.WriteCSV(columns.ToArray(), File.CreateText(saveFileDialog.FileName));
					UpdateProgress("Saved", 0);
				}
			} else if (tabControl.SelectedTab == tabPageResults) {
				// Refuses to export results until a name column is chosen on the Output tab. It
				// then moves focus to that combo.
				int networkIdCol = cmbOutputNames.SelectedIndex;
				if (networkIdCol == -1) {
					MessageBox.Show("Please Select Network ID Columns from the Output tab");
					cmbOutputNames.Focus();
					return;
				}

				// Get the output file.
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.Title = "Save Output Route Data";
				saveFileDialog.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
				if (saveFileDialog.ShowDialog(this) == DialogResult.OK) {
					GetCostVariables(out string firstVariable, out string secondVariable);
					UpdateProgress("Saving " + saveFileDialog.FileName, 1);
					try
					{
						splashScreenManager1.ShowWaitForm();
						splashScreenManager1.SetWaitFormDescription("Saving CSV...");
						var outputData = gridControlResults.DataSource as List<RouteResult>;
						// Passes four selectors. The first two return each result's end and start
						// node IDs. The last two return the captured cost captions built by
						// GetCostVariables.
						Functions.SaveCsv(outputData, saveFileDialog.FileName,
															 result => result.EndNodeID,
															 result => result.StartNodeID,
															 result => firstVariable,
															 result => secondVariable);
						UpdateProgress("Saved", 0);
					}
					catch (Exception ex)
					{
						MessageBox.Show("An Error Has Occurred.\r\n\r\n" + ex.Message);
					}
					finally
					{
						splashScreenManager1.CloseWaitForm();
					}
				}
			}
		}
		#endregion

		//---------------------------------------------------------------------------------

		private void btnSave_Click(object sender, EventArgs e) {
			SaveCSV();
		}


		private void btnClipboard_Click(object sender, EventArgs e) {
			SaveCSV();
		}


		/// <summary>
		/// Records the flag only. Callers read it back through GetCancelVisibility.
		/// </summary>
		protected void OnCancelVisible(bool visible) {
			cancelVisible = visible;
		}

		public void Cancel() {
			Router.CancelRouting();
		}


		private void btnRoute_Click(object sender, EventArgs e) {
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			// Removing the handler before adding it keeps at most one subscription, no matter how
			// often the button is clicked.
			Router.OnProgress -= new Router.ProgressDelegate(UpdateProgress);
			Router.OnProgress += new Router.ProgressDelegate(UpdateProgress);
			bool taskStarted = false;
			try {
				if (Router.NodeCount == 0) {
					MessageBox.Show("Routing network has not been built.");
					return;
				}

				int idCol = cmbNodeID.SelectedIndex;
				if (idCol == -1) {
					MessageBox.Show("Node ID needs to be specified.");
					return;
				}

				List<string> sources = new List<string>();

				// With two or more highlighted rows, only those points become sources. With zero
				// or one selected row, every input row is routed. For example, one clicked row in
				// a table of 50 still routes all 50.
				int[] selectedRows = gridViewMatrix.GetSelectedRows();
				if (selectedRows.Count() > 1) {
					foreach (int row in selectedRows) {
						DataRowView view = gridViewMatrix.GetRow(row) as DataRowView;
						if (view == null)
							continue;
						DataRow dataRow = view.Row;
						sources.Add(dataRow[idCol].ToString());
					}
				} else {
					for (int r = 0; r < inputData.Rows.Count; r++) {
						DataRow row = inputData.Rows[r];
						sources.Add(row[idCol].ToString());
					}
				};
				if (sources.Count == 0) {
					MessageBox.Show("No points selected. " +
												 "Please check IDColumn or Highlight the Records from Input Tab.");
					return;
				}

				// The flag is true only when the second cost entry is selected in cmbResultType.
				bool firstVariable = cmbResultType.SelectedIndex == 1;
				bool bothDirections = chkCalulateBothDirections.Checked;
				// The designer limits numSampleDistance to 0 through 32 with a default of 1. The
				// cast to int drops any fraction.
				int spacing = (int)numSampleDistance.Value;

				OnCancelVisible(true);
				UpdateProgress("Finding Paths", 0);


				// The task is started without waiting for it. The grid is updated later from
				// inside the task.
				new System.Threading.Tasks.TaskFactory().StartNew(() => {
					Stopwatch stopwatchRouting = Stopwatch.StartNew();
					try {
						// ToList runs the whole matrix search on the background thread before
						// anything touches the UI.
						List<RouteResult> results = Router.FindRoutesMatrix(sources, firstVariable, spacing, bothDirections).ToList();
						Debug.WriteLine(stopwatchRouting.Elapsed);
						UpdateProgress("Found Paths", 0);

						// Grid controls must be changed on the thread that created them, so the
						// binding is marshalled through Invoke.
						Invoke(new Action(() => gridControlResults.DataSource = results));
					} catch (Exception ex) {
						MessageBox.Show("An Error Has Occurred.\r\n\r\n" + ex.Message);
					} finally {
						stopwatchRouting.Stop();
						// Calls Router.CancelRouting after every run, whether it succeeded or
						// failed, and detaches the progress handler once the run is over.
						Cancel();
						Router.OnProgress -= new Router.ProgressDelegate(UpdateProgress);
						OnCancelVisible(false);
					}
				}
			);
				taskStarted = true;
			} catch (Exception ex) {
				MessageBox.Show("An Error Has Occurred.\r\n\r\n" + ex.Message); 
			} finally {
				// Removes the progress handler when no run was started; a started run removes it itself.
				if (!taskStarted)
					Router.OnProgress -= new Router.ProgressDelegate(UpdateProgress);
				Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// Copies the selected rows of the results grid, with column headers. The handler below
		/// does the same without headers. Both are wired to the Output tab's context menu.
		/// </summary>
		private void btnUnCountedRecordsClip_Click(object sender, EventArgs e) {
			try {
				splashScreenManager1.ShowWaitForm();
				splashScreenManager1.SetWaitFormDescription("Please Wait...");
				gridViewResults.OptionsBehavior.CopyToClipboardWithColumnHeaders = true;
				gridViewResults.CopyToClipboard();
			} catch (Exception ex) {
				MessageBox.Show("An Error Has Occurred.\r\n\r\n" + ex.Message);
			} finally {
				splashScreenManager1.CloseWaitForm();
			}
		}

		private void btnUnCountedRecordsClip1_Click(object sender, EventArgs e) {
			try {
				splashScreenManager1.ShowWaitForm();
				splashScreenManager1.SetWaitFormDescription("Please Wait...");
				gridViewResults.OptionsBehavior.CopyToClipboardWithColumnHeaders = false;
				gridViewResults.CopyToClipboard();
			} catch (Exception ex) {
				MessageBox.Show("An Error Has Occurred.\r\n\r\n" + ex.Message);
			} finally {
				splashScreenManager1.CloseWaitForm();
			}
		}


		/// <summary>
		/// Copies the selected rows of the input grid, with or without headers. Both handlers are
		/// wired to the Input tab's context menu.
		/// </summary>
		private void btnMatrixResultsClip_Click(object sender, EventArgs e) {
			gridViewMatrix.OptionsBehavior.CopyToClipboardWithColumnHeaders = true;
			gridViewMatrix.CopyToClipboard();
		}

		private void btnMatrixResultsClip1_Click(object sender, EventArgs e) {
			gridViewMatrix.OptionsBehavior.CopyToClipboardWithColumnHeaders = false;
			gridViewMatrix.CopyToClipboard();
		}


		/// <summary>
		/// Shows an error and stops on blank clipboard text. If data is already loaded, nothing
		/// changes unless the user confirms the replacement. The text is re-encoded as UTF-8 bytes
		/// so CsvFile can read it as a stream, just like a file.
		/// </summary>
		private void LoadDataFromClipboard() {
			var text = Clipboard.GetText();
			if (string.IsNullOrWhiteSpace(text))
			{
				ucRoutingPresentation.ShowError("Clipboard is Empty");
				return;
			}

			if (inputData != null)
				if (MessageBox.Show("Are you sure? All the Current data would be replaced.", "Confirmation",
					               MessageBoxButtons.YesNo) != DialogResult.Yes)
					return;
			try {
				var memoryStream = new MemoryStream(new System.Text.UTF8Encoding().GetBytes(text));
				using (CsvFile fileParser = new CsvFile())
				{
					fileParser.Open(memoryStream, 512000);
					LoadDataTable(fileParser);
				}
			} catch (Exception ex) {
				ucRoutingPresentation.ShowError("An error has occurred. " + ex.Message);
			}
		}

		private void btnMatrxInputFromClipboard_Click(object sender, EventArgs e) {
			LoadDataFromClipboard();
		}


		private void btnMatrxInputLoad_Click(object sender, EventArgs e) {
			LoadCsv();
		}


		/// <summary>
		/// Also fires when cmbOutputNames changes. Refreshing makes the unbound Start and End
		/// columns query the newly chosen name column.
		/// </summary>
		private void btnMatrxRefresh_Click(object sender, EventArgs e) {
			gridControlResults.RefreshDataSource();
		}

		private void btnExcelPivot_Click(object sender, EventArgs e) {
			// A null CreateSheet delegate means spreadsheet output is unavailable, so the pivot
			// dialog is never shown.
			if (ucRoutingPresentation.CreateSheet == null) {
				MessageBox.Show("ExcelServer has been disabled.");
				return;
			}

			// Builds a flat table with one row per RouteResult: end name, start name, Weight under
			// the first variable name and AdditionalWeight under the second. Names that are
			// missing from nodeIdLookup leave the cell as DBNull.
			DataTable table = new DataTable();
			table.Columns.Add("End Node", typeof(string));
			table.Columns.Add("Start Node", typeof(string));
			table.Columns.Add(Router.FirstVariableName);
			table.Columns.Add(Router.SecondVariableName);

			var results = gridControlResults.DataSource as IEnumerable<RouteResult>;
			if (results == null) {
				MessageBox.Show("No results have been calculated.");
				return;
			}
			try
			{
				splashScreenManager1.ShowWaitForm();
				splashScreenManager1.SetWaitFormDescription("Please Wait...");
				foreach (RouteResult result in results)
				{
					DataRow row = table.NewRow();
					if (cmbOutputNames.SelectedIndex == -1) {
						row["End Node"] = result.EndNodeID.ToString();
						row["Start Node"] = result.StartNodeID.ToString();
					} else {
						if (nodeIdLookup.TryGetValue(result.EndNodeID, out DataRow rowFinish))
							row["End Node"] = rowFinish[cmbOutputNames.SelectedIndex].ToString();

						if (nodeIdLookup.TryGetValue(result.StartNodeID, out DataRow rowStart))
							row["Start Node"] = rowStart[cmbOutputNames.SelectedIndex].ToString();
					}
					row[Router.FirstVariableName] = result.Weight;
					row[Router.SecondVariableName] = result.AdditionalWeight;
					table.Rows.Add(row);
				}
			}
			finally
			{
				splashScreenManager1.CloseWaitForm();
			}

			var frm = new frmPivotData();
			frm.DataTable = table;
			if (frm.ShowDialog(this) == DialogResult.OK) {
				try {
					// The dialog returns column indices into this table. Pivot turns the chosen
					// row, column and value fields into the grid of values handed to CreateSheet.
					var outputValues = table.Pivot(frm.RowIndex, frm.ColIndex, frm.ResultIndex);
					ucRoutingPresentation.CreateSheet.Invoke(outputValues, frm.SheetName);
				} catch (Exception ex) {
					MessageBox.Show("An Error Has Occurred.\r\n\r\n" + ex.Message);
				}
			}
		}

		/// <summary>
		/// These three getters return the fields set by UpdateProgress and OnCancelVisible. They do
		/// not change them.
		/// </summary>
		public bool GetCancelVisibility()
		{
			return cancelVisible;
		}

		public string GetStatusText()
		{
			return statusText;
		}

		public int GetProgress()
		{
			return progress;
		}


		/// <summary>
		/// Attached only to gridViewMatrix. After each rebind, every column's display format uses
		/// "." as the decimal separator, whatever the current culture.
		/// </summary>
		private void gridViewXX_DataSourceChanged(object sender, EventArgs e)
		{
			var numberFormat = new NumberFormatInfo() { NumberDecimalSeparator = "." }; ;
			foreach (var gridViewMatrixColumn in gridViewMatrix.Columns)
			{
				(gridViewMatrixColumn as GridColumn).DisplayFormat.Format = numberFormat;
			}
		}



		#region !!--------- Windows Form Designer generated code  -----------!!


		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Designer fields. The code reads cmbLongitude, cmbLatitude, cmbNodeID and cmbOutputNames
		/// by selected index as column positions, and gridColumn1 to gridColumn4 by identity in the
		/// unbound data handler.
		/// </summary>
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPageOutput;
		/// <summary>
		/// Its value becomes the spacing argument of FindRoutesMatrix.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numSampleDistance;
		private System.Windows.Forms.Label label34;
		private System.Windows.Forms.Button btnRoute;
		private System.Windows.Forms.CheckBox chkCalulateBothDirections;
		private System.Windows.Forms.Button btnAssignIDs;
		private System.Windows.Forms.ComboBox cmbNodeID;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.ComboBox cmbOutputNames;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.ComboBox cmbLongitude;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.ComboBox cmbLatitude;
		private DevExpress.XtraGrid.GridControl gridControlMatrix;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewMatrix;
		private System.Windows.Forms.TabPage tabPageResults;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripResults;
		private System.Windows.Forms.ToolStripMenuItem btnMatrixResultsClip;
		private System.Windows.Forms.ToolStripMenuItem btnMatrixResultsClip1;
		private System.Windows.Forms.ToolStripMenuItem btnMatrixResultsClip2;
		private System.Windows.Forms.ComboBox cmbResultType;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripMatrix;
		private System.Windows.Forms.ToolStripMenuItem btnMatrxInputLoadFromClipboard;
		private System.Windows.Forms.ToolStripMenuItem btnMatxInputReload;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem btnSaveInput;
		private System.Windows.Forms.ToolStripMenuItem btnUnCountedRecordsClip;
		private System.Windows.Forms.ToolStripMenuItem btnUnCountedRecordsClipHeader;
		private System.Windows.Forms.ToolStripMenuItem btnUnCountedRecordsClipNoHeader;
		private System.Windows.Forms.ToolStripMenuItem btnMatrxSaveOutput;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem btnMatrixExcel;
		private DevExpress.XtraGrid.GridControl gridControlResults;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewResults;
		/// <summary>
		/// gridColumn1 and gridColumn2 are unbound string columns filled by
		/// gridViewResults_CustomUnboundColumnData. gridColumn3 and gridColumn4 bind to the Time
		/// and Distance fields.
		/// </summary>
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
		private System.Windows.Forms.Label lblResultIDs;
		private DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1;
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container, which owns both context menus and other components
			// registered with it.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Wires the events that the code depends on. Both Save menu items call SaveCSV, which
		/// chooses its output by the active tab. The Input menu's copy items call the
		/// gridViewMatrix handlers, and the Output menu's copy items call the gridViewResults
		/// handlers. A change to cmbOutputNames refreshes the results grid, and DataSourceChanged
		/// on gridViewMatrix resets the decimal format.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucMatrixRouting));
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageOutput = new System.Windows.Forms.TabPage();
			this.cmbResultType = new System.Windows.Forms.ComboBox();
			this.numSampleDistance = new System.Windows.Forms.NumericUpDown();
			this.label34 = new System.Windows.Forms.Label();
			this.btnRoute = new System.Windows.Forms.Button();
			this.chkCalulateBothDirections = new System.Windows.Forms.CheckBox();
			this.btnAssignIDs = new System.Windows.Forms.Button();
			this.cmbNodeID = new System.Windows.Forms.ComboBox();
			this.label33 = new System.Windows.Forms.Label();
			this.cmbLatitude = new System.Windows.Forms.ComboBox();
			this.label32 = new System.Windows.Forms.Label();
			this.cmbLongitude = new System.Windows.Forms.ComboBox();
			this.label31 = new System.Windows.Forms.Label();
			this.gridControlMatrix = new DevExpress.XtraGrid.GridControl();
			this.contextMenuStripMatrix = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.btnMatrxInputLoadFromClipboard = new System.Windows.Forms.ToolStripMenuItem();
			this.btnMatxInputReload = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.btnUnCountedRecordsClip = new System.Windows.Forms.ToolStripMenuItem();
			this.btnUnCountedRecordsClipHeader = new System.Windows.Forms.ToolStripMenuItem();
			this.btnUnCountedRecordsClipNoHeader = new System.Windows.Forms.ToolStripMenuItem();
			this.btnSaveInput = new System.Windows.Forms.ToolStripMenuItem();
			this.gridViewMatrix = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.tabPageResults = new System.Windows.Forms.TabPage();
			this.cmbOutputNames = new System.Windows.Forms.ComboBox();
			this.lblResultIDs = new System.Windows.Forms.Label();
			this.gridControlResults = new DevExpress.XtraGrid.GridControl();
			this.contextMenuStripResults = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.btnMatrixResultsClip = new System.Windows.Forms.ToolStripMenuItem();
			this.btnMatrixResultsClip1 = new System.Windows.Forms.ToolStripMenuItem();
			this.btnMatrixResultsClip2 = new System.Windows.Forms.ToolStripMenuItem();
			this.btnMatrxSaveOutput = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.btnMatrixExcel = new System.Windows.Forms.ToolStripMenuItem();
			this.gridViewResults = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(RoutingDBControls.BusyForm), true, true, typeof(System.Windows.Forms.UserControl));
			this.tabControl.SuspendLayout();
			this.tabPageOutput.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numSampleDistance)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControlMatrix)).BeginInit();
			this.contextMenuStripMatrix.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridViewMatrix)).BeginInit();
			this.tabPageResults.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControlResults)).BeginInit();
			this.contextMenuStripResults.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridViewResults)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPageOutput);
			this.tabControl.Controls.Add(this.tabPageResults);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(318, 472);
			this.tabControl.TabIndex = 0;
			// 
			// tabPageOutput
			// 
			this.tabPageOutput.Controls.Add(this.cmbResultType);
			this.tabPageOutput.Controls.Add(this.numSampleDistance);
			this.tabPageOutput.Controls.Add(this.label34);
			this.tabPageOutput.Controls.Add(this.btnRoute);
			this.tabPageOutput.Controls.Add(this.chkCalulateBothDirections);
			this.tabPageOutput.Controls.Add(this.btnAssignIDs);
			this.tabPageOutput.Controls.Add(this.cmbNodeID);
			this.tabPageOutput.Controls.Add(this.label33);
			this.tabPageOutput.Controls.Add(this.cmbLatitude);
			this.tabPageOutput.Controls.Add(this.label32);
			this.tabPageOutput.Controls.Add(this.cmbLongitude);
			this.tabPageOutput.Controls.Add(this.label31);
			this.tabPageOutput.Controls.Add(this.gridControlMatrix);
			this.tabPageOutput.Location = new System.Drawing.Point(4, 22);
			this.tabPageOutput.Name = "tabPageOutput";
			this.tabPageOutput.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
			this.tabPageOutput.Size = new System.Drawing.Size(310, 446);
			this.tabPageOutput.TabIndex = 3;
			this.tabPageOutput.Text = "Input";
			this.tabPageOutput.UseVisualStyleBackColor = true;
			// 
			// cmbResultType
			// 
			this.cmbResultType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbResultType.FormattingEnabled = true;
			this.cmbResultType.Items.AddRange(new object[] {
            "Time (Minutes)",
            "Distance (Miles)"});
			this.cmbResultType.Location = new System.Drawing.Point(159, 38);
			this.cmbResultType.Name = "cmbResultType";
			this.cmbResultType.Size = new System.Drawing.Size(137, 21);
			this.cmbResultType.TabIndex = 41;
			// 
			// numSampleDistance
			// 
			this.numSampleDistance.Location = new System.Drawing.Point(96, 66);
			this.numSampleDistance.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
			this.numSampleDistance.Name = "numSampleDistance";
			this.numSampleDistance.Size = new System.Drawing.Size(41, 20);
			this.numSampleDistance.TabIndex = 36;
			this.numSampleDistance.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label34
			// 
			this.label34.AutoSize = true;
			this.label34.Location = new System.Drawing.Point(8, 68);
			this.label34.Name = "label34";
			this.label34.Size = new System.Drawing.Size(82, 13);
			this.label34.TabIndex = 35;
			this.label34.Text = "Sample Distance";
			// 
			// btnRoute
			// 
			this.btnRoute.Location = new System.Drawing.Point(173, 91);
			this.btnRoute.Name = "btnRoute";
			this.btnRoute.Size = new System.Drawing.Size(123, 21);
			this.btnRoute.TabIndex = 34;
			this.btnRoute.Text = "Create Routes";
			this.btnRoute.UseVisualStyleBackColor = true;
			this.btnRoute.Click += new System.EventHandler(this.btnRoute_Click);
			// 
			// chkCalulateBothDirections
			// 
			this.chkCalulateBothDirections.AutoSize = true;
			this.chkCalulateBothDirections.Checked = true;
			this.chkCalulateBothDirections.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkCalulateBothDirections.Location = new System.Drawing.Point(143, 67);
			this.chkCalulateBothDirections.Name = "chkCalulateBothDirections";
			this.chkCalulateBothDirections.Size = new System.Drawing.Size(153, 17);
			this.chkCalulateBothDirections.TabIndex = 32;
			this.chkCalulateBothDirections.Text = "Calculate Both Directions";
			this.chkCalulateBothDirections.UseVisualStyleBackColor = true;
			// 
			// btnAssignIDs
			// 
			this.btnAssignIDs.Location = new System.Drawing.Point(11, 91);
			this.btnAssignIDs.Name = "btnAssignIDs";
			this.btnAssignIDs.Size = new System.Drawing.Size(123, 21);
			this.btnAssignIDs.TabIndex = 31;
			this.btnAssignIDs.Text = "Assign IDs";
			this.btnAssignIDs.UseVisualStyleBackColor = true;
			this.btnAssignIDs.Click += new System.EventHandler(this.btnAssignIDs_Click);
			// 
			// cmbNodeID
			// 
			this.cmbNodeID.DisplayMember = "ColumnName";
			this.cmbNodeID.FormattingEnabled = true;
			this.cmbNodeID.Location = new System.Drawing.Point(69, 38);
			this.cmbNodeID.Name = "cmbNodeID";
			this.cmbNodeID.Size = new System.Drawing.Size(80, 21);
			this.cmbNodeID.TabIndex = 30;
			// 
			// label33
			// 
			this.label33.AutoSize = true;
			this.label33.Location = new System.Drawing.Point(8, 41);
			this.label33.Name = "label33";
			this.label33.Size = new System.Drawing.Size(50, 13);
			this.label33.TabIndex = 29;
			this.label33.Text = "Node ID";
			// 
			// cmbLatitude
			// 
			this.cmbLatitude.DisplayMember = "ColumnName";
			this.cmbLatitude.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbLatitude.FormattingEnabled = true;
			this.cmbLatitude.Location = new System.Drawing.Point(217, 11);
			this.cmbLatitude.Name = "cmbLatitude";
			this.cmbLatitude.Size = new System.Drawing.Size(79, 21);
			this.cmbLatitude.TabIndex = 28;
			// 
			// label32
			// 
			this.label32.AutoSize = true;
			this.label32.Location = new System.Drawing.Point(156, 14);
			this.label32.Name = "label32";
			this.label32.Size = new System.Drawing.Size(55, 13);
			this.label32.TabIndex = 27;
			this.label32.Text = "Display As";
			// 
			// cmbLongitude
			// 
			this.cmbLongitude.DisplayMember = "ColumnName";
			this.cmbLongitude.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbLongitude.FormattingEnabled = true;
			this.cmbLongitude.Location = new System.Drawing.Point(69, 11);
			this.cmbLongitude.Name = "cmbLongitude";
			this.cmbLongitude.Size = new System.Drawing.Size(80, 21);
			this.cmbLongitude.TabIndex = 26;
			// 
			// label31
			// 
			this.label31.AutoSize = true;
			this.label31.Location = new System.Drawing.Point(8, 14);
			this.label31.Name = "label31";
			this.label31.Size = new System.Drawing.Size(55, 13);
			this.label31.TabIndex = 25;
			this.label31.Text = "Longitude";
			// 
			// gridControlMatrix
			// 
			this.gridControlMatrix.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.gridControlMatrix.ContextMenuStrip = this.contextMenuStripMatrix;
			this.gridControlMatrix.Location = new System.Drawing.Point(11, 118);
			this.gridControlMatrix.MainView = this.gridViewMatrix;
			this.gridControlMatrix.Name = "gridControlMatrix";
			this.gridControlMatrix.Size = new System.Drawing.Size(285, 320);
			this.gridControlMatrix.TabIndex = 24;
			this.gridControlMatrix.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewMatrix});
			// 
			// contextMenuStripMatrix
			// 
			this.contextMenuStripMatrix.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.contextMenuStripMatrix.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnMatrxInputLoadFromClipboard,
            this.btnMatxInputReload,
            this.toolStripMenuItem3,
            this.btnUnCountedRecordsClip,
            this.btnSaveInput});
			this.contextMenuStripMatrix.Name = "contextMenuStripInput";
			this.contextMenuStripMatrix.Size = new System.Drawing.Size(203, 162);
			// 
			// btnMatrxInputLoadFromClipboard
			// 
			this.btnMatrxInputLoadFromClipboard.Image = ((System.Drawing.Image)(resources.GetObject("btnMatrxInputLoadFromClipboard.Image")));
			this.btnMatrxInputLoadFromClipboard.Name = "btnMatrxInputLoadFromClipboard";
			this.btnMatrxInputLoadFromClipboard.Size = new System.Drawing.Size(202, 38);
			this.btnMatrxInputLoadFromClipboard.Text = "Load From Clipboard";
			this.btnMatrxInputLoadFromClipboard.Click += new System.EventHandler(this.btnMatrxInputFromClipboard_Click);
			// 
			// btnMatxInputReload
			// 
			this.btnMatxInputReload.Image = ((System.Drawing.Image)(resources.GetObject("btnMatxInputReload.Image")));
			this.btnMatxInputReload.Name = "btnMatxInputReload";
			this.btnMatxInputReload.Size = new System.Drawing.Size(202, 38);
			this.btnMatxInputReload.Text = "Reload Project File";
			this.btnMatxInputReload.Click += new System.EventHandler(this.btnMatrxInputLoad_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(199, 6);
			// 
			// btnUnCountedRecordsClip
			// 
			this.btnUnCountedRecordsClip.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnUnCountedRecordsClipHeader,
            this.btnUnCountedRecordsClipNoHeader});
			this.btnUnCountedRecordsClip.Image = ((System.Drawing.Image)(resources.GetObject("btnUnCountedRecordsClip.Image")));
			this.btnUnCountedRecordsClip.Name = "btnUnCountedRecordsClip";
			this.btnUnCountedRecordsClip.Size = new System.Drawing.Size(202, 38);
			this.btnUnCountedRecordsClip.Text = "Copy to Clipboard";
			// 
			// btnUnCountedRecordsClipHeader
			// 
			this.btnUnCountedRecordsClipHeader.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnUnCountedRecordsClipHeader.Name = "btnUnCountedRecordsClipHeader";
			this.btnUnCountedRecordsClipHeader.Size = new System.Drawing.Size(163, 22);
			this.btnUnCountedRecordsClipHeader.Text = "With Header";
			this.btnUnCountedRecordsClipHeader.Click += new System.EventHandler(this.btnMatrixResultsClip_Click);
			// 
			// btnUnCountedRecordsClipNoHeader
			// 
			this.btnUnCountedRecordsClipNoHeader.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnUnCountedRecordsClipNoHeader.Name = "btnUnCountedRecordsClipNoHeader";
			this.btnUnCountedRecordsClipNoHeader.Size = new System.Drawing.Size(163, 22);
			this.btnUnCountedRecordsClipNoHeader.Text = "Without Header";
			this.btnUnCountedRecordsClipNoHeader.Click += new System.EventHandler(this.btnMatrixResultsClip1_Click);
			// 
			// btnSaveInput
			// 
			this.btnSaveInput.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveInput.Image")));
			this.btnSaveInput.Name = "btnSaveInput";
			this.btnSaveInput.Size = new System.Drawing.Size(202, 38);
			this.btnSaveInput.Text = "Save";
			this.btnSaveInput.Click += new System.EventHandler(this.btnClipboard_Click);
			// 
			// gridViewMatrix
			// 
			this.gridViewMatrix.DetailHeight = 182;
			this.gridViewMatrix.FixedLineWidth = 1;
			this.gridViewMatrix.GridControl = this.gridControlMatrix;
			this.gridViewMatrix.Name = "gridViewMatrix";
			this.gridViewMatrix.OptionsBehavior.Editable = false;
			this.gridViewMatrix.OptionsCustomization.AllowGroup = false;
			this.gridViewMatrix.OptionsCustomization.AllowSort = false;
			this.gridViewMatrix.OptionsSelection.MultiSelect = true;
			this.gridViewMatrix.OptionsView.ColumnAutoWidth = false;
			this.gridViewMatrix.OptionsView.ShowAutoFilterRow = true;
			this.gridViewMatrix.OptionsView.ShowFooter = true;
			this.gridViewMatrix.PreviewIndent = 0;
			this.gridViewMatrix.DataSourceChanged += new System.EventHandler(this.gridViewXX_DataSourceChanged);
			// 
			// tabPageResults
			// 
			this.tabPageResults.Controls.Add(this.cmbOutputNames);
			this.tabPageResults.Controls.Add(this.lblResultIDs);
			this.tabPageResults.Controls.Add(this.gridControlResults);
			this.tabPageResults.Location = new System.Drawing.Point(4, 22);
			this.tabPageResults.Name = "tabPageResults";
			this.tabPageResults.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
			this.tabPageResults.Size = new System.Drawing.Size(310, 446);
			this.tabPageResults.TabIndex = 4;
			this.tabPageResults.Text = "Output";
			this.tabPageResults.UseVisualStyleBackColor = true;
			// 
			// cmbOutputNames
			// 
			this.cmbOutputNames.DisplayMember = "ColumnName";
			this.cmbOutputNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbOutputNames.FormattingEnabled = true;
			this.cmbOutputNames.Location = new System.Drawing.Point(75, 6);
			this.cmbOutputNames.Name = "cmbOutputNames";
			this.cmbOutputNames.Size = new System.Drawing.Size(105, 21);
			this.cmbOutputNames.TabIndex = 45;
			this.cmbOutputNames.SelectedIndexChanged += new System.EventHandler(this.btnMatrxRefresh_Click);
			// 
			// lblResultIDs
			// 
			this.lblResultIDs.AutoSize = true;
			this.lblResultIDs.Location = new System.Drawing.Point(5, 9);
			this.lblResultIDs.Name = "lblResultIDs";
			this.lblResultIDs.Size = new System.Drawing.Size(64, 13);
			this.lblResultIDs.TabIndex = 44;
			this.lblResultIDs.Text = "Node Names";
			// 
			// gridControlResults
			// 
			this.gridControlResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.gridControlResults.ContextMenuStrip = this.contextMenuStripResults;
			this.gridControlResults.Location = new System.Drawing.Point(3, 33);
			this.gridControlResults.MainView = this.gridViewResults;
			this.gridControlResults.Name = "gridControlResults";
			this.gridControlResults.Size = new System.Drawing.Size(304, 410);
			this.gridControlResults.TabIndex = 25;
			this.gridControlResults.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewResults});
			// 
			// contextMenuStripResults
			// 
			this.contextMenuStripResults.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.contextMenuStripResults.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnMatrixResultsClip,
            this.btnMatrxSaveOutput,
            this.toolStripMenuItem2,
            this.btnMatrixExcel});
			this.contextMenuStripResults.Name = "contextMenuStripResults";
			this.contextMenuStripResults.Size = new System.Drawing.Size(197, 146);
			// 
			// btnMatrixResultsClip
			// 
			this.btnMatrixResultsClip.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnMatrixResultsClip1,
            this.btnMatrixResultsClip2});
			this.btnMatrixResultsClip.Image = ((System.Drawing.Image)(resources.GetObject("btnMatrixResultsClip.Image")));
			this.btnMatrixResultsClip.Name = "btnMatrixResultsClip";
			this.btnMatrixResultsClip.Size = new System.Drawing.Size(196, 38);
			this.btnMatrixResultsClip.Text = "Copy to Clipboard";
			// 
			// btnMatrixResultsClip1
			// 
			this.btnMatrixResultsClip1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnMatrixResultsClip1.Name = "btnMatrixResultsClip1";
			this.btnMatrixResultsClip1.Size = new System.Drawing.Size(180, 22);
			this.btnMatrixResultsClip1.Text = "With Header";
			this.btnMatrixResultsClip1.Click += new System.EventHandler(this.btnUnCountedRecordsClip_Click);
			// 
			// btnMatrixResultsClip2
			// 
			this.btnMatrixResultsClip2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnMatrixResultsClip2.Name = "btnMatrixResultsClip2";
			this.btnMatrixResultsClip2.Size = new System.Drawing.Size(180, 22);
			this.btnMatrixResultsClip2.Text = "Without Header";
			this.btnMatrixResultsClip2.Click += new System.EventHandler(this.btnUnCountedRecordsClip1_Click);
			// 
			// btnMatrxSaveOutput
			// 
			this.btnMatrxSaveOutput.Image = ((System.Drawing.Image)(resources.GetObject("btnMatrxSaveOutput.Image")));
			this.btnMatrxSaveOutput.Name = "btnMatrxSaveOutput";
			this.btnMatrxSaveOutput.Size = new System.Drawing.Size(196, 38);
			this.btnMatrxSaveOutput.Text = "Save";
			this.btnMatrxSaveOutput.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(193, 6);
			// 
			// btnMatrixExcel
			// 
			this.btnMatrixExcel.Image = ((System.Drawing.Image)(resources.GetObject("btnMatrixExcel.Image")));
			this.btnMatrixExcel.Name = "btnMatrixExcel";
			this.btnMatrixExcel.Size = new System.Drawing.Size(196, 38);
			this.btnMatrixExcel.Text = "Make Pivot Table";
			this.btnMatrixExcel.Click += new System.EventHandler(this.btnExcelPivot_Click);
			// 
			// gridViewResults
			// 
			this.gridViewResults.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn2,
            this.gridColumn3,
            this.gridColumn4});
			this.gridViewResults.DetailHeight = 182;
			this.gridViewResults.FixedLineWidth = 1;
			this.gridViewResults.GridControl = this.gridControlResults;
			this.gridViewResults.Name = "gridViewResults";
			this.gridViewResults.OptionsBehavior.Editable = false;
			this.gridViewResults.OptionsSelection.MultiSelect = true;
			this.gridViewResults.OptionsView.ShowAutoFilterRow = true;
			this.gridViewResults.OptionsView.ShowFooter = true;
			this.gridViewResults.PreviewIndent = 0;
			this.gridViewResults.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridViewResults_CustomUnboundColumnData);
			// 
			// gridColumn1
			// 
			this.gridColumn1.Caption = "Start ID";
			this.gridColumn1.FieldName = "Start Node";
			this.gridColumn1.MinWidth = 10;
			this.gridColumn1.Name = "gridColumn1";
			this.gridColumn1.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.gridColumn1.Visible = true;
			this.gridColumn1.VisibleIndex = 0;
			this.gridColumn1.Width = 37;
			// 
			// gridColumn2
			// 
			this.gridColumn2.Caption = "End ID";
			this.gridColumn2.FieldName = "End Node";
			this.gridColumn2.MinWidth = 10;
			this.gridColumn2.Name = "gridColumn2";
			this.gridColumn2.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.gridColumn2.Visible = true;
			this.gridColumn2.VisibleIndex = 1;
			this.gridColumn2.Width = 37;
			// 
			// gridColumn3
			// 
			this.gridColumn3.Caption = "Time (Minutes)";
			this.gridColumn3.FieldName = "Time";
			this.gridColumn3.MinWidth = 10;
			this.gridColumn3.Name = "gridColumn3";
			this.gridColumn3.Visible = true;
			this.gridColumn3.VisibleIndex = 2;
			this.gridColumn3.Width = 37;
			// 
			// gridColumn4
			// 
			this.gridColumn4.Caption = "Distance (Miles)";
			this.gridColumn4.FieldName = "Distance";
			this.gridColumn4.MinWidth = 10;
			this.gridColumn4.Name = "gridColumn4";
			this.gridColumn4.Visible = true;
			this.gridColumn4.VisibleIndex = 3;
			this.gridColumn4.Width = 37;
			// 
			// splashScreenManager1
			// 
			this.splashScreenManager1.ClosingDelay = 500;
			// 
			// OptiRoutingControl1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl);
			this.Name = "OptiRoutingControl1";
			this.Size = new System.Drawing.Size(318, 472);
			this.tabControl.ResumeLayout(false);
			this.tabPageOutput.ResumeLayout(false);
			this.tabPageOutput.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numSampleDistance)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControlMatrix)).EndInit();
			this.contextMenuStripMatrix.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridViewMatrix)).EndInit();
			this.tabPageResults.ResumeLayout(false);
			this.tabPageResults.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControlResults)).EndInit();
			this.contextMenuStripResults.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridViewResults)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#endregion !!------------------------------------------------!!
	}
}
