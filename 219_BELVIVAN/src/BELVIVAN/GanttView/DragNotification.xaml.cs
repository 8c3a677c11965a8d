/*
 * Shows a popup with a task's dates, duration, percent complete or deadline while one of its bars
 * is dragged. Register must run first: it captures the date format, culture and task from the
 * panel, chooses the visible rows by BarType, and binds a fresh DraggingTask to the popup. The
 * Update methods then rewrite that object's display strings as the drag moves, and the bound text
 * refreshes. Show and Hide only open and close the popup at an offset.
 */
using System;
namespace BELVIVAN.GanttView
{
    public partial class DragNotification : System.IDisposable
    {
        private BarType _bt;
        private C1.GanttView.BaseTask _task;
        private DraggingTask _draggingTask;
        private string _dateFormat;
        private System.Globalization.CultureInfo _culture;
        public DragNotification()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The offsets are relative to the PlacementTarget chosen in Register.
        /// </summary>
        public void Show(double x, double y)
        {
            DragNote.HorizontalOffset = x;
            DragNote.VerticalOffset = y;
            DragNote.IsOpen = true;
        }

        public void Hide()
        {
            DragNote.IsOpen = false;
        }

        public void SetHeaderText(string header)
        {
            NoteHeader.Text = header;
        }

        /// <summary>
        /// All rows start collapsed and the header left-aligned; only the BarType branch re-enables
        /// some of them. Deadline shows just the deadline with a centred header. Progress shows
        /// complete-through and percent. Every other type shows finish, plus start and duration
        /// unless it is a milestone.
        /// </summary>
        internal void Register(TaskBarPanel panel, BarType bt)
        {
            _dateFormat = panel._chart.View.Schedule.GetGridDateFormat();
            _culture = panel._chart.View.CultureInfo;
            _task = panel._currentTask;
            _bt = bt;

            // Without a drag element the popup follows the mouse over the panel.
            if (panel._dragElement != null)
            {
                DragNote.PlacementTarget = panel._dragElement;
            }
            else
            {
                DragNote.PlacementTarget = panel;
                DragNote.Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse;
            }

            CompleteThroughGrid.Visibility = System.Windows.Visibility.Collapsed;
            PercentCompleteGrid.Visibility = System.Windows.Visibility.Collapsed;
            StartGrid.Visibility = System.Windows.Visibility.Collapsed;
            FinishGrid.Visibility = System.Windows.Visibility.Collapsed;
            DurationGrid.Visibility = System.Windows.Visibility.Collapsed;
            DeadLineGrid.Visibility = System.Windows.Visibility.Collapsed;
            NoteHeader.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

            _draggingTask = new DraggingTask();
            
            if (_bt == BarType.Deadline)
            {
                // Deadline.Value is read here, so this branch expects the dragged task to have a
                // deadline.
                _draggingTask.DisplayDeadLine = _task.Deadline.Value.ToString(_dateFormat, _culture);
                DeadLineGrid.Visibility = System.Windows.Visibility.Visible;
                NoteHeader.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            }
            else if (_bt == BarType.Progress)
            {
                _draggingTask.DisplayPercentComplete = Util.FormatPercent(_task.PercentComplete, _culture);
                CompleteThroughGrid.Visibility = System.Windows.Visibility.Visible;
                PercentCompleteGrid.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                if (_bt != BarType.Milestone && _bt != BarType.DurationOnlyMilestone) {
                   StartGrid.Visibility = System.Windows.Visibility.Visible;
                }

                FinishGrid.Visibility = System.Windows.Visibility.Visible;
                if (_bt != BarType.Milestone && _bt != BarType.DurationOnlyMilestone)
                {
                    DurationGrid.Visibility = System.Windows.Visibility.Visible;
                }
            }

            // Start, finish and duration are filled for every bar type, even when their rows are
            // hidden.
            _draggingTask.DisplayStartDate = panel._start.ToString(_dateFormat, _culture);
            _draggingTask.DisplayFinishDate = panel._finish.ToString(_dateFormat, _culture);
            // F0 rounds the duration to a whole number: 2.6 becomes "3" followed by the unit text.
            _draggingTask.DisplayDuration = _task.Duration.ToString("F0", _culture) + " " + Util.DurationUnitsToString(_task.DurationUnits);
            DragNote.DataContext = _draggingTask;
        }

        /// <summary>
        /// The displayed finish is clamped to the task's own span. If the task runs from day 2 to
        /// day 9, a finish of day 11 shows as day 9 and a finish of day 0 shows as day 2.
        /// </summary>
        internal void UpdatePercent(double p, DateTime? finish)
        {
            _draggingTask.DisplayPercentComplete = Util.FormatPercent(p, _culture);

            if (finish > _task.Finish)
            {
                finish = _task.Finish;
            }

            if (finish < _task.Start)
            {
                finish = _task.Start;
            }

            _draggingTask.DisplayFinishDate = finish.Value.ToString(_dateFormat, _culture);
        }

        internal void UpdateDeadline(DateTime deadline)
        {
            _draggingTask.DisplayDeadLine = deadline.ToString(_dateFormat, _culture);
        }

        internal void UpdateDates(DateTime? start, DateTime? finish, double duration, DurationUnits units)
        {
            _draggingTask.DisplayStartDate = start.Value.ToString(_dateFormat, _culture);
            _draggingTask.DisplayFinishDate = finish.Value.ToString(_dateFormat, _culture);
            _draggingTask.DisplayDuration = duration.ToString("F0", _culture) + " " + Util.DurationUnitsToString(units);
        }

        /// <summary>
        /// Releases only the DraggingTask created by the latest Register.
        /// </summary>
        public void Dispose()
        {
            if (_draggingTask != null)
            {
                _draggingTask.Dispose();
            }
        }

    }
}
