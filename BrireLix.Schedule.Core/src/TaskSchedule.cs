using System;
using System.Diagnostics.CodeAnalysis;

namespace BrireLix.Schedule.Core
{
    /// <summary>
    /// Represents a resource schedule for an entire task. It consists of an array of fractions for each period that the task consumes
    /// </summary>
    public class TaskSchedule : IIdentified
    {
        private Task _task;
        private double[] _fraction;
        private int _startPeriod;
        private ChangeIDDelegate _iDDelegate;

        /// <summary>
        /// Construct an empty TaskSchedule
        /// </summary>
        public TaskSchedule()
        {

        }

        /// <summary>
        /// The task
        /// </summary>
        public Task Task
        {
            get { return _task; }
            set { _task = value; }
        }

        /// <summary>
        /// The fractions can be stored compactly where arrays of just zeros are not stored. So the indexing for 
        /// fractions starts from StartPeriod.
        /// </summary>
        public double[] Fraction
        {
            get { return _fraction; }
            set { _fraction = value; }
        }

        /// <summary>
        /// The first period that has a non-zero fraction. This indexes the Fraction property
        /// </summary>
        public int StartPeriod
        {
            get { return _startPeriod; }
            set { _startPeriod = value; }
        }

        /// <summary>
        /// The last period that has a non-zero fraction
        /// </summary>
        public int EndPeriod
        {
            get
            {
                if (_fraction != null)
                {
                    // With start 5 and three fractions the last period is 7; with no array it is
                    // the start period.
                    return _startPeriod + _fraction.Length - 1;
                }
                return _startPeriod;
            }
        }

        /// <summary>
        /// Implements IIdentified - Just returns the ID from the Task
        /// </summary>
        public string ID
        {
            // The ID always comes from the task and the setter ignores its value; a null task
            // throws here.
            get { return _task.ID; }
            [SuppressMessage("ReSharper", "ValueParameterNotUsed")]
            set
            {

            }
        }

        /// <summary>
        /// Implements IIdentified - delegate for changing the ID
        /// </summary>
        public ChangeIDDelegate ChangeID
        {
            get { return _iDDelegate; }
            set { _iDDelegate = value; }
        }

        /// <summary>
        /// Gets or sets a fraction for the period of a task
        /// </summary>
        public double this[int period]
        {
            get
            {
                if (period < _startPeriod)
                {
                    return 0;
                }

                if (_fraction == null)
                {
                    return 0;
                }

                // Periods outside the stored range read as zero.
                if (period >= (_startPeriod + Fraction.Length))
                {
                    return 0;
                }

                return _fraction[period - _startPeriod];
            }

            set
            {
                if (_fraction == null)
                {
                    if (value != 0)
                    {
                        // The first non-zero value starts the array at that period; setting zero
                        // into an empty schedule allocates nothing.
                        _fraction = new double[1];
                        _fraction[0] = value;
                        _startPeriod = period;
                    }
                }
                else if (period < _startPeriod)
                {
                    if (value != 0)
                    {
                        // Writing before the start grows the array at the front, zero-filling the
                        // gap; setting start 5, length 3, at period 2 gives length 6 with the old
                        // values at 3..5.
                        var n = new double[_startPeriod - period + _fraction.Length];
                        n[0] = value;
                        Array.Copy(_fraction, 0, n, _startPeriod - period, _fraction.Length);
                        _fraction = n;
                        _startPeriod = period;
                    }
                }
                else if (period >= (_startPeriod + Fraction.Length))
                {
                    if (value != 0)
                    {
                        // Writing past the end grows the array to end at that period, zero-filling
                        // between.
                        var n = new double[period - _startPeriod + 1];
                        Array.Copy(_fraction, 0, n, 0, _fraction.Length);
                        n[n.Length - 1] = value;
                        _fraction = n;
                    }
                }
                else
                {
                    // Inside the range zeros are stored as given, so the array can hold zeros at
                    // either end.
                    _fraction[period - _startPeriod] = value;
                }
            }
        }

        /// <summary>
        /// Gets the task value discounted proportionally to the discounts and the time they are consumed. If the discounts are 10% per period then a task scheduled
        /// after 10 periods of 10 time units each will have a discounted value that is 36% less than its current value
        ///
        /// Requires the Task to be a valid one in the current schedule of the task's project and that project to have a valid discounts calendar
        /// </summary>
        public double GetDiscountedValue()
        {
            double value = 0;
            if (Task != null && Task.Project != null && Task.Project.CurrentSchedule != null && Task.Project.CurrentSchedule.Discounts != null)
            {
                // Tally the cost discounts - each fraction is weigted by the cost of money
                // at the time the fraction of task is performed. Note that the cost of money
                // is expected to be provided as a value that is constant over a time period.

                // Note, Task.Value is assumed to be the original value, so we are increasing
                // the task value based on the discounting. If it is required to include discounting
                // as a penalty then reduce the task value instead.

                CalendarValues COM = Task.Project.CurrentSchedule.Discounts;
                double weightedValue = 0;
                double total = 0;
                // This loop reads the array without a null check, so the schedule must hold
                // fractions once the discounts check passes.
                for (int i = 0; i < _fraction.Length; i++)
                {
                    total += _fraction[i];
                    // Each fraction is weighted by the discount at its own period; the result is
                    // the task value times the fraction-weighted mean discount.
                    weightedValue += _fraction[i] * COM[_startPeriod + i];
                }
                // A total of zero leaves the value at zero rather than dividing by it.
                if (total > 0)
                {
                    value += Task.Value * weightedValue / total;
                }
            }
            // With no task, project, current schedule or discounts the result is zero, not the
            // undiscounted value.
            return value;
        }
    }
}
