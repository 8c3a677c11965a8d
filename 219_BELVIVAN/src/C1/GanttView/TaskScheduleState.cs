/*
 * Holds one task's scheduling values: percent complete, duration, constraint type and date, grid
 * start and finish, and start and finish. The dates are nullable so that each one can be absent.
 * Nothing in the class fills these values; callers set and read every one through the properties.
 */
using System;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    internal class TaskScheduleState
    {
        private double _percentComplete;
        public double PercentComplete
        {
            get { return _percentComplete; }
            set { _percentComplete = value; }
        }

        private double _duration;
        public double Duration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        private ConstraintType _constraintType;
        public ConstraintType ConstraintType
        {
            get { return _constraintType; }
            set { _constraintType = value; }
        }

        private DateTime? _constraintDate;
        public DateTime? ConstraintDate
        {
            get { return _constraintDate; }
            set { _constraintDate = value; }
        }

        private DateTime? _gridStart;
        public DateTime? GridStart
        {
            get { return _gridStart; }
            set { _gridStart = value; }
        }
        private DateTime? _gridFinish;
        public DateTime? GridFinish
        {
            get { return _gridFinish; }
            set { _gridFinish = value; }
        }
        private DateTime? _start;
        public DateTime? Start
        {
            get { return _start; }
            set { _start = value; }
        }
        private DateTime? _finish;
        public DateTime? Finish
        {
            get { return _finish; }
            set { _finish = value; }
        }
        /// <summary>
        /// Initialized starts false, and nothing in this class changes it.
        /// </summary>
        public bool Initialized { get; set; }

        public TaskScheduleState()
        {
        }
    }
}
