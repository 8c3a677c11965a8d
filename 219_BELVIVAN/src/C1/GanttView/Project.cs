using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Xml;
using C1.Schedule.Localization;
using BELVIVAN.Localization;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
	/// <summary>
	/// Represents the general properties of a project, such as a collection of tasks, the pane to the left of the bars that displays data about the tasks,
	/// the default schedule for the whole project, and a collection of resources assigned to the tasks. 
	/// </summary>
	public class Project : IKeyName, IDisposable, INotifyPropertyChanged
	{
		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="Project"/> class.
		/// </summary>
		/// <param name="view">
		/// The <see cref="T:BELVIVAN.GanttView.RenvaLin"/> containing the new <see cref="Project"/>.
		/// </param>
		public Project(RenvaLin view)
		{
			_view = view;
			_tasks = new TaskCollection(this);
			_tasks.ListChanged += new ListChangedEventHandler(Tasks_ListChanged);
			_taskModel = new TaskModel(this, _tasks);
			_taskModel.ListEndUpdated += new EventHandler(TaskModel_ListEndUpdated);
			_resources = new ResourceCollection(this);
			_resources.ListChanged += delegate(object s, ListChangedEventArgs e)
			{
				this.UpdateView();
				RaisePropertyChanged("Resources");
			};
			_barStyles = new BarStyleCollection();
			_barStyles.ListChanged += delegate(object s, ListChangedEventArgs e)
			{
				this.UpdateView();
				RaisePropertyChanged("BarStyles");
			};
			_barStyles.View = view;
			_startDate = DateTime.Today;
			_finishDate = _startDate;
		}

		#endregion
		#region ** fields

		RenvaLin _view;
		private Task _projectSummary;
		TaskCollection _tasks;
		TaskModel _taskModel;
		ResourceCollection _resources;
		BarStyleCollection _barStyles;
		ScheduleFrom _scheduleFrom;
		DateTime _startDate;
		DateTime _finishDate;
		Dictionary<DurationUnits, string> _durationUnitMasks = new Dictionary<DurationUnits, string>();

		DateTime? _overallStart;
		DateTime? _overallFinish;
		bool _updating;
		SchedulePriority _schedulePriority = SchedulePriority.StartOrFinish;
		#endregion
		#region ** IDisposable interface implementation

		/// <summary>
		/// Performs application-defined tasks associated with freeing,
		/// releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// Updating stays true while clearing, so the removals do not each trigger a
			// reschedule.
			_tasks.Updating = true;
			_tasks.ClearAndDispose();
			_tasks.Updating = false;

			_barStyles.ClearAndDispose();
		}

		#endregion
		#region ** Save and Load

		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);

			// schedule from
			XmlUtil.WriteEnum<ScheduleFrom>(writer, "scheduleFrom", this.ScheduleFrom, ScheduleFrom.ProjectStartDate);

			// start & finish
			if (this.ShouldSerializeStartDate())
				XmlUtil.WriteDateTime(writer, "startDate", this.StartDate);
			if (this.ShouldSerializeFinishDate())
				XmlUtil.WriteDateTime(writer, "finishDate", this.FinishDate);

			// duration formats
			writer.WriteStartElement("durationFormats");
			// Only units with a non-empty mask are written. Each becomes an element whose name
			// attribute holds the unit and whose text holds the mask.
			foreach (DurationUnits dur in Enum.GetValues(typeof(DurationUnits)))
			{
				string mask = GetDurationUnitMask(dur);
				if (!string.IsNullOrEmpty(mask))
				{
					writer.WriteStartElement("durationFormat");
					XmlUtil.Write(writer, "name", dur.ToString(), "");
					writer.WriteString(mask);
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();

			// barStyles
			BarStyles.Save(writer, "barStyles");

			// resources
			Resources.Save(writer, "resources");

			// projectSummary
			ProjectSummary.Save(writer, "projectSummary");

			// tasks
			Tasks.Save(writer, "tasks");

			writer.WriteEndElement();
		}

		internal void Load(XmlNode node)
		{
			this.ScheduleFrom = XmlUtil.ReadEnum<ScheduleFrom>(node, "scheduleFrom", ScheduleFrom.ProjectStartDate);
			// StartDate and FinishDate are set after ScheduleFrom, so a loaded date reschedules
			// only when it matches the loaded mode.
			this.StartDate = XmlUtil.ReadDateTime(node, "startDate");
			this.FinishDate = XmlUtil.ReadDateTime(node, "finishDate");

			this.DurationUnitMasks.Clear();
			foreach (XmlElement e in XmlUtil.GetSubNode(node, "durationFormats"))
			{
				try
				{
					// Duration formats with an unknown or duplicate unit name are silently
					// skipped, and the masks were cleared beforehand.
					DurationUnits du = (DurationUnits)Enum.Parse(
						typeof(DurationUnits), XmlUtil.Read(e, "name", ""));
					this.DurationUnitMasks.Add(du, e.InnerText);
				}
				catch
				{ }
			}

			if (!this.View.ThemeApplied)
				this.BarStyles.Load(XmlUtil.GetSubNode(node, "barStyles"));

			this.Resources.Load(XmlUtil.GetSubNode(node, "resources"));

			// The project summary is replaced only when the element exists. Otherwise the getter
			// creates a default summary lazily.
			XmlNode n = XmlUtil.GetSubNode(node, "projectSummary");
			if (n != XmlUtil.EmptyNode)
			{
				_projectSummary = new Task();
				_projectSummary.Load(n);
			}

			this.Tasks.Load(XmlUtil.GetSubNode(node, "tasks"));
		}

		#endregion
		#region ** public properties
		/// <summary>
		/// Gets the <see cref="T:BELVIVAN.GanttView.RenvaLin"/> containing the <see cref="Project"/>.
		/// </summary>
		public RenvaLin View
		{
			get
			{
				return _view;
			}
		}

		/// <summary>
		/// Gets or set the summary task for the project. Also known as the root task.
		/// </summary>
		public Task ProjectSummary
		{
			get
			{
				if (_projectSummary == null)
					this.InitializeProjectSummary();

				// A summary assigned through the setter or created by Load has no project until it
				// is first read here.
				if (_projectSummary.Project == null) // Set the project after it's assigned to a summary task.
					_projectSummary.SetProject(this);

				return _projectSummary;
			}
			set { _projectSummary = value; }
		}

		/// <summary>
		/// Gets the <see cref="TaskCollection"/> containing the set of tasks defined for this project.
		/// </summary>
		public TaskCollection Tasks
		{
			get { return _tasks; }
		}

		internal TaskModel TaskModel
		{
			get { return _taskModel; }
		}

		/// <summary>
		/// Gets the <see cref="ResourceCollection"/> containing the set of resources defined for this project.
		/// </summary>
		public ResourceCollection Resources
		{
			get { return _resources; }
		}

		/// <summary>
		/// Gets the <see cref="T:BELVIVAN.GanttView.BarStyleCollection"/> containing the <see cref="T:BELVIVAN.GanttView.BarStyle"/> items.
		/// </summary>
		public BarStyleCollection BarStyles
		{
			get { return _barStyles; }
		}

		/// <summary>
		/// Specifies if dates play initial roles for project scheduling.
		/// </summary>
		[C1Bind]
		public ScheduleFrom ScheduleFrom
		{
			get { return _scheduleFrom; }
			set
			{
				if (_scheduleFrom != value)
				{
					_scheduleFrom = value;
					this.RescheduleTasks();
					this.RaisePropertyChanged("ScheduleFrom");
				}
			}
		}

		/// <summary>
		/// Specifies whether to use the Start or Finish date for the project when scheduling.
		/// </summary>
		[C1Bind]
		public SchedulePriority SchedulePriority
		{
			get { return _schedulePriority; }
			set
			{
				// This setter has no equality check, so setting the same value still reschedules
				// and raises PropertyChanged.
				_schedulePriority = value;
				this.RescheduleTasks();
				this.RaisePropertyChanged("SchedulePriority");
			}
		}

		/// <summary>
		/// Date used to calculate the start date of the project.
		/// </summary>
		[C1Bind]
		public DateTime StartDate
		{
			get { return _startDate; }
			set
			{
				// The bounds are exclusive, so MinValue and MaxValue are rejected. The value is
				// then truncated to midnight, and a time-only change is ignored.
				if (value <= DateTime.MinValue || value >= DateTime.MaxValue)
					Util.ThrowArgumentOutOfRangeException("StartDate", C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "DateOutOfRange", "The valus is invalid, it must be a date time value between DateTime.MinValue and DateTime.MaxValue, exclusively.", null));
				value = value.Date;
				if (_startDate != value)
				{
					_startDate = value;
					// Only the anchor date in use triggers rescheduling. Only that date is saved,
					// as ShouldSerializeStartDate shows.
					if (_scheduleFrom == ScheduleFrom.ProjectStartDate)// scheduling dates will not change in other cases
						this.RescheduleTasks();
					this.RaisePropertyChanged("StartDate");
				}
			}
		}
		internal bool ShouldSerializeStartDate()
		{
			return _scheduleFrom == ScheduleFrom.ProjectStartDate;
		}

		/// <summary>
		/// Date used to calculate the finish date of the project.
		/// </summary>
		[C1Bind]
		public DateTime FinishDate
		{
			get { return _finishDate; }
			set
			{
				if (value <= DateTime.MinValue || value >= DateTime.MaxValue)
					Util.ThrowArgumentOutOfRangeException("FinishDate", C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "DateOutOfRange", "The valus is invalid, it must be a date time value between DateTime.MinValue and DateTime.MaxValue, exclusively.", null));
				value = value.Date;
				if (_finishDate != value)
				{
					_finishDate = value;
					if (_scheduleFrom == ScheduleFrom.ProjectFinishDate)// scheduling dates will not change in other cases
						this.RescheduleTasks();
					this.RaisePropertyChanged("FinishDate");
				}
			}
		}
		internal bool ShouldSerializeFinishDate()
		{
			return _scheduleFrom == ScheduleFrom.ProjectFinishDate;
		}

		/// <summary>
		/// Specifies abbreviations for duration units used in UI.
		/// </summary>
		public Dictionary<DurationUnits, string> DurationUnitMasks
		{
			get { return _durationUnitMasks; }
			internal set { _durationUnitMasks = value; }
		}
		#endregion

		#region ** event
		/// <summary>
		/// Occurs when a property value is changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event.
		/// </summary>
		/// <param name="e"><see cref="PropertyChangedEventArgs"/> that contains the event data.</param>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, e);
			}
		}

		internal void RaisePropertyChanged(string propertyName)
		{
			this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		#endregion 

		private void InitializeProjectSummary()
		{
			_projectSummary = new Task();
			_projectSummary.Mode = TaskMode.Automatic;
			_projectSummary.Name = C1Localizer.GetString(RenvaLin.resourceAssemblyName, "ProjectInfoDialog", "ProjectSummaryTaskName", "Project Summary Task", null);
		}

		internal bool UpdatingSuppressed
		{
			get { return _view == null || _view.UpdatingSuppressed; }
		}

		#region ** project dates

		internal DateTime GetProjectStartDate()
		{
			if (_scheduleFrom == ScheduleFrom.ProjectStartDate)
				return _startDate;
			// When scheduling from the finish date, the start is the earliest task start, capped
			// at the finish date. With no tasks it is the finish date itself.
			DateTime start = DateTime.MaxValue;
			if (_overallStart.HasValue)
				start = _overallStart.Value.Date;
			if (start > _finishDate)//autoschedule
				start = _finishDate;

			return start;
		}

		internal DateTime GetTimescaleStartDate()
		{
			// The timescale spans both the task range and the anchor date, so it is never empty
			// and always shows the project start or finish.
			DateTime start = DateTime.MaxValue;
			if (_overallStart.HasValue)
				start = _overallStart.Value.Date;
			if (_scheduleFrom == ScheduleFrom.ProjectFinishDate)
			{
				if (start > _finishDate)
					start = _finishDate;
			}
			else
			{
				if (start > _startDate)
					start = _startDate;
			}
			return start;
		}



		internal DateTime GetProjectFinishDate()
		{
			if (_scheduleFrom == ScheduleFrom.ProjectFinishDate)
				return _finishDate;
			DateTime finish = DateTime.MinValue;
			if (_overallFinish.HasValue)
			{
				DateTime dt = _overallFinish.Value;
				// Adding 86370 seconds, 30 seconds short of a day, rounds a finish up to the next
				// midnight unless it is already within 30 seconds of one. For example, 10:00 on
				// Mar 3 gives Mar 4, and 23:59:50 on Mar 3 also gives Mar 4.
				dt = dt.AddSeconds(86370);
				finish = dt.Date;
			}
			if (finish < _startDate)//autoschedule
				finish = _startDate;
			return finish;
		}

		internal DateTime GetTimescaleFinishDate()
		{
			DateTime finish = DateTime.MinValue;
			if (_overallFinish.HasValue)
			{
				DateTime dt = _overallFinish.Value;
				dt = dt.AddSeconds(86370);
				finish = dt.Date;
			}
			if (_scheduleFrom == ScheduleFrom.ProjectStartDate)
			{
				if (finish < _startDate)//autoschedule
					finish = _startDate;
			}
			else
			{
				if (finish < _finishDate)//autoschedule
					finish = _finishDate;
			}

			return finish;
		}

		#endregion

		#region ** scheduling support
		internal void RebindGrid()
		{
			if (_updating || this.UpdatingSuppressed)
				return;
			_view.RebindGrid(false);
		}

		internal void UpdateView()
		{
			if (_view != null)
				_view.UpdateView();
		}

		internal void RescheduleTasks()
		{
			var tmp = this.Tasks;
			// The _updating flag guards against re-entry, since rescheduling can change the task
			// list and raise ListChanged, which calls back into this method.
			if (_updating || _view.UpdatingSuppressed)
				return;
			// Overall dates are recomputed only after both collections are rescheduled, so they
			// reflect the final task dates.
			_updating = true;
			this.RescheduleTasks(this.Tasks);
			this.RescheduleTasks(this.TaskModel);
			this.UpdateOverallDates();
			_updating = false;
			_view.InvalidateHeader(true);
			_view.UpdateView();
		}

		internal void UpdateOverallDates()
		{
			_overallStart = _overallFinish = null;
			foreach (Task t in Tasks)
			{
				// A task with neither Start nor Finish is placed at the project start or finish
				// using its Duration. With a NaN duration it adds nothing to the overall range.
				if (!(t.Start != null || t.Finish != null))
				{
					if (!double.IsNaN(t.Duration))
					{
						DateTime dt;
						if (_scheduleFrom == ScheduleFrom.ProjectStartDate)
						{
							dt = _startDate;
							if (!_overallStart.HasValue || dt < _overallStart.Value)
								_overallStart = dt;
							dt = Util.GetFinish(t.Calendar, _view.Schedule, dt, t.Duration, t.DurationUnits);
							if (!_overallFinish.HasValue || dt > _overallFinish.Value)
								_overallFinish = dt;
						}
						else
						{
							dt = _finishDate;
							if (!_overallFinish.HasValue || dt > _overallFinish.Value)
								_overallFinish = dt;
							dt = Util.GetStart(t.Calendar, _view.Schedule, dt, t.Duration, t.DurationUnits);
							if (!_overallStart.HasValue || dt < _overallStart.Value)
								_overallStart = dt;
						}
					}
					continue;
				}
				// else
				if (t.Start != null)
				{
					if (!_overallStart.HasValue || t.Start.Value < _overallStart.Value)
						_overallStart = t.Start.Value;
				}
				if (t.Finish == null)
					continue;
				if (_overallFinish.HasValue && t.Finish.Value <= _overallFinish.Value)
					continue;
				_overallFinish = t.Finish.Value;
			}
		}
		#endregion

		#region ** duration unit masks

		internal string GetDurationUnitMask(DurationUnits durationUnit)
		{
			string mask;
			if (_durationUnitMasks.TryGetValue(durationUnit, out mask))
				return mask;
			return null;
		}

		#endregion
		private void RescheduleTasks(ICollection tasks)
		{
			bool taskModel = tasks == this.TaskModel;
			// First pass: every task is marked dirty and its error is cleared. In the TaskModel,
			// only tasks whose outline parent is a GroupTask or an AliasTask take part.
			foreach (BaseTask t in tasks)
			{
				if (taskModel && !(t.OutlineParent is GroupTask || t.OutlineParent is AliasTask))
					continue;
				t.ErrorMessage = string.Empty;
				t.Dirty = true;
			}
			bool loop;
			// Tasks are rescheduled again and again until no Reschedule call reports a change.
			// Each pass also refreshes the summary parents except the project summary, which is
			// updated once after the loop.
			do
			{
				loop = false;
				foreach (BaseTask t in tasks)
				{
					if (!t.Dirty)
						continue;
					loop |= t.Reschedule(true);
					if (t.OutlineParent != null && t.OutlineParent != this.ProjectSummary)
						t.UpdateSummaryTask();
				}
			}
			while (loop);
			this.ProjectSummary.ErrorMessage = string.Empty;
			this.ProjectSummary.UpdateSummaryTask();

			// A task still dirty after the loop never settled. If it has no other error, it is
			// rescheduled once without propagation and flagged as a circular reference.
			foreach (BaseTask t in tasks)
			{
				if (!t.Dirty)
					continue;
				if (t.ErrorMessage.Length == 0)
				{
					t.Reschedule(false);
					t.ErrorMessage = C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "GanttView_CircularReference", "This task contains a circular reference", null);
				}
			}

			if (taskModel)
				this.TaskModel.Sort(null);
		}
		private void Tasks_ListChanged(object sender, ListChangedEventArgs e)
		{
			this.RescheduleTasks();
			RaisePropertyChanged("Tasks");
		}

		void TaskModel_ListEndUpdated(object sender, EventArgs e)
		{
			if (!_view.UpdatingSuppressed)
			{
				_view.InvalidateHeader(true);
				_view.UpdateView();
			}
		}

		#region ** IKeyName implementation

		string IKeyName.KeyName
		{
			get { return "Project"; }
		}

		#endregion
	}
}
