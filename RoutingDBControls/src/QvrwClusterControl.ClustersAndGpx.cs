/*
 * Handles the cluster grid, the spreadsheet tables and GPX export for the routing problem held in
 * the shared field problem. Grid actions copy a pool across selected clusters or add clusters for
 * packed values that have no pool yet. Demand imports from the clipboard or a CSV file feed
 * UpdateDemands. An auto-cluster strategy is first built by CreateAutoClusterControl from the
 * selected combo item, and RunAutoCluster then configures it and runs it on a background task,
 * with a 500 ms UI timer showing progress. Spreadsheet handlers build named tables from the
 * selection and add cell menus and lookup editors, and ExportGpxRoutes writes one GPX file per run
 * of results that share a vehicle and instance.
 */
using DevExpress.Export;
using DevExpress.Spreadsheet;
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraSpreadsheet;
using DevExpress.XtraTab.ViewInfo;
using BrireLix.Spatial.GPX;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.RoutingDB.QVRW;
using BrireLix.Spatial.VU;
using RoutingDBControls.Routing;
using RoutingDBControls.Routing.Cluster;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RoutingDBControls
{
    public partial class QvrwClusterControl : UserControl, IRoutingControl
    {
        #region Grid
        /// <summary>
        /// Requires at least two selected rows, a Yes answer (No and Cancel both abort) and a
        /// passing validation before any pool is changed.
        /// </summary>
        private void AssignFocusedPoolToSelected(object sender, EventArgs e)
        {
            int[] selectedRows = clusterGridView.GetSelectedRows();
            if (selectedRows.Length < 2)
            {
                MessageBox.Show(StringTable.gf(-1931728306));
                return;
            }
            if (MessageBox.Show(StringTable.gf(-1931727985), StringTable.gf(-1931727884), MessageBoxButtons.YesNoCancel) != DialogResult.Yes) return;
            try
            {
                // A false result from Validate or an exception (shown) aborts the action.
                if (!problem.Validate(false)) return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message ?? string.Empty, StringTable.gf(-1931727900), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // With no Cluster in focus nothing changes, even after the user confirmed; the focused
            // row also receives its own pool if it is among the selected rows.
            if (!(clusterGridView.GetFocusedRow() is Cluster c)) return;
            foreach (int index in selectedRows)
                if (clusterGridView.GetRow(index) is Cluster target) target.Pool = c.Pool;
            // Rows are changed directly on the Cluster objects, so the view must be refreshed to
            // show the new Pool values.
            clusterGridView.RefreshData();
        }

        /// <summary>
        /// Adds a cluster with CurrentPool for each packed cluster value that has no pool yet,
        /// after confirmation and validation, then rebuilds the index and rebinds the grid.
        /// </summary>
        private void AddMissingClusters(object sender, EventArgs e)
        {
            if (MessageBox.Show(StringTable.gf(-1931727895), StringTable.gf(-1931728082), MessageBoxButtons.YesNoCancel) != DialogResult.Yes) return;
            try
            {
                if (!problem.Validate(false)) return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message ?? string.Empty, StringTable.gf(-1931727900), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            foreach (string key in problem.GetPackedClusterValuesSet())
            {
                // Only keys for which Pool returns an empty string get a new cluster; keys already
                // mapped to a pool keep their entry unchanged.
                if (problem.Clusters.Pool(key) == string.Empty)
                    problem.Clusters.Add(new Cluster {Key = key, Pool = CurrentPool});
            }
            problem.Clusters.ReIndex(true);
            // Setting the source to null first makes the grid drop its binding and rebuild it from
            // the changed collection.
            clusterGrid.DataSource = null;
            clusterGrid.DataSource = problem.Clusters;
        }

        /// <summary>
        /// Clearing before AddRange keeps the editor items equal to the current pools instead of
        /// piling up copies on each call.
        /// </summary>
        private void LoadPoolItems(object sender, EventArgs e)
        {
            chartComboRepository.Items.Clear();
            chartComboRepository.Items.AddRange(problem.GetPools());
        }
        #endregion

        #region Copy/Paste
        #region Demand Table

        private void CopyGridToClipboard(object sender, EventArgs e)
        {
            // Column headers are copied so the clipboard text carries the column names with the
            // values.
            clusterGridView.OptionsClipboard.CopyColumnHeaders = DefaultBoolean.True;
            clusterGridView.CopyToClipboard();
        }

        private void PasteGridFromClipboard(object sender, EventArgs e)
        {
            // Append mode adds the pasted rows as new rows rather than overwriting rows from the
            // focused cell onward.
            clusterGridView.OptionsClipboard.PasteMode = PasteMode.Append;
            clusterGridView.PasteFromClipboard();
        }
        #endregion Demand Table

        #region Points

        private void ImportDemandsFromClipboard(object sender, ItemClickEventArgs e)
        {
            // A null table from PasteFromClipboard ends the import silently; errors from
            // UpdateDemands are shown with a fixed prefix instead of being thrown.
            var t = PasteFromClipboard(true);
            if (t == null) return;
            try
            {
                problem.UpdateDemands(t);
                SetStatus(StringTable.gf(-1931728039), 0);
            }
            catch (Exception ex)
            {
                ucRoutingPresentation.ShowError(StringTable.gf(-1931728013) + ex.Message);
            }
        }

        private void ImportDemandsFromCsv(object sender, ItemClickEventArgs e)
        {
            // Same flow as the clipboard import, but the table comes from LoadCsv, which returns
            // null when nothing is loaded.
            DataTable t = LoadCsv(StringTable.gf(-1931733868));
            if (t == null) return;
            try
            {
                problem.UpdateDemands(t);
                SetStatus(StringTable.gf(-1931728039), 0);
            }
            catch (Exception ex)
            {
                ucRoutingPresentation.ShowError(StringTable.gf(-1931728013) + ex.Message);
            }
        }

        #endregion Points

        #endregion Copy/Paste

        #region ClusterMethods

        private void OnAutoClusterSelected(object sender, EventArgs e)
        {
            CreateAutoClusterControl();
        }
        private void CreateAutoClusterControl()
        {
            // Each combo item is a tuple of caption, core strategy type and UI control type; both
            // types are created through parameterless constructors.
            var strategy = actionComboBox1.SelectedItem as Tuple<string, Type, Type>;
            // The controls are copied to an array first, because disposing a control removes it
            // from the collection being walked.
            foreach (Control old in actionPanel.Controls.Cast<Control>().ToArray()) old.Dispose();
            // Clearing the field means RunAutoCluster returns early when no strategy is selected.
            autoClusterControl = null;
            actionPanel.Controls.Clear();
            if (strategy == null) return;
            var core = Activator.CreateInstance(strategy.Item2) as IAutoCluster;
            autoClusterControl = Activator.CreateInstance(strategy.Item3) as UserControl;
            // The UI type must be a UserControl implementing IAutoClusterCtl; otherwise iUi is
            // null and the next line throws.
            var iUi = autoClusterControl as IAutoClusterCtl;
            iUi.AutoCluster = core;
            autoClusterControl.Dock = DockStyle.Fill;
            actionPanel.Controls.Add(autoClusterControl);
            autoClusterControl.Visible = true;
            iUi.Manager = sceneManager;
        }

        /// <summary>
        /// Checks run in order (edition, validation, strategy control, Save, non-empty selection)
        /// and any failure returns before busy mode is entered; on success the method returns at
        /// once while ClusterRunState.Run works on a thread-pool task.
        /// </summary>
        private void RunAutoCluster(object sender, EventArgs e)
        {
            var state = new ClusterRunState {Owner = this};
            // Check License
            if (Router.TheParameters.Edition.IndexOf(StringTable.gf(-1931733833), StringComparison.CurrentCultureIgnoreCase) < 0)
            {
                MessageBox.Show(StringTable.gf(-1931733852));
                return;
            }
            // Check Validation
            if (!ValidateProblem(false)) return;

            if (autoClusterControl == null) return;
            state.ClusterControl = autoClusterControl as IAutoClusterCtl;

            // Check data
            if (!state.ClusterControl.Save()) return;
            // A missing combo selection becomes an empty string rather than null for the column
            // and pool names.
            state.ClusterControl.AutoCluster.ClusterColumn = actionComboBox3.SelectedItem?.ToString() ?? string.Empty;
            state.ClusterControl.AutoCluster.Pool = actionComboBox2.SelectedItem?.ToString() ?? string.Empty;
            state.ClusterControl.AutoCluster.Problem = problem;
            // ReportProgress is called on the worker thread and only stores the text and value;
            // OnTimerTick shows them on the UI thread.
            state.ClusterControl.AutoCluster.Progress = state.ReportProgress;
            // The selected rows form the subset to cluster; an empty subset stops the run before
            // the timer or task is created.
            state.SecondSubset = GetSelectedAsSubset();
            if (state.SecondSubset.Count == 0)
            {
                MessageBox.Show(StringTable.gf(-1931734002));
                return;
            }

            // The stopwatch starts before the task, so elapsed time includes task startup.
            state.Clock = Stopwatch.StartNew();

            SetBusy(true);
            {
                state.IsAutomatic = false;
                state.ProblemName = null;
                // This is a Windows Forms timer, so OnTimerTick runs on the UI thread and can
                // touch controls that the worker thread must not.
                refreshTimer = new Timer {Interval = 500};
                refreshTimer.Tick += state.OnTimerTick;
                refreshTimer.Start();

                state.FirstSubset = null;
                // DoEvents lets the busy state paint before the background work starts.
                Application.DoEvents();
                Task.Factory.StartNew(state.Run);
            }
        }

        /// <summary>
        /// Blanks every row of the chosen cluster column in PointTable, then writes that column
        /// back to the sheet; a column name missing from the table makes the row indexer throw, and
        /// the catch reports it.
        /// </summary>
        private void ClearClusterColumnValues(object sender, EventArgs e)
        {
            if (MessageBox.Show(StringTable.gf(-1931733974), StringTable.gf(-1931733909),
                    MessageBoxButtons.YesNoCancel) != DialogResult.Yes) return;
            try
            {
                string name = actionComboBox3.SelectedItem?.ToString() ?? string.Empty;
                DataTable dataTable = problem.PointTable;
                if (dataTable == null) return;
                foreach (DataRow row in dataTable.Rows)
                    row[name] = string.Empty;
                WriteColumnToSheet(StringTable.gf(-1931729299), name);
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.gf(-1931717622) + ex.Message);
            }
        }

        private void ToggleFormulaBarVisibility(object sender, CustomHeaderButtonEventArgs e)
        {
            // Reacts only to the close button in the header of mainTabPage1.
            if (e.ActivePage != mainTabPage1 || e.Button.Kind != DevExpress.XtraEditors.Controls.ButtonPredefines.Close) return;
            // Example: with the formula bar at Top 0 and Height 30, tabs 100 high and a page 600
            // high, hiding gives spreadsheet Top 30 and Height 570, and showing gives Top 130 and
            // Height 470.
            if (formulaTabs.Visible) {formulaTabs.Visible = false;
                spreadsheet.Top = formulaBar.Top + formulaBar.Height;
                spreadsheet.Height = mainTabPage1.Height - formulaBar.Height;
            }
            else
            {
                spreadsheet.Top = formulaBar.Top + formulaBar.Height + formulaTabs.Height;
                spreadsheet.Height = mainTabPage1.Height - formulaBar.Height- formulaTabs.Height;
                formulaTabs.Visible = true;
            }
        }
        private void AddTableContextMenuItems(object sender, PopupMenuShowingEventArgs e)
        {
            // Adds items only to cell menus, and only when the active cell is inside the data
            // range of the points table; the worksheet check comes first so a cell at the same
            // address on another sheet does not match.
            if (e.MenuType != SpreadsheetMenuType.Cell) return;
            {
                var cell = spreadsheet.ActiveCell;
                var pools = GetPointsTable();
                if (pools == null || !ReferenceEquals(pools.DataRange.Worksheet, cell.Worksheet) ||
                    !pools.DataRange.IsIntersecting(cell)) return;
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuHeaderItem()
                    {Caption = StringTable.gf(-1931733622)});
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem(StringTable.gf(-1931733572), OnStepOneClick, (SvgImage)ImageResources.BytesResource04(),
                    DevExpress.Utils.Menu.DXMenuItemPriority.Normal));
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem(StringTable.gf(-1931733586), OnStepTwoClick, (SvgImage)ImageResources.BytesResource02(),
                    DevExpress.Utils.Menu.DXMenuItemPriority.Normal));
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem(StringTable.gf(-1931711828), OnStepThreeClick, (SvgImage)ImageResources.BytesResource01(),
                    DevExpress.Utils.Menu.DXMenuItemPriority.Normal));
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem(StringTable.gf(-1931733549), OnStepFourClick, (SvgImage)ImageResources.BytesResource03(),
                    DevExpress.Utils.Menu.DXMenuItemPriority.Normal));
            }
        }

        /// <summary>
        /// Lazily yields every table of every worksheet, in worksheet order and then table order.
        /// </summary>
        private IEnumerable<Table> EnumerateTables()
        {
            foreach (Worksheet worksheet in spreadsheet.Document.Worksheets)
                foreach (Table table in worksheet.Tables)
                    yield return table;
        }
        private void RefreshWithWaitForm(object sender, ItemClickEventArgs e)
        {
            // The wait form is closed in finally, so it also closes when table creation or
            // LoadData throws; such errors are shown, not rethrown.
            try
            {
                splashManager.ShowWaitForm();
                splashManager.SetWaitFormDescription(StringTable.gf(-1931733566));

                CreateTableFromSelection(StringTable.gf(-1931729299));
                LoadData(false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, StringTable.gf(-1931733532), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                splashManager.CloseWaitForm();
            }
        }
        private void RefreshWithWaitCursor(object sender, ItemClickEventArgs e)
        {
            // Same steps as RefreshWithWaitForm under another table name, but with no catch, so
            // exceptions reach the caller after the cursor is restored.
            using (new WaitCursor(null))
            {
                CreateTableFromSelection(StringTable.gf(-1931730542));
                LoadData(false);
            }
        }

        private void ShowAdvancedOptions(object sender, ItemClickEventArgs e)
        {
            new frmOptAdvanced {Items = problem.StrategyItems}.ShowDialog(ParentForm);
        }

        private void CreateTableFromSelection(string tableName)
        {
            CellRange range = spreadsheet.Selection;
            if (range.RowCount < 2)
                MessageBox.Show(StringTable.gf(-1931733756));

            // Overlapping a table of another name on the same sheet stops the action; overlapping
            // a table with the requested name is allowed because that table is converted back to a
            // plain range below.
            foreach (Table tableExisting in EnumerateTables())
            {
                if (!ReferenceEquals(tableExisting.Range.Worksheet, range.Worksheet) ||
                    !tableExisting.Range.IsIntersecting(range) ||
                    string.Compare(tableName, tableExisting.Name, false) == 0) continue;
                MessageBox.Show(StringTable.gf(-1931733677) + tableExisting.Name + StringTable.gf(-1931733651) + tableExisting.Name);
                return;
            }

            try
            {
                // EndUpdate in finally pairs this BeginUpdate even when Tables.Add throws.
                range.Worksheet.Workbook.BeginUpdate();

                Table exist = FindTableByName(tableName);
                exist?.ConvertToRange();

                // Removing a defined name equal to tableName frees the name for the new table; the
                // final argument marks the first selected row as the header row.
                spreadsheet.Document.DefinedNames.Remove(tableName);
                range.Worksheet.Tables.Add(range, tableName, true);
            }
            finally
            {
                range.Worksheet.Workbook.EndUpdate();
            }
        }

        private void SetPointLookupEditor(object sender, SpreadsheetCustomCellEditEventArgs e)
        {
            // Gives start and end point cells inside the data range of the vehicle table a grid
            // lookup over PointTable; every other cell keeps its default editor.
            Table tablePools = GetVehicleTable();
            if (tablePools == null) return;
            if (!ReferenceEquals(e.Cell.Worksheet, tablePools.Range.Worksheet) ||
                !tablePools.DataRange.IsIntersecting(e.Cell)) return;

            if (e.Cell.ColumnIndex == FindColumnIndex(tablePools,problem.StartPointColumn) ||
                e.Cell.ColumnIndex == FindColumnIndex(tablePools,problem.EndPointColumn))
            {
                RepositoryItemGridLookUpEdit repositoryItemLookUp = new RepositoryItemGridLookUpEdit();
                repositoryItemLookUp.DataSource = problem.PointTable;
                // The point key column is both the stored value and the displayed text, so the
                // cell holds the key itself.
                repositoryItemLookUp.ValueMember = problem.PointKeyColumn;
                repositoryItemLookUp.DisplayMember = problem.PointKeyColumn;

                e.RepositoryItem = repositoryItemLookUp;
            }
            
        }

        #region Save/Load GPX
        private void ShowGpxSettingsClick(object sender, ItemClickEventArgs e)
        {
            ShowGpxSettingsDialog();
        }
        private bool ShowGpxSettingsDialog()
        {
            // Both tables are needed to fill the dialog's column lists; without them no dialog is
            // shown and false is returned.
            if (problem.PointTable == null || problem.VehicleTable == null)
            {
                MessageBox.Show(StringTable.gf(-1931733337));
                return false;
            }
            // The settings fields Name, Server, Database and Username hold the point name column,
            // point description column, vehicle name column and export folder.
            var gpx = new frmGpxSettings
            {
                PointColumns = problem.PointTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName),
                VehicleColumns = problem.VehicleTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName),
                PointNameColumn = gpxExportSettings.Name,
                PointDescriptionColumn = gpxExportSettings.Server,
                VehicleNameColumn = gpxExportSettings.Database,
                ExportFolder = gpxExportSettings.Username
            };

            // Only OK writes the choices back, stores the ToString form in the settings, saves it
            // and returns true.
            if (gpx.ShowDialog() != DialogResult.OK) return false;
            gpxExportSettings.Name = gpx.PointNameColumn;
            gpxExportSettings.Server = gpx.PointDescriptionColumn;
            gpxExportSettings.Database = gpx.VehicleNameColumn;
            gpxExportSettings.Username = gpx.ExportFolder;
            Properties.Settings.GetInstance().GpxExportSettings = gpxExportSettings.ToString();
            Properties.Settings.GetInstance().Save();
            return true;
        }
        private string GetCellText(DataRow r, string columnName)
        {
            // DBNull gives an empty string; a column absent from the row's table gives a fixed
            // fallback text instead of throwing.
            if (r.Table.Columns.Contains(columnName))
            {
                object v = r[columnName];
                if (v == DBNull.Value) return string.Empty;
                return v.ToString();
            }
            return StringTable.gf(-1931733304);
        }
        /// <summary>
        /// Saves the GPX files.
        /// </summary>
        private void ExportGpxRoutes(object sender, ItemClickEventArgs e)
        {
            // Needs results; invalid export settings open the dialog first, and cancelling it ends
            // the export.
            if (problem.Results == null)
            {
                MessageBox.Show(StringTable.gf(-1931733273));
                return;
            }
            if (!gpxExportSettings.IsValid())
                if (!ShowGpxSettingsDialog())
                    return;
            try
            {
                splashManager.ShowWaitForm();
                splashManager.SetWaitFormDescription(StringTable.gf(-1931733484));

                var gpx = new GPXLib {Creator = StringTable.gf(-1931733494)};
                // The -1 pair never matches a real result, so the first result starts a group, and
                // nothing is saved then because RteList is still empty.
                int vehicleIndex = -1;
                int vehicleInstance = -1;
                // Adjacent results with the same VehicleIndex and VehicalInstance form one file,
                // written when the pair changes and once more after the loop; example: pairs
                // (0,1),(0,1),(1,1) give two files, the first saved when the third result arrives.
                foreach (Result res in problem.Results)
                {
                    if (res.VehicleIndex != vehicleIndex || res.VehicalInstance != vehicleInstance)
                    {
                        // The file goes into the export folder, named by the vehicle name cell
                        // plus the formatted instance number.
                        if (gpx.RteList.Count>0)
                            gpx.SaveToFile(Path.Combine(gpxExportSettings.Username,
                            GetCellText(problem.VehicleTable.Rows[vehicleIndex],gpxExportSettings.Database)
                            + string.Format(StringTable.gf(-1931733416), vehicleInstance)));
                        // Clearing after the save starts the next vehicle's route from an empty
                        // list.
                        gpx.RteList.Clear(); // New itinerary
                    }
                    DataRow drSource = problem.PointTable.Rows[res.PointIndex];
                    // GetY is passed before GetX, as the first two Wpt constructor arguments, both
                    // cast to decimal.
                    gpx.AddRoutePoint(StringTable.gf(-1931733429), new Wpt((decimal) problem.GetY(res.PointIndex), (decimal) problem.GetX(res.PointIndex))
                    {
                        Name = GetCellText(drSource,gpxExportSettings.Name),
                        Desc =GetCellText(drSource,gpxExportSettings.Server),
                    });
                    // The pair is stored after the point is added, so the next iteration compares
                    // against the current result's vehicle.
                    vehicleInstance = res.VehicalInstance;
                    vehicleIndex = res.VehicleIndex;
                }
                if (gpx.RteList.Count>0)
                    gpx.SaveToFile(Path.Combine(gpxExportSettings.Username,
                    GetCellText(problem.VehicleTable.Rows[vehicleIndex],gpxExportSettings.Database)
                    + string.Format(StringTable.gf(-1931733416), vehicleInstance)));
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.gf(-1931717622) + ex.Message);
            }
            finally
            {
                splashManager.CloseWaitForm();
            }
        }

        #endregion
        #endregion ClusterMethods


        #region Main Component Methods

        /// <summary>
        /// Disposes the designer component container only when disposing is true, then lets the
        /// base class release the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
