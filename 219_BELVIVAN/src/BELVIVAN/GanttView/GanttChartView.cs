/*
 * Draws the date-scaled chart half of a Gantt display as a one-column grid whose single column
 * spans a padded date range. InitHeaderInfo must run before any position is requested. It picks
 * the finest visible timescale tier, pads the project's timescale dates, and sets _minDate,
 * _maxDate, DayWidth, _baseDate and _xOffset; GetDateX then uses these to turn dates into pixel
 * offsets. GetTaskRects and GetProgressWidth build bar geometry from those offsets, and
 * DrawStyleText places bar labels around the bars. InvalidateHeader clears _initialized so that
 * the next geometry request rebuilds the scale, and the link create and undo actions save the
 * current left date in _scrollDate so that the rebuild scrolls back to it.
 */
using C1.GanttView;
using BELVIVAN.Core;
using BELVIVAN.Grid;
using BELVIVAN.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Represents a grid containing the Gantt chart.
    /// </summary>
    public class GanttChartView : BaseView
    {
        #region Fields

        /// <summary>
        /// Replaced with a new instance, built from this view, on every AttachGanttView call.
        /// </summary>
        internal LinkData _linkData;
        /// <summary>
        /// Padded chart range set by InitHeaderInfo. CalcDayWidth and GetDateFromWidth walk between
        /// these two dates, so both must be set before either runs.
        /// </summary>
        internal DateTime _minDate;
        internal DateTime _maxDate;
        /// <summary>
        /// Unit and tier of the finest visible tier, chosen in InitHeaderInfo. _minSt stays null
        /// when no visible tier is finer than Years; GetDateX then falls back to the Util position
        /// helpers.
        /// </summary>
        internal TimescaleUnits _minUnit;
        internal ScaleTier _minSt;
        private int _minIndex;
        private Dictionary<BELVIVAN.Grid.GridCellRange, bool> _mrgColumnHeaders = new Dictionary<BELVIVAN.Grid.GridCellRange, bool>();
        /// <summary>
        /// Cleared by InvalidateHeader together with the rest of the header state.
        /// </summary>
        internal Dictionary<DateTime, bool> _workTimes = new Dictionary<DateTime, bool>();
        /// <summary>
        /// Pixels per day. Every date-to-x conversion multiplies a day count by this value. The
        /// link actions skip saving the scroll date while it is still zero.
        /// </summary>
        private double _dayWidth;
        /// <summary>
        /// Start of the finest-unit cell that contains _minDate. _xOffset is the pixel distance
        /// from this date to _minDate, so x = days since _baseDate * DayWidth - _xOffset places
        /// _minDate at x 0.
        /// </summary>
        private DateTime _baseDate;
        private double _xOffset;
        /// <summary>
        /// Position index of the finest tier at _minDate when that tier is coarser than weeks;
        /// otherwise 0.
        /// </summary>
        internal int _baseM0;
        private bool _initialized;
        /// <summary>
        /// Set through InvalidateHeader(true) and consumed by the next InitHeaderInfo to rebind the
        /// grid. It stays set while updating is suppressed.
        /// </summary>
        private bool _dirtyGrid;
        private bool _ignoreNextScroll;
        private bool _scollBarInitialized;
        /// <summary>
        /// DateTime.MaxValue means no scroll target is pending. Any other value is used once by
        /// InitHeaderInfo as the date to bring to the left edge, then reset.
        /// </summary>
        private DateTime _scrollDate = DateTime.MaxValue;
        /// <summary>
        /// Together with _scollBarInitialized, decides whether InitHeaderInfo resets the horizontal
        /// scroll position.
        /// </summary>
        internal bool _needScrollAdjust = true;

        /// <summary>
        /// Returns the pixels per day needed for every cell of tier st to be at least MinWidth
        /// wide. For fixed-length units the cell length is known; for example, Hours with MinWidth
        /// 30 and Count 2 gives 30 * 24 / 2 = 360 pixels per day, and Weeks with MinWidth 70 and
        /// Count 1 gives 10. Calendar units vary in length, so the default branch walks the cells
        /// instead.
        /// </summary>
        internal double CalcDayWidth(ScaleTier st)
        {
            double dayWidth;
            switch (st.Units)
            {
                case TimescaleUnits.Minutes:
                    dayWidth = st.MinWidth * 24.0 * 60.0 / st.Count;
                    break;
                case TimescaleUnits.Hours:
                    dayWidth = st.MinWidth * 24.0 / st.Count;
                    break;
                case TimescaleUnits.Days:
                    dayWidth = st.MinWidth / st.Count;
                    break;
                case TimescaleUnits.Weeks:
                    dayWidth = st.MinWidth / (st.Count * 7);
                    break;
                // Walks every cell between _minDate and _maxDate and keeps the largest MinWidth /
                // days. The shortest cell produces the largest value, so that cell still meets
                // MinWidth and the longer ones exceed it.
                default:
                    dayWidth = 0.0;
                    DateTime date = _minDate;
                    int pos0 = st.GetPos(date);
                    int pos1;
                    DateTime date1 = st.PosToDateTime(pos0);
                    // When _minDate lies exactly on a cell start, the first cell is [pos0, pos0 +
                    // Count). Otherwise pos1 becomes the next position and pos0 is moved Count
                    // positions back from it, so the first measured span ends just after _minDate.
                    if (date1 == date)
                    {
                        pos1 = pos0 + st.Count;
                    }
                    else
                    {
                        pos1 = pos0 + 1;
                        pos0 = pos1 - st.Count;
                    }
                    date1 = st.PosToDateTime(pos1);
                    while (date < _maxDate)
                    {
                        var days = st.CountDays(pos0, pos1);
                        var width = st.MinWidth / days;
                        if (dayWidth < width)
                        {
                            dayWidth = width;
                        }
                        // Moves one cell of Count positions forward. The loop ends once the cell
                        // start date reaches _maxDate.
                        pos0 = pos1;
                        date = date1;
                        pos1 += st.Count;
                        date1 = st.PosToDateTime(pos1);
                    }
                    break;
            }
            return dayWidth;
        }

        /// <summary>
        /// Gets date at the left edge of the chart.
        /// </summary>
        public DateTime LeftDate => _baseDate.AddDays((_xOffset - ScrollPosition.X )/ DayWidth);

        /// <summary>
        /// Gets the date at the right edge of the chart.
        /// </summary>
        public DateTime RightDate => _baseDate.AddDays((_xOffset + ClientSize.Width - ScrollPosition.X) /DayWidth);

        /// <summary>
        /// Gets the visible size of the chart.
        /// </summary>
        public Size ClientSize => new Size(ActualWidth, ActualHeight);

        internal double XOffset => _xOffset;

        internal DateTime BaseDate => _baseDate;

        /// <summary>
        /// Holds DateTime.MaxValue when no scroll target is pending; see InitHeaderInfo.
        /// </summary>
        internal DateTime ScrollDate {
            get => _scrollDate;
            set => _scrollDate = value;
        }

        #endregion // Fields

        #region Internal Methods

        /// <summary>
        /// Makes srcTask a predecessor of dstTask. When scheduling from the project start, the mode
        /// toggling and constraint reset apply to dstTask; when scheduling from the finish, they
        /// apply to srcTask. The current left date is saved first, so the rebuild that follows
        /// Invalidate keeps the same date at the left edge.
        /// </summary>
        internal void CreateLinkTaskAction(BaseTask srcTask, BaseTask dstTask)
        {
            // Saves the left-edge date only once a day width exists, so the division never uses a
            // zero width. Otherwise _scrollDate keeps its previous value.
            if (_dayWidth > 0.0)
            {
                _scrollDate = _baseDate.AddDays((_xOffset - ScrollPosition.X) / _dayWidth);
            }
            var pred = new Predecessor();
            pred.PredecessorTaskID = srcTask.ID;
            if (View.Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
            {
                if (srcTask.Mode == TaskMode.Manual && srcTask.IdentifyBarType() == BarType.DurationOnly)
                {
                    // For some reasons, changing the ConstraintType doesn't call GanttTaskReschedule
                    // which causes the start date NOT being set.  Setting Mode to Automactic then to Manual
                    // to dummy call the GantTaskReschedule.
                    srcTask.Mode = TaskMode.Automatic;
                    srcTask.Mode = TaskMode.Manual;
                }
                // An automatic destination task takes the predecessor directly.
                if (dstTask.Mode == TaskMode.Automatic)
                {
                    dstTask.Predecessors.Add(pred);
                }
                else // Manual
                {
                    // A manual destination has its constraint reset and is made Automatic while
                    // the link is added, then set back to Manual. UndoCreateLinkTaskAction
                    // restores the constraint from values the caller saved.
                    dstTask.ConstraintType = ConstraintType.Default;
                    dstTask.ConstraintDate = null;
                    dstTask.Mode = TaskMode.Automatic;
                    dstTask.Predecessors.Add(pred);
                    dstTask.Mode = TaskMode.Manual;
                }
            }
            else
            {
                // Same mode toggle as the start-based branch above, applied to the destination
                // task here.
                if (dstTask.Mode == TaskMode.Manual && dstTask.IdentifyBarType() == BarType.DurationOnly)
                {
                    dstTask.Mode = TaskMode.Automatic;
                    dstTask.Mode = TaskMode.Manual;
                }
                if (srcTask.Mode == TaskMode.Automatic)
                {
                    dstTask.Predecessors.Add(pred);
                }
                else // Manual
                {
                    // Mirror of the start-based branch: the manual source task gets the constraint
                    // reset and the temporary Automatic mode while the link is added to dstTask.
                    srcTask.ConstraintType = ConstraintType.Default;
                    srcTask.ConstraintDate = null;
                    srcTask.Mode = TaskMode.Automatic;
                    dstTask.Predecessors.Add(pred);
                    srcTask.Mode = TaskMode.Manual;
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Reverses CreateLinkTaskAction using values the caller captured before the link was made.
        /// It removes the link, then restores constraints and the saved start or finish dates on
        /// manual tasks. Start dates are used when scheduling from the project start, finish dates
        /// otherwise.
        /// </summary>
        internal void UndoCreateLinkTaskAction(BaseTask srcTask, BaseTask dstTask, ConstraintType prevSrcCT, DateTime? prevSrcCD, ConstraintType prevDstCT, DateTime? prevDstCD, DateTime? srcStartDate, DateTime? srcFinishDate, DateTime? dstStartDate, DateTime? dstFinishDate)
        {
            if (_dayWidth > 0.0)
            {
                _scrollDate = _baseDate.AddDays((_xOffset - ScrollPosition.X) / _dayWidth);
            }
            // Remove predecessor
            foreach (Predecessor pred in dstTask.Predecessors)
            {
                if (pred.PredecessorTaskID == srcTask.ID)
                {
                    dstTask.Predecessors.Remove(pred);
                    break;
                }
            }
            if (View.Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
            {
                if (srcTask.Mode == TaskMode.Manual && srcTask.IdentifyBarType() == BarType.DurationOnly)
                {
                    // For some reasons, changing the ConstraintType doesn't call GanttTaskReschedule
                    // which causes the start date NOT being set.  Setting Mode to Automactic then to Manual
                    // to dummy call the GantTaskReschedule.
                    srcTask.Mode = TaskMode.Automatic;
                    srcTask.Mode = TaskMode.Manual;
                    // The saved start is written after the mode toggle, so the reschedule that the
                    // toggle causes cannot replace it.
                    srcTask.Start = srcStartDate;
                }
                // Restores the destination's saved constraint and start. The Automatic/Manual
                // toggle forces the reschedule in the same way as above.
                if (dstTask.Mode == TaskMode.Manual)
                {
                    // restore constraint date
                    dstTask.ConstraintType = prevDstCT;
                    dstTask.ConstraintDate = prevDstCD;
                    dstTask.Mode = TaskMode.Automatic;
                    dstTask.Mode = TaskMode.Manual;
                    dstTask.Start = dstStartDate;
                }
            }
            else
            {
                // Finish-based counterpart of the start-based branch: the saved finish dates are
                // restored instead of the start dates.
                if (dstTask.Mode == TaskMode.Manual && dstTask.IdentifyBarType() == BarType.DurationOnly)
                {
                    dstTask.Mode = TaskMode.Automatic;
                    dstTask.Mode = TaskMode.Manual;
                    dstTask.Finish = dstFinishDate;
                }
                if (srcTask.Mode == TaskMode.Manual)
                {
                    srcTask.ConstraintType = prevSrcCT;
                    srcTask.ConstraintDate = prevSrcCD;
                    srcTask.Mode = TaskMode.Automatic;
                    srcTask.Mode = TaskMode.Manual;
                    srcTask.Finish = srcFinishDate;
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Wires the cell factory, merge manager and the selection, wheel and tap handlers. Print
        /// views get no mouse-wheel zoom.
        /// </summary>
        internal void Initialize()
        {
            CellFactory = new ChartViewCellFactory();
            MergeManager = new ChartViewMergeManager();
            SelectionChanging += this.ChartView_SelectionChanging;
            if (!_isPrint)
            {
                AddHandler(MouseWheelEvent, new MouseWheelEventHandler(OnMouseWheelEvent));
            }
            CellTapped += this.GanttChartView_CellTapped;

            Rows.DisableAnimations();
            ZoomMode = BELVIVAN.Grid.GridZoomMode.Both;
        }

        /// <summary>
        /// Cancels every tap, so a tap on the chart never acts on its cells.
        /// </summary>
        private void GanttChartView_CellTapped(object sender, GridInputEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// The wheel zooms only when Control is the sole modifier, because Equals rejects
        /// combinations such as Ctrl+Shift. A positive Delta calls ZoomIn; zero or a negative Delta
        /// calls ZoomOut.
        /// </summary>
        private void OnMouseWheelEvent(object sender, MouseWheelEventArgs e)
        {
            if (View != null)
            {
                if (Keyboard.Modifiers.Equals(ModifierKeys.Control))
                {
                    if (e.Delta > 0)
                    {
                        View.ZoomIn();
                    }
                    else
                    {
                        View.ZoomOut();
                    }
                }
            }
        }

        /// <summary>
        /// Copies only the vertical offset to the task grid so both sides scroll together. The grid
        /// keeps its own horizontal offset.
        /// </summary>
        protected override void OnScrollPositionChanged(EventArgs e)
        {
            base.OnScrollPositionChanged(e);

            // Dragging the main scroll bar doesn't update the grid's VerticalScrollPosition.
            if (View.Grid.ScrollPosition.Y != ScrollPosition.Y)
            {
                View.Grid.ScrollPosition = new Point(View.Grid.ScrollPosition.X, ScrollPosition.Y);
            }
        }

        /// <summary>
        /// Selection is driven from the task grid. Unless View.Sorting is set, a selection change
        /// on the chart is cancelled and the same range is selected in View.Grid instead.
        /// </summary>
        private void ChartView_SelectionChanging(object sender, BELVIVAN.Grid.GridCellRangeEventArgs e)
        {
            if (!View.Sorting)
            {
                // Cancel the operation and re-apply the selection from the grid view.
                e.Cancel = true;
                View.Grid.Select(e.CellRange, false, false);
            }
        }

        /// <summary>
        /// Keeps the tiers ordered so that each lower tier is no coarser than the one above it,
        /// lowering its unit when needed. The middle tier is fixed first so the bottom tier is
        /// compared with the corrected value. Example: top Weeks, middle Months, bottom Years
        /// becomes Weeks, Weeks, Weeks.
        /// </summary>
        internal void ValidateTimeScales()
        {
            ScaleTier bt = View.Timescale.BottomTier;
            ScaleTier mt = View.Timescale.MiddleTier;
            ScaleTier tt = View.Timescale.TopTier;

            if (mt.Units > tt.Units)
            {
                mt.Units = tt.Units;
            }
            if (bt.Units > mt.Units)
            {
                bt.Units = mt.Units;
            }
        }

        /// <summary>
        /// Marks the header for a rebuild and returns its height. Each visible tier adds
        /// DefaultRowHeight - 1, and one pixel is added at the end. Example: row height 25 with
        /// three visible tiers gives 3 * 24 + 1 = 73. With no visible tier, the chart is collapsed
        /// and the result is 1.
        /// </summary>
        internal double UpdateHeaderHeight()
        {
            InvalidateHeader(false);
            var tsHeight = 0.0;
            var timescale = View.Timescale;
            if (timescale.TopTier.Visible)
            {
                tsHeight += View.DefaultRowHeight - 1;
            }
            if (timescale.MiddleTier.Visible)
            {
                tsHeight += View.DefaultRowHeight - 1;
            }
            if (timescale.BottomTier.Visible)
            {
                tsHeight += View.DefaultRowHeight - 1;
            }

            Visibility = tsHeight > 0.0 ? Visibility.Visible : Visibility.Collapsed;
            return Math.Max(0.0, tsHeight + 1);
        }

        /// <summary>
        /// Invoked when this view is attached to a <see cref="RenvaLin"/> object.
        /// </summary>
        /// <param name="view">The <see cref="RenvaLin"/> object.</param>
        internal override void AttachGanttView(RenvaLin view)
        {
            base.AttachGanttView(view);

            // Link data is rebuilt on every attach. The column setup below runs only while the
            // header is not initialized.
            _linkData = new LinkData(this);

            if (!_initialized)
            {
                // Leaves exactly one column; InitHeaderInfo later sizes it to span the whole
                // padded date range.
                ColumnHeaders.Columns.Clear();
                ColumnHeaders.Columns.Add(new BELVIVAN.Grid.GridColumn());
                if (!_isPrint)
                {
                    ValidateTimeScales();
                }
            }
        }

        /// <summary>
        /// The empty body keeps the base view's mouse-move handling from running on the chart.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
        }

        /// <summary>
        /// The empty body keeps the base view's key handling from running on the chart.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
        }

        /// <summary>
        /// Finds the task's row by scanning every row. Returns an empty Rectangle when no row holds
        /// the task.
        /// </summary>
        internal Rectangle GetTaskRect(C1.GanttView.BaseTask task)
        {
            foreach (BELVIVAN.Grid.GridRow row in Rows)
            {
                if (Util.GetRowBaseTask(row) == task)
                {
                    var bt = task.IdentifyBarType();
                    return GetTaskRect(row, task, bt, task.GetStyle(bt));
                }
            }

            return new Rectangle();
        }

        /// <summary>
        /// Returns a zero-size rectangle when there is no row or view, or when the chart is not
        /// visible, so callers need no null checks.
        /// </summary>
        internal Rectangle GetTaskRect(BELVIVAN.Grid.GridRow row)
        {
            var rect = new Rectangle();

            if (row == null || View == null || Visibility != Visibility.Visible)
            {
                return rect;
            }

            var task = Util.GetRowBaseTask(row);
            if (task != null)
            {
                var bt = task.IdentifyBarType();
                rect = GetTaskRect(row, task, bt, task.GetStyle(bt));
            }

            return rect;
        }

        /// <summary>
        /// Passes entireTask as true, so split parts are ignored and the first rectangle is the bar
        /// for the whole task.
        /// </summary>
        internal Rectangle GetTaskRect(BELVIVAN.Grid.GridRow row, C1.GanttView.BaseTask task, BarType bt, BarStyle bs)
        {
            BarStyle[] barstyles;
            return GetTaskRects(row, task, bt, bs, true, out barstyles)[0];
        }

        internal Rectangle[] GetTaskRects(BELVIVAN.Grid.GridRow row, C1.GanttView.BaseTask task, BarType bt, BarStyle bs, out BarStyle[] barStyles)
        {
            return GetTaskRects(row, task, bt, bs, false, out barStyles);
        }

        /// <summary>
        /// Builds the header state on demand when it is stale, then normalizes each rectangle so
        /// that Margin.Left alone is its x position, with left and vertical-centre alignment.
        /// </summary>
        internal Rectangle[] GetTaskRects(BELVIVAN.Grid.GridRow row, C1.GanttView.BaseTask task, BarType bt, BarStyle bs, bool entireTask, out BarStyle[] barStyles)
        {
            if (!_initialized)
            {
                // This happens when application is running but hiding opening ChartView by setting its visibility.
                InitHeaderInfo();
            }
            var rects = GetTaskRectsDirect(row, task, bt, bs, entireTask, out barStyles);
            bs = barStyles != null ? barStyles[0] : bs;
            for (var i = 0; i < rects.Length; i++)
            {
                // The single-value Thickness constructor used in GetTaskRectsDirect sets all four
                // sides. Rebuilding the margin with only the left side keeps the bar from being
                // pushed down or shrunk.
                rects[i].Margin = new Thickness(rects[i].Margin.Left, 0, 0, 0);
                rects[i].HorizontalAlignment = HorizontalAlignment.Left;
                rects[i].VerticalAlignment = VerticalAlignment.Center;
            }

            return rects;
        }

        /// <summary>
        /// Computes bar rectangles in chart x coordinates through GetDateX, with height from
        /// bs.BarHeight. Milestones get one rectangle as wide as their shape and centred on their
        /// date. A whole task gets its bar plus one rectangle per reflected outline child. A split
        /// task gets one rectangle per part. barStyles is filled only on the whole-task path.
        /// </summary>
        internal Rectangle[] GetTaskRectsDirect(BELVIVAN.Grid.GridRow row, C1.GanttView.BaseTask task, BarType bt, BarStyle bs, bool entireTask, out BarStyle[] barStyles)
        {
            barStyles = null;
            var rcs = new List<Rectangle>();

            var rc = new Rectangle() { Width = 0, Height = 0 };
            rc.Height = bs.BarHeight;

            var hasText = bs.TopText1_ID != 0 || bs.BottomText1_ID != 0;
            if (bt == BarType.ManualTask || bt == BarType.AutoTask || bt == BarType.DurationOnly)
            {
                var bs1 = task.GetStyle(BarType.Progress);
                hasText = hasText || bs1.TopText1_ID != 0 || bs1.BottomText1_ID != 0;
            }

            var project = View.Project;
            switch (bt)
            {
                case BarType.Milestone:
                case BarType.DurationOnlyMilestone:
                case BarType.InactiveMilestone:
                    // Width comes from the end shape, or from the start shape when no end shape is
                    // set. The width stays 0 when neither shape is present.
                    var w = 0;
                    var shape = bs.EndShape;
                    if (shape == 0)
                    {
                        shape = bs.StartShape;
                    }
                    if (shape > 0 && Preset.OuterShapes[shape] != null)
                    {
                        w = bs.AdjustWidth(Preset.OuterShapes[shape].Width);
                    }
                    // The milestone date is the first one available: the task finish, the task
                    // start, then the project start or finish depending on the schedule direction.
                    if (task.Finish.HasValue)
                    {
                        rc.Margin = new Thickness((double)GetDateX(task.Finish.Value), 0, 0, 0);
                    }
                    else if (task.Start.HasValue)
                        rc.Margin = new Thickness((double)GetDateX(task.Start.Value));
                    else if (project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
                        rc.Margin = new Thickness((double)GetDateX(project.GetProjectStartDate()));
                    else
                        rc.Margin = new Thickness((double)GetDateX(project.GetProjectFinishDate()));

                    // Centres the shape on the date. Example: date x 200 and shape width 12 give
                    // left 194 and width 12.
                    rc.Margin = new Thickness(rc.Margin.Left - w / 2.0, 0, 0, 0);
                    rc.Width = w;
                    rcs.Add(rc);
                    break;
                default:
                    if (task.Parts == null || entireTask)
                    {
                        // A duration-only bar ignores the task's own dates. It is anchored at the
                        // project start or finish, and its length comes from the task duration on
                        // the task calendar.
                        if (bt == BarType.DurationOnly)
                        {
                            if (project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
                            {
                                var st = project.GetProjectStartDate();
                                rc.Margin = new Thickness((double)GetDateX(st));
                                var fn = Util.GetFinish(task.Calendar, View.Schedule, st, task.Duration, task.DurationUnits);
                                rc.Width = GetDateX(fn) - rc.Margin.Left;
                            }
                            else
                            {
                                var fn = project.GetProjectFinishDate();
                                rc.Margin = new Thickness((double)GetDateX(fn));
                                var st = Util.GetStart(task.Calendar, View.Schedule, fn, task.Duration, task.DurationUnits);
                                rc.Width = rc.Margin.Left - GetDateX(st);
                                // With finish-based scheduling the width is x(finish) - x(start),
                                // and the left edge moves back by that width so the bar ends at
                                // the project finish. Example: finish x 500 and start x 420 give
                                // width 80 and left 420.
                                rc.Margin = new Thickness(rc.Margin.Left - rc.Width, 0, 0, 0);
                            }
                        }
                        else
                        {
                            // A task with only a finish gets a zero-width rectangle at that date.
                            // A task with neither date keeps left 0 and width 0.
                            if (task.Start.HasValue)
                            {
                                rc.Margin = new Thickness((double)(GetDateX(task.Start.Value)));
                            }
                            if (task.Finish.HasValue)
                            {
                                if (task.Start.HasValue)
                                {
                                    rc.Width = GetDateX(task.Finish.Value) - rc.Margin.Left;
                                }
                                else
                                {
                                    rc.Margin = new Thickness((double)(GetDateX(task.Finish.Value)));
                                }
                            }
                        }
                        rcs.Add(rc);

                        // The first style belongs to the task itself. Child styles follow in the
                        // same order as their rectangles in rcs.
                        var barstylelist = new List<BarStyle>();
                        barstylelist.Add(bs);

                        // Scan for summary children
                        ScanChildren(row, task, bt, rc, rcs, barstylelist, task is C1.GanttView.GroupTask);

                        barStyles = barstylelist.ToArray();
                    }
                    else
                    {
                        // PartDates is read as consecutive start and finish pairs, one rectangle
                        // per pair.
                        for (var i = 0; i < task.Parts.PartDates.Count; i += 2)
                        {
                            var dt1 = task.Parts.PartDates[i];
                            var dt2 = task.Parts.PartDates[i + 1];
                            rc.Margin = new Thickness((double)(GetDateX(dt1)), 0, 0, 0);
                            rc.Width = GetDateX(dt2) - rc.Margin.Left;

                            // rc is reused on every pass, so each part is copied into a new
                            // Rectangle before it is stored.
                            var rc2 = new Rectangle();
                            rc2.Width = rc.Width;
                            rc2.Height = rc.Height;
                            rc2.Margin = rc.Margin;

                            rcs.Add(rc2);
                        }
                    }
                    break;
            }
            return rcs.ToArray();
        }

        internal Rectangle[] GetTaskRectsDirect(BELVIVAN.Grid.GridRow row, C1.GanttView.BaseTask task, BarType bt, BarStyle bs, bool entireTask)
        {
            BarStyle[] barstyles;
            return GetTaskRectsDirect(row, task, bt, bs, entireTask, out barstyles);
        }

        /// <summary>
        /// For a summary (scanChildren false), only direct outline children with ReflectOnSummary
        /// are added. For a group, every descendant is visited recursively and those with
        /// ReflectOnGroup are added. Each added child uses a copy of its style at one third of the
        /// alpha; for example, alpha 255 becomes 85.
        /// </summary>
        private void ScanChildren(BELVIVAN.Grid.GridRow row, C1.GanttView.BaseTask task, BarType bt, Rectangle rc, List<Rectangle> rcs, List<BarStyle> barstyleList, bool scanChildren)
        {
            foreach (C1.GanttView.BaseTask t in task.OutlineChildren)
            {
                if (t.ReflectOnSummary && !scanChildren || t.ReflectOnGroup && scanChildren)
                {
                    var b = t.IdentifyBarType();
                    var bs1 = t.GetStyle(b);
                    // The style is cloned so that fading it and removing its shapes do not change
                    // the child's own bar.
                    var bs = (BarStyle)bs1.Clone();
                    bs.BarColor = System.Windows.Media.Color.FromArgb((byte)(bs1.BarColor.A / 3), bs1.BarColor.R, bs1.BarColor.G, bs1.BarColor.B);
                    bs.StartShape = 0;
                    // Milestones keep their end shape, because that shape is the visible marker;
                    // other bars lose both shapes.
                    if (b != BarType.Milestone)
                    {
                        bs.EndShape = 0;
                    }
                    // Only the first rectangle returned for the child is kept.
                    rcs.Add(GetTaskRect(row, t, b, bs));
                    barstyleList.Add(bs);
                }
                if (scanChildren)
                {
                    ScanChildren(row, t, bt, rc, rcs, barstyleList, scanChildren);
                }
            }
        }

        /// <summary>
        /// When set, replaces the padded start that InitHeaderInfo would otherwise compute.
        /// </summary>
        internal DateTime? ChartStartDate
        {
            get;
            set;
        }

        /// <summary>
        /// When set, replaces the padded finish that InitHeaderInfo would otherwise compute.
        /// </summary>
        internal DateTime? ChartFinishDate
        {
            get;
            set;
        }

        internal double DayWidth
        {
            get => _dayWidth;
            set => _dayWidth = value;
        }

        internal DateTime MaxDate => _maxDate;

        internal DateTime MinDate => _minDate;

        internal TimescaleUnits MinUnit => _minUnit;

        /// <summary>
        /// Returns the pixel width of the completed part, measured from the bar start. The result
        /// is 0 for bar types without progress, for a NaN or zero duration, and for zero percent
        /// complete. Otherwise, the date reached by the completed units from the start is converted
        /// with GetDateX, limited to the bar's own date range.
        /// </summary>
        internal int GetProgressWidth(BELVIVAN.Grid.GridRow row, C1.GanttView.BaseTask task, BarType bt)
        {
            if ((bt != BarType.DurationOnly && bt != BarType.ManualTask && bt != BarType.AutoTask &&
                bt != BarType.ProjectSummary && bt != BarType.SummaryTask && bt != BarType.InactiveSummary && bt != BarType.InactiveTask)
                || double.IsNaN(task.Duration) || task.Duration == 0 || task.PercentComplete == 0)
            {
                return 0;
            }
            if (!_initialized)
            {
                // This happens when application is running but hiding opening ChartView by setting its visibility.
                InitHeaderInfo();
            }

            DateTime st, fn;

            // Uses the same project-anchored start and finish as the duration-only rectangle in
            // GetTaskRectsDirect, so the progress fill lines up with that bar.
            if (bt == BarType.DurationOnly)
            {
                var project = View.Project;
                if (project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
                {
                    st = project.GetProjectStartDate();
                    fn = Util.GetFinish(task.Calendar, View.Schedule, st, task.Duration, task.DurationUnits);
                }
                else
                {
                    fn = project.GetProjectFinishDate();
                    st = Util.GetStart(task.Calendar, View.Schedule, fn, task.Duration, task.DurationUnits);
                }
            }
            else
            {
                // The other bar types must have both Start and Finish set; Value throws
                // InvalidOperationException when either is null.
                st = task.Start.Value;
                fn = task.Finish.Value;
            }

            var before = GetDateX(st);

            // A PercentComplete of 1 returns the full bar width, so the fill reaches the bar's
            // right edge exactly.
            if (task.PercentComplete == 1)
            {
                return GetDateX(fn) - before;   // This handle the border of last element
            }
            var cover = Util.GetFinish(task.Calendar, View.Schedule, st, task.GetCompletedUnits(), task.DurationUnits);
            int a;

            // When the completion date maps to the left of the bar start, the difference would be
            // negative, so the absolute x of that date is returned instead.
            if ((a = GetDateX(cover, st, fn) - before) >= 0)
            {
                return a;
            }
            return GetDateX(cover, st, fn);
        }

        /// <summary>
        /// Gives a rough day length for count units. It is used only to compare tiers: the tier
        /// with the smallest result sets the padding unit. Example: Hours with count 6 gives 0.25
        /// and Days with count 1 gives 1, so the Hours tier wins.
        /// </summary>
        private static double GetUnitWidth(TimescaleUnits units, int count)
        {
            switch (units)
            {
                case TimescaleUnits.Minutes:
                    return count / (1440.0);
                case TimescaleUnits.Hours:
                    return count / (24.0);
                case TimescaleUnits.Days:
                    return count;
                case TimescaleUnits.Weeks:
                    return count * 7.0;
                case TimescaleUnits.ThirdsOfMonths:
                    return count * 10.34;
                case TimescaleUnits.Months:
                    return count * 31.0;
                case TimescaleUnits.Quarters:
                    return count * 92.0;
                case TimescaleUnits.HalfYears:
                    return count * 183.0;
                case TimescaleUnits.Years:
                    return count * 366.0;
            }
            // Units not listed give 0.
            return 0.0;
        }

        /// <summary>
        /// Rebuilds the scale for the project's timescale start and finish dates.
        /// </summary>
        internal void InitHeaderInfo()
        {
            var view = View;
            var pjt = view.Project;
            var stime = pjt.GetTimescaleStartDate();
            var ftime = pjt.GetTimescaleFinishDate();

            InitHeaderInfo(stime, ftime);
        }

        /// <summary>
        /// Repaints the header row and clears the cached working times. The dirty flag is combined
        /// with |= so an earlier true request is not lost. The scale is rebuilt on the next
        /// geometry request.
        /// </summary>
        internal void InvalidateHeader(bool dirtyGrid)
        {
            Invalidate(new BELVIVAN.Grid.GridCellRange(0, 0, 0, Columns.Count- 1));
            _workTimes.Clear();
            _dirtyGrid |= dirtyGrid;
            _initialized = false;
        }

        /// <summary>
        /// Rebuilds all scale state in a fixed order: choose tiers, pad the range, set _minDate and
        /// _maxDate, compute DayWidth from them, size the column, set _baseDate and _xOffset, then
        /// rebind and scroll. CalcDayWidth reads _minDate and _maxDate, so those must be assigned
        /// before it is called.
        /// </summary>
        internal void InitHeaderInfo(DateTime startDate, DateTime endDate)
        {
            var view = View;
            _ = view.Project;
            var ts = view.Timescale;

            double dw;
            // Starting value for the search for the smallest GetUnitWidth among the visible tiers.
            var dayWidth = 10000.0;

            // minUnit ends as the finest visible unit, and maxUnit with maxCT ends as the unit and
            // count of the tier with the smallest GetUnitWidth. Both comparisons are strict, so on
            // a tie the tier checked first (bottom, then middle, then top) keeps the result.
            var minUnit = TimescaleUnits.Years;
            var maxUnit = TimescaleUnits.Years;

            // Calculate top most unit
            ScaleTier t0 = null;
            int minI = 0;

            // With no visible tier the count stays 1 and the unit stays Years, so the range is
            // padded by 25 years on each side.
            int maxCT = 1;


            var t = ts.BottomTier;
            if (t.Visible)
            {
                if (t.Units < minUnit)
                {
                    minUnit = t.Units;
                    t0 = t;
                    minI = 2;
                }
                dw = GetUnitWidth(t.Units, t.Count);
                if (dw < dayWidth)
                {
                    maxUnit = t.Units;
                    maxCT = t.Count;
                    dayWidth = dw;
                }
            }
            t = ts.MiddleTier;
            if (t.Visible)
            {
                if (t.Units < minUnit)
                {
                    minUnit = t.Units;
                    t0 = t;
                    minI = 1;
                }
                dw = GetUnitWidth(t.Units, t.Count);
                if (dw < dayWidth)
                {
                    maxUnit = t.Units;
                    maxCT = t.Count;
                    dayWidth = dw;
                }
            }
            t = ts.TopTier;
            if (t.Visible)
            {
                if (t.Units < minUnit)
                {
                    minUnit = t.Units;
                    t0 = t;
                    minI = 0;
                }
                dw = GetUnitWidth(t.Units, t.Count);
                if (dw < dayWidth)
                {
                    maxUnit = t.Units;
                    maxCT = t.Count;
                    dayWidth = dw;
                }
            }

            _minUnit = minUnit;
            _minSt = t0;
            _minIndex = minI;

            var stime = startDate;
            var ftime = endDate;
            var ptime = stime;

            // Pads the range by 25 units times the count on each side, and sets the default scroll
            // target 5 units before the start. Example: Days with count 1 and a start on day 100
            // gives a range from day 75 and a scroll target on day 95.
            switch (maxUnit)
            {
                case TimescaleUnits.Minutes:
                    stime = stime.AddMinutes(-25 * maxCT);
                    ftime = ftime.AddMinutes(25 * maxCT);
                    ptime = ptime.AddMinutes(-5 * maxCT);
                    break;
                case TimescaleUnits.Hours:
                    stime = stime.AddHours(-25 * maxCT);
                    ftime = ftime.AddHours(25 * maxCT);
                    ptime = ptime.AddHours(-5 * maxCT);
                    break;
                case TimescaleUnits.Days:
                    stime = stime.AddDays(-25 * maxCT);
                    ftime = ftime.AddDays(25 * maxCT);
                    ptime = ptime.AddDays(-5 * maxCT);
                    break;
                case TimescaleUnits.Weeks:
                    stime = stime.AddDays(-25 * 7 * maxCT);
                    ftime = ftime.AddDays(25 * 7 * maxCT);
                    ptime = ptime.AddDays(-5 * 7 * maxCT);
                    break;
                case TimescaleUnits.ThirdsOfMonths:
                    stime = stime.AddDays(-25 * 10 * maxCT);
                    ftime = ftime.AddDays(25 * 10 * maxCT);
                    ptime = ptime.AddDays(-51 * maxCT);
                    break;
                case TimescaleUnits.Months:
                    stime = stime.AddMonths(-25 * maxCT);
                    ftime = ftime.AddMonths(25 * maxCT);
                    ptime = ptime.AddMonths(-5 * maxCT);
                    break;
                case TimescaleUnits.Quarters:
                    stime = stime.AddMonths(-25 * 3 * maxCT);
                    ftime = ftime.AddMonths(25 * 3 * maxCT);
                    ptime = ptime.AddMonths(-5 * 3 * maxCT);
                    break;
                case TimescaleUnits.HalfYears:
                    stime = stime.AddMonths(-25 * 6 * maxCT);
                    ftime = ftime.AddMonths(25 * 6 * maxCT);
                    ptime = ptime.AddMonths(-5 * 6 * maxCT);
                    break;
                case TimescaleUnits.Years:
                    stime = stime.AddYears(-25 * maxCT);
                    ftime = ftime.AddYears(25 * maxCT);
                    ptime = ptime.AddYears(-5 * maxCT);
                    break;
            }

            var ftime2 = ftime;

            // Seconds are dropped from the padded dates. ChartStartDate and ChartFinishDate, when
            // set, replace them unchanged.
            DateTime sv = ChartStartDate.HasValue ? ChartStartDate.Value : new DateTime(stime.Year, stime.Month, stime.Day, stime.Hour, stime.Minute, 0);
            _minDate = sv;
            DateTime fv = ChartFinishDate.HasValue ? ChartFinishDate.Value : new DateTime(ftime2.Year, ftime2.Month, ftime2.Day, ftime2.Hour, ftime2.Minute, 0);
            _maxDate = fv;

            // Takes the largest day width of the visible tiers, so every tier meets its own
            // MinWidth.
            dw = 0;

            t = ts.TopTier;
            if (t.Visible)
            {
                dw = System.Math.Max(dw, CalcDayWidth(t));
            }

            t = ts.MiddleTier;
            if (t.Visible)
            {
                dw = System.Math.Max(dw, CalcDayWidth(t));
            }

            t = ts.BottomTier;
            if (t.Visible)
            {
                dw = System.Math.Max(dw, CalcDayWidth(t));
            }


            DayWidth = dw;
            // Adding just under one pixel keeps a fractional total from being cut short. Example:
            // 70 days at 12 pixels per day gives 840.99999.
            Columns[0].Width = new GridLength(fv.Subtract(sv).TotalDays * dw + 0.99999);

            // Position and time starts from.
            var m0 = 0;
            DateTime ptime2 = sv;
            // For units coarser than weeks, the base date is the start of the finest tier's cell
            // that contains the chart start. Finer units truncate to the hour, day or first day of
            // the week. Minutes leaves the start unchanged, because seconds are already dropped.
            if (minUnit > TimescaleUnits.Weeks)
            {
                if (t0 != null)
                {
                    m0 = t0.GetPos(sv);
                    ptime2 = t0.PosToDateTime(m0);
                }
                else
                {
                    m0 = Util.GetTsPos(minUnit, sv);
                    ptime2 = Util.TsPosToDateTime(minUnit, m0);
                }
            }
            else
            {
                ptime2 = sv;
                switch (minUnit)
                {
                    case TimescaleUnits.Hours:
                        ptime2 = new DateTime(sv.Year, sv.Month, sv.Day, sv.Hour, 0, 0);
                        break;
                    case TimescaleUnits.Days:
                        ptime2 = sv.Date;
                        break;
                    case TimescaleUnits.Weeks:
                        ptime2 = Util.GetFirstDayOfWeek(sv, (int)view.CultureInfo.DateTimeFormat.FirstDayOfWeek);
                        break;
                }
            }
            _baseM0 = m0;
            _baseDate = ptime2;
            _xOffset = 0;
            // The offset makes the chart start land at x 0. Example: a base date half a day
            // earlier with 40 pixels per day gives an offset of 20.
            if (ptime2 < sv)
            {
                _xOffset = sv.Subtract(ptime2).TotalDays * dw;
            }

            _initialized = true;

            // A pending date saved by the link actions replaces the default scroll target, and it
            // is used only once.
            if (_scrollDate < DateTime.MaxValue)
            {
                ptime = _scrollDate;   // Use temporary date
                _scrollDate = DateTime.MaxValue;   // Then reset it.
            }

            var p = ScrollPosition;
            // The grid is rebound only when updating is not suppressed; otherwise the flag stays
            // set for a later call.
            if (_dirtyGrid && !view.UpdatingSuppressed)
            {
                _dirtyGrid = false;
                view.Grid.RebindGrid(true);
            }
            if (_ignoreNextScroll)
            {
                _ignoreNextScroll = false;
            }
            // At the first, adjust ScrollPorsition to show up correctly highlighted range and start date of first task.
            if (!_scollBarInitialized || _needScrollAdjust)
            {
                _scollBarInitialized = true;
                _needScrollAdjust = false;
                {
                    p.X = -GetDateX(ptime);
                    ScrollPosition = p;
                }
            }
        }

        // Convert date to virtual x-coordinate of widget.
        internal int GetDateX(DateTime dt)
        {
            return GetDateX(dt, System.DateTime.MinValue, System.DateTime.MaxValue);
        }

        /// <summary>
        /// Steps forward one finest unit at a time from start, raised to MinDate if it is earlier.
        /// Returns the first unit boundary whose x reaches width. If MaxDate is reached first,
        /// returns the first boundary at or past it. A start after MaxDate returns MaxDate
        /// directly.
        /// </summary>
        internal System.DateTime GetDateFromWidth(DateTime start, double width)
        {
            var dt = start;
            if (dt < MinDate)
            {
                dt = MinDate;
            }
            if (dt > MaxDate)
            {
                return MaxDate;
            }

            while (dt < MaxDate)
            {
                var t = _minUnit;
                if (t > TimescaleUnits.Weeks)
                {
                    // Get unit range covered the date.
                    // For unit larger than TsWeeks:
                    if (_minSt != null)
                    {
                        var m = _minSt.GetPos(dt);
                        dt = _minSt.PosToDateTime(m + 1);
                    }
                    else
                    {
                        var m = Util.GetTsPos(t, dt);
                        dt = Util.TsPosToDateTime(t, m + 1);
                    }
                }
                else
                {
                    // For TsMinutes, TsHours, TsDays, TsWeeks:
                    DateTime dt0 = dt;
                    switch (t)
                    {
                        case TimescaleUnits.Minutes:
                            dt0 = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
                            dt = dt0.AddMinutes(1);
                            break;
                        case TimescaleUnits.Hours:
                            dt0 = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0);
                            dt = dt0.AddHours(1);
                            break;
                        case TimescaleUnits.Days:
                            dt0 = dt.Date;
                            dt = dt0.AddDays(1);
                            break;
                        case TimescaleUnits.Weeks:
                            dt0 = Util.GetFirstDayOfWeek(dt, (int)View.CultureInfo.DateTimeFormat.FirstDayOfWeek);
                            dt = dt0.AddDays(7);  // Note: first day of week may be varied
                            break;
                    }
                }
                if (GetDateX(dt) >= width)
                {
                    return dt;
                }
            }
            return dt;
        }

        // Convert date to virtual x-coordinate of widget.
        internal int GetDateX(DateTime dt, DateTime minDate, DateTime maxDate)
        {
            const double eps = 0.5;

            if (dt < minDate || dt > maxDate)
            {
                return Util.DoubleToInt(dt.Subtract(_baseDate).TotalDays * DayWidth - _xOffset);
            }

            var view = View;
            var t = _minUnit;
            DateTime ct = dt, dt2 = dt;

            if (t > TimescaleUnits.Weeks)
            {
                // Get unit range covered the date.
                // For unit larger than TsWeeks:
                if (_minSt != null)
                {
                    var m = _minSt.GetPos(dt);
                    ct = _minSt.PosToDateTime(m);
                    dt2 = _minSt.PosToDateTime(m + 1);
                }
                else
                {
                    var m = Util.GetTsPos(t, dt);
                    ct = Util.TsPosToDateTime(t, m);
                    dt2 = Util.TsPosToDateTime(t, m + 1);
                }
            }
            else
            {
                // For TsMinutes, TsHours, TsDays, TsWeeks:
                switch (t)
                {
                    case TimescaleUnits.Minutes:
                        ct = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
                        dt2 = ct.AddMinutes(1);
                        break;
                    case TimescaleUnits.Hours:
                        ct = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0);
                        dt2 = ct.AddHours(1);
                        break;
                    case TimescaleUnits.Days:
                        ct = dt.Date;
                        dt2 = ct.AddDays(1);
                        break;
                    case TimescaleUnits.Weeks:
                        ct = Util.GetFirstDayOfWeek(dt, (int)view.CultureInfo.DateTimeFormat.FirstDayOfWeek);
                        dt2 = ct.AddDays(7);  // Note: first day of week may be varied
                        break;
                }
            }

            // Clipping lets GetProgressWidth measure partial cells at the bar ends from the bar's
            // own start and finish instead of the cell edges.
            if (ct < minDate)
            {
                ct = minDate;
            }
            if (dt2 > maxDate)
            {
                dt2 = maxDate;
            }
            var a = Util.DoubleToInt(ct.Subtract(_baseDate).TotalDays * DayWidth - _xOffset);  // Left
            // A date within half a minute of its cell start maps to the left edge.
            if (dt.Subtract(ct).TotalMinutes < eps)
            {
                return a;  // Left
            }
            var b = Util.DoubleToInt(dt2.Subtract(_baseDate).TotalDays * DayWidth - _xOffset);  // Left of next
            // A cell narrower than one pixel collapses to its left edge.
            if (a == b)
            {
                return a;  // Left
            }

            var eschedule = view.Schedule;

            // No working time from the date to the cell end maps the date to the next cell's left
            // edge; no working time before the date maps it to this cell's left edge.
            if (!eschedule.ContainsWorkingTime(dt, dt2))
            {
                return b; // Left of next
            }
            if (!eschedule.ContainsWorkingTime(ct, dt))
            {
                return a; // Left
            }

            return (a + b) / 2; // Middle
        }

        /// <summary>
        /// Builds a label from two column values. When the first value is empty, the result is
        /// empty if id1 is 0 or id2 is the DurationUnits column, so units never appear on their
        /// own. A non-empty second value is combined through the localized format.
        /// </summary>
        private string GetText(C1.GanttView.BaseTask task, int id1, int id2)
        {
            var t1 = GetColumnValue(task, id1);
            var t2 = GetColumnValue(task, id2);

            if (t1.Length == 0)   // For DurationUnits
            {
                if (GetTaskProperty(id2) == TaskProperty.DurationUnits || id1 == 0)
                {
                    return "";
                }
            }
            if (t2.Length == 0)
            {
                return t1;
            }
            return string.Format(C1Localizer.GetString("BarStylesDilaog", "Text_BarTextFormat", "{0} ({1})"), t1, t2);
        }

        /// <summary>
        /// Returns None for an unknown id or a column that is not a task-property column.
        /// </summary>
        private TaskProperty GetTaskProperty(int id)
        {
            var cc = Util.GetColumnByID(id, View) as C1.GanttView.TaskPropertyColumn;
            if (cc != null)
            {
                return cc.Property;
            }
            return TaskProperty.None;
        }

        /// <summary>
        /// Turns one column of a task into label text. An unknown id, an enum value not listed, or
        /// a null calendar gives an empty string. Dates use the schedule's chart format, numbers
        /// use the view culture, and custom fields use their column's own format.
        /// </summary>
        private string GetColumnValue(C1.GanttView.BaseTask task, int id)
        {
            var text = string.Empty;
            var c = Util.GetColumnByID(id, View);
            if (c != null)
            {
                var ci = View.CultureInfo;
                var cc = c as C1.GanttView.TaskPropertyColumn;
                if (cc != null)
                {
                    switch (cc.Property)
                    {
                        case TaskProperty.Duration:
                            return task.Duration.ToString(ci);
                        case TaskProperty.DurationUnits:
                            switch (task.DurationUnits)
                            {
                                case DurationUnits.Days:
                                    return C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "DurationUnits_Days", "Days");
                                case DurationUnits.Hours:
                                    return C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "DurationUnits_Hours", "Hours");
                                case DurationUnits.Minutes:
                                    return C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "DurationUnits_Minutes", "Minutes");
                                case DurationUnits.Months:
                                    return C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "DurationUnits_Months", "Months");
                                case DurationUnits.Weeks:
                                    return C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "DurationUnits_Weeks", "Weeks");
                            }
                            break;
                        case TaskProperty.Start:
                            return FormatValue(task.Start, View.Schedule.GetChartDateFormat(), ci);
                        case TaskProperty.Finish:
                            return FormatValue(task.Finish, View.Schedule.GetChartDateFormat(), ci);
                        case TaskProperty.ConstraintType:
                            switch (task.ConstraintType)
                            {
                                case ConstraintType.Default:
                                    return C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_Default", "Default");
                                case ConstraintType.FinishNoEarlierThan:
                                    return C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_FinishNoEarlierThan", "Finish No Earlier Than");
                                case ConstraintType.FinishNoLaterThan:
                                    return C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_FinishNoLaterThan", "Finish No Later Than");
                                case ConstraintType.MustFinishOn:
                                    return C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_MustFinishOn", "Must Finish On");
                                case ConstraintType.MustStartOn:
                                    return C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_MustStartOn", "Must Start On");
                                case ConstraintType.StartNoEarlierThan:
                                    return C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_StartNoEarlierThan", "Start No Earlier Than");
                                case ConstraintType.StartNoLaterThan:
                                    return C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_StartNoLaterThan", "Start No Later Than");
                            }
                            break;
                        case TaskProperty.ConstraintDate:
                            return FormatValue(task.ConstraintDate, View.Schedule.GetChartDateFormat(), ci);
                        case TaskProperty.Calendar:
                            if (task.Calendar != null)
                            {
                                return task.Calendar.Name;
                            }
                            break;
                        case TaskProperty.ResourceNames:
                            return task.ResourceNames;
                        case TaskProperty.Predecessors:
                            return task.GridPredecessors;
                        case TaskProperty.PercentComplete:
                            // The result of ConvertToString is cast to string.
                            var pc = new PercentConverter();
                            return (string)pc.ConvertToString(task.PercentComplete);
                        case TaskProperty.Mode:
                            switch (task.Mode)
                            {
                                case TaskMode.Automatic:
                                    return C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskMode_Automatic", "Automatic");
                                case TaskMode.Manual:
                                    return C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskMode_Manual", "Manual");
                            }
                            break;
                        case TaskProperty.Name:
                            return task.Name;
                        case TaskProperty.Deadline:
                            return FormatValue(task.Deadline, View.Schedule.GetChartDateFormat(), ci);
                        case TaskProperty.Notes:
                            return task.Notes;
                    }
                }
                else
                {
                    var cfc = c as C1.GanttView.CustomFieldColumn;
                    if (cfc != null)
                    {
                        var o = task.GetFieldValue(cfc.Name, null);
                        return FormatValue(o, cfc.Format, ci);
                    }
                }
            }
            return text;
        }

        /// <summary>
        /// Width and height are set from the measured text, so callers can position the block using
        /// tb.Width before any layout pass.
        /// </summary>
        private TextBlock CreateBarTextBlock(string barText)
        {
            var tb = new TextBlock();
            tb.HorizontalAlignment = HorizontalAlignment.Left;
            tb.VerticalAlignment = VerticalAlignment.Center;
            tb.Text = barText;
            tb.FontFamily = View.BarTextFontFamily;
            tb.FontSize = View.BarTextFontSize;
            tb.FontWeight = View.BarTextFontWeight;

            var sz = Util.MeasureTextSize(barText, View.BarTextFontFamily, View.BarTextFontSize, View.BarTextFontWeight);
            tb.Width = sz.Width;
            tb.Height = sz.Height;

            return tb;
        }

        /// <summary>
        /// The format is applied only when it is non-empty and the value implements IFormattable;
        /// otherwise ToString is used. Null gives an empty string. format must not be null, because
        /// its Length is read.
        /// </summary>
        internal string FormatValue(object value, string format, System.Globalization.CultureInfo ci)
        {
            if (value != null)
            {
                if (format.Length > 0)
                {
                    var fo = value as IFormattable;
                    if (fo != null)
                    {
                        return fo.ToString(format, ci);
                    }
                }
                return value.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Adds up to four text blocks to root around the bar, after InflateTaskRectangleByShapes
        /// is applied to rec so the labels clear the end shapes. A side with empty text adds
        /// nothing.
        /// </summary>
        internal void DrawStyleText(System.Windows.Controls.Grid root, C1.GanttView.BaseTask task, Rectangle rec, BarStyle bs)
        {
            bs.InflateTaskRectangleByShapes(ref rec);

            // Left text
            var t1 = GetText(task, bs.LeftText1_ID, bs.LeftText2_ID);
            if (t1.Length > 0)
            {
                var tb = CreateBarTextBlock(t1);
                // The left text ends 8 pixels before the bar. Example: bar left 200 and text width
                // 50 give a margin of 142.
                tb.Margin = new Thickness(rec.Margin.Left - tb.Width - 8, 0, 0, 0);
                root.Children.Add(tb);
            }

            // Right text
            var t2 = GetText(task, bs.RightText1_ID, bs.RightText2_ID);
            if (t2.Length > 0)
            {
                var tb = CreateBarTextBlock(t2);
                tb.Margin = new Thickness(rec.Margin.Left + rec.Width + 8, 0, 0, 0);
                root.Children.Add(tb);
            }

            // Top text
            var t3 = GetText(task, bs.TopText1_ID, bs.TopText2_ID);
            if (t3.Length > 0)
            {
                var tb = CreateBarTextBlock(t3);
                // Centres the text over the bar. Example: bar left 200 with width 100 and text
                // width 60 give left 220. The negative top margin lifts the text above the bar.
                tb.Margin = new Thickness(rec.Margin.Left - (tb.Width - rec.Width) / 2, -tb.Height - 18, 0, 0);
                root.Children.Add(tb);
            }

            // Bottom text
            var t4 = GetText(task, bs.BottomText1_ID, bs.BottomText2_ID);
            if (t4.Length > 0)
            {
                var tb = CreateBarTextBlock(t4);
                // Centred the same way as the top text, and placed below the bar by the bar height
                // plus 20.
                tb.Margin = new Thickness(rec.Margin.Left - (tb.Width - rec.Width) / 2, rec.Height + 20, 0, 0);
                root.Children.Add(tb);
            }

        }

        /// <summary>
        /// Height of the first column-header row; there must be at least one header row.
        /// </summary>
        internal double GetHeaderHeight()
        {
            return ColumnHeaders.Rows[0].ActualHeight;
        }
        #endregion

       
    }
}
