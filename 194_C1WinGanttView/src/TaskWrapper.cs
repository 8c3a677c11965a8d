/*
 * Presents a scheduling task to the UI by forwarding most properties and methods to a wrapped
 * task, so reads and writes go straight to that task. The wrapper keeps only its own outline
 * parent, stored as both a reference and an ID. It works out outline level and ancestor collapse
 * from that parent chain instead of from the wrapped task. Dispose leaves the wrapped task alive,
 * and SetProject reaches both the wrapped task and the wrapper's base state. Summary updates run
 * on the wrapped task and then on the wrapper's outline parent.
 */
using System;
using C1.ScheduleCore;
using System.ComponentModel;

namespace C1.Win.GanttView
{
    /// <summary>
    /// Wrap a task to present for UI consumption. Must be setup as an outline to reduce recursion.
    /// </summary>
    internal class TaskWrapper : BaseTask
    {
        /// <summary>
        /// The task is stored without a check, and nearly every member dereferences it, so a null
        /// task fails at the first forwarded call.
        /// </summary>
        public TaskWrapper(Task wrappedTask)
        {
            _wrappedTask = wrappedTask;
        }

        /// <summary>
        /// Returns the wrapped task's clone, so the outline parent held in this wrapper is not part
        /// of the result.
        /// </summary>
        public override object Clone()
        {
            return _wrappedTask.Clone();
        }

        public override void Dispose()
        {
            // the wrapped task belongs to the project, so it is not disposed here.
        }

        internal override string Error
        {
            get { return _wrappedTask.Error; }
        }

        /// <summary>
        /// Per-column validation text comes from the wrapped task; the wrapper adds no checks of
        /// its own.
        /// </summary>
        public override string this[string columnName]
        {
            get { return _wrappedTask[columnName]; }
        }

        internal override double CommonDuration
        {
            get { return _wrappedTask.CommonDuration; }
        }

        internal override double SuspensionDuration
        {
            get { return _wrappedTask.SuspensionDuration; }
        }

        internal override double WorkDuration
        {
            get { return _wrappedTask.WorkDuration; }
        }

        /// <summary>
        /// Assigning Parts through the wrapper replaces them on the wrapped task.
        /// </summary>
        public override Parts Parts
        {
            get { return _wrappedTask.Parts; }
            internal set { _wrappedTask.Parts = value; }
        }

        public override bool Inactive
        {
            get { return _wrappedTask.Inactive; }
            set { _wrappedTask.Inactive = value; }
        }

        public override bool ReflectOnSummary
        {
            get { return _wrappedTask.ReflectOnSummary; }
            set { _wrappedTask.ReflectOnSummary = value; }
        }

        public override bool ReflectOnGroup
        {
            get { return _wrappedTask.ReflectOnGroup; }
            set { _wrappedTask.ReflectOnGroup = value; }
        }

        #region fields
        Task _wrappedTask;
        /// <summary>
        /// Replacing the wrapped task redirects every forwarding member at once but leaves this
        /// wrapper's outline parent fields as they were.
        /// </summary>
        public Task WrappedTask { get { return _wrappedTask; } set { _wrappedTask = value; } }
        #endregion

        #region properties
        #region Simple Mappings
        public override int ID { get { return _wrappedTask.ID; } set { _wrappedTask.ID = value; } }

        public override bool Initialized
        {
            get
            {
                return _wrappedTask.Initialized;
            }
            set
            {
                _wrappedTask.Initialized = value;
            }
        }

        public override string Name { get { return _wrappedTask.Name; } set { _wrappedTask.Name = value; } }


        #region mode

        /// <summary>
        /// Each grid-facing property and its typed counterpart forward separately, so the wrapper
        /// stores no copy of either.
        /// </summary>
        public override object GridTaskMode { get { return _wrappedTask.GridTaskMode; } set { _wrappedTask.GridTaskMode = value; } }
        public override TaskMode Mode { get { return _wrappedTask.Mode; } set { _wrappedTask.Mode = value; } }

