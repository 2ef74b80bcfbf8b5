/*
 * Holds a scheduling project: its tasks, resources, task types, schedules, a calendar and two
 * calendar value sets, plus names of columns in a user-supplied DataTable that map onto task
 * fields. GenerateTasks builds one task per row for each task type and links them, UpdateDataTable
 * writes task durations and dates back into the mapped columns, and RefreshDataRows reattaches
 * tasks to their rows by key. TopologicalSort orders tasks after their predecessors, with group
 * and priority breaking ties, and ReIndexTasks then stores each task's list position. The project
 * round-trips through XML and through a binary layout whose read order must mirror its write
 * order. The nested TaskTable and its descriptors expose tasks to grid binding by row number, and
 * a lazily built index from data row key to tasks is dropped whenever the task list changes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BrireLix.Spatial;
using System.Data;
using System.Xml;
using System.Linq;
using System.ComponentModel;
using System.Collections;
using System.IO;

namespace BrireLix.Schedule.Core
{
    /// <summary>
    /// This class is designed to be bound to a DataGrid and provide a list of tasks
    /// </summary>
    public partial class Project : INotifyPropertyChanged
    {
        /// <summary>
        /// Default ID for a project that has not been loaded; ReadXml and Read overwrite it.
        /// </summary>
        private string projectId = "id";
        private string projectDescription = string.Empty;
        /// <summary>
        /// Readonly, so the bag itself is never replaced; ReadXml refills this same instance
        /// through FromString.
        /// </summary>
        private readonly PropertyBag projectProperties = new PropertyBag();
        /// <summary>
        /// The owned lists are created in the constructor, and each gets a MakeNew factory that
        /// hands out items wired to this project's ID-change callbacks.
        /// </summary>
        private OwnedIDList<Task, Project> tasks;
        private OwnedIDList<Resource, Project> resources;
        private OwnedIDList<TaskType, Project> taskTypes;

        /// <summary>
        /// Only stored and persisted here; the tables themselves are attached through the DataTable
        /// and DependencyDataTable properties.
        /// </summary>
        private string dataTableRef = string.Empty;
        private string dependencyDataTableRef = string.Empty;

        /// <summary>
        /// Column mappings name columns of DataTable; GenerateTasks reads through them and
        /// UpdateDataTable writes through the duration and date ones. A name the table lacks makes
        /// the Get helpers below return their defaults.
        /// </summary>
        private string durationColumn = string.Empty;
        private string endDateColumn = string.Empty;
        private string keyColumn = string.Empty;
        private string parentColumn = string.Empty;
        private string predecessorsColumn = string.Empty;
        private string startDateColumn = string.Empty;
        private string textColumn = string.Empty;
        private string tooltipColumn = string.Empty;
        private string progressColumn = string.Empty;
        private string valueColumn = string.Empty;
        private string predecessorKeyColumn = string.Empty;
        private string successorKeyColumn = string.Empty;
        private string dependencyTypeColumn = string.Empty;
        private string lagColumn = string.Empty;

        /// <summary>
        /// ReadXml reads into this calendar in place when the file has a Calendar element and
        /// replaces it with a new default one when it does not.
        /// </summary>
        private Calendar projectCalendar = new Calendar();
        private CalendarValuesSet discountFactorsSet;
        private CalendarValuesSet calendarAvailabilitiesSet;
        /// <summary>
        /// Set only through CurrentDiscountFactors; neither WriteXml nor Write stores it.
        /// </summary>
        private CalendarValues currentDiscountFactors;
        /// <summary>
        /// Filled from the version attribute in ReadXml and from the binary header in Read;
        /// WriteXml writes this value back, while Write always writes 2 in that slot.
        /// </summary>
        private int readVersion;
        private OwnedIDList<ProjectSchedule, Project> schedules;
        /// <summary>
        /// Persisted as its position in schedules, so only a schedule that is in that list survives
        /// a save and load.
        /// </summary>
        private ProjectSchedule currentSchedule;
        /// <summary>
        /// Null means no row source: GenerateTasks then produces no tasks and UpdateDataTable and
        /// RefreshDataRows return at once.
        /// </summary>
        private DataTable dataTable = null;
        private DataTable dependencyDataTable = null;

        private string fileName = string.Empty;

        /// <summary>
        /// This event is fired when a project property changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public Project()
        {
            // The calendar availability set gets no MakeNew factory here, while the discount
            // factor set gets CreateCalendarValues.
            calendarAvailabilitiesSet = new CalendarValuesSet(this);
            discountFactorsSet = new CalendarValuesSet(this);
            discountFactorsSet.MakeNew = CreateCalendarValues;
            tasks = new OwnedIDList<Task, Project>(this);
            tasks.MakeNew = CreateTask;
            // Each ListChanged notification from the task list drops tasksByDataRowId, so TasksFor
            // rebuilds it against the current tasks the next time it runs.
            tasks.ListChanged += new ListChangedEventHandler(OnTaskListChanged);
            schedules = new OwnedIDList<ProjectSchedule, Project>(this);
            schedules.MakeNew = CreateSchedule;
            resources = new OwnedIDList<Resource, Project>(this);
            resources.MakeNew = CreateResource;
            taskTypes = new OwnedIDList<TaskType, Project>(this);
            taskTypes.MakeNew = CreateTaskType;
        }

        private void OnTaskListChanged(object sender, ListChangedEventArgs e)
        {
            // The index is rebuilt lazily by BuildTaskIndex rather than here.
            ClearTaskIndex();
        }

        #region change id support

        /// <summary>
        /// These four callbacks are handed to items as ChangeID; each forwards the item, cast to
        /// the list's element type, and its new ID to the owning list's ChangeIndexID and returns
        /// that call's result unchanged.
        /// </summary>
        private bool ChangeTaskTypeID(IIdentified i, string j)
        {
            return taskTypes.ChangeIndexID(i as TaskType, j);
        }

        private bool ChangeTaskID(IIdentified i, string j)
        {
            return tasks.ChangeIndexID(i as Task, j);
        }

        private bool ChangeResourceID(IIdentified i, string j)
        {
            return resources.ChangeIndexID(i as Resource, j);
        }

        private bool ChangeCalendarValuesID(IIdentified i, string j)
        {
            // Only discountFactorsSet is consulted, and CreateCalendarValues is the method that
            // attaches this callback to new calendar values.
            return discountFactorsSet.ChangeIndexID(i as CalendarValues, j);
        }

        #endregion

        public string ID
        {
            get
            { return projectId; }
            set
            {
                // Unlike the column mapping properties below, ID, Description, DataTableRef,
                // DependencyDataTableRef and the current-object properties raise PropertyChanged
                // on every set, even when the value is unchanged.
                projectId = value;
                RaisePropertyChanged("ID");
            }
        }

        public string Description
        {
            get
            { return projectDescription; }
            set
            {
                projectDescription = value;
                RaisePropertyChanged("Description");
            }
        }

        /// <summary>
        /// General purpose property bag for library users to store 
        /// miscellaneous properties
        /// </summary>
        public PropertyBag Properties
        {
            get
            {
                return projectProperties;
            }
        }

        public string DataTableRef
        {
            get
            { return dataTableRef; }
            set
            {
                dataTableRef = value; RaisePropertyChanged("DataTableRef");
            }
        }

        public string DependencyDataTableRef
        {
            get
            { return dependencyDataTableRef; }
            set
            { dependencyDataTableRef = value; RaisePropertyChanged("DependencyDataTableRef"); }
        }

        /// <summary>
        /// The name of the column in the data source containing the task duration
        /// </summary>
        public string DurationColumn
        {
            // The column mapping properties are plain fields with no change notification; ReadXml
            // assigns them through these setters and Read assigns the fields directly.
            get
            { return durationColumn; }
            set
            { durationColumn = value; }
        }

        public string EndDateColumn
        {
            get
            { return endDateColumn; }
            set
            { endDateColumn = value; }
        }

        public string KeyColumn
        {
            get
            { return keyColumn; }
            set
            { keyColumn = value; }
        }

        public string ParentColumn
        {
            get
            { return parentColumn; }
            set
            { parentColumn = value; }
        }

        public string PredecessorsColumn
        {
            get
            { return predecessorsColumn; }
            set
            { predecessorsColumn = value; }
        }

        public string StartDateColumn
        {
            get
            { return startDateColumn; }
            set
            { startDateColumn = value; }
        }

        public string TextColumn
        {
            get
            { return textColumn; }
            set
            { textColumn = value; }
        }

        public string TooltipColumn
        {
            get
            { return tooltipColumn; }
            set
            { tooltipColumn = value; }
        }

        public string ProgressColumn
        {
            get
            { return progressColumn; }
            set
            { progressColumn = value; }
        }

        public string ValueColumn
        {
            get
            { return valueColumn; }
            set
            { valueColumn = value; }
        }

        public string PredecessorKeyColumn
        {
            get
            { return predecessorKeyColumn; }
            set
            { predecessorKeyColumn = value; }
        }

        public string SucessorKeyColumn
        {
            // Persisted under the XML attribute successorKeyColumn and as the twelfth mapping
            // string in the binary layout.
            get
            { return successorKeyColumn; }
            set
            { successorKeyColumn = value; }
        }

        public string DependencyTypeColumn
        {
            get
            { return dependencyTypeColumn; }
            set
            { dependencyTypeColumn = value; }
        }

        public string LagColumn
        {
            get
            { return lagColumn; }
            set
            { lagColumn = value; }
        }

        private string GetStringValue(DataRow r, string name)
        {
            // Gives an empty string both when the column is missing and when the cell is DBNull,
            // so callers cannot tell these apart; any other value goes through ToString, so an
            // integer key 42 becomes "42".
            if (r.Table.Columns.Contains(name))
            {
                object o = r[name];
                if (o == DBNull.Value) o = string.Empty;
                return o.ToString();
            }
            return string.Empty;
        }

        private TimeSpan GetTimeSpanValue(DataRow r, string name)
        {
            if (r.Table.Columns.Contains(name))
            {
                object o = r[name];
                // Missing column or DBNull gives TimeSpan.Zero; any other value is unboxed as
                // TimeSpan, so a column of another type throws InvalidCastException.
                if (o == DBNull.Value) o = TimeSpan.Zero;
                return (TimeSpan)o;
            }
            return TimeSpan.Zero;
        }

        private DateTime GetDateTimeValue(DataRow r, string name)
        {
            if (r.Table.Columns.Contains(name))
            {
                object o = r[name];
                // Missing columns and null cells fall back to the local time at the moment of the
                // call, so the start and end of one row read this way can differ by the time
                // between the two reads.
                if (o == DBNull.Value) o = DateTime.Now;
                return (DateTime)o;
            }
            return DateTime.Now;
        }

        private double GetDoubleValue(DataRow r, string name)
        {
            if (r.Table.Columns.Contains(name))
            {
                object o = r[name];
                if (o == DBNull.Value) o = (int)0;
                return Convert.ToDouble(o);
            }
            return 0;
        }

        /// <summary>
        /// Update the source data bound to this project
        /// 
        /// This will not make changes unless the column mappings have
        /// been set up for each item that will modified
        /// </summary>
        public void UpdateDataTable(string taskTypeID = null)
        {
            if (dataTable == null)
            {
                return;
            }

            // Rows still holds deleted rows until changes are accepted, and reading a deleted
            // row's fields throws, so those rows are skipped.
            foreach (DataRow r in dataTable.Rows)
            {
                if (r.RowState == DataRowState.Deleted || r.RowState == DataRowState.Detached)
                {
                    continue;
                }

                Task task;
                // The task ID is built from the row key and the task type the same way
                // GenerateTasks builds it, so the lookup finds the task generated for this row and
                // type.
                string taskID = Task.CreateID(GetStringValue(r, KeyColumn), taskTypeID);
                // With a task type given, each row takes the duration, start and end of its task
                // of that type, and rows without such a task are left as they are; with null,
                // every mapped duration and date column on every live row is set to DBNull.
                if (taskTypeID != null)
                {
                    // update only if it exists
                    if (tasks.TryGetValue(taskID, out task))
                    {
                        // A column is written only when its mapping is non-blank; a non-blank name
                        // that the table lacks makes the DataRow indexer throw.
                        if (!string.IsNullOrWhiteSpace(DurationColumn))
                            r[DurationColumn] = task.DurationSpan;
                        if (!string.IsNullOrWhiteSpace(StartDateColumn))
                            r[StartDateColumn] = task.StartDate;
                        if (!string.IsNullOrWhiteSpace(EndDateColumn))
                            r[EndDateColumn] = task.EndDate;
                    }
                }
                else
                {
                    // clear the mapped columns
                    if (!string.IsNullOrWhiteSpace(DurationColumn))
                        r[DurationColumn] = DBNull.Value;
                    if (!string.IsNullOrWhiteSpace(StartDateColumn))
                        r[StartDateColumn] = DBNull.Value;
                    if (!string.IsNullOrWhiteSpace(EndDateColumn))
                        r[EndDateColumn] = DBNull.Value;
                }
            }
        }

        public string FileName
        {
            // Stored only; the load and save methods take their own file name argument and do not
            // read or set this.
            get { return fileName; }
            set { fileName = value; }
        }

        public OwnedIDList<Task, Project> Tasks
        {
            get
            {
                return tasks;
            }
        }

        public OwnedIDList<Resource, Project> Resources
        {
            get
            {
                return resources;
            }
        }

        public OwnedIDList<TaskType, Project> TaskTypes
        {
            get
            {
                return taskTypes;
            }
        }

        public Calendar ProjectCalendar
        {
            get
            {
                return projectCalendar;
            }
            set
            {
                projectCalendar = value;
                // The notification name is "Calendar", not the property name ProjectCalendar, so
                // listeners must watch for that string.
                RaisePropertyChanged("Calendar");
            }
        }

        public CalendarValuesSet DiscountFactorsSet
        {
            get
            {
                return discountFactorsSet;
            }
        }

        public CalendarValues CurrentDiscountFactors
        {
            get
            {
                return currentDiscountFactors;
            }
            set
            {
                currentDiscountFactors = value;
                // Nothing here checks that the assigned values belong to DiscountFactorsSet.
                RaisePropertyChanged("CurrentDiscountFactors");
            }
        }

        public CalendarValuesSet CalendarAvailabilities
        {
            get
            {
                return calendarAvailabilitiesSet;
            }
        }

        public int ReadVersion
        {
            // Read-only; ReadXml and Read are the only places that set it.
            get
            { return readVersion; }
        }

        public OwnedIDList<ProjectSchedule, Project> Schedules
        {
            get
            { return schedules; }
        }

        public ProjectSchedule CurrentSchedule
        {
            get
            { return currentSchedule; }
            set
            {
                currentSchedule = value;
                // Nothing here checks that the assigned schedule is in Schedules; one that is not
                // is saved as index -1 and so loads as no current schedule.
                RaisePropertyChanged("CurrentSchedule");
            }
        }

        /// <summary>
        /// Tasks are generated from this table which is user supplied.
        /// </summary>
        // The task list is generated from this using the mappings specified above.
        public DataTable DataTable
        {
            get
            {
                return dataTable;
            }
            set
            {
                // Setting the table at once reattaches every existing task to its row by key;
                // setting null leaves each task's DataRow as it was, because RefreshDataRows
                // returns early.
                dataTable = value;
                RefreshDataRows();
            }
        }

        /// <summary>
        /// Also user supplied, but this is read only
        /// </summary>
        public DataTable DependencyDataTable
        {
            get
            {
                return dependencyDataTable;
            }
            set
            {
                // Stored only; no code here reads this table.
                dependencyDataTable = value;
            }
        }

        public Type DataTableColumnType(string columnName)
        {
            // Expects DataTable to be set; returns null for a column the table lacks, and the
            // property descriptor passes that on as its PropertyType.
            if (dataTable.Columns.Contains(columnName))
            {
                return dataTable.Columns[columnName].DataType;
            }
            return null;
        }

        /// <summary>
        /// Rebuild the index of tasks and their datarow
        /// Call this after the data table is changed
        /// </summary>
        public void RefreshDataRows()
        {
            if (dataTable == null)
            {
                return;
            }
            // The view is sorted on the key column so Find can search by key, and only current
            // rows are included, so deleted rows never match.
            DataView dv = new DataView(this.dataTable, string.Empty, KeyColumn, DataViewRowState.CurrentRows);

            foreach (Task t in tasks)
            {
                if (dataTable == null) t.DataRow = null;
                else
                {
                    // Find returns -1 when no row has the task's DataRowID, and the task's DataRow
                    // is then set to null, so row reads for that task must cope with a null row.
                    int i = dv.Find(t.DataRowID);
                    if (i == -1) t.DataRow = null;
                    else t.DataRow = dv[i].Row;
                }
            }
        }

        /// <summary>
        /// Check whether a resource is in use before deleting it
        /// </summary>
        public bool IsResourceInUse(Resource res)
        {
            // Scans every usage of every task and stops at the first match; resources are compared
            // by reference.
            foreach (Task t in tasks)
                foreach (ResourceUsage ru in t.ResourceUsages)
                {
                    if (ru.Resource == res)
                    {
                        return true;
                    }
                }
            return false;
        }

        public bool IsCalendarAvailabilityInUse(CalendarValues cav)
        {
            // Only resources are checked for this calendar value object, compared by reference.
            foreach (Resource r in resources)
                if (r.CalendarAvailability == cav)
                {
                    return true;
                }
            return false;
        }


        public void ReIndexTasks(int from = 0)
        {
            // Stores each task's list position in Index, starting at from; passing the first
            // changed position skips the unchanged prefix, so from 3 on five tasks sets Index on
            // tasks 3 and 4 only.
            for (int i = from; i < tasks.Count; i++)
                tasks[i].Index = i;
        }

        #region Forward linking

        // build the forward links from the links of each task
        public void ComputeForwardLinks()
        {
            // Every task first gets a new empty LinkSet, so calling this again rebuilds the
            // forward links instead of adding duplicates.
            foreach (Task t in tasks)
                t.ForwardLinks = new LinkSet(t);

            foreach (Task t in tasks)
            {
                foreach (Link i in t.Links)
                {
                    // A link from t to its predecessor P becomes a link owned by P pointing at t,
                    // keeping delays and link type; if task B links to A, A gains a forward link
                    // to B. A linked task outside this project's list would not have had its
                    // ForwardLinks reset above.
                    i.LinkedTask.ForwardLinks.Add(new Link(i.LinkedTask)
                    {
                        LinkedTask = t,
                        MaxDelay = i.MaxDelay,
                        MinDelay = i.MinDelay,
                        TaskLinkType = i.TaskLinkType
                    });
                }
            }
        }

        public void ClearForwardLinks()
        {
            // After this, ForwardLinks is null on every task until ComputeForwardLinks runs again.
            foreach (Task t in tasks)
                t.ForwardLinks = null;
        }

        #endregion

        #region topological sort

        // client code clear the scheduling data
        public void ClearScheduling()
        {
            // Clears the current schedule when there is one, then puts every task back at the
            // calendar start with zero duration in both forms.
            CurrentSchedule?.Clear();
            foreach (Task t in tasks)
            {
                t.StartDate = projectCalendar.StartDate;
                t.DurationSpan = TimeSpan.Zero;
                t.Duration = 0;
            }
        }

        private int CompareTasks(Task i, Task j)
        {
            // Orders by Group ascending, then Priority descending: group 1 priority 5 comes before
            // group 1 priority 2, which comes before group 2 priority 9. Equal group and priority
            // give 0, and List.Sort is not stable, so such ties may come out in any order.
            if (i.Group < j.Group)
                return -1;
            if (i.Group > j.Group)
                return 1;
            if (i.Priority > j.Priority)
                return -1;
            if (i.Priority < j.Priority)
                return 1;
            return 0;
        }

        // system topological sort
        public IList<Task> TopologicalSort(IEnumerable<Task> tasks)
        {
            // The parameter hides the tasks field, so this overload orders only the given tasks
            // and leaves the project's list untouched; it does set Visited on those tasks.
            List<Task> sortedList = new List<Task>(tasks);
            // first sort by priority
            sortedList.Sort(CompareTasks);

            // clear all the flags
            foreach (Task t in tasks)
                t.Visited = false;

            List<Task> L = new List<Task>();

            bool found = true;
            while (found)
            {
                found = false;
                int soFar = L.Count;
                foreach (Task t in sortedList)
                {
                    // A task is ready once it is unvisited and AnyPredecessorNotVisited returns
                    // false; the scan walks the priority order, so the highest-priority ready task
                    // is taken first.
                    if (t.Visited == false && !t.AnyPredecessorNotVisited())
                    {
                        L.Add(t);
                        found = true;
                        // Breaking after one take means each pass adds exactly one task and the
                        // next pass rescans from the top, so a high-priority task freed by the
                        // last take can go next; this costs one scan of the list per task.
                        break;
                    }
                }
                // Visited is set only after the scan, so a task is never freed by another task
                // taken in the same pass.
                for (int i = soFar; i < L.Count; i++)
                    L[i].Visited = true;
            }

            // add any items that are cyclic anyway
            foreach (Task t in tasks)
                if (!t.Visited)
                    L.Add(t);

            return L;
        }

        // system topological sort on whole project
        public void TopologicalSort()
        {
            // Unlike the overload above, each pass takes every ready task without breaking, and
            // all tasks of one pass share a SequenceNumber.
            List<Task> sortedList = new List<Task>(tasks);
            // first sort by priority
            sortedList.Sort(CompareTasks);

            // clear all the flags
            foreach (Task t in tasks)
                t.Visited = false;

            List<Task> L = new List<Task>();

            bool found = true;
            int sequenceNumber = 0;
            while (found)
            {
                found = false;
                int soFar = L.Count;
                foreach (Task t in sortedList)
                {
                    if (t.Visited == false && !t.AnyPredecessorNotVisited())
                    {
                        // Because Visited is set only after the pass, a task whose predecessor is
                        // taken in this pass waits for the next one: with links A to B and A to C,
                        // A gets 0 and B and C both get 1.
                        t.SequenceNumber = sequenceNumber;
                        L.Add(t);
                        found = true;
                    }
                }
                for (int i = soFar; i < L.Count; i++)
                    L[i].Visited = true;
                // The counter also advances after the final pass that finds nothing; that value is
                // never assigned.
                sequenceNumber++;

            }

            // add any items that are cyclic anyway
            foreach (Task t in tasks)
                if (!t.Visited)
                    L.Add(t);

            // replace the list
            tasks.ReplaceList(L);

            // Index must be renumbered from 0 because the task list now holds the sorted order.
            ReIndexTasks();
        }
        #endregion

        #region CSV support

        public void WriteCSV(IEnumerable<Task> lst, TextWriter tw, bool headers, Resource res, bool useComma, bool timeLine)
        {
            // The header row is optional and takes the same delimiter and timeline choice as the
            // task lines; res is passed through to every task line.
            if (headers)
                WriteCSVHeader(tw, useComma, timeLine);
            if (timeLine)
                foreach (Task task in lst)
                    WriteCSVLine(tw, task, res, useComma, timeLine);
        }

        public void WriteCSVHeader(TextWriter sw, bool useComma, bool doTimeLine)
        {
            // Thirteen fixed columns, then in timeline mode one column per calendar unit labelled
            // by the calendar; the last fixed column has no trailing delimiter and each timeline
            // column is preceded by one.
            char delim = useComma ? ',' : '\t';
            sw.Write("ID"); sw.Write(delim);
            sw.Write("Description"); sw.Write(delim);
            sw.Write("Duration"); sw.Write(delim);
            sw.Write("Cost"); sw.Write(delim);
            sw.Write("Value"); sw.Write(delim);
            sw.Write("Discounted Value"); sw.Write(delim);
            sw.Write("Timeline No."); sw.Write(delim);
            sw.Write("StartDate"); sw.Write(delim);
            sw.Write("EndDate"); sw.Write(delim);
            sw.Write("Sequence Number"); sw.Write(delim);
            sw.Write("Parent ID"); sw.Write(delim);
            sw.Write("Predecessors"); sw.Write(delim);
            sw.Write("Data Row ID");

            if (doTimeLine)
                for (int i = 0; i < projectCalendar.Count; i++)
                {
                    sw.Write(delim);
                    sw.Write(projectCalendar.GetAsString(i));
                }
            sw.WriteLine();
        }

        public void WriteCSVLine(TextWriter sw, Task task, Resource res, bool useComma, bool doTimeLine)
        {
            char delim = useComma ? ',' : '\t';
            // Text fields are wrapped in quotes with each embedded quote doubled, as in common CSV
            // usage, so the ID Dig "A" becomes "Dig ""A""".
            sw.Write("\"" + task.ID.Replace("\"", "\"\"") + "\""); sw.Write(delim);
            sw.Write("\"" + task.Description.Replace("\"", "\"\"") + "\"") ; sw.Write(delim);
            // Numeric fields go through NumberFormatter, and the dates through the project
            // calendar's GetAsString.
            sw.Write(NumberFormatter.ToString(task.Effort)); sw.Write(delim);
            sw.Write(NumberFormatter.ToString(task.Duration)); sw.Write(delim);
            sw.Write(NumberFormatter.ToString(task.Value)); sw.Write(delim);
            sw.Write(NumberFormatter.ToString(task.DiscountedValue)); sw.Write(delim);
            sw.Write(task.StartingUnitNo.ToString()); sw.Write(delim);
            sw.Write(projectCalendar.GetAsString(task.StartDate)); sw.Write(delim);
            sw.Write(projectCalendar.GetAsString(task.EndDate)); sw.Write(delim);
            sw.Write(task.SequenceNumber.ToString()); sw.Write(delim);
            sw.Write("\"" + task.ParentID.Replace("\"", "\"\"") + "\""); sw.Write(delim);
            sw.Write("\"" +task.Predecessors + "\"") ; sw.Write(delim);
            sw.Write("\"" + task.DataRowID.Replace("\"", "\"\"") + "\"");

            if (doTimeLine)
                for (int i = 0; i < projectCalendar.Count; i++)
                {
                    sw.Write(delim);
                    // With no resource, each calendar unit gets the task's effort from the current
                    // schedule; with one, only that resource's usage in the unit. Timeline mode
                    // needs CurrentSchedule to be set.
                    if (res == null)
                    {
                        sw.Write(currentSchedule.GetTaskEffort(task, i));
                    }
                    else
                    {
                        sw.Write(currentSchedule.GetResourceUsageAmount(task, i, res));
                    }
                }
            sw.WriteLine();
        }

        #endregion

        #region file support

        #region write XML

        public void WriteXml(XmlWriter xw)
        {
            // Writes one Project element: the ID, the version and every column mapping as
            // attributes, then Description, the calendar, both calendar value sets, resources,
            // tasks, each task's links, schedules, task types and properties. ReadXml locates
            // these by element name.
            xw.WriteStartElement("Project");
            xw.WriteAttributeString("ID", projectId);
            // This is the version last read, not a fixed number, so a project that was never
            // loaded writes 0.
            xw.WriteAttributeString("version", readVersion.ToString());

            xw.WriteAttributeString("durationColumn", DurationColumn);
            xw.WriteAttributeString("endDateColumn", EndDateColumn);
            xw.WriteAttributeString("keyColumn", KeyColumn);
            xw.WriteAttributeString("parentColumn", ParentColumn);
            xw.WriteAttributeString("predecessorsColumn", PredecessorsColumn);
            xw.WriteAttributeString("startDateColumn", StartDateColumn);
            xw.WriteAttributeString("textColumn", TextColumn);
            xw.WriteAttributeString("tooltipColumn", TooltipColumn);
            xw.WriteAttributeString("progressColumn", ProgressColumn);
            xw.WriteAttributeString("valueColumn", ValueColumn);
            xw.WriteAttributeString("predecessorKeyColumn", PredecessorKeyColumn);
            xw.WriteAttributeString("successorKeyColumn", SucessorKeyColumn);
            xw.WriteAttributeString("dependencyTypeColumn", DependencyTypeColumn);
            xw.WriteAttributeString("lagColumn", LagColumn);
            xw.WriteAttributeString("dataTableRef", DataTableRef);
            xw.WriteAttributeString("dependencyDataTableRef", DependencyDataTableRef);

            xw.WriteStartElement("Description");
            xw.WriteValue(projectDescription);
            xw.WriteEndElement();
            projectCalendar.WriteXml(xw);

            xw.WriteStartElement("CalendarAvailabilities");
            calendarAvailabilitiesSet.WriteXml(xw);
            xw.WriteEndElement();

            xw.WriteStartElement("DiscountFactors");
            discountFactorsSet.WriteXml(xw);
            xw.WriteEndElement();

            xw.WriteStartElement("Resources");
            foreach (Resource r in resources)
                r.WriteXml(xw);
            xw.WriteEndElement();

            xw.WriteStartElement("Tasks");

            foreach (Task t in tasks)
                t.WriteXml(xw);

            xw.WriteEndElement();

            foreach (Task t in tasks)
                t.Links.WriteXml(xw);

            xw.WriteStartElement("Schedules");
            // The current schedule is stored as its position; IndexOf gives -1 when none is set,
            // which ReadXml reads back as no current schedule.
            xw.WriteAttributeString("current", schedules.IndexOf(currentSchedule).ToString());

            foreach (ProjectSchedule s in schedules)
                s.WriteXml(xw);
            xw.WriteEndElement();

            xw.WriteStartElement("TaskTypes");
            foreach (TaskType tt in taskTypes)
                tt.WriteXml(xw);
            xw.WriteEndElement();

            xw.WriteStartElement("Properties");
            // All custom properties go out as one text value from PropertyBag.ToString and come
            // back through FromString.
            xw.WriteValue(projectProperties.ToString());
            xw.WriteEndElement();

            xw.WriteEndElement();   // project

        }

        public void ReadXml(XmlNode elt)
        {
            // Reads into this instance rather than building a new project; any root element not
            // named Project is rejected.
            if (elt.Name != "Project")
            {
                throw new Exception("Not a project file");
            }

            // Missing attributes fall back to empty strings, and a missing version to 0.
            projectId = XmlHelper.Attribute(elt, "ID", string.Empty);

            DurationColumn = XmlHelper.Attribute(elt, "durationColumn", string.Empty);
            EndDateColumn = XmlHelper.Attribute(elt, "endDateColumn", string.Empty);
            KeyColumn = XmlHelper.Attribute(elt, "keyColumn", string.Empty);
            ParentColumn = XmlHelper.Attribute(elt, "parentColumn", string.Empty);
            PredecessorsColumn = XmlHelper.Attribute(elt, "predecessorsColumn", string.Empty);
            StartDateColumn = XmlHelper.Attribute(elt, "startDateColumn", string.Empty);
            TextColumn = XmlHelper.Attribute(elt, "textColumn", string.Empty);
            TooltipColumn = XmlHelper.Attribute(elt, "tooltipColumn", string.Empty);
            ProgressColumn = XmlHelper.Attribute(elt, "progressColumn", string.Empty);
            ValueColumn = XmlHelper.Attribute(elt, "valueColumn", string.Empty);
            PredecessorKeyColumn = XmlHelper.Attribute(elt, "predecessorKeyColumn", string.Empty);
            SucessorKeyColumn = XmlHelper.Attribute(elt, "successorKeyColumn", string.Empty);
            DependencyTypeColumn = XmlHelper.Attribute(elt, "dependencyTypeColumn", string.Empty);
            LagColumn = XmlHelper.Attribute(elt, "lagColumn", string.Empty);
            DataTableRef = XmlHelper.Attribute(elt, "dataTableRef", string.Empty);
            DependencyDataTableRef = XmlHelper.Attribute(elt, "dependencyDataTableRef", string.Empty);

            // first the simple bits

            projectDescription = XmlHelper.InnerText(elt, "Description", string.Empty);
            readVersion = XmlHelper.AttributeInt(elt, "version", 0);

            XmlNode cal = elt.SelectSingleNode("Calendar");

            // Reading in place keeps the same Calendar object; when the element is absent a new
            // default Calendar replaces it.
            if (cal != null)
            {
                projectCalendar.ReadXml(cal);
            }
            else
            {
                projectCalendar = new Calendar();
            }

            // calendar sets

            XmlElement cav = elt.SelectSingleNode("CalendarAvailabilities") as XmlElement;
            calendarAvailabilitiesSet.Clear();
            // Only the first child of each set's wrapper element is passed to the set's ReadXml,
            // so that one child carries the whole set; an empty or missing wrapper leaves the set
            // cleared.
            if (cav != null && cav.ChildNodes.Count > 0)
            {
                calendarAvailabilitiesSet.ReadXml(cav.ChildNodes[0] as XmlElement, this);
            }

            XmlElement vsx = elt.SelectSingleNode("DiscountFactors") as XmlElement;
            discountFactorsSet.Clear();
            if (vsx != null && vsx.ChildNodes.Count > 0)
            {
                discountFactorsSet.ReadXml(vsx.ChildNodes[0] as XmlElement, this);
            }

            // resources
            XmlNodeList resx = elt.SelectNodes("Resources/Resource");
            resources.Clear();
            foreach (XmlElement r in resx)
            {
                // Each resource gets the rename callback before it is read and added, so later ID
                // changes reach the resource list.
                Resource res = new Resource()
                {
                    ChangeID = ChangeResourceID
                };
                res.ReadXml(r, this);
                resources.Add(res);
            }

            // task types
            XmlNodeList ttx = elt.SelectNodes("TaskTypes/TaskType");

            // Task types are read in two passes over the same elements: the first with the flag
            // false creates each type and adds it, the second with the flag true rereads into the
            // types by position, after every type from the file is already in the list.
            foreach (XmlElement tt in ttx)
            {
                TaskType t = new TaskType(this);
                t.ReadXml(tt, this, false);
                taskTypes.Add(t);
            }

            int i = 0;
            foreach (XmlElement tt in ttx)
            {
                TaskTypes[i++].ReadXml(tt, this, true);
            }

            // Tasks are loaded before their links because each links element refers to its task by
            // ID.
            XmlNodeList tx = elt.SelectNodes("Tasks/Task");

            // tasks
            Tasks.Clear();
            foreach (XmlElement t in tx)
            {
                Task task = new Task(this)
                {
                    ChangeID = ChangeTaskID
                };
                task.ReadXml(t, this);
                tasks.Add(task);
            }

            // links
            foreach (XmlElement l in elt.SelectNodes("Tasks/Task/Links"))
            {
                // The id attribute names the owning task, which must be among the tasks just
                // loaded.
                string taskID = XmlHelper.Attribute(l, "id", string.Empty);
                tasks[taskID].Links.ReadXml(l);
            }

            foreach (XmlElement sc in elt.SelectNodes("Schedules/Schedule"))
            {
                ProjectSchedule s = new ProjectSchedule(this);
                s.ReadXml(sc);
                schedules.Add(s);
            }

            XmlNode schednode = elt.SelectSingleNode("Schedules");
            currentSchedule = null;
            if (schednode != null)
            {
                // A missing attribute gives -1 and an out-of-range index is ignored, so both leave
                // no current schedule.
                int idx = XmlHelper.AttributeInt(schednode, "current", -1);
                if (idx >= 0 && idx < schedules.Count)
                {
                    currentSchedule = schedules[idx];
                }
            }

            XmlNode props = elt.SelectSingleNode("Properties");
            if (props != null)
            {
                // Properties are parsed only when the element exists; otherwise the bag keeps its
                // current entries.
                projectProperties.FromString(props.InnerText);
            }

            // Parents are resolved by ID after every task is loaded, so a parent may come after
            // its child in the file; an empty ParentID makes the task top-level.
            ResolveParentTasks();

            // Index is renumbered to match the freshly loaded order.
            ReIndexTasks();
        }

        private void ResolveParentTasks()
        {
            foreach (Task t in tasks)
            {
                if (t.ParentID == string.Empty)
                {
                    t.Parent = null;
                }
                else
                {
                    t.Parent = tasks[t.ParentID];
                }
            }
        }
        #endregion


        /// <summary>
        /// This function can be used to create a string serialization of the whole project
        /// </summary>
        public override string ToString()
        {
            // The XML goes into a StringBuilder; the writer is flushed but not disposed before the
            // builder is read.
            StringBuilder sb = new StringBuilder();

            XmlWriter xw = XmlWriter.Create(sb);
            WriteXml(xw);
            xw.Flush();

            return sb.ToString();
        }

        public void FromString(string st)
        {
            // The string is parsed with XmlResolver set to null, so external entities and DTDs are
            // not fetched; malformed input throws XmlException.
            XmlDocument xdoc = new XmlDocument();
            xdoc.XmlResolver = null;
            xdoc.LoadXml(st.ToString());
        }

        #region persist

        public void LoadBinary(string fileName)
        {
            // deserialize the stream as a project object
            using (FileStream fs = System.IO.File.OpenRead(fileName))
            {
                // Construct a BinaryReader to read a binary file into this class
                BinaryReader reader = new BinaryReader(fs);
                Read(reader);
                fs.Close();
            }
        }

        public void LoadXml(string fileName)
        {
            XmlDocument xdoc = new XmlDocument();
            // No resolver, so the file's DTD and external entities are not fetched; the root
            // element must be Project or ReadXml throws.
            xdoc.XmlResolver = null;
            xdoc.Load(fileName);
            ReadXml(xdoc.DocumentElement);
        }

        public void Read(BinaryReader r)
        {
            // The layout has no markers or checks: fields must be read in exactly the order Write
            // emits them, and a mismatch shifts every later read. Read keeps whatever version
            // number it finds in the header.
            projectId = r.ReadString();
            dataTableRef = r.ReadString();
            dependencyDataTableRef = r.ReadString();
            projectDescription = r.ReadString();
            readVersion = r.ReadInt32();
            projectCalendar.Read(r);
            calendarAvailabilitiesSet.Read(r);
            discountFactorsSet.Read(r);
            resources.Clear();
            int num, i;
            // Each count is an Int32 written just before its items, so the loops read exactly as
            // many records as were saved.
            for (num = r.ReadInt32(), i = 0; i < num; i++)
            {
                Resource resource = new Resource()
                {
                    ChangeID = ChangeResourceID
                };
                resource.Read(r, this);
                resources.Add(resource);
            }
            TaskTypes.Clear();
            int k, j;
            for (k = r.ReadInt32(), j = 0; j < k; j++)
            {
                TaskType type = new TaskType(this);
                type.Read(r);
                TaskTypes.Add(type);
            }
            int taskCount;
            taskCount = r.ReadInt32();
            Tasks.Clear();
            for (int n = 0; n < taskCount; n++)
            {
                Task t = new Task(this)
                {
                    ChangeID = ChangeTaskID
                };
                t.Read(r);
                tasks.Add(t);
            }
            // Write emits one links record per task in task order, and each is read here after a
            // string naming its task, so all tasks must be loaded first.
            for (int m = 0; m < taskCount; m++)
            {
                string index = r.ReadString();
                tasks[index].Links.Read(r);
            }
            Schedules.Clear();
            int scheduleCount = r.ReadInt32();
            for (int s = 0; s < scheduleCount; s++)
            {
                ProjectSchedule schedule = new ProjectSchedule(this);
                schedule.Read(r);
                schedules.Add(schedule);
            }
            num = r.ReadInt32();
            {
                currentSchedule = null;
                // The index is checked against the count just read, so -1, saved when there was no
                // current schedule, leaves none.
                if (num >= 0 && num < scheduleCount)
                {
                    currentSchedule = schedules[num];
                }
            }
            // Here the fourteen column mappings come last, unlike the XML form where they are
            // attributes on the root.
            durationColumn = r.ReadString();
            endDateColumn = r.ReadString();
            keyColumn = r.ReadString();
            parentColumn = r.ReadString();
            predecessorsColumn = r.ReadString();
            startDateColumn = r.ReadString();
            textColumn = r.ReadString();
            tooltipColumn = r.ReadString();
            progressColumn = r.ReadString();
            valueColumn = r.ReadString();
            predecessorKeyColumn = r.ReadString();
            successorKeyColumn = r.ReadString();
            dependencyTypeColumn = r.ReadString();
            lagColumn = r.ReadString();

            // Parents need every task to exist, so they are resolved after all tasks are read.
            ResolveParentTasks();
            ReIndexTasks();
        }

        public void SaveBinary(string filename)
        {
            // serialize the project to the stream
            using (FileStream fs = System.IO.File.Create(filename))
            {
                // Construct a BinaryWriter to write this class into a binary file
                BinaryWriter w = new BinaryWriter(fs);
                Write(w);
                fs.Close();
            }
        }

        public void SaveXml(string filename)
        {
            // The using block disposes the writer even if WriteXml throws.
            using (XmlWriter w = XmlWriter.Create(filename))
            {
                WriteXml(w);
                w.Close();
            }
        }

        public void Write(BinaryWriter w)
        {
            w.Write(projectId);
            w.Write(dataTableRef);
            w.Write(dependencyDataTableRef);
            w.Write(projectDescription);
            // The version slot is always 2, whatever readVersion holds.
            w.Write(2);

            projectCalendar.Write(w);
            calendarAvailabilitiesSet.Write(w);
            discountFactorsSet.Write(w);

            // Each collection is preceded by its Int32 count so Read knows how many records
            // follow.
            w.Write(resources.Count);
            foreach (Resource res in resources)
            {
                res.Write(w);
            }

            w.Write(TaskTypes.Count);
            foreach (TaskType tt in taskTypes)
            {
                tt.Write(w);
            }

            w.Write(Tasks.Count);
            foreach (Task t in tasks)
            {
                t.Write(w);
            }

            foreach (Task t in tasks)
            {
                t.Links.Write(w);
            }

            w.Write(schedules.Count);
            foreach (ProjectSchedule sc in schedules)
            {
                sc.Write(w);
            }

            // Saved as a position; -1 when there is no current schedule or it is not in the list.
            w.Write(schedules.IndexOf(currentSchedule));

            // BinaryWriter throws ArgumentNullException for a null string, so every mapping must
            // be non-null; the fields start as empty strings, but the setters accept null.
            w.Write(durationColumn);
            w.Write(endDateColumn);
            w.Write(keyColumn);
            w.Write(parentColumn);
            w.Write(predecessorsColumn);
            w.Write(startDateColumn);
            w.Write(textColumn);
            w.Write(tooltipColumn);
            w.Write(progressColumn);
            w.Write(valueColumn);
            w.Write(predecessorKeyColumn);
            w.Write(successorKeyColumn);
            w.Write(dependencyTypeColumn);
            w.Write(lagColumn);
        }
        #endregion
        #endregion

        #region support
        // Raise the PropertyChanged event
        private void RaisePropertyChanged(string name)
        {
            // Copying the delegate to a local means a subscriber removed between the check and the
            // call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private CalendarValues CreateCalendarValues(Project p)
        {
            // New discount factor values are tied to the project calendar and get the rename
            // callback for that set.
            return new CalendarValues(ProjectCalendar)
            {
                ChangeID = ChangeCalendarValuesID
            };
        }

        #endregion

        #region task and datetable iteration helpers

        /// <summary>
        /// Walks breadth-first from the given tasks, yielding each predecessor as it is found and
        /// queueing it to walk further; the starting tasks themselves are not yielded, and a task
        /// reached through two paths is yielded once per path. Nothing runs until the result is
        /// enumerated.
        /// </summary>
        public IEnumerable<Task> Precedents(IEnumerable<Task> tasks)
        {
            Queue<Task> q = new Queue<Task>(tasks);

            while (q.Count > 0)
            {
                Task t = q.Dequeue();

                foreach (Task tt in this.Predecessors(t))
                {
                    yield return tt;
                    q.Enqueue(tt);
                }
            }
        }

        public IEnumerable<Task> Descendents(IEnumerable<Task> tasks)
        {
            Queue<Task> q = new Queue<Task>(tasks);

            while (q.Count > 0)
            {
                Task t = q.Dequeue();
                // Same walk as Precedents but through Successors, asked for one task at a time.
                foreach (Task tt in this.Successors(new[] { t }))
                {
                    yield return tt;
                    q.Enqueue(tt);
                }
            }
        }

        public int[] VisitedTaskIndices()
        {
            // Renumbering first makes each Index equal the task's position, so for three tasks the
            // result is 0, 1, 2.
            ReIndexTasks();
            return Tasks.Select(x => x.Index).ToArray();
        }

        #endregion

        #region task generation

        /// <summary>
        /// Replaces the task list with tasks built from the rows of DataTable; with no table the
        /// list is left empty. A first pass over the rows makes the tasks and links tasks of the
        /// same row, and a second pass links rows named in the predecessors column.
        /// </summary>
        public void GenerateTasks(bool selectedOnly, bool visibleOnly)
        {
            // generates tasks from the data table
            tasks.Clear();

            if (dataTable != null)
            {
                List<DataRow> taken = new List<DataRow>();
                foreach (DataRow r in dataTable.AsEnumerable())
                {
                    // skip geometries that are not selected
                    Geometry geo = r.GetGeometry();
                    // A row without geometry skips both filters and is always kept.
                    if (geo != null)
                    {
                        if (selectedOnly && !geo.Highlighted)
                            continue;
                        if (visibleOnly && !geo.Visible)
                            continue;
                    }

                    // Kept rows are remembered because the predecessors column may name rows
                    // further down the table, so those links wait until every kept row has its
                    // tasks.
                    taken.Add(r);
                    // Each row has a key
                    string keyID = GetStringValue(r, KeyColumn);

                    // iterate each task type and write it into the new list of tasks
                    foreach (TaskType tt in taskTypes)
                    {
                        // make a task with this detail
                        Task t = new Task(this)
                        {
                            // set up details 

                            DurationSpan = GetTimeSpanValue(r, DurationColumn),
                            StartDate = GetDateTimeValue(r, StartDateColumn),
                            EndDate = GetDateTimeValue(r, EndDateColumn),
                            Value = GetDoubleValue(r, ValueColumn),
                            Description = GetStringValue(r, TextColumn),
                            TaskType = tt,
                            // Task ID initially uses a compount ID of key x task type
                            ID = Task.CreateID(GetStringValue(r, KeyColumn), tt.ID),
                            DataRow = r,
                            DataRowID = keyID,
                            Priority = tt.Priority,
                            Group = tt.Group
                        };

                        // One task per task type is made for each row; its ID combines the row key
                        // and the type, and its DataRowID is the bare key.
                        tasks.Add(t);

                        // resource defaults are created as usages
                        foreach (Resource res in tt.DefaultResources)
                        {
                            t.ResourceUsages.Add(new ResourceUsage(t) { Resource = res });
                        }
                    }

                    // link each task to the tasks of its predecessor types on the same row
                    foreach (TaskType tt in taskTypes)
                    {
                        // Same-row links follow each type's Predecessors: if type Fill lists type
                        // Dig, then for key 7 the Fill task gets a link to the Dig task of key 7.
                        string k = GetStringValue(r, KeyColumn);
                        string taskID = Task.CreateID(k, tt.ID);
                        Task t;
                        if (tasks.TryGetValue(taskID, out t))
                        {
                            foreach (TaskType ttt in tt.Predecessors)
                            {
                                Task link;
                                if (tasks.TryGetValue(Task.CreateID(k, ttt.ID), out link))
                                {
                                    t.Links.Add(new Link(t) { LinkedTask = link });
                                }
                            }
                        }
                    }
                }

                // snap final links from the rows taken above; a predecessor key whose row was left
                // out has no task, so the lookup below throws KeyNotFoundException for it.
                foreach (DataRow r in taken)
                {
                    string k = GetStringValue(r, KeyColumn);

                    // The cell is split on semicolons and spaces with empty pieces dropped, so "3;
                    // 5" gives the keys 3 and 5.
                    string[] pids = GetStringValue(r, PredecessorsColumn).Split(new char[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    // For each predecessor key and each type, the row's task of that type links to
                    // the predecessor row's tasks of every type in LinkPredecessors: with key 7
                    // naming 3 and Fill listing Fill, the Fill task of 7 links to the Fill task of
                    // 3.
                    foreach (string pid in pids)
                        foreach (TaskType dtt in taskTypes)
                        {
                            Task t;
                            if (tasks.TryGetValue(Task.CreateID(k, dtt.ID), out t))
                            {
                                foreach (TaskType ttt in dtt.LinkPredecessors)
                                {
                                    Link l = new Link(t);
                                    l.LinkedTask = tasks[Task.CreateID(pid, ttt.ID)];
                                    t.Links.Add(l);
                                }
                            }
                            else
                            {
                                // Every kept row got a task of each type in the first pass, so
                                // this throws only if the row's own task for this type is absent.
                                throw new Exception("Internal error: Could not find task " + Task.CreateID(k, dtt.ID));
                            }
                        }
                }
            }
            // The tasks were all replaced, so the index by data row key must be rebuilt.
            ClearTaskIndex();
        }

        private void ClearTaskIndex()
        {
            tasksByDataRowId = null;
        }

        private void BuildTaskIndex()
        {
            // The index is built once and reused until ClearTaskIndex drops it.
            if (tasksByDataRowId != null)
            {
                return;
            }

            tasksByDataRowId = new Dictionary<string, List<Task>>();

            foreach (Task t in tasks)
            {
                List<Task> lt;
                // Tasks are grouped by DataRowID, so one row key lists the tasks of all its types;
                // key 7 with two task types maps to both of its tasks.
                if (!tasksByDataRowId.TryGetValue(t.DataRowID, out lt))
                {
                    lt = new List<Task>();
                    tasksByDataRowId.Add(t.DataRowID, lt);
                }
                lt.Add(t);
            }
        }

        public IEnumerable<Task> TasksFor(Geometry geo)
        {
            // As an iterator this runs only when enumerated, so the index is built at the first
            // enumeration, not at the call.
            if (geo.GetData() == null) yield break;

            BuildTaskIndex();
            // The key is read from the geometry's row through KeyColumn, the same value
            // GenerateTasks stored as each task's DataRowID.
            string id = GetStringValue(geo.GetData(), KeyColumn);
            if (tasksByDataRowId.TryGetValue(id, out List<Task> list))
            {
                foreach (Task t in list)
                    yield return t;
            }
        }

        /// <summary>
        /// Presents the tasks to data binding as a list of row numbers: each item is its own
        /// integer index, and the property descriptors fetch values from Project.Tasks at that
        /// index. Count follows the task count, and the add, insert, remove and clear members do
        /// nothing, so edits go through the descriptors' SetValue.
        /// </summary>
        public class TaskTable : ITypedList, IList
        {
            Project owningProject;

            public TaskTable(Project project)
            {
                this.owningProject = project;
            }

            public Project Project
            {
                get { return owningProject; }
                set
                {
                    owningProject = value;
                    // The cached descriptors depend on the project's data columns, so changing the
                    // project drops them.
                    itemDescriptors = null;
                }
            }

            /// <summary>
            /// Built on first request and cached; data columns added afterwards appear only after
            /// Project is set again.
            /// </summary>
            PropertyDescriptorCollection itemDescriptors;

            public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
            {
                if (itemDescriptors == null)
                {
                    // One descriptor per entry of TableToTaskPropsMap, named and captioned by the
                    // key and read-only when the mapped Task property has no setter.
                    List<TaskTablePropertyDescriptor> itemList = new List<TaskTablePropertyDescriptor>();
                    // first all the task properties
                    foreach (KeyValuePair<string, string> v in TaskTablePropertyDescriptor.TableToTaskPropsMap)
                        itemList.Add(
                            new TaskTablePropertyDescriptor(this, v.Key, v.Key, string.Empty, v.Key,
                            !typeof(Task).GetProperty(v.Value).CanWrite));

                    // the the custom system columnss
                    if (owningProject.DataTable != null)
                        foreach (DataColumn dc in owningProject.DataTable.Columns)
                        {
                            // Geometry columns are left out; every other data column becomes a
                            // descriptor named "Data." plus the column name, read-only when the
                            // column is.
                            if (dc.DataType != typeof(Geometry))
                                itemList.Add(
                                new TaskTablePropertyDescriptor(this, "Data." + dc.ColumnName, "Data: " + dc.ColumnName, dc.ColumnName, string.Empty, dc.ReadOnly)
                                );
                        }

                    itemDescriptors = new PropertyDescriptorCollection(
                            itemList.ToArray());
                }

                return itemDescriptors;
            }

            public string GetListName(PropertyDescriptor[] listAccessors)
            {
                return owningProject.Description;
            }

            #region IList
            public int IndexOf(object item)
            {
                // Items are their own row numbers, so the index is the item cast back to int; a
                // non-integer item throws InvalidCastException.
                return (int)item;
            }

            public void Insert(int index, object item)
            {
            }

            public void RemoveAt(int index)
            {
            }

            public object this[int index]
            {
                get
                {
                    // The item at a position is the position itself, which descriptors use as the
                    // task's list index.
                    return index;
                }
                set
                {
                    // does nothing
                }
            }

            public void Add(object item)
            {
            }

            public void Clear()
            {
            }

            public bool Contains(object item)
            {
                return false;
            }

            public int Count
            {
                get
                {
                    return owningProject.Tasks.Count;
                }
            }

            public bool IsReadOnly
            {
                get { return false; }
            }

            public bool Remove(object item)
            {
                return false;
            }

            public IEnumerator GetEnumerator()
            {
                // Enumerates 0 to Count - 1, one row number per task.
                for (int i = 0; i < Count; i++) yield return i;
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            int IList.Add(object i)
            {
                // Returns -1 to report that nothing was added.
                return -1;
            }

            public bool IsFixedSize
            {
                get { return false; }
            }

            void IList.Remove(object i)
            {
            }

            public void CopyTo(Array array, int index)
            {
            }

            public bool IsSynchronized
            {
                get { return false; }
            }

            public object SyncRoot
            {
                get { return null; }
            }
            #endregion
            #region datatable support
            public DataTable GetDataTable()
            {
                // Takes a snapshot with one column per descriptor, typed by its PropertyType, and
                // one row per task.
                DataTable dt = new DataTable();

                foreach (PropertyDescriptor pd in GetItemProperties(null))
                {
                    dt.Columns.Add(new DataColumn(pd.Name, pd.PropertyType));
                }
                // The same array is reused for every row because Rows.Add copies the values into a
                // new row.
                object[] row = new object[dt.Columns.Count];

                for (int i = 0; i < Count; i++)
                {
                    int col = 0;
                    foreach (PropertyDescriptor pd in GetItemProperties(null))
                    {
                        row[col++] = pd.GetValue(i);
                    }

                    dt.Rows.Add(row);
                }
                // AcceptChanges leaves every row Unchanged, so the snapshot starts with no pending
                // edits.
                dt.AcceptChanges();
                return dt;
            }
            #endregion
        }

        /// <summary>
        /// Reads and writes one grid column for a task chosen by its integer row number: either
        /// through reflection on the Task property that TableToTaskPropsMap gives for
        /// mappedPropName, or through the task's data row column named by attributeName.
        /// </summary>
        public class TaskTablePropertyDescriptor : PropertyDescriptor
        {
            string propertyKey;
            int columnIndex;
            TaskTable owningTable;
            bool readOnlyFlag;
            string mappedPropName;

            string attributeName;

            string captionText;


            public TaskTablePropertyDescriptor(TaskTable taskTable, string propertyName, 
                string caption = "", string attrName="", string propName = "", bool rdOnly=true) : base(propertyName, null)
            {
                this.owningTable = taskTable;
                this.propertyKey = propertyName;
                readOnlyFlag = rdOnly;
                this.mappedPropName = propName;
                this.attributeName = attrName;
                this.captionText = caption;
            }

            /// <summary>
            /// Maps each grid column name (the key) to the name of the Task property reflected on
            /// (the value); GetItemProperties makes one descriptor per entry.
            /// </summary>
            public static readonly Dictionary<string, string> TableToTaskPropsMap = new Dictionary<string, string>()
            {
                { "ID", "ID" },
                { "Part", "Part" },
                { "Effort", "EffortSpan" },
                { "DurationSpan", "StartDate" },
                { "Description", "Description" },
                { "Duration", "DurationSpan" },
                { "Value", "Value" },
                { "DiscountedValue", "DiscountedValue" },
                { "Resources", "Resources" },
                { "SequenceNumber", "SequenceNumber" },
                { "LowerRate", "LowerRate" },
                { "UpperRate", "UpperRate" },
                { "TaskTypeId", "TaskTypeId" }
            };

            public string PropertyName
            {
                get { return propertyKey; }
            }

            public int Column
            {
                get { return columnIndex; }
            }

            public string PropName
            {
                get { return mappedPropName; }
            }

            public string AttrName
            {
                get { return attributeName; }
            }

            public string Caption { get { return captionText; } }


            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override Type ComponentType
            {
                get { return typeof(TaskTable); }
            }

            public override object GetValue(object component)
            {
                // component is a 0 origin row number

                Task t = owningTable.Project.Tasks[(int)component];
                string propertyname;
                // A mapped name wins; an unknown Task property name gives null through the
                // conditional access rather than throwing.
                if (mappedPropName != string.Empty && TableToTaskPropsMap.TryGetValue(mappedPropName, out propertyname))
                {
                    return typeof(Task).GetProperty(propertyname)?.GetValue(t);
                }
                else if (attributeName != string.Empty)
                {
                    // need to find the underlying type to cast correctly
                    if (t.GetDataRowtype(attributeName) != null)
                        return t.GetDataRowValue(attributeName);
                    return null;
                }
                else
                    return null;
            }

            public override bool IsReadOnly
            {
                get { return readOnlyFlag; }
            }

            public override Type PropertyType
            {
                get
                {
                    string propertyname;
                    // Same dispatch as GetValue; data columns take their type from DataTable,
                    // which is null for a column it lacks.
                    if (mappedPropName != string.Empty && TableToTaskPropsMap.TryGetValue(mappedPropName, out propertyname))
                    {
                        return typeof(Task).GetProperty(propertyname)?.PropertyType;
                    }
                    else if (attributeName != string.Empty)
                    {
                        return owningTable.Project.DataTableColumnType(attributeName);
                    }
                    else
                        return null;
                }
            }

            public override void ResetValue(object component)
            {
            }

            public override void SetValue(object component, object value)
            {
                Task t = owningTable.Project.Tasks[(int)component];

                string propertyname;
                if (mappedPropName != string.Empty && TableToTaskPropsMap.TryGetValue(mappedPropName, out propertyname))
                {
                    // The value must match the Task property's type or reflection throws
                    // ArgumentException.
                    typeof(Task).GetProperty(propertyname).SetValue(t, value, null);
                }
                else
                {
                    // Null is stored as DBNull in the data row; with neither a mapping nor a
                    // column name the call does nothing.
                    if (attributeName != string.Empty) t.DataRow[attributeName] = value ?? DBNull.Value;
                }
            }

            public override bool ShouldSerializeValue(object component)
            {
                return true;
            }
        }

        #endregion

        private Resource CreateResource(Project p)
        {
            // Resources made by the list's factory get the rename callback and a new
            // CalendarValues on the project calendar; ReadXml and Read set only the callback on
            // the resources they build.
            Resource res = new Resource()
            {
                ChangeID = ChangeResourceID
            };
            res.CalendarAvailability = new CalendarValues(ProjectCalendar);
            return res;
        }

        private TaskType CreateTaskType(Project project)
        {
            // Task types made by the factory get the rename callback; those built in ReadXml and
            // Read are created without it.
            return new TaskType(this)
            {
                ChangeID = ChangeTaskTypeID
            };
        }

        private Task CreateTask(Project project)
        {
            // Tasks are bound to the project passed in by the list, which is this project for the
            // list built in the constructor.
            return new Task(project)
            {
                ChangeID = ChangeTaskID
            };
        }

        private ProjectSchedule CreateSchedule(Project project)
        {
            // Schedules need no rename callback, unlike the other factory products.
            return new ProjectSchedule(this);
        }

        /// <summary>
        /// Null means the index must be rebuilt; BuildTaskIndex fills it and ClearTaskIndex sets it
        /// back to null.
        /// </summary>
        Dictionary<string, List<Task>> tasksByDataRowId;
    }

}
