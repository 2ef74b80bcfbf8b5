/*
 * Keeps the schedule form's controls and the loaded project in step with each other and persists
 * the form's view state inside the project. Scene layers picked in the two layer choosers supply
 * the task table and the dependency table, and the column combos built from them write their
 * choices back into project column names. ApplyProjectToControls and SaveControlsToProject move
 * settings in each direction, and SaveLayouts and RestoreLayouts store the Gantt and grid layouts
 * as Base64 text in project.Properties. Ribbon and context-menu handlers act on the Gantt
 * selection through project.Tasks, using each node's data record as the task index.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using BrireLix.Schedule.Core;
using BrireLix.Spatial.Controls.UserControls;
using BrireLix.Spatial.VU;
using DevExpress.XtraGantt;
using DevExpress.XtraGantt.Options;
using BrireLix.Spatial.ScheduleXL.Commands;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using GanttControlHitInfo = DevExpress.XtraGantt.GanttControlHitInfo;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using BrireLix.Spatial.ScheduleXL.Properties;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.ScheduleXL
{
    public partial class frmSchedule : RibbonForm
    {
        private void LoadTaskTypeItems()
        {
            // Both repositories are cleared before refilling, so repeated calls replace the
            // entries instead of adding duplicates, and both receive the same task types.
            reportResourceRepository.Items.Clear();
            reportResourceRepository.Items.AddRange(project.TaskTypes.ToArray());
            reportTaskRepository.Items.Clear();
            reportTaskRepository.Items.AddRange(project.TaskTypes.ToArray());
        }

        private void HandleListChanged(object sender, ListChangedEventArgs e)
        {
            // Any change to the watched list reloads the resource combo and then the resource
            // repository, whatever kind of change it was.
            LoadResourceCombo();
            LoadResourceItems();
        }

        private void LoadResourceItems()
        {
            reportCalendarRepository.Items.Clear();
            // The calendar repository is filled from project.Resources, not from calendars;
            // clearing it first keeps repeated refreshes from piling up entries.
            reportCalendarRepository.Items.AddRange(project.Resources.ToArray());
        }

        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only one property name triggers a rebuild; every other property change is ignored,
            // so neither grid redraws for it.
            if (e.PropertyName == StringTable.cg(1265949266))
            {
                RebuildScheduleGrid();
                RebuildResourceGrid();
            }
        }

        // Addin
        public ScheduleXLAddin Addin
        {
            get => addin;
            set
            {
                addin = value;
                if (addin != null)
                {
                    // Both choosers get the host's scene manager, so the layers they offer come
                    // from the same layer set that ReloadProject and ApplyProjectToControls look
                    // keys up in.
                    targetLayerChoices.Manager = addin.Host.SceneManager;
                    dependencyLayerChoices.Manager = addin.Host.SceneManager;
                    // The arrow drawing is hooked into the scene manager's dynamic drawing here
                    // and is unhooked in OnFormClosing; a null addin leaves the choosers and
                    // handlers as they were.
                    dependencyLayerChoices.Manager.DrawDynamics += DrawDependencyArrows;
                }

            }
        }
        private int GetGeoColumnIndex()
        {
            var dt = project.DataTable;
            // With no task table loaded there is no geo column, and -1 is returned as the
            // not-found value.
            if (dt == null)
                return -1;
            return dt.GeoColumnIndex();
        }

        // DataChanged
        private void RefreshTaskColumnChoices(object sender, EventArgs e)
        {
            // The target layer's data is used only if it is a DataTable; any other layer data
            // leaves every combo untouched.
            DataTable dependencyTable = targetLayerChoices.SelectedLayer?.Data as DataTable;
            if (dependencyTable != null)
            {
                // A type filter keeps only columns whose DataType equals it exactly; with columns
                // Name (string) and Dur (TimeSpan), the TimeSpan filter offers just Dur, while a
                // null filter offers both.
                FillColumnChoices(durationColumnEdit, typeof(TimeSpan), dependencyTable);

                FillColumnChoices(endDateColumnEdit, typeof(DateTime), dependencyTable);
                FillColumnChoices(keyColumnEdit, null, dependencyTable);
                FillColumnChoices(parentColumnEdit, null, dependencyTable);
                FillColumnChoices(predecessorsColumnEdit, null, dependencyTable);
                FillColumnChoices(constraintCombo, typeof(DateTime), dependencyTable);
                FillColumnChoices(priorityCombo, null, dependencyTable);
                FillColumnChoices(tooltipColumnEdit, null, dependencyTable);
                FillColumnChoices(layerCombo, null, dependencyTable);
                FillColumnChoices(taskFilterCombo, typeof(double), dependencyTable);
            }
            if (project != null)
            {
                // The Gantt data source is rebuilt from the project even when no table is
                // selected, so the chart always shows the current task list.
                ganttControl.DataSource = new Project.TaskTable(project);
                if (dependencyTable != null)
                {
                    project.DataTableRef = targetLayerChoices?.SelectedLayer?.Key;

                }
                else
                {
                    // With no usable table the reference is cleared to an empty string, so a later
                    // ReloadProject lookup finds no layer.
                    project.DataTableRef = string.Empty;

                }
            }

        }

        private void FillColumnChoices(ComboBoxEdit comboBoxEdit, Type type, DataTable dependencyTable)
        {
            comboBoxEdit.Properties.Items.Clear();
            // The combo is emptied first, so columns left over from a previously selected layer
            // never remain offered.
            foreach (DataColumn column in dependencyTable.Columns)
            {
                if (type == null || type == column.DataType)
                {
                    comboBoxEdit.Properties.Items.Add(column.ColumnName);
                }
            }

        }

        private void RefreshDependencyColumnChoices(object sender, EventArgs e)
        {

            DataTable dependencyTable = dependencyLayerChoices.SelectedLayer?.Data as DataTable;
            if (dependencyTable != null)
            {
                FillColumnChoices(predecessorKeyColumnEdit, null, dependencyTable);
                FillColumnChoices(calendarCombo, null, dependencyTable);
                FillColumnChoices(dependencyTypeColumnEdit, null, dependencyTable);
                FillColumnChoices(lagColumnEdit, typeof(TimeSpan), dependencyTable);

            }
            // This runs even when the table is null, which clears the chart's dependency links
            // when the chosen layer has no DataTable.
            ganttControl.DependencySource = dependencyTable;
            if (project != null)
            {
                // Unlike SaveControlsToProject, no empty-string fallback is applied here, so an
                // unselected layer stores null as the reference.
                project.DependencyDataTableRef = dependencyLayerChoices?.SelectedLayer?.Key;
                project.DependencyDataTable = dependencyLayerChoices?.SelectedLayer?.Data as DataTable;
            }
        }

        private void ReloadProject()
        {
            ganttControl.DataSource = new Project.TaskTable(project);
            // Dependencies are detached before the task table is looked up and layouts are
            // restored, so links from the previous project are not drawn against the new tasks.
            ganttControl.DependencySource = null;

            project.DataTable = addin.Host.SceneManager.LayerSet.Lookup(project.DataTableRef)?.Data as DataTable;
            // Layouts are restored before the ribbon items are read from the Gantt options below,
            // so the timescale list and schedule-mode check reflect the restored layout rather
            // than the defaults.
            RestoreLayouts();

            // The list index is the numeric value of the timescale unit; OnTimescaleUnitClicked
            // casts the index back, so list order and enum values must match.
            listItem.ItemIndex = (int)ganttControl.OptionsMainTimeRuler.Unit;
            // Any mode other than Manual shows as checked, the reverse of OnScheduleModeClicked,
            // which maps checked to Auto.
            scheduleModeItem.Checked = ganttControl.OptionsBehavior.ScheduleMode != ScheduleMode.Manual;
            ganttControl.ChartStartDate = project.ProjectCalendar.StartDate;
            ganttControl.ChartFinishDate = project.ProjectCalendar.EndDate;
            try
            {
                // A failure to set the visible range is swallowed, so a bad calendar range does
                // not stop the project from loading.
                ganttControl.SetTimelineVisibleRange(project.ProjectCalendar.StartDate, project.ProjectCalendar.EndDate);
            }
            catch
            {
            }
        }

        private void ApplyProjectToControls()
        {

            // The layer is resolved by its stored key in the host's layer set; the column combos
            // below are then set from the project's stored column names.
            dependencyLayerChoices.SelectedLayer = addin.Host.SceneManager.LayerSet.Lookup(project.DependencyDataTableRef);
            dependencyTypeColumnEdit.SelectedItem = project.DependencyTypeColumn;
            durationColumnEdit.SelectedItem = project.DurationColumn;
            endDateColumnEdit.SelectedItem = project.EndDateColumn;
            keyColumnEdit.SelectedItem = project.KeyColumn;
            lagColumnEdit.SelectedItem = project.LagColumn;
            parentColumnEdit.SelectedItem = project.ParentColumn;
            predecessorsColumnEdit.SelectedItem = project.PredecessorsColumn;
            predecessorKeyColumnEdit.SelectedItem = project.PredecessorKeyColumn;
            layerCombo.SelectedItem = project.ProgressColumn;
            constraintCombo.SelectedItem = project.StartDateColumn;
            calendarCombo.SelectedItem = project.SucessorKeyColumn;
            priorityCombo.SelectedItem = project.TextColumn;
            tooltipColumnEdit.SelectedItem = project.TooltipColumn;
            taskFilterCombo.SelectedItem = project.ValueColumn;
            // Each optional property is applied only when its key exists, so a project saved
            // without it keeps the control's current value; these are the same three keys
            // SaveControlsToProject writes last.
            if (project.Properties.ContainsKey(StringTable.cg(1265949224)))
                SetCoordinateEdit(SPoint3D.Parse(new SqlString(project.Properties[StringTable.cg(1265949224)])));
            if (project.Properties.ContainsKey(StringTable.cg(1265949190)))
                SetLagValue(NumberFormatter.StringToDouble(project.Properties[StringTable.cg(1265949190)]));
            if (project.Properties.ContainsKey(StringTable.cg(1265949413)))
                SetDurationValue(NumberFormatter.StringToDouble(project.Properties[StringTable.cg(1265949413)]));
        }
        private void SaveControlsToProject()
        {
            // Missing selections are stored as empty strings, so the references are never null
            // after a save.
            project.DataTableRef = targetLayerChoices.SelectedLayer?.Key ?? string.Empty;
            project.DependencyDataTableRef = dependencyLayerChoices.SelectedLayer?.Key ?? string.Empty;
            project.Properties[StringTable.cg(1265948942)] = scheduleAttributesItem.EditValue?.ToString() ?? string.Empty;
            project.Properties[StringTable.cg(1265948958)] = resourceFilterEdit.EditValue?.ToString() ?? string.Empty;
            project.Properties[StringTable.cg(1265949166)] = scheduleExtraItem.EditValue?.ToString() ?? string.Empty;
            project.Properties[StringTable.cg(1265949124)] = resourceColumnEdit.EditValue?.ToString() ?? string.Empty;
            project.Properties[StringTable.cg(1265949098)] = bandedResourceEdit.EditValue?.ToString() ?? string.Empty;
            project.Properties[StringTable.cg(1265949058)] = bandedLagEdit.EditValue?.ToString() ?? string.Empty;
            project.Properties[StringTable.cg(1265949280)] = bandedSuccessorEdit.EditValue?.ToString() ?? string.Empty;
            project.Properties[StringTable.cg(1265949254)] = bandedTaskEdit.EditValue?.ToString() ?? string.Empty;
            // The coordinate, lag and duration are always written, overwriting whatever was
            // stored, and the lag and duration use NumberFormatter so ApplyProjectToControls can
            // read them back with StringToDouble.
            project.Properties[StringTable.cg(1265949224)] = ParseCoordinateEdit().ToString();
            project.Properties[StringTable.cg(1265949190)] = NumberFormatter.ToString(GetLagValue());
            project.Properties[StringTable.cg(1265949413)] = NumberFormatter.ToString(GetDurationValue());
        }

        // Settings
        private void OnColumnChosen(object sender, EventArgs e)
        {
            try
            {
                // If the sender is not a ComboBoxEdit, cb is null, and the exception raised on the
                // next line lands in the catch and is shown to the user.
                var cb = sender as ComboBoxEdit;
                // A cleared combo gives an empty string, which then clears the matching project
                // column.
                string t = cb.EditValue?.ToString() ?? string.Empty;
                // The control's name selects which project column is set; a name matching none of
                // the entries below changes nothing.
                string n = ((Control)cb).Name;
                if (n == StringTable.cg(1265949424))
                {
                    project.DependencyTypeColumn = t;
                }
                else if (n == StringTable.cg(1265949354))
                {
                    project.DurationColumn = t;
                }
                else if (n == StringTable.cg(1265949336))
                {
                    project.EndDateColumn = t;
                }
                else if (n == StringTable.cg(1265949555))
                {
                    project.KeyColumn = t;
                }
                else if (n == StringTable.cg(1265949517))
                {
                    project.LagColumn = t;
                }
                else if (n == StringTable.cg(1265949535))
                {
                    project.ParentColumn = t;
                }
                else if (n == StringTable.cg(1265949399))
                {
                    project.PredecessorKeyColumn = t;
                }
                else if (n == StringTable.cg(1265949482))
                {
                    project.PredecessorsColumn = t;
                }
                else if (n == StringTable.cg(1265949315))
                {
                    project.ProgressColumn = t;
                }
                else if (n == StringTable.cg(1265949455))
                {
                    project.StartDateColumn = t;
                }
                else if (n == StringTable.cg(1265949671))
                {
                    project.SucessorKeyColumn = t;
                }
                else if (n == StringTable.cg(1265949689))
                {
                    project.TextColumn = t;
                }
                else if (n == StringTable.cg(1265949642))
                {
                    project.TooltipColumn = t;
                }
                else if (n == StringTable.cg(1265949600))
                {
                    project.ValueColumn = t;
                }
            }
            catch (Exception x)
            {
                // Any exception thrown by a project setter is reported with its message instead of
                // escaping the event handler.
                MessageBox.Show(StringTable.cg(1265949628) + x.Message);
            }

        }

        // Layout management
        private string GetLayoutKey(GridView gridView)
        {
            // The key is a fixed prefix plus the view's name, so views that share a name would
            // overwrite each other's stored layout.
            return StringTable.cg(1265949589) + gridView.Name;
        }
        private void SaveGridLayout(GridView gridView)
        {

            using (MemoryStream ms = new MemoryStream())
            {
                gridView.SaveLayoutToStream(ms);
                // ToArray copies only the written bytes, so the stored text holds just the
                // layout data.
                project.Properties[GetLayoutKey(gridView)] = System.Convert.ToBase64String(ms.ToArray());
            }
        }
        private string GetColumnFormatsKey(GridView gridView)
        {
            // This uses a different prefix from GetLayoutKey, so a view's formats and its layout
            // are stored under separate keys.
            return StringTable.cg(1265949595) + gridView.Name;
        }
        private void SaveGridColumnFormats(GridView gridView)
        {
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(ms))
            {
                // Record format: an Int32 version, an Int32 column count, then per column a
                // length-prefixed name, format string and tooltip followed by the header back and
                // fore colours as Int32 ARGB; RestoreGridColumnFormats reads the fields in this
                // order.
                writer.Write(1); // Version
                writer.Write(gridView.Columns.Count);
                foreach (GridColumn gc in gridView.Columns)
                {
                    writer.Write(gc.Name);
                    writer.Write(gc.DisplayFormat.FormatString);
                    writer.Write(gc.ToolTip);
                    writer.Write(gc.AppearanceHeader.BackColor.ToArgb());
                    writer.Write(gc.AppearanceHeader.ForeColor.ToArgb());
                }
                project.Properties[GetColumnFormatsKey(gridView)] = System.Convert.ToBase64String(ms.GetBuffer());
            }
        }
        private void RestoreGridColumnFormats(GridView gridView)
        {
            var key = GetColumnFormatsKey(gridView);
            // Holding Shift while this runs skips the restore, so the view keeps its designed
            // formats.
            if (project.Properties.ContainsKey(key) && (System.Windows.Forms.Control.ModifierKeys & Keys.Shift) == 0)
            {
                try
                {
                    var colDictionary = new Dictionary<string, GridColumn>();
                    gridView.Columns.ForEach((GridColumn gc) =>
                    {
                        // A duplicate column name makes Add throw, and the outer catch then skips
                        // the whole restore.
                        colDictionary.Add(gc.Name, gc);
                    });

                    using (BinaryReader reader = new BinaryReader(new MemoryStream(System.Convert.FromBase64String(project.Properties[key]))))
                    {
                        // The version is read only to advance past it; every record is read the
                        // same way whatever its value.
                        var version = reader.ReadInt32();
                        var count = reader.ReadInt32();
                        for (int i = 0; i < count; i++)
                        {
                            {
                                // All five fields are read for every record, even for a column no
                                // longer in the view, so the stream stays aligned for the next
                                // record.
                                string s = reader.ReadString();
                                string f = reader.ReadString();
                                string t = reader.ReadString();
                                int b = reader.ReadInt32();
                                int c = reader.ReadInt32();
                                // Only columns that still exist by name are updated; a stored
                                // record for a removed column is skipped.
                                if (colDictionary.TryGetValue(s, out GridColumn gc))
                                {
                                    gc.DisplayFormat.FormatString = f;
                                    gc.ToolTip = t;
                                    gc.AppearanceHeader.BackColor = System.Drawing.Color.FromArgb(b);
                                    gc.AppearanceHeader.ForeColor = System.Drawing.Color.FromArgb(c);

                                }
                            }
                        }

                    }
                }
                catch { }
            }
        }
        private void RestoreGridLayout(GridView gridView)
        {
            var key = GetLayoutKey(gridView);
            // As with the other restores, holding Shift keeps the view's default layout, and bad
            // stored data is ignored below.
            if (project.Properties.ContainsKey(key) && (System.Windows.Forms.Control.ModifierKeys & Keys.Shift) == 0)
            {
                try
                {
                    MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(project.Properties[key]));
                    gridView.RestoreLayoutFromStream(ms);
                }
                catch { }
            }
        }
        private void SaveLayouts()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ganttControl.SaveLayoutToStream(ms);
                // The Gantt layout goes under its own fixed key, separate from the per-view keys
                // built by GetLayoutKey.
                project.Properties[StringTable.cg(1265943669)] = System.Convert.ToBase64String(ms.ToArray());
            }
            SaveGridLayout(calendarGridView);
            SaveGridLayout(resourceView);
            SaveGridLayout(calendarView);
            SaveGridLayout(calendarGridView2);
            SaveGridLayout(bandedGridView);
            // Only the banded view also has its column formats saved, matching RestoreLayouts,
            // which restores formats only for that view.
            SaveGridColumnFormats(bandedGridView);
        }

        private void RestoreLayouts()
        {
            // Holding Shift skips the Gantt restore, and the grid restores below check Shift on
            // their own.
            if
              (project.Properties.ContainsKey(StringTable.cg(1265943669)) && (System.Windows.Forms.Control.ModifierKeys & Keys.Shift) == 0)
            {
                try
                {
                    MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(project.Properties[StringTable.cg(1265943669)]));
                    ganttControl.RestoreLayoutFromStream(ms);
                }
                catch { }
            }
            RestoreGridLayout(calendarGridView);
            RestoreGridLayout(resourceView);
            RestoreGridLayout(calendarView);
            RestoreGridLayout(calendarGridView2);
            try
            {
                // The flag is raised only around the banded view's layout restore and is lowered
                // in finally even if the restore throws.
                isFormatUpdating = true;
                RestoreGridLayout(bandedGridView);
            }
            finally
            {
                isFormatUpdating = false;
            }
            // Formats are applied after the banded layout is restored, so they are not overwritten
            // by the layout's own column settings.
            RestoreGridColumnFormats(bandedGridView);
        }

        // Events
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Control values are copied into the project and layouts stored before addin.Save, so
            // the save includes the current state of the form.
            SaveControlsToProject();
            SaveLayouts();
            addin.Save();
            if (addin?.Host?.SceneManager is not null)
                addin.Host.SceneManager.DrawDynamics -= DrawDependencyArrows;

            // The arrow pen colour, width and size are kept in user settings, outside the project.
            Settings.Default.ArrowColour = arrowPen.Color;
            Settings.Default.ArrowThickness = arrowPen.Width;
            Settings.Default.ArrowSize = arrowSize;
        }

        private void SetLayerChoiceMinimumSizes(object sender, EventArgs e)
        {
            // Both choosers get a 20-pixel minimum width and a 64-pixel minimum height.
            targetLayerChoices.MinimumSize = new System.Drawing.Size(20, 64);
            dependencyLayerChoices.MinimumSize = new System.Drawing.Size(20, 64);
        }
        #region GeometryLinker Support
        private DateTime? GetFocusedStartDate()
        {
            DataRow row = ganttControl.GetFocusedDataRow();
            if (row is null)
                return null;
            // The start date is read from the focused row's column named by StartDateColumn; a
            // DBNull cell gives null instead of a converted date.
            object sd = row[project.StartDateColumn];
            if (sd == DBNull.Value)
                return null;
            return System.Convert.ToDateTime(sd);
        }
        private System.DateTime? GetSelectedEarliestStart()
        {

            DateTime? minDate = null;
            foreach (TreeListNode node in ganttControl.Selection)
            {
                // The node's data record is the task index into project.Tasks; nodes without a
                // record are skipped, and an empty selection returns null.
                var rc = ganttControl.GetDataRecordByNode(node);
                if (rc is not null)
                {
                    var sd = project.Tasks[(int)rc].StartDate;
                    if (minDate is null)
                        minDate = sd;
                    else if (sd < minDate)
                        minDate = sd;
                }
            }

            return minDate;
        }
        private System.DateTime? GetFocusedEndDate()
        {
            var rc = ganttControl.GetFocusedRow();
            if (rc is null)
                return null;
            // The focused row value is cast to an int and used as the task index, the same mapping
            // the selection methods use.
            return project.Tasks[(int)rc].EndDate;
        }
        private System.DateTime? GetSelectedEarliestEnd()
        {

            DateTime? minDate = null;
            foreach (TreeListNode node in ganttControl.Selection)
            {
                var rc = ganttControl.GetDataRecordByNode(node);
                if (rc is not null)
                {
                    // This takes the earliest end date, not the latest; ends on day 7 and day 3
                    // give day 3.
                    var sd = project.Tasks[(int)rc].EndDate;
                    if (minDate is null)
                        minDate = sd;
                    else if (sd < minDate)
                        minDate = sd;
                }
            }

            return minDate;
        }
        private IEnumerable<Task> EnumerateSelectedTasks()
        {
            // The delegate is invoked at once, so the list is built when the method is called and
            // is a snapshot of the selection, not a lazy sequence.
            return new Func<IEnumerable<Task>>(delegate
                {
                    var rtn = new List<Task>();
                    foreach (TreeListNode rc in ganttControl.Selection)
                    {
                        var row = ganttControl.GetDataRecordByNode(rc);
                        if (row is not null)
                        {
                            var task = project.Tasks[(int)row];
                            rtn.Add(task);
                        }
                    }
                    return rtn;
                }).Invoke();
        }
        private Task GetFocusedTask()
        {
            var rc = ganttControl.FocusedNode;
            if (rc is null)
                return null;
            var row = ganttControl.GetDataRecordByNode(rc);
            if (row is null)
                return null;
            return project.Tasks[(int)row];
        }
        private IEnumerable<Task> EnumerateTasks()
        {
            return new Func<IEnumerable<Task>>(delegate
                {
                    var rtn = new List<Task>();
                    foreach (TreeListNode rc in ganttControl.Selection)
                    {
                        var row = ganttControl.GetDataRecordByNode(rc);
                        if (row is not null)
                        {
                            var task = project.Tasks[(int)row];
                            // A task is added only if no task already in the list has the same
                            // DataRowID, so two selected nodes for one data row yield that task
                            // once.
                            if (rtn.Any(x => x.DataRowID == task.DataRowID) is var result && !result)
                                rtn.Add(task);
                        }
                    }
                    return rtn;
                }).Invoke();
        }

        private void OnContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The menu is rebuilt on every opening from a hit test at the current mouse position,
            // so its items depend on where the click landed.
            ganttContextMenu.Items.Clear();
            var hitTest = ganttControl.CalcHitInfo(ganttControl.PointToClient(Control.MousePosition));
            if (hitTest.InChart)
            {
                if (hitTest.ChartHitTest.InsideTaskShape)
                {
                    // Over a task bar in the chart four actions are offered; the tree-list branch
                    // below reuses the same caption keys for the first three but wires them to
                    // different handlers.
                    ganttContextMenu.Items.Add(StringTable.cg(1265943672), ResourceImages.GetBitmapResourceTwo(), HighlightGeometriesOnClick);
                    ganttContextMenu.Items.Add(StringTable.cg(1265943635), ResourceImages.GetBitmapResourceThree(), HighlightGeometriesWithPredecessors);
                    ganttContextMenu.Items.Add(StringTable.cg(1265943609), ResourceImages.GetBitmapResourceEight(), ClearGeometryHighlights);
                    ganttContextMenu.Items.Add(StringTable.cg(1265943581), ResourceImages.GetBitmapResourceOne(), ClearPredecessorsOnSelected);
                }
            }
            else if (hitTest.InTreeList)
            {
                if (hitTest.TreeListHitTest.InRow)
                {

                    ganttContextMenu.Items.Add(StringTable.cg(1265943796), ResourceImages.GetBitmapResourceFour(), new EventHandler(SetChartStartFromSelection));
                    ganttContextMenu.Items.Add(StringTable.cg(1265943802), ResourceImages.GetBitmapResourceNine(), new EventHandler(SetChartRangeFromSelection));
                    ganttContextMenu.Items.Add(StringTable.cg(1265943672), ResourceImages.GetBitmapResourceTwo(), HighlightGeometriesOnSelect);
                    ganttContextMenu.Items.Add(StringTable.cg(1265943635), ResourceImages.GetBitmapResourceThree(), HighlightGeometriesWithPredecessorsOnSelect);
                    ganttContextMenu.Items.Add(StringTable.cg(1265943609), ResourceImages.GetBitmapResourceEight(), ClearGeometryHighlightsOnSelect);
                    ganttContextMenu.Items.Add(StringTable.cg(1265943752), ResourceImages.GetThirdButtonImage(), AssignResourceToTasks);
                    ganttContextMenu.Items.Add(StringTable.cg(1265943717), ResourceImages.GetSecondButtonImage(), new EventHandler(UpdateResourceOnTasks));
                    var rc = ganttContextMenu.Items.Add(StringTable.cg(1265943731)) as ToolStripMenuItem;
                    // Each resource gets a submenu entry whose Tag holds the Resource, so the
                    // shared RemoveResourceUsages handler can tell which resource was clicked.
                    foreach (Resource layer in project.Resources)
                    {
                        var item = rc.DropDownItems.Add(layer.Description);
                        item.Tag = layer;
                        item.Click += new EventHandler(RemoveResourceUsages);
                    }
                    ganttContextMenu.Items.Add(StringTable.cg(1265943689), ResourceImages.GetSecondButtonImage(), new EventHandler(EditTaskResources));
                }
            }
        }


        private void OnSaveClicked(object sender, ItemClickEventArgs e)
        {
            // This is the same save sequence as OnFormClosing, but the drawing handler stays
            // attached because the form remains open.
            SaveControlsToProject();
            SaveLayouts();
            addin.Save();
        }

        private void OnAddPrecedentsClicked(object sender, ItemClickEventArgs e)
        {
            // The scene manager takes over as the current command, and AddDependencies is passed
            // in as the callback the command uses to add the links.
            addin.Host.SceneManager.CurrentCommand = new AddPrecedentsCommand() { Action = AddDependencies };
        }

        private void OnClearPrecedentsClicked(object sender, ItemClickEventArgs e)
        {
            // Only Yes goes ahead; No and Cancel both return without changing the current command.
            if (System.Windows.Forms.MessageBox.Show(StringTable.cg(1265943908),
                                                     StringTable.cg(1265943581),
                                                     System.Windows.Forms.MessageBoxButtons.YesNoCancel,
                                                     System.Windows.Forms.MessageBoxIcon.Warning) != System.Windows.Forms.DialogResult.Yes)
                return;
            addin.Host.SceneManager.CurrentCommand = new ClearPrecedentsCommand() { Action = ClearDependencies };
        }
        private void OnTimescaleUnitClicked(object sender, ListItemClickEventArgs e)
        {
            // The clicked list index is cast straight to the timescale unit, the reverse of the
            // mapping in ReloadProject.
            ganttControl.OptionsMainTimeRuler.Unit = (GanttTimescaleUnit)e.Index;
        }


        private void OnZoomInClicked(object sender, ItemClickEventArgs e)
        {
            ganttControl.ZoomIn();
        }

        private void OnZoomOutClicked(object sender, ItemClickEventArgs e)
        {
            ganttControl.ZoomOut();
        }

        private void OnFitToProjectClicked(object sender, ItemClickEventArgs e)
        {
            // Unlike ReloadProject, this call is not wrapped in a try, so an invalid calendar
            // range raises an exception here.
            ganttControl.SetTimelineVisibleRange(project.ProjectCalendar.StartDate, project.ProjectCalendar.EndDate);
            ganttControl.ChartStartDate = project.ProjectCalendar.StartDate;
            ganttControl.ChartFinishDate = project.ProjectCalendar.EndDate;
        }

        private void OnScheduleToFinishClicked(object sender, ItemClickEventArgs e)
        {
            // Scheduling runs only after the user answers Yes, and it uses the project calendar's
            // end date as the finish.
            if (System.Windows.Forms.MessageBox.Show(StringTable.cg(1265943859), StringTable.cg(1265944051), System.Windows.Forms.MessageBoxButtons.YesNo,
                                                     System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                return;
            var x = project.ProjectCalendar.EndDate;
            ganttControl.ScheduleToFinishDate(System.Convert.ToDateTime(x));
        }

        private void OnScheduleModeClicked(object sender, ItemClickEventArgs e)
        {
            // Checked selects automatic scheduling and unchecked selects manual.
            ganttControl.OptionsBehavior.ScheduleMode = scheduleModeItem.Checked ? ScheduleMode.Auto : ScheduleMode.Manual;
        }

        private void OnProjectPropertiesClicked(object sender, ItemClickEventArgs e)
        {
            // The properties dialog needs at least one schedule; with none, a warning is shown and
            // nothing opens.
            if (project.Schedules.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show(StringTable.cg(1265944008), StringTable.cg(1265944188), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            frmProjectProperties frm = new() { Project = project };
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // Only an OK result refreshes the resource grid and resets the chart range to the
                // possibly edited calendar; the dialog is disposed whatever the result.
                RefreshResourceGrid();
                ganttControl.ChartStartDate = project.ProjectCalendar.StartDate;
                ganttControl.ChartFinishDate = project.ProjectCalendar.EndDate;
                ganttControl.SetTimelineVisibleRange(project.ProjectCalendar.StartDate, project.ProjectCalendar.EndDate);
            }
            frm.Dispose();
        }
        #endregion
    }
}