        #endregion

        #region calendar
        public override int CalendarID { get { return _wrappedTask.CalendarID; } set { _wrappedTask.CalendarID = value; } }
        public override CustomCalendar Calendar { get { return _wrappedTask.Calendar; } set { _wrappedTask.Calendar = value; } }
        #endregion

        #region bar and task styles
        /// <summary>
        /// The style collections returned are the wrapped task's, so edits made through the wrapper
        /// change the wrapped task itself.
        /// </summary>
        public override BarStyleCollection BarStyles { get { return _wrappedTask.BarStyles; } }
        public override FieldStyleCollection FieldStyles { get { return _wrappedTask.FieldStyles; } }
        #endregion

        #region type = dates
        #region start
        public override System.DateTime? GridStart { get { return _wrappedTask.GridStart; } set { _wrappedTask.GridStart = value; } }
        public override System.DateTime? Start { get { return _wrappedTask.Start; } set { _wrappedTask.Start = value; } }
        #endregion

        #region finish
        public override System.DateTime? GridFinish { get { return _wrappedTask.GridFinish; } set { _wrappedTask.GridFinish = value; } }
        public override System.DateTime? Finish { get { return _wrappedTask.Finish; } set { _wrappedTask.Finish = value; } }
        #endregion
        #endregion

        #region type = duration
        #region duration
        public override double GridDuration { get { return _wrappedTask.GridDuration; } set { _wrappedTask.GridDuration = value; } }
        public override double Duration { get { return _wrappedTask.Duration; } set { _wrappedTask.Duration = value; } }
        #endregion

        #region durationunits
        public override object GridDurationUnits { get { return _wrappedTask.GridDurationUnits; } set { _wrappedTask.GridDurationUnits = value; } }
        public override DurationUnits DurationUnits { get { return _wrappedTask.DurationUnits; } set { _wrappedTask.DurationUnits = value; } }
        #endregion

        #region the perceptual unit
        public override double GridPercent { get { return _wrappedTask.GridPercent; } set { _wrappedTask.GridPercent = value; } }
        public override double PercentComplete { get { return _wrappedTask.PercentComplete; } set { _wrappedTask.PercentComplete = value; } }
        #endregion

        #region deadline
        public override System.DateTime? Deadline { get { return _wrappedTask.Deadline; } set { _wrappedTask.Deadline = value; } }
        #endregion

        #region constraints
        #region type
        public override object GridConstraintType { get { return _wrappedTask.GridConstraintType; } set { _wrappedTask.GridConstraintType = value; } }
        public override ConstraintType ConstraintType { get { return _wrappedTask.ConstraintType; } set { _wrappedTask.ConstraintType = value; } }
        #endregion

        #region date
        public override System.DateTime? GridConstraintDate { get { return _wrappedTask.GridConstraintDate; } set { _wrappedTask.GridConstraintDate = value; } }
        public override System.DateTime? ConstraintDate { get { return _wrappedTask.ConstraintDate; } set { _wrappedTask.ConstraintDate = value; } }
        #endregion

        #endregion
        #endregion



        #region display
        public override bool HideBar { get { return _wrappedTask.HideBar; } set { _wrappedTask.HideBar = value; } }
        #endregion

        #region predecessors
        public override string GridPredecessors { get { return _wrappedTask.GridPredecessors; } }
        /// <summary>
        /// GridPredecessors and ResourceNames have no setters here, so through the wrapper they
        /// change only via the Predecessors and ResourceRefs collections.
        /// </summary>
        public override PredecessorCollection Predecessors { get { return _wrappedTask.Predecessors; } }
        #endregion

        #region resources
        public override string ResourceNames { get { return _wrappedTask.ResourceNames; } }
        public override ResourceRefCollection ResourceRefs { get { return _wrappedTask.ResourceRefs; } }
        #endregion

