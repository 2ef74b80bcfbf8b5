/*
 * Connects the schedule form's ribbon commands, grid events and context menus to the project
 * model. Generating, uploading, clearing and scheduling tasks each follow the same pattern: check
 * preconditions, show the wait form, call into project and its CurrentSchedule, refresh the gantt
 * and grids, then close the wait form in a finally block. Unbound columns on the gantt, calendar
 * and schedule views are rebuilt from project data, and their cells are read and written through
 * custom column data handlers keyed by field name or by the column Tag. The shared state is the
 * project object, the splash manager and the availabilities list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Extensions;
using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.Utils.Menu;
using DevExpress.XtraSplashScreen;
using BrireLix.Schedule.Core;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.ScheduleXL
{
    public partial class frmSchedule : RibbonForm
    {
        #region Handler Methods
        /// <summary>
        /// Builds the task set for the current schedule from the layer data table and then binds it
        /// to the gantt.
        /// </summary>
        private void OnGenerateTasks(object sender, ItemClickEventArgs e)
        {
            if (project.CurrentSchedule == null)
            {
                MessageBox.Show("No active schedule selected.", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            // The overwrite prompt appears only when tasks already exist; any answer other than
            // Yes, including Cancel, leaves the existing tasks untouched.
            if (project.Tasks.Count > 0)
            {
                if (MessageBox.Show("Existing tasks will be overwritten. Continue?",
                        "Query", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) !=
                    DialogResult.Yes)
                    return; // user elected to exit
            }

            try
            {
                splashManager.ShowWaitForm();
                splashManager.SetWaitFormDescription("Generating tasks...");

                // The table is loaded from the scene layer only once and kept on the project. If
                // the lookup finds no layer, or its Data is not a DataTable, DataTable stays null.
                if (project.DataTable == null)
                {
                    var l = addin.Host.SceneManager.LayerSet.Lookup(project.DataTableRef);
                    project.DataTable = l?.Data as DataTable;
                }

                // check that the datatable primary key is the key attribute
                if (project.DataTable != null)
                {
                    // The table must have exactly one primary key column, and its name must equal
                    // KeyColumn ignoring case. For example, a key on "ID" matches a KeyColumn of
                    // "id", but a composite key never matches. A null table skips this check and
                    // generation still runs.
                    if (project.DataTable.PrimaryKey == null || project.DataTable.PrimaryKey.Length != 1 ||
                        string.Compare(project.DataTable.PrimaryKey[0].ColumnName, project.KeyColumn, true) != 0)
                    {
                        MessageBox.Show("The data table primary key does not match the declared key column.",
                            "Select the correct key column",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // This return is inside the try, so the finally block still closes the
                        // wait form.
                        return;
                    }
                }

                // The two ribbon check items decide whether links are created and whether
                // resources are allocated while tasks are generated.
                project.GenerateTasks(createLinksItem.Checked, allocateResourcesItem.Checked);
                // A new TaskTable is bound here instead of calling RefreshDataSource, because
                // generation replaces the whole task set.
                ganttControl.DataSource = new Project.TaskTable(project);

                RefreshScheduleValue();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error generating tasks: " + ex.Message, "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                splashManager.CloseWaitForm();
            }
        }

        /// <summary>
        /// Writes task results back to the data table in the format chosen in the ribbon editor.
        /// </summary>
        private void OnUpdateDataTable(object sender, ItemClickEventArgs e)
        {
            // update backend store in selected format
            var format = arrowStyleEdit.EditValue?.ToString();
            // A null EditValue means no format was picked. In that case nothing is uploaded and
            // the wait form is never shown.
            if (format == null)
            {
                MessageBox.Show("No upload format selected.", "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            try
            {
                splashManager.ShowWaitForm();
                splashManager.SetWaitFormDescription("Uploading activities...");

                project.UpdateDataTable(format);

                // The task collection itself is unchanged, so refreshing the existing binding is
                // enough here.
                ganttControl.RefreshDataSource();

                RefreshScheduleValue();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error uploading tasks: " + ex.Message, "Error", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            finally
            {
                splashManager.CloseWaitForm();
            }
        }

        /// <summary>
        /// Removes the computed dates from every task and then rebuilds the views that display
        /// them.
        /// </summary>
        private void OnClearScheduling(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (project.CurrentSchedule == null)
                {
                    MessageBox.Show("No active schedule selected.", "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }

                splashManager.ShowWaitForm();

                splashManager.SetWaitFormDescription("Clearing task scheduled dates...");

                project.ClearScheduling();
                // UpdateDataTable is called with a null format here, whereas OnUpdateDataTable
                // refuses a null format before it gets this far.
                project.UpdateDataTable(null);

                ganttControl.RefreshDataSource();

                // The schedule and resource grids show values derived from scheduling, so they are
                // rebuilt as well as refreshed.
                RebuildScheduleGrid();
                RebuildResourceGrid();
                RefreshScheduleValue();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error uploading tasks: " + ex.Message, "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                splashManager.CloseWaitForm();
            }
        }

        /// <summary>
        /// Recomputes the whole schedule. The order matters: prior dates are cleared, efforts are
        /// calculated, and only then are dependencies and resource levelling applied, because the
        /// levelling pass works from those efforts.
        /// </summary>
        private void OnScheduleAndLevel(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (project.CurrentSchedule == null)
                {
                    MessageBox.Show("No active schedule selected.");
                    return;
                }

                splashManager.ShowWaitForm();

                splashManager.SetWaitFormDescription("Generating task schedule...");

                project.ClearScheduling();

                // calculate efforts first and then scheduling with resource/level
                project.CurrentSchedule.CalculateEfforts(project.Tasks);
                // perform priority based scheduling
                int overAllocationErrors =
                    project.CurrentSchedule.ScheduleWithDependenciesAndLevelling(project.Tasks, null);
                // init the grids
                ganttControl.RefreshDataSource();

                RebuildScheduleGrid();
                RebuildResourceGrid();
                RefreshScheduleValue();

                // The over-allocation count is thrown only after the grids are refreshed. The user
                // therefore sees the partial schedule and gets the count through the same message
                // box as other failures.
                if (overAllocationErrors > 0)
                    throw new Exception(string.Format("Scheduling finished with {0} over-allocation errors.", overAllocationErrors));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error uploading tasks: " + ex.Message, "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                splashManager.CloseWaitForm();
            }
        }

        private void RefreshScheduleCombo()
        {
            scheduleComboBox.Items.Clear();
            scheduleComboBox.Items.AddRange(project.Schedules);
        }

        private void RefreshDiscountFactorCombo()
        {
            discountFactorComboBox.Items.Clear();
            discountFactorComboBox.Items.AddRange(project.DiscountFactorsSet);
        }

        private void RefreshResourceGrid()
        {
            // Clearing DataSource first makes the grid rebind even when the same Resources
            // collection reference is assigned again.
            resourcesGrid.DataSource = null;
            resourcesGrid.DataSource = project.Resources;
        }

        private void RefreshScheduleValue()
        {
            // Reads CurrentSchedule without a null check, so a schedule must already be selected.
            calculatedValueEdit.EditValue = project.CurrentSchedule.Value;
        }

        /// <summary>
        /// Links each task built from geo to the matching tasks of every dependency geometry. The
        /// match uses the key value from the dependency's DataRow combined with each predecessor
        /// task type of the task's own type. Dependencies without a DataRow tag, or with a DBNull
        /// key, are skipped.
        /// </summary>
        public void AddDependencies(Geometry geo, IEnumerable<Geometry> dependencies)
        {
            foreach (var task in project.TasksFor(geo))
                foreach (var depend in dependencies)
                    if (depend.Tag is DataRow row)
                    {
                        var dependID = row[project.KeyColumn];
                        if (dependID != DBNull.Value)
                        {
                            string strDependID = dependID.ToString();
                            foreach (var taskType in task.TaskType.LinkPredecessors)
                            {
                                Task dependTask;
                                // A link is added only when the predecessor task exists and the
                                // task has no link keyed by that task's ID yet. Repeating the call
                                // with the same dependencies therefore creates no duplicates.
                                if (project.Tasks.TryGetValue(Task.CreateID(strDependID, taskType.ID),
                                        out dependTask) &&
                                    !task.Links.TryGetValue(dependTask.ID, out var link))
                                    task.Links.Add(new Link(task) { LinkedTask = dependTask });
                            }

                            // The refresh runs once per dependency row that has a key, not once
                            // per added link.
                            ganttControl.RefreshDataSource();
                        }
                    }
        }

        public void ClearDependencies(Geometry geo)
        {
            if (geo.Tag is DataRow row)
            {
                // Matching uses reference equality on the DataRow. Only links whose linked task
                // was built from this exact row object are removed, from every task in the
                // project.
                project.Tasks.ForEach(t => t.Links.RemoveWhere(l => ReferenceEquals(l.LinkedTask.DataRow, row)));
                ganttControl.RefreshDataSource();
            }
        }

        private void OnResourceColumnMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (e.MenuType == GridMenuType.Row && e.HitInfo.Column == resourceColumn)
            {
                // The focused value is captured and converted when the menu opens. A value that
                // cannot be converted to double throws here, and in that case the menu item is not
                // added.
                var val = resourceView.FocusedValue;
                if (val != null)
                {
                    var value = Convert.ToDouble(val);
                    e.Menu.Items.Add(new DXMenuItem("Set for upload", (s, a) => { project.SetCompletePercent(value); },
                        ResourceImages.GetSecondButtonImage()));
                }
            }
        }

        private void OnScheduleSelected(object sender, System.EventArgs e)
        {
            // The as cast gives null when the editor holds anything other than a ProjectSchedule,
            // which clears the current schedule.
            project.CurrentSchedule = currentScheduleEdit.EditValue as ProjectSchedule;
        }

        private void OnScheduleMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // Items are added only for row menus. Column headers, footers and empty space keep the
            // default menu.
            if (e.MenuType == GridMenuType.Row)
            {
                e.Menu.Items.Add(new DXMenuItem("Clear dependencies", ShowCalendarValues,
                    ResourceImages.GetBitmapResourceSix()));
                e.Menu.Items.Add(new DXMenuItem("Goto/edit record", OpenTimeScript, ResourceImages.GetBitmapResourceSeven()));
                e.Menu.Items.Add(new DXMenuItem("Goto Record", DeleteSelectedResources,
                    ResourceImages.GetBitmapResourceFive()));
            }
        }

        private void OnTaskMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (e.MenuType == GridMenuType.Row)
                e.Menu.Items.Add(new DXMenuItem("Goto Record", DeleteSelectedCalendarValues, ResourceImages.GetBitmapResourceFive()));
        }

        private void OnCalendarMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (e.MenuType == GridMenuType.Row)
                e.Menu.Items.Add(new DXMenuItem("Goto Record", DeleteSelectedSchedules, ResourceImages.GetBitmapResourceFive()));
        }

        private void OnFocusedCalendarRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            RefreshAvailabilityGrid();
        }

        private void OnInitNewCalendarRow(object sender, InitNewRowEventArgs e)
        {
            RefreshAvailabilityGrid();
        }

        /// <summary>
        /// The availability grid follows the focused calendar row. When no row object is a
        /// CalendarValues, the grid is detached rather than left showing stale rows.
        /// </summary>
        private void RefreshAvailabilityGrid()
        {
            var calendarValues =
                calendarGridView.FocusedRowObject as CalendarValues;

            if (calendarValues == null)
            {
                availabilityGrid.DataSource = null;
                return;
            }
            LoadAvailabilities(calendarValues);

            availabilityGrid.DataSource = availabilities;
        }

        private void LoadAvailabilities(CalendarValues resource)
        {
            // isInitialized is true only while the list is being filled and goes back to false
            // once every period has been added.
            isInitialized = true;

            availabilities.Clear();

            // Each calendar period index becomes one row, split into date parts for display. Index
            // and CalendarAvailability keep a link back to the source slot.
            for (int i = 0; i < resource.Calendar.Count; i++)
            {
                DateTime at = resource.Calendar.GetDateTime(i);

                availabilities.Add(new Availability()
                {
                    Index = i,
                    CalendarAvailability = resource,
                    Year = at.Year,
                    Month = at.Month,
                    Day = at.Day,
                    WeekDay = at.DayOfWeek.ToString(),
                    Hour = at.ToShortTimeString()
                });
            }

            isInitialized = false;
        }

        /// <summary>
        /// Rebuilds one numeric column per project calendar period.
        /// </summary>
        private void RebuildCalendarColumns(object sender, EventArgs e)
        {
            // ColumnAutoWidth is turned off so that a long run of period columns scrolls instead
            // of being squeezed into the view width.
            calendarView.OptionsView.ColumnAutoWidth = false;
            calendarView.BeginUpdate();

            // Only columns with a non-null Tag are removed, and those are the period columns added
            // below. Designer columns have no Tag and survive.
            foreach (var col in calendarView.Columns.Where(c => c.Tag != null).ToArray()) // remove previous ones
                calendarView.Columns.Remove(col);

            for (int i = 0; i < project.ProjectCalendar.Count; i++)
            {
                var col = calendarView.Columns.AddUnbound(string.Format("Period{0}", i), typeof(double));
                // The offset of 10 places the period columns after the fixed leading columns. For
                // example, period 0 gets VisibleIndex 10.
                col.VisibleIndex = i + 10;
                col.Caption = project.ProjectCalendar.GetAsString(project.ProjectCalendar.GetDateTime(i));
                // The Tag holds the period index that OnCalendarColumnData uses to address
                // CalendarAvailability.
                col.Tag = i;
                col.DisplayFormat.FormatType = FormatType.Numeric;
                col.DisplayFormat.FormatString = "N2";
            }

            calendarView.EndUpdate();
        }

        /// <summary>
        /// Reads and writes period cells by index. For example, the column "Period3" has Tag 3 and
        /// maps to resource.CalendarAvailability[3]. Columns without a Tag give index -1 and are
        /// ignored, as are rows that are not Resource objects.
        /// </summary>
        private void OnCalendarColumnData(object sender, CustomColumnDataEventArgs e)
        {
            int index = -1;
            if (e.Column.Tag != null)
                index = Convert.ToInt32(e.Column.Tag);
            if (e.IsGetData)
            {
                if (index >= 0)
                {
                    var resource = e.Row as Resource;
                    if (resource != null)
                    {
                        e.Value = resource.CalendarAvailability[index];
                    }
                }
            }
            else
            {
                if (index >= 0)
                {
                    var resource = e.Row as Resource;
                    if (resource != null)
                    {
                        resource.CalendarAvailability[index] = Convert.ToDouble(e.Value);
                    }
                }
            }
        }
        #endregion

        #region Populate Methods

        /// <summary>
        /// Every unbound column is dropped before the five fixed ones and the resource column are
        /// added again, so repeated calls never stack duplicate columns.
        /// </summary>
        private void RebuildTaskColumns(object sender, EventArgs e)
        {
            foreach (var col in ganttControl.Columns.ToArray().Where(i => i.UnboundType != DevExpress.Data.UnboundColumnType.Bound)) // remove previous ones
                ganttControl.Columns.Remove(col);

            AddUnboundColumn("Cost", typeof(double), "N2", FormatType.Numeric);
            AddUnboundColumn("CostDiscounted", typeof(double), "N2", FormatType.Numeric);
            AddUnboundColumn("Effort", typeof(double), "N2", FormatType.Numeric);
            AddUnboundColumn("PerformedBy", typeof(int), "N0", FormatType.Numeric);
            AddUnboundColumn("Priority", typeof(int), "N0", FormatType.Numeric);

            AddResourceColumn();
        }

        private void OnTaskColumnData(object sender, DevExpress.XtraTreeList.TreeListCustomColumnDataEventArgs e)
        {
            if (e.IsGetData)
            {
                // The task is looked up by the tree node's ID, so it must exist in project.Tasks
                // for both reads and writes.
                var task = project.Tasks[e.NodeID];

                switch (e.Column.FieldName)
                {
                    case "Cost":
                        e.Value = task.Value;
                        break;

                    case "CostDiscounted":
                        e.Value = task.DiscountedValue;
                        break;

                    case "Effort":
                        e.Value = task.Effort;
                        break;

                    case "ResourceUsage":
                        e.Value = task.Resources;
                        break;

                    case "PerformedBy":
                        e.Value = task.Group;
                        break;

                    case "Priority":
                        e.Value = task.Priority;
                        break;
                }
            }
            else
            {
                var task = project.Tasks[e.NodeID];
                switch (e.Column.FieldName)
                {
                    // Cost, discounted cost and effort are computed values, so edits to them are
                    // ignored.
                    case "Cost":
                        // not required
                        break;

                    case "CostDiscounted":
                        break;

                    case "Effort":
                        // not required
                        break;

                    // Replaces the task's resources with the comma-separated names entered in the
                    // cell. Names are trimmed, empty entries are dropped, and unknown names are
                    // ignored. For example, entering "A, B" on a task that uses A and C removes C,
                    // adds B at its MaximumRate, and leaves A with its current rate.
                    case "ResourceUsage":
                        var availRes = new HashSet<Resource>();
                        foreach (var res in (e.Value?.ToString() ?? string.Empty)
                                     .Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()))
                        {
                            if (project.Resources.TryGetValue(res, out var resource))
                                availRes.Add(resource);
                        }
                        // Removals are gathered first, because removing from ResourceUsages while
                        // enumerating it would invalidate the enumerator.
                        var toRemove = new List<ResourceUsage>();
                        foreach (var item in task.ResourceUsages)
                            if (!availRes.Contains(item.Resource))
                                toRemove.Add(item);
                        foreach (var r in toRemove)
                            task.ResourceUsages.Remove(r);

                        foreach (var res in availRes)
                            if (!task.ResourceUsages.Select(tu => tu.Resource).Contains(res))
                                task.ResourceUsages.Add(new ResourceUsage(task) { Resource = res, Rate = res.MaximumRate });
                        break;

                    case "PerformedBy":
                        // Convert.ToInt32 gives 0 for a null edit value, and non-numeric text
                        // throws.
                        task.Group = Convert.ToInt32(e.Value);
                        break;

                    case "Priority":
                        task.Priority = Convert.ToInt32(e.Value);
                        break;
                }
            }
        }

        private void OnConvertDiscountEditValue(object sender, ConvertEditValueEventArgs e)
        {
            
        }

        private void OnConvertScheduleEditValue(object sender, ConvertEditValueEventArgs e)
        {
            
        }

        private void OnDiscountFactorsChanged(object sender, EventArgs e)
        {
        }

        private void LoadResourceCombo()
        {
            resourceComboBox.Items.Clear();
            // The combo is cleared first so that reloading does not duplicate resources.
            project.Resources.ForEach(AddResourceToEditor);
        }

        /// <summary>
        /// Each of these helpers splits one ribbon editor's text into trimmed names and drops empty
        /// entries. For example, " a, ,b" gives "a" and "b", and a null EditValue gives an empty
        /// sequence.
        /// </summary>
        private IEnumerable<string> GetScheduleColumnNames() => (resourceFilterEdit.EditValue?.ToString() ?? string.Empty)
            .Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim());

        private IEnumerable<string> GetScheduleAttributeNames() => (scheduleAttributesItem.EditValue?.ToString() ?? string.Empty)
            .Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim());

        private IEnumerable<string> GetScheduleBandNames() => (resourceColumnEdit.EditValue?.ToString() ?? string.Empty)
            .Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim());

        private IEnumerable<string> GetScheduleExtraNames() => (scheduleExtraItem.EditValue?.ToString() ?? string.Empty)
            .Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim());

        private IEnumerable<string> GetCalendarFieldNames() => (bandedResourceEdit.EditValue?.ToString() ?? string.Empty)
            .Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim());

        private IEnumerable<string> GetCalendarAttributeNames() => (bandedTaskEdit.EditValue?.ToString() ?? string.Empty)
            .Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim());

        private IEnumerable<string> GetResourceFieldNames() => (bandedSuccessorEdit.EditValue?.ToString() ?? string.Empty)
            .Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim());

        private IEnumerable<string> GetResourceAttributeNames() => (bandedLagEdit.EditValue?.ToString() ?? string.Empty)
            .Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim());

        private IEnumerable<string> GetTaskFieldNames() => (bandedPredecessorEdit.EditValue?.ToString() ?? string.Empty)
            .Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim());

        private void UpdateSummaryCaption()
        {
            // The null-conditional call leaves the end part blank when no schedule is selected.
            statusItem.Caption = string.Format("Start: {0}  End: {1}", project.ProjectCalendar.StartDate,
                project.CurrentSchedule?.EndDate());
        }
        #endregion

        #region Grouping

        /// <summary>
        /// Recreates the banded schedule view from scratch. The property descriptors of a new
        /// ScheduleTable drive the columns, and each descriptor's Column code picks its band.
        /// </summary>
        void RebuildScheduleGrid()
        {
            // The data source is detached before the columns and bands are cleared, so the view
            // never binds to fields it no longer has.
            calendarGrid.DataSource = null;

            bandedGridView.Columns.Clear();
            bandedGridView.Bands.Clear();

            DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn col;
            GridBand ParentBand = null;

            var scheduleTable = new ProjectSchedule.ScheduleTable(project.CurrentSchedule, GetScheduleColumnNames(),
                GetScheduleAttributeNames(), GetScheduleBandNames(), GetScheduleExtraNames());

            bandedGridView.BeginUpdate();

            foreach (ProjectSchedule.ScheduleTablePropertyDescriptor propertyDescriptor in scheduleTable.GetItemProperties(null))
            {
                // group details 
                col = bandedGridView.Columns.Add();
                col.Visible = true;
                col.FieldName = propertyDescriptor.PropertyName;
                // Setting AbsoluteIndex to the current count keeps the columns in descriptor
                // order.
                col.AbsoluteIndex = bandedGridView.Columns.Count; // put at end
                // Only floating and decimal properties get n2 formatting and a footer sum. Integer
                // and text columns get neither.
                if (propertyDescriptor.PropertyType == typeof(double) || propertyDescriptor.PropertyType == typeof(float) || propertyDescriptor.PropertyType == typeof(decimal))
                {
                    col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    col.DisplayFormat.FormatString = @"n2";

                    var columnSummary = col.Summary.Add();

                    columnSummary.SetSummary(DevExpress.Data.SummaryItemType.Sum, "{0:n2}");
                    columnSummary.FieldName = propertyDescriptor.PropertyName;

                }

                // Column -2 marks attribute fields and -1 marks property fields. Any other value
                // is a user field grouped under its BandName.
                if (propertyDescriptor.Column == -2)
                {
                    col.Name = "Attr_" + propertyDescriptor.PropertyName; // save name to match to grid columns
                    // A band is reused only while consecutive descriptors share its caption. For
                    // example, the sequence attribute, attribute, property, attribute produces
                    // three bands: Attributes, Properties, and a second Attributes.
                    if (ParentBand == null || ParentBand.Caption != "Attributes")
                    {
                        ParentBand = bandedGridView.Bands.Add();
                        ParentBand.Caption = "Attributes";
                    }
                    col.OwnerBand = ParentBand;
                    col.Caption = propertyDescriptor.AttrName;
                    col.Tag = "Attribute";
                }
                else if (propertyDescriptor.Column == -1)
                {
                    col.Name = "Prop_" + propertyDescriptor.PropertyName; // save name to match to grid columns
                    if (ParentBand == null || ParentBand.Caption != "Properties")
                    {
                        ParentBand = bandedGridView.Bands.Add();
                        ParentBand.Caption = "Properties";
                    }
                    col.OwnerBand = ParentBand;
                    col.Caption = propertyDescriptor.PropName;
                    col.Tag = "Properties";
                }
                else
                {
                    col.Name = "User_" + propertyDescriptor.PropertyName; // save name to match to grid columns
                    // PropName is preferred over AttrName for user columns. When both are empty,
                    // the column keeps its default caption.
                    if (propertyDescriptor.PropName != string.Empty)
                        col.Caption = propertyDescriptor.PropName;
                    else if (propertyDescriptor.AttrName != string.Empty)
                        col.Caption = propertyDescriptor.AttrName;

                    if (ParentBand == null || ParentBand.Caption != propertyDescriptor.BandName)
                    {
                        ParentBand = bandedGridView.Bands.Add();
                        ParentBand.Caption = propertyDescriptor.BandName;
                    }
                    col.OwnerBand = ParentBand;
                }
            }

            // The table is bound before EndUpdate, so the rebuilt columns and the data appear in
            // one repaint.
            calendarGrid.DataSource = scheduleTable;
            bandedGridView.EndUpdate();

            UpdateSummaryCaption();
        }

        #endregion
    }
}
