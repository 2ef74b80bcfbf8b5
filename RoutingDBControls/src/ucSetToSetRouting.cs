/*
 * Loads two point sets from CSV files or clipboard text, lets the user pick latitude, longitude
 * and output columns for each, and starts a routing job over them. Loading picks a source by the
 * selected tab and goes through DisplayFirstSource or DisplaySecondSource, which fill dtFirst or
 * dtSecond, rebind that tab's grid and refill its column pickers. Process copies the current
 * selections into a RoutingJob with an empty output table and runs job.Run on a background task.
 * Router progress is stored by SetStatus, and a parent reads it through GetStatusText and
 * GetProgress. Router must be set before Process or Cancel is used, because both dereference it
 * without a null check.
 */
using DevExpress.XtraEditors.Controls;
using BrireLix.Spatial;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RoutingDBControls
{
	public partial class ucSetToSetRouting : UserControl, IRoutingControl
	{
		/// <summary>
		/// Written by SetStatus, which is also the Router.OnProgress handler, and read back by the
		/// parent through GetStatusText and GetProgress.
		/// </summary>
		string statusText = string.Empty;
		int statusProgress;
		Router router;
		SpatialVUScene scene;
		DataTable dtFirst;
		DataTable dtSecond;
		DataTable dtData;
		bool cancelVisible;
		/// <summary>
		/// Reset to false at the start of each Process and set to true by Cancel.
		/// </summary>
		bool cancel;

		public ucSetToSetRouting()
		{
			InitializeComponent();
			// Starts on the first variable, so useSecondVariable and extendOutputColumns stay
			// false until the user picks the second entry.
			cbOneToMany.SelectedIndex = 0;
		}

		public string Heading
		{
			get { return @"Set To Set Routing"; }
		}

		public Router Router
		{
			get { return router; }
			set
			{
				router = value;
				// Every assignment relabels the variable choices; assigning null leaves the old
				// labels in place.
				DisplayRouterSettings();
			}
		}

		/// <summary>
		/// Display the Router Names and Units on the interface.
		/// </summary>
		public void DisplayRouterSettings()
		{
			if (Router == null) return;

			// With name "Time" and units "min" the item reads "Time (min)"; blank units leave just
			// "Time". Items are replaced in place, so index 0 and 1 keep meaning first and second
			// variable.
			string one = Router.FirstVariableName;
			if (string.IsNullOrWhiteSpace(Router.FirstVariableUnits) == false)
			{
				one += @" (" + Router.FirstVariableUnits + @")";
			}

			cbOneToMany.Items[0] = one;

			string two = Router.SecondVariableName;
			if (string.IsNullOrWhiteSpace(Router.SecondVariableUnits) == false)
			{
				two += @" (" + Router.SecondVariableUnits + @")";
			}

			cbOneToMany.Items[1] = two;
		}

		public SpatialVUScene Scene
		{
			get { return scene; }
			set { scene = value; }
		}

		/// <summary>
		/// Matches Router.ProgressDelegate so it can be subscribed to OnProgress. It only stores
		/// values and touches no control, so it can run on the background task.
		/// </summary>
		void SetStatus(string text, int progress)
		{
			statusText = text;
			statusProgress = progress;
		}

		/// <summary>
		/// Each call builds a fresh list, so the latitude and longitude combo boxes get separate
		/// binding sources and their selections do not follow each other.
		/// </summary>
		private System.Collections.Generic.List<DataColumn> ConvertDataTableToList(DataTable dataTable)
		{
			List<DataColumn> Cols = new List<DataColumn>();
			foreach (DataColumn dc in dataTable.Columns)
			{
				Cols.Add(dc);
			}
			return Cols;

		}



		/// <summary>
		/// Load source data from a .csv file.
		/// </summary>
		/// <returns>
		/// The opened CSV file, or null.
		/// </returns>
		public CsvFile LoadCsv()
		{
			// Returns null when the dialog is cancelled or opening fails; callers wrap the result
			// in using, which accepts null.
			try
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Title = @"Open Source Data";
				dlg.Filter = @"Text Files (*.csv)|*.csv";

				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					CsvFile csv = new CsvFile();
					csv.Open(dlg.FileName);
					return csv;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(@"Error loading data - " + ex.Message);
				return null;
			}
			return null;
		}


		private void DisplayFirstSource(CsvFile csv)
		{
			if (csv == null) return;

			dtFirst = DataTableFromCsv(csv);

			// Clearing the data source and the columns first makes the grid build columns for the
			// new table instead of keeping the old layout.
			gridControl2.DataSource = null;
			gridView1.Columns.Clear();
			gridControl2.DataSource = dtFirst;

			cbLatFirst.DataSource = ConvertDataTableToList(dtFirst);
			cbLonFirst.DataSource = ConvertDataTableToList(dtFirst);

			// Matching is a case-insensitive prefix test, so "Latitude" or "lat_deg" matches; "y"
			// is tried only when nothing starts with "lat". A column named "lon" does not start
			// with "long" and falls through to the "x" test.
			FindAndSelectColumn(cbLatFirst, @"lat");

			if (cbLatFirst.SelectedIndex == -1)
			{
				FindAndSelectColumn(cbLatFirst, @"y");
			}

			FindAndSelectColumn(cbLonFirst, @"long");

			if (cbLonFirst.SelectedIndex == -1)
			{
				FindAndSelectColumn(cbLonFirst, @"x");
			}

			// Names are listed in table order, so a checked item's position equals its column
			// index in dtFirst, which BuildDataTableWithUnits relies on.
			checkedComboBoxEdit1.Properties.DataSource = ConvertDataTableToList(dtFirst).Select(dc => dc.ColumnName);
		}

		private void DisplaySecondSource(CsvFile csv)
		{
			if (csv == null) return;

			dtSecond = DataTableFromCsv(csv);

			gridCtrlSecond.DataSource = null;
			gridViewSecond.Columns.Clear();
			gridCtrlSecond.DataSource = dtSecond;

			cbLatSecond.DataSource = ConvertDataTableToList(dtSecond);
			cbLonSecond.DataSource = ConvertDataTableToList(dtSecond);

			FindAndSelectColumn(cbLatSecond, @"lat");

			if (cbLatSecond.SelectedIndex == -1)
			{
				FindAndSelectColumn(cbLatSecond, @"y");
			}

			FindAndSelectColumn(cbLonSecond, @"long");

			if (cbLonSecond.SelectedIndex == -1)
			{
				FindAndSelectColumn(cbLonSecond, @"x");
			}

			checkedComboBoxEdit2.Properties.DataSource = ConvertDataTableToList(dtSecond).Select(dc => dc.ColumnName);
		}

		/// <summary>
		/// Create a Data Table from a CSV File object.
		/// </summary>
		/// <param name="csv">
		/// The CSV File Object.
		/// </param>
		/// <returns>
		/// A Data Table.
		/// </returns>
		private DataTable DataTableFromCsv(CsvFile csv)
		{
			// Clone copies only the schema; rows are then added by reading the CSV until Read
			// returns null, which consumes the reader.
			DataTable dt = csv.DataTable.Clone();

			while (csv.Read() != null)
			{
				dt.Rows.Add(csv.CurrentRow.ItemArray);
			}
			return dt;
		}


		/// <summary>
		/// Items are DataColumn objects because the combo box is bound to a column list. The first
		/// name starting with find is selected; with no match the selection is cleared to -1, which
		/// Process rejects.
		/// </summary>
		private static void FindAndSelectColumn(ComboBox cb, string find)
		{
			foreach (DataColumn item in cb.Items)
			{
				if (item != null && item.ColumnName.StartsWith(find, StringComparison.CurrentCultureIgnoreCase))
				{
					cb.SelectedItem = item;
					return;
				}
			}
			cb.SelectedIndex = -1;
		}

		// Code to extract the int value of items
		// see: https://www.devexpress.com/support/center/question/details/Q801966/how-to-get-getter-value-from-checkedcombobox
		private int[] CheckedItemsIndeces(DevExpress.XtraEditors.CheckedComboBoxEdit control)
		{
			// Returns positions of checked items in list order; with items a, b, c and a and c
			// checked the result is [0, 2].
			List<int> arrInt = new List<int>();
			for (int i = 0; i < control.Properties.Items.Count; i++)
				if (control.Properties.Items[i].CheckState == CheckState.Checked)
					arrInt.Add(i);
			return arrInt.ToArray();
		}


		private int[] CheckedItemsIndeces()
		{
			return CheckedItemsIndeces(checkedComboBoxEdit1);
		}

		private int[] CheckedItemsIndecesSecond()
		{
			return CheckedItemsIndeces(checkedComboBoxEdit2);
		}

		private void btnLoad_Click(object sender, EventArgs e)
		{
			// Only the two source tabs load data; on the Results tab nothing happens, and the menu
			// entry is disabled there by the Opening handler.
			if (tabMultiple.SelectedTabPage == tabSourceOne)
			{
				using (CsvFile csv = LoadCsv())
				{
					DisplayFirstSource(csv);
				}
			}
			else if (tabMultiple.SelectedTabPage == tabSourceTwo)
			{
				using (CsvFile csv = LoadCsv())
				{
					DisplaySecondSource(csv);
				}
			}
		}


		/// <summary>
		/// Save the Output to CSV File
		/// </summary>
		public void SaveCSV()
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Title = "Save the CSV Data";
			dlg.Filter = "Text Files (*.csv)|*.csv";

			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				SetStatus(@"SaveCsv: " + dlg.FileName, 1);

				DataTable dtResult;

				// Saves whatever table is bound to the grid on the selected tab.
				if (tabMultiple.SelectedTabPage == tabSourceOne)
				{
					dtResult = gridControl2.DataSource as DataTable;
				}
				else if (tabMultiple.SelectedTabPage == tabSourceTwo)
				{
					dtResult = gridCtrlSecond.DataSource as DataTable;
				}
				else
				{
					dtResult = gridControl3.DataSource as DataTable;
				}

				if (dtResult == null)
				{
					MessageBox.Show("No data to save");
					return;
				}

				// create a list of indices in order
				int[] indices = new int[dtResult.Columns.Count];
				for (int i = 0; i < dtResult.Columns.Count; i++)
				{
					indices[i] = i;
				}

				// File.CreateText replaces an existing file at that path.
				dtResult.WriteCSV(indices, File.CreateText(dlg.FileName));
				SetStatus(@"SaveCsv: complete", 0);
			}
		}

		private void btnSaveCsv_Click(object sender, EventArgs e)
		{
			SaveCSV();
		}

		protected void OnCancelVisible(bool visible)
		{
			cancelVisible = visible;
		}

		public void Cancel()
		{
			// Asks the router to stop before setting the flag.
			Router.CancelRouting();
			cancel = true;
		}

		private void PasteData()
		{
			string data = Clipboard.GetText();

			if (string.IsNullOrWhiteSpace(data))
			{
				ucRoutingPresentation.ShowError("No Data in Clipboard");
				return;
			}

			if (MessageBox.Show("Using data from the clipboard will clear the existing loaded data.\n\nAre you sure you want to proceed?", "VRI Data Warning", MessageBoxButtons.YesNo) != DialogResult.Yes)
			{
				return;
			}

			try
			{
				// The clipboard text is encoded as UTF-8 into a memory stream so the same CsvFile
				// parser used for files can read it.
				MemoryStream ms =
					new MemoryStream(new UTF8Encoding().GetBytes(data));

				using (CsvFile csv = new CsvFile())
				{
					csv.Open(ms, 512000);
					// On the Results tab the text is parsed but not shown anywhere.
					if (tabMultiple.SelectedTabPage == tabSourceOne)
					{
						DisplayFirstSource(csv);
					}
					else if (tabMultiple.SelectedTabPage == tabSourceTwo)
					{
						DisplaySecondSource(csv);
					}
				}
			}
			catch (Exception ex)
			{
				ucRoutingPresentation.ShowError(@"Error: Unable to load the clipboard data as CSV. " + ex.Message);
			}
		}

		private void btnPaste_Click(object sender, EventArgs e)
		{
			PasteData();
		}

		private void copyDataMenuTsi_Click(object sender, EventArgs e)
		{
			// The context menu is shared by all three grids, so the view is chosen from the
			// selected tab; CopyToClipboard copies that view's selected rows.
			DevExpress.XtraGrid.Views.Grid.GridView view = gridView1;

			if (tabMultiple.SelectedTabPage == tabSourceOne)
			{
				view = gridView1;
			}
			else if (tabMultiple.SelectedTabPage == tabSourceTwo)
			{
				view = gridViewSecond;
			}
			else
			{
				view = gridViewResutls;
			}

			// The option stays set on the view, so each copy sets it explicitly.
			view.OptionsBehavior.CopyToClipboardWithColumnHeaders = true;
			view.CopyToClipboard();
		}

		private void copyOnlyMenuTsi_Click(object sender, EventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.GridView view = gridView1;

			if (tabMultiple.SelectedTabPage == tabSourceOne)
			{
				view = gridView1;
			}
			else if (tabMultiple.SelectedTabPage == tabSourceTwo)
			{
				view = gridViewSecond;
			}
			else
			{
				view = gridViewResutls;
			}


			view.OptionsBehavior.CopyToClipboardWithColumnHeaders = false;
			view.CopyToClipboard();
		}



		/// <summary>
		/// Make a Column Name unique.
		/// </summary>
		/// <param name="dt">
		/// The Data Table containing the column
		/// </param>
		/// <param name="strTestName">
		/// The original string
		/// </param>
		/// <returns>
		/// A unique name
		/// </returns>
		private string UniqueColumnName(DataTable dt, string strTestName)
		{
			string strTest = strTestName;

			int nCount = 1;
			// If "Name" and "Name-1" already exist the result is "Name-2"; only the given table is
			// checked.
			while (dt.Columns.Contains(strTest))
			{
				strTest = strTestName + "-" + nCount;
				nCount++;
			}
			return strTest;
		}

		/// <summary>
		/// Create a Data Table with Units.
		/// </summary>
		/// <returns>
		/// A data table with units in column names.
		/// </returns>
		private DataTable BuildDataTableWithUnits()
		{
			int saveIndex = cbActionType.SelectedIndex;
			int[] indicesFirstTable = CheckedItemsIndeces();
			int[] indicesSecondTable = CheckedItemsIndecesSecond();

			DataColumn titleColumn;

			DataTable dtTitlesI = new DataTable();
			// First-source columns are added unrenamed; the names come from one table, so they
			// cannot clash with each other.
			foreach (int index in indicesFirstTable)
			{
				titleColumn = dtFirst.Columns[index];
				dtTitlesI.Columns.Add(titleColumn.ColumnName, titleColumn.DataType);
			}

			foreach (int index in indicesSecondTable)
			{
				titleColumn = dtSecond.Columns[index];
				// Second-source names that clash are suffixed; checking id in both sources gives
				// "id" and "id-1".
				dtTitlesI.Columns.Add(UniqueColumnName(dtTitlesI, titleColumn.ColumnName), titleColumn.DataType);
			}

			// The two router result columns come last, as doubles, so for 2 and 1 checked columns
			// they sit at indexes 3 and 4.
			dtTitlesI.Columns.Add(UniqueColumnName(dtTitlesI, Router.FirstVariableName), typeof(double));
			dtTitlesI.Columns.Add(UniqueColumnName(dtTitlesI, Router.SecondVariableName), typeof(double));

			return dtTitlesI;
		}

		/// <summary>
		/// Maps a string key to the rows that share it; Process hands the job empty maps.
		/// </summary>
		private sealed class RowGroupMap : Dictionary<string, List<DataRow>>
		{
		}


		private void btnProcess_Click(object sender, EventArgs e)
		{
			RoutingJob job = new RoutingJob();
			job.owner = this;
			cancel = false;
			// Removing before adding keeps repeated clicks from subscribing SetStatus more than
			// once.
			Router.OnProgress -= new Router.ProgressDelegate(SetStatus);
			Router.OnProgress += new Router.ProgressDelegate(SetStatus);

			// if there are less than 1 node in the network then return
			if (Router.NodeCount == 0)
			{
				MessageBox.Show("You must load a network before processing.");
				return;
			}

			// The latitude pickers fill the Source indexes and the longitude pickers the Target
			// indexes.
			job.firstSourceIndex = cbLatFirst.SelectedIndex;
			job.firstTargetIndex = cbLonFirst.SelectedIndex;
			job.secondSourceIndex = cbLatSecond.SelectedIndex;
			job.secondTargetIndex = cbLonSecond.SelectedIndex;
			job.useSecondVariable = cbOneToMany.SelectedIndex == 1;

			if (job.firstSourceIndex == -1 || job.firstTargetIndex == -1 || job.secondSourceIndex == -1 || job.secondTargetIndex == -1)
			{
				MessageBox.Show("Please select both lat/lon columns for both sources");
				return;
			}

			job.degreeOfParallelism = (int)numThreadSelect.Value;

			if (job.degreeOfParallelism == 0)
			{
				// A thread count of 0 is passed on as -1.
				job.degreeOfParallelism = -1;
			}

			job.extendOutputColumns = cbOneToMany.SelectedIndex == 1;
			job.firstKeys = new List<string>();
			job.secondKeys = new List<string>();
			job.firstGroups = new RowGroupMap();
			job.secondGroups = new RowGroupMap();
			// Works because Load fills the list from Enum.GetNames, which orders names by value,
			// so index n is value n.
			job.actionType = (ActionType)cbActionType.SelectedIndex;
			job.firstCheckedColumns = CheckedItemsIndeces();
			job.secondCheckedColumns = CheckedItemsIndecesSecond();
			job.totalCheckedCount = job.firstCheckedColumns.Length + job.secondCheckedColumns.Count();
			// With 2 first and 1 second checked columns: totalCheckedCount 3, pivotColumnIndex 4,
			// and outputStartIndex 3, or 4 when the second variable is chosen.
			job.pivotColumnIndex = job.totalCheckedCount + 1;
			job.firstCheckedCount = job.firstCheckedColumns.Length;
			job.outputStartIndex = job.totalCheckedCount;
			if (job.extendOutputColumns)
			{
				job.outputStartIndex = job.pivotColumnIndex;
			}

			// make a new data table to store the results.
			job.outputTable = BuildDataTableWithUnits();

			// do the calculation in the background.
			Task.Factory.StartNew(new Action(job.Run));
		}

		private void btnViewResult_Click(object sender, EventArgs e)
		{
			ExcelOutput.frmPivotData newForm = new ExcelOutput.frmPivotData();
			newForm.DataTable = dtData;
			if (newForm.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					// Builds the pivot from the row, column and result indexes chosen in the
					// dialog; any failure is shown as a message instead of being thrown.
					object[,] pivot = dtData.Pivot(newForm.RowIndex, newForm.ColIndex, newForm.ResultIndex);
					ucRoutingPresentation.CreateSheet(pivot, newForm.SheetName);
				}
				catch (Exception ex)
				{
					MessageBox.Show(@"Error - " + ex.Message);
				}
			}

		}

		// btn method to be used by the parent form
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
			return statusProgress;
		}

		private void gridView1_DataSourceChanged(object sender, EventArgs e)
		{
			System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo
			{
				NumberDecimalSeparator = "."
			};

			// All three grid views share this handler, so the view comes from sender, falling back
			// to gridView1.
			foreach (DevExpress.XtraGrid.Columns.GridColumn item in (sender as DevExpress.XtraGrid.Views.Grid.GridView ?? gridView1).Columns)
			{
				// Numbers display with "." as the decimal separator whatever the current culture.
				item.DisplayFormat.Format = nfi;
			}
		}

		private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			loadToolStripMenuItem.Enabled = tabMultiple.SelectedTabPage != tabSummary;
		}

		private void ucSetToSetRouting_Load(object sender, EventArgs e)
		{
			ComboBox.ObjectCollection actionValues = cbActionType.Items;
			// Names are added in enum value order, so SelectedIndex equals the ActionType value.
			actionValues.AddRange(Enum.GetNames(typeof(ActionType)));
		}

		private sealed partial class RoutingJob
		{
			/// <summary>
			/// Fields hold a copy of the selections taken on the UI thread when Process is clicked.
			/// </summary>
			public ucSetToSetRouting owner;
			public int firstSourceIndex;
			public int firstTargetIndex;
			public RowGroupMap firstGroups;
			public List<string> firstKeys;
			public int secondSourceIndex;
			public int secondTargetIndex;
			public RowGroupMap secondGroups;
			public List<string> secondKeys;
			public bool useSecondVariable;
			public int degreeOfParallelism;
			public DataTable outputTable;
			public ActionType actionType;
			public int[] firstCheckedColumns;
			public int[] secondCheckedColumns;
			public bool extendOutputColumns;
			public int outputStartIndex;
			public int totalCheckedCount;
			public int pivotColumnIndex;
			public int firstCheckedCount;
		}

		/// <summary>
		/// The order must match the action list because Process casts SelectedIndex straight to
		/// this type.
		/// </summary>
		private enum ActionType
		{
			All = 0,
			Min = 1,
			Max = 2,
			Average = 3,
			Sum = 4,
		}
	}
}
