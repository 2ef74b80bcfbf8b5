/*
 * Keeps one schedule of a project's tasks as a list of task schedules, each a start period with
 * one fraction per period, and derives a value, a per-period task index and per-resource period
 * totals from that list. The list's ListChanged events keep whichever of the two indexes is active
 * in step, and a calendar change rebuilds the period index. The scheduling methods first remove
 * the given tasks, then add new task schedules through the list, then recompute Value. The
 * levelling pass reads free capacity from the resource totals, so that index must be active while
 * it runs. The schedule reads and writes itself as XML or binary, and two nested list classes
 * expose it to data binding as grids with columns per calendar period.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Xml;
using System.ComponentModel;
using System.Reflection;
using System.Threading.Tasks;

using BrireLix.Spatial;
using BrireLix.Spatial.Series;

namespace BrireLix.Schedule.Core
{
    /// <summary>
    /// The schedule is tied to one project for life, and that project supplies its calendar, tasks,
    /// discount sets and new IDs.
    /// </summary>
    public class ProjectSchedule : IIdentified, INotifyPropertyChanged
    {
        #region Unscheduled data
        /// <summary>
        /// Set once in the constructor and never replaced; every calendar, task and discount lookup
        /// goes through it.
        /// </summary>
        Project owner;
        /// <summary>
        /// ReadXml and Read overwrite this field directly, so loading raises no ID change notice.
        /// </summary>
        string id = string.Empty;
        private string description = string.Empty;
        /// <summary>
        /// Null means no discounting. When set, it is indexed by absolute calendar period, not by
        /// position within a task.
        /// </summary>
        private CalendarValues? discounts;
        #endregion

        #region Scheduled data
        /// <summary>
        /// This class only stores and returns this delegate.
        /// </summary>
        private ChangeIDDelegate? changeIDValue;
        /// <summary>
        /// The cached result of CalculateValue; ReadXml and Read overwrite it with the stored
        /// figure.
        /// </summary>
        private double value = 0.0;
        /// <summary>
        /// Looked up by task ID throughout, so a task has at most one schedule here. Every add,
        /// delete and reset on it drives the indexes through taskSchedules_ListChanged.
        /// </summary>
        private OwnedIDList<TaskSchedule, ProjectSchedule> taskSchedules;
        #endregion

        #region Indexes
        /// <summary>
        /// One slot per calendar period, each holding the TaskPeriod entries that fall in that
        /// period; null while the index is switched off.
        /// </summary>
        private List<TaskPeriod>[]? periodTasks;
        /// <summary>
        /// The totals index starts out built, while the period index starts as null. Each one is
        /// kept up to date only while it is non-null. The Clear and Calc methods switch them off
        /// and back on.
        /// </summary>
        private Dictionary<Resource, Dictionary<int, double>>? resPeriodTotals = new Dictionary<Resource, Dictionary<int, double>>();
        #endregion
        #region Constructor
        /// <summary>
        /// The ID is drawn from the owner before the field is set, so the owner passed in must be
        /// non-null. Both subscriptions keep this schedule reachable from the list and the project
        /// calendar.
        /// </summary>
        public ProjectSchedule(Project owner)
        {
            id = owner.Schedules.NewID("Schedule");
            this.owner = owner;
            taskSchedules = new OwnedIDList<TaskSchedule, ProjectSchedule>(this);
            taskSchedules.ListChanged += taskSchedules_ListChanged;
            owner.ProjectCalendar.PropertyChanged += pcTasks_PropertyChanged;
        }

        /// <summary>
        /// Only these four calendar property names trigger a rebuild, and only while the period
        /// index is active, because its array length follows the calendar count.
        /// </summary>
        void pcTasks_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Counts" || e.PropertyName == "CalendarID" || e.PropertyName == "Name" || e.PropertyName == "Date")
            {
                if (periodTasks != null)
                    CalcPeriodTasks();
            }
        }

        /// <summary>
        /// This keeps both indexes in step with the list one item at a time. A Reset rebuilds each
        /// index that is currently active.
        /// </summary>
        void taskSchedules_ListChanged(object sender, ListChangedEventArgs e)
        {
            // The deleted item is read back from the list by OldIndex, so this relies on the list
            // still yielding that item when the event fires.
            if (periodTasks != null)
            {
                if (e.ListChangedType == ListChangedType.ItemAdded)
                    AddTaskScheduleToPeriodTasks(taskSchedules[e.NewIndex]);

                else if (e.ListChangedType == ListChangedType.ItemDeleted)
                    RemoveTaskScheduleFromPeriodTasks(taskSchedules[e.OldIndex]);

                else if (e.ListChangedType == ListChangedType.Reset)
                     CalcPeriodTasks();
            }

            // The totals branch is separate from the period branch, so either index can be on
            // while the other is off.
            if (resPeriodTotals != null)
            {
                if (e.ListChangedType == ListChangedType.ItemAdded)
                    AddScheduleToResPeriodTotals(taskSchedules[e.NewIndex]);

                else if (e.ListChangedType == ListChangedType.ItemDeleted)
                    RemoveScheduleFromResPeriodTotals(taskSchedules[e.OldIndex]);

                else if (e.ListChangedType == ListChangedType.Reset)
                    CalcResourcePeriodTotals();
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Read-only, since the owner is fixed in the constructor.
        /// </summary>
        public Project Owner { get { return owner; } }
        public string ID
        {
            get { return id; }
            // Only the ID and Description setters raise their own property names; Value is raised
            // by CalculateValue.
            set { id = value; NotifyPropertyChanged("ID"); }
        }

        /// <summary>
        /// Plain storage with no notification.
        /// </summary>
        public ChangeIDDelegate? ChangeID
        {
            get { return changeIDValue; }
            set { changeIDValue = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; NotifyPropertyChanged("Description"); }
        }

        /// <summary>
        /// Setting the discount set recalculates Value at once, which raises a Value notice but no
        /// Discounts notice.
        /// </summary>
        public CalendarValues? Discounts
        {
            get { return discounts; }
            set { discounts = value; CalculateValue(); }
        }

        /// <summary>
        /// The empty string stands for no discount set both ways: the getter returns it when
        /// discounts is null, and the setter clears discounts on it.
        /// </summary>
        public string DiscountID
        {
            get { if (discounts == null) return string.Empty; else return discounts.ID; }
            set
            {
                if (value == string.Empty)
                    discounts = null;
                else
                    discounts = owner.DiscountFactorsSet[value];

                CalculateValue();
            }
        }

        /// <summary>
        /// The setter is internal, so outside callers change Value only through CalculateValue or
        /// loading.
        /// </summary>
        public double Value { get { return value; } internal set { this.value = value; NotifyPropertyChanged("Value"); } }

        /// <summary>
        /// Takes the largest EndPeriod over all task schedules. With ends 4 and 7 it returns 7;
        /// with no schedules it returns 0.
        /// </summary>
        public int EndPeriod()
        {
            int ix = 0;
            foreach (TaskSchedule ps in taskSchedules)
                ix = Math.Max(ix, ps.EndPeriod);
            return ix;
        }
        /// <summary>
        /// Converts the last occupied period to a date through the project calendar.
        /// </summary>
        public DateTime EndDate() { return owner.ProjectCalendar.GetDateTime(EndPeriod()); }

        /// <summary>
        /// Value is the sum, over scheduled tasks, of Task.Value × (the fractions weighted by the
        /// discount factor of each period) ÷ Task.Effort. For example, Value 100, Effort 2,
        /// fractions [1, 1] starting at period 0, and discounts 0.9 and 0.8 give 100 × 1.7 ÷ 2 =
        /// 85. Tasks with zero or negative effort add nothing.
        /// </summary>
        public void CalculateValue()
        {
            // total serves the undiscounted branch and col the discounted one.
            double total, col;
            // The field is copied to a local once, so the whole pass uses the same discount set.
            CalendarValues? discounts = this.discounts;

            // The field is zeroed and summed in place, and the single notice is raised only after
            // both branches finish.
            value = 0.0;
            if (discounts != null)
            {
                foreach (TaskSchedule ps in taskSchedules)
                {
                    double[] fraction = ps.Fraction;
                    col = 0;
                    // The discount index is the absolute period, so a task starting at 5 reads
                    // discounts 5, 6 and onward for its fractions 0, 1 and onward.
                    for (int i = 0; i < fraction.Length; i++)
                        col += fraction[i] * discounts[i + ps.StartPeriod];
                    if (ps.Task.Effort > 0.0)
                        value += ps.Task.Value * col / ps.Task.Effort;
                }
            }
            else
            {
                // Without discounts every period weighs 1, so a task with Value 100, Effort 2 and
                // fractions [1, 0.5] adds 100 × 1.5 ÷ 2 = 75.
                foreach (TaskSchedule ps in taskSchedules)
                {
                    double[] fraction = ps.Fraction;
                    total = 0;
                    for (int i = 0; i < fraction.Length; i++)
                        total += fraction[i];
                    if (ps.Task.Effort > 0.0)
                        value += ps.Task.Value * total / ps.Task.Effort;
                }
            }

            NotifyPropertyChanged("Value");
        }

        /// <summary>
        /// Changes made through this list reach the indexes via ListChanged, but Value is
        /// recalculated only where a method here calls CalculateValue.
        /// </summary>
        public OwnedIDList<TaskSchedule, ProjectSchedule> TaskSchedules { get { return taskSchedules; } }

        #endregion

        /// <summary>
        /// Null until CalcPeriodTasks runs and again after ClearPeriodTasks.
        /// </summary>
        public List<TaskPeriod>[]? PeriodTasks { get { return periodTasks; } }

        /// <summary>
        /// Maps each resource to a map of period to amount already booked; null after
        /// ClearResourcePeriodTotals.
        /// </summary>
        public Dictionary<Resource, Dictionary<int, double>>? ResourcePeriodTotals { get { return resPeriodTotals; } }

        /// <summary>
        /// Finds the usage's task schedule by task ID and passes that period's fraction to the
        /// usage, which turns it into an amount. An unscheduled task yields 0.
        /// </summary>
        public double GetResourceUsageAmount(int period, ResourceUsage ru)
        {
            if (taskSchedules.TryGetValue(ru.Task.ID, out TaskSchedule? ts))
            {
                // Fraction is indexed from StartPeriod. For example, start 3 with length 2 covers
                // periods 3 and 4. Anything outside that range is 0.
                if (period < ts.StartPeriod || period >= ts.StartPeriod + ts.Fraction.Length)
                    return 0.0;

                // The fraction is indexed by the offset from StartPeriod, so period 4 with start 3
                // reads element 1.
                return ru.GetFractionPerPeriodAmount(ts.Fraction[period - ts.StartPeriod]);
            }
            else
                return 0.0;
        }

        /// <summary>
        /// The usage is found on the task by resource ID; a resource the task does not use yields
        /// 0.
        /// </summary>
        public double GetResourceUsageAmount(Task task, int period, Resource res)
        {
            if (task.ResourceUsages.TryGetValue(res.ID, out ResourceUsage? ru))
                return GetResourceUsageAmount(period, ru);
            else
                return 0.0;
        }

        /// <summary>
        /// Reads through the TaskSchedule indexer with the absolute period; an unscheduled task
        /// yields 0.
        /// </summary>
        public double GetTaskEffort(Task task, int period)
        {
            if (taskSchedules.TryGetValue(task.ID, out TaskSchedule? ts))
                return ts[period];
            else
                return 0.0;
        }

        /// <summary>
        /// An unscheduled task gets a one-period schedule only when the value is nonzero. Setting
        /// zero on an unscheduled task does nothing.
        /// </summary>
        public void SetTaskEffort(Task task, int period, double value)
        {
            // An existing schedule is written through its indexer with the absolute period.
            if (taskSchedules.TryGetValue(task.ID, out TaskSchedule? ts))
                ts[period] = value;
            else if (value != 0.0)
            {
                // The new schedule covers the single period given, with the value as its only
                // fraction. Adding it through the list raises ItemAdded, so active indexes pick it
                // up.
                ts = new TaskSchedule() { Task = task, StartPeriod = period, Fraction = new double[] { value } };
                taskSchedules.Add(ts);
            }
        }

        /// <summary>
        /// There is one list per calendar period. A slot stays null until some task uses it.
        /// </summary>
        void AddTaskScheduleToPeriodTasks(TaskSchedule ps)
        {
            // Does nothing while the period index is off, so callers need not check.
            if (periodTasks == null)
                return;

            if (ps.Fraction != null)
                for (int i = 0; i < ps.Fraction.Length; i++)
                {
                    // The period must fall inside the calendar, because the array was sized to the
                    // calendar count when built.
                    int period = ps.StartPeriod + i;
                    List<TaskPeriod>? tasks = periodTasks[period];
                    if (tasks == null)
                    {
                        tasks = new List<TaskPeriod>();
                        periodTasks[period] = tasks;
                    }
                    // Part is the offset of this period within the task's schedule.
                    tasks.Add(new TaskPeriod { Task = ps.Task, Fraction = ps.Fraction[i], Part = i, Period = period } );
                }
        }

        /// <summary>
        /// Walks the same periods Add used and takes the task back out of each slot.
        /// </summary>
        void RemoveTaskScheduleFromPeriodTasks(TaskSchedule ps)
        {
            if (periodTasks == null)
                return;

            if (ps.Fraction != null)
                for (int i = 0; i < ps.Fraction.Length; i++)
                {
                    int period = ps.StartPeriod + i;
                    // A null slot means nothing was recorded for that period, so it is skipped.
                    List<TaskPeriod>? tasks = periodTasks[period];
                    if (tasks != null)
                    {
                        int k;
                        // Only the first entry for the task in each period is removed.
                        for (k = 0; k < tasks.Count; k++)
                            if (tasks[k].Task == ps.Task)
                                break;

                        if (k < tasks.Count)
                            tasks.RemoveAt(k);
                    }
                }
        }

        /// <summary>
        /// Adds each usage's per-period amount into the totals, creating the resource and period
        /// entries on first use. It dereferences the totals map, so it is called only while that
        /// index is active.
        /// </summary>
        void AddScheduleToResPeriodTotals(TaskSchedule ps)
        {
            foreach (ResourceUsage ru in ps.Task.ResourceUsages)
            {
                if (!resPeriodTotals.TryGetValue(ru.Resource, out Dictionary<int, double>? resTotals))
                {
                    resTotals = new Dictionary<int, double>();
                    resPeriodTotals.Add(ru.Resource, resTotals);
                }

                // For limited usages, the amount booked in each period is capped by ru.Rate.
                // Physical-support usages are booked in full.
                if (ru.Application  != Resource.ResourceApplication.DrivesPhysicalSupport)
                {
                    // Limited

                    double availableRate = ru.Rate;
                    // For example, Rate 2 with a computed amount of 3 books 2 in that period,
                    // while an amount of 1.5 books 1.5.
                    double use;
                    for (int i = 0; i < ps.Fraction.Length; i++)
                    {
                        use = ru.GetFractionPerPeriodAmount(ps.Fraction[i]);
                        // Limit to resource rate
                        if (use > availableRate)
                            use = availableRate;

                        // Each period starts at 0 the first time any task books it, so the +=
                        // below always finds the key.
                        int period = ps.StartPeriod + i;
                        if (!resTotals.ContainsKey(period))
                            resTotals.Add(period, 0.0);
                        resTotals[period] += use;
                    }
                }
                else
                {
                    // Not limited

                    for (int i = 0; i < ps.Fraction.Length; i++)
                    {
                        // Physical-support amounts skip the Rate cap entirely.
                        double use = ru.GetFractionPerPeriodAmount(ps.Fraction[i]);

                        int period = ps.StartPeriod + i;
                        if (!resTotals.ContainsKey(period))
                            resTotals.Add(period, 0.0);
                        resTotals[period] += use;
                    }
                }
            }
        }

        /// <summary>
        /// This returns the fraction of a period the task can run, from 0 to 1. Free capacity is
        /// the calendar availability minus what is already booked, with a floor of 0. A
        /// physical-support resource is all-or-nothing: if it is short, the result is 0. If other
        /// resources are short, the result is the smallest of free amount / rate over them. A
        /// missing totals entry is created with 0.
        /// </summary>
        double CurrentAvailability(Task task, int period)
        {
            // Starting at 1 gives a task with no usages, or with all usages satisfied, the whole
            // period.
            double iMin = 1.0;

            foreach (ResourceUsage ru in task.ResourceUsages)
            {
                Resource resource = ru.Resource;
                // The totals map must be active here; the resource entry is created on demand.
                if (!resPeriodTotals.TryGetValue(resource, out Dictionary<int, double>? resTotals))
                {
                    resTotals = new Dictionary<int, double>();
                    resPeriodTotals.Add(resource, resTotals);
                }

                if(!resTotals.ContainsKey(period))
                    resTotals.Add(period, 0.0);
                // For example, calendar availability 5 with 3 already booked leaves 2 free; 2
                // booked over 1 available gives -1, clamped to 0 below.
                double availability = resource.CalendarAvailability[period] - resTotals[period];
                if (availability < 0)
                    availability = 0;

                // Rate is the amount the usage needs in one full period.
                double required = ru.Rate;
                // For example, Rate 3 against 2 free returns 0 at once, whatever the other usages
                // allow.
                if (ru.Application == Resource.ResourceApplication.DrivesPhysicalSupport)
                {
                    if (required > availability)
                        return 0.0;
                    else if (1.0 < iMin)
                        iMin = 1.0;
                }
                else
                {
                    // For example, Rate 4 against 1 free limits the task to 0.25 of the period;
                    // Rate 4 against 6 free leaves iMin unchanged.
                    if (required > availability)
                        iMin = Math.Min(iMin, availability / required);
                    if (iMin > 1.0)
                        iMin = 1.0;
                }
            }
            return iMin;
        }

        /// <summary>
        /// Each remaining requirement counts as met within a tolerance of 0.01.
        /// </summary>
        bool requirementsFull(double[] required)
        {

            // For example, a remainder of 0.005 counts as met and 0.02 does not. An empty array is
            // met at once.
            foreach (double rem in required)
                if (Math.Abs(rem) > 0.01)
                    return false;

            return true;
        }

        /// <summary>
        /// This places the task at the first period, on or after both startPeriod and its earliest
        /// dependency start, where it can get some capacity. It then runs forward until every
        /// drives-time requirement is used up. Other usages need nothing, so they start at 0. It
        /// returns null if the calendar ends first.
        /// </summary>
        public TaskSchedule? FitTaskWithConstraints(Task task, int startPeriod)
        {
            // required holds, per usage, how much still has to be consumed before the task is
            // done.
            double[] required;
            ResourceUsage? ru;
            int iPeriod, iUsage, ix;
            double thisFraction;
            List<double> fraction = new List<double>();

            // The array lines up with task.ResourceUsages by index, which the consumption loop
            // below relies on.
            required = new double[task.ResourceUsages.Count];
            // Only drives-time usages carry a need, taken from the resource's Duration for this
            // task; every other usage starts at 0.
            for (ix = 0; ix < required.Length; ix++)
                if (task.ResourceUsages[ix].Application == Resource.ResourceApplication.DrivesTime)
                    required[ix] = task.ResourceUsages[ix].Resource.Duration(task); 
                else
                    required[ix] = 0.0;
            
            // An empty calendar makes this -1, so the search below finds no period and the method
            // returns null.
            int finalPeriod = owner.ProjectCalendar.Count - 1;

            // The earliest start comes from the task's dependencies as placed in this schedule, so
            // predecessors must already be in the list.
            int earliestStartPeriod = task.GetEarliestStartPeriod(this);
            if (startPeriod < earliestStartPeriod)
                startPeriod = earliestStartPeriod;

            // advance to first available period
            thisFraction = 0.0;
            // Periods with zero availability before the start are skipped. They do not count
            // toward the duration.
            while (startPeriod <= finalPeriod)
            {
                // The availability found here becomes the fraction of the first scheduled period.
                thisFraction = CurrentAvailability(task, startPeriod);
                if (thisFraction > 0.0)
                    break;
                startPeriod++;
            }

            // Every period to the end of the calendar had zero capacity for this task.
            if (startPeriod > finalPeriod)
                return null;

            // From here each loop pass books one period, including periods with a small or zero
            // fraction, so the duration counts every period after the start.
            iPeriod = startPeriod;
            do
            {
                // The fraction is recorded before the requirements are reduced, so the period that
                // meets them is part of the schedule.
                fraction.Add(thisFraction);
                for (iUsage = 0; iUsage < task.ResourceUsages.Count; iUsage++)
                {
                    ru = task.ResourceUsages[iUsage];

                    if (ru.Application != Resource.ResourceApplication.DrivesPhysicalSupport)
                    {
                        // Usage is booked into the totals when the caller adds the returned schedule.
                        double resUsed = ru.GetFractionPerPeriodAmount(thisFraction);
                        // The usage converts this period's fraction into the amount it consumes,
                        // and the remainder is clamped at 0 so overshoot never turns into a
                        // credit.
                        required[iUsage] -= resUsed;
                        if (required[iUsage] < 0)
                            required[iUsage] = 0;
                    }
                    else
                    {
                        // Physical-support usages are cleared every pass, so they never hold the
                        // task open.
                        required[iUsage] = 0;
                    }
                }

                // Leaves the loop as soon as every remainder is within tolerance.
                if (requirementsFull(required))
                    break;

                // The requirements are still unmet in the last calendar period, so the task does
                // not fit.
                if (iPeriod >= finalPeriod)
                    return null;

                if (iPeriod == finalPeriod)
                    break;
                // Availability in later periods is computed against the totals as they stand now,
                // since this task's own usage is not yet booked.
                iPeriod++;
                thisFraction = CurrentAvailability(task, iPeriod);
                
            } while (iPeriod <= finalPeriod);

            // Sums the fractions so the overshoot against Effort can be measured.
            double totalUsed = 0;
            foreach (double frac in fraction)
                totalUsed += frac;

            // When the summed fractions go over the effort by less than one unit, the extra is cut
            // from the last period. For example, fractions 1, 1, 0.8 (total 2.8) with effort 2.5
            // leave a last fraction of 0.5.
            double excess = totalUsed - task.Effort;
            // An excess of 1 or more, or none, leaves the fractions untouched. For example,
            // fractions 1, 1, 1 with effort 1.5 give an excess of 1.5 and stay as they are.
            if (excess > 0 && excess < 1.0)
                fraction[fraction.Count - 1] -= excess;

            // The task's start and duration are updated here as well as in the returned schedule.
            task.StartingUnitNo = startPeriod;
            // Duration is the number of periods booked, including any partial last period.
            task.Duration = fraction.Count;
            // The schedule is returned but not added; adding it is the caller's job, and that add
            // is what books its usage.
            return new TaskSchedule() { Task = task, StartPeriod = startPeriod, Fraction = fraction.ToArray() };
        }

        /// <summary>
        /// This checks that Rate × fraction, added to the current totals, stays within calendar
        /// availability in every period of the schedule. Empty totals entries are created along the
        /// way.
        /// </summary>
        bool ScheduleFits(TaskSchedule ts)
        {
            // For example, 3 booked plus Rate 2 × fraction 0.5 against availability 4 gives 4,
            // which still fits; availability 3.5 would fail.
            int i;

            foreach (ResourceUsage ru in ts.Task.ResourceUsages)
            {
                Resource res = ru.Resource;
                if (!resPeriodTotals.TryGetValue(res, out Dictionary<int, double>? resTotals))
                {
                    resTotals = new Dictionary<int, double>();
                    resPeriodTotals.Add(res, resTotals);
                }

                for (i = 0; i < ts.Fraction.Length; i++)
                {
                    int p = ts.StartPeriod + i;
                    if(!resTotals.ContainsKey(p))
                        resTotals.Add(p, 0.0);
                    // This test uses Rate × fraction directly for every usage kind, with no
                    // physical-support distinction and no Rate cap.
                    if ((resTotals[p] + ru.Rate * ts.Fraction[i]) > res.CalendarAvailability[p])
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// This must cap usage exactly as AddScheduleToResPeriodTotals does. Otherwise adding and
        /// then removing a schedule leaves a leftover amount in the totals.
        /// </summary>
        void RemoveScheduleFromResPeriodTotals(TaskSchedule ps)
        {
            // Resources with no totals entry are skipped. Within an entry, every period of the
            // schedule must already exist, because the dictionary indexer is used to subtract.
            foreach (ResourceUsage ru in ps.Task.ResourceUsages)
            {
                Resource res = ru.Resource;
                if (resPeriodTotals.TryGetValue(res, out Dictionary<int, double>? resTotals))
                {
                    if (ru.Application != Resource.ResourceApplication.DrivesPhysicalSupport)
                    {
                        // Limited

                        double availableRate = ru.Rate;
                        double use;
                        for (int i = 0; i < ps.Fraction.Length; i++)
                        {
                            use = ru.GetFractionPerPeriodAmount(ps.Fraction[i]);
                            // Limit to resource rate
                            if (use > availableRate)
                                use = availableRate;

                            // The subtraction reads the existing period key; a key that was never
                            // booked raises KeyNotFoundException.
                            resTotals[ps.StartPeriod + i] -= use;
                        }
                    }
                    else
                    {
                        // Not limited

                        for (int i = 0; i < ps.Fraction.Length; i++)
                        {
                            double use = ru.GetFractionPerPeriodAmount(ps.Fraction[i]);
                            resTotals[ps.StartPeriod + i] -= use;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Building the array also switches the index on, so later list changes are tracked.
        /// </summary>
        public void CalcPeriodTasks()
        {
            // The array is sized to the calendar, so schedules must lie inside it.
            periodTasks = new List<TaskPeriod>[owner.ProjectCalendar.Count];
            foreach (TaskSchedule ps in taskSchedules)
                AddTaskScheduleToPeriodTasks(ps);
        }
        /// <summary>
        /// Switching the index off also stops calendar changes from rebuilding it.
        /// </summary>
        public void ClearPeriodTasks() { periodTasks = null; }
        /// <summary>
        /// Empties the task list and the totals. The totals stay active but empty, and an active
        /// period index is rebuilt with all slots empty.
        /// </summary>
        public void Clear()
        {
            taskSchedules.Clear();
            resPeriodTotals?.Clear();
            if (periodTasks != null)
                CalcPeriodTasks();
        }
        /// <summary>
        /// Replaces any previous map, so stale bookings are dropped and the index is switched on.
        /// </summary>
        public void CalcResourcePeriodTotals()
        {
            resPeriodTotals = new Dictionary<Resource, Dictionary<int, double>>();
            foreach (TaskSchedule ps in taskSchedules)
                AddScheduleToResPeriodTotals(ps);
        }
        /// <summary>
        /// After this, list changes no longer update totals, and the levelling pass cannot run
        /// until the totals are rebuilt.
        /// </summary>
        public void ClearResourcePeriodTotals()
        {
            resPeriodTotals = null;
        }

        /// <summary>
        /// This requires PeriodTasks to be built. It adds the full Rate of each matching usage and
        /// ignores the period fraction.
        /// </summary>
        public double ResourceUsage(int periodNo, Resource res)
        {
            // Reads the period's slot directly, so the period index must be active. For example,
            // two tasks using the resource with Rates 2 and 3 give 5.
            double use = 0.0;
            foreach (TaskPeriod tp in periodTasks[periodNo])
                foreach (ResourceUsage ru in tp.Task.ResourceUsages)
                    if (ru.Resource == res)
                        use += ru.Rate;

            return use;
        }

        #region Scheduling
        /// <summary>
        /// Removal through the list raises ItemDeleted, which takes each task out of the active
        /// indexes.
        /// </summary>
        public void UnSchedule(IEnumerable<Task> lst)
        {
            // An empty schedule returns early and skips the value recalculation.
            if (taskSchedules.Count == 0)
                return;

            foreach (Task task in lst)
            {
                // Only tasks that actually have a schedule are removed, by task ID through the
                // list, so each removal updates the indexes.
                if (taskSchedules.TryGetValue(task.ID, out TaskSchedule? ts))
                    TaskSchedules.RemoveAt(task.ID!);
            }

            // Recalculated once after all removals.
            CalculateValue();
        }

        /// <summary>
        /// For example, resource durations 3 and 5 set Effort to 5. The tasks passed in are updated
        /// in place.
        /// </summary>
        public void CalculateEfforts(IEnumerable<Task> lst)
        {
            foreach (Task task in lst)
            {
                // A task's effort is the longest duration among its resources. A task with no
                // usages gets 0.
                double maxDuration = 0;
                foreach (ResourceUsage ru in task.ResourceUsages)
                {
                    double thisDuration = ru.Resource.Duration(task);
                    if (thisDuration > maxDuration)
                        maxDuration = thisDuration;
                }

                task.Effort = maxDuration;
            }
        }

        /// <summary>
        /// Places each task in list order at the later of the given period and its dependency
        /// start, with no check of resource capacity. Returns false if a task would run past the
        /// calendar.
        /// </summary>
        public bool ScheduleInOrder(IList<Task> lst, int period)
        {
            // Clearing the tasks first keeps their old placements out of the dependency starts
            // read below.
            UnSchedule(lst);

            int iUnit;
            int earliestStartPeriod;
            int unitCount;
            double[] fraction;
            double finalFracition;
            TaskSchedule ts;

            foreach (Task task in lst)
            {
                earliestStartPeriod = task.GetEarliestStartPeriod(this);
                if (earliestStartPeriod < period)
                    earliestStartPeriod = period;

                double effort = task.Effort;

                // Effort is split into whole periods, with the remainder in the last one. For
                // example, effort 2.3 gives [1, 1, 0.3] over 3 periods.
                unitCount = (int)Math.Ceiling(effort);

                // An effort of 0 gives an empty fraction array and a duration of 0.
                fraction = new double[unitCount];
                for (iUnit = 0; iUnit < unitCount; iUnit++)
                    fraction[iUnit] = 1.0;
                // For example, 3 - 2.3 = 0.7, so the last fraction becomes 1 - 0.7 = 0.3. A whole
                // effort gives 0 and keeps every fraction at 1.
                finalFracition = unitCount - effort;
                if (finalFracition > 0)
                    fraction[unitCount - 1] = 1.0 - finalFracition;

                // This stops at the first task that would run past the calendar. Tasks placed
                // before it stay scheduled, and the value is still recalculated.
                if (earliestStartPeriod + unitCount > owner.ProjectCalendar.Count)
                {
                    CalculateValue();
                    return false;
                }

                // Adding through the list raises ItemAdded, which books the task into the active
                // indexes.
                ts = new TaskSchedule() { Task = task, Fraction = fraction, StartPeriod = earliestStartPeriod };

                TaskSchedules.Add(ts);

                // The task records its own duration and start alongside the new schedule.
                task.Duration = unitCount;
                task.StartingUnitNo = earliestStartPeriod;
            }

            CalculateValue();
            return true;
        }

        public bool ScheduleWithDependencies(IList<Task> lst, int period)
        {
            // Predecessors are placed first, because GetEarliestStartPeriod reads this schedule.
            lst = owner.TopologicalSort(lst);
            // The sorted order is what makes each dependency start see its predecessors already
            // placed.
            return ScheduleInOrder(lst, period);
        }

        /// <summary>
        /// Fits tasks against remaining resource capacity, group by priority, and returns the
        /// number of tasks that found no room. The resource totals index must be active, because
        /// fitting reads it.
        /// </summary>
        public int ScheduleWithDependenciesAndLevelling(IList<Task> lst, Func<string, int, bool>? progress = null)
        {
            int errors = 0;

            // Sort by dependencies
            lst = owner.TopologicalSort(lst);

            // Removes the tasks' old placements so their usage is no longer booked and does not
            // block the new fit.
            UnSchedule(lst);

            // Tasks are placed one priority group at a time.
            IEnumerable<int> iter = lst.Select(tsk => tsk.Priority).DistinctValues(0);
            // The first priority group may start at period 0; later groups start after everything
            // placed so far.
            int startPeriod = 0;
            // ix counts tasks across all groups and drives the progress report.
            int ix = 0;
            foreach (int priority in iter)
            {
                // Within a group the topological order is kept, because Where preserves the order
                // of the list.
                foreach (Task task in lst.Where(tsk => tsk.Priority == priority).ToList())
                {
                    // Progress is reported every 100 tasks as a percentage. For example, task 300
                    // of 1200 reports 25. A false result cancels by throwing.
                    if(progress != null && ix % 100 == 0 && !progress("Scheduling", ix * 100 / lst.Count))
                        throw new OperationCanceledException();

                    ix++;
                    // Each fit sees the usage of every task already added, since each add books it
                    // into the totals.
                    TaskSchedule? ts = FitTaskWithConstraints(task, startPeriod);
                    if (ts != null)
                    {
                        // Adding raises ItemAdded, which books this task's usage, so the next task
                        // sees less free capacity.
                        TaskSchedules.Add(ts);
                        task.Duration = ts.Fraction.Length;
                        task.StartingUnitNo = ts.StartPeriod;
                    }
                    else
                    {
                        // A failed fit still lets the remaining tasks be tried.
                        errors++;
                        // A task that does not fit is counted as an error and keeps no schedule.
                        task.StartingUnitNo = 0;
                    }
                }
                // The next priority group starts after the latest end of everything scheduled so
                // far.
                startPeriod = EndPeriod() + 1;
            }

            // The value is recalculated once after all groups; a cancellation exception skips it.
            CalculateValue();
            return errors;
        }
        #endregion
        #region Other methods

        /// <summary>
        /// For example, ID S1 and Description Base give "S1 - Base".
        /// </summary>
        public override string ToString()
        {
            return ID + " - " + Description;
        }

        /// <summary>
        /// Swaps items in place. The loop runs count - 2 times, so a list of two or fewer items is
        /// left unchanged. At step i the partner is drawn from positions 0 to count - i - 2.
        /// </summary>
        public static void Permute<T>(IList<T> lst, int seed = -1)
        {
            int i;
            int count;
            int pick;
            // A seed of -1 takes the seed from the clock, so runs differ. Any other seed repeats
            // the same order.
            Random rnd = new Random(seed == -1 ? (int)(DateTime.Now.Ticks % int.MaxValue) : seed);
            T save;

            for (count = lst.Count, i = 0; i < count - 2; i++)
            {
                pick = rnd.Next(count - i - 1);
                save = lst[i];
                lst[i] = lst[pick];
                lst[pick] = save;
            }
        }

        /// <summary>
        /// Works like the other overload, but only the list positions named in indices are swapped
        /// among themselves; other positions keep their items.
        /// </summary>
        public static void Permute<T>(IList<T> lst, int[] indices, int seed = -1)
        {
            int i;
            int count;
            int pick;
            Random rnd = new Random(seed == -1 ? (int)(DateTime.Now.Ticks % int.MaxValue) : seed);
            T save;

            for (count = indices.Length, i = 0; i < count - 2; i++)
            {
                pick = rnd.Next(count - i - 1);
                save = lst[indices[i]];
                lst[indices[i]] = lst[indices[pick]];
                lst[indices[pick]] = save;
            }
        }
        #endregion
        #region I/O
        /// <summary>
        /// Writes a Schedule element with ID, DiscountID and Value attributes, a Description child,
        /// and one TaskSchedule child per schedule.
        /// </summary>
        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartElement("Schedule");
            xw.WriteAttributeString("ID", id);
            xw.WriteAttributeString("DiscountID", DiscountID);
            // Value is written with the fixed number format and fractions with the current
            // culture's; ReadXml parses each the same way.
            xw.WriteAttributeString("Value", NumberFormatter.ToString(this.value));

            xw.WriteStartElement("Description");
            xw.WriteValue(description);
            xw.WriteEndElement();

            xw.WriteStartElement("TaskSchedules");
            foreach (TaskSchedule ps in taskSchedules)
            {
                xw.WriteStartElement("TaskSchedule");
                // ReadXml looks this attribute up as a task ID in the owner's Tasks.
                xw.WriteAttributeString("ID", ps.ID);
                xw.WriteAttributeString("StartUnit", ps.StartPeriod.ToString());

                // A null Fraction writes an empty element, which ReadXml reads back as a
                // zero-length array rather than null.
                if (ps.Fraction != null)
                {
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < ps.Fraction.Length; i++)
                    {
                        if (i > 0)
                            sb.Append(' ');
                        // Fractions are separated by single spaces, matching the split in ReadXml.
                        sb.Append(ps.Fraction[i].ToString());
                    }
                    xw.WriteValue(sb.ToString());
                }
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            xw.WriteEndElement();
        }

        /// <summary>
        /// The element must be named Schedule. Each TaskSchedule ID must name an existing task.
        /// </summary>
        public void ReadXml(XmlElement elt)
        {
            // Rejects any element not named Schedule before changing any state.
            if (elt.Name != "Schedule")
                throw new Exception("Attempt to read InvestmentPlan from bad element");

            // The ID and Description are assigned to the fields directly, so no change notices are
            // raised for them.
            id = XmlHelper.Attribute(elt, "ID", string.Empty);
            // The DiscountID setter recalculates the value, so the stored Value is assigned
            // afterwards and wins.
            DiscountID = XmlHelper.Attribute(elt, "DiscountID", string.Empty);
            // A missing Value attribute gives 0.
            value = XmlHelper.AttributeDouble(elt, "Value", 0.0);
            description = XmlHelper.InnerText(elt, "Description", string.Empty);

            XmlNodeList xnl = elt.SelectNodes("./TaskSchedules/TaskSchedule");
            // Clear raises Reset, which rebuilds the active indexes. Each Add then updates them.
            taskSchedules.Clear();
            // Each entry builds a new TaskSchedule bound to the task named by its ID.
            foreach (XmlElement ele in xnl)
            {
                TaskSchedule ps = new TaskSchedule();
                ps.Task = owner.Tasks[XmlHelper.Attribute(ele, "ID", string.Empty)]!;
                // A missing StartUnit attribute gives -1.
                ps.StartPeriod = XmlHelper.AttributeInt(ele, "StartUnit", -1);

                // Splitting on spaces and tabs with empty entries dropped tolerates repeated
                // whitespace; empty text gives a zero-length array.
                string[] parts = ele.InnerText.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

                ps.Fraction = new double[parts.Length];
                for (int i = 0; i < parts.Length; i++)
                    double.TryParse(parts[i], out ps.Fraction[i]);

                // Each add raises ItemAdded, so active indexes are rebuilt entry by entry.
                taskSchedules.Add(ps);
            }
        }

        /// <summary>
        /// Fields are read in the exact order Write uses them.
        /// </summary>
        public void Read(BinaryReader r)
        {
            // As in ReadXml, the DiscountID setter recalculates the value before the stored value
            // is read over it.
            id = r.ReadString();
            description = r.ReadString();
            DiscountID = r.ReadString();
            value = r.ReadDouble();
            // Clearing before the loop drops any task schedules already held.
            taskSchedules.Clear();

            // The count written by Write says how many task schedule records follow.
            int cPS = r.ReadInt32();
            for (int iPS = 0; iPS < cPS; iPS++)
            {
                TaskSchedule ps = new TaskSchedule();
                // The string read here is the ID written by Write, looked up in the owner's Tasks.
                ps.Task = owner.Tasks[r.ReadString()]!;
                ps.StartPeriod = r.ReadInt32();
                int c = r.ReadInt32();
                // A count of 0 stands for a null Fraction, matching Write.
                if (c == 0)
                    ps.Fraction = null;
                else
                {
                    // A positive count is followed by exactly that many doubles.
                    ps.Fraction = new double[c];
                    for (int i = 0; i < c; i++)
                        ps.Fraction[i] = r.ReadDouble();
                }
                // Added through the list, so active indexes follow each record.
                taskSchedules.Add(ps);
            }
        }

        /// <summary>
        /// The field order here must match Read.
        /// </summary>
        public void Write(BinaryWriter w)
        {
            // Strings go through BinaryWriter's length-prefixed form, which
            // BinaryReader.ReadString reads back.
            w.Write(id);
            w.Write(description);
            w.Write(DiscountID);
            w.Write(value);

            // The schedule count comes first, so Read knows how many records to expect.
            w.Write(taskSchedules.Count);
            foreach (TaskSchedule ps in taskSchedules)
            {
                w.Write(ps.ID);
                w.Write(ps.StartPeriod);
                // A null Fraction is written as a count of 0 with no doubles after it.
                if (ps.Fraction == null)
                    w.Write(0);
                else
                {
                    w.Write(ps.Fraction.Length);
                    for (int i = 0; i < ps.Fraction.Length; i++)
                        w.Write(ps.Fraction[i]);
                }
            }
        }
        #endregion
        #region INotifyPropertyChanged Members
        /// <summary>
        /// Raised for ID, Description and Value.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// The handler is copied to a local so the null check and the call see the same delegate.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler? handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion
        #region ResourceTable

        /// <summary>
        /// Each row is a task–resource pair, taken from every usage of every task when the table is
        /// built. Later resource additions only raise ItemAdded; they add no rows.
        /// </summary>
        public class ResourceTable : ITypedList, IBindingList
        {
            /// <summary>
            /// Set only through the Schedule property, so the cache reset and the subscription
            /// always happen.
            /// </summary>
            ProjectSchedule? schedule = null;
            /// <summary>
            /// attrs and props become the task attribute and task property columns; the period
            /// arrays become the per-period columns.
            /// </summary>
            string[] attrs;
            string[] props;
            string[] periodAttrs;
            string[] periodProps;
            string[]? resourceProps;
            /// <summary>
            /// The rows, one task–resource pair per usage, filled once in the constructor.
            /// </summary>
            List<Pair<Task, Resource>> lstTaskResource = new List<Pair<Task, Resource>>();

            /// <summary>
            /// The schedule must be non-null here even though the parameter is nullable, because
            /// its Owner's tasks are read to build the rows.
            /// </summary>
            public ResourceTable(ProjectSchedule? schedule, IEnumerable<string>? props = null, IEnumerable<string>? attrs = null, 
                IEnumerable<string>? periodProps = null, IEnumerable<string>? periodAttrs = null, IEnumerable<string>? resourceProps = null)
            {
                // Assigned through the property so the resources subscription and cache reset run.
                Schedule = schedule;
                this.attrs = attrs == null ? new string[0] : attrs.ToArray();
                this.props = props == null ? new string[0] : props.ToArray();
                this.periodAttrs = periodAttrs == null ? new string[0] : periodAttrs.ToArray();
                this.periodProps = periodProps == null ? new string[0] : periodProps.ToArray();
                this.resourceProps = resourceProps == null ? new string[0] : resourceProps.ToArray();
                foreach (Task task in schedule.Owner.Tasks)
                    foreach (ResourceUsage ru in task.ResourceUsages)
                        lstTaskResource.Add(new Pair<Task, Resource>(task, ru.Resource));
            }

            public ProjectSchedule? Schedule
            {
                get { return schedule; }
                // Each assignment of a non-null schedule adds a handler to that project's resource
                // list.
                set
                {
                    // Changing the schedule discards the cached column set so it is rebuilt on the
                    // next request.
                    schedule = value;
                    itemProperties = null;
                    if (schedule != null)
                        schedule.Owner.Resources.ListChanged += Resources_ListChanged;
                }
            }

            /// <summary>
            /// Only ItemAdded is passed on, carrying the resource list's own indexes.
            /// </summary>
            void Resources_ListChanged(object sender, ListChangedEventArgs e)
            {
                if (e.ListChangedType == ListChangedType.ItemAdded)
                    OnListChanged(e.ListChangedType, e.NewIndex, e.OldIndex);
            }
            /// <summary>
            /// Built once on first request and reused until Schedule is assigned again.
            /// </summary>
            PropertyDescriptorCollection? itemProperties;
            /// <summary>
            /// Columns are laid out as task properties (code -1), task attributes (-2), resource
            /// members (-3), and then periodPropCount columns per calendar period. For example,
            /// with 2 props, 1 attr, 0 resource props and 2 period columns, period p starts at
            /// index 3 + 2p.
            /// </summary>
            public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
            {
                // The column set depends on the calendar count at the time of the first call.
                if (itemProperties == null)
                {
                    if (schedule != null)
                    {
                        int periodPropCount = periodAttrs.Length + periodProps.Length;
                        // With no per-period columns, each period gets a single column holding the
                        // raw effort.
                        if (periodPropCount == 0)
                            periodPropCount = 1;

                        // For example, 2 props, 1 attr, no resource props and 3 periods with 2
                        // period columns each give 3 + 3 × 2 = 9 descriptors.
                        ResourceTablePropertyDescriptor[] value = new ResourceTablePropertyDescriptor[props.Length + attrs.Length + resourceProps.Length + schedule.Owner.ProjectCalendar.Count * periodPropCount];
                        int i = 0;
                        foreach(string prop in props)
                            value[i++] = new ResourceTablePropertyDescriptor(this, "Task." + prop, -1, string.Empty, string.Empty, prop);

                        foreach (string attr in attrs)
                            value[i++] = new ResourceTablePropertyDescriptor(this, "Task/" + attr, -2, string.Empty, attr);

                        foreach (string prop in resourceProps)
                            value[i++] = new ResourceTablePropertyDescriptor(this, "Resource." + prop, -3, string.Empty, string.Empty, prop);

                        if (periodProps.Length == 0 && periodAttrs.Length == 0)
                        {
                            // Each of these single columns takes its name from the calendar's
                            // string for that period.
                            for (int j = 0; j < schedule.Owner.ProjectCalendar.Count; j++)
                                value[j + i] = new ResourceTablePropertyDescriptor(this, schedule.Owner.ProjectCalendar.GetAsString(j), j);
                        }
                        else
                        {
                            for (int period = 0; period < schedule.Owner.ProjectCalendar.Count; period++)
                            {
                                int k = 0;
                                string context = schedule.Owner.ProjectCalendar.GetAsString(period);
                                foreach (string attr in periodAttrs)
                                    value[period * periodPropCount + i + k++] = new ResourceTablePropertyDescriptor(this, context + "/" + attr, period, context, attr);
                                foreach (string prop in periodProps)
                                    value[period * periodPropCount + i + k++] = new ResourceTablePropertyDescriptor(this, context + "." + prop, period, context, string.Empty, prop);
                            }
                        }

                        itemProperties = new PropertyDescriptorCollection(value);
                    }
                    else
                        itemProperties = new PropertyDescriptorCollection(new ResourceTablePropertyDescriptor[0]);
                }

                return itemProperties;
            }
 
            /// <summary>
            /// The list is named after the schedule's Description.
            /// </summary>
            public string GetListName(PropertyDescriptor[] listAccessors)
            {
                return this.schedule.Description;
            }


            /// <summary>
            /// Anything other than a task–resource pair gives -1.
            /// </summary>
            public int IndexOf(object item)
            {
                if (item is Pair<Task, Resource> tr)
                    return lstTaskResource.IndexOf(tr);
                else
                    return -1;
            }

            public void Insert(int index, object item) { throw new NotSupportedException(); }

            public void RemoveAt(int index) {throw new NotSupportedException();}

            /// <summary>
            /// The getter returns the row's pair; the setter ignores its value.
            /// </summary>
            public object this[int index]
            {
                get { return lstTaskResource[index]; }
                set { }
            }

            public void Add(object item) { throw new NotSupportedException(); }

            public void Clear() { throw new NotSupportedException(); }

            public bool Contains(object item) { throw new NotSupportedException(); }

            public void CopyTo(object[] array, int arrayIndex) { throw new NotSupportedException(); }

            /// <summary>
            /// The row count is fixed at construction.
            /// </summary>
            public int Count { get { return lstTaskResource.Count; } }

            /// <summary>
            /// Reports not read-only, yet every change method throws NotSupportedException.
            /// </summary>
            public bool IsReadOnly { get { return false; } }

            public bool Remove(object item) { throw new NotSupportedException(); }

            /// <summary>
            /// Yields row indexes 0 to Count - 1, while the indexer returns pairs.
            /// </summary>
            public IEnumerator GetEnumerator() { for (int i = 0; i < Count; i++) yield return i; }

            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

            int IList.Add(object item) { throw new NotSupportedException(); }

            public bool IsFixedSize { get { throw new NotSupportedException(); } }

            void IList.Remove(object item) { throw new NotSupportedException(); }

            public void CopyTo(Array array, int index) { throw new NotSupportedException(); }

            public bool IsSynchronized { get { throw new NotSupportedException(); } }

            public object SyncRoot { get { throw new NotSupportedException(); } }

            #region IBindingList Members

            public void AddIndex(PropertyDescriptor property) { throw new NotSupportedException(); }

            public object AddNew() { throw new NotSupportedException(); }

            /// <summary>
            /// Binding clients are told that editing, adding and removing are not allowed.
            /// </summary>
            public bool AllowEdit { get { return false; } }

            public bool AllowNew { get { return false; } }

            public bool AllowRemove { get { return false; } }

            public void ApplySort(PropertyDescriptor property, ListSortDirection direction) { throw new NotSupportedException(); }

            public int Find(PropertyDescriptor property, object key) { throw new NotSupportedException(); }

            public bool IsSorted { get { throw new NotSupportedException(); } }

            public event ListChangedEventHandler? ListChanged;

            /// <summary>
            /// Raised only for resource additions forwarded from the project.
            /// </summary>
            void OnListChanged(ListChangedType ct, int newIndex, int oldIndex)
            {
                if (ListChanged != null)
                    ListChanged(this, new ListChangedEventArgs(ct, newIndex, oldIndex));
            }

            public void RemoveIndex(PropertyDescriptor property) { throw new NotSupportedException(); }

            public void RemoveSort() { throw new NotSupportedException(); }

            public ListSortDirection SortDirection { get { throw new NotSupportedException(); } }

            public PropertyDescriptor SortProperty { get { throw new NotSupportedException(); } }

            /// <summary>
            /// Lets binding clients listen to ListChanged.
            /// </summary>
            public bool SupportsChangeNotification { get { return true; } }

            public bool SupportsSearching { get { throw new NotSupportedException(); } }

            public bool SupportsSorting { get { throw new NotSupportedException(); } }

            #endregion
        }

        /// <summary>
        /// Column codes: -1 is a task property, -2 a task attribute, -3 a resource member, and any
        /// value of 0 or more is a calendar period.
        /// </summary>
        public class ResourceTablePropertyDescriptor : PropertyDescriptor
        {
            string propertyName;
            int column;
            ResourceTable resourceTable;
            bool rdOnly;
            string propName;
            string attrName;
            string bandName;

            /// <summary>
            /// Descriptors are read-only unless created otherwise; propName and attrName choose
            /// what a period column shows.
            /// </summary>
            public ResourceTablePropertyDescriptor(ResourceTable resourceTable, string propertyName, int column, string bandName = "", string attrName = "", string propName = "", bool rdOnly = true)
                : base(propertyName, null)
            {
                this.resourceTable = resourceTable;
                this.propertyName = propertyName;
                this.column = column;
                this.rdOnly = rdOnly;
                this.propName = propName;
                this.attrName = attrName;
                this.bandName = bandName;
            }

            public string PropertyName { get { return propertyName; } }
            public int Column { get { return column; } }
            public string PropName { get { return propName; } }
            public string AttrName { get { return attrName; } }

            public string BandName { get { return bandName; } }

            public override bool CanResetValue(object component) { return false; }

            /// <summary>
            /// Binding sees the resource table as the component type.
            /// </summary>
            public override Type ComponentType { get { return typeof(ResourceTable); } }

            /// <summary>
            /// Per-period values are the task's effort share in that period, ts[column] ÷ Effort.
            /// They are 0 when this pair's resource is not a usage of the task. Double properties
            /// and attributes are scaled by that share.
            /// </summary>
            public override object? GetValue(object component)
            {
                // Only task–resource pairs give values; any other component gives null.
                if (component is Pair<Task, Resource> tr)
                {
                    Task task = tr.Left;
                    Resource res = tr.Right;

                    if (column >= 0)
                    {
                        double pct = 0.0;
                        // For example, 0.5 units in the period with Effort 2 gives a share of
                        // 0.25. A task with no schedule or no effort keeps a share of 0.
                        if (resourceTable.Schedule.TaskSchedules.TryGetValue(task.ID, out TaskSchedule? ts) && task.Effort > 0.0)
                            pct = ts[column] / task.Effort;
                        if (!task.ResourceUsages.TryGetValue(res.ID, out ResourceUsage? ru))
                            pct = 0.0;

                        // The raw column returns the task's effort in that period, whichever
                        // resource the row is for.
                        if (propName == string.Empty && attrName == string.Empty)
                            return ts == null ? 0.0 : ts[column];
                        else if (propName != string.Empty)
                        {
                            // For example, a double property of 100 with a share of 0.25 gives 25;
                            // non-double properties come back unscaled.
                            PropertyInfo pi = typeof(Task).GetProperty(propName);
                            if (pi != null && typeof(double).IsAssignableFrom(pi.PropertyType))
                                return Convert.ToDouble(pi.GetValue(task)) * pct; 
                            else
                                return pi?.GetValue(task);
                        }
                        else if (attrName != string.Empty)
                        {
                            Type? t = task.GetDataRowtype(attrName);
                            if (t != null)
                            {
                                object val = task.GetDataRowValue(attrName);
                                if (typeof(double).IsAssignableFrom(t))
                                    return Convert.ToDouble(val) * pct;
                                else
                                    return val;
                            }
                            return null;
                        }
                    }
                    else
                    {
                        // A task property column, read through the table-to-task name map.
                        if (column == -1)
                        {
                            // Table column names are mapped to Task property names through
                            // TableToTaskPropsMap.
                            PropertyInfo pi = typeof(Task).GetProperty(Project.TaskTablePropertyDescriptor.TableToTaskPropsMap[propName]);
                            return pi?.GetValue(task); 
                        }
                        else if (column == -2)
                            return task.GetDataRowValue(attrName);
                        else if (column == -3)
                        {
                            // A resource column is read first as a property of the row's resource.
                            PropertyInfo pi = typeof(Resource).GetProperty(propName);
                            if (pi != null)
                                return pi.GetValue(res);
                            // When no property matches, this falls back to a method that takes the
                            // Task.
                            MethodInfo? mi = typeof(Resource).GetMethod(propName, new Type[] { typeof(Task) });
                            // The method gets the row's task as its only argument.
                            if (mi != null)
                                return mi.Invoke(res, new object[] { task });
                        }
                    }
                }
                return null;
            }

            public override bool IsReadOnly { get { return rdOnly; } }

            /// <summary>
            /// The reported types follow the same column codes as GetValue.
            /// </summary>
            public override Type PropertyType
            {
                get
                {
                    Type type = null;
                    if (column >= 0)
                    {
                        if (propName != string.Empty)
                            type = typeof(Task).GetProperty(Project.TaskTablePropertyDescriptor.TableToTaskPropsMap[propName])?.PropertyType;
                        else if (attrName != string.Empty)
                            type = resourceTable.Schedule.Owner.DataTableColumnType(attrName);
                        type = typeof(double);
                    }
                    else
                    {
                        // Task property types go through the same name map GetValue uses;
                        // attribute types come from the owner's data table.
                        if (column == -1)
                            type = typeof(Task).GetProperty(Project.TaskTablePropertyDescriptor.TableToTaskPropsMap[propName])?.PropertyType;
                        else if (column == -2)
                            type = resourceTable.Schedule.Owner.DataTableColumnType(attrName);
                        else if (column == -3)
                        {
                            // As in GetValue, a property is tried first, then a method that takes
                            // a Task, whose return type is used.
                            PropertyInfo pi = typeof(Resource).GetProperty(propName);
                            if(pi != null)
                                type = pi.PropertyType;
                            else
                            {
                                MethodInfo? mi = typeof(Resource).GetMethod(propName, new Type[] { typeof(Task) });
                                if (mi != null)
                                    type = mi.ReturnParameter.ParameterType;
                            }
                        }
                    }
                    return type;
                }
            }

            public override void ResetValue(object component) { }

            /// <summary>
            /// Writes are ignored, so every column of this table is effectively read-only.
            /// </summary>
            public override void SetValue(object component, object value) { }

            public override bool ShouldSerializeValue(object component) { return true; }
        }
        #endregion
        #region ScheduleTable
        /// <summary>
        /// Each row is a task index into the owner's Tasks, and the item is that index itself.
        /// </summary>
        public class ScheduleTable : ITypedList, IList
        {
            /// <summary>
            /// Rows are task indexes into the owner's Tasks; the schedule supplies the per-period
            /// efforts.
            /// </summary>
            ProjectSchedule? schedule;
            string[] attrs;
            string[] props;
            string[] periodAttrs;
            string[] periodProps;

            public ScheduleTable(ProjectSchedule? schedule, IEnumerable<string>? props = null, IEnumerable<string>? attrs = null, IEnumerable<string>? periodProps = null, IEnumerable<string>? periodAttrs = null)
            {
                Schedule = schedule;
                this.attrs = attrs == null ? new string[0] : attrs.ToArray();
                this.props = props == null ? new string[0] : props.ToArray();
                this.periodAttrs = periodAttrs == null ? new string[0] : periodAttrs.ToArray();
                this.periodProps = periodProps == null ? new string[0] : periodProps.ToArray();
            }

            /// <summary>
            /// Assigning a schedule discards the cached columns; unlike the resource table, it
            /// subscribes to nothing.
            /// </summary>
            public ProjectSchedule? Schedule
            {
                get { return schedule; }
                set 
                { 
                    schedule = value;
                    itemProperties = null;
                }
            }
            PropertyDescriptorCollection itemProperties;
            /// <summary>
            /// Columns are laid out as in the resource table: task properties, then task
            /// attributes, then periodPropCount columns per calendar period, with no resource
            /// columns.
            /// </summary>
            public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
            {
                if (itemProperties == null)
                {
                    if (schedule != null)
                    {
                        int periodPropCount = periodAttrs.Length + periodProps.Length;
                        if (periodPropCount == 0)
                            periodPropCount = 1;

                        // For example, 1 prop, 1 attr and a 4-period calendar with no period
                        // columns give 2 + 4 = 6 descriptors.
                        ScheduleTablePropertyDescriptor[] value = new ScheduleTablePropertyDescriptor[props.Length + attrs.Length + schedule.Owner.ProjectCalendar.Count * periodPropCount];
                        int i = 0;
                        foreach(string prop in props)
                            value[i++] = new ScheduleTablePropertyDescriptor(this, "Task." + prop, -1, string.Empty, string.Empty, prop);

                        foreach (string attr in attrs)
                            value[i++] = new ScheduleTablePropertyDescriptor(this, "Task/" + attr, -2, string.Empty, attr);

                        if (periodProps.Length == 0 && periodAttrs.Length == 0)
                        {
                            for (int j = 0; j < schedule.Owner.ProjectCalendar.Count; j++)
                                value[j + i] = new ScheduleTablePropertyDescriptor(this, schedule.Owner.ProjectCalendar.GetAsString(j), j);
                        }
                        else
                        {
                            for (int period = 0; period < schedule.Owner.ProjectCalendar.Count; period++)
                            {
                                int k = 0;
                                string context = schedule.Owner.ProjectCalendar.GetAsString(period);
                                foreach (string attr in periodAttrs)
                                    value[period * periodPropCount + i + k++] = new ScheduleTablePropertyDescriptor(this, context + "/" + attr, period, context, attr);
                                foreach (string prop in periodProps)
                                    value[period * periodPropCount + i + k++] = new ScheduleTablePropertyDescriptor(this, context + "." + prop, period, context, string.Empty, prop);
                            }
                        }

                        itemProperties = new PropertyDescriptorCollection(value);
                    }
                    else
                        itemProperties = new PropertyDescriptorCollection(new ScheduleTablePropertyDescriptor[0]);
                }

                return itemProperties;
            }
 
            public string GetListName(PropertyDescriptor[] listAccessors)
            {
                return this.schedule.Description;
            }


            /// <summary>
            /// The item is the row index itself, so it is cast straight to int; any other type
            /// raises InvalidCastException.
            /// </summary>
            public int IndexOf(object item) { return (int)item; }

            public void Insert(int index, object item) { throw new NotSupportedException(); }

            public void RemoveAt(int index) { throw new NotSupportedException(); }

            /// <summary>
            /// Returns the index it was given, since rows carry no other object.
            /// </summary>
            public object this[int index]
            {
                get { return index; }
                set { }
            }

            public void Add(object item) { throw new NotSupportedException(); }

            public void Clear() { throw new NotSupportedException(); }

            public bool Contains(object item) { throw new NotSupportedException(); }

            public void CopyTo(object[] array, int arrayIndex) { throw new NotSupportedException(); }

            /// <summary>
            /// With no schedule the table has no rows.
            /// </summary>
            public int Count { get { return schedule?.Owner.Tasks.Count ?? 0; } }

            public bool IsReadOnly { get { return false; } }

            public bool Remove(object item) { throw new NotSupportedException(); }

            /// <summary>
            /// Yields the same row indexes the indexer returns.
            /// </summary>
            public IEnumerator GetEnumerator() { for (int i = 0; i < Count; i++) yield return i; }

            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

            int IList.Add(object item) { throw new NotSupportedException(); }

            public bool IsFixedSize { get { throw new NotSupportedException(); } }

            void IList.Remove(object item) { throw new NotSupportedException(); }

            public void CopyTo(Array array, int index) { throw new NotSupportedException(); }

            public bool IsSynchronized { get { throw new NotSupportedException(); } }

            public object SyncRoot { get { throw new NotSupportedException(); } }
        }

        /// <summary>
        /// Uses the same column codes as the resource table descriptor, minus the resource column.
        /// </summary>
        public class ScheduleTablePropertyDescriptor : PropertyDescriptor
        {
            string propertyName;
            int column;
            ScheduleTable scheduleTable;
            bool rdOnly;
            string propName;
            string attrName;
            string bandName;

            public ScheduleTablePropertyDescriptor(ScheduleTable scheduleTable, string propertyName, int column, string bandName = "", string attrName = "", string propName = "", bool rdOnly = true)
                : base(propertyName, null)
            {
                this.scheduleTable = scheduleTable;
                this.propertyName = propertyName;
                this.column = column;
                this.rdOnly = rdOnly;
                this.propName = propName;
                this.attrName = attrName;
                this.bandName = bandName;
            }

            public string PropertyName { get { return propertyName; } }
            public int Column { get { return column; } }
            public string PropName { get { return propName; } }
            public string AttrName { get { return attrName; } }

            public string BandName { get { return bandName; } }

            public override bool CanResetValue(object component) { return false; }

            public override Type ComponentType { get { return typeof(ScheduleTable); } }

            /// <summary>
            /// Double properties and attributes are spread by the period's effort: value ÷ Effort ×
            /// ts[column]. For example, Value 100, Effort 4 and 2 units in this period give 50.
            /// </summary>
            public override object? GetValue(object component)
            {
                // The component is the row index into the owner's Tasks.
                Task task = scheduleTable.Schedule.Owner.Tasks[(int)component];

                if (column >= 0)
                {
                    double pct = 0.0;
                    // Here the share is the raw effort in the period, not divided by Effort; the
                    // division happens below.
                    if (scheduleTable.Schedule.TaskSchedules.TryGetValue(task.ID, out TaskSchedule? ts))
                        pct = ts[column];

                    if (propName == string.Empty && attrName == string.Empty)
                        return ts == null ? 0.0 : ts[column];
                    else if (propName != string.Empty)
                    {
                        // Property names are used as given, without the table-to-task name map the
                        // resource table uses.
                        PropertyInfo pi = typeof(Task).GetProperty(propName);
                        if (pi != null && typeof(double).IsAssignableFrom(pi.PropertyType))
                        {
                            // Zero or negative effort gives 0 rather than dividing.
                            if (task.Effort > 0.0)
                                return Convert.ToDouble(pi.GetValue(task)) / task.Effort * pct;
                            return 0.0;
                        }
                        else
                            return pi?.GetValue(task);
                    }
                    else if (attrName != string.Empty)
                    {
                        Type? t = task.GetDataRowtype(attrName);
                        if (t != null)
                        {
                            object val = task.GetDataRowValue(attrName);
                            // For example, a double attribute of 60 with Effort 3 and 1 unit in
                            // this period gives 20.
                            if (typeof(double).IsAssignableFrom(t))
                            {
                                if (task.Effort > 0.0)
                                    return Convert.ToDouble(val) / task.Effort * pct;
                                return 0.0;
                            }
                            else
                                return val;
                        }
                        return null;
                    }
                }
                else
                {
                    // Outside the period columns, properties and attributes come back unscaled.
                    if (column == -1)
                    {
                        PropertyInfo pi = typeof(Task).GetProperty(propName);
                        return pi?.GetValue(task);
                    }
                    else if (column == -2)
                        return task.GetDataRowValue(attrName);
                }
                return null;
            }

            public override bool IsReadOnly { get { return rdOnly; } }

            /// <summary>
            /// A period column with no property or attribute reports double, matching the raw
            /// effort it returns.
            /// </summary>
            public override Type PropertyType
            {
                get
                {
                    if (column >= 0)
                    {
                        if (propName != string.Empty)
                            return typeof(Task).GetProperty(propName)?.PropertyType;
                        else if (attrName != string.Empty)
                            return scheduleTable.Schedule.Owner.DataTableColumnType(attrName);
                        return typeof(double);
                    }
                    else
                    {
                        if(column == -1)
                            return typeof(Task).GetProperty(propName)?.PropertyType;
                        else if(column == -2)
                            return scheduleTable.Schedule.Owner.DataTableColumnType(attrName);
                    }
                    return null;
                }
            }

            public override void ResetValue(object component) { }

            /// <summary>
            /// Only the raw per-period effort cells are written. A new schedule is created only for
            /// a nonzero value.
            /// </summary>
            public override void SetValue(object component, object value)
            {
                // The component is the row index into the owner's Tasks, and only period columns
                // are written.
                Task task = scheduleTable.Schedule.Owner.Tasks[(int)component];
                if (column >= 0)
                {
                    if (propName == string.Empty && attrName == string.Empty)
                    {
                        // The value must be a boxed double, since unboxing any other type raises
                        // InvalidCastException.
                        double v = (double)value;
                        if (scheduleTable.Schedule.TaskSchedules.TryGetValue(task.ID, out TaskSchedule? ps))
                            ps[column] = v;
                        else if (v != 0.0) 
                        {
                            // The new schedule is bound to the task and given this column's
                            // effort, with no StartPeriod assigned here.
                            TaskSchedule ts = new TaskSchedule();
                            ts.Task = task;
                            ts[column] = (double)value;
                            // Adding through TaskSchedules raises ItemAdded, so active indexes
                            // pick the task up.
                            scheduleTable.Schedule.TaskSchedules.Add(ts);
                        }
                    }
                }
            }

            /// <summary>
            /// Every value is reported as worth serializing.
            /// </summary>
            public override bool ShouldSerializeValue(object component) { return true; }
        }
        #endregion
    }
}
