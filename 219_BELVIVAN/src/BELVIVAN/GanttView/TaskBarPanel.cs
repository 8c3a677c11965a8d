/*
 * Turns mouse gestures on the Gantt chart's row panel into task edits. MouseMove picks a cursor
 * from a hit test. A left press records the hit test and pending dates, wires the drag manager's
 * events and registers the pressed bar, rectangle or row as the drag source. DragOver recomputes
 * the pending start, finish, percent or deadline and shows it in the notification popup. DragDrop
 * commits the change through a command object, and Dispose (also run on button release) unhooks
 * every handler so the next press starts clean.
 */
using System;
using System.Windows.Controls;
using BELVIVAN.Grid;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Ink;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.Timers;
using C1.GanttView;
using System.Linq;
using BELVIVAN.Core;
using BELVIVAN.Localization;


namespace BELVIVAN.GanttView
{
    internal  class TaskBarPanel : StackPanel, IDisposable
    {
       
        internal GanttChartView _chart;
        internal BaseTask _currentTask;
        /// <summary>
        /// Popup that follows the drag and shows the header text plus live dates, percent or
        /// deadline; it is registered and shown on press and hidden on capture loss, double click
        /// and Dispose.
        /// </summary>
        private DragNotification _dn=new DragNotification();
        /// <summary>
        /// Drag manager for one press-to-release session: its events are attached on press and
        /// detached in Dispose, and its Canvas hosts the temporary link line.
        /// </summary>
        private Marquee _ddMgr=new Marquee();
        private BarType _barType;      
        /// <summary>
        /// Horizontal step added to the chart's scroll position on each timer tick while the
        /// pointer is outside the chart: +10 when left of it, -10 when right of it.
        /// </summary>
        private double _scrollingDelta;
        /// <summary>
        /// Auto-scroll timer; DragLeave enables it and DragEnter or capture loss disables it, and
        /// its Elapsed handler exists only between DragStart and Dispose.
        /// </summary>
        private Timer _timer = new Timer();
        /// <summary>
        /// Pointer position at drag start relative to the drag source (the bar itself), so Move can
        /// subtract it to find where the bar's left edge lands.
        /// </summary>
        private Point _startPoint;
        /// <summary>
        /// Pending dates edited during the drag; every DragOver branch rewrites one or both and
        /// DragDrop passes them to the command.
        /// </summary>
        internal DateTime _start;
        internal DateTime _finish;
        /// <summary>
        /// Finish captured at press, so GoRight offsets the original finish by total pointer travel
        /// instead of adding up per-event deltas.
        /// </summary>
        private DateTime _baseFinish;
        private DateTime _deadLine;
        private double _percent;
        internal FrameworkElement _dragElement = null;
        /// <summary>
        /// Anchor date for Create: the first clicked date, which stays fixed while dragging left
        /// moves the start and dragging right moves the finish.
        /// </summary>
        private DateTime _baseDate=new DateTime();
        private Line _linkLine;
        /// <summary>
        /// Last known pointer position; set to the origin in the constructor and read nowhere else
        /// in this class.
        /// </summary>
        private Point _preMousePoint;
        /// <summary>
        /// Pointer position at drag start relative to this panel; origin of the link line and of
        /// the GoRight travel.
        /// </summary>
        private Point _startMousePoint;
        /// <summary>
        /// Set once a move or create drag is underway; it stops MouseMove from changing the cursor
        /// and blocks switching into link mode until release.
        /// </summary>
        private bool _isMoving;
        /// <summary>
        /// True only after pressing on a task or subtask move area, and cleared once link mode
        /// starts, so one drag can switch into link mode at most once.
        /// </summary>
        private bool _allowLinkMode;
        /// <summary>
        /// Hit test from the press, kept so DragOver and DragDrop know whether a task or a subtask
        /// was grabbed, even though the pointer has moved since.
        /// </summary>
        private HitTestChartInfo _ht;
      
        internal TaskBarPanel(GanttChartView chart)
        {
            _chart = chart;
            _preMousePoint = new Point(0,0);
            // Preview event, so the press is seen before child bars handle it and the drag can be
            // set up from the element under the pointer.
            this.PreviewMouseLeftButtonDown += TaskBarPanel_PreviewMouseLeftButtonDown;
            this.MouseMove += TaskBarPanel_MouseMove;
            this.MouseLeftButtonUp += TaskBarPanel_MouseLeftButtonUp;
           
        }

