/*
 * Connects a routing problem object to the control's ribbon, grids and combo boxes: it maps the
 * problem's point and vehicle table columns onto selector combos and back, and keeps grid and
 * pivot layouts as UTF-8 strings in the problem's PropertyBag. It also keeps an undo/redo history
 * of highlighted point rows, and imports or exports tables as CSV through files or the clipboard.
 * It builds cluster and vehicle-ID columns and selectors at run time from the names the problem
 * reports. Shared state includes the problem, the history list with its index, the isDirty and
 * isRefreshing flags, and the variableItems list of dynamic selectors. LoadData must run after the
 * tables change, so that the combos are filled before the stored column names are chosen in them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using BrireLix.Spatial;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.Drawing;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Filtering;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Addins;
using static BrireLix.Spatial.RoutingDB.QVRW.QvrwProblem;
using DevExpress.Charts.Native;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using RoutingDBControls;

namespace RoutingDBControls
{
    public partial class QvrwClusterControl : UserControl, IRoutingControl
    {
        /// <summary>
        /// Copies the point grid to the clipboard after switching on header copying through the
        /// clipboard options.
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, EventArgs e)
        {
            pointGridView.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.True;
            pointGridView.CopyToClipboard();
        }

        /// <summary>
        /// Copies the point grid to the clipboard after turning off the behavior option that
        /// includes column headers.
        /// </summary>
        private void barButtonItem3_ItemClick(object sender, EventArgs e)
        {
            pointGridView.OptionsBehavior.CopyToClipboardWithColumnHeaders = false;
            pointGridView.CopyToClipboard();
        }

        /// <summary>
        /// Raised with null when the tab control moves to any page other than mainTabPage3.
        /// </summary>
        public event ShowArcDelegate ShowArc;

        private void gridView1_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
        }

        private void xtraTabControl1_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            // Fires only when at least one handler is attached, and only when the newly selected
            // page is not mainTabPage3.
            if (ShowArc != null && mainTabs.SelectedTabPage != mainTabPage3)
            {
                ShowArc(null);
            }
        }

        /// <summary>
        /// Setting the host also caches its SceneManager and hands it to the auto-cluster control
        /// when that control implements IAutoClusterCtl; the value must not be null, since
        /// SceneManager is read from it straight away.
        /// </summary>
        public ISpatialUIHost Host
        {
            get { return spatialHost; }
            set
            {
                spatialHost = value;
                sceneManager = spatialHost.SceneManager;
                if (autoClusterControl is RoutingDBControls.Routing.Cluster.IAutoClusterCtl icls)
                    icls.Manager = sceneManager;
            }
        }

        #region Input Sheet

        /// <summary>
        /// Refills a WinForms combo with the column names of dt, optionally headed by the "none"
        /// entry, and afterwards selects the previous item again by its text. With isnumeric set,
        /// only float, double, Int32 and decimal columns qualify, so for example an Int64 or string
        /// column is left out. A null table leaves the combo holding at most the "none" entry.
        /// </summary>
        void xCombo_Populate(DataTable dt, bool includeNone, bool isnumeric, System.Windows.Forms.ComboBox xcombo)
        {
            string selectedValue = xcombo.SelectedItem?.ToString();
            xcombo.Items.Clear();
            if (includeNone) xcombo.Items.Add(Naming.NameNone);
            if (dt != null)
            {
                foreach (DataColumn cc in dt.Columns)
                    if (!isnumeric || (isnumeric & (cc.DataType == typeof(float) || cc.DataType == typeof(double) || cc.DataType == typeof(Int32) || cc.DataType == typeof(decimal))))
                        xcombo.Items.Add(cc.ColumnName);
            }
            if (selectedValue != null)
                xcombo.SelectedItem = selectedValue;
        }

        /// <summary>
        /// Same filtering as xCombo_Populate, but for a DevExpress checked combo; it has no "none"
        /// entry and restores EditValue rather than a selected item.
        /// </summary>
        private void SafeXCombo_Populate(DevExpress.XtraEditors.CheckedComboBoxEdit combo, DataTable dt, bool isnumeric)
        {
            object selectedValue = combo.EditValue;
            combo.Properties.Items.Clear();
            if (dt != null)
            {
                foreach (DataColumn cc in dt.Columns)
                    if (!isnumeric || (isnumeric && (cc.DataType == typeof(float) || cc.DataType == typeof(double) || cc.DataType == typeof(Int32) || cc.DataType == typeof(decimal))))
                        combo.Properties.Items.Add(cc.ColumnName);
            }
            // Putting back the old value can fail once its columns are gone; any such exception is
            // ignored and the combo keeps whatever value it ends up with.
            try
            {
                combo.EditValue = selectedValue;
            }
            catch { }
        }

        /// <summary>
        /// Shows caption in the status item with the pass and fail markers removed; a failure
        /// paints the background red and anything else paints it white.
        /// </summary>
        void SetInputStatus(string caption, bool fail)
        {
            ribbonStaticItem2.ItemAppearance.SetWordWrap(DevExpress.Utils.WordWrap.Wrap);
            ribbonStaticItem2.Caption = caption.Replace(Naming.NameFail, string.Empty).Replace(Naming.NamePass, string.Empty);
            ribbonStaticItem2.ItemAppearance.Normal.BackColor = fail ? Color.Red : Color.White;
        }

        /// <summary>
        /// Rebuilds the input sheet UI from the problem: with reload set, the sheet data is first
        /// reloaded through LoadInputSheetData. The table is then loaded, with any error shown in
        /// red without stopping the rest. The column combos are refilled before the problem's
        /// stored column names are selected in them, so each name can be matched against the
        /// refreshed items. Pools, the cluster selectors and columns, and the vehicle-ID columns
        /// come last, in that order.
        /// </summary>
        void LoadData(bool reload)
        {
            if (reload)
                LoadInputSheetData();
            SetInputStatus(Naming.NameLoading, false);
            // A failed load leaves the status showing the exception message, but the combos and
            // options below are still refreshed from whatever the problem holds.
            try
            {
                LoadInputSheet();
            }
            catch (Exception ex)
            {
                SetInputStatus(ex.Message ?? string.Empty, true);
            }

            RefreshPointTable();
            RefreshVehicleTable();

            ribbonCheck6.Checked = problem.AutoLevel;
            ribbonCheck7.Checked = problem.HandleAsManyAsPossible;
            ribbonEditItem4.EditValue = problem.AutoLevelTolerancePercentage;
            ribbonEditItem3.EditValue = problem.MaxTrips;

            secondFilterCombo.SelectedItem = problem.PointKeyColumn;
            checkedComboBox.EditValue = problem.ClusterColumn;
            seventhFilterCombo.SelectedItem = problem.DelayColumn;
            sixthFilterCombo.SelectedItem = problem.DemandColumn;
            fifthFilterCombo.SelectedItem = problem.StartTimeColumn;
            fourthFilterCombo.SelectedItem = problem.EndTimeColumn;
            zoomComboBox2.SelectedItem = problem.AllowedVehicleTypesColumn;
            thirdFilterCombo.SelectedItem = problem.XCoordColumn;
            firstFilterCombo.SelectedItem = problem.YCoordColumn;
            eighthFilterCombo.SelectedItem = problem.LoadTimeFactorColumn;
            toolbarComboBox.SelectedItem = problem.PointVehicleColumn;
            detailComboBox.SelectedItem = problem.PointPoolColumn;
            secondActionComboBox.SelectedItem = problem.PointVisitsColumn;

            checkedComboBox2.EditValue = problem.VehicleKeyColumn;
            gridComboBox2.SelectedItem = problem.CapacityColumn;
            gridComboBox4.SelectedItem = problem.TravelTimeFactorColumn;
            gridComboBox3.SelectedItem = problem.ShiftTimeColumn;
            gridComboBox5.SelectedItem = problem.StartPointColumn;
            gridComboBox6.SelectedItem = problem.EndPointColumn;
            gridComboBox7.SelectedItem = problem.VehiclePoolColumn;
            zoomComboBox1.SelectedItem = problem.VehicleTypeColumn;
            gridComboBox8.SelectedItem = problem.PriorityColumn;
            gridComboBox1.SelectedItem = problem.CountColumn;
            loadingComboBox1.SelectedItem = problem.VehicleTimeCostFactorColumn;
            loadingComboBox2.SelectedItem = problem.VehicleDistanceCostFactorColumn;

            // The time limit is passed as decimal for the spin editor; SetInputSheet converts it
            // back with Convert.ToInt32.
            ribbonEditItem5.EditValue = (decimal)problem.TimeLimitSecs;
            iterationItem.EditValue = problem.WeightsIndex;

            RefreshPools();

            // AddClusterColumnUI keeps vehicle grid columns with negative tags, and
            // AddVehicleIDColumnsUI keeps those with non-negative tags, so the two calls only
            // replace their own columns.
            AddClusterColumnUI();
            AddVehicleIDColumnsUI();
            RefreshPointClusters();
        }

        /// <summary>
        /// Restores the cluster grid layout and the result layouts from the PropertyBag keys that
        /// SaveInputsToQVRW and SaveVehicleLayout write.
        /// </summary>
        void LoadLayouts()
        {
            LoadGridLayout(clusterGridView, problem.SafegetProperty(Naming.NameQVRWLayoutPoints));
            LoadResultsLayouts();
        }

        /// <summary>
        /// Restores the vehicle grid and pivot layouts, then the pivot's cell selection, which is
        /// stored under the base layout key with the range suffix appended.
        /// </summary>
        void LoadResultsLayouts()
        {
            LoadGridLayout(vehicleGrid, problem.SafegetProperty(Naming.NameQVRWLayoutResultsGrid));
            LoadPivotLayout(pivotGrid, problem.SafegetProperty(Naming.NameQVRWLayoutBase));
            SetPivotRange(pivotGrid, problem.SafegetProperty(Naming.NameQVRWLayoutBase + Naming.NameRange));
        }

        /// <summary>
        /// Refills both pool lists from problem.GetPools while keeping the current pool selection.
        /// The pool column and pool editor are hidden when VehiclePoolColumn is blank or begins
        /// with the "none" name.
        /// </summary>
        void RefreshPools()
        {
            //Save current selection
            string selcurpool = CurrentPool;

            //Create pools
            comboBoxRepository.Items.Clear();
            actionComboBox2.Items.Clear();
            foreach (string sz in problem.GetPools())
            {
                comboBoxRepository.Items.Add(sz);
                actionComboBox2.Items.Add(sz);
            }

            //Reset the selected value
            ribbonEditItem2.EditValue = selcurpool;

            //Show/hide depending on whether they are used.
            if (string.IsNullOrWhiteSpace(problem.VehiclePoolColumn) || problem.VehiclePoolColumn.StartsWith(Naming.NameNone))
            {
                routeColumn6.Visible = false;
                ribbonEditItem2.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }
            else
            {
                routeColumn6.Visible = true;
                ribbonEditItem2.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            }
        }


        /// <summary>
        /// The reverse of LoadData's mapping: each selector's text goes into the matching problem
        /// column property, and a null selection stores null. Convert.ToInt32 turns a null
        /// EditValue into 0 and throws on text that is not a number. The visits and vehicles are
        /// then loaded again with the new mapping.
        /// </summary>
        void SetInputSheet()
        {
            problem.PointKeyColumn = secondFilterCombo.SelectedItem?.ToString();
            problem.ClusterColumn = checkedComboBox.EditValue?.ToString();
            problem.DelayColumn = seventhFilterCombo.SelectedItem?.ToString();
            problem.DemandColumn = sixthFilterCombo.SelectedItem?.ToString();
            problem.StartTimeColumn = fifthFilterCombo.SelectedItem?.ToString();
            problem.EndTimeColumn = fourthFilterCombo.SelectedItem?.ToString();
            problem.XCoordColumn = thirdFilterCombo.SelectedItem?.ToString();
            problem.YCoordColumn = firstFilterCombo.SelectedItem?.ToString();
            problem.LoadTimeFactorColumn = eighthFilterCombo.SelectedItem?.ToString();
            problem.PointVehicleColumn = toolbarComboBox.SelectedItem?.ToString();
            problem.PointPoolColumn = detailComboBox.SelectedItem?.ToString();
            problem.AllowedVehicleTypesColumn = zoomComboBox2.SelectedItem?.ToString();
            problem.PointVisitsColumn = secondActionComboBox.SelectedItem?.ToString();
            problem.VehicleKeyColumn = checkedComboBox2.EditValue?.ToString();
            problem.CapacityColumn = gridComboBox2.SelectedItem?.ToString();
            problem.TravelTimeFactorColumn = gridComboBox4.SelectedItem?.ToString();
            problem.ShiftTimeColumn = gridComboBox3.SelectedItem?.ToString();
            problem.StartPointColumn = gridComboBox5.SelectedItem?.ToString();
            problem.EndPointColumn = gridComboBox6.SelectedItem?.ToString();
            problem.VehiclePoolColumn = gridComboBox7.SelectedItem?.ToString();
            problem.PriorityColumn = gridComboBox8.SelectedItem?.ToString();
            problem.CountColumn = gridComboBox1.SelectedItem?.ToString();
            problem.VehicleTypeColumn = zoomComboBox1.SelectedItem?.ToString();
            problem.VehicleDistanceCostFactorColumn = loadingComboBox2.SelectedItem?.ToString();
            problem.VehicleTimeCostFactorColumn = loadingComboBox1.SelectedItem?.ToString();
            problem.TimeLimitSecs = Convert.ToInt32(ribbonEditItem5.EditValue);
            problem.WeightsIndex = Convert.ToInt32(iterationItem.EditValue);

            //reload visits/vehicles
            LoadInputSheet();
        }

        /// <summary>
        /// Saves the sheet data first, then the cluster grid layout and the result layouts, under
        /// the same keys that LoadLayouts reads back.
        /// </summary>
        void SaveInputsToQVRW()
        {
            SaveInputSheetData();

            //Save layouts in QVRW.
            problem.PropertyBag[Naming.NameQVRWLayoutPoints] = GetGridLayout(clusterGridView);
            SaveVehicleLayout();
        }

        /// <summary>
        /// Stores the pivot layout, its selected cell range as "X;Y;Width;Height", and the vehicle
        /// grid layout in the PropertyBag.
        /// </summary>
        void SaveVehicleLayout()
        {
            problem.PropertyBag[Naming.NameQVRWLayoutBase] = GetPivotLayout(pivotGrid);
            problem.PropertyBag[Naming.NameQVRWLayoutBase + Naming.NameRange] = GetPivotRange(pivotGrid);
            problem.PropertyBag[Naming.NameQVRWLayoutResultsGrid] = GetGridLayout(vehicleGrid);
        }

        /// <summary>
        /// Serializes the view's layout with LayoutVersion "1" into memory and returns the bytes
        /// decoded as UTF-8; LoadGridLayout encodes the string the same way to restore it.
        /// </summary>
        private string GetGridLayout(GridView gv)
        {
            //Save layout binary to string.
            MemoryStream ms = new MemoryStream();
            gv.SaveLayoutToStream(ms, new DevExpress.Utils.OptionsLayoutBase() { LayoutVersion = "1" });
            // ToArray returns only the bytes written, so the string holds just the saved layout.
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        private string GetPivotLayout(DevExpress.XtraPivotGrid.PivotGridControl pv)
        {
            //Save layout binary to string.
            MemoryStream ms = new MemoryStream();
            pv.SaveLayoutToStream(ms, new DevExpress.Utils.OptionsLayoutBase() { LayoutVersion = "1" });
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        /// <summary>
        /// A null string means no saved layout and changes nothing. Holding Shift alone while this
        /// runs also skips the restore, so the default layout is shown; Shift together with another
        /// modifier still restores.
        /// </summary>
        private void LoadGridLayout(GridView gv, string debugres)
        {
            if (debugres != null)
                if (Control.ModifierKeys != Keys.Shift)
                {
                    MemoryStream reMemStream = new MemoryStream(Encoding.UTF8.GetBytes(debugres));
                    reMemStream.Position = 0;
                    gv.RestoreLayoutFromStream(reMemStream);
                }
        }

        /// <summary>
        /// Pivot counterpart of LoadGridLayout, with the same null and Shift rules.
        /// </summary>
        private void LoadPivotLayout(DevExpress.XtraPivotGrid.PivotGridControl pv, string debugres)
        {
            if (debugres != null)
                if (Control.ModifierKeys != Keys.Shift)
                {
                    MemoryStream reMemStream = new MemoryStream(Encoding.UTF8.GetBytes(debugres));
                    reMemStream.Position = 0;
                    pv.RestoreLayoutFromStream(reMemStream);
                }
        }

        /// <summary>
        /// Example: a selection starting at column 2, row 5, three cells wide and one tall gives
        /// "2;5;3;1".
        /// </summary>
        private string GetPivotRange(DevExpress.XtraPivotGrid.PivotGridControl pvsel)
        {
            Rectangle rselect = pvsel.Cells.Selection;
            return string.Format("{0};{1};{2};{3}", rselect.X, rselect.Y, rselect.Width, rselect.Height);
        }

        /// <summary>
        /// Parses the "X;Y;Width;Height" string written by GetPivotRange back into a selection
        /// rectangle. A null range leaves the selection alone; fewer than four parts or a part that
        /// is not an integer throws.
        /// </summary>
        private void SetPivotRange(DevExpress.XtraPivotGrid.PivotGridControl pv, string range)
        {
            if (range != null)
            {
                string[] rangestring = range.Split(new char[] { ';' });
                Rectangle rsel = new Rectangle(
                    Convert.ToInt32(rangestring[0]),
                    Convert.ToInt32(rangestring[1]),
                    Convert.ToInt32(rangestring[2]),
                    Convert.ToInt32(rangestring[3]));
                pv.Cells.Selection = rsel;
            }
        }

        /// <summary>
        /// The two flags are includeNone and isnumeric. The point key combo lists every column with
        /// no "none" entry, the X and Y combos list numeric columns with no "none" entry, and the
        /// optional numeric fields get a "none" entry.
        /// </summary>
        void RefreshPointTable()
        {
            xCombo_Populate(problem.PointTable, false, false, secondFilterCombo);
            xCombo_Populate(problem.PointTable, true, true, seventhFilterCombo);
            xCombo_Populate(problem.PointTable, true, true, sixthFilterCombo);
            xCombo_Populate(problem.PointTable, true, true, fifthFilterCombo);
            xCombo_Populate(problem.PointTable, true, true, fourthFilterCombo);
            xCombo_Populate(problem.PointTable, false, true, thirdFilterCombo);
            xCombo_Populate(problem.PointTable, false, true, firstFilterCombo);
            xCombo_Populate(problem.PointTable, true, true, eighthFilterCombo);
            xCombo_Populate(problem.PointTable, true, false, toolbarComboBox);
            xCombo_Populate(problem.PointTable, true, false, detailComboBox);
            xCombo_Populate(problem.PointTable, true, false, zoomComboBox2);
            // isRefreshing is set while the checked cluster combo is refilled and then put back to
            // its earlier value, even when filling throws, so a call made inside another refresh
            // leaves the outer state unchanged.
            bool cc = isRefreshing;
            try
            {
                isRefreshing = true;
                SafeXCombo_Populate(checkedComboBox, problem.PointTable, false);
            }
            finally
            {
                isRefreshing = cc;
            }
            xCombo_Populate(problem.PointTable, true, true, secondActionComboBox);
            xCombo_Populate(problem.PointTable, false, false, actionComboBox3);
            xCombo_Populate(problem.PointTable, true, false, actionComboBox4);
            xCombo_Populate(problem.PointTable, false, false, firstVariableCombo);
        }

        /// <summary>
        /// Vehicle-table counterpart of RefreshPointTable; every combo except the vehicle key
        /// selector gets a "none" entry, and only capacity, travel time factor, shift time and the
        /// two cost factors are limited to numeric columns.
        /// </summary>
        void RefreshVehicleTable()
        {
            SafeXCombo_Populate(checkedComboBox2, problem.VehicleTable, false);
            xCombo_Populate(problem.VehicleTable, true, true, gridComboBox2);
            xCombo_Populate(problem.VehicleTable, true, true, gridComboBox4);
            xCombo_Populate(problem.VehicleTable, true, false, gridComboBox5);
            xCombo_Populate(problem.VehicleTable, true, false, gridComboBox6);
            xCombo_Populate(problem.VehicleTable, true, true, gridComboBox3);
            xCombo_Populate(problem.VehicleTable, true, false, gridComboBox7);
            xCombo_Populate(problem.VehicleTable, true, false, zoomComboBox1);
            xCombo_Populate(problem.VehicleTable, true, false, gridComboBox8);
            xCombo_Populate(problem.VehicleTable, true, false, gridComboBox1);
            xCombo_Populate(problem.VehicleTable, true, true, loadingComboBox1);
            xCombo_Populate(problem.VehicleTable, true, true, loadingComboBox2);

        }
        #endregion

        #region Point Selecting

        /// <summary>
        /// Returns the rows whose geometry is both visible and highlighted, testing them on eight
        /// tasks. Task i checks rows i, i+8, i+16 and so on, so no two tasks write the same flag.
        /// Because this is an iterator, the tasks start only when enumeration begins, and the
        /// caller blocks until all eight finish; rows are then yielded in table order.
        /// </summary>
        IEnumerable<DataRow> GetPoints()
        {
            System.Threading.ManualResetEvent synchandle = new System.Threading.ManualResetEvent(false);
            bool[] syncevents = new bool[problem.PointTable.Rows.Count];

            int NUMBER_OF_TASKS = 8;
            // Each task decrements this counter in its finally block, and only the task that
            // brings it to zero sets the event. The event is therefore set once, after all eight
            // tasks, even when a task throws or the table is empty.
            int numberFinished = NUMBER_OF_TASKS;// so we dont do the set event later in the middle of our work...
            for (int threadInd = 0; threadInd < NUMBER_OF_TASKS; threadInd++)
            {
                // Capture variables in local scope, for parallel task access.
                int index = threadInd;

                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    try
                    {
                        for (int rIndex = index; rIndex < syncevents.Length; rIndex += NUMBER_OF_TASKS)
                        {
                            DataRow dr = problem.PointTable.Rows[rIndex];

                            Geometry g = dr.GetGeometry();
                            if (g != null && g.Visible && g.Highlighted)
                                syncevents[rIndex] = true;
                        }
                    }
                    finally
                    {
                        //use to show finish of method
                        if (System.Threading.Interlocked.Decrement(ref numberFinished) == 0)
                            synchandle.Set();
                    }
                });

            }

            // Blocks until the last task signals; the event is disposed before any row is yielded.
            synchandle.WaitOne();
            synchandle.Dispose();

            for (int syncwrite = 0; syncwrite < syncevents.Length; syncwrite++)
            {
                if (syncevents[syncwrite])
                    yield return problem.PointTable.Rows[syncwrite];
            }
        }

        /// <summary>
        /// Single-threaded version of GetPoints with the same visible-and-highlighted test and the
        /// same row order.
        /// </summary>
        IEnumerable<DataRow> GetPoints1()
        {
            foreach (DataRow dr in problem.PointTable.Rows)
            {
                Geometry g = dr.GetGeometry();
                if (g != null && g.Visible && g.Highlighted)
                    yield return dr;
            }
            yield break;
        }

        /// <summary>
        /// Builds a Subset sized one larger than the row count. For each visible, highlighted row
        /// it passes the row's index together with the value from problem.GetPointVisits to
        /// AddMulti.
        /// </summary>
        private Subset GetSelectedAsSubset()
        {
            Subset lookup = new Subset(problem.PointTable.Rows.Count + 1);

            var rows = problem.PointTable.Rows;
            int irc = rows.Count;
            for (int i = 0; i < irc; i++)
            {
                Geometry g = rows[i].GetGeometry();
                if (g != null && g.Visible && g.Highlighted)
                    lookup.AddMulti(i, problem.GetPointVisits(rows[i]));
            }
            return lookup;
        }

        #endregion

        #region Production Rules

        /// <summary>
        /// Enables the redo and undo buttons from CanRedo and CanUndo.
        /// </summary>
        private void UpdateHistoryButtons()
        {
            ribbonButton14.Enabled = CanRedo();
            ribbonButton13.Enabled = CanUndo();
        }

        /// <summary>
        /// pointClusters holds snapshots of highlighted row indexes, and selectedIndex is the
        /// snapshot currently shown. Undo needs a snapshot before it, so after ClearHistory (empty
        /// list, index 0) both undo and redo are off.
        /// </summary>
        bool CanUndo()
        {
            int undo = selectedIndex - 1;
            return (undo >= 0 && undo < pointClusters.Count);
        }

        bool CanRedo()
        {
            return ((selectedIndex + 1) < pointClusters.Count);
        }

        /// <summary>
        /// Shows the previous snapshot and moves the index back one. isDirty is set for the whole
        /// step, so SnapShotHistory does nothing if the restore triggers it, and restoring history
        /// does not record a new entry.
        /// </summary>
        void DoUndo()
        {
            isDirty = true;
            try
            {
                int undo = selectedIndex - 1;
                if (undo >= 0 && undo < pointClusters.Count)
                {
                    SetSelectedPointsHashSet(pointClusters[undo]);
                    selectedIndex = undo;
                }
                UpdateHistoryButtons();
            }
            finally
            {
                isDirty = false;
            }
        }

        /// <summary>
        /// Shows the next snapshot and moves the index forward one, under the same isDirty guard as
        /// DoUndo.
        /// </summary>
        void DoRedo()
        {
            isDirty = true;
            try
            {
                if ((selectedIndex + 1) < pointClusters.Count)
                {
                    SetSelectedPointsHashSet(pointClusters[selectedIndex + 1]);
                    selectedIndex++;
                }
                UpdateHistoryButtons();
            }
            finally
            {
                isDirty = false;
            }
        }

        /// <summary>
        /// Empties the history and resets the index to 0, which turns off both buttons.
        /// </summary>
        void ClearHistory()
        {
            pointClusters.Clear();
            selectedIndex = 0;
            UpdateHistoryButtons();
        }

        /// <summary>
        /// Records the current highlight set unless a restore is under way. When the index is not
        /// at the end, the entries after it are dropped. For example, with five entries and index
        /// 2, entries 3 and 4 are removed, the new set becomes entry 3, and the index becomes 3.
        /// Only when already at the end is the list trimmed from the front to 999 entries before
        /// adding, which keeps it at no more than 1000.
        /// </summary>
        void SnapShotHistory()
        {
            if (isDirty) return;
            HashSet<int> hs = GetSelectedPointsHashSet();
            //kill any undo history greater than our location.
            if (selectedIndex < pointClusters.Count - 1)
            {
                pointClusters.RemoveRange(selectedIndex + 1, pointClusters.Count - selectedIndex - 1);
            }
            else
            {
                //limit to a thousand.
                while (pointClusters.Count >= 1000)
                    pointClusters.RemoveAt(0);
            }

            pointClusters.Add(hs);
            selectedIndex = pointClusters.Count - 1;
            UpdateHistoryButtons();
        }

        /// <summary>
        /// Collects the table positions of rows whose geometry is highlighted and visible; an
        /// absent point table gives an empty set.
        /// </summary>
        HashSet<int> GetSelectedPointsHashSet()
        {
            HashSet<int> hs = new HashSet<int>();
            if (problem.PointTable != null)
                foreach (DataRow dr in problem.PointTable.Rows)
                {
                    Geometry g = dr.GetGeometry();
                    if (g != null)
                        if (g.Highlighted && g.Visible)
                            hs.Add(dr.Table.Rows.IndexOf(dr));
                }
            return hs;
        }

        /// <summary>
        /// Highlights exactly the rows whose table positions are in hs and clears the rest, then
        /// updates the point layer if there is one and tells the scene manager to fire its
        /// highlight event and redraw. Positions are matched by index, so a snapshot only lines up
        /// with a table whose row order is unchanged.
        /// </summary>
        void SetSelectedPointsHashSet(HashSet<int> hs)
        {
            if (problem.PointTable != null)
                foreach (DataRow dr in problem.PointTable.Rows)
                {
                    Geometry g = dr.GetGeometry();
                    if (g != null)
                        g.Highlighted = hs.Contains(dr.Table.Rows.IndexOf(dr));
                }
            //redraw
            Layer lr = FindPointLayer();
            if (lr != null)
                Manager.UpdateLayerVisibility(lr);

            sceneManager.FireHighlightedChanged();
            sceneManager?.RefreshScenes();
        }

        private void barBackButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DoUndo();
        }

        private void barForwardButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DoRedo();
        }

        /// <summary>
        /// Reloads the input sheet UI without reloading the sheet data, except while isLoading is
        /// set.
        /// </summary>
        private void qvrw_radUndo_CheckedChanged(object sender, EventArgs e)
        {
            if (!isLoading)
                LoadData(false);
        }

        /// <summary>
        /// Each of these option handlers writes one ribbon value straight into the problem; the
        /// tolerance goes through Convert.ToInt32.
        /// </summary>
        private void qvrw_spinAutoPctTolerance_EditValueChanged(object sender, EventArgs e)
        {
            problem.AutoLevelTolerancePercentage = Convert.ToInt32(ribbonEditItem4.EditValue);
        }

        private void qvrw_checkAutoLevel_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            problem.AutoLevel = ribbonCheck6.Checked;
        }

        private void qvrw_checkAsManyAsPossible_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            problem.HandleAsManyAsPossible = ribbonCheck7.Checked;
        }

        /// <summary>
        /// Gives every point grid column a number format with "." as the decimal separator,
        /// whatever the current culture.
        /// </summary>
        private void gridView2_DataSourceChanged(object sender, EventArgs e)
        {
            NumberFormatInfo f = new NumberFormatInfo();
            f.NumberDecimalSeparator = ".";
            foreach (GridColumn col in pointGridView.Columns)
            {
                col.DisplayFormat.Format = f;
            }
        }

        /// <summary>
        /// Rebuilds the value list for the chosen column before refreshing the point grid.
        /// </summary>
        private void cbAll_CheckedChanged(object sender, EventArgs e)
        {
            RefreshSelectedByColumn();
            pointGrid.RefreshDataSource();
        }

        private void refreshButton_ItemClick(object sender, EventArgs e)
        {
            LoadInputSheet();
        }

        private void barExportToCSV_ItemClick(object sender, EventArgs e)
        {
            SaveCsv(problem.PointTable);
        }

        /// <summary>
        /// SaveCSV()
        /// - Export DataTable to CSV file.
        /// </summary>
        /// <param name="dt">The DataTable</param>
        public bool SaveCsv(System.Data.DataTable dt, string title = "Save to CSV")
        {
            // Returns false when the dialog is cancelled or writing fails; a failure also shows
            // the exception message in a message box.
            SaveFileDialog dlgsaveto = new SaveFileDialog();
            dlgsaveto.Title = title;
            dlgsaveto.Filter = "CSV (*.csv)|*.csv|All files (*.*)|*.*";
            try
            {
                if (dlgsaveto.ShowDialog(this) == DialogResult.OK) // Test result.
                {
                    SetStatus("Writing to " + dlgsaveto.FileName, 1);
                    //Test Column filter.
                    List<int> listcols = new List<int>();
                    // Passes every column index from 0 to Count-1, so all columns are exported in
                    // table order.
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        listcols.Add(i);
                    }

                    using (StreamWriter writer = File.CreateText(dlgsaveto.FileName))
                    {
                        dt.WriteCSV(listcols.ToArray(), writer);
                        writer.Close();
                    }
                    SetStatus("Writing completed.", 0);
                    return true;
                }
                else
                    return false;
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// LoadCsv()
        /// - Select file to import and return the DataTable.
        /// </summary>
        public DataTable LoadCsv(string title = "Open CSV File")
        {
            // Returns a new table holding the chosen file's rows, or null when the dialog is
            // cancelled or reading fails, after showing the error.
            try
            {
                //Loads a CSV file into a Datatable.
                OpenFileDialog dlgopenfrom = new OpenFileDialog();
                dlgopenfrom.Title = title;
                dlgopenfrom.Filter = "CSV (*.csv)|*.csv|All files (*.*)|*.*";
                if (dlgopenfrom.ShowDialog(this) == DialogResult.OK) // Test result.
                {
                    //Load the datatable.
                    using (CsvFile csv = new CsvFile())
                    {
                        // Up to 100000 rows are read before column types are chosen.
                        csv.MaxRowsForTypeInference = 100000;
                        csv.Open(dlgopenfrom.FileName);
                        // Clone copies only the schema that CsvFile inferred, and each row read is
                        // then added by its item array. AcceptChanges marks the rows as unchanged,
                        // so the returned table starts with no pending changes.
                        DataTable dt = csv.DataTable.Clone();
                        while (csv.Read() != null)
                        {
                            dt.Rows.Add(csv.CurrentRow.ItemArray);
                        }
                        dt.AcceptChanges();
                        //Check tablename is valid and cleanup
                        foreach (DataColumn dc in dt.Columns)
                        {
                            dt.TableName = dt.TableName.Trim();
                        }
                        return dt;
                    }
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// PasteFromClipboard()
        /// - Check Clipboard for data and load into a DataTable.
        /// </summary>
        public DataTable PasteFromClipboard(bool warnLoseData = true)
        {
            // Grab the clipboard data.
            string clipboardText = Clipboard.GetText();
            // Empty or whitespace-only clipboard text is reported as an error and returns null
            // before any prompt appears.
            if (string.IsNullOrWhiteSpace(clipboardText))
            {
                ucRoutingPresentation.ShowError("Clipboard empty!");
                return null;
            }
            // With warnLoseData set, anything other than Yes in the prompt returns null without
            // parsing.
            if (warnLoseData)
            {
                if (MessageBox.Show("Your existing input sheet will be lost (will not save back to RouteLogic).", "Continue?", MessageBoxButtons.YesNo) != DialogResult.Yes)
                    return null;
            }

            //Load the datatable.
            try
            {
                // The clipboard text is encoded as UTF-8 into a memory stream and parsed as CSV,
                // with the same type-inference limit as LoadCsv.
                MemoryStream memstream = new MemoryStream(new UTF8Encoding().GetBytes(clipboardText));
                using (CsvFile csv = new CsvFile())
                {
                    csv.MaxRowsForTypeInference = 100000;
                    csv.Open(memstream, 512000);
                    DataTable dt = csv.DataTable.Clone();
                    while (csv.Read() != null)
                    {
                        dt.Rows.Add(csv.CurrentRow.ItemArray);
                    }
                    dt.AcceptChanges();
                    //Check column names are valid and cleanup
                    foreach (DataColumn dc in dt.Columns)
                    {
                        // Column names are trimmed so that surrounding spaces in the pasted header
                        // do not become part of the names.
                        dc.ColumnName = dc.ColumnName.Trim();
                    }
                    return dt;
                }
            }
            catch (Exception ex)
            {
                ucRoutingPresentation.ShowError("Load Error: " + ex.Message);
                return null;
            }
        }

        #endregion

        #region Cluster (and ID) Dynamic Columns

        /// <summary>
        /// Creates a right-aligned combo box bar item with the given caption and width, and records
        /// it in variableItems. Its repository item is registered with the ribbon, and
        /// RemoveClusterBarEditItem takes both away again.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem AddClusterBarEditItem(string caption, int editwidth)
        {
            RepositoryItemComboBox repositoryItemComboBox1 = new RepositoryItemComboBox();

            DevExpress.XtraBars.BarEditItem groupSelector = new DevExpress.XtraBars.BarEditItem(ribbonControl.Manager);
            groupSelector.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            groupSelector.Caption = caption;
            groupSelector.Edit = repositoryItemComboBox1;
            groupSelector.EditWidth = editwidth;
            variableItems.Add(groupSelector);
            ribbonControl.RepositoryItems.Add(repositoryItemComboBox1);
            return groupSelector;
        }

        private void RemoveClusterBarEditItem(DevExpress.XtraBars.BarEditItem def)
        {
            ribbonControl.RepositoryItems.Remove(def.Edit);
            ribbonControl.Items.Remove(def);
            variableItems.Remove(def);
        }

        /// <summary>
        /// Always removes the first item until the list is empty, which avoids changing the list
        /// while walking it by index.
        /// </summary>
        private void RemoveAllClusterBarEditItems()
        {
            while (variableItems.Count > 0)
            {
                RemoveClusterBarEditItem(variableItems[0]);
            }
        }

        /// <summary>
        /// Rebuilds the dynamic cluster UI from problem.GetClusterColumns. Each non-blank name gets
        /// a selector inserted at the front of the status bar in cluster order. Vehicle grid
        /// columns whose tag is zero or more are then replaced by one string column per non-blank
        /// name, tagged with its position in the name array. In the cluster grid every tagged
        /// column is removed, and a column is added for each name, blank ones included.
        /// </summary>
        void AddClusterColumnUI()
        {
            //Get column names
            string[] clusters = problem.GetClusterColumns();
            //remove all cluster controls.
            RemoveAllClusterBarEditItems();
            //add controls.
            int j, k;
            int ind = 0;

            foreach (string s in clusters)
            {
                if (!string.IsNullOrWhiteSpace(s))
                {
                    DevExpress.XtraBars.BarEditItem bbEd = AddClusterBarEditItem(s, 200);
                    ribbonStatusBar.ItemLinks.Insert(ind, bbEd);
                    ind++;
                }
            }
            k = 0;
            while (k < vehicleGrid.Columns.Count)
            {
                if (vehicleGrid.Columns[k].Tag != null)
                {
                    // Negative tags mark vehicle-ID columns owned by AddVehicleIDColumnsUI, so
                    // those are kept; removing at k without moving forward checks the column that
                    // slid into its place.
                    if (Convert.ToInt32(vehicleGrid.Columns[k].Tag) >= 0)
                        vehicleGrid.Columns.RemoveAt(k);
                    else
                        k++;
                }
                else
                    k++;
            }
            for (j = 0; j < clusters.Length; j++)
                if (!string.IsNullOrWhiteSpace(clusters[j]))
                {
                    var col = vehicleGrid.Columns.AddVisible(clusters[j], clusters[j]);
                    col.UnboundType = DevExpress.Data.UnboundColumnType.String;
                    col.Tag = j;
                    col.VisibleIndex = j;
                }

            //Add output columns
            k = 0;
            //Outputs in results
            while (k < clusterGridView.Columns.Count)
            {
                if (clusterGridView.Columns[k].Tag != null)
                    clusterGridView.Columns.RemoveAt(k);
                else
                    k++;
            }
            for (j = 0; j < clusters.Length; j++)
            {
                var col = clusterGridView.Columns.AddVisible(clusters[j], clusters[j]);
                col.UnboundType = DevExpress.Data.UnboundColumnType.String;
                col.Tag = j;
                col.VisibleIndex = j;
            }
        }

        /// <summary>
        /// Refills each cluster selector with problem.GetClusterValues for its column while keeping
        /// the selector's current value.
        /// </summary>
        void RefreshPointClusters()
        {
            string[] clusters = problem.GetClusterColumns();
            int v = 0;
            for (int j = 0; j < clusters.Length; j++)
            {
                // Selector items were created only for non-blank names, so blank names are
                // skipped and the selector position is counted separately.
                if (string.IsNullOrWhiteSpace(clusters[j])) continue;
                if (v < variableItems.Count)
                {
                    DevExpress.XtraBars.BarEditItem glc = variableItems[v++];
                    RepositoryItemComboBox combo = (glc.Edit as RepositoryItemComboBox);
                    object glccurrent = glc.EditValue;
                    combo.Items.Clear();
                    combo.Items.AddRange(problem.GetClusterValues(clusters[j]));
                    glc.EditValue = glccurrent;
                }
            }
        }

        /// <summary>
        /// Replaces the vehicle grid's ID columns, those with negative tags, with one string column
        /// per name from GetVehicleIDColumns. Tags run -1, -2, -3 for j = 0, 1, 2, so they never
        /// clash with the non-negative cluster tags. They are placed after the clusters: with three
        /// cluster names the first ID column goes to visible index 4.
        /// </summary>
        void AddVehicleIDColumnsUI()
        {
            //Get column names
            string[] clusterIDs = problem.GetVehicleIDColumns();

            //Offset for clusters.
            int offset = problem.GetClusterColumns().Length + 1;

            //remove columns that are IDs.
            int k = 0;
            while (k < vehicleGrid.Columns.Count)
            {
                if (vehicleGrid.Columns[k].Tag != null)
                    if (Convert.ToInt32(vehicleGrid.Columns[k].Tag) < 0)
                        vehicleGrid.Columns.RemoveAt(k);
                    else
                        k++;
                else
                    k++;
            }

            //Add columns
            for (int j = 0; j < clusterIDs.Length; j++)
            {
                var col = vehicleGrid.Columns.AddVisible(clusterIDs[j], clusterIDs[j]);
                col.UnboundType = DevExpress.Data.UnboundColumnType.String;
                col.Tag = -1 - j;
                col.VisibleIndex = offset + j;
            }
        }

        #endregion

        #region Reload Data

        /// <summary>
        /// Setting the data source to null first forces the grid to bind again even when the table
        /// object is the same.
        /// </summary>
        private void ReloadPointGrid()
        {
            pointGrid.DataSource = null;
            pointGrid.DataSource = problem.PointTable;
            RefreshSelectedByColumn();
        }

        /// <summary>
        /// Fills the second combo with every row's value from the column named in the first combo,
        /// or from the first column when that name is blank or missing. A point table with no
        /// columns makes Columns[0] throw.
        /// </summary>
        private void RefreshSelectedByColumn()
        {
            if (problem.PointTable != null)
            {
                var col = problem.PointTable.Columns[0];
                string selcol = firstVariableCombo.SelectedItem?.ToString() ?? string.Empty;
                if (problem.PointTable.Columns.Contains(selcol))
                    col = problem.PointTable.Columns[selcol];
                secondVariableCombo.DataSource = new List<object>(problem.PointTable.Rows.Cast<DataRow>().Select(dr => dr[col]));
            }
            else
                secondVariableCombo.DataSource = null;
        }

        /// <summary>
        /// Reload the Results data from the routing result data.
        /// </summary>
        void LoadResultsData()
        {
            // The results are cleared first, so if building them throws, the grids are left empty
            // and the exception is swallowed.
            SetResults(null, null);
            try
            {
                SetResults(problem.Results, problem.ResultsAsDataTable());
            }
            catch { }
        }

        /// <summary>
        /// Update the Gridview.
        /// </summary>
        /// <param name="gridVal">The grid data source</param>
        /// <param name="pivotVal">The pivot data source</param>
        public void SetResults(object gridVal, object pivotVal)
        {
            //Populate Results
            summaryGrid.DataSource = gridVal;
            summaryGrid.RefreshDataSource();
            if (pivotGrid.DataSource != null)
                SaveVehicleLayout();

            pivotGrid.DataSource = pivotVal;
            pivotGrid.RetrieveFields();

            //Set the layout for the Vehicle
            LoadResultsLayouts();
        }

        /// <summary>
        /// Binds the cluster grid to problem.Clusters again, ignoring any exception.
        /// </summary>
        private void UpdateClusterStats()
        {
            try
            {
                clusterGrid.DataSource = null;
                clusterGrid.DataSource = problem.Clusters;
            }
            catch { }
        }

        /// <summary>
        /// Rebinds the point grid, then the results, then the cluster statistics.
        /// </summary>
        void LoadDynamicTabs()
        {
            ReloadPointGrid();
            LoadResultsData();
            UpdateClusterStats();
        }

        #endregion

        /// <summary>
        /// Reloads the results whenever the page's visibility changes, ignoring any exception.
        /// </summary>
        private void xtraTabPage2_PageVisibleChanged(object sender, EventArgs e)
        {
            try
            {
                LoadResultsData();
            }
            catch { }
        }

        /// <summary>
        /// Suggests routeStatusText as the file name and passes the chosen path to SaveProblemAs;
        /// nothing happens if the dialog is cancelled.
        /// </summary>
        void DemandsExport()
        {
            SaveFileDialog dlgsaveto = new SaveFileDialog();
            dlgsaveto.Title = "Demands Export CSV File:";
            dlgsaveto.DefaultExt = "csv";
            dlgsaveto.Filter = "CSV files|*.csv|All files|*.*";
            dlgsaveto.FileName = routeStatusText;
            if (dlgsaveto.ShowDialog() == DialogResult.OK) // Test result.
            {
                SaveProblemAs(dlgsaveto.FileName);
            }
        }
    }

}