        #region status
        public override string ErrorMessage { get { return _wrappedTask.ErrorMessage; } set { _wrappedTask.ErrorMessage = value; } }
        #endregion

        #region Descriptions
        public override string Notes { get { return _wrappedTask.Notes; } set { _wrappedTask.Notes = value; } }
        #endregion
        #endregion

        #region mapping non scalar fields to there values
        /// <summary>
        /// Level comes from this wrapper's outline parent, not the wrapped task: with no parent the
        /// null-conditional yields null and ?? gives 0, while a parent at level 2 gives 3.
        /// </summary>
        public override int OutlineLevel { get { return OutlineParent?.OutlineLevel + 1 ?? 0; } }
        #endregion

        #region Outling
        /// <summary>
        /// While a parent reference is set, its current ID is returned, so later ID changes on that
        /// parent show here. Otherwise the stored ID, -1 by default, is returned.
        /// </summary>
        public override int OutlineParentID
        {
            get
            {
                if (_outlineParent != null)
                {
                    return _outlineParent.ID;
                }
                return _outlineParentID;
            }
            set
            {

                // Assigning the ID already stored changes nothing and raises no event. A new ID
                // clears the reference, so the getter reports that number until OutlineParent is
                // assigned again.
                if (_outlineParentID != value)
                {
                    _outlineParent = null; // setting the id alone drops the
                    _outlineParentID = value; // outline parent reference.
                    // The event is named OutlineParent even when only the ID changed, so listeners
                    // watch one name for both.
                    RaisePropertyChanged("OutlineParent");
                }
            }
        }
        /// <summary>
        /// -1 stands for no parent, and the OutlineParent setter stores the same value when given
        /// null.
        /// </summary>
        int _outlineParentID = -1;

        /// <summary>
        /// Assigning null while no parent is set compares -1 with -1 and null with null, so nothing
        /// changes and no event fires.
        /// </summary>
        public override Task OutlineParent
        {
            get
            {
                return _outlineParent;
            }
            set
            {
                // The check compares both the ID and the reference, so assigning a task whose ID
                // is already stored still sets the parent reference.
                int id = value == null ? -1 : value.ID;
                if (id != _outlineParentID || value != _outlineParent)
                {
                    // Both fields are stored before the change event is raised, so listeners
                    // read the new parent during the event.
                    _outlineParentID = id;
                    _outlineParent = value;
                    RaisePropertyChanged("OutlineParent");
                }
            }
        }
        /// <summary>
        /// The parent reference lives only in the wrapper; these setters leave the wrapped task's
        /// outline data untouched.
        /// </summary>
        Task _outlineParent;
        #endregion
        #endregion

        #region methods
        internal override void UpdateParts()
        {
            _wrappedTask.UpdateParts();
        }


        internal override int GetSubtaskToSplit(DateTime start)
        {
            return _wrappedTask.GetSubtaskToSplit(start);
        }

        /// <summary>
        /// The split acts on the wrapped task, whose Parts the wrapper then reports, and its
        /// success flag is returned unchanged.
        /// </summary>
        public override bool SplitTask(DateTime start, double duration)
        {
            return _wrappedTask.SplitTask(start, duration);
        }

        public override double GetDurationInDays()
        {
            return _wrappedTask.GetDurationInDays();
        }

        /// <summary>
        /// Custom field values are read and written on the wrapped task, and defaultValue is passed
        /// through as given.
        /// </summary>
        public override object GetFieldValue(string fieldName, object defaultValue)
        {
            return _wrappedTask.GetFieldValue(fieldName, defaultValue);
        }

        public override bool SetFieldValue(string fieldName, object value)
        {
            return _wrappedTask.SetFieldValue(fieldName, value);
        }

        #region summary
        /// <summary>
        /// Sealed, so types derived from the wrapper cannot replace the forwarding of Summary or
        /// IsCollapsed.
        /// </summary>
        public sealed override bool Summary { get { return _wrappedTask.Summary; } internal set { _wrappedTask.Summary = value; } }
        #endregion
        #region collapse units

