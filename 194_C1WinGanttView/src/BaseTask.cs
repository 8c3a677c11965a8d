using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Provides the base class for such classes as <see cref="Task"/>, <see cref="GroupTask"/> and 
	/// <see cref="AliasTask"/>.
	/// </summary>
	[TypeConverter(typeof(TaskConverter))]
	public abstract class BaseTask : BaseObject, ICloneable, IDisposable, IDataErrorInfo
	{
		private bool _isFiltered = true;
		/// <summary>
		/// -1 means no row height has been set for this task.
		/// </summary>
		private int _rowHeight = -1;


		/// <summary>
		/// Creates a copy of the BaseTask.
		/// </summary>
		/// <returns>The copy of the object.</returns>
		public abstract object Clone();
		/// <summary>
		/// Releases all resources used by the <b>BaseTask</b>.
		/// </summary>
		public abstract void Dispose();

		/// <summary>
		/// Gets the error message for the task.
		/// Used in Data Validation
		/// </summary>
		internal abstract string Error
		{
			get;
		}

		/// <summary>
		/// Gets the error message for the property with the given name.
		/// Used in Data Validation
		/// </summary>
		public abstract string this[string columnName]
		{
			get;
		}

		#region methods

		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Gets the parts of the task.
		/// </summary>
		public abstract Parts Parts
		{
			get;

			internal set;
		}

		/// <summary>
		/// Represents the duration of the task in days. 
		/// </summary>
		/// <returns>The duration of the task in days.</returns>
		public abstract double GetDurationInDays();

		/// <summary>
		/// Gets or sets a value indicating whether current task is inactive.
		/// </summary>
		public abstract bool Inactive
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether changes in the duration of the
		/// summary task will be reflected in the bar denoting 
		/// the summary task.
		/// </summary>
		public abstract bool ReflectOnSummary
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether changes in the duration of the
		/// group task should be reflected in the bar denoting 
		/// the group task.
		/// </summary>
		public abstract bool ReflectOnGroup
		{
			get;
			set;
		}

		internal abstract double CommonDuration
		{
			get;
		}

		internal abstract double SuspensionDuration
		{
			get;
		}

		internal abstract double WorkDuration
		{
			get;
		}

		/// <summary>
		/// Gets the value indicating whether the task is initialized.
		/// </summary>
		public abstract bool Initialized
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the name of the task.
		/// </summary>
		public abstract string Name
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the task mode as shown in the grid.
		/// </summary>
		public abstract object GridTaskMode
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the scheduling mode of the task.
		/// </summary>
		public abstract TaskMode Mode
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the identifier of the task calendar.
		/// </summary>
		public abstract int CalendarID
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the task calendar.
		/// </summary>
		public abstract CustomCalendar Calendar
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the bar styles of the task.
		/// </summary>
		public abstract BarStyleCollection BarStyles
		{
			get;
		}

		/// <summary>
		/// Gets the field styles of the task.
		/// </summary>
		public abstract FieldStyleCollection FieldStyles
		{
			get;
		}

		/// <summary>
		/// Gets or sets the start date as shown in the grid.
		/// </summary>
		public abstract DateTime? GridStart
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the start date of the task.
		/// </summary>
		public abstract DateTime? Start
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the finish date as shown in the grid.
		/// </summary>
		public abstract DateTime? GridFinish
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the finish date of the task.
		/// </summary>
		public abstract DateTime? Finish
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the duration as shown in the grid.
		/// </summary>
		public abstract double GridDuration
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the duration of the task.
		/// </summary>
		public abstract double Duration
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the duration units as shown in the grid.
		/// </summary>
		public abstract object GridDurationUnits
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the duration units of the task.
		/// </summary>
		public abstract DurationUnits DurationUnits
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the percent complete as shown in the grid.
		/// </summary>
		public abstract double GridPercent
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the completed part of the task.
		/// </summary>
		public abstract double PercentComplete
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the deadline of the task.
		/// </summary>
		public abstract DateTime? Deadline
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the constraint type as shown in the grid.
		/// </summary>
		public abstract object GridConstraintType
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the constraint type of the task.
		/// </summary>
		public abstract ConstraintType ConstraintType
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the constraint date as shown in the grid.
		/// </summary>
		public abstract DateTime? GridConstraintDate
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the constraint date of the task.
		/// </summary>
		public abstract DateTime? ConstraintDate
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the task bar is hidden.
		/// </summary>
		public abstract bool HideBar
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the predecessors as shown in the grid.
		/// </summary>
		public abstract string GridPredecessors
		{
			get;
		}

		/// <summary>
		/// Gets the predecessors of the task.
		/// </summary>
		public abstract PredecessorCollection Predecessors
		{
			get;
		}

		/// <summary>
		/// Gets the names of the assigned resources.
		/// </summary>
		public abstract string ResourceNames
		{
			get;
		}

		/// <summary>
		/// Gets the resource references of the task.
		/// </summary>
		public abstract ResourceRefCollection ResourceRefs
		{
			get;
		}

		/// <summary>
		/// Gets or sets the error message of the task.
		/// </summary>
		public abstract string ErrorMessage
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the outline level of the task.
		/// </summary>
		public abstract int OutlineLevel
		{
			get;
		}

		/// <summary>
		/// Gets or sets the identifier of the outline parent.
		/// </summary>
		public abstract int OutlineParentID
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the outline parent of the task.
		/// </summary>
		public abstract Task OutlineParent
		{
			get;
			set;
		}

		/// <summary>
		/// Gets a value indicating whether the task is a summary task.
		/// </summary>
		public abstract bool Summary
		{
			get;
			internal set;
		}

		internal abstract bool AncestorIsCollapsed
		{
			get;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the task is collapsed.
		/// </summary>
		public abstract bool IsCollapsed
		{
			get;
			set;
		}

		internal abstract int OutlineIndex
		{
			get;
		}

		internal abstract OutlineChildren OutlineChildren
		{
			get;
		}

		internal abstract bool Dirty
		{
			get;
			set;
		}

		/// <summary>
		/// Reschedules the object.
		/// </summary>
		/// <param name="honorPreds">Indicates whether predecessors should be taken into account when the object is rescheduled.</param>
		/// <returns>True if the data is changed.</returns>
		internal abstract bool Reschedule(bool honorPreds);

		/// <summary>
		/// Rounds the specified date to the nearest unit of the unit type.
		/// </summary>
		/// <param name="dt">The date to round</param>
		/// <param name="units">The duration units by which to round the date</param>
		/// <returns>The rounded date</returns>
		internal abstract DateTime RoundToNearestUnit(DateTime dt, DurationUnits units);

		internal abstract BarType IdentifyBarType();
		internal abstract BarStyle GetStyle(BarType bt);
		internal abstract string GetDeadlineToolTip();
		internal abstract string GetToolTip();

		internal abstract void AdoptChild(BaseTask task);

		internal abstract void RejectChild(BaseTask task);


		internal string DurationMask
		{
			get
			{
				return Project.GetDurationUnitMask(DurationUnits);
			}
		}

		/// <summary>
		/// With no mask for the units, the edit mask and mask parts are cleared so that
		/// DurationFromString falls back to a plain culture-aware number parse. Otherwise the value
		/// is converted to minutes before formatting, and the getter refills the edit mask and
		/// parts as a side effect.
		/// </summary>
		internal string DurationString
		{
			get
			{
				if (DurationMask == null)
				{
					_durationEditMask = "";
					DurationMaskParts.Clear();
					return GridDuration.ToString("#0.####", Project.View.CultureInfo);
				}
				double d = Util.ConvertDuration(Project.View.Schedule, GridDuration, DurationUnits, DurationUnits.Minutes);
				return Util.DurationToString(Project.View.Schedule, d, DurationMask, out _durationEditMask, DurationMaskParts);
			}
			set
			{
				GridDuration = DurationFromString(value);
			}
		}

		private string _durationEditMask = "";
		internal string DurationEditMask
		{
			get
			{
				return _durationEditMask;
			}
			set
			{
				_durationEditMask = value;
			}
		}

		private Dictionary<char, Util.EditPart> _durationMaskParts = new Dictionary<char, Util.EditPart>();
		internal Dictionary<char, Util.EditPart> DurationMaskParts
		{
			get
			{
				return _durationMaskParts;
			}
			set
			{
				_durationMaskParts = value;
			}
		}

		/// <summary>
		/// Relies on DurationMaskParts as last filled by reading DurationString; the masked result
		/// comes back in minutes and is converted to the task's units. An unparsable plain value
		/// throws from double.Parse.
		/// </summary>
		internal double DurationFromString(string value)
		{
			if (DurationMaskParts == null || DurationMaskParts.Count == 0)
				return double.Parse(value, Project.View.CultureInfo);
			double d = Util.DurationFromString(Project.View.Schedule, value, DurationMaskParts, DurationMask);
			return Util.ConvertDuration(Project.View.Schedule, d, DurationUnits.Minutes, DurationUnits);
		}

		internal abstract void RemoveChildren();
		internal abstract void UpdateSummaryTask();

		internal abstract int GetSubtaskToSplit(DateTime start);

		/// <summary>
		/// Splits the task at the specified date.
		/// </summary>
		/// <param name="start">The date at which the split begins.</param>
		/// <param name="duration">The duration of the split.</param>
		/// <returns>True if the task was split.</returns>
		public abstract bool SplitTask(DateTime start, double duration);

		internal abstract void UpdateParts();
		internal abstract void UpdateInitialized();


		internal virtual bool IsFilterd
		{
			get
			{
				return _isFiltered;
			}
			set
			{
				_isFiltered = value;
			}
		}

		internal int RowHeight
		{
			get
			{
				return _rowHeight;
			}
			set
			{
				_rowHeight = value;
			}
		}
		#endregion

		#region validation

		string IDataErrorInfo.Error
		{
			get
			{
				return Error;
			}
		}

		string IDataErrorInfo.this[string columnName]
		{
			get
			{
				return this[columnName];
			}
		}


		#endregion

		/// <summary>
		/// An alias is checked through its source task, since the outline parents of other tasks
		/// point at real tasks. The walk starts at the task's parent, so a task is not its own
		/// ancestor.
		/// </summary>
		internal virtual bool IsAncestorOf(BaseTask task)
		{
			BaseTask parent = this;
			if (this is AliasTask)
				parent = ((AliasTask)this).SourceTask;

			BaseTask child = task;
			while (child.OutlineParent != null)
			{
				child = child.OutlineParent;
				if (child == parent)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the deepest last descendant, or null with no children. Group task children may
		/// not be ordered in the outline, so every child is searched and the one latest in the task
		/// model wins.
		/// </summary>
		internal BaseTask GetFurthestChild()
		{
			OutlineChildren ocs = OutlineChildren;
			int n = ocs.Count;
			if (n > 0)
			{
				BaseTask last = ocs[n - 1];
				if (last is GroupTask)
				{
					//find all children of every group task
					TaskModel model = Project.TaskModel;
					int maxIndex = -1;
					foreach (BaseTask t in ocs)
					{
						var lastChild = t.GetFurthestChild() ?? t;
						maxIndex = Math.Max(model.IndexOf(lastChild), maxIndex);
					}
					if (maxIndex != -1)
						return model[maxIndex];

				}
				else
				{
					if (last.OutlineChildren.Count == 0)
						return last;
					else
						return last.GetFurthestChild();
				}
			}
			return null;
		}

		/// <summary>
		/// Duration-only bars have no own dates, so their timeline position is taken from the
		/// project start or finish. The opposite end is computed through the task calendar. Without
		/// a Project, Start is returned unchanged.
		/// </summary>
		internal DateTime? GetTimescaleStartDate()
		{
			DateTime? dt = Start;
			BarType bt = IdentifyBarType();

			if (bt == BarType.InactiveDurationOnly || bt == BarType.DurationOnly || bt == BarType.DurationOnlyMilestone)
			{
				if (Project != null)
				{
					if (Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
						dt = Project.GetProjectStartDate();
					else
					{
						DateTime finishDate = Project.GetProjectFinishDate();
						dt = Util.GetStart(Calendar, Project.View.Schedule, finishDate, Duration, DurationUnits);
					}
				}
			}
			return dt;
		}
		internal DateTime? GetTimescaleFinishDate()
		{
			DateTime? dt = Finish;
			BarType bt = IdentifyBarType();

			if (bt == BarType.InactiveDurationOnly || bt == BarType.DurationOnly || bt == BarType.DurationOnlyMilestone)
			{
				if (Project != null)
				{
					if (Project.ScheduleFrom == ScheduleFrom.ProjectFinishDate)
						dt = Project.GetProjectFinishDate();
					else
					{
						DateTime startDate = Project.GetProjectStartDate();
						dt = Util.GetFinish(Calendar, Project.View.Schedule, startDate, Duration, DurationUnits);
					}
				}
			}
			return dt;
		}

		/// <summary>
		/// Same as GetTimescaleStartDate, but works from the grid values GridStart and
		/// GridDuration.
		/// </summary>
		internal DateTime? GetTimescaleGridStartDate()
		{
			DateTime? dt = GridStart;
			BarType bt = IdentifyBarType();

			if (bt == BarType.InactiveDurationOnly || bt == BarType.DurationOnly || bt == BarType.DurationOnlyMilestone)
			{
				if (Project != null)
				{
					if (Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
						dt = Project.GetProjectStartDate();
					else
					{
						DateTime startDate = Project.GetProjectFinishDate();
						dt = Util.GetStart(Calendar, Project.View.Schedule, startDate, GridDuration, DurationUnits);
					}
				}
			}
			return dt;
		}

		internal DateTime? GetTimescaleGridFinishDate()
		{
			DateTime? dt = GridFinish;
			BarType bt = IdentifyBarType();

			if (bt == BarType.InactiveDurationOnly || bt == BarType.DurationOnly || bt == BarType.DurationOnlyMilestone)
			{
				if (Project != null)
				{
					if (Project.ScheduleFrom == ScheduleFrom.ProjectFinishDate)
						dt = Project.GetProjectFinishDate();
					else
					{
						DateTime finishDateTime = Project.GetProjectStartDate();
						dt = Util.GetFinish(Calendar, Project.View.Schedule, finishDateTime, GridDuration, DurationUnits);
					}
				}
			}
			return dt;
		}

		/// <summary>
		/// Removes links in both directions between the ancestor and every descendant, recursively.
		/// Each inner loop stops after one removal, because removing while enumerating would
		/// invalidate the iterator, so at most one matching link per direction is dropped for each
		/// child.
		/// </summary>
		internal void RemovePredcessorFromChild(BaseTask ancestor)
		{
			foreach (BaseTask child in OutlineChildren)
			{
				foreach (Predecessor p in ancestor.Predecessors)
				{
					if (p.PredecessorTaskID == child.ID)
					{
						ancestor.Predecessors.Remove(p);
						break;
					}
				}
				foreach (Predecessor p in child.Predecessors)
				{
					if (p.PredecessorTaskID == ancestor.ID)
					{
						child.Predecessors.Remove(p);
						break;
					}
				}
				child.RemovePredcessorFromChild(ancestor);
			}
		}

		internal double GetCompletedUnits()
		{
			return GetCompletedUnits(PercentComplete);
		}

		/// <summary>
		/// Converts a completed fraction of Duration into elapsed units along the bar. Parts
		/// alternate working and suspended lengths, and each gap passed before the working total
		/// reaches the completed amount is added. Example: parts 3,2,5 with 4 units done; 3 working
		/// is short, the 2 gap is counted, then 5 more makes 8 and stops, giving 4+2 = 6.
		/// </summary>
		internal double GetCompletedUnits(double percentComplete)
		{
			double completedUnits = Duration * percentComplete;

			if (Parts != null)
			{
				double first = 0, second = 0;
				bool working = true;
				foreach (double d in Parts)
				{
					if (working)
						first += d;
					else
						second += d;
					// The check runs after every entry, so a gap is counted only when the working
					// total before it fell short of the completed units.
					if (first >= completedUnits)
						break;
					working = !working;
				}
				completedUnits += second;
			}
			return completedUnits;
		}

		/// <summary>
		/// Reverse of GetCompletedUnits: strips the suspended gaps passed before reaching
		/// unitsCompleted, then divides by Duration. With parts 3,2,5 and 6 units, the 2 gap is
		/// removed and 4/Duration is returned. Rounding to 7 places keeps the round trip from
		/// drifting; a zero Duration gives infinity or NaN here.
		/// </summary>
		internal double GetCompletedPercents(double unitsCompleted)
		{
			if (Parts != null)
			{
				double len = 0;
				double additional = 0;
				bool working = true;
				foreach (double d in Parts)
				{
					if (!working)
						additional += d;
					len += d;
					if (len >= unitsCompleted)
						break;
					working = !working;
				}

				unitsCompleted -= additional;
			}
			return Math.Round(unitsCompleted / Duration, 7);
		}


		/// <summary>
		/// Returns the date reached by the completed share of work, counting split gaps through
		/// GetCompletedUnits. A task with no Start is placed as a duration-only bar would be.
		/// </summary>
		public DateTime GetCompleteThroughDate(double percentComplete)
		{
			DateTime startDate;
			if (this.Start.HasValue)
				startDate = Start.Value;
			else
			{
				if (Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
					startDate = Project.GetProjectStartDate();
				else
					startDate = Util.GetStart(Calendar, Project.View.Schedule, Project.GetProjectFinishDate(), Duration, DurationUnits);
			}

			return Util.GetFinish(Calendar, Project.View.Schedule, startDate, GetCompletedUnits(percentComplete), DurationUnits);
		}

		internal TaskScheduleState CreateTaskScheduleState()
		{
			return new TaskScheduleState(){
					ConstraintDate = Util.CloneNullable(ConstraintDate),
					ConstraintType = ConstraintType,
					Duration = Duration,
					Finish = Util.CloneNullable(Finish),
					Start = Util.CloneNullable(Start),
					GridFinish = Util.CloneNullable(GridFinish),
					GridStart = Util.CloneNullable(GridStart),
					PercentComplete = PercentComplete,
					Initialized = Initialized
			};
		}

		/// <summary>
		/// Applies a bar drawn on the timeline. The anchored edge follows the scheduling direction.
		/// Auto tasks derive Duration from the calendar span, while manual tasks get a constraint
		/// on the anchored date plus the opposite explicit date.
		/// </summary>
		internal void CreateTaskAction(DateTime start, DateTime finish)
		{
			ScheduleFrom project = Project.ScheduleFrom;
			RenvaLin view = Project.View;
			if (project == ScheduleFrom.ProjectStartDate)
			{
				GridStart = start;
				if (Mode == TaskMode.Auto)
					Duration = Util.GetDuration(Calendar, view.Schedule, DurationUnits, start, finish);
				else
				{
					ConstraintType = ConstraintType.StartNoEarlierThan;
					ConstraintDate = start;
					Finish = finish;
				}
			}
			else
			{
				GridFinish = finish;
				if (Mode == TaskMode.Auto)
					Duration = Util.GetDuration(Calendar, view.Schedule, DurationUnits, start, finish);
				else
				{
					ConstraintType = ConstraintType.FinishNoLaterThan;
					ConstraintDate = finish;
					Start = start;
				}
			}
		}

		/// <summary>
		/// Restores the state captured before creation. The date opposite the anchor is cleared,
		/// not restored. BeginUpdate/EndUpdate keeps the view from redrawing on each of these
		/// property sets.
		/// </summary>
		internal void UndoCreateTaskAction(TaskScheduleState state)
		{
			RenvaLin view = Project.View;
			view.BeginUpdate();
			ScheduleFrom project = Project.ScheduleFrom;
			if (project == ScheduleFrom.ProjectStartDate)
			{
				GridStart = state.GridStart;
				Duration = state.Duration;
				ConstraintType = state.ConstraintType;
				ConstraintDate = state.ConstraintDate;
				Finish = state.Finish;
				Start = null;
			}
			else
			{
				GridFinish = state.GridFinish;
				Duration = state.Duration;
				ConstraintType = state.ConstraintType;
				ConstraintDate = state.ConstraintDate;
				Start = state.Start;
				Finish = null;
			}
			Initialized = state.Initialized;
			view.EndUpdate();
		}

		/// <summary>
		/// Predicts whether dragging the start of an Auto task would force a new constraint type,
		/// so the view can ask the user first. A constraint with no date, or one that does not bind
		/// in the current scheduling direction, is treated as Default, which would become the
		/// start-side constraint for that direction.
		/// </summary>
		private bool WillConstraintTypeBeChangedIfStartChanged(DateTime? start)
		{
			if (Mode == TaskMode.Auto && start != null)
			{
				if (ConstraintType == ConstraintType.FinishNoEarlierThan
					|| ConstraintType == ConstraintType.MustFinishOn)
					return true;

				ConstraintType checkedType = ConstraintType;
				ConstraintType newType = ConstraintType;

				if (this.ConstraintDate == null ||
					Project.ScheduleFrom == ScheduleFrom.ProjectStartDate &&
						(checkedType == ConstraintType.FinishNoLaterThan
						|| checkedType == ConstraintType.StartNoLaterThan)
					|| Project.ScheduleFrom == ScheduleFrom.ProjectFinishDate &&
						checkedType == ConstraintType.FinishNoEarlierThan)
					checkedType = ConstraintType.Default;

				if (checkedType == ConstraintType.Default)
				{
					if (Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
						newType = ConstraintType.StartNoEarlierThan;
					else
						newType = ConstraintType.StartNoLaterThan;
				}

				return newType != ConstraintType;
			}
			return false;
		}

		/// <summary>
		/// Mirror of the start check for a finish drag: start-side constraints are always replaced,
		/// and a Default-equivalent constraint becomes the finish-side constraint for the
		/// scheduling direction.
		/// </summary>
		private bool WillConstraintTypeBeChangedIfFinishChanged(DateTime? finish)
		{
			if (Mode == TaskMode.Auto && finish != null)
			{
				if (ConstraintType == ConstraintType.StartNoLaterThan
					|| ConstraintType == ConstraintType.MustStartOn)
					return true;

				ConstraintType checkedType = ConstraintType;
				ConstraintType newType = ConstraintType;

				if (ConstraintDate == null ||
					Project.ScheduleFrom == ScheduleFrom.ProjectStartDate &&
						checkedType == ConstraintType.StartNoLaterThan
					|| Project.ScheduleFrom == ScheduleFrom.ProjectFinishDate &&
						(checkedType == ConstraintType.StartNoEarlierThan
						|| checkedType == ConstraintType.FinishNoEarlierThan))
					checkedType = ConstraintType.Default;

				if (checkedType == ConstraintType.Default)
				{
					if (Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
						newType = ConstraintType.FinishNoEarlierThan;
					else
						newType = ConstraintType.FinishNoLaterThan;
				}
				return newType != ConstraintType;
			}
			return false;
		}

		internal void MoveTaskAction(DateTime start, DateTime finish)
		{
			if (Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
			{
				// The move goes ahead when no constraint change is needed, or when the view
				// resolves the existing constraint type; otherwise the task is left unchanged.
				if (!WillConstraintTypeBeChangedIfStartChanged(start) || Project.View.ResolveConstraintType(ConstraintType))
				{
					// Finish-based constraints cannot hold after moving the start, so they are
					// replaced by StartNoEarlierThan on the new start before GridStart is set.
					if (Mode == TaskMode.Auto && (ConstraintType == ConstraintType.FinishNoEarlierThan
						|| ConstraintType == ConstraintType.MustFinishOn))
					{
						ConstraintType = ConstraintType.StartNoEarlierThan;
						ConstraintDate = start;
						GridStart = start;
					}
					else
						GridStart = start;

					// Manual tasks are pinned by a constraint on the dropped date so later
					// rescheduling keeps them where they were put.
					if (Mode == TaskMode.Manual)
					{
						ConstraintType = ConstraintType.StartNoEarlierThan;
						ConstraintDate = start;
					}
				}
			}
			else
				if (!WillConstraintTypeBeChangedIfFinishChanged(finish) || Project.View.ResolveConstraintType(ConstraintType))
				{
					if (Mode == TaskMode.Auto && (ConstraintType == ConstraintType.StartNoLaterThan
						|| ConstraintType == ConstraintType.MustStartOn))
					{
						ConstraintType = ConstraintType.FinishNoLaterThan;
						ConstraintDate = finish;
						GridFinish = finish;
					}
					else
						GridFinish = finish;

					if (Mode == TaskMode.Manual)
					{
						ConstraintType = ConstraintType.FinishNoLaterThan;
						ConstraintDate = finish;
					}
				}
		}

		/// <summary>
		/// Moves one part of a split task by rewriting its start entry in PartDates. Index is the
		/// part number, doubled to reach the pair's start slot, so part 1 is PartDates[2].
		/// </summary>
		internal void MoveSubTaskAction(DateTime start, DateTime finish, int index)
		{
			index *= 2;
			// The part is last when its finish slot is the final entry, e.g. part 2 of 3 parts (6
			// dates) is last because 2*2+1 == 5. Only then does the task Finish move with it.
			bool isLast = (index + 1) == (Parts.PartDates.Count - 1);
			Parts.PartDates[index] = start;

			if (isLast)
				Finish = finish;

			// Rescheduling with predecessors must follow the date edit so the remaining parts and
			// links are recomputed from the new part dates.
			this.Reschedule(true);
			RaisePropertyChanged("Parts");
		}

		/// <summary>
		/// Only the anchored edge is restored, from Start or Finish of the saved state, after the
		/// constraint so the date is applied under the old constraint.
		/// </summary>
		internal void UndoMoveTaskAction(TaskScheduleState state)
		{
			ScheduleFrom scheduleFrom = Project.ScheduleFrom;
			ConstraintType = state.ConstraintType;
			ConstraintDate = state.ConstraintDate;
			if (scheduleFrom == ScheduleFrom.ProjectStartDate)
			{
				GridStart = state.Start;
			}
			else
			{
				GridFinish = state.Finish;
			}
		}

		/// <summary>
		/// Drags the end of one part of a split task. Index is the part number; PartDates holds
		/// start/finish pairs, so part 2 uses PartDates[4] and PartDates[5].
		/// </summary>
		internal void ChangeSubTaskFinishAction(DateTime start, DateTime finish, int index)
		{
			index *= 2;
			Parts.PartDates[index + 1] = finish;

			//we can't set finish date because parts are changed, so set duration
			Duration = WorkDuration;

			this.Reschedule(true);
			RaisePropertyChanged("Parts");
		}

		internal void ChangeTaskFinishAction(DateTime start, DateTime finish)
		{
			ScheduleFrom from = Project.ScheduleFrom;
			RenvaLin view = Project.View;
			// Completed work is captured before Duration changes so that PercentComplete can be
			// rescaled afterwards to keep the same amount of finished work. Example: 10 days at
			// 0.5 is 5 units; after resizing to 20 days it becomes 0.25.
			double completedUnits = double.NaN;
			if (PercentComplete > 0 && !double.IsNaN(Duration))
				completedUnits = Duration * PercentComplete;

			if (from == ScheduleFrom.ProjectStartDate)
				GridStart = start;
			if (Mode == TaskMode.Auto)
				Duration = Util.GetDuration(Calendar, view.Schedule, DurationUnits, start, finish) - SuspensionDuration;
			else
			{
				Finish = finish;
				if (from == ScheduleFrom.ProjectFinishDate)
					Start = start;
			}
			// The rescale is skipped when nothing was complete or the new Duration is not
			// positive, which avoids dividing by zero.
			if (!double.IsNaN(completedUnits) && !double.IsNaN(Duration) && Duration > 0)
				PercentComplete = completedUnits / Duration;
		}

		internal void UndoChangeTaskFinishAction(TaskScheduleState state)
		{
			ScheduleFrom scheduleFrom = Project.ScheduleFrom;
			if (scheduleFrom == ScheduleFrom.ProjectStartDate)
				GridStart = state.GridStart;
			// In Auto mode only Duration is restored here; PercentComplete is restored below in
			// both modes.
			if (Mode == TaskMode.Auto)
			{
				Duration = state.Duration;
			}
			else
			{
				Finish = state.Finish;
				if (scheduleFrom == ScheduleFrom.ProjectFinishDate)
					Start = state.Start;

				// A manual task with neither date set keeps its length only in Duration, so that
				// value is restored too.
				if(Start == null && Finish == null)
					Duration = state.Duration;
			}
			PercentComplete = state.PercentComplete;
		}

		internal void ChangeTaskStartAction(DateTime start, DateTime finish)
		{
			ScheduleFrom from = Project.ScheduleFrom;
			RenvaLin view = Project.View;
			double completedUnits = double.NaN;
			if (PercentComplete > 0 && !double.IsNaN(Duration))
				completedUnits = Duration * PercentComplete;

			if (from == ScheduleFrom.ProjectFinishDate)
				GridFinish = finish;

			if (Mode == TaskMode.Auto)
				Duration = Util.GetDuration(Calendar, view.Schedule, DurationUnits, start, finish) - SuspensionDuration;
			else
			{
				Start = start;
				if (from == ScheduleFrom.ProjectStartDate)
					Finish = finish;
			}

			if (!double.IsNaN(completedUnits) && !double.IsNaN(Duration) && Duration > 0)
				PercentComplete = completedUnits / Duration;
		}

		internal void UndoChangeTaskStartAction(TaskScheduleState state)
		{
			ScheduleFrom scheduleFrom = Project.ScheduleFrom;
			if (scheduleFrom == ScheduleFrom.ProjectFinishDate)
				GridFinish = state.GridFinish;
			if (Mode == TaskMode.Auto)
				Duration = state.Duration;
			else
			{
				Start = state.Start;
				if (scheduleFrom == ScheduleFrom.ProjectStartDate)
					Finish = state.Finish;
			}
			PercentComplete = state.PercentComplete;
		}

		/// <summary>
		/// The method name is kept from renaming so it can still be found by name.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool InvokeStandardPropertyChangeCommand(PropertyDescriptor pd, object instance, object value)
		{
			if (Project != null)
			{
				RenvaLin view = Project.View;
				if (view != null)
				{
					GridView grid = view.Grid;
					// Grid edits go through an undoable command only when the grid allows firing
					// commands; a false return tells the caller to set the value directly.
					if (grid != null && grid.AllowFireCommand)
					{
						new ChangeStandardTaskPropertyCommand(view, pd, instance, value).Execute();
						return true;
					}
				}
			}
			return false;
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool InvokeCustomPropertyChangeCommand(string fieldName, object value)
		{
			if (Project != null)
			{
				RenvaLin view = Project.View;
				if (view != null)
				{
					GridView grid = view.Grid;
					if (grid != null && grid.AllowFireCommand)
					{
						new ChangeCustomTaskPropertyCommand(view, this, fieldName, value).Execute();
						return true;
					}
				}
			}
			return false;
		}
	}
}
