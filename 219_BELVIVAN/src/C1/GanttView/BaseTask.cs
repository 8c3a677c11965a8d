/*
 * Defines the shared base for Gantt tasks: an abstract contract for scheduling, styling, outline
 * and dependency data, plus concrete helpers built only on that contract. The helpers turn
 * duration text to and from numbers through a per-units mask, walk the outline tree, and work out
 * timescale dates for bars that show only a duration. They also convert between percent complete
 * and elapsed units across the work and suspension parts of a split task. Paired action and undo
 * methods apply a bar drag (create, move, resize start or finish, move or resize a split part) to
 * grid or schedule values, depending on whether the project schedules from its start or finish
 * date. Undo methods read TaskScheduleState snapshots made by CreateTaskScheduleState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using SmartAssembly.Attributes;
using System.Windows;
using System.Xml.Serialization;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
	/// <summary>
	/// Represents an abstract base class for all types that hold and manipulate tasks.
	/// </summary>
	[TypeConverter(typeof(TaskConverter))]
	public abstract class BaseTask : BaseObject, ICloneable, IDataErrorInfo, IDisposable
	{
		/// <summary>
		/// Returns a deep copy of a task.
		/// This method should generally not be used to copy existing Tasks, as cloning
		/// a Task will clone its child tasks and dependencies as well if it is a GroupTask or
		/// will clone the task's properties but not the child tasks or dependencies if it is a Task.
		/// </summary>
		/// <returns></returns>
		public abstract object Clone();

		public abstract void Dispose();

		/// <summary>
		/// Reaches data binding only through the explicit IDataErrorInfo.Error implementation
		/// further down.
		/// </summary>
		internal abstract string Error { get; }

		public abstract string this[string columnName] { get; }

		/// <summary>
		/// Enumerates as alternating lengths that start with a work part, and its PartDates list
		/// holds start/finish pairs per part; the split-task helpers below rely on both layouts.
		/// </summary>
		public abstract Parts Parts { get; internal set; }

		public abstract bool Inactive { get; set; }

		public abstract bool ReflectOnSummary { get; set; }

		public abstract bool ReflectOnGroup { get; set; }

		/// <summary>
		/// SuspensionDuration is subtracted from dragged spans and WorkDuration becomes the new
		/// Duration when a split part is resized.
		/// </summary>
		internal abstract double CommonDuration { get; }

		internal abstract double SuspensionDuration { get; }

		internal abstract double WorkDuration { get; }

		public abstract bool Initialized { get; set; }

		public abstract string Name { get; set; }

		public abstract object GridTaskMode { get; set; }

		public abstract TaskMode Mode { get; set; }

		public abstract int CalendarID { get; set; }

		public abstract CustomCalendar Calendar { get; set; }

		public abstract BarStyleCollection BarStyles { get; }

		public abstract FieldStyleCollection FieldStyles { get; }

		public abstract DateTime? GridStart { get; set; }

		public abstract DateTime? Start { get; set; }

		public abstract DateTime? GridFinish { get; set; }

		public abstract DateTime? Finish { get; set; }

		public abstract double GridDuration { get; set; }

		public abstract double Duration { get; set; }

		public abstract object GridDurationUnits { get; set; }

		public abstract DurationUnits DurationUnits { get; set; }

		public abstract double GridPercent { get; set; }

		public abstract double PercentComplete { get; set; }

		public abstract DateTime? Deadline { get; set; }

		public abstract object GridConstraintType { get; set; }

		public abstract ConstraintType ConstraintType { get; set; }

		public abstract DateTime? GridConstraintDate { get; set; }

		public abstract DateTime? ConstraintDate { get; set; }

		public abstract bool HideBar { get; set; }

		public abstract string GridPredecessors { get; }

		public abstract PredecessorCollection Predecessors { get; }

		public abstract string ResourceNames { get; }

		public abstract ResourceRefCollection ResourceRefs { get; }

		public abstract string ErrorMessage { get; set; }

		public abstract int OutlineLevel { get; }

		public abstract int OutlineParentID { get; set; }

		/// <summary>
		/// IsAncestorOf climbs these links until it reaches a null parent.
		/// </summary>
		public abstract Task OutlineParent { get; set; }

		public abstract bool Summary { get; internal set; }

		internal abstract bool AncestorIsCollapsed { get; }

		public abstract bool IsCollapsed { get; set; }

		internal abstract int OutlineIndex { get; }

		internal abstract OutlineChildren OutlineChildren { get; }

		internal abstract bool Dirty { get; set; }

		internal abstract void UpdateParts();

		public abstract double GetDurationInDays();

		internal abstract void UpdateInitialized();

		internal abstract bool Reschedule(bool honorPreds);

		internal abstract DateTime RoundToNearestUnit(DateTime dt, DurationUnits units);

		internal abstract BarType IdentifyBarType();

		internal abstract BarStyle GetStyle(BarType bt);

		internal abstract string GetDeadlineToolTip();

		internal abstract string GetToolTip();

		internal abstract void AdoptChild(BaseTask task);

		internal abstract void RejectChild(BaseTask task);

		internal abstract void RemoveChildren();

		internal abstract void UpdateSummaryTask();

		internal abstract int GetSubtaskToSplit(DateTime start);

		public abstract bool SplitTask(DateTime start, double duration);

		/// <summary>
		/// Explicit interface members forward to the abstract members so both access paths reach
		/// the subclass implementation.
		/// </summary>
		object ICloneable.Clone() { return Clone(); }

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

		/// <summary>
		/// Starts as true through its backing field; nothing in this class sets it otherwise.
		/// </summary>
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

		/// <summary>
		/// Starts at -1 through its backing field until something assigns it.
		/// </summary>
		internal double RowHeight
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

		/// <summary>
		/// With no mask for the current DurationUnits, GridDuration is shown as a plain number with
		/// up to four decimals in the view's culture, e.g. 3.123456 becomes "3.1235". Otherwise it
		/// is converted to minutes and formatted through the mask. The setter parses through
		/// DurationFromString, whose masked or plain path depends on what this getter last left in
		/// DurationMaskParts.
		/// </summary>
		internal string DurationString
		{
			get
			{
				if (DurationMask == null)
				{
					// Emptying the mask parts sends the next DurationFromString call down the
					// plain double.Parse path.
					_durationEditMask = "";
					DurationMaskParts.Clear();
					return GridDuration.ToString("#0.####", Project.View.CultureInfo);
				}

				// With the duration in minutes.
				double val = Util.ConvertDuration(Project.View.Schedule, GridDuration, DurationUnits, DurationUnits.Minutes);
				// The edit mask comes back through the out parameter, and the same mask-parts
				// dictionary instance is passed that DurationFromString later reads.
				return Util.DurationToString(Project.View.Schedule, val, DurationMask, out _durationEditMask, DurationMaskParts);
			}
			set
			{
				GridDuration = DurationFromString(value);
			}
		}

		/// <summary>
		/// Looked up per DurationUnits from the project each time; a null result means plain
		/// numeric display and entry.
		/// </summary>
		internal string DurationMask
		{
			get
			{
				return Project.GetDurationUnitMask(DurationUnits);
			}
		}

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

		/// <summary>
		/// A null assigned here is treated like an empty dictionary by DurationFromString.
		/// </summary>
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
		/// Without mask parts the text must be a plain number in the view's culture, and
		/// double.Parse throws otherwise. With mask parts the text is read as minutes and converted
		/// back to this task's DurationUnits, mirroring the DurationString getter.
		/// </summary>
		internal double DurationFromString(string value)
		{
			// Regular number format (no duration mask).
			if (DurationMaskParts == null || DurationMaskParts.Count == 0)
			{
				return double.Parse(value, Project.View.CultureInfo);
			}
			// Here too, the duration is in minutes.
			double val = Util.DurationFromString(Project.View.Schedule, value, DurationMaskParts, DurationMask);
			return Util.ConvertDuration(Project.View.Schedule, val, DurationUnits.Minutes, DurationUnits);
		}

		/// <summary>
		/// Walks up from task's parent, so a task is never its own ancestor, and a top-level task
		/// yields false. An AliasTask compares its SourceTask instead of itself.
		/// </summary>
		internal virtual bool IsAncestorOf(BaseTask task)
		{
			var ancestor = this;
			var descendant = task;

			if (this is AliasTask)
			{
				ancestor = (this as AliasTask).SourceTask;
			}
			while (descendant.OutlineParent != null)
			{
				descendant = descendant.OutlineParent;
				if (descendant == ancestor)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the descendant that sits furthest down Project.TaskModel, or null when there are
		/// no children. A non-group last child is followed down through last children to a leaf.
		/// When the last child is a GroupTask, every child is checked instead: e.g. children whose
		/// deepest descendants sit at model indices 7 and 12 give model[12].
		/// </summary>
		internal BaseTask GetFurthestChild()
		{
			var children = this.OutlineChildren;
			var count = children.Count;
			if (count > 0)
			{
				var last = children[children.Count - 1];
				if (last is GroupTask)
				{
					var model = Project.TaskModel;
					var lastIndex = -1;
					foreach (var child in children)
					{
						// A leaf returns null here, so the child itself stands in for its own
						// subtree.
						var last_child = child.GetFurthestChild() ?? child;
						lastIndex = Math.Max(model.IndexOf(last_child), lastIndex);
					}
					// Stays -1 only if none of the candidates is found in the model, and then the
					// method falls through to null.
					if (lastIndex != -1)
					{
						return model[lastIndex];
					}
				}
				else
				{
					if (last.OutlineChildren.Count == 0)
					{
						return last;
					}
					else
					{
						return last.GetFurthestChild();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Duration-only bars ignore Start. When scheduling from the start, the project start date
		/// is used; otherwise the date is counted back from the project finish by Duration in the
		/// task calendar. Other bar types, or a missing Project, return Start unchanged, possibly
		/// null.
		/// </summary>
		internal DateTime? GetTimescaleStartDate()
		{
			DateTime? start = Start;
			BarType bt = IdentifyBarType();

			if (bt == BarType.InactiveDurationOnly ||
				bt == BarType.DurationOnly ||
				bt == BarType.DurationOnlyMilestone)
			{
				if (Project != null)
				{
					if (Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
					{
						start = Project.GetProjectStartDate();
					}
					else
					{
						DateTime fin = Project.GetProjectFinishDate();
						start =
							Util.GetStart(Calendar, Project.View.Schedule, fin,
							Duration, DurationUnits);
					}
				}
			}
			return start;
		}

		/// <summary>
		/// Mirrors GetTimescaleStartDate: the project finish date when scheduling from the finish,
		/// otherwise counted forward from the project start by Duration.
		/// </summary>
		internal DateTime? GetTimescaleFinishDate()
		{
			DateTime? finish = Finish;
			BarType bt = IdentifyBarType();

			if (bt == BarType.InactiveDurationOnly ||
				bt == BarType.DurationOnly ||
				bt == BarType.DurationOnlyMilestone)
			{
				if (Project != null)
				{
					if (Project.ScheduleFrom == ScheduleFrom.ProjectFinishDate)
					{
						finish = Project.GetProjectFinishDate();
					}
					else
					{
						DateTime start = Project.GetProjectStartDate();
						finish =
								Util.GetFinish(Calendar, Project.View.Schedule, start,
								Duration, DurationUnits);
					}
				}
			}
			return finish;
		}

		/// <summary>
		/// Same rules as GetTimescaleStartDate, but reads GridStart and GridDuration instead of
		/// Start and Duration.
		/// </summary>
		internal DateTime? GetTimescaleGridStartDate()
		{
			DateTime? start = GridStart;
			BarType bt = IdentifyBarType();

			if (bt == BarType.InactiveDurationOnly ||
				bt == BarType.DurationOnly ||
				bt == BarType.DurationOnlyMilestone)
			{
				if (Project != null)
				{
					if (Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
					{
						start = Project.GetProjectStartDate();
					}
					else
					{
						DateTime fin = Project.GetProjectFinishDate();
						start =
							Util.GetStart(Calendar, Project.View.Schedule, fin,
							GridDuration, DurationUnits);
					}
				}
			}
			return start;
		}

		/// <summary>
		/// Same rules as GetTimescaleFinishDate, using GridFinish and GridDuration.
		/// </summary>
		internal DateTime? GetTimescaleGridFinishDate()
		{
			DateTime? finish = GridFinish;
			BarType bt = IdentifyBarType();

			if (bt == BarType.InactiveDurationOnly ||
				bt == BarType.DurationOnly ||
				bt == BarType.DurationOnlyMilestone)
			{
				if (Project != null)
				{
					if (Project.ScheduleFrom == ScheduleFrom.ProjectFinishDate)
					{
						finish = Project.GetProjectFinishDate();
					}
					else
					{
						DateTime start = Project.GetProjectStartDate();
						finish =
								Util.GetFinish(Calendar, Project.View.Schedule, start,
								GridDuration, DurationUnits);
					}
				}
			}
			return finish;
		}

		/// <summary>
		/// Recursively removes, for every descendant of this task, dependency links between it and
		/// ancestor in both directions. At most one entry per direction per child goes, because
		/// each loop breaks right after Remove, so the enumerator is never advanced over a changed
		/// collection.
		/// </summary>
		internal void RemovePredcessorFromChild(BaseTask ancestor)
		{
			foreach (var child in this.OutlineChildren)
			{
				foreach (var pred in ancestor.Predecessors)
				{
					if (pred.PredecessorTaskID == child.ID)
					{
						ancestor.Predecessors.Remove(pred);
						break;
					}
				}
				foreach (var succ in child.Predecessors)
				{
					if (succ.PredecessorTaskID == ancestor.ID)
					{
						child.Predecessors.Remove(succ);
						break;
					}
				}
				child.RemovePredcessorFromChild(ancestor);
			}
		}

		internal double GetCompletedUnits()
		{
			return
				GetCompletedUnits(PercentComplete);
		}

		/// <summary>
		/// percentComplete is a fraction, not 0-100. Work parts are summed until they reach
		/// Duration * fraction, and every suspension passed on the way is added on. Example:
		/// Duration 4, parts [2,1,2], 0.75 gives target 3; work 2, gap 1, work reaches 4, so the
		/// result is 3+1=4. Without Parts it is just 3.
		/// </summary>
		internal double GetCompletedUnits(double percentComplete)
		{
			var duration = Duration;
			var duepercent = duration * percentComplete;
			var suspension = 0.0;
			if (this.Parts != null)
			{
				var partsum = 0.0;
				var workmode = true;

				foreach (double part in this.Parts)
				{
					if (workmode)
					{
						partsum += part;
					}
					else
					{
						suspension += part;
					}

					if (partsum >= duepercent)
					{
						break;
					}
					workmode = !workmode;
				}
				duepercent += suspension;
			}
			return duepercent;
		}

		/// <summary>
		/// Inverse of GetCompletedUnits: all parts are summed until the running total reaches
		/// unitsCompleted, the gaps passed are removed, and the rest is divided by Duration and
		/// rounded to 7 places. Example: parts [2,1,2], Duration 4, 4 units gives (4-1)/4 = 0.75. A
		/// zero Duration yields a non-finite result.
		/// </summary>
		internal double GetCompletedPercents(double unitsCompleted)
		{
			var partsum = 0.0;
			var suspension = 0.0;
			if (this.Parts != null)
			{
				var workmode = true;

				foreach (double part in this.Parts)
				{
					if (!workmode)
					{
						suspension += part;
					}
					partsum += part;
					if (partsum >= unitsCompleted)
					{
						break;
					}
					workmode = !workmode;
				}
				unitsCompleted -= suspension;
			}
			return Math.Round(unitsCompleted / Duration, 7);
		}

		/// <summary>
		/// Returns the date that a given percentage of the task will be completed.
		/// </summary>
		/// <param name="percentComplete"></param>
		/// <returns></returns>
		public DateTime GetCompleteThroughDate(double percentComplete)
		{
			// Without a Start value, the anchor is derived from the project as in the timescale
			// helpers. Completed units, including split gaps, are then counted forward in the task
			// calendar, so gaps push the date later.
			DateTime start;
			if (Start.HasValue)
			{
				start = Start.Value;
			}
			else
			{
				if (this.Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
				{
					start = this.Project.GetProjectStartDate();
				}
				else
				{
					start = Util.GetStart(Calendar, this.Project.View.Schedule,
						this.Project.GetProjectFinishDate(), Duration, DurationUnits);
				}
			}
			return
				Util.GetFinish(Calendar, Project.View.Schedule, start,
				GetCompletedUnits(percentComplete), DurationUnits);
		}

		/// <summary>
		/// Captures the fields that the Undo...Action methods read back; nullable dates go through
		/// Util.CloneNullable.
		/// </summary>
		internal TaskScheduleState CreateTaskScheduleState()
		{
			return new TaskScheduleState()
			{
				ConstraintDate = Util.CloneNullable<DateTime>(ConstraintDate),
				ConstraintType = ConstraintType,
				Duration = Duration,
				Finish = Util.CloneNullable<DateTime>(Finish),
				Start = Util.CloneNullable<DateTime>(Start),
				GridFinish = Util.CloneNullable<DateTime>(GridFinish),
				GridStart = Util.CloneNullable<DateTime>(GridStart),
				PercentComplete = PercentComplete,
				Initialized = Initialized
			};
		}

		/// <summary>
		/// Sets task start/finish values according to visible start/finish.
		/// </summary>
		internal void CreateTaskAction(DateTime start, DateTime finish)
		{
			// When scheduling from the start, the dragged start becomes GridStart. Automatic tasks
			// take a Duration measured between the two dates in their calendar. Manual tasks are
			// pinned with StartNoEarlierThan at start and get finish directly. Scheduling from the
			// finish mirrors this with GridFinish, FinishNoLaterThan and Start.
			ScheduleFrom sf = Project.ScheduleFrom;
			RenvaLin view = Project.View;

			if (sf == ScheduleFrom.ProjectStartDate)
			{
				GridStart = start;
				if (Mode == TaskMode.Automatic)
				{
					Duration =
						Util.GetDuration(Calendar, view.Schedule, DurationUnits, start, finish);
				}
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
				if (Mode == TaskMode.Automatic)
				{
					Duration =
						Util.GetDuration(Calendar, view.Schedule, DurationUnits, start, finish);
				}
				else
				{
					ConstraintType = ConstraintType.FinishNoLaterThan;
					ConstraintDate = finish;
					Start = start;
				}
			}
		}

		/// <summary>
		/// Restores what CreateTaskAction changed and sets the opposite end (Start or Finish) to
		/// null rather than restoring it. Initialized is restored last, and all of it runs between
		/// the view's BeginUpdate and EndUpdate.
		/// </summary>
		internal void UndoCreateTaskAction(TaskScheduleState state)
		{
			ScheduleFrom sf = Project.ScheduleFrom;

			Project.View.BeginUpdate();

			if (sf == ScheduleFrom.ProjectStartDate)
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
			Project.View.EndUpdate();
		}

		/// <summary>
		/// Predicts, only for an automatic task given a non-null start, whether moving its start
		/// would change the constraint type. A missing date, or a type at odds with the scheduling
		/// direction, counts as Default, which maps to StartNoEarlierThan or StartNoLaterThan.
		/// Example: from the start, FinishNoLaterThan with a date becomes Default, then
		/// StartNoEarlierThan, so true; StartNoEarlierThan with a date gives false.
		/// </summary>
		private bool WillConstraintTypeBeChangedIfStartChanged(DateTime? start)
		{
			if (Mode == TaskMode.Automatic && start != null)
			{
				// Finish-based hard constraints always report a change.
				if (ConstraintType == ConstraintType.FinishNoEarlierThan ||
					ConstraintType == ConstraintType.MustFinishOn)
				{
					return true;
				}

				var effectiveConstraintType = ConstraintType;
				var calculatedConstraintType = ConstraintType;
				var project = Project;

				if (!ConstraintDate.HasValue ||
					(project.ScheduleFrom == ScheduleFrom.ProjectStartDate &&
						(effectiveConstraintType == ConstraintType.FinishNoLaterThan ||
						effectiveConstraintType == ConstraintType.StartNoLaterThan)) ||
					(project.ScheduleFrom == ScheduleFrom.ProjectFinishDate &&
						effectiveConstraintType == ConstraintType.FinishNoEarlierThan))
				{
					effectiveConstraintType = ConstraintType.Default;
				}
				if (effectiveConstraintType == ConstraintType.Default)
				{
					if (project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
					{
						calculatedConstraintType = ConstraintType.StartNoEarlierThan;
					}
					else
					{
						calculatedConstraintType = ConstraintType.StartNoLaterThan;
					}
				}
				return calculatedConstraintType != this.ConstraintType;
			}
			return false;
		}

		/// <summary>
		/// Finish-side mirror: start-based hard constraints always report a change. Conflicting or
		/// dateless types count as Default, which maps to FinishNoEarlierThan when scheduling from
		/// the start and FinishNoLaterThan when scheduling from the finish. Manual tasks and a null
		/// finish give false.
		/// </summary>
		private bool WillConstraintTypeBeChangedIfFinishChanged(DateTime? finish)
		{
			if (Mode == TaskMode.Automatic && finish != null)
			{
				if (ConstraintType == ConstraintType.StartNoLaterThan ||
					ConstraintType == ConstraintType.MustStartOn)
				{
					return true;
				}

				var effectiveConstraintType = ConstraintType;
				var calculatedConstraintType = ConstraintType;
				var project = Project;

				if (!ConstraintDate.HasValue ||
					(project.ScheduleFrom == ScheduleFrom.ProjectStartDate &&
						effectiveConstraintType == ConstraintType.StartNoLaterThan) ||
					(project.ScheduleFrom == ScheduleFrom.ProjectFinishDate &&
						(effectiveConstraintType == ConstraintType.StartNoEarlierThan ||
						effectiveConstraintType == ConstraintType.FinishNoEarlierThan)))
				{
					effectiveConstraintType = ConstraintType.Default;
				}
				if (effectiveConstraintType == ConstraintType.Default)
				{
					if (project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
					{
						calculatedConstraintType = ConstraintType.FinishNoEarlierThan;
					}
					else
					{
						calculatedConstraintType = ConstraintType.FinishNoLaterThan;
					}
				}
				return calculatedConstraintType != this.ConstraintType;
			}
			return false;
		}

		/// <summary>
		/// Sets task start/finish values according to visible start/finish.
		/// </summary>
		internal void MoveTaskAction(DateTime start, DateTime finish)
		{
			// Only the end matching the scheduling direction moves. Nothing changes unless the
			// constraint type would stay the same or the view's ResolveConstraintType returns
			// true. Automatic tasks with an opposite-end hard constraint are switched to a start
			// or finish constraint at the new date, and manual tasks are always pinned that way.
			if (Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
			{
				if ((!WillConstraintTypeBeChangedIfStartChanged(start) || Project.View.ResolveConstraintType(ConstraintType)))
				{
					if (Mode == TaskMode.Automatic && (ConstraintType == ConstraintType.FinishNoEarlierThan ||
						ConstraintType == ConstraintType.MustFinishOn))
					{
						ConstraintType = ConstraintType.StartNoEarlierThan;
						ConstraintDate = start;
						GridStart = start;
					}
					else
					{
						GridStart = start;
					}

					if (Mode == TaskMode.Manual)
					{
						ConstraintType = ConstraintType.StartNoEarlierThan;
						ConstraintDate = start;
					}
				}
			}
			else
			{
				if ((!WillConstraintTypeBeChangedIfFinishChanged(finish) || Project.View.ResolveConstraintType(ConstraintType)))
				{
					// this normally causes a failure with the old constraintdate still in effect.
					if (Mode == TaskMode.Automatic && (ConstraintType == ConstraintType.StartNoLaterThan ||
						ConstraintType == ConstraintType.MustStartOn))
					{
						ConstraintType = ConstraintType.FinishNoLaterThan;
						ConstraintDate = finish;
						GridFinish = finish;
					}
					else
					{
						GridFinish = finish;
					}

					if (Mode == TaskMode.Manual)
					{
						ConstraintType = ConstraintType.FinishNoLaterThan;
						ConstraintDate = finish;
					}
				}
			}
		}

		/// <summary>
		/// index counts split parts, and PartDates holds start/finish pairs, so part n's start is
		/// slot 2n. Example: 6 dates (three parts) and index 2 gives slot 4; 4+1 equals the last
		/// slot 5, so Finish is set too.
		/// </summary>
		internal void MoveSubTaskAction(DateTime start, DateTime finish, int index)
		{
			index *= 2;
			bool isLastPart = index + 1 == Parts.PartDates.Count - 1;

			Parts.PartDates[index] = start;
			// workaround for the last part in a series.. it won't reflect changes
			if (isLastPart)
			{
				Finish = finish;
			}

			// Rescheduling with predecessors honored runs before the Parts change notification.
			Reschedule(true);
			RaisePropertyChanged("Parts");
		}

		/// <summary>
		/// Reverses MoveTaskAction; the saved Start or Finish, not the saved grid value, goes back
		/// into GridStart or GridFinish.
		/// </summary>
		internal void UndoMoveTaskAction(TaskScheduleState state)
		{
			ScheduleFrom sf = Project.ScheduleFrom;
			ConstraintType = state.ConstraintType;
			ConstraintDate = state.ConstraintDate;
			if (sf == ScheduleFrom.ProjectStartDate)
			{
				GridStart = state.Start;
			}
			else
			{
				GridFinish = state.Finish;
			}
		}

		/// <summary>
		/// The new finish goes into slot 2n+1 of PartDates. Duration is then reset to WorkDuration
		/// before rescheduling.
		/// </summary>
		internal void ChangeSubTaskFinishAction(DateTime start, DateTime finish, int index)
		{
			ScheduleFrom sf = Project.ScheduleFrom;
			var view = Project.View;

			index *= 2;
			Parts.PartDates[index + 1] = finish;

			Duration = WorkDuration;

			Reschedule(true);
			RaisePropertyChanged("Parts");
		}

		/// <summary>
		/// Keeps completed units steady across the resize. Example: Duration 4 at 0.5 is 2 units;
		/// after a resize to 8 the percent becomes 0.25. Automatic tasks subtract
		/// SuspensionDuration from the calendar span so split gaps are not counted as work. Manual
		/// tasks take the dates directly.
		/// </summary>
		internal void ChangeTaskFinishAction(DateTime start, DateTime finish)
		{
			ScheduleFrom sf = Project.ScheduleFrom;
			var view = Project.View;
			double completedUnits = double.NaN;
			if (PercentComplete > 0 && !double.IsNaN(Duration))
			{
				completedUnits = Duration * PercentComplete;
			}
			if (sf == ScheduleFrom.ProjectStartDate)
			{
				GridStart = start;
			}
			if (Mode == TaskMode.Automatic)
			{
				Duration =
					Util.GetDuration(Calendar, view.Schedule, DurationUnits, start, finish) - SuspensionDuration;
			}
			else
			{
				Finish = finish;
				if (sf == ScheduleFrom.ProjectFinishDate)
				{
					Start = start;
				}
			}

			if (!double.IsNaN(completedUnits) && !double.IsNaN(Duration) && Duration > 0)
			{
				PercentComplete = completedUnits / Duration;
			}
		}

		/// <summary>
		/// Duration is restored for a manual task only when both Start and Finish end up null after
		/// the restore; PercentComplete is always restored.
		/// </summary>
		internal void UndoChangeTaskFinishAction(TaskScheduleState state)
		{
			ScheduleFrom sf = Project.ScheduleFrom;
			if (sf == ScheduleFrom.ProjectStartDate)
			{
				GridStart = state.GridStart;
			}
			if (Mode == TaskMode.Automatic)
			{
				Duration = state.Duration;
			}
			else
			{
				Finish = state.Finish;
				if (sf == ScheduleFrom.ProjectFinishDate)
				{
					Start = state.Start;
				}
				if (Start == null)
				{
					if (Finish == null)
					{
						Duration = state.Duration;
					}
				}
			}
			PercentComplete = state.PercentComplete;
		}

		/// <summary>
		/// Start-side mirror of ChangeTaskFinishAction: GridFinish is pinned when scheduling from
		/// the finish. Manual tasks also get Finish when scheduling from the start, and completed
		/// units are carried over the same way.
		/// </summary>
		internal void ChangeTaskStartAction(DateTime start, DateTime finish)
		{
			ScheduleFrom sf = Project.ScheduleFrom;
			var view = Project.View;
			double completedUnits = double.NaN;
			if (PercentComplete > 0 && !double.IsNaN(Duration))
			{
				completedUnits = Duration * PercentComplete;
			}
			if (sf == ScheduleFrom.ProjectFinishDate)
			{
				GridFinish = finish;
			}
			if (Mode == TaskMode.Automatic)
			{
				Duration =
					Util.GetDuration(Calendar, view.Schedule, DurationUnits, start, finish) - SuspensionDuration;
			}
			else
			{
				Start = start;
				if (sf == ScheduleFrom.ProjectStartDate)
				{
					Finish = finish;
				}
			}

			if (!double.IsNaN(completedUnits) && !double.IsNaN(Duration) && Duration > 0)
			{
				PercentComplete = completedUnits / Duration;
			}
		}

		/// <summary>
		/// Mirror of UndoChangeTaskFinishAction for a start resize, without the both-dates-null
		/// Duration restore.
		/// </summary>
		internal void UndoChangeTaskStartAction(TaskScheduleState state)
		{
			ScheduleFrom sf = Project.ScheduleFrom;
			if (sf == ScheduleFrom.ProjectFinishDate)
			{
				GridFinish = state.GridFinish;
			}
			if (Mode == TaskMode.Automatic)
			{
				Duration = state.Duration;
			}
			else
			{
				Start = state.Start;
				if (sf == ScheduleFrom.ProjectStartDate)
				{
					Finish = state.Finish;
				}
			}
			PercentComplete = state.PercentComplete;
		}

		/// <summary>
		/// Runs the change as a ChangeStandardTaskPropertyCommand only when Project, View and Grid
		/// all exist and the grid allows firing commands. It returns false otherwise, so the caller
		/// knows no command ran.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool InvokeStandardPropertyChangeCommand(
			PropertyDescriptor pd, object instance, object value)
		{
			var project = Project;

			if (project != null)
			{
				var view = project.View;
				if (view != null)
				{
					var grid = view.Grid;
					if (grid != null
						&& grid.AllowFireCommand)
					{
						new ChangeStandardTaskPropertyCommand(
							view, pd, instance, value).Execute();
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Same gating as InvokeStandardPropertyChangeCommand, for a custom field identified by
		/// name.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool InvokeCustomPropertyChangeCommand(
			string fieldName, object value)
		{
			var project = Project;

			if (project != null)
			{
				var view = project.View;
				if (view != null)
				{
					var grid = view.Grid;
					if (grid != null
						&& grid.AllowFireCommand)
					{
						new ChangeCustomTaskPropertyCommand(
							view, this, fieldName, value).Execute();
						return true;
					}
				}
			}
			return false;
		}

		#region Backing fields

		bool _isFiltered = true;
		double _rowHeight = -1;
		string _durationEditMask = "";
		/// <summary>
		/// Created empty, not null, so DurationFromString parses plain numbers until the
		/// DurationString getter has run with a mask.
		/// </summary>
		Dictionary<char, Util.EditPart> _durationMaskParts = new Dictionary<char, Util.EditPart>();

		#endregion Backing fields
	}
}
