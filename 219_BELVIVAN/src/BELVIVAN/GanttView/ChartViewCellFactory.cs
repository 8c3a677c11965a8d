/*
 * Builds the WPF content of a Gantt chart grid. Vertical header cells get a bottom-aligned stack
 * of one horizontal strip per visible timescale tier. Every other cell type gets a single Grid:
 * day-background rectangles, today lines and start/finish lines span all rows, and a TaskBarPanel
 * holding one Grid per row is layered on top. CreateCellContent and BindCellContent both go
 * through DrawContent, which picks the header path or DrawCellContent. Each x position is a span
 * in days multiplied by the chart's DayWidth. _chart is refreshed from Grid on every draw, and the
 * tier, label and progress-line helpers read it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using BELVIVAN.GanttView;
using BELVIVAN.Grid;
using BELVIVAN.Localization;
using C1.GanttView;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Media;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Cell factory whose content is rebuilt on every create or bind call rather than patched:
    /// existing panels are cleared and refilled.
    /// </summary>
    internal class ChartViewCellFactory : GridCellFactory
    {
        /// <summary>
        /// Set from Grid at the start of DrawContent and DrawCellContent. DrawFloatingTier,
        /// DrawFixedTier, DrawTierText and DrawProgressline read it for brushes, colours and
        /// formats, so they must run after one of those draw methods has set it.
        /// </summary>
        private GanttChartView _chart;

        /// <summary>
        /// Passing the existing element as rootEl lets the header path reuse it when it is a
        /// StackPanel and the body path reuse it when it is a Grid. The return value is dropped
        /// because the element is refilled in place.
        /// </summary>
        public override void BindCellContent(GridCellType cellType, GridCellRange range, FrameworkElement cellContent)
        {
			DrawContent(cellType, range, null, cellContent);
		}
		/// <summary>
		/// cellContentType is ignored, and a null rootEl makes both drawing paths allocate a new
		/// panel or Grid.
		/// </summary>
		public override FrameworkElement CreateCellContent(GridCellType cellType, GridCellRange range, object cellContentType)
		{
			return DrawContent(cellType, range, null, null);
		}

		public override void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell, Thickness internalBorders)
		{
			base.PrepareCell(cellType, range, cell, internalBorders);
		}

        /// <summary>
        /// Dispatches on cell type: vertical headers are built here and everything else is
        /// delegated to DrawCellContent. The callers in this class pass a null cell. When a cell is
        /// given, its border is removed and the built element becomes its content.
        /// </summary>
        public FrameworkElement DrawContent(GridCellType cellType, GridCellRange range, GridCellView cell, FrameworkElement rootEl)
        {
            _chart = Grid as GanttChartView;
            if (cellType == GridCellType.VerticalHeader)
			{
                _chart.InitHeaderInfo();
                var view = _chart.View;
                var scale = view.Timescale;
                var panel = rootEl as StackPanel;
                // A reused StackPanel keeps the alignment it already has; only a new one is
                // created with bottom alignment.
                if ((rootEl is StackPanel) == false)
                {
                    panel = new StackPanel()
                    {
                        VerticalAlignment = VerticalAlignment.Bottom
                    };
                }
                // Clearing first stops a rebind from appending a second copy of the tier strips to
                // a reused panel.
                panel.Children.Clear();
                // Tiers are stacked top, middle, bottom, each DefaultRowHeight - 1 tall. With a
                // row height of 25 and two visible tiers, the header content is 48 high.
                if (scale.TopTier.Visible)
                {
                    var p = new StackPanel()
                    {
                        Orientation = System.Windows.Controls.Orientation.Horizontal
                    };
                    DrawTier(scale.TopTier, p, _chart);
                    panel.Children.Add(p);
                    p.Height = view.DefaultRowHeight - 1;
                }
                if (scale.MiddleTier.Visible)
                {
                    var p = new StackPanel()
                    {
                        Orientation = System.Windows.Controls.Orientation.Horizontal
                    };
                    DrawTier(scale.MiddleTier, p, _chart);
                    panel.Children.Add(p);
                    p.Height = view.DefaultRowHeight - 1;
                }
                if (scale.BottomTier.Visible)
                {
                    var p = new StackPanel()
                    {
                        Orientation = System.Windows.Controls.Orientation.Horizontal
                    };
                    DrawTier(scale.BottomTier, p, _chart);
                    panel.Children.Add(p);
                    p.Height = view.DefaultRowHeight - 1;
                }
                if (cell != null)
                {
                    cell.BorderThickness = new Thickness(0);
                    cell.Content = panel;
                }
                return panel;
            }
            return this.DrawCellContent(cellType, range, cell, rootEl);
        }

        /// <summary>
        /// TimescaleUnits is compared as an ordered enum. Units ordered after Weeks take the
        /// floating path, which asks the tier itself for unit boundaries. Minutes through Weeks
        /// take the fixed path, which steps in fixed day counts.
        /// </summary>
        internal void DrawTier(ScaleTier st, StackPanel panel, GanttChartView chart)
        {
            if (st.Units > TimescaleUnits.Weeks)
            {
                DrawFloatingTier(st, panel, chart);
            }
            else DrawFixedTier(st, panel, chart);
        }

        #region Floating Time Unit

        /// <summary>
        /// Finds the tier unit containing the chart's first date and draws cells from there until
        /// the first column's width is filled. If that date falls inside a unit, the first cell
        /// starts left of x = 0. Example: with DayWidth 20 and the first date 3 days after the unit
        /// start, mX starts at -60.
        /// </summary>
        internal void DrawFloatingTier(ScaleTier st, StackPanel panel, GanttChartView chart)
        {
            var dt0 = chart._minDate;
            var p0 = st.GetPos(dt0);
            var dt1 = st.PosToDateTime(p0);
            // Despite its name, this holds the chart's DayWidth and is used as the pixel width of
            // one day.
            var aWeek = chart.DayWidth;
            var mX = 0d;
            int p1;
            // dt1 is the start of the unit containing dt0; the two differ only when the first date
            // is not on a unit boundary.
            if (dt0 != dt1)
            {
                p1 = p0 + 1;
                // For multi-unit cells, p0 is moved back so that p0..p1 still spans Count units
                // ending at the first boundary after the first date.
                if (st.Count > 1)
                {
                    p0 = p1 - st.Count;
                    dt1 = st.PosToDateTime(p0);
                }
                var ts = dt0.Subtract(dt1);
                mX -= ts.TotalDays * aWeek;
            }
            else p1 = p0 + st.Count;
            // bgn keeps the first cell's start and is passed to DrawTierText as the label
            // threshold, so the partly hidden first cell can still show a start label.
            var bgn = dt1;
            dt0 = st.PosToDateTime(p1);
            var deltaX = mX;
            // Column 0 spans the whole chart area. Cells are emitted until x reaches its width, so
            // the last cell may extend past the edge.
            var sum = chart.Columns[0].Width.Value;

            while (mX < sum)
            {
                var ts = dt0.Subtract(dt1);
                var nextWidth = ts.TotalDays * aWeek;
                if (mX - deltaX - nextWidth > sum) break;
                var nextX = nextWidth + mX;

                // positions
                var intX = Util.DoubleToInt(mX);
                var iEndX = Util.DoubleToInt(nextX);

                // Time Unit bar
                var panelBorder = new Border();
                panelBorder.BorderThickness = new Thickness(1);
                panelBorder.BorderBrush = _chart.GridLinesBrush;
                var currentBorder = new TextBlock()
                {
                    VerticalAlignment = VerticalAlignment.Center, // center for text
                    Foreground = _chart.View.ActualViewHeaderForeground
                };
                // This assignment runs after the initializer, so ColumnHeaderForeground is the
                // colour that takes effect.
                currentBorder.Foreground = chart.ColumnHeaderForeground;
                panelBorder.Child = currentBorder;
                // A cell that starts left of 0 is clipped to its visible part. With intX -60 and
                // iEndX 80, the width is 80; otherwise it is iEndX - intX.
                panelBorder.Width = currentBorder.Width = (intX < 0) ? iEndX : iEndX - intX;
                // An empty tier format leaves the cell unlabelled but still bordered.
                if (st.Format.Length > 0) DrawTierText(dt1, dt0, st, bgn, currentBorder);
                panel.Children.Add(panelBorder);

                // Advances one cell: the previous end becomes the start, and the next boundary is
                // Count positions further on.
                p0 = p1;
                dt1 = dt0;
                p1 = p1 + st.Count;
                dt0 = st.PosToDateTime(p1);
                mX = nextX;
            }
        }
		#endregion

		#region Fixed Time Unit

        /// <summary>
        /// Snaps the start to the beginning of the hour, day or week containing the chart's first
        /// date; minutes are not snapped. Each boundary is then computed as mT plus mC units, so
        /// rounding does not accumulate. Example: Hours, Count 6 and a first date of 10:20 give mT
        /// 10:00, mX = -(20/1440)·DayWidth, and boundaries at 16:00 and 22:00.
        /// </summary>
        internal void DrawFixedTier(ScaleTier st, StackPanel panel, GanttChartView chart)
        {
            var mX = 0d; // x: control start
            var minDate = chart._minDate;
            var mT = minDate;   // start date: ctrl start
            var unit = st.Units;
            var aDay = chart.DayWidth;
            switch (unit)
            {
                case TimescaleUnits.Hours: mT = new DateTime(minDate.Year, minDate.Month, minDate.Day, minDate.Hour, 0, 0); break;
                case TimescaleUnits.Days: mT = minDate.Date; break;
                // Week tiers start from Util.GetFirstDayOfWeek with the view culture's
                // FirstDayOfWeek, so week boundaries follow that culture.
                case TimescaleUnits.Weeks: mT = Util.GetFirstDayOfWeek(minDate, (int)chart.View.CultureInfo.DateTimeFormat.FirstDayOfWeek); break;
            }
            // When snapping moved the start earlier, the first cell begins left of 0 by the
            // skipped days times DayWidth.
            if (mT < minDate)
            {
                var ts = minDate.Subtract(mT);
                mX -= ts.TotalDays * aDay;
                minDate = mT;
            }
            // mC is a double, so the minute case mC / 24 / 60 does not truncate: Count 15 gives
            // 15/1440 of a day.
            var mC = 0d;
            var sum = chart.Columns[0].Width.Value;
            while (mX < sum)
            {
                var dt1 = minDate;
                mC += st.Count;
                switch (unit)
                {
                    case TimescaleUnits.Minutes: minDate = mT.AddDays(mC / 24 / 60); break;
                    case TimescaleUnits.Hours: minDate = mT.AddDays(mC / 24); break;
                    case TimescaleUnits.Days: minDate = mT.AddDays(mC); break;
                    case TimescaleUnits.Weeks: minDate = mT.AddDays(mC * 7); break;
                }
                var ts = minDate.Subtract(dt1);
                var endX = ts.TotalDays * aDay + mX;

                var intX = Util.DoubleToInt(mX);
                var iEndX = Util.DoubleToInt(endX);

                // Cells that end at or left of x = 0 draw nothing, but mX still advances past
                // them.
                if (iEndX > 0)
                {
                    var panelBorder = new Border();
                    panelBorder.BorderThickness = new Thickness(0.5);
                    panelBorder.BorderBrush = _chart.GridLinesBrush;
                    var currentBorder = new TextBlock()
                    {
                        VerticalAlignment = VerticalAlignment.Center
                    };
                    currentBorder.Foreground = _chart.View.ActualViewHeaderForeground;
                    panelBorder.Child = currentBorder;
					panelBorder.Width = currentBorder.Width = (intX < 0) ? iEndX : iEndX - intX;
					// chart.MinDate is the label threshold here, so Start and Middle labels that
					// fall before it are left blank in the clipped first cell.
					if (st.Format.Length > 0) DrawTierText(dt1, minDate, st, chart.MinDate, currentBorder);
					panel.Children.Add(panelBorder);
                }
                mX = endX;
            }
        }
		#endregion

		#region Common with Time Unit
		/// <summary>
		/// dt0 and dt1 are the cell's start and exclusive end. A Justify alignment falls to the
		/// default Left in the first switch, and the Range branch handles it afterwards. Tooltips
		/// use the schedule's grid date format and are set only when the chart is not read-only.
		/// </summary>
		internal void DrawTierText(DateTime dt0, DateTime dt1, ScaleTier st, DateTime minDate, TextBlock tb)
        {
            switch (st.Align)
            {
                case ScaleLabelAlignment.Left: tb.TextAlignment = TextAlignment.Left; break;
                case ScaleLabelAlignment.Center: tb.TextAlignment = TextAlignment.Center; break;
                case ScaleLabelAlignment.Right: tb.TextAlignment = TextAlignment.Right; break;
                default: tb.TextAlignment = TextAlignment.Left; break;
            }

            switch (st.Instant)
            {
                case ScaleLabelInstant.Start:
                    // A start earlier than minDate leaves the label empty, so a cell cut off at
                    // the left edge is not labelled with a date outside the visible range.
                    if (dt0 >= minDate)
                    {
                        tb.Text = st.FormatValue(dt0);
                        if (!_chart.IsReadOnly)
                        {
                            tb.ToolTip = dt0.ToString(_chart.View.Schedule.GetGridDateFormat());
                        }
                    }
                    break;
                case ScaleLabelInstant.End:
                    // Stepping back one minute makes the label show the last moment inside the
                    // cell: a day cell ending at the next midnight shows its own day.
                    dt1 = dt1.AddMinutes(-1);
                    tb.Text = st.FormatValue(dt1);
                    if (!_chart.IsReadOnly)
                    {
                        tb.ToolTip = dt1.ToString(_chart.View.Schedule.GetGridDateFormat());
                    }
                    break;
                case ScaleLabelInstant.Middle:
                    // Halving the tick span finds the midpoint: 00:00 to 00:00 the next day gives
                    // 12:00.
                    dt0 = dt0.Add(new TimeSpan(dt1.Subtract(dt0).Ticks >> 1));
                    if (dt0 >= minDate)
                    {
                        tb.Text = st.FormatValue(dt0);
                        if (!_chart.IsReadOnly)
                        {
                            tb.ToolTip = dt0.ToString(_chart.View.Schedule.GetGridDateFormat());
                        }
                    }
                    break;
                case ScaleLabelInstant.Range:
                case ScaleLabelInstant.RangeOverlapped:
                    // Range moves the end back one minute. RangeOverlapped keeps the exclusive
                    // end, so adjacent labels share their boundary value.
                    if (st.Instant == ScaleLabelInstant.Range)
                    {
                        dt1 = dt1.AddMinutes(-1);
                    }
                    string sdt;
                    if (st.Align != ScaleLabelAlignment.Justify)
                    {
                        // The localized range format falls back to "{0} - {1}" when no resource is
                        // found.
                        sdt = string.Format(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "GanttView_ScaleLabelRangeFormat", "{0} - {1}"), st.FormatValue(dt0), st.FormatValue(dt1));
                    }
                    else
                    {
                        if (dt0 >= minDate)
                        {
                            tb.Text = st.FormatValue(dt0);
                        }
                        // With Justify, the label text takes justified alignment and sdt holds
                        // only the end value.
                        tb.TextAlignment = TextAlignment.Justify;
                        sdt = st.FormatValue(dt1);
                    }
                    tb.Text = sdt;
                    if(!_chart.IsReadOnly)
                    {
                        // Range labels carry the end date as their tooltip.
                        tb.ToolTip = dt1.ToString(_chart.View.Schedule.GetGridDateFormat());
                    }
                    break;
            }
        }
        #endregion

		/// <summary>
		/// Builds the chart body as one Grid. Background shapes are sized to the total row height
		/// because the merge manager makes the body a single merged cell covering every row and
		/// column. The TaskBarPanel with per-row Grids is added last, so bars draw over the
		/// background. Returns null when the chart is not visible.
		/// </summary>
		public FrameworkElement DrawCellContent(GridCellType cellType, GridCellRange range, GridCellView cell, FrameworkElement rootEl)
        {
            _chart = Grid as GanttChartView;

            var isExists = false;
            var contentGrid = (rootEl as System.Windows.Controls.Grid) ?? (isExists ? (cell?.Content as System.Windows.Controls.Grid)  : new System.Windows.Controls.Grid());
            contentGrid.Children.Clear();
            var taskBarPanel = isExists ? contentGrid.Children.Cast<FrameworkElement>().Where(child => child is TaskBarPanel).Select(child => child as TaskBarPanel).First() : new TaskBarPanel(_chart);

            // This check comes after the content Grid has been cleared, so a hidden chart leaves a
            // reused Grid empty.
            if (_chart.Visibility != Visibility.Visible) return null;
            var rowsHeight = 0d;

            // The summed height becomes the height of every background rectangle and vertical
            // line, so they span all rows.
            for (var i = 0; i < _chart.Rows.Count; i++) rowsHeight += _chart.Rows[i].ActualHeight;

            // background
            var i0 = _chart._baseM0;
            var baseDate = _chart.BaseDate;
            var bgnD = baseDate;
            var dt0 = bgnD;
            var unit = _chart._minUnit;
            var mX0 = 0d;

            var isPrevMerged = false;
            var deltaX0 = mX0;
            // The half-minute offset makes a column boundary that is a fraction of a second off,
            // from fractional AddDays steps, still match the column that starts at that date.
            var today = DateTime.Today.AddMinutes(0.5);
            var startDate = _chart.View.Project.GetProjectStartDate().AddMinutes(0.5);
            var finishDate = _chart.View.Project.GetProjectFinishDate().AddMinutes(0.5);

            // For each row: a transparent Grid, a bottom grid line, the task bar, the progress bar
            // and deadline, the progress-line segment, then links.
            for (var i = 0; i < _chart.Rows.Count; i++)
            {
                var currentTask = Util.GetRowBaseTask(_chart.Rows[i]);
                var panel = (!isExists) ? new System.Windows.Controls.Grid() : (taskBarPanel.Children[i] as System.Windows.Controls.Grid);
                if (!isExists)
                {
                    panel.Height = _chart.Rows[i].ActualHeight;
                }
                panel.Background = new SolidColorBrush(Colors.Transparent);
                if (!isExists)
                {
                    taskBarPanel.Children.Add(panel);
                }
                var bottomLine = new Line();
                bottomLine.Stroke = _chart.GridLinesBrush;
                bottomLine.X1 = 0;
                bottomLine.X2 = 99999;
                // X2 of 99999 makes the line reach past any realistic chart width, and Y at
                // ActualHeight puts it on the row's bottom edge.
                bottomLine.Y1 = bottomLine.Y2 = _chart.Rows[i].ActualHeight;
                if (!isExists)
                {
                    panel.Children.Add(bottomLine);
                }
                // progress indication in GanttChartView should be drawn after all other elements
                if (currentTask != null && currentTask.HideBar == false)
                {
                    TaskBar drawer = null;
                    // Removes at most one TaskBar already in the row panel. The break is required
                    // because removing from Children while iterating with foreach would invalidate
                    // the enumeration.
                    foreach (FrameworkElement element in panel.Children)
                    {
                        if (element is TaskBar)
                        {
                            panel.Children.Remove(element);
                            break;
                        }
                    }
                    if (drawer == null)
                    {
                        drawer = new TaskBar(currentTask, _chart.View.ReadOnly);
                    }
                    // Later children render on top in a WPF Grid, so this order puts the progress
                    // bar over the task bar and the deadline over both.
                    drawer.DrawTaskBar(_chart, _chart.Rows[i], panel);
                    drawer.DrawProgressBar(_chart, _chart.Rows[i], panel);
                    drawer.DrawDeadline(_chart, panel);
                }

                // Called even when the bar is hidden or there is no task; DrawProgressline checks
                // both conditions itself.
                this.DrawProgressline(panel, currentTask, i);

                // draw links
                _chart._linkData.Prepare();

                // Links are drawn per row into that row's Grid, after Prepare has been called on
                // the link data.
                if (_chart.View.ShowLinks && i < _chart.Rows.Count)
                    _chart._linkData.DrawRow(i, panel);
            }

            if (!isExists)
            {
                // Walks columns of the smallest unit until x passes the chart width. nextX is the
                // column's width, not a position: (dt0 - bgnD) in days times DayWidth. With Days
                // and DayWidth 30, each column is 30 wide.
                while (mX0 < _chart.Columns[0].Width.Value)
                {
                    // i0 is incremented first, so dt0 is the end of the column that starts at
                    // bgnD.
                    i0 = i0 + 1;
                    if (unit > TimescaleUnits.Weeks)
                    {
                        if (_chart._minSt != null)
                            dt0 = _chart._minSt.PosToDateTime(i0);
                        else
                            dt0 = Util.TsPosToDateTime(unit, i0);
                    }
                    else
                    {
                        switch (unit)
                        {
                            // The double casts avoid integer division: i0 = 90 minutes gives
                            // 90/1440 = 0.0625 days.
                            case TimescaleUnits.Minutes: dt0 = baseDate.AddDays((double)i0 / 24d / 60d); break;
                            case TimescaleUnits.Hours: dt0 = baseDate.AddDays((double)i0 / 24d); break;   // hour
                            case TimescaleUnits.Days: dt0 = baseDate.AddDays((double)i0); break;     // day
                            case TimescaleUnits.Weeks: dt0 = baseDate.AddDays((double)i0 * 7d); break;  // week
                        }
                    }

                    var ts = dt0.Subtract(bgnD);
                    var nextX = ts.TotalDays * _chart.DayWidth;
                    if (mX0 - deltaX0 - nextX > _chart.Columns[0].Width.Value) break;

                    // working/unworking time
                    var dayX0 = Util.DoubleToInt(mX0);
                    var dayX1 = Util.DoubleToInt(nextX + mX0);
                    // The PaintDay event uses the task of range.Row and the column's date. A
                    // BackColor set by a handler adds a coloured rectangle across all rows.
                    var currentTask = Util.GetRowBaseTask(_chart.Rows[range.Row]);
                    var e = new PaintDayEventArgs() { Date = bgnD.Date, Task = currentTask };
                    _chart.View.OnPaintDay(e);
                    if (e.BackColor != null)
                    {
                        contentGrid.Children.Add(CreateDayRectangle(dayX1 - dayX0, rowsHeight, new Thickness((dayX0 - 1), 0, 0, 0), (Color)e.BackColor));
                    }
                    // Shading and lines are drawn only for columns that end right of x = 0.
                    if (dayX1 > 0)
                    {
                        if (_chart.View.ShowNonworkingTime)
                        {
                            // Empty area
                            if (!_chart._workTimes.TryGetValue(bgnD, out var emptyArea))
                            {
                                // The working-time result is cached in _workTimes, keyed only by
                                // the column start, so later redraws skip the schedule query.
                                emptyArea = _chart.View.Schedule.ContainsWorkingTime(bgnD, dt0);
                                _chart._workTimes[bgnD] = emptyArea;
                            }
                            // True means the column contains working time. It is not shaded, and
                            // the run of adjacent non-working columns is broken.
                            if (emptyArea)
                            {
                                isPrevMerged = false;
                            }
                            else
                            {
                                // A PaintDay colour takes precedence over NonworkingTimeColor.
                                var nonworkingTimeColor = (e.BackColor != null) ? (Color)e.BackColor : _chart.View.NonworkingTimeColor;
                                var nonWorkingRectangle = CreateDayRectangle(dayX1 - dayX0, rowsHeight, new Thickness((dayX0 - 1), 0, 0, 0), nonworkingTimeColor);
                                contentGrid.Children.Add(nonWorkingRectangle);
                                // Inside a run of non-working columns at day or finer units, a
                                // column that starts a day is shifted right and narrowed by 1
                                // pixel, leaving a 1-pixel gap at the day boundary. For Hours, a
                                // 00:00 column nudged by half a minute truncates to 0 minutes and
                                // qualifies; a 01:00 column gives 60 and does not.
                                if (isPrevMerged && dayX0 > 0 && unit <= TimescaleUnits.Days && nonWorkingRectangle.Width > 1)
                                {
                                    if (unit == TimescaleUnits.Days ||
                                        (int)bgnD.AddMinutes(0.5).TimeOfDay.TotalMinutes == 0)
                                    {
                                        nonWorkingRectangle.Margin = new Thickness(dayX0, 0, 0, 0);
                                        nonWorkingRectangle.Width -= 1;
                                    }
                                }
                                isPrevMerged = true;
                            }
                        }
                        if (_chart.View.ShowToday) 
                        {
                            // The today line goes at the left edge of the column where bgnD <=
                            // today < dt0. dayX0 > 0 keeps it off the control's left edge.
                            if (dayX0 > 0 && bgnD <= today && dt0 > today)
                            {
                                var todayLine = new Line();
                                todayLine.Stroke = new SolidColorBrush(_chart.View.TodayLineColor);
                                todayLine.X1 = todayLine.X2 = dayX0 - 1;
                                todayLine.Y1 = 0;
                                todayLine.Y2 = rowsHeight;
                                todayLine.StrokeThickness = 0.5;
                                contentGrid.Children.Add(todayLine);
                            }
                        }
                        if (_chart.View.ShowStartFinish)
                        {
                            // A dashed line marks each column containing the project start or
                            // finish date.
                            if (dayX0 > 0 && ((bgnD <= startDate && dt0 > startDate) ||
                                (bgnD <= finishDate && dt0 > finishDate)))
                            {
                                var projectPeriod = new Line();
                                projectPeriod.Stroke = new SolidColorBrush(_chart.View.StartFinishLineColor);
                                projectPeriod.X1 = projectPeriod.X2 = dayX0 - 1;
                                projectPeriod.Y1 = 0;
                                projectPeriod.Y2 = rowsHeight;
                                projectPeriod.StrokeThickness = 0.5;
                                projectPeriod.StrokeDashArray = new DoubleCollection(new List<double>() { 4, 4 });
                                contentGrid.Children.Add(projectPeriod);
                            }
                        }
                    }
                    // Advances to the next column: x moves by this column's width, and its end
                    // becomes the next start.
                    mX0 += nextX;
                    bgnD = dt0;
                }
            }

            if (!isExists)
            {
                // Added after all background shapes so the rows' bars and lines render above them.
                contentGrid.Children.Add(taskBarPanel);
            }

            if (cell != null)
            {
                cell.BorderThickness = new Thickness(0);
                cell.Content = contentGrid;
            }
            return contentGrid;
        }

        #region CreateDayRectangle
        /// <summary>
        /// Left alignment makes margin.Left act as the x position inside the parent Grid.
        /// </summary>
        private Rectangle CreateDayRectangle(double width, double height, Thickness margin, Color fillColor)
        {
            Rectangle rectangle = new Rectangle();
            rectangle.HorizontalAlignment = HorizontalAlignment.Left;
            rectangle.Margin = margin;
            rectangle.Width = width;
            rectangle.Height = height;
            rectangle.Fill = new SolidColorBrush(fillColor);
            return rectangle;
        }
        #endregion

        #region DrawProgressLine
        /// <summary>
        /// Draws one row's part of the progress line. For a task in progress, the line runs from
        /// the status date at the row top to the progress point at mid-row, then back to the status
        /// date at the row bottom, with a point marker at the bend. Otherwise it is a straight
        /// vertical line at the status date. Rows with no task or a hidden bar get nothing.
        /// </summary>
        private void DrawProgressline(System.Windows.Controls.Grid rowContainer, BaseTask currentTask, int i)
        {
            // Progress line
            if (_chart.View.ProgressLine.Visible && currentTask != null)
            {
                var prgl = _chart.View.ProgressLine;
                var today = (prgl.StatusDate.HasValue) ? prgl.StatusDate.Value : DateTime.Today;
                Line mLine = new Line();
                mLine.IsHitTestVisible = false;
                mLine.StrokeThickness = 2;
                mLine.StrokeDashCap = PenLineCap.Round;
                Color lineColor = prgl.LineColor;
                Color pointColor = prgl.PointColor;
                // With antialiasing, both colours get an alpha of 153 out of 255, making them
                // partly transparent; without it they are opaque.
                lineColor.A = prgl.UseAntialiasing ? (byte)153 : (byte)255;
                pointColor.A = prgl.UseAntialiasing ? (byte)153 : (byte)255;
                switch (prgl.LineStyle)
                {
                    // None hides only the line; pointColor is unchanged, so the point marker still
                    // shows.
                    case ProgressLineStyle.None: lineColor = Colors.Transparent; break;
                    case ProgressLineStyle.Dash:
                        mLine.StrokeDashArray = new DoubleCollection() { 2, 2 }; break;
                    case ProgressLineStyle.Dot:
                        // A zero-length dash with the round cap set above renders as a dot; dash
                        // lengths are in multiples of the stroke thickness.
                        mLine.StrokeDashArray = new DoubleCollection() { 0, 2 }; break;
                    case ProgressLineStyle.DashDot:
                        mLine.StrokeDashArray = new DoubleCollection() { 2, 2, 0, 2 }; break;
                    case ProgressLineStyle.DashDotDot:
                        mLine.StrokeDashArray = new DoubleCollection() { 2, 2, 0, 2, 0, 2 }; break;
                    default: break;
                }
                mLine.Stroke = new SolidColorBrush(lineColor);
                mLine.X1 = _chart.GetDateX(today);
                mLine.Y1 = 0d;
                if (!currentTask.HideBar)
                {
                    var pr = false;
                    var effectedX = -1d;
                    // Only manual and auto task bars can bend the line; any other bar type gets
                    // the straight line.
                    var barType = currentTask.IdentifyBarType();
                    if (barType == BarType.ManualTask || barType == BarType.AutoTask)
                    {
                        // A task is in progress when it has some completion or started before the
                        // status date, and it is not both complete and finished by then.
                        // PercentComplete is compared on a 0 to 1 scale, so 0.5 counts as in
                        // progress.
                        if (currentTask.PercentComplete > 0 || currentTask.Start.Value < today)
                        {
                            if (currentTask.PercentComplete < 1 || currentTask.Finish.Value > today)
                            {
                                pr = true;
                                // A complete task bends at its finish. Otherwise the bend is at
                                // the start x plus the progress width of its bar.
                                if (currentTask.PercentComplete == 1)
                                    effectedX = _chart.GetDateX(currentTask.Finish.Value);
                                else
                                    effectedX = _chart.GetDateX(currentTask.Start.Value) + _chart.GetProgressWidth(_chart.Rows[i], currentTask, barType);
                            }
                        }
                    }
                    if (pr)
                    {
                        mLine.X2 = effectedX;
                        mLine.Y2 = _chart.Rows[i].ActualHeight / 2;
                        rowContainer.Children.Add(mLine);

                        // draw effected line
                        var nMLine = new Line();
                        nMLine.Stroke = mLine.Stroke;
                        nMLine.StrokeDashCap = PenLineCap.Round;
                        // The dash pattern is copied only when one was set, so solid lines stay
                        // solid.
                        if (mLine.StrokeDashArray.Count != 0)
                            nMLine.StrokeDashArray = mLine.StrokeDashArray;
                        nMLine.StrokeThickness = mLine.StrokeThickness;
                        nMLine.X1 = mLine.X2;
                        nMLine.Y1 = mLine.Y2;
                        nMLine.X2 = mLine.X1;
                        nMLine.Y2 = _chart.Rows[i].ActualHeight;
                        nMLine.IsHitTestVisible = false;
                        rowContainer.Children.Add(nMLine);

                        // draw image
                        var imageSource = Util.CreateShapeImageItem(Preset.OuterShapes[prgl.PointShape], pointColor);
                        Image ig = new Image()
                        {
                            VerticalAlignment = VerticalAlignment.Center,
                            Stretch = Stretch.Uniform,
                            HorizontalAlignment = HorizontalAlignment.Left
                        };
                        ig.Source = imageSource;
                        ig.Width = imageSource.Width;
                        ig.Height = imageSource.Height;
                        // Subtracting half the image width centres the marker on the bend's x.
                        // Vertical centring puts it at mid-row, where the bend is.
                        ig.Margin = new Thickness(mLine.X2 - (imageSource.Width / 2), 0, 0, 0);
                        ig.IsHitTestVisible = false;
                        rowContainer.Children.Add(ig);
                    }
                    else// not effected
                    {
                        // Tasks not in progress get a vertical line down the full row at the
                        // status date.
                        mLine.X2 = _chart.GetDateX(today);
                        mLine.Y2 = _chart.Rows[i].ActualHeight;
                        rowContainer.Children.Add(mLine);
                    }
                }
            }
        }
        #endregion DrawProgressLine
    }
}
