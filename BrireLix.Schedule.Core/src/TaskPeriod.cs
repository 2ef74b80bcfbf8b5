namespace BrireLix.Schedule.Core
{
    /// <summary>
    /// Represents a bit of a task scheduled in a given period
    /// </summary>
    public class TaskPeriod
    {
        private Task _task;
        /// <summary>
        /// Period numbers are those of the schedule calendar, the same ones TaskSchedule indexes.
        /// </summary>
        private int _period;
        private double _fraction;
        /// <summary>
        /// Part counts contiguous runs from zero, so a task split across a gap has parts 0 and 1.
        /// </summary>
        private int _part;

        /// <summary>
        /// Create a new, uninitialised TaskPeriod
        /// </summary>
        public TaskPeriod() { }

        /// <summary>
        /// Gets or sets the task
        /// </summary>
        public Task Task
        {
            get { return _task; }
            set { _task = value; }
        }

        /// <summary>
        /// Gets or sets the period part that the Task occupies
        /// </summary>
        public int Period
        {
            get { return _period; }
            set { _period = value; }
        }

        /// <summary>
        /// Gets or sets the fraction of the period that the task occupies
        /// </summary>
        public double Fraction
        {
            get { return _fraction; }
            set { _fraction = value; }
        }

        /// <summary>
        /// Gets or sets the part of the Task (by contiguous periods) that this TaskPeriod covers - starting at zero
        /// </summary>
        public int Part
        {
            get { return _part; }
            set { _part = value; }
        }
    }
}