        private void TaskBarPanel_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Read-only views skip the cleanup as well as the drag setup, since the press handler
            // returned before wiring anything.
            if (_chart.View.ReadOnly)
                return;
            // Only cursors set by create or link mode are reset here; move and stretch cursors are
            // left for the next MouseMove to replace.
            if (this.Cursor == Preset.CreateTaskCursor|| this.Cursor == Preset.AddLinkCursor)
                this.Cursor = Cursors.Arrow;
            _ddMgr.HideDropMarkder();
            _ddMgr.Canvas.Children.Remove(_linkLine);
            _isMoving = false;
            // Release ends the session whether or not a drop happened, so handlers wired on press
            // do not pile up across clicks.
            Dispose();
        }

        private void TaskBarPanel_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
           
           
            // While a move or create drag runs, the cursor stays as set on press so it does not
            // flicker between bar zones.
            if (_chart.View.ReadOnly || _isMoving)
                return;
            // Adds the horizontal scroll offset because e.GetPosition gives viewport coordinates,
            // and the hit test works in whole-chart coordinates.
            HitTestChartInfo ht = new HitTestChartInfo(_chart, e.GetPosition(_chart).X + _chart.ScrollPosition.X, e.GetPosition(_chart).Y);

            // Split mode overrides every hit-test zone; the next press performs the split.
            if (_chart.View.SplittingTask)
            {
                this.Cursor = Preset.SplitTaskCursor;
                return;
            }
            switch (ht.Type)
            {
                case HitTestChartType.TaskMove:
                case HitTestChartType.Deadline:
                case HitTestChartType.SubtaskMove:
                    this.Cursor = Preset.MoveTaskCursor;
                    break;

                case HitTestChartType.TaskPercent:
                    this.Cursor = Preset.ChangePercentCursor;
                    break;

                case HitTestChartType.TaskStart:
                    this.Cursor = Preset.StretchLeftCursor;
                    break;

                case HitTestChartType.TaskFinish:
                case HitTestChartType.SubtaskFinish:
                    this.Cursor = Preset.StretchRightCursor;
                    break;

                default:
                    this.Cursor = Cursors.Arrow;
                    break;
            }
           
        }

        private void TaskBarPanel_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (_chart.View.ReadOnly)
                return;
            // Same viewport-to-chart conversion as MouseMove; the result is kept in _ht for the
            // whole drag.
            HitTestChartInfo ht = new HitTestChartInfo(_chart, e.GetPosition(_chart).X + _chart.ScrollPosition.X, e.GetPosition(_chart).Y);
            _allowLinkMode = false;
            _ht = ht;

            // A split-mode press never starts a drag: it splits only when the date falls inside a
            // subtask (index above -1), then leaves split mode and refreshes the toolbar either
            // way.
            if (_chart.View.SplittingTask)
            {
                if (ht.Task != null && ht.Task.GetSubtaskToSplit(ht.CurrentDate) > -1)
                {
                    new SplitTaskCommand(_chart.View, ht.Task, ht.CurrentDate, 1).Execute();
                }
                _chart.View.SplittingTask = false;
                _chart.View.UpdateToolStripItemState();
                return;
            }
            // Maps the pressed zone to a drag effect; areas with no matching case stay None and
            // may become Create below.
            DragDropEffect effect = DragDropEffect.None;
            switch (ht.Type)
            {
                case HitTestChartType.Deadline:
                    effect = DragDropEffect.DeadLine;
                    break;
                case HitTestChartType.TaskMove:
                case HitTestChartType.SubtaskMove:
                    effect = DragDropEffect.Move;
                    break;
                case HitTestChartType.TaskPercent:
                    effect = DragDropEffect.Percent;
                    break;
                case HitTestChartType.TaskStart:
                    effect = DragDropEffect.GoLeft;
                    break;
                case HitTestChartType.TaskFinish:
                case HitTestChartType.SubtaskFinish:
                    effect = DragDropEffect.GoRight;
                    break;
            }
            _currentTask = ht.Task;
            bool isEmptyCell = ht.Type == HitTestChartType.EmptyArea;
            // These flags let a press on an empty row with neither start nor finish set count as
            // the start of task creation.
            bool start = (_currentTask.Start == null);
            bool finish = (_currentTask.Finish == null);

            // Selects the pressed row, keeping the grid's current column, or column 0 when none is
            // set.
            this._chart.View.Grid.Select(ht.Row.Index, _chart.View.Grid.Col>=0? _chart.View.Grid.Col: 0, false, false);

            // A double click opens a dialog instead of dragging: the link dialog when a link was
            // hit, otherwise task information (calendar page for a deadline), except for group and
            // alias tasks.
            if (_chart.View.SelectedTask != null && e.ClickCount == 2 && !_chart.IsReadOnly)
            {
                if (ht.Predecessor != null)
                { //    show link rows dialog
                  _chart.View.ShowLinkDialog(ht.Predecessor);
                }
                else if (! (_currentTask is GroupTask) && ! (_currentTask is AliasTask))
                {
                    if (ht.Type.Equals(HitTestChartType.Deadline))
                    {
                        _chart.View.ShowTaskInfoDialog(EditTaskMode.Calendar);
                    }
                    else
                    {
                        _chart.View.ShowTaskInfoDialog(EditTaskMode.Default);
                    }
                }
                e.Handled = true;
                return;
            }
            // The drag continues only for non-summary tasks when the press was on an empty row of
            // a task with no start or finish, on a TaskBar, or on a Rectangle whose task has a
            // deadline or whose hit was a task finish, subtask move or subtask finish zone;
            // anything else returns here.
            if (!(isEmptyCell && start && finish && (this.Children[ht.RowIndex]) != null) && !(e.OriginalSource is TaskBar) && !(e.OriginalSource is Rectangle && (_currentTask.Deadline!=null || ht.Type==HitTestChartType.TaskFinish || ht.Type == HitTestChartType.SubtaskMove || ht.Type == HitTestChartType.SubtaskFinish)) || _currentTask.Summary)
                return;     
            _ddMgr.RegisterDropTarget(this, true);
            // The manager needs 3 pixels of pointer travel before it starts the drag, so a plain
            // click never fires DragStart.
            _ddMgr.DragThreshold = 3;


            _ddMgr.DragDrop += _ddMgr_DragDrop;
            _ddMgr.DragStart += _ddMgr_DragStart;
            _ddMgr.DragOver += _ddMgr_DragOver;
            _ddMgr.DragEnter += _ddMgr_DragEnter;
            _ddMgr.DragLeave += _ddMgr_DragLeave;
            _ddMgr.BorderColor = _chart.View.MarqueeColor;

            _ddMgr.Canvas.LostMouseCapture += Canvas_LostMouseCapture;

            // A bar or a rectangle becomes the drag source itself, and the task comes from its
            // Tag, which can differ from the hit-tested task.
            if (e.OriginalSource is TaskBar)
            {
                _dragElement = e.OriginalSource as TaskBar;
                _currentTask = _dragElement.Tag as BaseTask;
                _ddMgr.RegisterDragSource(_dragElement, effect, 0, true);
                _ddMgr.ShowDropMarker(_dragElement, e);
            }
            else if (e.OriginalSource is Rectangle)
            {
                _dragElement = e.OriginalSource as Rectangle;
                _currentTask = _dragElement.Tag as BaseTask;
                _ddMgr.RegisterDragSource(_dragElement, effect, 0, true);
                _ddMgr.ShowDropMarker(_dragElement, e);
            }
            else
            {
                // Any other source is an empty row, so the row element becomes the source and the
                // effect switches to Create.
                this.Cursor = Preset.CreateTaskCursor;
                effect = DragDropEffect.Create;
                _dragElement = this.Children[ht.RowIndex] as FrameworkElement;
                _ddMgr.RegisterDragSource(_dragElement, effect, 0, true);

            }

            if (effect == DragDropEffect.Create)
            {
                // Converts the pointer to a date from BaseDate: with DayWidth 20 and x = 70 the
                // date is 3.5 days after BaseDate, then rounded to the chart's smallest time unit.
                double x = e.GetPosition(_chart).X + _chart.ScrollPosition.X + _chart.XOffset;
                DateTime d = _chart.BaseDate.AddDays(x / _chart.DayWidth);
                var from = _currentTask.Project.ScheduleFrom;
                d = _currentTask.RoundToNearestUnit(d, _chart.MinUnit.TsToDurationUnits());

                // Because && binds tighter than ||, this reads (start-scheduled and no start) or
                // (finish-scheduled and no finish); in that case both dates begin at the clicked
                // date.
                if (from == ScheduleFrom.ProjectStartDate && _currentTask.Start == null || (from == ScheduleFrom.ProjectFinishDate && _currentTask.Finish == null))
                {
                    _start = d;
                    _finish = d;

                }
                else if (from == ScheduleFrom.ProjectStartDate)
                {
                    _finish = d;
                    _start = _currentTask.Start.Value;
                    if (_finish < _start)
                        _finish = _start;
                }
                else
                {
                    _start = d;
                    _finish = _currentTask.Finish.Value;
                    if (_start > _finish)
                        _start = _finish;
                }
                _baseDate = _start;
            }
            else
            {
                _barType = _currentTask.IdentifyBarType();
                // Duration-only bars have no dates of their own, so they are placed from the
                // project start or finish using the task's duration and calendar.
                if (_barType == BarType.DurationOnly || _barType == BarType.DurationOnlyMilestone)
                {
                    var project = _currentTask.Project;
                    if (project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
                    {
                        _start = project.GetProjectStartDate();
                        _finish = Util.GetFinish(_currentTask.Calendar, project.View.Schedule, _start, _currentTask.Duration, _currentTask.DurationUnits);
                        _baseFinish = _finish;

                    }
                    else
                    {
                        _finish = project.GetProjectFinishDate();
                        _start =Util.GetStart(_currentTask.Calendar, project.View.Schedule, _finish, _currentTask.Duration, _currentTask.DurationUnits);
                        _baseFinish = _finish;
                    }
                }
                else
                {
                    // PartDates stores each subtask as a start/finish pair in one flat list:
                    // subtask 1 uses entries 2 and 3.
                    int index = ht.SubTaskIndex * 2;
                    if (ht.Type == HitTestChartType.SubtaskMove || ht.Type == HitTestChartType.SubtaskFinish)
                    {
                        _start = _currentTask.Parts.PartDates[index];
                        _finish = _currentTask.Parts.PartDates[index + 1];
                        _baseFinish = _finish;
                    }
                    else
                    {
                        // Missing dates fall back to today so the drag arithmetic always has
                        // values.
                        _start = _currentTask.Start.HasValue ? _currentTask.Start.Value : DateTime.Today;
                        _finish = _currentTask.Finish.HasValue ? _currentTask.Finish.Value : DateTime.Today;
                        _baseFinish = _finish;

                    }

                }
                // Only move drags may turn into link drags; DragOver makes that switch.
                if (ht.Type == HitTestChartType.TaskMove || ht.Type == HitTestChartType.SubtaskMove)
                {
                    this.Cursor = Preset.MoveTaskCursor;
                    _allowLinkMode = true;

                }

            }

            string name;
            // Header text for the popup: "create" for a task not yet initialized, otherwise the
            // task name (or a localized "Unnamed") formatted for milestone, deadline or plain
            // task.
            if (!_currentTask.Initialized)
            {
                name = C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "GanttView_CreateTask", "Create Task");
            }
            else
            {
                name = _currentTask.Name.Length > 0 ? _currentTask.Name : C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "GanttView_UnnamedTaskBrief", "Unnamed");
                if (_barType == BarType.Milestone || _barType == BarType.DurationOnlyMilestone)
                {
                    name = String.Format(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "GanttView_MarqueeMilestoneTitle", "Milestone: {0}"), name);
                }
                else
                {
                    if (effect == DragDropEffect.DeadLine)
                    {
                        name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskProperty_Deadline", "DeadLine");
                    }
                    else
                    {
                        name = String.Format(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "GanttView_MarqueeTaskTitle", "Task: {0}"), name);
                    }
                }
            }
            _dn.SetHeaderText(name);
            // Percent and deadline drags use their own popup layouts instead of the bar type's.
            if (effect == DragDropEffect.Percent)
            {
                _dn.Register(this, BarType.Progress);
            }
            else if (effect == DragDropEffect.DeadLine)
            {
                _dn.Register(this, BarType.Deadline);
            }
            else
            {
                _dn.Register(this, _barType);
            }
            // The popup is centred over the bar and lifted 10 pixels, but not while the grid has a
            // cell editor open; Create shows it later, in DragStart.
            if (effect != DragDropEffect.Create && ((C1GridControl)_chart.View.Grid).ActiveEditor==null)
                _dn.Show(-_dragElement.Width / 2, -10);
            // A second click of a double click hides what this press just showed, since the double
            // click was already handled above.
            if (e.ClickCount == 2 && !_chart.IsReadOnly)
            {
                _dn.Hide();
                _ddMgr.HideDropMarkder();
                return;
            }                
        }

        /// <summary>
        /// Losing capture ends auto-scrolling and hides the popup, so neither outlives an
        /// interrupted drag.
        /// </summary>
        private void Canvas_LostMouseCapture(object sender, MouseEventArgs e)
        {
            if (_timer != null)
                _timer.Enabled = false;
            if (_dn != null)
                _dn.Hide();
        }
        private void _ddMgr_DragLeave(object source, DragDropEventArgs e)
        {
            // Leaving across the left edge (x < 0) or into the last 17 pixels of the width starts
            // auto-scroll; leaving anywhere else stops it.
            double x = e.GetPosition(_chart).X;
            if (_timer != null)
            {
                if (x < 0 || x > _chart.ActualWidth - 17)
                {
                    _scrollingDelta = x < 0 ? 10 : -10;
                    _timer.Enabled = true;
                }
                else
                {
                    _timer.Enabled = false;
                }
            }
        }
        /// <summary>
        /// Coming back over the panel stops auto-scroll.
        /// </summary>
        private void _ddMgr_DragEnter(object source, DragDropEventArgs e)
        {
            if (_timer != null)
                _timer.Enabled = false;
        }
 
        private void _ddMgr_DragOver(object source, DragDropEventArgs e)
        {
            // Source-relative X measures travel within the grabbed bar; target-relative X gives
            // where the pointer is on the panel.
            var dragSourcePosition = e.GetPosition(e.DragSource);
            var dropTargetPosition = e.GetPosition(e.DropTarget);
            // Offset of this panel inside the drag canvas, added to Y so the link line, drawn on
            // the canvas, lines up with panel coordinates.
            var offset = this.C1TransformToVisual(_ddMgr.Canvas).Transform(new Point());
            // Switches to link mode when the pointer has moved at least half the bar height
            // vertically but less than 3 pixels horizontally, before any move began; the line
            // starts at zero length at the press point.
            if (_allowLinkMode && !_isMoving && Math.Abs(dragSourcePosition.X - _startPoint.X) < 3 && Math.Abs(dragSourcePosition.Y - _startPoint.Y) >= _dragElement.Height / 2)
            {
                _linkLine = new Line()
                {
                    X1 = _startMousePoint.X,
                    Y1 = _startMousePoint.Y + offset.Y,
                    X2 = _startMousePoint.X,
                    Y2 = _startMousePoint.Y + offset.Y,
                    StrokeThickness = 1,
                    Stroke = new SolidColorBrush(Colors.Black)
                };
                _ddMgr.Canvas.Children.Add(_linkLine);
                e.Effect = DragDropEffect.AddLink;
                _allowLinkMode = false;
                this.Cursor = Preset.AddLinkCursor;
                _dn.Hide();
            }

            switch (e.Effect)
            {
                case DragDropEffect.Percent:
                    // Percent: the pointer X inside the bar, in days from the start, gives a date;
                    // the worked duration up to it is capped at the task's full duration, so
                    // dragging past the end still gives at most 100 percent.
                    var date = _start.AddDays(dragSourcePosition.X / _chart.DayWidth);
                    _finish = _currentTask.RoundToNearestUnit(date, _chart.MinUnit.TsToDurationUnits());
                    var duration = Util.GetDuration(_currentTask.Calendar, _chart.View.Schedule, _currentTask.DurationUnits, _start, _finish);
                    if (duration > _currentTask.CommonDuration)
                        duration = _currentTask.CommonDuration;
                    _percent = _currentTask.GetCompletedPercents(duration);
                    _dn.UpdatePercent(_percent, _finish);
                    break;
                case DragDropEffect.Move:
                    // Pointer X on the panel minus the grab offset in the bar is the bar's new
                    // left edge: target X 250, grab 50, DayWidth 25 gives 8 days after MinDate.
                    double delta = dropTargetPosition.X - _startPoint.X;
                    var t = e.DragSource.Tag as BaseTask;                   
                    if (_ht.Type == HitTestChartType.SubtaskMove)
                    {
                        // A subtask keeps its worked length: the duration is measured from the old
                        // dates before _start is replaced, then a new finish is computed from it.
                        date = _chart.MinDate.AddDays(delta / _chart.DayWidth);
                        date = t.RoundToNearestUnit(date, t.DurationUnits);
                        var dur = Util.GetDuration(t.Calendar, _chart.View.Schedule, t.DurationUnits, _start, _finish);
                        _start = date;
                        _finish = Util.GetFinish(t.Calendar, _chart.View.Schedule, _start,dur, t.DurationUnits);                      
                    }
                    else
                    {
                        _start = _chart.MinDate.AddDays(delta / _chart.DayWidth);
                        _start = t.RoundToNearestUnit(_start, t.DurationUnits);
                        // A whole task is re-finished from its stored duration, so the calendar
                        // decides where the finish falls.
                        _finish = Util.GetFinish(t.Calendar, _chart.View.Schedule, _start, t.Duration, t.DurationUnits);
                    }
                    _dn.UpdateDates(_start , _finish,t.Duration, t.DurationUnits);
                    // Once the pointer has moved 3 pixels horizontally, this is a real move, and
                    // link mode can no longer start.
                    if (Math.Abs(dragSourcePosition.X - _startPoint.X) >= 3)
                    {
                        _isMoving = true;
                    }
                    break;
                case DragDropEffect.GoLeft:
                    // GoLeft measures from the bar's right edge: Width 100, pointer at -40 gives
                    // -140 pixels, which at DayWidth 20 puts the start 7 days before the finish.
                    date = _finish.AddDays((dragSourcePosition.X - _dragElement.Width) / _chart.DayWidth);
                    _start = _currentTask.RoundToNearestUnit(date, _currentTask.DurationUnits);
                    var dura = Util.GetDuration(_currentTask.Calendar, _chart.View.Schedule, _currentTask.DurationUnits, _start, _finish);
                    _dn.UpdateDates(_start, _finish, dura, _currentTask.DurationUnits);
                    break;
                case DragDropEffect.GoRight:

                    // GoRight adds the total pointer travel since the press to the finish captured
                    // then.
                    date = _baseFinish.AddDays((dropTargetPosition.X - _startMousePoint.X) / _chart.DayWidth);
                    _finish = _currentTask.RoundToNearestUnit(date, _currentTask.DurationUnits);
                    double dur1 = Util.GetDuration(_currentTask.Calendar, _chart.View.Schedule, _currentTask.DurationUnits, _start, _finish);
                    _dn.UpdateDates(_start, _finish, dur1, _currentTask.DurationUnits);
                    break;
                case DragDropEffect.Create:
                    this.Cursor = Preset.CreateTaskCursor;
                    // Create extends from the anchor date: dragging right rounds the finish,
                    // dragging left rounds the start, and the anchor stays the other end.
                    var d = _baseDate.AddDays((dragSourcePosition.X - _startPoint.X) / _chart.DayWidth);
                    if (dragSourcePosition.X > _startPoint.X)
                    {
                        _start = _baseDate;
                        _finish = _currentTask.RoundToNearestUnit(d, _currentTask.DurationUnits);
                    }
                    else
                    {
                        _finish = _baseDate;
                        _start = _currentTask.RoundToNearestUnit(d, _currentTask.DurationUnits);
                    }

                    var duration1 = Util.GetDuration(_currentTask.Calendar, _chart.View.Schedule, _currentTask.DurationUnits, _start, _finish);
                    _dn.UpdateDates(_start, _finish, duration1, _currentTask.DurationUnits);
                    _isMoving = true;
                    break;
                case DragDropEffect.AddLink:
                    // Only the line's far end follows the pointer; its start stays at the press
                    // point.
                    _linkLine.X2 = dropTargetPosition.X;
                    _linkLine.Y2 = dropTargetPosition.Y+ offset.Y;
                    break;
                case DragDropEffect.DeadLine:
                    DurationUnits minUnit = _chart.MinUnit.TsToDurationUnits();
                    // The deadline moves by the pointer X inside its marker converted to days,
                    // then rounds to the chart's smallest unit.
                    var deadlinse = _currentTask.Deadline.Value.AddDays(dragSourcePosition.X / _chart.DayWidth);
                    _deadLine = _currentTask.RoundToNearestUnit(deadlinse, minUnit);
                    _dn.UpdateDeadline(_deadLine);
                    break;
            }
        }

        private void _ddMgr_DragStart(object source, DragDropEventArgs e)
        {
            // Both origins are stored when the drag begins, so later DragOver deltas measure from
            // this point and not from the press.
            this._startPoint = e.GetPosition(e.DragSource);
            _startMousePoint = e.GetPosition(this);
            if (e.Effect == DragDropEffect.Create)
            {
                _dn.Show(0, -100);

            }
                      
            // Hooks the auto-scroll tick for this session only; Dispose removes it, so repeated
            // drags do not add duplicate handlers.
            _timer.Elapsed += _timer_Elapsed;
            _timer.Interval = 100;
        }
        private void _ddMgr_DragDrop(object source, DragDropEventArgs e)
        {
            // Fresh hit test at the drop point, used only for link creation; the other branches
            // use the press-time _ht.
            HitTestChartInfo ht = new HitTestChartInfo(_chart, e.GetPosition(_chart).X + _chart.ScrollPosition.X, e.GetPosition(_chart).Y);

            switch (e.Effect)
            {
                case DragDropEffect.Percent:
                    // Inactive tasks keep their percent complete even after a percent drag.
                    if (!_currentTask.Inactive)
                        new ChangeTaskCompleteCommand(_chart.View, _currentTask, _percent).Execute();
                    break;
                case DragDropEffect.Move:
                    switch (_ht.Type)
                    {
                        case HitTestChartType.TaskMove:
                            // A whole-task move is applied only after the view accepts the new
                            // dates against the project limits.
                            if (_chart.View.ResolveProjectLimits(_currentTask, _start, _finish))
                                new MoveTaskCommand(_chart.View, _currentTask, _start, _finish).Execute();
                            break;
                        case HitTestChartType.SubtaskMove:
                            if(_currentTask.Parts!=null)
                            {
                                new MoveSubTaskCommand(_chart.View, _currentTask, _start, _finish, _ht.SubTaskIndex).Execute();
                            }
                            break;
                    }

                    break;
                case DragDropEffect.GoLeft:
                    new ChangeTaskStartCommand(_chart.View, _currentTask, _start, _finish).Execute();
                    break;
                case DragDropEffect.GoRight:
                    switch (_ht.Type)
                    {
                        case HitTestChartType.TaskFinish:
                            new ChangeTaskFinishCommand(_chart.View, _currentTask, _start, _finish).Execute();
                            break;
                        case HitTestChartType.SubtaskFinish:
                            if (_currentTask.Parts != null)
                            {
                                new ChangeSubTaskFinishCommand(_chart.View, _currentTask, _start, _finish, _ht.SubTaskIndex).Execute();
                            }
                            break;
                    }
                    
                    break;
                case DragDropEffect.Create:
                    // When asked to and the first day has no working time, counts days until one
                    // does: from a Saturday with Sunday off and Monday working, next ends on
                    // Monday with days = 2, then the conflict dialog opens.
                    DateTime next = _start.AddDays(1);
                    if (_chart.View.Options.AskAboutNonworkingStart && !_chart.View.Schedule.ContainsWorkingTime(_start, next))
                    {
                        int days = 1;
                        while (!_chart.View.Schedule.ContainsWorkingTime(next, next.AddDays(1)))
                        {
                            next = next.AddDays(1);
                            days++;
                        }
                        _chart.View.ShowConflictResolverDialog(_start, next, days, this);
                    }
                    else
                    {
                        // With no conflict, the task is created with no calendar exception.
                        CalendarException exception = null;                        
                        new CreateTaskCommand(_chart.View, _currentTask, _start, _finish, exception).Execute();
                    }
                    break;
                case DragDropEffect.AddLink:
                    // A link is made only when dropped on a different task that is neither a
                    // summary nor a group task.
                    if (ht.Type != HitTestChartType.EmptyArea && !_currentTask.Equals(ht.Task) && !ht.Task.Summary && !(ht.Task is GroupTask))
                    {
                        new CreateLinkTaskCommand(_chart.View, _currentTask, ht.Task).Execute();
                    }
                    break;
                case DragDropEffect.DeadLine:
                    new ChangeDeadlineCommand(_chart.View, _currentTask, _deadLine).Execute(); 
                    break;
            }
            // Unhooks the session before refreshing, so the refresh draws the committed state.
            Dispose();
            _chart.Refresh();
        }
        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {

            if (_timer != null)
            {
                // System.Timers.Timer raises Elapsed on a thread-pool thread, so the scroll change
                // is marshalled to the chart's UI thread.
                _chart.Dispatcher.Invoke(new Action(() =>
            {
                this._chart.ScrollPosition = new Point(this._chart.ScrollPosition.X + _scrollingDelta, this._chart.ScrollPosition.Y);
            }));
            }
        }
        /// <summary>
        /// Creates the pending task after a nonworking-start conflict, using the date and day count
        /// found in DragDrop.
        /// </summary>
        internal void ConflictResolverAction(DateTime next, int days)
        {
            CalendarException exception = null;
            switch (_chart.View.Options.HowToResolveStartConflict)
            {
                case ResolveStartConflict.MoveToNextWorking:
                    // MoveToNextWorking keeps the task's length in days and adds the skipped days:
                    // 3 days plus 2 skipped gives a 5-day span from the next working day.
                    double duration = Util.GetDuration(_currentTask.Calendar, _chart.View.Schedule, DurationUnits.Days, _start, _finish);
                    _start = next;
                    _finish = Util.GetFinish(_currentTask.Calendar, _chart.View.Schedule, _start, duration + days, DurationUnits.Days);
                    break;
                case ResolveStartConflict.MakeWorking:
                    // MakeWorking turns the start day into a working day with a new calendar
                    // exception that copies the view's five default working intervals.
                    exception = new CalendarException() { Name = _chart.View.Schedule.CalendarExceptions.GenerateNewCalendarExceptionName(), StartDate = _start, Workday = true };
                    exception.Workday = true;

                    

                    _chart.View.DefaultWorkingTimes.Interval_1.CopyTo(exception.Interval_1);
                    _chart.View.DefaultWorkingTimes.Interval_2.CopyTo(exception.Interval_2);
                    _chart.View.DefaultWorkingTimes.Interval_3.CopyTo(exception.Interval_3);
                    _chart.View.DefaultWorkingTimes.Interval_4.CopyTo(exception.Interval_4);
                    _chart.View.DefaultWorkingTimes.Interval_5.CopyTo(exception.Interval_5);

                                        _chart.View.Schedule.CalendarExceptions.Add(exception);
                    break;
            }
            // The exception is null unless MakeWorking built one, and the command receives it
            // together with the dates.
            new CreateTaskCommand(_chart.View, _currentTask, _start, _finish, exception).Execute(); 
        }

        public void Dispose()
        {
            // Hides and disposes the popup, detaches the timer tick and every drag-manager
            // handler, and unregisters the drop target and drag source.
            if (_dn != null)
            {
                _dn.Hide();
                _dn.Dispose();
            }
            if(_timer!=null)
            {
                _timer.Elapsed -= _timer_Elapsed;
            }
            if(_ddMgr!=null)
            {
                _ddMgr.DragDrop -= _ddMgr_DragDrop;
                _ddMgr.DragStart -= _ddMgr_DragStart;
                _ddMgr.DragOver -= _ddMgr_DragOver;
                _ddMgr.DragEnter -= _ddMgr_DragEnter;
                _ddMgr.DragLeave -= _ddMgr_DragLeave;
                _ddMgr.Canvas.LostMouseCapture -= Canvas_LostMouseCapture;
                // The drag source is unregistered the same way it was registered: the pressed bar
                // or row element, otherwise the panel.
                _ddMgr.RegisterDropTarget(this, false);
                if (_dragElement != null)
                    _ddMgr.UnregisterDragSource(_dragElement);
                else
                    _ddMgr.UnregisterDragSource(this);
                _dragElement = null;
            }            
        }
    }
}
