/*
 * Classifies a point on the Gantt chart when it is constructed. It finds the row under the point,
 * that row's task and the date under the cursor, then decides which part of the task's drawing, if
 * any, was hit. For a task with a visible bar, the deadline marker is tested first, then the main
 * bar's progress, finish and start handles, then its segments. Results are fixed at construction
 * and exposed read-only, except Type.
 */
using C1.GanttView;
using BELVIVAN.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;

namespace BELVIVAN.GanttView
{
    internal class HitTestChartInfo
    {
        private GridRow _row;
        private HitTestChartType _type;
        private BaseTask _task;
        private Rectangle _rc;
        private double _progressWidth;
        private int _rowIndex;
        /// <summary>
        /// -1 means no segment was hit; it is set to the segment's index only for SubtaskFinish or
        /// SubtaskMove.
        /// </summary>
        private int _subTaskIndex = -1;

        private List<BaseTask> _currentReflectedTasks = new List<BaseTask>();
        internal HitTestChartInfo(GanttChartView chart, double x, double y)
        {
            // Uses x = 1 so the row lookup depends only on the scrolled vertical position.
            _rowIndex = chart.GetCellAtPosition(new Point(1, y + chart.ScrollPosition.Y)).Item2.Row;
            // A point below the last row is clamped to the last row, so clicks in the empty space
            // under the rows still resolve to it.
            if (_rowIndex > chart.Rows.Count - 1)
            {
                _rowIndex = chart.Rows.Count - 1;
            }
            // A negative index or an empty grid leaves Row and Task null, so nothing beyond the
            // date is tested.
            if (_rowIndex >= 0 && chart.Rows.Count > 0)
            {
                _row = chart.Rows[_rowIndex];
            }
            if (_row != null)
            {
                _task = Util.GetRowBaseTask(_row);
            }
            // Guards the division; with a zero DayWidth, CurrentDate keeps DateTime's default.
            // Example: x 100, XOffset 200 and DayWidth 20 give BaseDate plus 15 days, and a
            // fraction of a day becomes a time of day.
            if (chart.DayWidth != 0)
            {
                double borderX = x + chart.XOffset;
                CurrentDate = chart.BaseDate.AddDays(borderX / chart.DayWidth);
            }
            _progressWidth = 0;
            if (_task != null && !_task.HideBar)
            {
                // The link test gets the chart-relative y, before y is rebased to the row below.
                Predecessor = chart._linkData.GetPredecessorAtPoint(_rowIndex, x, y, chart.ScrollPosition);
                // Sums the heights of the rows above to find the row's top. Example: y 50, scroll
                // 100, header 40 and rows above 90 give y 20 within the row.
                double currentY = chart.Rows.Where(r => r.Index < _rowIndex).Sum(r => r.ActualHeight);
                y = y + chart.ScrollPosition.Y - chart.GetHeaderHeight() - currentY;
                BarStyle deadlinebs = _task.GetStyle(BarType.Deadline);
                if (_task.Deadline != null)
                {
                    double deadlineX = chart.GetDateX(_task.Deadline.Value);
                    // The deadline counts as hit within 6 pixels of its date and inside a band as
                    // tall as the deadline style's bar height, centred in the row. A row height of
                    // 24 and a bar height of 10 give 7 < y < 17.
                    if (Math.Abs(x - deadlineX) < 6)
                    {
                        if (y > (chart.Rows[_rowIndex].Height.Value - deadlinebs.BarHeight) / 2)
                        {
                            if (y < (chart.Rows[_rowIndex].Height.Value + deadlinebs.BarHeight) / 2)
                            {
                                _type = HitTestChartType.Deadline;
                            }
                        }
                    }
                }
                // Bar tests run only when the deadline was not hit, so the deadline takes
                // precedence over a bar it overlaps.
                if (_type == HitTestChartType.Blank)
                {                    
                    BarType bt = _task.IdentifyBarType();
                    _rc = chart.GetTaskRect(_row, _task, bt, _task.GetStyle(bt));
                    BarStyle[] substyle;
                    // Also gets one rectangle per drawn segment of the bar, with their styles
                    // through substyle.
                    Rectangle[] subRcs = chart.GetTaskRects(_row, _task, bt, _task.GetStyle(bt), out substyle);

                    // A task with neither both dates nor a non-negative duration is never hit.
                    bool nonEmptyTask = (_task.Start != null && _task.Finish != null) || _task.Duration >= 0;
                    if (nonEmptyTask)
                    {
                        // Grows the bar's width and height by 3 pixels so hits just past its right
                        // and bottom edges still count.
                        _rc.Width += 3;
                        _rc.Height += 3;
                        List<BaseTask> reflectedSummaryTasks = new List<BaseTask>();
                        // The segment scan below maps segment i to reflected child i - 1, treating
                        // segment 0 as the task's own bar.
                        if (substyle != null)
                        {
                            foreach (BaseTask bs in _task.OutlineChildren)
                            {
                                if (bs.ReflectOnSummary || bs.ReflectOnGroup)
                                {
                                    reflectedSummaryTasks.Add(bs);
                                }
                            }
                        }
                        if (x > _rc.Margin.Left)
                        {
                            if (x < _rc.Margin.Left + _rc.Width)
                            {
                                if (y > (chart.Rows[_rowIndex].Height.Value - _rc.Height) / 2)
                                {
                                    if (y < (chart.Rows[_rowIndex].Height.Value + _rc.Height) / 2)
                                    {
                                        Project proj = chart.View.Project;
                                        ScheduleFrom schema = proj.ScheduleFrom;
                                        bool bar = true;
                                        // bar is false for auto, manual, duration-only and
                                        // inactive tasks, which expose progress, finish and start
                                        // handles; the other bar types can only be moved.
                                        if (bt == BarType.AutoTask || bt == BarType.ManualTask || bt == BarType.DurationOnly || bt == BarType.InactiveTask)
                                        {
                                            bar = false;
                                        }
                                        _progressWidth = chart.GetProgressWidth(_row, _task, bt);
                                        // Handles are tested in the order percent, finish, start,
                                        // each within 6 pixels. At 100% progress the progress end
                                        // meets the finish and wins, and at 0% it meets the start
                                        // and wins. Width > 4 keeps the percent handle off very
                                        // short bars.
                                        if (!bar && _rc.Width > 4 && Math.Abs(x - _rc.Margin.Left - _progressWidth) < 6)
                                        {
                                            _type = HitTestChartType.TaskPercent;
                                        }
                                        else if (!bar && Math.Abs(x - _rc.Margin.Left - _rc.Width) < 6)
                                        {
                                            _type = HitTestChartType.TaskFinish;
                                        }
                                        else if (!bar && Math.Abs(x - _rc.Margin.Left) < 6)
                                        {
                                            _type = HitTestChartType.TaskStart;
                                        }
                                        else if (!double.IsNaN(_task.Duration))
                                        {
                                            _type = HitTestChartType.TaskMove;
                                        }
                                        if (_type == HitTestChartType.TaskMove)
                                        {
                                            for (int i = 0; i < subRcs.Length; i++)
                                            {
                                                Rectangle subRc = subRcs[i];
                                                // Widens each segment 3 pixels to the left.
                                                // Rectangle is a reference type, so subRcs[i], and
                                                // any rectangle later stored in TaskRectangle, share
                                                // this change.
                                                subRc.Margin = new Thickness(subRc.Margin.Left - 3, subRc.Margin.Top - 3, subRc.Margin.Right, subRc.Margin.Bottom);
                                                subRc.Width = subRc.Width + 3;
                                                subRc.Height = subRc.Height + 3;
                                                if (x > subRc.Margin.Left)
                                                {
                                                    if (x < subRc.Margin.Left + subRc.Width)
                                                    {
                                                        // With reflected children, a hit only records the
                                                        // child and never changes Type, and the scan goes on
                                                        // over later segments.
                                                        if (reflectedSummaryTasks.Count > 0)
                                                        {
                                                            if (i > 0)
                                                            {
                                                                _currentReflectedTasks.Add(reflectedSummaryTasks[i - 1]);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (!bar)
                                                            {
                                                                // The finish edge of any segment but the last
                                                                // becomes SubtaskFinish; near the last segment's
                                                                // finish, control falls through to the move check.
                                                                if (Math.Abs(x - subRcs[i].Margin.Left - subRcs[i].Width) < 6 &&
                                                                    i < subRcs.Length - 1)
                                                                {
                                                                    _type = HitTestChartType.SubtaskFinish;
                                                                    this._rc = subRcs[i];
                                                                    this._subTaskIndex = i;
                                                                    break;
                                                                }
                                                            }
                                                            // Any later segment becomes SubtaskMove, while a hit
                                                            // on segment 0 keeps TaskMove.
                                                            if (i > 0)
                                                            {
                                                                _type = HitTestChartType.SubtaskMove;
                                                                this._rc = subRcs[i];
                                                                this._subTaskIndex = i;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public Predecessor Predecessor { get; private set; }

        public DateTime CurrentDate { get; private set; }

        public int RowIndex => _rowIndex;

        public int SubTaskIndex => _subTaskIndex;

        public GridRow Row => _row;

        /// <summary>
        /// Settable, so callers can reclassify a hit after construction.
        /// </summary>
        public HitTestChartType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public BaseTask Task => _task;

        public Rectangle TaskRectangle => _rc;

        public double ProgressWidth => _progressWidth;
    }
}