        /// <summary>
        /// Walks this wrapper's outline parents: true as soon as any ancestor is collapsed, false
        /// at the root. Example: with the parent expanded but the grandparent collapsed, the
        /// parent's AncestorIsCollapsed makes this true.
        /// </summary>
        internal override bool AncestorIsCollapsed { get { Task parent = OutlineParent; return parent != null && (parent.IsCollapsed || parent.AncestorIsCollapsed); } }
        public sealed override bool IsCollapsed { get { return _wrappedTask.IsCollapsed; } set { _wrappedTask.IsCollapsed = value; } }
        #endregion
        #region outlining stuff
        /// <summary>
        /// Outline index and children come from the wrapped task, while OutlineParent comes from
        /// this wrapper.
        /// </summary>
        internal override int OutlineIndex { get { return _wrappedTask.OutlineIndex; } }
        internal override OutlineChildren OutlineChildren { get { return _wrappedTask.OutlineChildren; } }
        #endregion
        #region ui stuff
        internal override bool Dirty { get { return _wrappedTask.Dirty; } set { _wrappedTask.Dirty = value; } }
        internal override bool IsFilterd { get { return _wrappedTask.IsFilterd; } set { _wrappedTask.IsFilterd = value; } }
        #endregion
        #endregion methods
        /// <summary>
        /// Sets the Project which indicates where this task belongs. If the task was not part of a Project before, 
        /// its calendar and bar styles will be set to those properties in the Project, filtered through the Project#'s 
        /// style filters.
        /// </summary>
        /// <param name="project">The Project on which the task is set.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetProject(Project project)
        {
            // The wrapped task receives the project first, then the wrapper's base state.
            // Forwarding properties such as Calendar and BarStyles show the values set on the
            // wrapped task.
            _wrappedTask.SetProject(project);
            base.SetProject(project);
        }

        internal override void UpdateInitialized()
        {
            // just forward to wrappedTask
            _wrappedTask.UpdateInitialized();
        }
        /// <summary>
        /// Rescheduling runs on the wrapped task, so the predecessors it consults are that task's
        /// collection.
        /// </summary>
        internal override bool Reschedule(bool honorPreds)
        {
            return _wrappedTask.Reschedule(honorPreds);
        }

        internal override DateTime RoundToNearestUnit(DateTime dt, DurationUnits units)
        {
            return _wrappedTask.RoundToNearestUnit(dt, units);
        }

        internal override BarType IdentifyBarType()
        {
            return _wrappedTask.IdentifyBarType();
        }

        internal override BarStyle GetStyle(BarType bt)
        {
            return _wrappedTask.GetStyle(bt);
        }
        internal override string GetDeadlineToolTip()
        {
            return _wrappedTask.GetDeadlineToolTip();
        }
        internal override string GetToolTip()
        {
            return _wrappedTask.GetToolTip();
        }

        /// <summary>
        /// Adopting and rejecting children change the wrapped task's outline children; this
        /// wrapper's OutlineParent is not updated by these calls.
        /// </summary>
        internal override void RejectChild(BaseTask task)
        {
            _wrappedTask.RejectChild(task);
        }

        internal override void AdoptChild(BaseTask task)
        {
            _wrappedTask.AdoptChild(task);
        }

        internal override void RemoveChildren()
        {
        }

        #region summary update
        /// <summary>
        /// The wrapped task's summary is recomputed before the parent's, so the parent works from
        /// current values. A wrapper without an outline parent updates only the wrapped task.
        /// </summary>
        internal override void UpdateSummaryTask()
        {
            _wrappedTask.UpdateSummaryTask();
            // if Summary task is outline summary, (i.e. has same outlinelevel w/ parent) then we need to fix both
            // summary tasks. 
            Task outlineParent = OutlineParent;
            if (outlineParent != null)
            {
                outlineParent.UpdateSummaryTask();
            }
        }
        #endregion
    }
}
