/*
 * Stores a task's editable values as plain properties. These cover name, notes, bar hiding,
 * deadline, calendar ID, mode, duration and duration units, start, finish, constraint, percent
 * complete and the two reflect flags. The class also holds lists of predecessors and resource
 * references. It reads nothing itself; callers fill the properties and read them back.
 */
using System;
using System.Collections.Generic;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    internal class TaskState
    {
        /// <summary>
        /// This is a plain List and not a PredecessorCollection, so adding a Predecessor here does
        /// not set its owner task or raise a change.
        /// </summary>
        private List<Predecessor> _predecessors;
        public List<Predecessor> Predecessors
        {
            get { return _predecessors; }
            set { _predecessors = value; }
        }
        /// <summary>
        /// Also a plain list. It starts empty through the constructor, and the setter can replace
        /// it.
        /// </summary>
        private List<ResourceRef> _resourceRefs;
        public List<ResourceRef> ResourceRefs
        {
            get { return _resourceRefs; }
            set { _resourceRefs = value; }
        }
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _notes;
        public string Notes
        {
            get { return _notes; }
            set { _notes = value; }
        }
        private bool _hideBar;
        public bool HideBar
        {
            get { return _hideBar; }
            set { _hideBar = value; }
        }
        private DateTime? _deadline;
        public DateTime? Deadline
        {
            get { return _deadline; }
            set { _deadline = value; }
        }
        private int _calendarID;
        public int CalendarID
        {
            get { return _calendarID; }
            set { _calendarID = value; }
        }
        private TaskMode _mode;
        public TaskMode Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }
        private double _duration;
        public double Duration
        {
            get { return _duration; }
            set { _duration = value; }
        }
        private DurationUnits _durationUnits;
        public DurationUnits DurationUnits
        {
            get { return _durationUnits; }
            set { _durationUnits = value; }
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
        private double _percentComplete;
        public double PercentComplete
        {
            get { return _percentComplete; }
            set { _percentComplete = value; }
        }
        private bool _reflectOnSummary;
        public bool ReflectOnSummary
        {
            get { return _reflectOnSummary; }
            set { _reflectOnSummary = value; }
        }
        private bool _reflectOnGroup;
        public bool ReflectOnGroup
        {
            get { return _reflectOnGroup; }
            set { _reflectOnGroup = value; }
        }

        public TaskState() 
        {
            // Both lists start empty, so callers can add to them without a null check unless a
            // setter has replaced a list with null.
            _predecessors = new List<Predecessor>();
            _resourceRefs = new List<ResourceRef>();
        }
    }
}
