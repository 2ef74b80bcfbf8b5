/*
 * Provides a settings and data panel that loads depot and call-point tables from CSV files or
 * clipboard text, lets the user map their columns to model inputs, and starts a transportation
 * optimisation on a background task. Each load reads rows into depotsTable or callPointsTable,
 * binds that table to its grid, and rebuilds the column combos. GetColumnIndex turns the
 * DataColumn selected in each combo into an ordinal. mnuRun_Click checks the router's network and
 * the required ID and X columns, builds and loads a Depots model into an OptimizationContext, then
 * starts its Run. DisplayDepots puts a model in the results grid after a load failure or when a
 * results file is read, and the reorder, layer and result-save actions read that bound model back.
 * Copy, paste, load and CSV save follow the active tab, and progress and status come from static
 * OptimizeTransportation members.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BrireLix.Spatial;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.VU;
using BrireLix.Routing.Network.Optimize;
using Depots = BrireLix.Routing.Network.Optimize.OptimizeTransportation.Depots;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;

using System.Threading.Tasks;

namespace RoutingDBControls {
	public partial class ucTransportationScheduling : UserControl, IRoutingControl {
		/// <summary>
		/// Owns the tooltip and the grid context menu, which the designer code creates with it, so
		/// Dispose releases them together.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Holds two entries added by the designer. DisplayRouterSettings relabels them, and
		/// mnuRun_Click turns the selected index into the run mode.
		/// </summary>
		private System.Windows.Forms.ComboBox cboOptimiseVariable;
		/// <summary>
		/// The designer limits it to 0 through 32 and starts it at 1.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numThreads;
		private System.Windows.Forms.Label lblThreads;
		private System.Windows.Forms.ComboBox cboDepotX;
		private System.Windows.Forms.Label lblDepotSpacer;
		private System.Windows.Forms.ComboBox cboDepotId;
		private System.Windows.Forms.Label lblDepots;
		private DevExpress.XtraGrid.GridControl gridDepots;
		private DevExpress.XtraGrid.Views.Grid.GridView gvDepots;
		private System.Windows.Forms.ComboBox cboCallPointX;
		private System.Windows.Forms.Label lblCallPointSpacer;
		private System.Windows.Forms.ComboBox cboCallPointId;
		private System.Windows.Forms.Label lblCallPoints;
		private System.Windows.Forms.ContextMenuStrip cmsGrid;
		private System.Windows.Forms.ToolStripMenuItem mnuPaste;
		private System.Windows.Forms.ToolStripMenuItem mnuLoadCsv;
		private System.Windows.Forms.ToolStripMenuItem mnuCopy;
		private System.Windows.Forms.ToolStripMenuItem mnuCopyWithHeaders;
		private System.Windows.Forms.ToolStripMenuItem mnuCopyWithoutHeaders;
		private System.Windows.Forms.ToolStripSeparator mnuSeparator2;
		private System.Windows.Forms.ToolStripMenuItem mnuPivot;
		private System.Windows.Forms.ToolStripSeparator mnuSeparator1;
		private System.Windows.Forms.ToolStripMenuItem mnuSaveCsv;
		private DevExpress.XtraGrid.GridControl gridCallPoints;
		private DevExpress.XtraGrid.Views.Grid.GridView gvCallPoints;
		private DevExpress.XtraGrid.GridControl gridResults;
		private DevExpress.XtraGrid.Views.Grid.GridView gvResults;
		private System.Windows.Forms.TableLayoutPanel tlpSettings;
		private System.Windows.Forms.Label lblIdHeader;
		private System.Windows.Forms.Label lblXHeader;
		private System.Windows.Forms.ComboBox cboDepotField3;
		private System.Windows.Forms.ComboBox cboDepotField4;
		private System.Windows.Forms.ComboBox cboDepotField5;
		private System.Windows.Forms.Label lblField3Header;
		private System.Windows.Forms.Label lblField4Header;
		private System.Windows.Forms.Label lblField5Header;
		private System.Windows.Forms.ComboBox cboCallPointField5;
		private System.Windows.Forms.Label lblCallPointField3;
		private System.Windows.Forms.ComboBox cboCallPointField4;
		private System.Windows.Forms.Label lblShiftTime;
		/// <summary>
		/// Has two decimal places. It seeds each new model's shift time. DisplayDepots copies a
		/// model's shift time into it, and mnuReorder_Click copies it back onto the bound model.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numShiftTime;
		private System.Windows.Forms.Label lblField6Header;
		private System.Windows.Forms.ComboBox cboDepotField6;
		private System.Windows.Forms.ComboBox cboCallPointField6;
		private System.Windows.Forms.Label lblField7Header;
		private System.Windows.Forms.ComboBox cboDepotField7;
		private System.Windows.Forms.ComboBox cboCallPointField7;
		private System.Windows.Forms.Label lblCallPointExtra;
		private System.Windows.Forms.ComboBox cboCallPointExtra;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Label lblWeights;
		/// <summary>
		/// Both weight boxes range from 0 to 1,000,000 with two decimals and start at 1.
		/// mnuRun_Click copies them into the context as doubles.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numCostWeight;
		private System.Windows.Forms.NumericUpDown numTimeWeight;
		private System.Windows.Forms.Label lblEnded;
		private System.Windows.Forms.Label lblStarted;
		/// <summary>
		/// Both date boxes are read-only display fields, and the end box is set to null when a run
		/// starts.
		/// </summary>
		private DevExpress.XtraEditors.DateEdit dteEnded;
		private DevExpress.XtraEditors.DateEdit dteStarted;
		private System.Windows.Forms.TextBox txtMachine;
		private System.Windows.Forms.Label lblMachine;
		private System.Windows.Forms.TextBox txtUser;
		private System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.ToolStripMenuItem mnuLoadResults;
		private System.Windows.Forms.ToolStripMenuItem mnuSaveResults;
		private System.Windows.Forms.Label lblCallPointOption;
		private System.Windows.Forms.ComboBox cboCallPointOption;
		private System.Windows.Forms.MenuStrip menuStrip;
		private System.Windows.Forms.ToolStripMenuItem mnuOptimise;
		private System.Windows.Forms.ToolStripMenuItem mnuRun;
		private System.Windows.Forms.ToolStripMenuItem mnuReorder;
		private System.Windows.Forms.ToolStripMenuItem mnuLayers;
		private System.Windows.Forms.ToolStripMenuItem mnuTripsLayer;
		private System.Windows.Forms.ToolStripMenuItem mnuCallPointsLayer;
		private System.Windows.Forms.Label lblOptimiseVariable;
		/// <summary>
		/// The selected page decides which table the load, paste, copy and CSV save actions work
		/// on.
		/// </summary>
		private DevExpress.XtraTab.XtraTabControl tabData;
		private DevExpress.XtraTab.XtraTabPage tabDepots;
		private DevExpress.XtraTab.XtraTabPage tabCallPoints;
		private DevExpress.XtraTab.XtraTabPage tabResults;

		/// <summary>
		/// InitializeComponent must run first, because it adds the two entries that the index
		/// assignment below selects.
		/// </summary>
		public ucTransportationScheduling() {
			InitializeComponent();
			// Index 0 is the first router variable. mnuRun_Click reads index 1 as the alternate
			// mode.
			this.cboOptimiseVariable.SelectedIndex = 0;
		}

		public string Heading {
			get {
				return "SelneNia Transportation Scheduling Optimisation"; }
		}

		/// <summary>
		/// Must be assigned through Router before mnuRun_Click or Cancel runs, since both call into
		/// it directly.
		/// </summary>
		BrireLix.Spatial.RoutingDB.Router router;

		/// <summary>
		/// Assigning a router relabels the optimise-variable choices at once. Assigning null leaves
		/// the old labels in place.
		/// </summary>
		public BrireLix.Spatial.RoutingDB.Router Router {
			get {
				return this.router; }
			set {
				this.router = value;
				this.DisplayRouterSettings();
			}
		}

		/// <summary>
		/// Each label is the variable name, followed by its units in brackets when the units are
		/// not blank. For example, a name of Travel time with units min gives "Travel time (min)",
		/// while blank units give the name alone. Both indices must already exist, and the
		/// designer's two entries provide them.
		/// </summary>
		public void DisplayRouterSettings() {
			if(this.Router == null)
				return;

			string d1 = this.Router.FirstVariableName;
			if(!string.IsNullOrWhiteSpace(this.Router.FirstVariableUnits))
				d1 += " (" + this.Router.FirstVariableUnits + ")";
			// The combo items are replaced in place rather than re-added, so the selected index,
			// and with it the mode chosen at run time, is kept.
			this.cboOptimiseVariable.Items[0] = d1;

			string d2 =  this.Router.SecondVariableName;
			if(!string.IsNullOrWhiteSpace(this.Router.SecondVariableUnits))
				d2 += " (" + this.Router.SecondVariableUnits + ")";

			this.cboOptimiseVariable.Items[1] = d2;
		}

		/// <summary>
		/// Stored as given. The setter does no other work.
		/// </summary>
		SpatialVUScene scene;

		public SpatialVUScene Scene {
			get {
				return this.scene; }
			set {
				this.scene = value;
			}
		}

		/// <summary>
		/// Both are null until the first load or paste, and each load replaces the whole table.
		/// Depots.Load reads both, and the pivot reads the depot table.
		/// </summary>
		DataTable depotsTable, callPointsTable;

		/// <summary>
		/// Each combo gets its own list, so combos bound to the same table do not share one
		/// selection.
		/// </summary>
		private List<DataColumn> GetColumnList(DataTable dt, bool includeBlank) {
			List<DataColumn> x = new List<DataColumn>();

			// The placeholder goes first, so optional combos can offer "none" at index 0 while the
			// real columns keep their table order after it.
			if(includeBlank)
				x.Add(new DataColumn());

			// The DataColumn objects themselves are listed, so a combo's SelectedItem gives back
			// the column and GetColumnIndex can read its ordinal.
			foreach(DataColumn c in dt.Columns)
				x.Add(c);

			return x;
		}

		/// <summary>
		/// Load errors are reported here and also yield null, so callers need only the null check.
		/// </summary>
		public CsvFile LoadCsv() {
			// The caller owns the returned reader and disposes it, as mnuLoadCsv_Click does with
			// using.
			try {
				OpenFileDialog ofd = new OpenFileDialog();
				ofd.Title = "Select CSV input File";
				ofd.Filter = "Comma Separated Files|*.csv";

				// Cancelling the dialog returns null. Both load methods treat null as "do nothing"
				// and keep the current data.
				if(ofd.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
					CsvFile csv = new CsvFile();
					csv.Open(ofd.FileName);

					return csv;
				}
			} catch(Exception x) {
				MessageBox.Show("Could not Load Input: " + x.Message);
				return null;
			}

			return null;
		}

		/// <summary>
		/// The steps run in order: read the rows, rebind the grid, rebuild every combo list, then
		/// auto-select the ID and X columns. The optional combos get fresh lists with the blank
		/// entry, so earlier mappings are dropped on each load.
		/// </summary>
		private void LoadDepots(CsvFile csv) {
			if(csv == null)
				return;

			// ReadTable finishes before the field is assigned, so an exception thrown while
			// reading leaves the previous table, grid and combos untouched.
			depotsTable = this.ReadTable(csv);

			//initialise the input grid settings

			this.gridDepots.DataSource = null;
			// Columns are cleared between unbinding and rebinding so the grid builds its columns
			// from the new table's schema. Without this, columns from the previous file would
			// stay.
			this.gvDepots.Columns.Clear();
			this.gridDepots.DataSource = depotsTable;

			// The required ID and X combos get no blank entry, so any selection in them is a real
			// column.
			this.cboDepotId.DataSource = this.GetColumnList(depotsTable, false);
			this.cboDepotX.DataSource = this.GetColumnList(depotsTable, false);

			this.cboDepotField6.DataSource = this.GetColumnList(depotsTable, true);
			this.cboDepotField7.DataSource = this.GetColumnList(depotsTable, true);
			this.cboDepotField5.DataSource = this.GetColumnList(depotsTable, true);
			this.cboDepotField3.DataSource = this.GetColumnList(depotsTable, true);
			this.cboDepotField4.DataSource = this.GetColumnList(depotsTable, true);

			// Prefix matching ignores case. "Location ID" is tried first. The bare "ID" fallback
			// also matches any column whose name starts with those letters, such as "IDX".
			ucTransportationScheduling.SelectColumn(this.cboDepotId, "Location ID");
			if(this.cboDepotId.SelectedIndex == -1)
				ucTransportationScheduling.SelectColumn(this.cboDepotId, "ID");

			ucTransportationScheduling.SelectColumn(this.cboDepotX, "Location X");
			if(this.cboDepotX.SelectedIndex == -1)
				ucTransportationScheduling.SelectColumn(this.cboDepotX, "X");
		}

		/// <summary>
		/// Follows the same steps as LoadDepots for the call-point table, and also rebuilds the
		/// extra and option combos.
		/// </summary>
		private void LoadCallPoints(CsvFile csv) {
			if(csv == null)
				return;

			callPointsTable = this.ReadTable(csv);

			//initialise the input grid settings

			this.gridCallPoints.DataSource = null;
			// Cleared between unbinding and rebinding for the same reason as in LoadDepots.
			this.gvCallPoints.Columns.Clear();
			this.gridCallPoints.DataSource = callPointsTable;

			this.cboCallPointId.DataSource = this.GetColumnList(callPointsTable, false);
			this.cboCallPointX.DataSource = this.GetColumnList(callPointsTable, false);

			this.cboCallPointField6.DataSource = this.GetColumnList(callPointsTable, true);
			this.cboCallPointField7.DataSource = this.GetColumnList(callPointsTable, true);
			this.cboCallPointField5.DataSource = this.GetColumnList(callPointsTable, true);
			this.cboCallPointField4.DataSource = this.GetColumnList(callPointsTable, true);

			this.cboCallPointExtra.DataSource = this.GetColumnList(callPointsTable, true);
			this.cboCallPointOption.DataSource = this.GetColumnList(callPointsTable, true);

			ucTransportationScheduling.SelectColumn(this.cboCallPointId, "Location ID");
			if(this.cboCallPointId.SelectedIndex == -1)
				ucTransportationScheduling.SelectColumn(this.cboCallPointId, "ID");

			ucTransportationScheduling.SelectColumn(this.cboCallPointX, "Location X");
			if(this.cboCallPointX.SelectedIndex == -1)
				ucTransportationScheduling.SelectColumn(this.cboCallPointX, "X");

		}

		private DataTable ReadTable(CsvFile csv) {
			// Clone copies only the schema. Rows are pulled one by one from the reader, so the
			// result holds every row the reader yields from its current position.
			DataTable dt = csv.DataTable.Clone();

			// A null from Read ends the loop. CurrentRow is read only after a successful Read, and
			// Rows.Add with the item array creates a new row owned by the result table.
			while(csv.Read() != null)
				dt.Rows.Add(csv.CurrentRow.ItemArray);

			return dt;
		}

		/// <summary>
		/// For example, with columns Name, Location ID and Site, the call with "Location ID"
		/// selects the second column. With columns ID and X it finds nothing, and the caller's
		/// retry with "ID" then picks the first column.
		/// </summary>
		private static void SelectColumn(ComboBox cb, string v) {
			// The first column in list order whose name starts with the text wins. The null check
			// skips entries that are not columns.
			foreach(DataColumn x in cb.Items) {
				// The blank placeholder has an empty name, so it never matches a non-empty prefix.
				if(x != null)
					if(x.ColumnName.StartsWith(v, StringComparison.CurrentCultureIgnoreCase)) {
						cb.SelectedItem = x;
						return;
					}
			}

			// With no match the combo is left unselected, which is what the caller's -1 fallback
			// test relies on.
			cb.SelectedIndex = -1;
		}

		/// <summary>
		/// Only fully checked items count, and indeterminate ones are skipped. With nothing checked
		/// the result is an empty array.
		/// </summary>
		private int[] GetCheckedIndices(CheckedComboBoxEdit cb) {
			List<int> ci = new List<int>();
			for(int index = 0; index < cb.Properties.Items.Count; index++) {
				if(cb.Properties.Items[index].CheckState == CheckState.Checked)
					ci.Add(index);
			}

			return ci.ToArray();
		}

		/// <summary>
		/// using accepts a null reader, so a cancelled or failed load disposes nothing. On the
		/// results tab no dialog is shown at all.
		/// </summary>
		private void mnuLoadCsv_Click(object sender, EventArgs e) {
			if(this.tabData.SelectedTabPage == this.tabDepots) {
				using(CsvFile csv = this.LoadCsv())
					this.LoadDepots(csv);
			} else if(this.tabData.SelectedTabPage == this.tabCallPoints) {
				using(CsvFile csv = this.LoadCsv())
					this.LoadCallPoints(csv);
			}
		}

		/// <summary>
		/// Cancelling the dialog does nothing. The chosen file is created or overwritten only when
		/// there is a table to write.
		/// </summary>
		public void SaveCSV() {
			SaveFileDialog ofd = new SaveFileDialog();
			ofd.Title = "Select CSV output File";
			ofd.Filter = "Comma Separated Files|*.csv";

			if(ofd.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
				DataTable dt;

				// The table saved follows the active tab. For results, the cast yields null when
				// the grid is bound to something other than a DataTable, and the user is then told
				// there is nothing to save.
				if(this.tabData.SelectedTabPage == this.tabDepots)
					dt = gridDepots.DataSource as DataTable;
				else if(this.tabData.SelectedTabPage == this.tabCallPoints)
					dt = gridCallPoints.DataSource as DataTable;
				else
					dt = gridResults.DataSource as DataTable;

				if(dt == null)
					MessageBox.Show("No data to save");
				else {
					// Every column is written in ordinal order. For example, a table with three
					// columns gives the indices {0, 1, 2}.
					int[] columns = new int[dt.Columns.Count];

					for(int i = 0; i < dt.Columns.Count; i++)
						columns[i] = i;

					dt.WriteCSV(columns, File.CreateText(ofd.FileName));
				}
			}
		}

		private void mnuSaveCsv_Click(object sender, EventArgs e) {
			this.SaveCSV();
		}

		/// <summary>
		/// Written by OnCancelVisible and returned by GetCancelVisibility. It starts false.
		/// </summary>
		bool visible;

		protected void OnCancelVisible(bool visible) {
			this.visible = visible; }


		/// <summary>
		/// Cleared at the start of each mnuRun_Click and set by Cancel.
		/// </summary>
		bool cancelled;
		public void Cancel() {
			router.CancelRouting();
			// Routing is asked to stop first. The flag only records that a cancel was requested.
			cancelled = true;
		}

		/// <summary>
		/// Clipboard text replaces the table on the active input tab, going through the same load
		/// methods as a CSV file.
		/// </summary>
		private void PasteFromClipboard() {
			// GetText yields an empty string when the clipboard holds no text, and the blank test
			// below catches that.
			string txt = Clipboard.GetText();
			if(string.IsNullOrWhiteSpace(txt)) {
				ucRoutingPresentation.ShowError("No text on the clipboard");
				return;
			}

			// Confirmation is asked only when the active tab already holds rows. An empty or
			// unloaded table is replaced silently.
			if(((this.tabData.SelectedTabPage == this.tabDepots) && (depotsTable != null) && (depotsTable.Rows.Count > 0)) || ((this.tabData.SelectedTabPage == this.tabCallPoints) && (callPointsTable != null) && (callPointsTable.Rows.Count > 0))) {
				if(MessageBox.Show("Are you sure you wish to overwrite the currently loaded data with the contents of the clipboard?", "Overwrite contents", MessageBoxButtons.YesNo) != DialogResult.Yes)
					return;
			}

			try {
				// Clipboard text is re-encoded as UTF-8 bytes so the CSV reader can treat it like
				// a file stream.
				MemoryStream ms = new MemoryStream(new UTF8Encoding().GetBytes(txt));

				using(CsvFile csv = new CsvFile()) {
					csv.Open(ms, 512000);

					// The target table follows the active tab. On the results tab the parsed data
					// is discarded.
					if(this.tabData.SelectedTabPage == this.tabDepots)
						this.LoadDepots(csv);
					else if(this.tabData.SelectedTabPage == this.tabCallPoints)
						this.LoadCallPoints(csv);
				}
			} catch(Exception x) {
				// Errors from opening, parsing and loading all reach this one message.
				ucRoutingPresentation.ShowError("Could not load data from clipboard. They data may not be in a tabular format.\n\n" + x.Message);
			}
		}

		private void mnuPaste_Click(object sender, System.EventArgs e) {
			this.PasteFromClipboard();
		}

		/// <summary>
		/// The branch below always replaces the first assignment, and the results view is the
		/// fallback for any other tab. The header option stays set on the view until the next copy
		/// changes it, and the copy takes the view's selected rows.
		/// </summary>
		private void mnuCopyWithHeaders_Click(object sender, System.EventArgs e) {
			DevExpress.XtraGrid.Views.Grid.GridView gv = this.gvDepots;

			if(this.tabData.SelectedTabPage == this.tabDepots)
				gv = this.gvDepots;
			else if(this.tabData.SelectedTabPage == this.tabCallPoints)
				gv = this.gvCallPoints;
			else
				gv = this.gvResults;

			gv.OptionsBehavior.CopyToClipboardWithColumnHeaders = true;

			gv.CopyToClipboard();
		}

		/// <summary>
		/// Chooses the view the same way as the copy with headers. Only the header option differs.
		/// </summary>
		private void mnuCopyWithoutHeaders_Click(object sender, System.EventArgs e) {
			DevExpress.XtraGrid.Views.Grid.GridView gv = this.gvDepots;

			if(this.tabData.SelectedTabPage == this.tabDepots)
				gv = this.gvDepots;
			else if(this.tabData.SelectedTabPage == this.tabCallPoints)
				gv = this.gvCallPoints;
			else
				gv = this.gvResults;

			gv.OptionsBehavior.CopyToClipboardWithColumnHeaders = false;

			gv.CopyToClipboard();
		}

		/// <summary>
		/// The prefix itself is returned when no column already has that name.
		/// </summary>
		private string GetUniqueColumnName(DataTable dt, string fieldPrefix) {
			string w = fieldPrefix;

			// Suffixes are tried until a free name is found. For example, with "Trip" and "Trip-1"
			// taken, "Trip" returns "Trip-2".
			for(int i = 1; dt.Columns.Contains(w); i++)
				w = fieldPrefix + "-" + i.ToString();

			return w;
		}

		/// <summary>
		/// Maps a column combo to the ordinal of the chosen column. Returns -1 when nothing usable
		/// is chosen.
		/// </summary>
		int GetColumnIndex(ComboBox cb) {
			DataColumn dc = cb.SelectedItem as DataColumn;

			if(dc == null)
				return -1;

			// The blank placeholder that GetColumnList adds has no column name, so choosing it
			// counts as "no column", the same as having no selection.
			if(dc.ColumnName == string.Empty)
				return -1;

			// The lists are rebuilt on every load, so the ordinal refers to the current table. For
			// example, with columns ID, X and Demand, choosing Demand gives 2.
			return dc.Ordinal;
		}


		 /// <summary>
		 /// The handlers here pass an empty string as the guid.
		 /// </summary>
		 public delegate void CreateLayerDelegate(DataTable dt, string description, string guid);

		 /// <summary>
		 /// Raised on the UI thread by the two layer menu handlers, each passing a freshly built
		 /// table.
		 /// </summary>
		 public event CreateLayerDelegate OnCreateLayer;


		/// <summary>
		/// Builds a trips table from the bound result and hands it to OnCreateLayer subscribers.
		/// Build errors are reported in a message box instead of being thrown.
		/// </summary>
		private void mnuTripsLayer_Click(object sender, System.EventArgs e) {
			// Layers and reordering work only on an optimisation result bound as Depots. Any other
			// data source is reported as "No Data".
			Depots d = this.gridResults.DataSource as Depots;

			if(d == null) {
				MessageBox.Show("No Data");
				return;
			}

			try {
				DataTable dt = d.BuildTripsTable();
				// With no subscriber the table is built but not handed on.
				this.OnCreateLayer?.Invoke(dt, "Depot Trips", string.Empty);
			} catch(Exception x) {
				MessageBox.Show("An error occurred saving results: " + x.Message);
			}
		}

		private void mnuReorder_Click(object sender, System.EventArgs e) {
			Depots d = this.gridResults.DataSource as Depots;

			if(d == null) {
				MessageBox.Show("No Data");
				return;
			}

			// Reordering uses the shift time currently in the box, not the one stored with the
			// results. The grid is then refreshed because the same object is reordered in place.
			d.ShiftTime = (double) this.numShiftTime.Value;
			d.OrderRoutes();

			this.gridResults.RefreshDataSource();
		}

		#region Execution

		/// <summary>
		/// Puts a model on screen, both after a load failure and after reading saved results. The
		/// run fields are set before the grid is rebound.
		/// </summary>
		private void DisplayDepots(Depots d) {
			this.dteStarted.EditValue = d.Started;
			this.dteEnded.EditValue = d.Ended;
			
			this.txtUser.Text = d.User;
			this.txtMachine.Text = d.Machine;

			// Rebinding raises gvResults.DataSourceChanged, and grid_DataSourceChanged handles it
			// by dropping and formatting columns.
			this.gridResults.DataSource = d;

			// The stored shift time must lie within the box's minimum and maximum, or setting
			// Value throws.
			this.numShiftTime.Value = (decimal) d.ShiftTime;

			this.gvResults.GroupPanelText = d.Error;
			// The group panel is shown only when there is an error, and it then carries the error
			// text.
			this.gvResults.OptionsView.ShowGroupPanel = !string.IsNullOrWhiteSpace(d.Error);
		}

		sealed class RunContext {
			public Stopwatch Clock;
			public OptimizationContext Optimization;
		}

		sealed partial class OptimizationContext {
			/// <summary>
			/// mnuRun_Click sets it to this control when the context is created.
			/// </summary>
			public ucTransportationScheduling owner;
			/// <summary>
			/// Built and loaded on the UI thread before the background task starts.
			/// </summary>
			public Depots depots;
			/// <summary>
			/// True only when the second optimise-variable entry is selected.
			/// </summary>
			public bool useAlternateMode;
			/// <summary>
			/// Both weights are snapshots taken from their boxes when the run starts.
			/// </summary>
			public double costWeight;
			public double timeWeight;

		}

		/// <summary>
		/// The steps run in order: reset the cancel flag, check the network, resolve the columns,
		/// read the weights and mode, build and load the model, then start the background run. An
		/// early return leaves the results grid as it was, except after a load failure, which shows
		/// the failed model.
		/// </summary>
		private void mnuRun_Click(object sender, System.EventArgs e) {
			OptimizationContext context = new OptimizationContext();
			context.owner = this;

			this.cancelled = false;

			// An empty network is rejected before any column is read, so no model is built and no
			// background run starts.
			if(router.NodeCount == 0) {
				MessageBox.Show("No network available for optimisation");
				return;
			}

			// The ID and X combos have items only after their table is loaded. The -1 test below
			// therefore also ensures both tables exist before Depots.Load sees them.
			var depotIdCol = this.GetColumnIndex(this.cboDepotId);
			var depotXCol = this.GetColumnIndex(this.cboDepotX);
			var destsIdCol = this.GetColumnIndex(this.cboCallPointId);
			var destsXCol = this.GetColumnIndex(this.cboCallPointX);
			
			// Only the ID and X columns are required. All other field combos may stay blank and
			// reach Depots.Load as -1.
			if(depotIdCol == -1 || depotXCol == -1 || destsIdCol == -1 || destsXCol == -1) {
				MessageBox.Show("At least one location input column and one work destination column has not been selected.");
				return;
			}

			context.costWeight = System.Convert.ToDouble(this.numCostWeight.Value);
			context.timeWeight = System.Convert.ToDouble(this.numTimeWeight.Value);

			// Only index 1 switches the mode. Any other index, including -1, runs the first
			// variable.
			context.useAlternateMode = (this.cboOptimiseVariable.SelectedIndex == 1);
			// A fresh model is created for every run. The bound results stay as they are unless
			// DisplayDepots is called.
			context.depots = new Depots();
			context.depots.ShiftTime = (double) this.numShiftTime.Value;

			// Start time, user and machine are stamped on the model and shown at once. The end
			// time is cleared until a result arrives.
			context.depots.Started = DateTime.Now;
			context.depots.User = Environment.UserName;
			context.depots.Machine = Environment.MachineName;

			this.dteEnded.EditValue = null;
			this.dteStarted.EditValue = context.depots.Started;
			this.txtUser.Text = context.depots.User;
			this.txtMachine.Text = context.depots.Machine;

			try {
				// The arguments are positional. Depot fields go in the order 3, 4, 5, 6, 7, but
				// call-point fields go in the order 6, 7, 4, 5, then extra and option. Swapping
				// combos here changes which input each column feeds.
				context.depots.Load(depotsTable, depotIdCol, depotXCol, this.GetColumnIndex(this.cboDepotField3), this.GetColumnIndex(this.cboDepotField4), this.GetColumnIndex(this.cboDepotField5), this.GetColumnIndex(this.cboDepotField6), this.GetColumnIndex(this.cboDepotField7), callPointsTable, destsIdCol, destsXCol, this.GetColumnIndex(this.cboCallPointField6), this.GetColumnIndex(this.cboCallPointField7), this.GetColumnIndex(this.cboCallPointField4), this.GetColumnIndex(this.cboCallPointField5), this.GetColumnIndex(this.cboCallPointExtra), this.GetColumnIndex(this.cboCallPointOption));
			} catch(Exception ex) {
				// The message is stored on the model, so DisplayDepots shows it in the group panel
				// and the failure log records it.
				context.depots.Error = ex.Message;
				MessageBox.Show("An error occurred loading model: " + ex.Message);

				this.DisplayDepots(context.depots);
				LogFailure(context.depots);

				return;
			}

			// The optimisation runs on a thread-pool task. Everything it needs has already been
			// copied into the context, so the run does not read the settings controls again.
			Task.Factory.StartNew(context.Run);
		}

		#region Serialisation		

		/// <summary>
		/// mnuRun_Click calls it after storing the load error on the model. The log file's path
		/// comes from Logging.GetLogFile.
		/// </summary>
		private static void LogFailure(Depots d) {
			try {
				// Any failure while writing the log is swallowed, so logging cannot replace the
				// load error the user has already seen.
				using(XmlWriter sw = XmlWriter.Create(Logging.GetLogFile("SchedulingFailureLog", "SchedulingInterrupted", "xml"))) {
					d.WriteXml(sw);
				}
			}
			catch(Exception) { }
		}

		#endregion

		#endregion

		#region Pivot Grid

		/// <summary>
		/// Pivots the depot table whichever tab is active, using the row, column and result indices
		/// the dialog returns. Errors from the pivot or from creating the sheet are reported, not
		/// thrown.
		/// </summary>
		private void mnuPivot_Click(object sender, EventArgs e) {
			ExcelOutput.frmPivotData fpt = new RoutingDBControls.ExcelOutput.frmPivotData();
			fpt.DataTable = this.depotsTable;

			if(fpt.ShowDialog(this) == DialogResult.OK) {
				try {
					object[,] od = this.depotsTable.Pivot(fpt.RowIndex, fpt.ColIndex, fpt.ResultIndex);
					ucRoutingPresentation.CreateSheet(od, fpt.SheetName);
				} catch(Exception x) {
					MessageBox.Show("An error occurred generating pivot table: " + x.Message);
				}
			}
		}

		#endregion

		#region IRoutingControl Members

		/// <summary>
		/// Returns whatever OnCancelVisible last stored.
		/// </summary>
		public bool GetCancelVisibility() {
			return this.visible;
		}

		
		/// <summary>
		/// Reads a static property, so every instance reports the same status.
		/// </summary>
		public string GetStatusText() {
			return OptimizeTransportation.Status;
		}

		public int GetProgress() {
			if(!OptimizeTransportation.Busy)
				return 0;

			// ProgressPerc is a fraction, so 0.425 reports 42. The cast truncates, and 0 is
			// reported whenever no optimisation is busy.
			return (int) (OptimizeTransportation.ProgressPerc * 100.0);
		}

		#endregion

		#region Grids

		/// <summary>
		/// The designer wires the DataSourceChanged events of all three grid views to this handler,
		/// so sender is one of those views.
		/// </summary>
		private void grid_DataSourceChanged(object sender, EventArgs e) {
			GridView gv = sender as GridView;
			List<DevExpress.XtraGrid.Columns.GridColumn> removeList;

			var z = new System.Globalization.NumberFormatInfo() {
				NumberDecimalSeparator = "."
			};

			removeList = new List<DevExpress.XtraGrid.Columns.GridColumn>();
			foreach(DevExpress.XtraGrid.Columns.GridColumn c in gv.Columns) {
				// Columns of type DataRow are dropped from the view. Every other column gets a
				// number format with "." as the decimal separator, whatever the user's culture.
				if(c.ColumnType == typeof(DataRow))
					removeList.Add(c);
				else
					c.DisplayFormat.Format = z;
			}

			// Removal happens after the loop because the column collection cannot change while it
			// is being enumerated.
			foreach(DevExpress.XtraGrid.Columns.GridColumn c in removeList)
				gv.Columns.Remove(c);
		}

		private void cmsGrid_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
			// Load and paste act only on the input tables, so they are disabled on the results
			// tab. Result save and load are shown only there.
			this.mnuLoadCsv.Enabled = (this.tabData.SelectedTabPage != this.tabResults);
			this.mnuPaste.Enabled = (this.tabData.SelectedTabPage != this.tabResults);
			this.mnuSaveResults.Visible = (this.tabData.SelectedTabPage == this.tabResults);
			this.mnuLoadResults.Visible = (this.tabData.SelectedTabPage == this.tabResults);
		}

		private void ucTransportationScheduling_Load(object sender, System.EventArgs e) {
			
		}

		/// <summary>
		/// Results read from a file replace the bound model and the start, end, user, machine and
		/// shift-time fields through DisplayDepots. The input tables and column mappings are left
		/// alone.
		/// </summary>
		private void mnuLoadResults_Click(object sender, System.EventArgs e) {
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Title = "Select Depot scheduling data XML file to load";
			ofd.Filter = "NorraLin Depot Scheduling data | *.magrs";
			ofd.DefaultExt = "magrs";

			if(ofd.ShowDialog() == DialogResult.OK) {
				try {
					Depots d = new Depots();
					XmlDocument doc = new XmlDocument();
					doc.Load(ofd.FileName);
					// The results are shown only after the whole document has been read. A parse
					// error leaves the current results in place.
					d.ReadXml(doc.DocumentElement);

					this.DisplayDepots(d);
				} catch(Exception x) {
					MessageBox.Show("Could not load the depot results: " + x.Message);
				}
			}
		}

		/// <summary>
		/// Saves whichever model is bound, including one shown after a load failure or read from a
		/// file.
		/// </summary>
		private void mnuSaveResults_Click(object sender, System.EventArgs e) {
			Depots d = this.gridResults.DataSource as Depots;

			if(d == null) {
				MessageBox.Show("There are currently no results to save");
				return;
			}

			SaveFileDialog sfd = new SaveFileDialog();
			sfd.Title = "Select Depot scheduling data XML file to save to";
			sfd.Filter = "NorraLin Depot Scheduling data | *.magrs";
			sfd.DefaultExt = "magrs";

			if(sfd.ShowDialog() == DialogResult.OK) {
				try {
					// The using block also disposes the writer. The explicit Close flushes first,
					// and a second close from the dispose does nothing more.
					using(XmlWriter sw = XmlTextWriter.Create(sfd.FileName)) {
						d.WriteXml(sw);
						sw.Close();
					}
				} catch(Exception x) {
					MessageBox.Show("Could not save the depot results: " + x.Message);
				}
			}
		}

		/// <summary>
		/// Follows the same pattern as mnuTripsLayer_Click, but builds a call-points table.
		/// </summary>
		private void mnuCallPointsLayer_Click(object sender, System.EventArgs e) {
			Depots d = this.gridResults.DataSource as Depots;

			if(d == null) {
				MessageBox.Show("No Data");
				return;
			}

			try {
				DataTable dt = d.BuildCallPointsTable();
				this.OnCreateLayer?.Invoke(dt, "Call Points", string.Empty);
			} catch(Exception x) {
				MessageBox.Show("An error occurred saving results: " + x.Message);
			}
		}

		#endregion

		/// <summary>
		/// The container holds the tooltip and the context menu, and base.Dispose then handles the
		/// child controls.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Builds and places every control. The column combos are drop-down lists, so only listed
		/// columns can be chosen. All three views are read-only with sorting and grouping turned
		/// off, so rows show in load order. One context menu serves all three grids, all three
		/// views share grid_DataSourceChanged, and the tab control starts on the depots page.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucTransportationScheduling));
			this.cboOptimiseVariable = new System.Windows.Forms.ComboBox();
			this.numThreads = new System.Windows.Forms.NumericUpDown();
			this.lblThreads = new System.Windows.Forms.Label();
			this.cboDepotX = new System.Windows.Forms.ComboBox();
			this.lblDepotSpacer = new System.Windows.Forms.Label();
			this.cboDepotId = new System.Windows.Forms.ComboBox();
			this.lblDepots = new System.Windows.Forms.Label();
			this.gridDepots = new DevExpress.XtraGrid.GridControl();
			this.cmsGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuLoadCsv = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCopyWithHeaders = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCopyWithoutHeaders = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSaveCsv = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuPivot = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuLoadResults = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSaveResults = new System.Windows.Forms.ToolStripMenuItem();
			this.gvDepots = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.cboCallPointX = new System.Windows.Forms.ComboBox();
			this.lblCallPointSpacer = new System.Windows.Forms.Label();
			this.cboCallPointId = new System.Windows.Forms.ComboBox();
			this.lblCallPoints = new System.Windows.Forms.Label();
			this.gridCallPoints = new DevExpress.XtraGrid.GridControl();
			this.gvCallPoints = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.dteEnded = new DevExpress.XtraEditors.DateEdit();
			this.dteStarted = new DevExpress.XtraEditors.DateEdit();
			this.txtMachine = new System.Windows.Forms.TextBox();
			this.lblMachine = new System.Windows.Forms.Label();
			this.txtUser = new System.Windows.Forms.TextBox();
			this.lblUser = new System.Windows.Forms.Label();
			this.lblEnded = new System.Windows.Forms.Label();
			this.lblStarted = new System.Windows.Forms.Label();
			this.gridResults = new DevExpress.XtraGrid.GridControl();
			this.gvResults = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.tlpSettings = new System.Windows.Forms.TableLayoutPanel();
			this.lblIdHeader = new System.Windows.Forms.Label();
			this.lblXHeader = new System.Windows.Forms.Label();
			this.cboDepotField3 = new System.Windows.Forms.ComboBox();
			this.cboDepotField4 = new System.Windows.Forms.ComboBox();
			this.cboDepotField5 = new System.Windows.Forms.ComboBox();
			this.lblField3Header = new System.Windows.Forms.Label();
			this.lblField4Header = new System.Windows.Forms.Label();
			this.lblField5Header = new System.Windows.Forms.Label();
			this.cboCallPointField5 = new System.Windows.Forms.ComboBox();
			this.lblCallPointField3 = new System.Windows.Forms.Label();
			this.cboCallPointField4 = new System.Windows.Forms.ComboBox();
			this.lblField6Header = new System.Windows.Forms.Label();
			this.cboDepotField6 = new System.Windows.Forms.ComboBox();
			this.cboCallPointField6 = new System.Windows.Forms.ComboBox();
			this.lblField7Header = new System.Windows.Forms.Label();
			this.cboDepotField7 = new System.Windows.Forms.ComboBox();
			this.cboCallPointField7 = new System.Windows.Forms.ComboBox();
			this.lblShiftTime = new System.Windows.Forms.Label();
			this.numShiftTime = new System.Windows.Forms.NumericUpDown();
			this.lblCallPointExtra = new System.Windows.Forms.Label();
			this.cboCallPointExtra = new System.Windows.Forms.ComboBox();
			this.lblWeights = new System.Windows.Forms.Label();
			this.numCostWeight = new System.Windows.Forms.NumericUpDown();
			this.numTimeWeight = new System.Windows.Forms.NumericUpDown();
			this.lblCallPointOption = new System.Windows.Forms.Label();
			this.cboCallPointOption = new System.Windows.Forms.ComboBox();
			this.lblOptimiseVariable = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.menuStrip = new System.Windows.Forms.MenuStrip();
			this.mnuOptimise = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRun = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuReorder = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuLayers = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTripsLayer = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCallPointsLayer = new System.Windows.Forms.ToolStripMenuItem();
			this.tabData = new DevExpress.XtraTab.XtraTabControl();
			this.tabDepots = new DevExpress.XtraTab.XtraTabPage();
			this.tabCallPoints = new DevExpress.XtraTab.XtraTabPage();
			this.tabResults = new DevExpress.XtraTab.XtraTabPage();
			((System.ComponentModel.ISupportInitialize)(this.numThreads)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridDepots)).BeginInit();
			this.cmsGrid.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gvDepots)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridCallPoints)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gvCallPoints)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dteEnded.Properties.CalendarTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dteEnded.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dteStarted.Properties.CalendarTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dteStarted.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridResults)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gvResults)).BeginInit();
			this.tlpSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numShiftTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numCostWeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numTimeWeight)).BeginInit();
			this.menuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tabData)).BeginInit();
			this.tabData.SuspendLayout();
			this.tabDepots.SuspendLayout();
			this.tabCallPoints.SuspendLayout();
			this.tabResults.SuspendLayout();
			this.SuspendLayout();
			//
			// cboOptimiseVariable
			//
			this.cboOptimiseVariable.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cboOptimiseVariable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboOptimiseVariable.FormattingEnabled = true;
			this.cboOptimiseVariable.Items.AddRange(new object[] {
			StringTable.gf(-1931706797),
			StringTable.gf(-1931706378)});
			this.cboOptimiseVariable.Location = new System.Drawing.Point(631, 97);
			this.cboOptimiseVariable.Name = StringTable.gf(-1931725491);
			this.cboOptimiseVariable.Size = new System.Drawing.Size(102, 21);
			this.cboOptimiseVariable.TabIndex = 50;
			//
			// numThreads
			//
			this.numThreads.Location = new System.Drawing.Point(91, 97);
			this.numThreads.Maximum = new decimal(new int[] {
			32,
			0,
			0,
			0});
			this.numThreads.Name = StringTable.gf(-1931725465);
			this.numThreads.Size = new System.Drawing.Size(41, 20);
			this.numThreads.TabIndex = 49;
			this.toolTip.SetToolTip(this.numThreads, StringTable.gf(-1931658329));
			this.numThreads.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			//
			// lblThreads
			//
			this.lblThreads.AutoSize = true;
			this.lblThreads.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblThreads.Location = new System.Drawing.Point(3, 94);
			this.lblThreads.Name = StringTable.gf(-1931725464);
			this.lblThreads.Size = new System.Drawing.Size(82, 27);
			this.lblThreads.TabIndex = 48;
			this.lblThreads.Text = StringTable.gf(-1931658413);
			this.lblThreads.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// cboDepotX
			//
			this.cboDepotX.DisplayMember = StringTable.gf(-1931713802);
			this.cboDepotX.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cboDepotX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDepotX.FormattingEnabled = true;
			this.cboDepotX.Location = new System.Drawing.Point(199, 16);
			this.cboDepotX.Name = StringTable.gf(-1931658422);
			this.cboDepotX.Size = new System.Drawing.Size(102, 21);
			this.cboDepotX.TabIndex = 46;
			//
			// lblDepotSpacer
			//
			this.lblDepotSpacer.AutoSize = true;
			this.lblDepotSpacer.Location = new System.Drawing.Point(169, 20);
			this.lblDepotSpacer.Name = StringTable.gf(-1931712933);
			this.lblDepotSpacer.Size = new System.Drawing.Size(0, 13);
			this.lblDepotSpacer.TabIndex = 45;
			//
			// cboDepotId
			//
			this.cboDepotId.DisplayMember = StringTable.gf(-1931713802);
			this.cboDepotId.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cboDepotId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDepotId.FormattingEnabled = true;
			this.cboDepotId.Location = new System.Drawing.Point(91, 16);
			this.cboDepotId.Name = StringTable.gf(-1931658371);
			this.cboDepotId.Size = new System.Drawing.Size(102, 21);
			this.cboDepotId.TabIndex = 44;
			//
			// lblDepots
			//
			this.lblDepots.AutoSize = true;
			this.lblDepots.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblDepots.Location = new System.Drawing.Point(3, 13);
			this.lblDepots.Name = StringTable.gf(-1931713959);
			this.lblDepots.Size = new System.Drawing.Size(82, 27);
			this.lblDepots.TabIndex = 43;
			this.lblDepots.Text = StringTable.gf(-1931658388);
			this.lblDepots.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// gridDepots
			//
			this.gridDepots.ContextMenuStrip = this.cmsGrid;
			this.gridDepots.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridDepots.Location = new System.Drawing.Point(0, 0);
			this.gridDepots.MainView = this.gvDepots;
			this.gridDepots.Name = StringTable.gf(-1931659211);
			this.gridDepots.Size = new System.Drawing.Size(741, 351);
			this.gridDepots.TabIndex = 42;
			this.gridDepots.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gvDepots});
			//
			// cmsGrid
			//
			this.cmsGrid.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.cmsGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuPaste,
			this.mnuLoadCsv,
			this.mnuSeparator1,
			this.mnuCopy,
			this.mnuSaveCsv,
			this.mnuSeparator2,
			this.mnuPivot,
			this.mnuLoadResults,
			this.mnuSaveResults});
			this.cmsGrid.Name = StringTable.gf(-1931725311);
			this.cmsGrid.Size = new System.Drawing.Size(203, 282);
			this.cmsGrid.Opening += new System.ComponentModel.CancelEventHandler(this.cmsGrid_Opening);
			//
			// mnuPaste
			//
			this.mnuPaste.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.gf(-1931725264))));
			this.mnuPaste.Name = StringTable.gf(-1931725267);
			this.mnuPaste.Size = new System.Drawing.Size(202, 38);
			this.mnuPaste.Text = StringTable.gf(-1931725220);
			this.mnuPaste.Click += new System.EventHandler(this.mnuPaste_Click);
			//
			// mnuLoadCsv
			//
			this.mnuLoadCsv.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.gf(-1931725197))));
			this.mnuLoadCsv.Name = StringTable.gf(-1931725202);
			this.mnuLoadCsv.Size = new System.Drawing.Size(202, 38);
			this.mnuLoadCsv.Text = StringTable.gf(-1931724909);
			this.mnuLoadCsv.Click += new System.EventHandler(this.mnuLoadCsv_Click);
			//
			// mnuSeparator1
			//
			this.mnuSeparator1.Name = StringTable.gf(-1931724928);
			this.mnuSeparator1.Size = new System.Drawing.Size(199, 6);
			//
			// mnuCopy
			//
			this.mnuCopy.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuCopyWithHeaders,
			this.mnuCopyWithoutHeaders});
			this.mnuCopy.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.gf(-1931724890))));
			this.mnuCopy.Name = StringTable.gf(-1931724853);
			this.mnuCopy.Size = new System.Drawing.Size(202, 38);
			this.mnuCopy.Text = StringTable.gf(-1931725038);
			//
			// mnuCopyWithHeaders
			//
			this.mnuCopyWithHeaders.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.mnuCopyWithHeaders.Name = StringTable.gf(-1931725046);
			this.mnuCopyWithHeaders.Size = new System.Drawing.Size(163, 22);
			this.mnuCopyWithHeaders.Text = StringTable.gf(-1931725015);
			this.mnuCopyWithHeaders.Click += new System.EventHandler(this.mnuCopyWithHeaders_Click);
			//
			// mnuCopyWithoutHeaders
			//
			this.mnuCopyWithoutHeaders.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.mnuCopyWithoutHeaders.Name = StringTable.gf(-1931724988);
			this.mnuCopyWithoutHeaders.Size = new System.Drawing.Size(163, 22);
			this.mnuCopyWithoutHeaders.Text = StringTable.gf(-1931724946);
			this.mnuCopyWithoutHeaders.Click += new System.EventHandler(this.mnuCopyWithoutHeaders_Click);
			//
			// mnuSaveCsv
			//
			this.mnuSaveCsv.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.gf(-1931726696))));
			this.mnuSaveCsv.Name = StringTable.gf(-1931726669);
			this.mnuSaveCsv.Size = new System.Drawing.Size(202, 38);
			this.mnuSaveCsv.Text = StringTable.gf(-1931726688);
			this.mnuSaveCsv.Click += new System.EventHandler(this.mnuSaveCsv_Click);
			//
			// mnuSeparator2
			//
			this.mnuSeparator2.Name = StringTable.gf(-1931726626);
			this.mnuSeparator2.Size = new System.Drawing.Size(199, 6);
			//
			// mnuPivot
			//
			this.mnuPivot.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.gf(-1931726604))));
			this.mnuPivot.Name = StringTable.gf(-1931726822);
			this.mnuPivot.Size = new System.Drawing.Size(202, 38);
			this.mnuPivot.Text = StringTable.gf(-1931726810);
			this.mnuPivot.Click += new System.EventHandler(this.mnuPivot_Click);
			//
			// mnuLoadResults
			//
			this.mnuLoadResults.Image = ((System.Drawing.Image)(ImageResources.BitmapResource34()));
			this.mnuLoadResults.Name = StringTable.gf(-1931664226);
			this.mnuLoadResults.Size = new System.Drawing.Size(202, 38);
			this.mnuLoadResults.Text = StringTable.gf(-1931664199);
			this.mnuLoadResults.Click += new System.EventHandler(this.mnuLoadResults_Click);
			//
			// mnuSaveResults
			//
			this.mnuSaveResults.Image = ((System.Drawing.Image)(ImageResources.BitmapResource47()));
			this.mnuSaveResults.Name = StringTable.gf(-1931664176);
			this.mnuSaveResults.Size = new System.Drawing.Size(202, 38);
			this.mnuSaveResults.Text = StringTable.gf(-1931664133);
			this.mnuSaveResults.Click += new System.EventHandler(this.mnuSaveResults_Click);
			//
			// gvDepots
			//
			this.gvDepots.DetailHeight = 182;
			this.gvDepots.FixedLineWidth = 1;
			this.gvDepots.GridControl = this.gridDepots;
			this.gvDepots.Name = StringTable.gf(-1931659226);
			this.gvDepots.OptionsBehavior.Editable = false;
			this.gvDepots.OptionsCustomization.AllowGroup = false;
			this.gvDepots.OptionsCustomization.AllowSort = false;
			this.gvDepots.OptionsSelection.MultiSelect = true;
			this.gvDepots.OptionsView.ShowFooter = true;
			this.gvDepots.OptionsView.ShowGroupPanel = false;
			this.gvDepots.PreviewIndent = 0;
			this.gvDepots.DataSourceChanged += new System.EventHandler(this.grid_DataSourceChanged);
			//
			// cboCallPointX
			//
			this.cboCallPointX.DisplayMember = StringTable.gf(-1931713802);
			this.cboCallPointX.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cboCallPointX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCallPointX.FormattingEnabled = true;
			this.cboCallPointX.Location = new System.Drawing.Point(199, 43);
			this.cboCallPointX.Name = StringTable.gf(-1931664366);
			this.cboCallPointX.Size = new System.Drawing.Size(102, 21);
			this.cboCallPointX.TabIndex = 54;
			//
			// lblCallPointSpacer
			//
			this.lblCallPointSpacer.AutoSize = true;
			this.lblCallPointSpacer.Location = new System.Drawing.Point(169, 47);
			this.lblCallPointSpacer.Name = StringTable.gf(-1931706902);
			this.lblCallPointSpacer.Size = new System.Drawing.Size(0, 13);
			this.lblCallPointSpacer.TabIndex = 53;
			//
			// cboCallPointId
			//
			this.cboCallPointId.DisplayMember = StringTable.gf(-1931713802);
			this.cboCallPointId.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cboCallPointId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCallPointId.FormattingEnabled = true;
			this.cboCallPointId.Location = new System.Drawing.Point(91, 43);
			this.cboCallPointId.Name = StringTable.gf(-1931664380);
			this.cboCallPointId.Size = new System.Drawing.Size(102, 21);
			this.cboCallPointId.TabIndex = 52;
			//
			// lblCallPoints
			//
			this.lblCallPoints.AutoSize = true;
			this.lblCallPoints.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblCallPoints.Location = new System.Drawing.Point(3, 40);
			this.lblCallPoints.Name = StringTable.gf(-1931707367);
			this.lblCallPoints.Size = new System.Drawing.Size(82, 27);
			this.lblCallPoints.TabIndex = 51;
			this.lblCallPoints.Text = StringTable.gf(-1931664330);
			this.lblCallPoints.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// gridCallPoints
			//
			this.gridCallPoints.ContextMenuStrip = this.cmsGrid;
			this.gridCallPoints.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridCallPoints.Location = new System.Drawing.Point(0, 0);
			this.gridCallPoints.MainView = this.gvCallPoints;
			this.gridCallPoints.Name = StringTable.gf(-1931659183);
			this.gridCallPoints.Size = new System.Drawing.Size(640, 274);
			this.gridCallPoints.TabIndex = 43;
			this.gridCallPoints.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gvCallPoints});
			//
			// gvCallPoints
			//
			this.gvCallPoints.DetailHeight = 182;
			this.gvCallPoints.FixedLineWidth = 1;
			this.gvCallPoints.GridControl = this.gridCallPoints;
			this.gvCallPoints.Name = StringTable.gf(-1931659196);
			this.gvCallPoints.OptionsBehavior.Editable = false;
			this.gvCallPoints.OptionsCustomization.AllowGroup = false;
			this.gvCallPoints.OptionsCustomization.AllowSort = false;
			this.gvCallPoints.OptionsSelection.MultiSelect = true;
			this.gvCallPoints.OptionsView.ShowAutoFilterRow = true;
			this.gvCallPoints.OptionsView.ShowFooter = true;
			this.gvCallPoints.PreviewIndent = 0;
			this.gvCallPoints.DataSourceChanged += new System.EventHandler(this.grid_DataSourceChanged);
			//
			// dteEnded
			//
			this.dteEnded.EditValue = null;
			this.dteEnded.Location = new System.Drawing.Point(244, 4);
			this.dteEnded.Name = StringTable.gf(-1931664347);
			this.dteEnded.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
			this.dteEnded.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.dteEnded.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.dteEnded.Properties.DisplayFormat.FormatString = StringTable.gf(-1931664299);
			this.dteEnded.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.dteEnded.Properties.EditFormat.FormatString = StringTable.gf(-1931664299);
			this.dteEnded.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.dteEnded.Properties.ReadOnly = true;
			this.dteEnded.Size = new System.Drawing.Size(132, 20);
			this.dteEnded.TabIndex = 53;
			//
			// dteStarted
			//
			this.dteStarted.EditValue = null;
			this.dteStarted.Location = new System.Drawing.Point(62, 3);
			this.dteStarted.Name = StringTable.gf(-1931664307);
			this.dteStarted.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
			this.dteStarted.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.dteStarted.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.dteStarted.Properties.DisplayFormat.FormatString = StringTable.gf(-1931664299);
			this.dteStarted.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.dteStarted.Properties.EditFormat.FormatString = StringTable.gf(-1931664299);
			this.dteStarted.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.dteStarted.Properties.ReadOnly = true;
			this.dteStarted.Size = new System.Drawing.Size(132, 20);
			this.dteStarted.TabIndex = 52;
			//
			// txtMachine
			//
			this.txtMachine.Enabled = false;
			this.txtMachine.Location = new System.Drawing.Point(576, 2);
			this.txtMachine.Name = StringTable.gf(-1931664259);
			this.txtMachine.Size = new System.Drawing.Size(100, 21);
			this.txtMachine.TabIndex = 51;
			//
			// lblMachine
			//
			this.lblMachine.AutoSize = true;
			this.lblMachine.Location = new System.Drawing.Point(520, 6);
			this.lblMachine.Name = StringTable.gf(-1931653024);
			this.lblMachine.Size = new System.Drawing.Size(50, 13);
			this.lblMachine.TabIndex = 50;
			this.lblMachine.Text = StringTable.gf(-1931664280);
			//
			// txtUser
			//
			this.txtUser.Enabled = false;
			this.txtUser.Location = new System.Drawing.Point(416, 2);
			this.txtUser.Name = StringTable.gf(-1931663973);
			this.txtUser.Size = new System.Drawing.Size(100, 21);
			this.txtUser.TabIndex = 49;
			//
			// lblUser
			//
			this.lblUser.AutoSize = true;
			this.lblUser.Location = new System.Drawing.Point(382, 6);
			this.lblUser.Name = StringTable.gf(-1931707898);
			this.lblUser.Size = new System.Drawing.Size(33, 13);
			this.lblUser.TabIndex = 48;
			this.lblUser.Text = StringTable.gf(-1931663989);
			//
			// lblEnded
			//
			this.lblEnded.AutoSize = true;
			this.lblEnded.Location = new System.Drawing.Point(200, 6);
			this.lblEnded.Name = StringTable.gf(-1931707315);
			this.lblEnded.Size = new System.Drawing.Size(41, 13);
			this.lblEnded.TabIndex = 46;
			this.lblEnded.Text = StringTable.gf(-1931663937);
			//
			// lblStarted
			//
			this.lblStarted.AutoSize = true;
			this.lblStarted.Location = new System.Drawing.Point(12, 7);
			this.lblStarted.Name = StringTable.gf(-1931720391);
			this.lblStarted.Size = new System.Drawing.Size(47, 13);
			this.lblStarted.TabIndex = 44;
			this.lblStarted.Text = StringTable.gf(-1931663968);
			//
			// gridResults
			//
			this.gridResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gridResults.ContextMenuStrip = this.cmsGrid;
			this.gridResults.Location = new System.Drawing.Point(8, 31);
			this.gridResults.MainView = this.gvResults;
			this.gridResults.Name = StringTable.gf(-1931659189);
			this.gridResults.Size = new System.Drawing.Size(656, 239);
			this.gridResults.TabIndex = 43;
			this.gridResults.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gvResults});
			//
			// gvResults
			//
			this.gvResults.DetailHeight = 182;
			this.gvResults.FixedLineWidth = 1;
			this.gvResults.GridControl = this.gridResults;
			this.gvResults.GroupPanelText = StringTable.gf(-1931727508);
			this.gvResults.Name = StringTable.gf(-1931650983);
			this.gvResults.OptionsBehavior.Editable = false;
			this.gvResults.OptionsCustomization.AllowGroup = false;
			this.gvResults.OptionsCustomization.AllowSort = false;
			this.gvResults.OptionsSelection.MultiSelect = true;
			this.gvResults.OptionsView.ShowFooter = true;
			this.gvResults.PreviewIndent = 0;
			this.gvResults.DataSourceChanged += new System.EventHandler(this.grid_DataSourceChanged);
			//
			// tlpSettings
			//
			this.tlpSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tlpSettings.ColumnCount = 8;
			this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.28163F));
			this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.28163F));
			this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.28163F));
			this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.28163F));
			this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.28163F));
			this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.28163F));
			this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.31019F));
			this.tlpSettings.Controls.Add(this.lblIdHeader, 1, 0);
			this.tlpSettings.Controls.Add(this.lblXHeader, 2, 0);
			this.tlpSettings.Controls.Add(this.cboDepotId, 1, 1);
			this.tlpSettings.Controls.Add(this.cboCallPointX, 2, 2);
			this.tlpSettings.Controls.Add(this.cboDepotX, 2, 1);
			this.tlpSettings.Controls.Add(this.cboCallPointId, 1, 2);
			this.tlpSettings.Controls.Add(this.numThreads, 1, 4);
			this.tlpSettings.Controls.Add(this.lblThreads, 0, 4);
			this.tlpSettings.Controls.Add(this.lblCallPoints, 0, 2);
			this.tlpSettings.Controls.Add(this.lblDepots, 0, 1);
			this.tlpSettings.Controls.Add(this.cboDepotField3, 3, 1);
			this.tlpSettings.Controls.Add(this.cboDepotField4, 4, 1);
			this.tlpSettings.Controls.Add(this.cboDepotField5, 5, 1);
			this.tlpSettings.Controls.Add(this.lblField3Header, 3, 0);
			this.tlpSettings.Controls.Add(this.lblField4Header, 4, 0);
			this.tlpSettings.Controls.Add(this.lblField5Header, 5, 0);
			this.tlpSettings.Controls.Add(this.cboCallPointField5, 5, 2);
			this.tlpSettings.Controls.Add(this.lblCallPointField3, 3, 2);
			this.tlpSettings.Controls.Add(this.cboCallPointField4, 4, 2);
			this.tlpSettings.Controls.Add(this.lblField6Header, 6, 0);
			this.tlpSettings.Controls.Add(this.cboDepotField6, 6, 1);
			this.tlpSettings.Controls.Add(this.cboCallPointField6, 6, 2);
			this.tlpSettings.Controls.Add(this.lblField7Header, 7, 0);
			this.tlpSettings.Controls.Add(this.cboDepotField7, 7, 1);
			this.tlpSettings.Controls.Add(this.cboCallPointField7, 7, 2);
			this.tlpSettings.Controls.Add(this.lblShiftTime, 0, 3);
			this.tlpSettings.Controls.Add(this.numShiftTime, 1, 3);
			this.tlpSettings.Controls.Add(this.lblCallPointExtra, 3, 3);
			this.tlpSettings.Controls.Add(this.cboCallPointExtra, 4, 3);
			this.tlpSettings.Controls.Add(this.lblWeights, 5, 3);
			this.tlpSettings.Controls.Add(this.numCostWeight, 6, 3);
			this.tlpSettings.Controls.Add(this.numTimeWeight, 7, 3);
			this.tlpSettings.Controls.Add(this.lblCallPointOption, 2, 4);
			this.tlpSettings.Controls.Add(this.cboCallPointOption, 3, 4);
			this.tlpSettings.Controls.Add(this.cboOptimiseVariable, 6, 4);
			this.tlpSettings.Controls.Add(this.lblOptimiseVariable, 5, 4);
			this.tlpSettings.Location = new System.Drawing.Point(7, 43);
			this.tlpSettings.Name = StringTable.gf(-1931707742);
			this.tlpSettings.RowCount = 6;
			this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpSettings.Size = new System.Drawing.Size(845, 138);
			this.tlpSettings.TabIndex = 57;
			//
			// lblIdHeader
			//
			this.lblIdHeader.AutoSize = true;
			this.lblIdHeader.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblIdHeader.Location = new System.Drawing.Point(91, 0);
			this.lblIdHeader.Name = StringTable.gf(-1931713928);
			this.lblIdHeader.Size = new System.Drawing.Size(102, 13);
			this.lblIdHeader.TabIndex = 44;
			this.lblIdHeader.Text = StringTable.gf(-1931659159);
			//
			// lblXHeader
			//
			this.lblXHeader.AutoSize = true;
			this.lblXHeader.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblXHeader.Location = new System.Drawing.Point(199, 0);
			this.lblXHeader.Name = StringTable.gf(-1931717347);
			this.lblXHeader.Size = new System.Drawing.Size(102, 13);
			this.lblXHeader.TabIndex = 45;
			this.lblXHeader.Text = StringTable.gf(-1931658869);
			//
			// cboDepotField3
			//
			this.cboDepotField3.DisplayMember = StringTable.gf(-1931713802);
			this.cboDepotField3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cboDepotField3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDepotField3.FormattingEnabled = true;
			this.cboDepotField3.Location = new System.Drawing.Point(307, 16);
			this.cboDepotField3.Name = StringTable.gf(-1931663917);
			this.cboDepotField3.Size = new System.Drawing.Size(102, 21);
			this.cboDepotField3.TabIndex = 62;
			this.toolTip.SetToolTip(this.cboDepotField3, StringTable.gf(-1931663922));
			//
			// cboDepotField4
			//
			this.cboDepotField4.DisplayMember = StringTable.gf(-1931713802);
			this.cboDepotField4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cboDepotField4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDepotField4.FormattingEnabled = true;
			this.cboDepotField4.Location = new System.Drawing.Point(415, 16);
			this.cboDepotField4.Name = StringTable.gf(-1931664108);
			this.cboDepotField4.Size = new System.Drawing.Size(102, 21);
			this.cboDepotField4.TabIndex = 63;
			this.toolTip.SetToolTip(this.cboDepotField4, StringTable.gf(-1931664125));
			//
			// cboDepotField5
			//
			this.cboDepotField5.DisplayMember = StringTable.gf(-1931713802);
			this.cboDepotField5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cboDepotField5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDepotField5.FormattingEnabled = true;
			this.cboDepotField5.Location = new System.Drawing.Point(523, 16);
			this.cboDepotField5.Name = StringTable.gf(-1931664088);
			this.cboDepotField5.Size = new System.Drawing.Size(102, 21);
			this.cboDepotField5.TabIndex = 64;
			this.toolTip.SetToolTip(this.cboDepotField5, StringTable.gf(-1931664058));
			//
			// lblField3Header
			//
			this.lblField3Header.AutoSize = true;
			this.lblField3Header.Location = new System.Drawing.Point(307, 0);
			this.lblField3Header.Name = StringTable.gf(-1931720369);
			this.lblField3Header.Size = new System.Drawing.Size(69, 13);
			this.lblField3Header.TabIndex = 65;
			this.lblField3Header.Text = StringTable.gf(-1931664021);
			//
			// lblField4Header
			//
			this.lblField4Header.AutoSize = true;
			this.lblField4Header.Location = new System.Drawing.Point(415, 0);
			this.lblField4Header.Name = StringTable.gf(-1931714549);
			this.lblField4Header.Size = new System.Drawing.Size(60, 13);
			this.lblField4Header.TabIndex = 66;
			this.lblField4Header.Text = StringTable.gf(-1931663738);
			//
			// lblField5Header
			//
			this.lblField5Header.AutoSize = true;
			this.lblField5Header.Location = new System.Drawing.Point(523, 0);
			this.lblField5Header.Name = StringTable.gf(-1931652894);
			this.lblField5Header.Size = new System.Drawing.Size(27, 13);
			this.lblField5Header.TabIndex = 67;
			this.lblField5Header.Text = StringTable.gf(-1931663692);
			//
			// cboCallPointField5
			//
			this.cboCallPointField5.DisplayMember = StringTable.gf(-1931713802);
			this.cboCallPointField5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cboCallPointField5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCallPointField5.FormattingEnabled = true;
			this.cboCallPointField5.Location = new System.Drawing.Point(523, 43);
			this.cboCallPointField5.Name = StringTable.gf(-1931663685);
			this.cboCallPointField5.Size = new System.Drawing.Size(102, 21);
			this.cboCallPointField5.TabIndex = 68;
			this.toolTip.SetToolTip(this.cboCallPointField5, StringTable.gf(-1931663704));
			//
			// lblCallPointField3
			//
			this.lblCallPointField3.AutoSize = true;
			this.lblCallPointField3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblCallPointField3.Location = new System.Drawing.Point(307, 40);
			this.lblCallPointField3.Name = StringTable.gf(-1931712840);
			this.lblCallPointField3.Size = new System.Drawing.Size(102, 27);
			this.lblCallPointField3.TabIndex = 69;
			this.lblCallPointField3.Text = StringTable.gf(-1931663639);
			this.lblCallPointField3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// cboCallPointField4
			//
			this.cboCallPointField4.DisplayMember = StringTable.gf(-1931713802);
			this.cboCallPointField4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cboCallPointField4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCallPointField4.FormattingEnabled = true;
			this.cboCallPointField4.Location = new System.Drawing.Point(415, 43);
			this.cboCallPointField4.Name = StringTable.gf(-1931663869);
			this.cboCallPointField4.Size = new System.Drawing.Size(102, 21);
			this.cboCallPointField4.TabIndex = 70;
			this.toolTip.SetToolTip(this.cboCallPointField4, StringTable.gf(-1931663811));
			//
			// lblField6Header
			//
			this.lblField6Header.AutoSize = true;
			this.lblField6Header.Location = new System.Drawing.Point(631, 0);
			this.lblField6Header.Name = StringTable.gf(-1931652880);
			this.lblField6Header.Size = new System.Drawing.Size(34, 13);
			this.lblField6Header.TabIndex = 73;
			this.lblField6Header.Text = StringTable.gf(-1931650737);
			//
			// cboDepotField6
			//
			this.cboDepotField6.DisplayMember = StringTable.gf(-1931713802);
			this.cboDepotField6.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cboDepotField6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDepotField6.FormattingEnabled = true;
			this.cboDepotField6.Location = new System.Drawing.Point(631, 16);
			this.cboDepotField6.Name = StringTable.gf(-1931663804);
			this.cboDepotField6.Size = new System.Drawing.Size(102, 21);
			this.cboDepotField6.TabIndex = 74;
			this.toolTip.SetToolTip(this.cboDepotField6, StringTable.gf(-1931663757));
			//
			// cboCallPointField6
			//
			this.cboCallPointField6.DisplayMember = StringTable.gf(-1931713802);
			this.cboCallPointField6.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cboCallPointField6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCallPointField6.FormattingEnabled = true;
			this.cboCallPointField6.Location = new System.Drawing.Point(631, 43);
			this.cboCallPointField6.Name = StringTable.gf(-1931663458);
			this.cboCallPointField6.Size = new System.Drawing.Size(102, 21);
			this.cboCallPointField6.TabIndex = 75;
			this.toolTip.SetToolTip(this.cboCallPointField6, StringTable.gf(-1931663476));
			//
			// lblField7Header
			//
			this.lblField7Header.AutoSize = true;
			this.lblField7Header.Location = new System.Drawing.Point(739, 0);
			this.lblField7Header.Name = StringTable.gf(-1931651077);
			this.lblField7Header.Size = new System.Drawing.Size(76, 13);
			this.lblField7Header.TabIndex = 76;
			this.lblField7Header.Text = StringTable.gf(-1931663447);
			//
			// cboDepotField7
			//
			this.cboDepotField7.DisplayMember = StringTable.gf(-1931713802);
			this.cboDepotField7.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cboDepotField7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDepotField7.FormattingEnabled = true;
			this.cboDepotField7.Location = new System.Drawing.Point(739, 16);
			this.cboDepotField7.Name = StringTable.gf(-1931663422);
			this.cboDepotField7.Size = new System.Drawing.Size(103, 21);
			this.cboDepotField7.TabIndex = 77;
			this.toolTip.SetToolTip(this.cboDepotField7, StringTable.gf(-1931663367));
			//
			// cboCallPointField7
			//
			this.cboCallPointField7.DisplayMember = StringTable.gf(-1931713802);
			this.cboCallPointField7.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cboCallPointField7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCallPointField7.FormattingEnabled = true;
			this.cboCallPointField7.Location = new System.Drawing.Point(739, 43);
			this.cboCallPointField7.Name = StringTable.gf(-1931663607);
			this.cboCallPointField7.Size = new System.Drawing.Size(103, 21);
			this.cboCallPointField7.TabIndex = 78;
			this.toolTip.SetToolTip(this.cboCallPointField7, StringTable.gf(-1931663569));
			//
			// lblShiftTime
			//
			this.lblShiftTime.AutoSize = true;
			this.lblShiftTime.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblShiftTime.Location = new System.Drawing.Point(3, 67);
			this.lblShiftTime.Name = StringTable.gf(-1931652613);
			this.lblShiftTime.Size = new System.Drawing.Size(82, 27);
			this.lblShiftTime.TabIndex = 71;
			this.lblShiftTime.Text = StringTable.gf(-1931653113);
			this.lblShiftTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// numShiftTime
			//
			this.numShiftTime.DecimalPlaces = 2;
			this.numShiftTime.Location = new System.Drawing.Point(91, 70);
			this.numShiftTime.Maximum = new decimal(new int[] {
			1215752192,
			23,
			0,
			0});
			this.numShiftTime.Name = StringTable.gf(-1931663490);
			this.numShiftTime.Size = new System.Drawing.Size(59, 20);
			this.numShiftTime.TabIndex = 72;
			this.toolTip.SetToolTip(this.numShiftTime, StringTable.gf(-1931663507));
			//
			// lblCallPointExtra
			//
			this.lblCallPointExtra.AutoSize = true;
			this.lblCallPointExtra.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblCallPointExtra.Location = new System.Drawing.Point(307, 67);
			this.lblCallPointExtra.Name = StringTable.gf(-1931706980);
			this.lblCallPointExtra.Size = new System.Drawing.Size(102, 27);
			this.lblCallPointExtra.TabIndex = 79;
			this.lblCallPointExtra.Text = StringTable.gf(-1931665217);
			this.lblCallPointExtra.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// cboCallPointExtra
			//
			this.cboCallPointExtra.DisplayMember = StringTable.gf(-1931713802);
			this.cboCallPointExtra.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cboCallPointExtra.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCallPointExtra.FormattingEnabled = true;
			this.cboCallPointExtra.Location = new System.Drawing.Point(415, 70);
			this.cboCallPointExtra.Name = StringTable.gf(-1931665245);
			this.cboCallPointExtra.Size = new System.Drawing.Size(102, 21);
			this.cboCallPointExtra.TabIndex = 80;
			this.toolTip.SetToolTip(this.cboCallPointExtra, StringTable.gf(-1931665186));
			//
			// lblWeights
			//
			this.lblWeights.AutoSize = true;
			this.lblWeights.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblWeights.Location = new System.Drawing.Point(523, 67);
			this.lblWeights.Name = StringTable.gf(-1931720432);
			this.lblWeights.Size = new System.Drawing.Size(102, 27);
			this.lblWeights.TabIndex = 83;
			this.lblWeights.Text = StringTable.gf(-1931665161);
			this.lblWeights.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// numCostWeight
			//
			this.numCostWeight.DecimalPlaces = 2;
			this.numCostWeight.Location = new System.Drawing.Point(631, 70);
			this.numCostWeight.Maximum = new decimal(new int[] {
			1000000,
			0,
			0,
			0});
			this.numCostWeight.Name = StringTable.gf(-1931665178);
			this.numCostWeight.Size = new System.Drawing.Size(59, 20);
			this.numCostWeight.TabIndex = 84;
			this.toolTip.SetToolTip(this.numCostWeight, StringTable.gf(-1931665390));
			this.numCostWeight.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			//
			// numTimeWeight
			//
			this.numTimeWeight.DecimalPlaces = 2;
			this.numTimeWeight.Location = new System.Drawing.Point(739, 70);
			this.numTimeWeight.Maximum = new decimal(new int[] {
			1000000,
			0,
			0,
			0});
			this.numTimeWeight.Name = StringTable.gf(-1931665292);
			this.numTimeWeight.Size = new System.Drawing.Size(66, 20);
			this.numTimeWeight.TabIndex = 85;
			this.toolTip.SetToolTip(this.numTimeWeight, StringTable.gf(-1931665300));
			this.numTimeWeight.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			//
			// lblCallPointOption
			//
			this.lblCallPointOption.AutoSize = true;
			this.lblCallPointOption.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblCallPointOption.Location = new System.Drawing.Point(199, 94);
			this.lblCallPointOption.Name = StringTable.gf(-1931651288);
			this.lblCallPointOption.Size = new System.Drawing.Size(102, 27);
			this.lblCallPointOption.TabIndex = 86;
			this.lblCallPointOption.Text = StringTable.gf(-1931664930);
			this.lblCallPointOption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTip.SetToolTip(this.lblCallPointOption, StringTable.gf(-1931664959));
			//
			// cboCallPointOption
			//
			this.cboCallPointOption.DisplayMember = StringTable.gf(-1931713802);
			this.cboCallPointOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCallPointOption.FormattingEnabled = true;
			this.cboCallPointOption.Location = new System.Drawing.Point(307, 97);
			this.cboCallPointOption.Name = StringTable.gf(-1931665129);
			this.cboCallPointOption.Size = new System.Drawing.Size(59, 21);
			this.cboCallPointOption.TabIndex = 87;
			this.toolTip.SetToolTip(this.cboCallPointOption, StringTable.gf(-1931665149));
			//
			// lblOptimiseVariable
			//
			this.lblOptimiseVariable.AutoSize = true;
			this.lblOptimiseVariable.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblOptimiseVariable.Location = new System.Drawing.Point(523, 94);
			this.lblOptimiseVariable.Name = StringTable.gf(-1931652675);
			this.lblOptimiseVariable.Size = new System.Drawing.Size(102, 27);
			this.lblOptimiseVariable.TabIndex = 88;
			this.lblOptimiseVariable.Text = StringTable.gf(-1931665119);
			this.lblOptimiseVariable.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// menuStrip
			//
			this.menuStrip.BackColor = System.Drawing.SystemColors.MenuBar;
			this.menuStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuOptimise,
			this.mnuLayers});
			this.menuStrip.Location = new System.Drawing.Point(0, 0);
			this.menuStrip.Name = StringTable.gf(-1931665071);
			this.menuStrip.Size = new System.Drawing.Size(859, 40);
			this.menuStrip.TabIndex = 58;
			this.menuStrip.Text = StringTable.gf(-1931665071);
			//
			// mnuOptimise
			//
			this.mnuOptimise.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuRun,
			this.mnuReorder});
			this.mnuOptimise.Image = ((System.Drawing.Image)(ImageResources.BitmapResource02()));
			this.mnuOptimise.Name = StringTable.gf(-1931665074);
			this.mnuOptimise.Size = new System.Drawing.Size(100, 36);
			this.mnuOptimise.Text = StringTable.gf(-1931725152);
			//
			// mnuRun
			//
			this.mnuRun.Image = ((System.Drawing.Image)(ImageResources.BitmapResource54()));
			this.mnuRun.Name = StringTable.gf(-1931665041);
			this.mnuRun.Size = new System.Drawing.Size(148, 22);
			this.mnuRun.Text = StringTable.gf(-1931738926);
			this.mnuRun.Click += new System.EventHandler(this.mnuRun_Click);
			//
			// mnuReorder
			//
			this.mnuReorder.Image = ((System.Drawing.Image)(ImageResources.BitmapResource10()));
			this.mnuReorder.Name = StringTable.gf(-1931664767);
			this.mnuReorder.Size = new System.Drawing.Size(148, 22);
			this.mnuReorder.Text = StringTable.gf(-1931664726);
			this.mnuReorder.ToolTipText = StringTable.gf(-1931664697);
			this.mnuReorder.Click += new System.EventHandler(this.mnuReorder_Click);
			//
			// mnuLayers
			//
			this.mnuLayers.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuTripsLayer,
			this.mnuCallPointsLayer});
			this.mnuLayers.Image = ((System.Drawing.Image)(ImageResources.BitmapResource15()));
			this.mnuLayers.Name = StringTable.gf(-1931664873);
			this.mnuLayers.Size = new System.Drawing.Size(84, 36);
			this.mnuLayers.Text = StringTable.gf(-1931664887);
			//
			// mnuTripsLayer
			//
			this.mnuTripsLayer.Image = ((System.Drawing.Image)(ImageResources.BitmapResource57()));
			this.mnuTripsLayer.Name = StringTable.gf(-1931664838);
			this.mnuTripsLayer.Size = new System.Drawing.Size(161, 22);
			this.mnuTripsLayer.Text = StringTable.gf(-1931664808);
			this.mnuTripsLayer.Click += new System.EventHandler(this.mnuTripsLayer_Click);
			//
			// mnuCallPointsLayer
			//
			this.mnuCallPointsLayer.Image = ((System.Drawing.Image)(ImageResources.BitmapResource21()));
			this.mnuCallPointsLayer.Name = StringTable.gf(-1931664778);
			this.mnuCallPointsLayer.Size = new System.Drawing.Size(161, 22);
			this.mnuCallPointsLayer.Text = StringTable.gf(-1931664491);
			this.mnuCallPointsLayer.Click += new System.EventHandler(this.mnuCallPointsLayer_Click);
			//
			// tabData
			//
			this.tabData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tabData.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Left;
			this.tabData.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
			this.tabData.Location = new System.Drawing.Point(7, 186);
			this.tabData.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.tabData.Name = StringTable.gf(-1931664499);
			this.tabData.SelectedTabPage = this.tabDepots;
			this.tabData.Size = new System.Drawing.Size(845, 357);
			this.tabData.TabIndex = 59;
			this.tabData.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
			this.tabDepots,
			this.tabCallPoints,
			this.tabResults});
			//
			// tabDepots
			//
			this.tabDepots.Controls.Add(this.gridDepots);
			this.tabDepots.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.gf(-1931664452))));
			this.tabDepots.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.tabDepots.Name = StringTable.gf(-1931664421);
			this.tabDepots.Size = new System.Drawing.Size(741, 351);
			this.tabDepots.Text = StringTable.gf(-1931664437);
			//
			// tabCallPoints
			//
			this.tabCallPoints.Controls.Add(this.gridCallPoints);
			this.tabCallPoints.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.gf(-1931664388))));
			this.tabCallPoints.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.tabCallPoints.Name = StringTable.gf(-1931664633);
			this.tabCallPoints.Size = new System.Drawing.Size(640, 274);
			this.tabCallPoints.Text = "Call Points";
			//
			// tabResults
			//
			this.tabResults.Controls.Add(this.dteEnded);
			this.tabResults.Controls.Add(this.gridResults);
			this.tabResults.Controls.Add(this.dteStarted);
			this.tabResults.Controls.Add(this.lblStarted);
			this.tabResults.Controls.Add(this.txtMachine);
			this.tabResults.Controls.Add(this.lblEnded);
			this.tabResults.Controls.Add(this.lblMachine);
			this.tabResults.Controls.Add(this.lblUser);
			this.tabResults.Controls.Add(this.txtUser);
			this.tabResults.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.gf(-1931664589))));
			this.tabResults.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.tabResults.Name = StringTable.gf(-1931664545);
			this.tabResults.Size = new System.Drawing.Size(640, 274);
			this.tabResults.Text = StringTable.gf(-1931649064);
			//
			// ucTransportationScheduling
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabData);
			this.Controls.Add(this.menuStrip);
			this.Controls.Add(this.tlpSettings);
			this.Controls.Add(this.lblCallPointSpacer);
			this.Controls.Add(this.lblDepotSpacer);
			this.Name = StringTable.gf(-1931664564);
			this.Size = new System.Drawing.Size(859, 544);
			this.Load += new System.EventHandler(this.ucTransportationScheduling_Load);
			((System.ComponentModel.ISupportInitialize)(this.numThreads)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridDepots)).EndInit();
			this.cmsGrid.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gvDepots)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridCallPoints)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gvCallPoints)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dteEnded.Properties.CalendarTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dteEnded.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dteStarted.Properties.CalendarTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dteStarted.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridResults)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gvResults)).EndInit();
			this.tlpSettings.ResumeLayout(false);
			this.tlpSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numShiftTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numCostWeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numTimeWeight)).EndInit();
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tabData)).EndInit();
			this.tabData.ResumeLayout(false);
			this.tabDepots.ResumeLayout(false);
			this.tabCallPoints.ResumeLayout(false);
			this.tabResults.ResumeLayout(false);
			this.tabResults.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
