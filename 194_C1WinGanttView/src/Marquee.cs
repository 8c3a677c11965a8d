/*
 * Tracks a single mouse drag on a chart task bar: moving it, changing its start or finish, setting
 * percent complete, or drawing a new task. StartDragging places this transparent control over the
 * bar, captures the mouse and records the base dates and rectangle. OnMouseMove converts the
 * horizontal distance from the press point, corrected for scrolling, into new dates rounded to the
 * chart's smallest unit, and resizes the control to match. A timer scrolls the view while the
 * cursor is past either side edge. Releasing the mouse calls Finish(true), which runs the matching
 * command; losing capture calls Finish(false). Leaving the row vertically restores the base
 * values, and a move drag can turn into link mode.
 */
namespace C1.Win.GanttView
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	/*
	 * Used to change task dates and percent complete.
	 */

	[ToolboxItem(false)]
	internal class Marquee : Control
	{
		/// <summary>
		/// Owns the drag: this control is added to and removed from its Controls collection.
		/// </summary>
		private	ChartView	_chartView;
		/// <summary>
		/// Its Type decides which command Finish runs. StartDragging can rewrite it for a create
		/// drag.
		/// </summary>
		private	HitTestChartInfo	_ht;			// copy of task hit test info
		/// <summary>
		/// Kept in screen coordinates so it can be compared directly with MousePosition.
		/// </summary>
		private	Point	_ptDown;				// client coordinate of mouse down point
		private	Point	_ptDownScrollPos;		// scroll position at the mouse down moment
		private	DragNotificationBase _dn;		// to show start/end/dur while dragging
		/// <summary>
		/// The view's user-supplied notification control, if any. It gets every update as well as
		/// the built-in one.
		/// </summary>
		private	DragNotificationBase _dnCustom;		// to show start/end/dur while dragging
		/// <summary>
		/// Largest horizontal distance from the press point seen so far. It separates jitter from a
		/// real drag and decides whether a drag can switch to link mode.
		/// </summary>
		private	int	_maxDelta;				// Maximum delta with mouse down point

		private	double	_percent;		// current value
		private	DateTime	_start;		// current value
		private	DateTime	_finish;	// current value

		private	double	_basePercent;	// base value: task percent complete (0..100)
		private	DateTime	_baseStart;	// base value: task start date
		private	DateTime	_baseFinish;// base value: task finish date
		private	Rectangle	_baseRc;	// base value: task rectangle (client coordinates)

		/// <summary>
		/// Non-zero only after SetBoundsInt clipped a far-left rectangle. Width calculations
		/// subtract it so the right edge stays put.
		/// </summary>
		private	int		_cutAmount;		// amount of left part of this control we are going to cut

		/// <summary>
		/// Ticks every 100 ms while the cursor is past the left or right edge of the view.
		/// </summary>
		private	Timer	_timer;			// for view scrolling
		private int		_scrollingDelta;// amount of scrolling

		/// <summary>
		/// While true, the displayed values fall back to the task's own values and Finish commits
		/// nothing.
		/// </summary>
		private	bool	_absentMode;	// mouse is moving out of the marquee parent row
		private	bool	_allowLinkMode;	// mouse left click on midle of task arrow => drag & drop start an link mode
		private	bool	_percentMode;	// to drag/resize task complete
		/// <summary>
		/// Set on the first real mouse movement. Finish commits only when this is true.
		/// </summary>
		private	bool	_modified;

		// .................................................................................
		// Construction

		internal Marquee(ChartView chartView)
		{
			this._chartView = chartView;
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			this.BackColor = Color.Transparent;

			this._timer = new Timer ();
			this._timer.Tick += new EventHandler(this.Timer_Tick);
			this._timer.Interval = 100;
		}
		protected override void Dispose (bool disposing) 
		{
			// The timer may already be null, so it is released only when it still exists.
			base.Dispose (disposing);
			if (this._timer != null)	// could have been cleared in Finish
			{
				this._timer.Dispose ();
				this._timer = null;
			}
		}

		// .................................................................................
		// Internal public

		// Change rectangle of the marquee, cut an amount if it has gone under
		private void SetBoundsInt (Rectangle rc)
		{
			// Example: X = -12000 and Width = 15000 give a cut of 2000, so the bounds become X =
			// -10000 and Width = 13000, with the right edge unchanged.
			this._cutAmount = 0;
			// preventing overflow, see 42298
			if (rc.X < -10000)
			{
				this._cutAmount = -10000 - rc.X;
				rc.X	+= this._cutAmount;
				rc.Width-= this._cutAmount;
			}
			this.Bounds = rc;
		}

		//x,y = mouse coordinates
		//Call it after the mouse moves from hardware hit rectangle to the system border
		//sets the cursor, initializes _ht and _baseRect 
		internal void StartDragging (HitTestChartInfo ht, int x, int y)
		{
			// Summary tasks cannot be dragged, so no marquee is shown for them.
			BaseTask task = ht.Task;
			if (task.Summary)
				return;

			this._ht = ht;	//only to support member functions
			ChartView      view = this._chartView;
			this._absentMode = false;
			// In percent mode the drag changes only the progress part of the bar, drawn as a thin
			// strip.
			this._percentMode = ht.Type == HitTestChartType.TaskPercent;

			this._ptDown = view.PointToScreen (new Point(x, y));
			Point scroll = view.ScrollPosition;
			this._ptDownScrollPos = scroll;
			this._allowLinkMode = false;
			this._maxDelta = 0;

			Rectangle newBounds = ht.TaskRectangle;
			C1.Win.FlexGrid.Row row = ht.Row;
			BarType barType = BarType.Undefined;
			ScheduleFrom scheduleFrom = task.Project.ScheduleFrom;

			string text = null;

			if (this._percentMode)
			{
				this._percent = task.PercentComplete;
				newBounds.Width = ht.ProgressWidth;
				// The strip is a third of the bar's height, centred vertically. For example, a bar
				// 18 px high gives a 6 px strip moved down by 6 px.
				int height = (int)Math.Round((double)newBounds.Height / 3);
				newBounds.Y += (newBounds.Height - height) / 2;
				newBounds.Height = height;
				this._basePercent = this._percent;
				this._baseRc = newBounds;
			}
			if (ht.Type == HitTestChartType.TaskCreate)
			{
				view.Cursor = Preset.CreateTaskCursor;
				// Turns the click into a date. With DayWidth 20 and x1 = 50, the date is 2.5 days
				// after BaseDate before rounding.
				double x1 = x + view.XOffset - scroll.X;
				DateTime newDate = view.BaseDate.AddDays (x1 / view.DayWidth);
				newDate = task.RoundToNearestUnit (newDate, Util.TsToDurationUnits (this._chartView.MinUnit));
				// The task has no date on the side the project schedules from, so the drag starts
				// as a zero-width bar at the clicked date.
				if (scheduleFrom == ScheduleFrom.ProjectStartDate && task.Start == null
					|| scheduleFrom == ScheduleFrom.ProjectFinishDate && task.Finish == null)
				{
                    //new Gantt clicked on (initialized only with dates). We need a zero-width bar.
					this._start = newDate;
					this._finish = newDate;
					newBounds.X = view.GetDateX (newDate) + scroll.X;
					// Shifts the press point by the distance the bar snapped, so a zero mouse
					// delta lines up with the bar edge.
					this._ptDown.X += newBounds.X - x;
					newBounds.Width = 0;
				}
				//old Gantt clicked on, dates of which are calculated somehow from scratch
				else if (scheduleFrom == ScheduleFrom.ProjectStartDate)
				{
					this._finish = newDate;
					this._start = (DateTime)task.Start;
					if (this._finish < this._start)
						this._finish = this._start;
					newBounds.Width = Util.DoubleToInt (newDate.Subtract (this._start).TotalDays * view.DayWidth);
					// From here on, OnMouseMove and Finish treat the drag as a finish change,
					// stretching from the existing start to the clicked date.
					this._ht.Type = HitTestChartType.TaskFinish;	// tooltip
				}
				else
				{
					this._start = newDate;
					this._finish = (DateTime)task.Finish;
					if (this._start > this._finish)
						this._start = this._finish;
					newBounds.Width = Util.DoubleToInt (this._finish.Subtract(newDate).TotalDays * view.DayWidth);
					this._ht.Type = HitTestChartType.TaskStart;	// tooltip
				}
			}
			else
			{//manually select area with mouse Down
				barType = task.IdentifyBarType();
				// Duration-only bars have no stored dates, so their dates come from the project
				// start or finish plus the task duration.
				if (barType == BarType.InactiveDurationOnly || barType == BarType.DurationOnly || barType == BarType.DurationOnlyMilestone)
				{
					Project project = task.Project;
					if (project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
					{
						this._start = project.GetProjectStartDate();
						this._finish = Util.GetFinish (task.Calendar, project.View.Schedule, this._start, task.Duration, task.DurationUnits);
					}
					else
					{
						this._finish = project.GetProjectFinishDate();
						this._start = Util.GetStart (task.Calendar, project.View.Schedule, this._finish, task.Duration, task.DurationUnits);
					}
				}
				else
				{
					// PartDates holds start/finish pairs, so subtask 1 uses entries 2 and 3.
					int index = ht.SubTaskIndex * 2;
					if (ht.Type == HitTestChartType.SubtaskMove || ht.Type == HitTestChartType.SubtaskFinish)
					{
						this._start = task.Parts.PartDates[index];
						this._finish = task.Parts.PartDates[index + 1];
					}
					else
					{
						this._start = (DateTime)task.Start;
						this._finish = (DateTime)task.Finish;
					}
				}
			
				if (ht.Type == HitTestChartType.TaskMove || ht.Type == HitTestChartType.SubtaskMove)
				{
					view.Cursor = Preset.TaskMovingCursor;
					// Only move drags can later turn into a link drag.
					this._allowLinkMode = true;
				}
			}

			if (this._percentMode)
				this._finish = Util.GetFinish (task.Calendar, task.Project.View.Schedule, this._start, task.GetCompletedUnits(), task.DurationUnits);
			else
			{
				// The base rectangle is the bar itself. The control is one pixel larger on each
				// side so its dashed border surrounds the bar.
				this._baseRc = newBounds;
				newBounds.Inflate (1, 1);
			}

			this._baseStart = this._start;
			this._baseFinish = this._finish;
			this.SetBoundsInt (newBounds);
			view.Controls.Add (this);
			this.Capture = true;

			if (!task.Initialized)
				text = Localization.Strings.GanttView.CreateTask;
			else
			{
				text = task.Name.Length > 0 ? task.Name : Localization.Strings.GanttView.UnnamedTaskBrief;
				if (barType == BarType.Milestone || barType == BarType.DurationOnlyMilestone)
					text = string.Format (Localization.Strings.GanttView.MarqueeMilestoneTitle, text);
				else
					text = string.Format (Localization.Strings.GanttView.MarqueeTaskTitle, text);
			}


            // The notification anchor is the middle of the visible part of the bar, 4 px above the
            // row. For example, left 100 and right 300 give X = 200.
            int left = Math.Max(_baseRc.X, 0);
            int right = Math.Min(_baseRc.Width + _baseRc.X, view.ClientRectangle.Width);
			Point location =  new Point (left + right >> 1, row.Top + this._chartView.ScrollPosition.Y - 4);

			bool handled = false;

			if ((null != this._chartView.View.DragNotificationControl))
            {
                this._dn = this._dnCustom = this._chartView.View.DragNotificationControl;
                this.UpdateNotification();
                this._dn.Parent = view;
                this._dn.Visible = true;
                // A custom control that returns true from StartDrag replaces the built-in
                // notification. Otherwise both are shown and updated.
                handled = this._dn.StartDrag(task);
            }
            if (!handled)
            {
                this._dn = new DragNotification(view, text, this._percentMode ? BarType.Progress : barType, view.PointToScreen(location));
                this.UpdateNotification(); // to obtain right size
                this._dn.Parent = view;
                this._dn.Visible = true;
            }

            // Move the Dn above the task bar (first assume the bar is normal)
			Point ptRightCorner = view.PointToScreen(location);
            Size dnSize = this._dn.GetSize();
			// Places the notification so that its bottom-right corner sits on the anchor point.
			this._dn.SetBounds (ptRightCorner.X - dnSize.Width, ptRightCorner.Y - dnSize.Height, dnSize.Width, dnSize.Height);

            if (_dn != _dnCustom)
                _dnCustom?.SetBounds(ptRightCorner.X - dnSize.Width, ptRightCorner.Y - dnSize.Height, dnSize.Width, dnSize.Height);

			this._modified = false;
		}

		// Update the information in the DragNotification
		internal void UpdateNotification ()
		{
			if (this._dn != null)
			{
				if (this._percentMode)
				{
					double percent = this._percent;
					DateTime finish = this._finish;
					if (this._absentMode)
					{
						percent = this._ht.Task.PercentComplete;
						finish = this._baseFinish;
					}
					this._dn.UpdatePercent (percent, finish);
					if (this._dn != this._dnCustom)
						this._dnCustom?.UpdatePercent (percent, finish);
				}
				else
				{
					BaseTask task = this._ht.Task;
					DurationUnits units = task.DurationUnits;
					if (this._absentMode)
					{
						this._dn.UpdateDates (task.Start, task.Finish, task.Duration, units);
						if (this._dn != this._dnCustom)
							this._dnCustom?.UpdateDates (task.Start, task.Finish, task.Duration, units);
					}
					else
					{
						// The duration is measured from the dragged dates using the task calendar
						// and schedule, in the task's own units.
						double dur = Util.GetDuration (this._ht.Task.Calendar, this._chartView.View.Schedule, units, this._start, this._finish);
						this._dn.UpdateDates (this._start, this._finish, dur, units);
						if (this._dn != this._dnCustom)
							this._dnCustom?.UpdateDates (this._start, this._finish, dur, units);
					}
				}
			}
		}

        /// <summary>
        /// Ends the drag. With ok it commits the result as an undoable command; without ok it only
        /// cleans up.
        /// </summary>
        internal void Finish (bool ok)
        {
            ChartView view = this._chartView;
			// Removing the control and releasing capture trigger OnMouseCaptureChanged, which
			// calls Finish(false). This check makes that second call skip the commit part.
			if (view.Controls.Contains (this))
			{
				this._timer.Enabled = false;
                view.Controls.Remove (this);
                this.Capture = false;

				if (ok)
				{
					if (_modified && !_absentMode)
					{
						// Recomputes the scroll date from the current pixel offset. The DayWidth
						// check avoids dividing by zero.
						if (_chartView.DayWidth > 0)
                            _chartView.ScrollDate = _chartView.BaseDate.AddDays((double)((_chartView.XOffset - _chartView.ScrollPosition.X) / _chartView.DayWidth));
                        BaseTask task = this._ht.Task;
						var project  = task.Project;
						RenvaLin gantt   = project.View;
						if (this._percentMode && !task.Inactive)
						{
							ICommand command = new ChangeTaskCompleteCommand (gantt, task, this._percent);
							command.Execute ();
						}
						else
						{
							ScheduleFrom scheduleFrom = project.ScheduleFrom;
							if (this._ht.Type == HitTestChartType.TaskCreate)
							{
								//$B001
                                DateTime nextDay = this._start.AddDays (1);
								CalendarException newWorkParams = null;
								// When a new task starts on a day with no working time, the user
								// chooses how to resolve it. For example, starting on a nonworking
								// Saturday followed by a nonworking Sunday leaves nextDay on
								// Monday with howmuchextradays = 2.
								if (gantt.Options.AskAboutNonworkingStart &&
									!this._chartView.View.Schedule.ContainsWorkingTime (this._start, nextDay))
								{
									int howmuchextradays = 1;
									while (!gantt.Schedule.ContainsWorkingTime (nextDay, nextDay.AddDays(1)))
                                    {
                                        nextDay = nextDay.AddDays (1);
										howmuchextradays++;
									}
									using (WizMoveTaskForm wnd = new WizMoveTaskForm (gantt, this._start, nextDay))
									{
										if (wnd.ShowDialog () == DialogResult.Cancel)
										{
											// Cancelling the dialog abandons the task creation.
											return;
										}
										if (wnd.HowToResolve == ResolveStartConflict.MakeWorking)
										{
											// Turns the start day into a working day through a
											// calendar exception that copies the default working
											// intervals. The exception is passed to
											// CreateTaskCommand.
											CalendarException newDay = new CalendarException ();		// a new exception
											newDay.Name = gantt.Schedule.CalendarExceptions.GenerateNewCalendarExceptionName();
											newDay.StartDate = this._start;
											newDay.Workday = true;

											newDay.Workday = true;
											gantt.DefaultWorkingTimes.Interval_1.CopyTo (newDay.Interval_1);
											gantt.DefaultWorkingTimes.Interval_2.CopyTo (newDay.Interval_2);
											gantt.DefaultWorkingTimes.Interval_3.CopyTo (newDay.Interval_3);
											gantt.DefaultWorkingTimes.Interval_4.CopyTo (newDay.Interval_4);
											gantt.DefaultWorkingTimes.Interval_5.CopyTo (newDay.Interval_5);
                                            newWorkParams = newDay;
										}
										else if (wnd.HowToResolve == ResolveStartConflict.MoveToNextWorking)
										{
											double dur = Util.GetDuration (task.Calendar, this._chartView.View.Schedule, DurationUnits.Days, this._start, this._finish);
											// Moves the start to the first working day and
											// lengthens the duration in days by the number of days
											// skipped.
											this._start = nextDay;
											this._finish = Util.GetFinish (task.Calendar, this._chartView.View.Schedule, this._start, dur + howmuchextradays, DurationUnits.Days);
										}
									}
								}
								//$B001 end
                                new CreateTaskCommand(gantt, task, _start, _finish, newWorkParams).Execute();
							}
							else if (this._ht.Type == HitTestChartType.TaskMove)
							{
								//task cannot be moved out of project bounds
								if (gantt.ResolveProjectLimits(task, _start, _finish))
									new MoveTaskCommand(gantt, task, _start, _finish).Execute();
							}
							else if (this._ht.Type == HitTestChartType.SubtaskMove)
							{
								new MoveSubTaskCommand (gantt, task, this._start, this._finish, this._ht.SubTaskIndex).Execute();
							}
							else if (this._ht.Type == HitTestChartType.TaskFinish)
							{
								new ChangeTaskFinishCommand (gantt, task, this._start, this._finish).Execute();
							}
							else if (this._ht.Type == HitTestChartType.SubtaskFinish)
							{
								new ChangeSubTaskFinishCommand (gantt, task, this._start, this._finish, this._ht.SubTaskIndex).Execute();
							}
							else if (this._ht.Type == HitTestChartType.TaskStart)
							{
								new ChangeTaskStartCommand (gantt, task, this._start, this._finish).Execute();
							}
						}
					}
				}
				view.ResetCursor();
			}
			if (_dn != null)
			{
                // Only the built-in notification belongs to this class and is disposed. The custom
                // control is hidden and told that the drag ended.
                if (_dn is DragNotification)
				{
                    _dn.Dispose();
                    _dn = null;
				}
                if (_dnCustom != null)
				{
                    _dnCustom.Visible = false;
                    _dnCustom.EndDrag(this._ht.Task);
                    _dnCustom = null;
				}
			}
		}

		// .................................................................................
		// Event Handlers

        /// <summary>
        /// Overrides the <see cref="Control.OnMouseMove"/> method. 
        /// </summary>
        /// <param name="e">Additional information for the OnMouseMove method.</param>
        protected override void OnMouseMove (MouseEventArgs e) 
		{
			Point ptScreen = MousePosition;

			// x is the horizontal distance from the press point in screen pixels.
			int x = ptScreen.X - this._ptDown.X;
			ChartView view = this._chartView;
			Point scroll = view.ScrollPosition;
			Point newCursorPos = ptScreen;
			newCursorPos = view.PointToClient(newCursorPos);
			newCursorPos.Y -= scroll.Y;
			// Moving more than 10 px above or below the task's row enters absent mode: the base
			// values and bounds are restored and scrolling stops.
			if (newCursorPos.Y <= this._ht.Row.Top - 10 || newCursorPos.Y >= this._ht.Row.Bottom + 10)
			{
				this._absentMode = true;
				this._timer.Enabled = false;
				this._start = this._baseStart;
				this._finish = this._baseFinish;
				Rectangle newBounds = this._baseRc;
				if (this._percentMode)
					this._percent = this._basePercent;
				else
					newBounds.Inflate(1, 1);
				this.SetBoundsInt (newBounds);
				this.UpdateNotification();
				return;
			}
			this._absentMode = false;

			// correction: the mouse position doesn't change and the view scrolls
			x += this._ptDownScrollPos.X - scroll.X;

			if (Math.Abs(x) > this._maxDelta)
			{
				this._maxDelta = Math.Abs(x);
			}
			DurationUnits smallTick = Util.TsToDurationUnits (view.MinUnit);
			if (this._percentMode)
			{
				if (x == 0 && this._maxDelta == 0)
				{
					// jitter is absent
					return;
				}
				this._modified = true;
				Rectangle rc = this._ht.TaskRectangle;
				// The progress width is limited to 0 through the full bar width.
				int newWidth = Math.Max (0, this._baseRc.Width + x);
				if (newWidth > rc.Width)
					newWidth = rc.Width;
				this.Width = newWidth - this._cutAmount;
				this._percent = 0;
				BaseTask task = this._ht.Task;
				if (newWidth > 0 && task.Duration > 0)
				{
					// Converts the progress width back to a date from the base start, rounds it,
					// converts it to completed units capped at the task duration, and then to a
					// percent. A zero width or zero duration gives 0 percent.
					DateTime nextDay = this._baseStart.AddDays(newWidth/view.DayWidth);
					this._finish = task.RoundToNearestUnit (nextDay, smallTick);

                    if (this._finish < this._start)
						this._finish = this._start;
					double completedUnits = Util.GetDuration (task.Calendar, view.View.Schedule, task.DurationUnits, this._start, this._finish);
					if (completedUnits > task.CommonDuration)
						completedUnits = task.CommonDuration;
					this._percent = task.GetCompletedPercents (completedUnits);
				}
			}
			else
			{
				BaseTask task = this._ht.Task;
				//Handling switch to Drag & Drop link mode
				//We got here because mouse went from start zone to the beginning of the task.
				//(with the left button Down at hardware hit rectangle)
				//It is still possible to switch into link mode, if the mouse position is not beyond of allowed limits,
				//defined by arrows
				if (this._allowLinkMode)
				{	
					if (this._chartView.View.DragNotificationControl == null || this._chartView.View.DragNotificationControl.AllowLinkMode)
					{
						Point pt = view.PointToClient (ptScreen);
						if (pt.Y > this._ht.Row.Top + scroll.Y && pt.Y < this._ht.Row.Bottom + scroll.Y)
						{
							//after a symmetrical jitter, the mouse is yet over the task bar. 
							//Do not switch into link mode
						}
						else
						{
							//check whether tasks can link horizontally
							bool startMode = this._maxDelta <= view.Rows.DefaultSize;

							if (!startMode)
							{
								HitTestChartInfo ht = new HitTestChartInfo (view, pt.X, pt.Y);
								if (ht.Type != HitTestChartType.TaskCreate && ht.Task != task && view.CanAddLinkToTask(task, ht.Task))
									startMode = true;
							}
							if (startMode)
							{
								// The marquee ends uncommitted before link mode takes over.
								this.Finish (false);
								view.StartLinkMode (task, this._ptDown);

								return;
							}
						}
					}
				}
				if (x == 0)
				{//jitter, may happened because of scrollbar or spinner button
					return;
				}
				
				this._modified = true;
				DateTime newDate;
				if (this._ht.Type == HitTestChartType.SubtaskMove)
				{
					ScheduleFrom scheduleFrom = task.Project.ScheduleFrom;
					// Keeps the subtask's calendar duration, measured from the base dates, and
					// moves its start. For example, x = 60 at DayWidth 20 shifts it by 3 days
					// before rounding.
					newDate = this._baseStart.AddDays(x/view.DayWidth);
					newDate = task.RoundToNearestUnit(newDate, smallTick);
					if (newDate == this._start)
					{
						return;	// jitter, nothing changed
					}
					
					double dur = Util.GetDuration (task.Calendar, view.View.Schedule, task.DurationUnits, this._baseStart, this._baseFinish);
					this._start = newDate;
					this._finish = Util.GetFinish (task.Calendar, view.View.Schedule, this._start, dur, task.DurationUnits);
				}
				else if (this._ht.Type == HitTestChartType.TaskMove)
				{
					ScheduleFrom scheduleFrom = task.Project.ScheduleFrom;
					// A move keeps the task duration and anchors on the start or the finish,
					// depending on which date the project schedules from.
					double dur = task.CommonDuration;
                    if (scheduleFrom == ScheduleFrom.ProjectStartDate)
					{
						newDate = this._baseStart.AddDays(x/view.DayWidth);
						newDate = task.RoundToNearestUnit(newDate, smallTick);
						if (newDate == this._start)
						{
							return;	// jitter, nothing changed
						}
						this._start = newDate;
						this._finish = Util.GetFinish (task.Calendar, view.View.Schedule, this._start, dur, task.DurationUnits);
					}
					else
					{
						newDate = this._baseFinish.AddDays(x/view.DayWidth);
						newDate = task.RoundToNearestUnit(newDate, smallTick);
						if (newDate == this._finish)
						{
							return;	// jitter, nothing changed
						}
						this._finish = newDate;
						this._start = Util.GetStart (task.Calendar, view.View.Schedule, this._finish, dur, task.DurationUnits);
					}
				}
				else if (this._ht.Type == HitTestChartType.TaskFinish || this._ht.Type == HitTestChartType.SubtaskFinish)
				{
					newDate = this._baseFinish.AddDays(x/view.DayWidth);
					newDate = task.RoundToNearestUnit(newDate, smallTick);
					if (newDate == this._finish)
					{
						return;	// jitter, nothing changed
					}
					this._finish = newDate;
				}
				else if (this._ht.Type == HitTestChartType.TaskStart)
				{
					newDate = this._baseStart.AddDays(x/view.DayWidth);
					newDate = task.RoundToNearestUnit(newDate, smallTick);
					if (newDate == this._start)
					{
						return;	// jitter, nothing changed
					}
					this._start = newDate;
				}
				else if (HitTestChartType.TaskCreate == this._ht.Type)
				{
					newDate = this._baseStart.AddDays(x/view.DayWidth);
					newDate = task.RoundToNearestUnit (newDate, smallTick);
					// Dragging right keeps the base start and moves the finish. Dragging left
					// keeps the base finish and moves the start.
					if (x > 0)
					{
						if (this._finish == newDate && this._start == this._baseStart)
						{
							return;	// jitter, nothing changed
						}
						this._start = this._baseStart;
						this._finish = newDate;
					}
					else
					{
						if (this._start == newDate && this._finish == this._baseFinish)
						{
							return;	// jitter, nothing changed
						}
						this._start  = newDate;
						this._finish = this._baseFinish;
					}
				}
				Rectangle newBounds = this._baseRc;
				// Moves the rectangle by the start shift and widens it by the change in span. For
				// example, with a 2-day base, DayWidth 20, start +1 day and a 3-day span, X and
				// Width both grow by 20.
				newBounds.X += Util.DoubleToInt (this._start.Subtract (this._baseStart).TotalDays * view.DayWidth);
				newBounds.Width += Util.DoubleToInt ((this._finish.Subtract(this._start).TotalDays - this._baseFinish.Subtract(this._baseStart).TotalDays) * view.DayWidth);
				newBounds.Inflate (1, 1);
				this.SetBoundsInt (newBounds);
			}

			newCursorPos = view.PointToClient (MousePosition);
			Rectangle clientRect = view.ClientRectangle;
			if (newCursorPos.X < 0 || newCursorPos.X > clientRect.Right)
			{
				// Past the left edge the view scrolls toward earlier dates, past the right edge
				// toward later ones.
				this._scrollingDelta = newCursorPos.X < 0 ? 10 : -10;
				this._timer.Enabled = true;
			}
			else
			{
				this._timer.Enabled = false;
			}
			this.UpdateNotification();
		}
		private void Timer_Tick (object sender, System.EventArgs e)
		{
			if (this._timer != null)
			{
				ChartView ganttView = this._chartView;
				Point p = ganttView.ScrollPosition;
				int old = p.X;
				p.X += this._scrollingDelta;
				ganttView.ScrollPosition = p;
				// Uses the scroll change actually applied, which the grid may limit, and shifts
				// the base rectangle and the control by it so the marquee stays with the chart
				// content.
				int x = ganttView.ScrollPosition.X - old;
				this._baseRc.X += x;
				this.Left += x;
				this.UpdateNotification();
			}
		}
		protected override void OnMouseUp (MouseEventArgs e) 
		{
			// Commits first, then raises the task bar click for the same task.
			this.Finish(true);
			this._chartView.View.RaiseTaskBarClick (this._ht.Task, e);
		}
		protected override void OnMouseCaptureChanged (EventArgs e)
		{
			// Any loss of capture, including the release in Finish, ends the drag without
			// committing.
			this.Finish (false);
		}
		protected override void OnPaint (PaintEventArgs e)
		{
			// While a create drag is in absent mode, nothing is painted here.
			if (this._absentMode && !this._percentMode && this._ht.Type == HitTestChartType.TaskCreate)
				return;	// do not draw border twice
			Graphics g = e.Graphics;
			Rectangle rc = this.ClientRectangle;
			// Shrunk by one pixel because DrawRectangle covers one pixel more than the given width
			// and height.
			rc.Width -= 1;
			rc.Height -= 1;
			Color color = this._chartView.View.MarqueeColor;
			if (this._percentMode)
			{
				Pen pen = new Pen (color);
				g.DrawRectangle (pen, rc);
				pen.Dispose ();
				using (Brush br = new SolidBrush (Util.LighterColor(color)))
				{
					g.FillRectangle (br, rc);
				}
			}
			else
			{
				Pen pen = new Pen (color);
				// Draws three nested dotted rectangles, alternating one pixel on and one pixel
				// off, for the move and resize border.
				pen.DashPattern = new float[]{1, 1};
				g.DrawRectangle (pen, rc);
				rc.Inflate (-1, -1);
				g.DrawRectangle (pen, rc);
				rc.Inflate (-1, -1);
				g.DrawRectangle (pen, rc);
				pen.Dispose ();
			}
		}
	}
}
