/*
 * Draws and handles mouse input for the chart pane of the Gantt view. It is a grid whose column 0
 * spans the whole timescale and whose row 0 holds the timescale tiers. InitHeaderInfo derives the
 * date range, pixels per day (_dayWidth), base date and x offset. GetDateX and every rectangle,
 * progress, header and task-area routine depend on those values, and they are rebuilt lazily
 * whenever _initialized is false. Owner-draw sends row 0 to DrawHeader and the other rows to
 * DrawTaskArea, on screen and in print. The mouse handlers track deadline dragging, link mode,
 * pending task creation and marquee drags, and Escape or loss of mouse capture cancels them.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.FlexGrid;

namespace C1.Win.GanttView
{
    internal class ChartView : BaseView
	{
		/// <summary>
		/// Position and UTC tick count of the previous left click. OnMouseDown compares the next
		/// click against these to detect a double click by hand.
		/// </summary>
		private Point _lastClickPoint = new Point();
		private long _lastClickTick = 0;
		/// <summary>
		/// Created in AttachGanttView and disposed in Dispose. A Marquee instance performs the task
		/// move and resize drags.
		/// </summary>
		private Marquee _marquee = null;
		private LinkData _linkData;
		/// <summary>
		/// _minDate and _maxDate are the ends of the drawn timescale. Column 0 is sized to span
		/// them, and GetDateX maps _minDate to pixel 0.
		/// </summary>
		private DateTime _minDate;
		private DateTime _maxDate;
		/// <summary>
		/// The smallest unit among the visible tiers, and the tier that owns it. _minSt stays null
		/// when no tier is visible or when the smallest unit is Years.
		/// </summary>
		private TimescaleUnits _minUnit;
		private ScaleTier _minSt;
		/// <summary>
		/// Pixels per day, shared by every date-to-pixel conversion in this class. A value of 0
		/// means no visible tier produced a width, and DrawTaskArea then stops after the
		/// background.
		/// </summary>
		private double _dayWidth;
		/// <summary>
		/// _baseDate is the unit boundary at or before _minDate. _xOffset is the pixel distance
		/// from _baseDate to _minDate, so subtracting it in GetDateX puts _minDate at x = 0.
		/// </summary>
		private DateTime _baseDate;
		private double _xOffset;
		/// <summary>
		/// Tier position of _baseDate for units longer than weeks, and 0 otherwise. DrawTaskArea
		/// counts cell positions forward from it.
		/// </summary>
		private int _baseM0;
		/// <summary>
		/// Set by InitHeaderInfo and cleared by InvalidateHeader. Drawing and rectangle queries
		/// call InitHeaderInfo first when this is false.
		/// </summary>
		private bool _initialized;
		/// <summary>
		/// Accumulates requests to rebind the grid. The next InitHeaderInfo performs the rebind
		/// while view updates are not suppressed.
		/// </summary>
		private bool _dirtyGrid;
		/// <summary>
		/// Hit test of a click on the empty area of a task that has no dates. OnMouseMove starts a
		/// marquee drag from it once the mouse moves more than 3 pixels horizontally, and OnMouseUp
		/// discards it.
		/// </summary>
		private HitTestChartInfo _waitHt;
		/// <summary>
		/// State of an active deadline drag: the task, its popup notification, the proposed date
		/// and the task's row. They are all cleared together by OnMouseUp or CancelDeadDn.
		/// </summary>
		private BaseTask _deadlineTask;
		private DragNotification _deadDn;
		private DateTime _newDeadline;
		private Row _deadlineRow;
		/// <summary>
		/// Link mode endpoints. The source is set while link mode is active, and the target holds
		/// the task under the mouse only when CanAddLinkToTask accepts it.
		/// </summary>
		private BaseTask _linkSourceTask;
		private BaseTask _linkTargetTask;
		/// <summary>
		/// _ignoreScrollingAdjust lets one InitHeaderInfo call keep the scroll position.
		/// _scollBarInitialized forces the first scroll adjustment to happen anyway.
		/// </summary>
		private bool _ignoreScrollingAdjust;
		private bool _scollBarInitialized;
		/// <summary>
		/// Cache of ContainsWorkingTime results, keyed only by cell start. It is cleared in
		/// InvalidateHeader because the cell ends change whenever the scale changes.
		/// </summary>
		private Dictionary<DateTime, bool> _workTimes = new Dictionary<DateTime, bool>();
		/// <summary>
		/// DateTime.MaxValue means no pending scroll target. Any other value is consumed once by
		/// InitHeaderInfo as the date to scroll to.
		/// </summary>
		private DateTime _scrollDate = DateTime.MaxValue;

		// for link add form
		private Point _gridPoint = Point.Empty;
		/// <summary>
		/// Endpoints of the link rubber-band line, stored without the scroll offset. OnPaint adds
		/// the current ScrollPosition back, so the line stays anchored while the chart scrolls.
		/// </summary>
		private Point _lastPoint = Point.Empty;
		private bool _linkPointInClient = false;

		/// <summary>
		/// Set before a deadline change is committed. The next InitHeaderInfo call then skips its
		/// scroll adjustment once and clears the flag.
		/// </summary>
		private bool _ignoreNextScroll = false;

		internal LinkData LinkData
		{
			get { return _linkData; }
		}
		internal double DayWidth
		{
			get { return _dayWidth; }
		}
		internal DateTime BaseDate
		{
			get { return _baseDate; }
		}
		internal DateTime LeftDate
		{
			// Inverse of GetDateX for client x = 0. For example, with _xOffset 100,
			// ScrollPosition.X -500 and _dayWidth 20, the result is (100 + 500) / 20 = 30 days
			// after _baseDate.
			get { return _baseDate.AddDays((_xOffset - ScrollPosition.X) / _dayWidth); }
		}
		internal DateTime RightDate
		{
			// Same inverse mapping as LeftDate, taken at the right edge of the client area.
			get { return _baseDate.AddDays((_xOffset + ClientSize.Width - ScrollPosition.X) / _dayWidth); }
		}
		/// <summary>
		/// When set, these replace the padded range that InitHeaderInfo computes for _minDate and
		/// _maxDate.
		/// </summary>
		internal DateTime? ChartStartDate { get; set; }
		internal DateTime? ChartFinishDate { get; set; }
		internal DateTime MaxDate
		{
			get { return _maxDate; }
		}
		internal DateTime MinDate
		{
			get { return _minDate; }
		}
		internal double XOffset
		{
			get { return _xOffset; }
		}
		internal DateTime ScrollDate
		{
			get { return _scrollDate; }
			set { _scrollDate = value; }
		}
		internal TimescaleUnits MinUnit
		{
			get { return _minUnit; }
		}
		internal bool IgnoreScrollingAdjust
		{
			get { return _ignoreScrollingAdjust; }
			set { _ignoreScrollingAdjust = value; }
		}
		#region implementation
		internal override void AttachGanttView(RenvaLin view)
		{
			// The base attach runs first so that LinkData and Marquee, which receive this
			// instance, can reach View.
			base.AttachGanttView(view);
			_linkData = new LinkData(this);
			_marquee = new Marquee(this);
		}

		#region Disposing
		protected override void Dispose(bool disposing)
		{
			// The marquee is disposed after the base control and nulled, so a repeated Dispose
			// call does nothing more.
			base.Dispose(disposing);

			if (_marquee != null)
			{
				_marquee.Dispose();
				_marquee = null;
			}
		}
		#endregion

		internal void InvalidateHeader(bool dirtyGrid)
		{
			// Repaints every cell of header row 0. It also drops the work-time cache and marks the
			// scale stale, so the next draw or rectangle query rebuilds it. dirtyGrid is OR-ed in
			// so that an earlier rebind request is not lost.
			this.Invalidate(GetCellRange(0, 0, 0, Cols.Count - 1));

			_workTimes.Clear();
			_dirtyGrid |= dirtyGrid;
			_initialized = false;
		}
		internal int UpdateHeaderHeight()
		{
			InvalidateHeader(false);

			// Each visible tier adds DefaultRowHeight - 1 pixels. For example, with a row height
			// of 22 and three tiers the sum is 63 and the method returns 62. With no tier visible
			// the chart is hidden and Math.Max keeps the result at 0.
			int height = 0;
			Timescale ts = View.Timescale;
			if (ts.TopTier.Visible)
				height += (View.DefaultRowHeight - 1);
			if (ts.MiddleTier.Visible)
				height += (View.DefaultRowHeight - 1);
			if (ts.BottomTier.Visible)
				height += (View.DefaultRowHeight - 1);

			View.ShowChart(height > 0);

			return Math.Max(0, height - 1);
		}
		internal void InitHeaderInfo()
		{
			Project project = View.Project;
			DateTime start = project.GetTimescaleStartDate();
			DateTime finish = project.GetTimescaleFinishDate();
			InitHeaderInfo(start, finish, true);
		}
		internal void InitHeaderInfo(DateTime startDate, DateTime endDate, bool scrollingAdjust)
		{
			RenvaLin view = View;
			Project project = view.Project;
			Timescale ts = view.Timescale;

			// The starting bound is larger than any GetUnitWidth result, so the first visible tier
			// always sets viewUnits.
			const double veryLargeWidth = 10000d;
			TimescaleUnits minUnits = TimescaleUnits.Years;
			TimescaleUnits viewUnits = TimescaleUnits.Years;
			ScaleTier stOfMinUnit = null;
			int viewCount = 1;

			// Pick up the smallest unit in three tier time scale,
			// and the pixel size of the time unit in tiers.
			// Then prepare the range of the timescale.
			ScaleTier st;
			double w;
			double bw = veryLargeWidth;
			// The tiers are checked bottom, middle, top. minUnits takes the smallest unit by enum
			// order, while viewUnits takes the tier with the smallest span in days including its
			// Count. The test is strict, so a tie keeps the earlier tier. For example, Days x1 at
			// the bottom (1) and Weeks x1 in the middle (7) gives viewUnits Days.
			st = ts.BottomTier;
			if (st.Visible)
			{
				if (st.Units < minUnits)
				{
					minUnits = st.Units;
					stOfMinUnit = st;
				}
				w = GetUnitWidth(st.Units, st.Count);
				if (w < bw)
				{
					viewUnits = st.Units;
					viewCount = st.Count;
					bw = w;
				}
			}

			st = ts.MiddleTier;
			if (st.Visible)
			{
				if (st.Units < minUnits)
				{
					minUnits = st.Units;
					stOfMinUnit = st;
				}
				w = GetUnitWidth(st.Units, st.Count);
				if (w < bw)
				{
					viewUnits = st.Units;
					viewCount = st.Count;
					bw = w;
				}
			}

			st = ts.TopTier;
			if (st.Visible)
			{
				if (st.Units < minUnits)
				{
					minUnits = st.Units;
					stOfMinUnit = st;
				}
				w = GetUnitWidth(st.Units, st.Count);
				if (w < bw)
				{
					viewUnits = st.Units;
					viewCount = st.Count;
					bw = w;
				}
			}

			// Because minUnits starts at Years and the test is strict, a tier in Years never
			// becomes _minSt. Later code then falls back to the Util position helpers.
			_minUnit = minUnits;
			_minSt = stOfMinUnit;

			// for Chart.SmallChange
			if (_minSt != null)
				CustomSmallChange = new Size(_minSt.MinWidth, view.DefaultRowHeight);

			// The range is padded on both sides of the project dates by a multiple of the finest
			// tier's step. curStart is the initial scroll target slightly before the start date.
			// For example, Days x1 pads 25 days each way and scrolls to 5 days before the start.
			DateTime start = startDate;
			DateTime end = endDate;
			DateTime curStart = startDate;
			switch (viewUnits)
			{
				case TimescaleUnits.Minutes:
					start = start.AddMinutes(-25 * viewCount);
					end = end.AddMinutes(25 * viewCount);
					curStart = curStart.AddMinutes(-5 * viewCount);
					break;
				case TimescaleUnits.Hours:
					start = start.AddHours(-25 * viewCount);
					end = end.AddHours(25 * viewCount);
					curStart = curStart.AddHours(-5 * viewCount);
					break;
				case TimescaleUnits.Days:
					start = start.AddDays(-25 * viewCount);
					end = end.AddDays(25 * viewCount);
					curStart = curStart.AddDays(-5 * viewCount);
					break;
				case TimescaleUnits.Weeks:
					start = start.AddDays(-175 * viewCount);
					end = end.AddDays(175 * viewCount);
					curStart = curStart.AddDays(-35 * viewCount);
					break;
				case TimescaleUnits.ThirdsOfMonths:
					start = start.AddDays(-250 * viewCount);
					end = end.AddDays(250 * viewCount);
					curStart = curStart.AddDays(-51 * viewCount);
					break;
				case TimescaleUnits.Months:
					start = start.AddMonths(-25 * viewCount);
					end = end.AddMonths(25 * viewCount);
					curStart = curStart.AddMonths(-5 * viewCount);
					break;
				case TimescaleUnits.Quarters:
					start = start.AddMonths(-75 * viewCount);
					end = end.AddMonths(75 * viewCount);
					curStart = curStart.AddMonths(-15 * viewCount);
					break;
				case TimescaleUnits.HalfYears:
					start = start.AddMonths(-150 * viewCount);
					end = end.AddMonths(150 * viewCount);
					curStart = curStart.AddMonths(-30 * viewCount);
					break;
				case TimescaleUnits.Years:
					start = start.AddYears(-25 * viewCount);
					end = end.AddYears(25 * viewCount);
					curStart = curStart.AddYears(-5 * viewCount);
					break;
			}
			// Seconds are dropped from the padded dates so the scale begins on a whole minute. An
			// explicit ChartStartDate or ChartFinishDate is used exactly as given.
			DateTime tmpMinDate = this.ChartStartDate.HasValue ? this.ChartStartDate.Value : new DateTime(start.Year, start.Month, start.Day, start.Hour, start.Minute, 0);
			_minDate = tmpMinDate;
			DateTime tmpMaxDate = this.ChartFinishDate.HasValue ? this.ChartFinishDate.Value : new DateTime(end.Year, end.Month, end.Day, end.Hour, end.Minute, 0);
			_maxDate = tmpMaxDate;

			// max day width
			double dayWidth = 0d;
			// Each visible tier proposes the pixels-per-day that fits its MinWidth, and the
			// maximum is kept so that every tier's cells are at least MinWidth wide.
			st = ts.TopTier;
			if (st.Visible)
			{
				dayWidth = Math.Max(dayWidth, CalcDayWidth(st));
			}
			st = ts.MiddleTier;
			if (st.Visible)
			{
				dayWidth = Math.Max(dayWidth, CalcDayWidth(st));
			}
			st = ts.BottomTier;
			if (st.Visible)
			{
				dayWidth = Math.Max(dayWidth, CalcDayWidth(st));
			}
			_dayWidth = dayWidth;
			// Adding 0.99999 before truncating rounds the width up unless it is already nearly
			// whole. For example, 100.21 days at 20 px gives 2004.2, which becomes 2005.
			Cols[0].Width = (int)(tmpMaxDate.Subtract(tmpMinDate).TotalDays * dayWidth + 0.99999d);

			// m0 stays 0 for units up to weeks. Only the tier-position branch sets it.
			int m0 = 0;
			DateTime OriginPoint = tmpMinDate;
			DateTime baseStart;
			// baseize
			if (minUnits > TimescaleUnits.Weeks)
			{
				if (stOfMinUnit != null)
				{
					m0 = stOfMinUnit.GetPos(tmpMinDate);
					baseStart = stOfMinUnit.PosToDateTime(m0);
				}
				else
				{
					m0 = Util.GetTsPos(minUnits, tmpMinDate);
					baseStart = Util.TsPosToDateTime(minUnits, m0);
				}
			}
			else
			{
				// For units up to weeks, the base snaps to the start of the hour, day or week
				// containing the range start. For minutes the base stays at the range start, which
				// is already a whole minute.
				baseStart = tmpMinDate;
				switch (minUnits)
				{
					case TimescaleUnits.Hours:
						baseStart = new DateTime(OriginPoint.Year, OriginPoint.Month, OriginPoint.Day, OriginPoint.Hour, 0, 0);
						break;
					case TimescaleUnits.Days:
						baseStart = OriginPoint.Date;
						break;
					case TimescaleUnits.Weeks:
						baseStart = Util.GetFirstDayOfWeek(OriginPoint, (int)view.CultureInfo.DateTimeFormat.FirstDayOfWeek);
						break;
				}
			}

			_baseM0 = m0;
			_baseDate = baseStart;
			_xOffset = 0d;
			// When the base lies before the range start, the gap becomes _xOffset. For example,
			// with the range starting at 10:30 on an hourly scale at 480 px/day, the base is 10:00
			// and the offset is 10 px, so GetDateX(10:30) returns 0.
			if (baseStart < OriginPoint)
			{
				_xOffset = OriginPoint.Subtract(baseStart).TotalDays * dayWidth;
			}
			_initialized = true;

			// A date stored by CreateLinkTaskAction or its undo replaces the default scroll target
			// once, so the user's view survives the rebuild.
			if (_scrollDate < DateTime.MaxValue)
			{
				curStart = _scrollDate;
				_scrollDate = DateTime.MaxValue;
			}

			// The scroll position is read before the rebind, and only its X part is replaced
			// below.
			Point p = this.ScrollPosition;
			// The rebind is deferred while the view suppresses updates, and _dirtyGrid stays set
			// until a later call can perform it.
			if (_dirtyGrid && !view.UpdatingSuppressed)
			{
				_dirtyGrid = false;
				view.Grid.RebindGrid(true);
			}

			// _ignoreNextScroll wins over scrollingAdjust for exactly one call. Otherwise the
			// first adjustment after construction always scrolls. Later ones are skipped when
			// _ignoreScrollingAdjust is set, and that flag is cleared every time.
			if (_ignoreNextScroll)
			{
				_ignoreNextScroll = false;
			}
			else if (scrollingAdjust)
			{
				if (!_ignoreScrollingAdjust || !_scollBarInitialized)
				{
					_scollBarInitialized = true;
					// Scroll positions are the negated content x, so a target date at pixel 300
					// gives ScrollPosition.X = -300.
					p.X = -GetDateX(curStart);
					this.ScrollPosition = p;
				}

				_ignoreScrollingAdjust = false;
			}

			// Link geometry is computed last, because it depends on the new scale and scroll.
			_linkData.Prepare();
		}
		/// <summary>
		/// Span of count units in days. The result is used only to compare tiers, so the values for
		/// months and longer are fixed day counts rather than calendar-exact. Unknown units return
		/// 0.
		/// </summary>
		private static double GetUnitWidth(TimescaleUnits units, int count)
		{
			switch (units)
			{
				case TimescaleUnits.Minutes:
					return (double)count / (24 * 60);
				case TimescaleUnits.Hours:
					return (double)count / 24;
				case TimescaleUnits.Days:
					return count;
				case TimescaleUnits.Weeks:
					return count * 7;
				case TimescaleUnits.ThirdsOfMonths:
					return count * 10.34d;
				case TimescaleUnits.Months:
					return count * 31;
				case TimescaleUnits.Quarters:
					return count * 92;
				case TimescaleUnits.HalfYears:
					return count * 183;
				case TimescaleUnits.Years:
					return count * 366;
			}

			return 0d;
		}
		internal Rectangle GetTaskRect(BaseTask task)
		{
			// Linear search for the row bound to the task. The result is Rectangle.Empty when no
			// row shows it.
			foreach (Row row in Rows)
				if (row.DataSource == task)
				{
					BarType bt = task.IdentifyBarType();
					return GetTaskRect(row, task, bt, task.GetStyle(bt));
				}
			return Rectangle.Empty;
		}
		internal Rectangle GetTaskRect(Row row)
		{
			// The result is Empty for a null row, a detached or hidden control, or a row that does
			// not hold a task.
			Rectangle rc = Rectangle.Empty;
			if (row == null || View == null || !Visible)
				return rc;

			BaseTask task = row.DataSource as BaseTask;

			if (task != null)
			{
				BarType bt = task.IdentifyBarType();
				rc = GetTaskRect(row, task, bt, task.GetStyle(bt));
			}

			return rc;
		}

		internal int GetDateX(DateTime dt)
		{
			// Date to unscrolled content x. For example, with _baseDate Jan 1 00:00, _dayWidth 20
			// and _xOffset 0, Jan 3 12:00 maps to 2.5 x 20 = 50. Callers add ScrollPosition to get
			// client coordinates.
			return Util.DoubleToInt(dt.Subtract(_baseDate).TotalDays * _dayWidth - _xOffset);
		}
		internal int GetDateX(DateTime dt, DateTime minDate, DateTime maxDate)
		{
			// Dates outside the given range get the plain linear mapping. Inside it, dt is snapped
			// to an edge or the middle of its smallest-unit cell, depending on where the schedule
			// has working time.
			if (dt < minDate || dt > maxDate)
				return Util.DoubleToInt(dt.Subtract(_baseDate).TotalDays * _dayWidth - _xOffset);

			RenvaLin view = View;
			TimescaleUnits minUnit = _minUnit;
			// fromDate and toDate become the bounds of the smallest-unit cell that contains dt.
			// They use the tier's own positions for long units and calendar boundaries for units
			// up to weeks.
			DateTime fromDate = dt;
			DateTime toDate = dt;
			// baseize
			if (minUnit > TimescaleUnits.Weeks)
			{
				if (_minSt != null)
				{
					int m = _minSt.GetPos(dt);
					fromDate = _minSt.PosToDateTime(m);
					toDate = _minSt.PosToDateTime(m + 1);
				}
				else
				{
					int m = Util.GetTsPos(minUnit, dt);
					fromDate = Util.TsPosToDateTime(minUnit, m);
					toDate = Util.TsPosToDateTime(minUnit, m + 1);
				}
			}
			else
			{
				switch (minUnit)
				{
					case TimescaleUnits.Minutes:
						fromDate = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
						toDate = fromDate.AddMinutes(1);
						break;
					case TimescaleUnits.Hours:
						fromDate = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0);
						toDate = fromDate.AddHours(1);
						break;
					case TimescaleUnits.Days:
						fromDate = dt.Date;
						toDate = fromDate.AddDays(1);
						break;
					case TimescaleUnits.Weeks:
						fromDate = Util.GetFirstDayOfWeek(dt, (int)view.CultureInfo.DateTimeFormat.FirstDayOfWeek);
						toDate = fromDate.AddDays(7);
						break;
				}
			}
			// The cell is clamped to the range so the result cannot fall outside the bar that the
			// range describes.
			if (fromDate < minDate)
				fromDate = minDate;
			if (toDate > maxDate)
				toDate = maxDate;

			int xFrom = Util.DoubleToInt(fromDate.Subtract(_baseDate).TotalDays * _dayWidth - _xOffset);
			// A date within half a minute of its cell start maps straight to the cell's left edge.
			if (dt.Subtract(fromDate).TotalMinutes < 0.5)
				return xFrom;
			// When the cell narrows to a single pixel there is nowhere else to place dt.
			int xTo = Util.DoubleToInt(toDate.Subtract(_baseDate).TotalDays * _dayWidth - _xOffset);
			if (xFrom == xTo)
				return xFrom;

			// With no working time left between dt and the cell end, dt is drawn at the cell end.
			// For example, on a daily scale, a day whose working hours end before 17:00 places a
			// 17:00 date at the next day's edge.
			if (!view.Schedule.ContainsWorkingTime(dt, toDate))
				return xTo;

			// Likewise, with no working time before dt in the cell, dt is drawn at the cell start.
			// A cell with working time on both sides gets its midpoint.
			if (!view.Schedule.ContainsWorkingTime(fromDate, dt))
				return xFrom;

			return (xFrom + xTo) / 2;
		}
		internal Rectangle GetTaskRect(Row row, BaseTask task, BarType bt, BarStyle bs)
		{
			// With entireTask true, GetTaskRectsDirect returns at least one rectangle, so rcs[0]
			// is safe. The union also covers the reflected child bars of summary and group tasks.
			var rcs = GetTaskRects(row, task, bt, bs, true, out BarStyle[] _);
			Rectangle rc = rcs[0];
			for (int i = 1; i < rcs.Length; i++)
				rc = Rectangle.Union(rc, rcs[i]);
			return rc;
		}
		internal Rectangle[] GetTaskRects(Row row, BaseTask task, BarType bt, BarStyle bs, out BarStyle[] barStyles)
		{
			// The parts form returns split pieces separately, and barStyles may come back null.
			return GetTaskRects(row, task, bt, bs, false, out barStyles);
		}
		/// <param name="entireTask">true to return entire task rectangle. false to return parts rectangles.</param>
		internal Rectangle[] GetTaskRects(Row row, BaseTask task, BarType bt, BarStyle bs, bool entireTask, out BarStyle[] barStyles)
		{
			// The scale is built lazily here. The unscrolled rectangles are then shifted by
			// ScrollPosition into client coordinates.
			if (!_initialized)
				InitHeaderInfo();

			Rectangle[] rects = GetTaskRectsDirect(row, task, bt, bs, entireTask, out barStyles);
			for (int i = 0; i < rects.Length; i++)
				rects[i].Offset(ScrollPosition);
			return rects;
		}
		internal Rectangle[] GetTaskRectsDirect(Row row, BaseTask task, BarType bt, BarStyle bs, bool entireTask)
		{
			return GetTaskRectsDirect(row, task, bt, bs, entireTask, out BarStyle[] barStyles);
		}
		internal Rectangle[] GetTaskRectsDirect(Row row, BaseTask task, BarType bt, BarStyle bs, bool entireTask, out BarStyle[] barStyles)
		{
			// barStyles is filled only in the whole-task branch. Milestones and split parts leave
			// it null, and DrawTaskArea uses that null to decide whether to draw dotted connectors
			// between pieces.
			barStyles = null;
			var rects = new List<Rectangle>();

			Rectangle rc = Rectangle.Empty;
			rc.Height = bs.BarHeight;

			bool hasTopText;
			bool hasBottomText;

			// A text ID of 0 means no text in that position. The flags decide where GetRectY
			// places the bar within the row.
			hasTopText = bs.TopText1_ID != 0;
			hasBottomText = bs.BottomText1_ID != 0;
			// Plain task bars carry a progress overlay, so text configured on the progress style
			// also shifts the bar.
			if (bt == BarType.ManualTask || bt == BarType.AutoTask || bt == BarType.DurationOnly)
			{
				BarStyle pbs = task.GetStyle(BarType.Progress);
				hasTopText |= pbs.TopText1_ID != 0;
				hasBottomText |= pbs.BottomText1_ID != 0;
			}

			rc.Y = GetRectY(row, hasTopText, hasBottomText, bs);

			Project proj = View.Project;
			// A milestone is as wide as its end shape, or its start shape when there is no end
			// shape, after AdjustWidth. It is centred on Finish, then Start, then the project
			// start or finish depending on the scheduling direction. With no shape its width is 0.
			if (bt == BarType.Milestone || bt == BarType.DurationOnlyMilestone)
			{
                int w = 0;
                int n = bs.EndShape;
                if (n == 0)
                    n = bs.StartShape;
                if (n > 0)
                {
                    Image img = (Image)Preset.OuterShapes[n];
                    w = bs.AdjustWidth(img.Width);
                }

				if (task.Finish.HasValue)
					rc.X = GetDateX(task.Finish.Value);
				else if (task.Start.HasValue)
					rc.X = GetDateX(task.Start.Value);
				else if (proj.ScheduleFrom == ProjectScheduleFrom.ProjectStartDate)
					rc.X = GetDateX(proj.GetProjectStartDate());
				else
					rc.X = GetDateX(proj.GetProjectFinishDate());
				rc.X -= w / 2;
				rc.Width = w;
				rects.Add(rc);
			}
			else if (task.Parts == null | entireTask)
			{
				// The whole bar comes first, so index 0 and barStyles[0] belong to the task
				// itself. The reflected children follow with their own faded styles.
				rects.Add(GetTaskRect(task, bt, rc));

				List<BarStyle> barstyleList = new List<BarStyle>();
				barstyleList.Add(bs);

				ScanChildren(task, bt, rc, rects, barstyleList, task is GroupTask);

				barStyles = barstyleList.ToArray();
			}
			else
			{
				// PartDates holds start and finish pairs, so each step of 2 produces one rectangle
				// for one split part.
				for (int i = 0; i < task.Parts.PartDates.Count; i += 2)
				{
					DateTime dtStart = task.Parts.PartDates[i];
					DateTime dtFinish = task.Parts.PartDates[i + 1];
					rc.X = GetDateX(dtStart);
					rc.Width = GetDateX(dtFinish) - rc.X;
					rects.Add(new Rectangle(rc.X, rc.Y, rc.Width, rc.Height));
				}
			}
			return rects.ToArray();
		}
		private void ScanChildren(BaseTask task, BarType bt, Rectangle rc, List<Rectangle> rcs, List<BarStyle> barstyleList, bool scanChildren)
		{
			foreach (BaseTask child in task.OutlineChildren)
			{
				if (child.ReflectOnSummary && !scanChildren || child.ReflectOnGroup && scanChildren)
				{
					BarType cbt = child.IdentifyBarType();
					BarStyle cbs = child.GetStyle(cbt);
					// The child's horizontal extent comes from its own dates, while Y and Height
					// stay those of the parent bar.
					Rectangle crc = GetTaskRect(child, cbt, rc);
					if (cbt == BarType.Milestone || cbt == BarType.DurationOnlyMilestone)
					{
						int w = 0;
						int n = cbs.EndShape;
						if (n == 0)
							n = cbs.StartShape;
						if (n > 0)
						{
							Image img = (Image)Preset.OuterShapes[n];
							w = cbs.AdjustWidth(img.Width);
						}
						crc.X -= w / 2;
						crc.Width = w;
					}
					rcs.Add(crc);

					// The style is cloned so that fading the copy leaves the child's own bar
					// unchanged. The alpha is divided by 3, so 255 becomes 85.
					BarStyle bs = (BarStyle)cbs.Clone();
					bs.BarColor = Color.FromArgb(cbs.BarColor.A / 3, cbs.BarColor);
					barstyleList.Add(bs);
				}

				if (scanChildren)
				{
					ScanChildren(child, bt, rc, rcs, barstyleList, scanChildren);
				}
			}
		}
		private Rectangle GetTaskRect(BaseTask task, BarType bt, Rectangle rc)
		{
			Project project = View.Project;
			// Duration-only bars have no own dates. A forward schedule anchors them at the project
			// start and extends by the duration in the task calendar. A backward schedule ends
			// them at the project finish and extends backwards.
			if (bt == BarType.InactiveDurationOnly ||
				bt == BarType.DurationOnly ||
				bt == BarType.DurationOnlyMilestone)
			{
				if (project.ScheduleFrom == ProjectScheduleFrom.ProjectStartDate)
				{
					DateTime st = project.GetProjectStartDate();
					rc.X = GetDateX(st);
					st = Util.GetFinish(task.Calendar, View.Schedule, st, task.Duration, task.DurationUnits);
					rc.Width = GetDateX(st) - rc.X;
				}
				else
				{
					DateTime fn = project.GetProjectFinishDate();
					rc.X = GetDateX(fn);
					fn = Util.GetStart(task.Calendar, View.Schedule, fn, task.Duration, task.DurationUnits);
					rc.Width = rc.X - GetDateX(fn);
					rc.X -= rc.Width;
				}
			}
			else
			{
				// A task with only Start keeps the caller's width of 0. A task with only Finish is
				// placed at Finish. Either way the minimum width below applies.
				if (task.Start.HasValue)
					rc.X = GetDateX(task.Start.Value);

				if (task.Finish.HasValue)
				{
					if (task.Start.HasValue)
						rc.Width = GetDateX(task.Finish.Value) - rc.X;
					else
						rc.X = GetDateX(task.Finish.Value);
				}
			}
			// Bars are never narrower than 3 px, so zero-length or undated tasks stay visible and
			// hit-testable.
			if (rc.Width < 3)
				rc.Width = 3;
			return rc;
		}
		internal int GetProgressWidth(Row row, BaseTask task, BarType bt)
		{
			// Only the bar kinds that carry a progress overlay get a width. NaN or zero duration,
			// or zero percent complete, also give 0.
			if (bt != BarType.InactiveDurationOnly &&
				bt != BarType.DurationOnly &&
				bt != BarType.ManualTask &&
				bt != BarType.AutoTask &&
				bt != BarType.ProjectSummary &&
				bt != BarType.SummaryTask &&
				bt != BarType.InactiveSummary &&
				bt != BarType.InactiveTask
				||
				(double.IsNaN(task.Duration) || task.Duration == 0d || task.PercentComplete == 0d))
				return 0;
			if (!_initialized)
				InitHeaderInfo();

			DateTime fromDate, toDate;
			// Duration-only tasks derive their span the same way as GetTaskRect(task, bt, rc), so
			// the progress lines up with the drawn bar.
			if (bt == BarType.InactiveDurationOnly || bt == BarType.DurationOnly)
			{
				Project proj = View.Project;
				if (proj.ScheduleFrom == ProjectScheduleFrom.ProjectStartDate)
				{
					fromDate = proj.GetProjectStartDate();
					toDate = Util.GetFinish(task.Calendar, View.Schedule, fromDate, task.Duration, task.DurationUnits);
				}
				else
				{
					toDate = proj.GetProjectFinishDate();
					fromDate = Util.GetStart(task.Calendar, View.Schedule, toDate, task.Duration, task.DurationUnits);
				}
			}
			else
			{
				// Other bar kinds reach here assuming Start and Finish are both set. The result is
				// a difference of unscrolled x values, so it does not depend on scrolling.
				fromDate = task.Start.Value;
				toDate = task.Finish.Value;
			}
			int xFrom = GetDateX(fromDate);

			// A task that is 100% complete fills the whole span without any calendar calculation.
			if (task.PercentComplete == 1.0d)
				return GetDateX(toDate) - xFrom;

			// get the finish in working time
			DateTime finish = Util.GetFinish(task.Calendar, View.Schedule, fromDate, task.GetCompletedUnits(), task.DurationUnits);
			// The completed units are converted to a finish date through the task calendar, and
			// the range-clamped GetDateX snaps it inside the bar.
			return GetDateX(finish, fromDate, toDate) - xFrom;
		}
		internal int GetRectY(Row row, bool hasTopText, bool hasBottomText, BarStyle bs)
		{
			// The row is divided 3/7 above and 4/7 below. For example, with HeightDisplay 28 and
			// BarHeight 10: with no text or with both texts the bar is at top + 9; with top text
			// only at top + 12 + 3 = 15; with bottom text only at top + 3.
			if (!hasTopText && !hasBottomText || hasTopText & hasBottomText)
				return row.Top + (row.HeightDisplay - bs.BarHeight) / 2;
			else if (hasTopText)
				return row.Top + (row.HeightDisplay * 3 / 7) + ((row.HeightDisplay * 4 / 7) - bs.BarHeight) / 2;
			else if (hasBottomText)
				return row.Top + ((row.HeightDisplay * 4 / 7) - bs.BarHeight) / 2;
			return 0;
		}

		#region link mode
		internal void StartLinkMode(BaseTask task, Point pt)
		{
			_linkSourceTask = task;
			if (_linkSourceTask == null)
				return;

			_linkPointInClient = true;
			Capture = true;
			UpdateLinkTarget();

			this.Cursor = Preset.AddLinkCursor;

			// Both ends are stored without the scroll offset so OnPaint can redraw them correctly
			// after auto-scrolling.
			Point scroll = this.ScrollPosition;
			pt = PointToClient(pt);
			pt.X -= scroll.X;
			pt.Y -= scroll.Y;
			_gridPoint = pt;
			pt = PointToClient(MousePosition);
			pt.X -= scroll.X;
			pt.Y -= scroll.Y;
			_lastPoint = pt;
			Invalidate();
		}
		private void StopLinkMode(bool ok)
		{
			BaseTask trg = _linkTargetTask;
			BaseTask src = _linkSourceTask;

			// The state is cleared before the command runs, so the repaint it triggers no longer
			// draws a link line or marquee. A link is created only when ok is true and a valid
			// target was found.
			_linkSourceTask = null;
			_linkTargetTask = null;
			this.ResetCursor();
			Capture = false;

			if (ok && trg != null)
				new CreateLinkTaskCommand(this.View, src, trg).Execute();

			Invalidate();
		}
		private void UpdateLinkTarget()
		{
			// The target resets on every move. It is set only to a hit task other than the source
			// that passes CanAddLinkToTask.
			_linkTargetTask = null;
			Point pt = PointToClient(MousePosition);
			HitTestChartInfo ht = new HitTestChartInfo(this, pt.X, pt.Y);
			if (ht.Type != HitTestChartType.EmptyArea)
			{
				BaseTask task = ht.Task;
				if (task != _linkSourceTask && CanAddLinkToTask(_linkSourceTask, task, 0))
					_linkTargetTask = task;
			}
		}
		internal bool CanAddLinkToTask(BaseTask fromTask, BaseTask toTask, int depth = 0)
		{
			// The walk of predecessor chains stops at depth 10. Deeper chains are accepted without
			// further checks.
			if (depth < 10)
			{
				// Links between a task and its ancestor or descendant, and links that involve
				// group or alias tasks, are refused.
				if (fromTask.IsAncestorOf(toTask) || toTask.IsAncestorOf(fromTask) ||
					fromTask is GroupTask || toTask is GroupTask || fromTask is AliasTask || toTask is AliasTask)
					return false;

				int targetTaskID = toTask.ID;

				// The new link would make fromTask a predecessor of toTask. It is refused if
				// toTask already appears anywhere upstream of fromTask. For example, with A before
				// B before C, dragging from C to A finds A among B's predecessors and returns
				// false.
				foreach (Predecessor link in fromTask.Predecessors)
				{
					if (link.PredecessorTaskID == targetTaskID)
						return false;

					BaseTask pt = link.PredecessorTask;
					if (pt != null && !CanAddLinkToTask(pt, toTask, depth + 1))
						return false;
				}

				// Only the top-level call also rejects a link that already exists in the same
				// direction, that is, fromTask already listed as a predecessor of toTask.
				if (depth == 0)
				{
					targetTaskID = fromTask.ID;
					foreach (Predecessor link in toTask.Predecessors)
					{
						if (link.PredecessorTaskID == targetTaskID)
							return false;
					}
				}
			}
			return true;
		}
		internal void CreateLinkTaskAction(BaseTask srcTask, BaseTask dstTask)
		{
			// The left visible date is kept in _scrollDate, so the InitHeaderInfo that follows a
			// schedule change scrolls back to the same place. The guard avoids dividing by zero
			// before the scale exists.
			if (_dayWidth > 0d)
				this._scrollDate = _baseDate.AddDays((_xOffset - ScrollPosition.X) / _dayWidth);

			// The source becomes the predecessor of the target.
			Predecessor link = new Predecessor();
			link.PredecessorTaskID = srcTask.ID;

			if (View.Project.ScheduleFrom == ProjectScheduleFrom.ProjectStartDate)
			{
				// In a forward schedule, a manual source with a duration-only bar is toggled to
				// Automatic and back before linking. The undo path repeats the same toggle for the
				// same case.
				if (srcTask.Mode == TaskMode.Manual &&
					(srcTask.IdentifyBarType() == BarType.DurationOnly ||
					srcTask.IdentifyBarType() == BarType.InactiveDurationOnly))
				{
					srcTask.Mode = TaskMode.Automatic;
					srcTask.Mode = TaskMode.Manual;
				}

				// An automatic target simply gets the link.
				if (dstTask.Mode == TaskMode.Automatic)
				{
					dstTask.Predecessors.Add(link);
				}
				else
				{
					// to keep dstTask.Start value, save the Start value and set the Start value after link added.
					dstTask.ConstraintType = ConstraintType.Default;
					dstTask.ConstraintDate = null;
					// A manual target has its constraint cleared and receives the link while
					// temporarily Automatic, then it is set back to Manual.
					dstTask.Mode = TaskMode.Automatic;
					dstTask.Predecessors.Add(link);
					dstTask.Mode = TaskMode.Manual;
				}
			}
			else
			{
				// In a backward schedule the roles swap: the target gets the duration-only toggle,
				// and a manual source gets its constraint cleared around the link insertion.
				if (dstTask.Mode == TaskMode.Manual &&
					(dstTask.IdentifyBarType() == BarType.DurationOnly ||
					dstTask.IdentifyBarType() == BarType.InactiveDurationOnly))
				{
					dstTask.Mode = TaskMode.Automatic;
					dstTask.Mode = TaskMode.Manual;
				}

				if (srcTask.Mode == TaskMode.Automatic)
				{
					dstTask.Predecessors.Add(link);
				}
				else
				{
					srcTask.ConstraintType = ConstraintType.Default;
					srcTask.ConstraintDate = null;
					srcTask.Mode = TaskMode.Automatic;
					dstTask.Predecessors.Add(link);
					srcTask.Mode = TaskMode.Manual;
				}
			}

			Invalidate();
		}
		internal void UndoCreateLinkTaskAction(BaseTask srcTask, BaseTask dstTask,
			ConstraintType prevSrcCT, DateTime? prevSrcCD, ConstraintType prevDstCT, DateTime? prevDstCD,
			DateTime? srcStartDate, DateTime? srcFinishDate, DateTime? dstStartDate, DateTime? dstFinishDate)
		{
			// The scroll position is preserved the same way as in CreateLinkTaskAction.
			if (_dayWidth > 0d)
				this._scrollDate = _baseDate.AddDays((_xOffset - ScrollPosition.X) / _dayWidth);

			// remove link
			foreach (Predecessor link in dstTask.Predecessors)
			{
				// Only the first matching link is removed. The loop breaks at once, so the
				// collection is not enumerated after the change.
				if (link.PredecessorTaskID == srcTask.ID)
				{
					dstTask.Predecessors.Remove(link);
					break;
				}
			}

			// The same mode toggles as the create action are replayed, and then the saved
			// constraint values and the Start or Finish date are restored. Start is restored in a
			// forward schedule and Finish in a backward one.
			if (View.Project.ScheduleFrom == ProjectScheduleFrom.ProjectStartDate)
			{
				if (srcTask.Mode == TaskMode.Manual &&
					(srcTask.IdentifyBarType() == BarType.DurationOnly ||
					srcTask.IdentifyBarType() == BarType.InactiveDurationOnly))
				{
					srcTask.Mode = TaskMode.Automatic;
					srcTask.Mode = TaskMode.Manual;
					srcTask.Start = srcStartDate;
				}

				if (dstTask.Mode == TaskMode.Manual)
				{
					dstTask.ConstraintType = prevDstCT;
					dstTask.ConstraintDate = prevDstCD;
					dstTask.Mode = TaskMode.Automatic;
					dstTask.Mode = TaskMode.Manual;
					dstTask.Start = dstStartDate;
				}
			}
			else
			{
				if (dstTask.Mode == TaskMode.Manual &&
					(dstTask.IdentifyBarType() == BarType.DurationOnly ||
					dstTask.IdentifyBarType() == BarType.InactiveDurationOnly))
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
		#endregion

		/// <summary>
		/// This only arms split mode. OnMouseMove shows the split cursor while it is set, the next
		/// left click on a task performs the split, and Escape or a click off any task clears it.
		/// </summary>
		internal void SplitTask()
		{
			View.SplittingTask = true;
		}

        internal double CalcDayWidth(ScaleTier st)
		{
			double dayWidth;

			// Fixed units convert directly. For example, Hours with MinWidth 20 and Count 1 gives
			// 20 x 24 = 480 px/day, and Weeks with MinWidth 42 and Count 1 gives 6 px/day.
			TimescaleUnits minUnit = st.Units;
			switch (minUnit)
			{
				case TimescaleUnits.Minutes:
					dayWidth = st.MinWidth * 24d * 60d / st.Count;
					break;
				case TimescaleUnits.Hours:
					dayWidth = st.MinWidth * 24d / st.Count;
					break;
				case TimescaleUnits.Days:
					dayWidth = (double)st.MinWidth / st.Count;
					break;
				case TimescaleUnits.Weeks:
					dayWidth = (double)st.MinWidth / (st.Count * 7);
					break;
				// Variable-length units walk every cell from _minDate to _maxDate and keep the
				// largest MinWidth / days, so the shortest cell still gets MinWidth. For Months
				// with MinWidth 56, February (28 days) needs 2 px/day against about 1.81 for a
				// 31-day month, so 2 is returned.
				default:
					dayWidth = (double)0;
					DateTime curStart = _minDate;
					int u1, u0 = st.GetPos(curStart);
					DateTime nextStart = st.PosToDateTime(u0);
					// When _minDate is not on a position boundary, the first cell is the one that
					// ends at the next boundary. It starts Count positions before that end.
					if (nextStart == curStart)
						u1 = u0 + st.Count;
					else
					{
						u1 = u0 + 1;
						u0 = u1 - st.Count;
					}

					nextStart = st.PosToDateTime(u1);

					// This relies on _minDate and _maxDate already being set. InitHeaderInfo
					// assigns them before calling here.
					while (curStart < _maxDate)
					{
						int days = st.CountDays(u0, u1);
						double w = (double)st.MinWidth / days;
						if (dayWidth < w)
							dayWidth = w;

						u0 = u1;
						curStart = nextStart;
						u1 += st.Count;
						nextStart = st.PosToDateTime(u1);
					}
					break;
			}

			return dayWidth;
		}
		internal void DrawFloatingTier(ScaleTier st, Rectangle rc, Brush borderBrush, OwnerDrawCellEventArgs e)
		{
			bool drawing4Print = e is Printing.OwnerPrintCellEventArgs;
			Printing.OwnerPrintCellEventArgs pe = e as Printing.OwnerPrintCellEventArgs;

			TimescaleUnits minUnit = st.Units;
			DateTime curStart = drawing4Print ? pe.StartDate : _minDate;
			int u1, u0 = st.GetPos(curStart);
			DateTime nextStart = st.PosToDateTime(u0);
			double dayWidth = _dayWidth;
			double dx = rc.X;
			// When the start date is not on a cell boundary, the first cell is moved back so that
			// it contains the start. dx is shifted left by the skipped time, so the cell edges
			// line up with GetDateX.
			if (curStart == nextStart)
				u1 = u0 + st.Count;
			else
			{
				u1 = u0 + 1;
				if (st.Count > 1)
				{
					u0 = u1 - st.Count;
					nextStart = st.PosToDateTime(u0);
				}

				TimeSpan offset = curStart.Subtract(nextStart);
				dx -= offset.TotalDays * dayWidth;
			}

			// firstStart is passed as the minimum date for printed labels. On screen DrawTierText
			// uses _minDate, which hides start labels of cells beginning before the visible range.
			DateTime firstStart = nextStart;
			curStart = st.PosToDateTime(u1);

			Font font = e.Style.Font;
			Color fc = e.Style.ForeColor;
			// In print mode, drawing goes to the large chart metafile when one exists.
			Graphics g = !drawing4Print || pe.BigMetafileForChart == null ? e.Graphics : pe.BigMetafileForChart;
			// The loop stops at the client width on screen, or at the cell width when printing.
			double maxx = drawing4Print ? rc.Width : this.ClientRectangle.Width;
			double initx = dx;
			int columnWidth = drawing4Print ? rc.Width : this.Cols[0].Width;

			while (dx < maxx)
			{
				TimeSpan delta = curStart.Subtract(nextStart);
				double newdx = delta.TotalDays * dayWidth;

				// A second exit fires once the distance walked, minus the current cell, exceeds
				// both the column width and maxx.
				double w = dx - initx - newdx;
				if (w > columnWidth && w > maxx)
					break;

				double newx = newdx + dx;
				int cellX0 = Util.DoubleToInt(dx);
				int cellX1 = Util.DoubleToInt(newx);
				// Cells that end at or left of x = 0 are skipped, but the walk still advances
				// through them.
				if (cellX1 > 0)
				{
					cellX0 = Util.DoubleToInt(dx);
					rc = new Rectangle(cellX0, rc.Y, cellX1 - cellX0, rc.Height);

					PaintDayEventArgs pda = new PaintDayEventArgs();
					pda.DateTime = nextStart;
					pda.Date = nextStart.Date;
					pda.Task = null;
					pda.Graphics = g;
					pda.Rectangle = rc;
					pda.EndDateTime = curStart;
					pda.ForeColor = fc;
					pda.Tier = st;

					// A PaintDay handler may set BackColor to fill the cell. The ForeColor it
					// returns carries over to all later cells of this tier.
					View.OnPaintDay(pda);
					fc = pda.ForeColor;

					if (!pda.BackColor.IsEmpty)
					{
						using (Brush b = new SolidBrush(pda.BackColor))
						{
							g.FillRectangle(b, rc);
						}
					}

					// scale label
					if (st.Format.Length > 0)
					{
						if (!drawing4Print)
							DrawTierText(g, nextStart, curStart, st, rc, font, fc);
						else
							DrawTierText(g, nextStart, curStart, st, rc, font, fc, firstStart, Const.PrintTextFlags);
					}

					// cut line
					rc.X = cellX1 - 1;
					// The cut line sits in the last pixel column of the cell, in the border
					// colour.
					rc.Width = 1;
					g.FillRectangle(borderBrush, rc);
				}

				// Advance by Count positions. The end of this cell becomes the start of the next
				// one.
				u0 = u1;
				nextStart = curStart;
				u1 += st.Count;
				curStart = st.PosToDateTime(u1);
				dx = newx;
			}
		}
		internal void DrawFixedTier(ScaleTier st, Rectangle rc, Brush borderBrush, OwnerDrawCellEventArgs e)
		{
			bool drawing4Print = e is Printing.OwnerPrintCellEventArgs;
			Printing.OwnerPrintCellEventArgs pe = e as Printing.OwnerPrintCellEventArgs;

			double x = rc.X;
			DateTime tmpMinDate = _minDate;
			DateTime curStart = tmpMinDate;
			TimescaleUnits minUnit = st.Units;
			double dayWidth = _dayWidth;
			// The origin snaps to the start of the hour, day or week containing _minDate. Minutes
			// need no snapping because the range start is a whole minute.
			switch (minUnit)
			{
				case TimescaleUnits.Hours:
					curStart = new DateTime(tmpMinDate.Year, tmpMinDate.Month, tmpMinDate.Day, tmpMinDate.Hour, 0, 0);
					break;
				case TimescaleUnits.Days:
					curStart = tmpMinDate.Date;
					break;
				case TimescaleUnits.Weeks:
					curStart = Util.GetFirstDayOfWeek(tmpMinDate, (int)View.CultureInfo.DateTimeFormat.FirstDayOfWeek);
					break;
			}
			// baseize
			if (curStart < tmpMinDate)
			{
				// x moves left by the snapped-off time, so the first cell begins before the column
				// edge.
				TimeSpan offset = tmpMinDate.Subtract(curStart);
				x -= offset.TotalDays * dayWidth;
				tmpMinDate = curStart;
			}

			Font font = e.Style.Font;
			Color fc = e.Style.ForeColor;
			Graphics g = !drawing4Print || pe.BigMetafileForChart == null ? e.Graphics : pe.BigMetafileForChart;

			double offset2 = 0;
			double maxx = drawing4Print ? rc.Width : this.ClientRectangle.Width;
			// For printing, the origin advances by whole multiples of Count to the cell that
			// contains the page start. For example, with Days x7 and a page starting 10 days after
			// the origin, floor(10 / 7) = 1 step of 7 days is taken and x starts 3 days' width
			// left of the page edge.
			if (drawing4Print)
			{
				DateTime tmpStartDate = pe.StartDate;
				TimeSpan newstart = tmpStartDate.Subtract(curStart);
				double m = 0d;
				switch (minUnit)
				{
					case TimescaleUnits.Minutes:
						m = newstart.TotalMinutes;
						m = Math.Floor(m / st.Count);
						newstart = new TimeSpan(0, (int)m * st.Count, 0);
						break;
					case TimescaleUnits.Hours:
						m = newstart.TotalHours;
						m = Math.Floor(m / st.Count);
						newstart = new TimeSpan((int)m * st.Count, 0, 0);
						break;
					case TimescaleUnits.Days:
						m = newstart.TotalDays;
						m = Math.Floor(m / st.Count);
						newstart = new TimeSpan((int)m * st.Count, 0, 0, 0);
						break;
					case TimescaleUnits.Weeks:
						m = newstart.TotalDays / 7;
						m = Math.Floor(m / st.Count);
						newstart = new TimeSpan((int)m * st.Count * 7, 0, 0, 0);
						break;
					default:
						break;
				}
				curStart = curStart.AddDays(newstart.TotalDays);
				tmpMinDate = curStart;
				double dx0 = rc.X;
				tmpStartDate = pe.StartDate;
				TimeSpan offset = tmpStartDate.Subtract(curStart);
				x = dx0 - offset.TotalDays * dayWidth;
			}

			double initx = x;
			DateTime nextStart;
			int columnWidth = drawing4Print ? rc.Width : this.Cols[0].Width;

			while (x < maxx)
			{
				nextStart = tmpMinDate;
				// offset2 grows by Count each cell. tmpMinDate is always recomputed from curStart
				// rather than added to the previous end.
				offset2 += st.Count;

				switch (minUnit)
				{
					case TimescaleUnits.Minutes:
						tmpMinDate = curStart.AddDays((double)offset2 / (24 * 60));
						break;
					case TimescaleUnits.Hours:
						tmpMinDate = curStart.AddDays((double)offset2 / 24);
						break;
					case TimescaleUnits.Days:
						tmpMinDate = curStart.AddDays(offset2);
						break;
					case TimescaleUnits.Weeks:
						tmpMinDate = curStart.AddDays(offset2 * 7);
						break;
				}

				TimeSpan delta = tmpMinDate.Subtract(nextStart);
				double newx = delta.TotalDays * dayWidth;
				// The same early exit as in DrawFloatingTier: it fires when the walked distance,
				// minus this cell, exceeds both the column width and maxx.
				double w = x - initx - newx;
				if (w > columnWidth && w > maxx)
					break;

				double x0 = newx + x;
				int cellX0 = Util.DoubleToInt(x);
				int cellX1 = Util.DoubleToInt(x0);
				// On screen, cells entirely left of the view are skipped. In print every cell is
				// drawn, because the coordinates are relative to the page.
				if (cellX1 > 0 || drawing4Print)
				{
					cellX0 = Util.DoubleToInt(x);
					rc = new Rectangle(cellX0, rc.Y, cellX1 - cellX0, rc.Height);

					PaintDayEventArgs pda = new PaintDayEventArgs();
					pda.DateTime = nextStart;
					pda.Date = nextStart.Date;
					pda.Task = null;
					pda.Graphics = g;
					pda.Rectangle = rc;
					pda.EndDateTime = tmpMinDate;
					pda.ForeColor = fc;
					pda.Tier = st;

					View.OnPaintDay(pda);
					fc = pda.ForeColor;

					if (!pda.BackColor.IsEmpty)
					{
						using (Brush b = new SolidBrush(pda.BackColor))
						{
							g.FillRectangle(b, rc);
						}
					}

					// scale label
					if (st.Format.Length > 0)
					{
						if (!drawing4Print)
							DrawTierText(g, nextStart, tmpMinDate, st, rc, font, fc);
						else
							DrawTierText(g, nextStart, tmpMinDate, st, rc, font, fc, curStart, Const.PrintTextFlags);
					}

					// cut line
					rc.X = cellX1 - 1;
					rc.Width = 1;
					g.FillRectangle(borderBrush, rc);
				}

				x = x0;
			}
		}
		internal void DrawTierText(Graphics g, DateTime dt0, DateTime dt1, ScaleTier st, Rectangle rc, Font font, Color c)
		{
			// Screen labels use _minDate as the cutoff for start labels.
			DrawTierText(g, dt0, dt1, st, rc, font, c, _minDate, Const.DrawTextFlags);
		}
		internal void DrawTierText(Graphics g, DateTime dt0, DateTime dt1, ScaleTier st, Rectangle rc, Font font, Color c, DateTime minDate, TextFormatFlags flags)
		{
			// Alignment other than Left, Center or Right (that is, Justify) starts out
			// left-aligned. The Range case then adds right alignment for the end label.
			switch (st.Align)
			{
				case ScaleLabelAlignment.Left:
					flags |= TextFormatFlags.Left;
					break;
				case ScaleLabelAlignment.Center:
					flags |= TextFormatFlags.HorizontalCenter;
					break;
				case ScaleLabelAlignment.Right:
					flags |= TextFormatFlags.Right;
					break;
				default:
					flags |= TextFormatFlags.Left;
					break;
			}
			switch (st.Instant)
			{
				// The start label is suppressed for a cell that begins before minDate, so a
				// partial first cell shows no misleading start.
				case ScaleLabelInstant.Start:
					if (dt0 >= minDate)
						TextRenderer.DrawText(g, st.FormatValue(dt0), font, rc, c, flags);
					break;
				case ScaleLabelInstant.End:
					// The end label uses the minute before the exclusive end. For example, a cell
					// from Jan 1 00:00 to Jan 2 00:00 is labelled with Jan 1 23:59, which a day
					// format shows as Jan 1.
					dt1 = dt1.AddMinutes(-1);
					TextRenderer.DrawText(g, st.FormatValue(dt1), font, rc, c, flags);
					break;
				case ScaleLabelInstant.Middle:
					// Shifting the tick count right by one halves the span, so the label shows the
					// cell midpoint.
					dt0 = dt0.Add(new TimeSpan(dt1.Subtract(dt0).Ticks >> 1));
					if (dt0 >= minDate)
						TextRenderer.DrawText(g, st.FormatValue(dt0), font, rc, c, flags);
					break;
				// Range trims the end by one minute in the same way as End, while RangeOverlapped
				// shows the exact next boundary. Non-justified ranges become one string from the
				// localized range format.
				case ScaleLabelInstant.Range:
				case ScaleLabelInstant.RangeOverlapped:
					if (st.Instant == ScaleLabelInstant.Range)
						dt1 = dt1.AddMinutes(-1);
					string ts;
					if (st.Align != ScaleLabelAlignment.Justify)
						ts = string.Format(Localization.Strings.GanttView.ScaleLabelRangeFormat, st.FormatValue(dt0), st.FormatValue(dt1));
					else
					{
						// Justified ranges draw the start at the left (skipped before minDate) and
						// the end at the right, as two separate draws.
						if (dt0 >= minDate)
							TextRenderer.DrawText(g, st.FormatValue(dt0), font, rc, c, flags);
						flags |= TextFormatFlags.Right;
						ts = st.FormatValue(dt1);
					}

					TextRenderer.DrawText(g, ts, font, rc, c, flags);
					break;
			}
		}
		internal void DrawTier(ScaleTier st, Rectangle rc, Brush borderBrush, OwnerDrawCellEventArgs e)
		{
			// Units longer than weeks have variable lengths and use the position-based walk.
			// Shorter units use the fixed-step walk.
			if (st.Units > TimescaleUnits.Weeks)
				DrawFloatingTier(st, rc, borderBrush, e);
			else
				DrawFixedTier(st, rc, borderBrush, e);
		}
		internal void DrawHeader(OwnerDrawCellEventArgs e)
		{
			RenvaLin view = View;
			Timescale ts = view.Timescale;
			Rectangle rc = e.Bounds;
			bool drawing4Print = e is Printing.OwnerPrintCellEventArgs;
			Printing.OwnerPrintCellEventArgs pe = e as Printing.OwnerPrintCellEventArgs;

			// The cell background and borders come first, so the tier cells and labels paint over
			// them.
			if (!drawing4Print)
				e.DrawCell(DrawCellFlags.Content | DrawCellFlags.Border);
			else
				pe.PrintCell(DrawCellFlags.Content | DrawCellFlags.Border);
			Graphics g = !drawing4Print || pe.BigMetafileForChart == null ? e.Graphics : pe.BigMetafileForChart;

			// header row height is default row height - 1.
			int rowHeight = view.DefaultRowHeight - 2;
			// For example, with DefaultRowHeight 22 each band is 20 px high and starts 21 px above
			// the previous one.
			rc.Y = rc.Bottom - rowHeight;
			rc.Height = rowHeight;
			// The step between bands adds 1 for the separator line.
			rowHeight++;

			// -1 for the line at the edge of the tier border.
			Rectangle rcTierBorder = new Rectangle(0, rc.Y - 1, drawing4Print ? rc.Width : this.ClientSize.Width, 1);
			// One brush serves the cut lines of every tier and the separators between bands. It is
			// disposed at the end.
			Brush b = new SolidBrush(e.Style.Border.Color);

			// bottom tier
			if (ts.BottomTier.Visible)
			{
				// draw the tier
				DrawTier(ts.BottomTier, rc, b, e);

				// draw the edge line
				if (ts.MiddleTier.Visible || ts.TopTier.Visible)
				{
					// The separator is drawn only when another tier sits above, and then both
					// rectangles move up one band.
					g.FillRectangle(b, rcTierBorder);
					rc.Y -= rowHeight;
					rcTierBorder.Y -= rowHeight;
				}
			}

			// middle tier
			if (ts.MiddleTier.Visible)
			{
				DrawTier(ts.MiddleTier, rc, b, e);

				if (ts.TopTier.Visible)
				{
					g.FillRectangle(b, rcTierBorder);
					rc.Y -= rowHeight;
				}
			}

			// top tier
			if (ts.TopTier.Visible)
			{
				DrawTier(ts.TopTier, rc, b, e);
			}

			// bottom border line
			if (drawing4Print)
				g.FillRectangle(b, new Rectangle(0, e.Bounds.Bottom - 1, rc.Width, 1));

			// In print mode a bottom border line is drawn over the full width before the brush is
			// released.
			b.Dispose();
		}
		internal void DrawTaskArea(OwnerDrawCellEventArgs e)
		{
			Row r = Rows[e.Row];
			BaseTask task = r.DataSource as BaseTask;
			bool drawing4Print = e is Printing.OwnerPrintCellEventArgs;
			bool drawing4Screen = !drawing4Print;
			Printing.OwnerPrintCellEventArgs pe = e as Printing.OwnerPrintCellEventArgs;
			// Printing without a chart metafile draws each row on its own surface, so row-relative
			// Y values are reset to 0 throughout.
			bool drawingBeforeScreenShot = drawing4Print && pe.BigMetafileForChart == null;

			Rectangle rc = e.Bounds;

			if (drawingBeforeScreenShot)
				rc.Y = 0;

			double dx = _dayWidth;
			TimescaleUnits minUnit = _minUnit;
			Graphics g;
			RenvaLin view = View;
			// On screen the cell walk starts at _baseDate, which lies _xOffset pixels left of the
			// column. When printing, x0 is the page start's pixel, and task rectangles are shifted
			// by it.
			double startX = rc.X - _xOffset;
			int x0 = 0;
			if (drawing4Print)
			{
				startX = rc.X;
				x0 = GetDateX(pe.StartDate);
			}
			DateTime curStart = drawing4Print ? pe.StartDate : _baseDate;
			DateTime nextStart = curStart;
			// For units up to weeks, t0 counts steps from curStart. For longer units it is an
			// absolute tier position starting at _baseDate's position.
			int t0 = _baseM0;
			g = drawing4Screen || drawingBeforeScreenShot ? e.Graphics : pe.BigMetafileForChart;

			if (drawing4Print)
			{
				// Print output needs an explicit background, since there is no control surface
				// beneath it.
				Brush b = new SolidBrush(this.BackColor);
				g.FillRectangle(b, rc);
				b.Dispose();
			}

			// background
			if (drawing4Screen)
				e.DrawCell(DrawCellFlags.Content);
			else
			{
				if (View.PrintInfo.PrintBorders)
					pe.PrintCell(DrawCellFlags.Content);
			}

			// With no pixels per day no cell can be laid out, so only the background is drawn.
			if (_dayWidth == 0)
				return;

			// background, nonworking time
			double maxx = drawing4Screen ? this.ClientRectangle.Width : rc.Width;
			Brush nwBrush = new SolidBrush(view.NonworkingTimeColor);
			Project project = view.Project;
			Schedule schedule = view.Schedule;
			// The half-minute shift keeps a date that sits exactly on a cell boundary inside the
			// cell that starts there, even when the computed cell start lands a little after it.
			DateTime today = DateTime.Today.AddMinutes(0.5);
			DateTime psd = project.GetProjectStartDate().AddMinutes(0.5);
			DateTime pfd = project.GetProjectFinishDate().AddMinutes(0.5);

			// The before bitmap is only allocated for printing. It is translated so that the cell
			// bounds map to its origin, and it is filled with the background colour.
			Bitmap before = null;
			Graphics gbefore = null;
			if (drawing4Print)
			{
				before = new Bitmap(e.Bounds.Width, e.Bounds.Height,
						System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				before.SetResolution(g.DpiX, g.DpiY);
				gbefore = Graphics.FromImage(before);
				using (SolidBrush background = new SolidBrush(this.BackColor))
				{
					Rectangle sr = e.Bounds;
					if (drawingBeforeScreenShot)
						sr.Y = 0;
					gbefore.TranslateTransform(-sr.X, -sr.Y);
					gbefore.FillRectangle(background, sr);
				}
				gbefore.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
			}

			// hasLine records whether the previous cell was nonworking, so a separator line can be
			// drawn between consecutive nonworking days.
			bool hasLine = false;
			double x = startX;
			double minx = x;
			int columnWidth = drawing4Print ? rc.Width : this.Cols[0].Width;
			while (x <= maxx)
			{
				// t0 advances before computing the end, so each step yields the end of the cell
				// that starts at nextStart.
				t0++;
				DateTime nextEnd;
				if (minUnit > TimescaleUnits.Weeks)
				{
					if (_minSt != null)
					{
						nextEnd = _minSt.PosToDateTime(t0);
					}
					else
					{
						nextEnd = Util.TsPosToDateTime(minUnit, t0);
					}
				}
				else
				{
					switch (minUnit)
					{
						case TimescaleUnits.Minutes:
							nextEnd = curStart.AddDays((double)t0 / (24 * 60));
							break;
						case TimescaleUnits.Hours:
							nextEnd = curStart.AddDays((double)t0 / 24);
							break;
						case TimescaleUnits.Days:
							nextEnd = curStart.AddDays(t0);
							break;
						case TimescaleUnits.Weeks:
							nextEnd = curStart.AddDays(t0 * 7);
							break;
						default:
							nextEnd = nextStart;
							break;
					}
				}
				TimeSpan delta = nextEnd.Subtract(nextStart);
				double newx = delta.TotalDays * dx;
				// The same early exit as in the tier walks: it fires when the walked distance,
				// minus this cell, exceeds both the column width and maxx.
				double w = x - minx - newx;
				if (w > columnWidth && w > maxx)
					break;

				double x0x1 = newx + x;
				int cellX0 = Util.DoubleToInt(x);
				int cellX1 = Util.DoubleToInt(x0x1);
                // The rectangle is widened 1 px to the left, so adjacent cells overlap by one
                // pixel and no gap shows between fills.
                rc = new Rectangle(cellX0 - 1, rc.Y, cellX1 - cellX0 + 1, rc.Height);
                if (drawingBeforeScreenShot)
					rc.Y = 0;

				PaintDayEventArgs pda = new PaintDayEventArgs();
				pda.DateTime = nextStart;
				pda.Date = nextStart.Date;
				pda.Task = task;
				pda.Graphics = g;
				pda.Rectangle = rc;
				pda.EndDateTime = nextEnd;
				// PaintDay handlers see the row's task, so they can colour cells per task. A
				// non-empty BackColor also suppresses the nonworking shading for that cell.
				View.OnPaintDay(pda);
				{
					if (!pda.BackColor.IsEmpty)
					{
						using (Brush b = new SolidBrush(pda.BackColor))
						{
							g.FillRectangle(b, rc);
							if (drawing4Print)
								gbefore.FillRectangle(b, rc);
						}
					}
				}

				// Cells ending at or left of x = 0 skip the shading and markers, though PaintDay
				// has already run for them.
				if (cellX1 > 0)
				{
					// Nonworking time
					if (view.ShowNonworkingTime)
					{
						bool b;
						// The working-time answer is cached per cell start until the next
						// InvalidateHeader.
						if (!_workTimes.TryGetValue(nextStart, out b))
						{
							b = schedule.ContainsWorkingTime(nextStart, nextEnd);
							_workTimes[nextStart] = b;
						}

						if (b)
							hasLine = false;
						else
						{
							if (pda.BackColor.IsEmpty)
							{
								g.FillRectangle(nwBrush, rc);
								if (drawing4Print)
									gbefore.FillRectangle(nwBrush, rc);
							}
							// Within a run of nonworking cells, a 1 px line in the background
							// colour marks each new day. For Days every cell qualifies; for
							// smaller units only cells starting within half a minute of midnight
							// do. For example, on an hourly scale a nonworking Saturday and Sunday
							// are split at Sunday 00:00.
							if (hasLine && cellX0 > 0 && minUnit <= TimescaleUnits.Days)
							{
								if (minUnit == TimescaleUnits.Days || (int)nextStart.AddMinutes(0.5).TimeOfDay.TotalMinutes == 0)
								{
									rc.Width = 1;
									SolidBrush backlinebrush = new SolidBrush(this.BackColor);
									g.FillRectangle(backlinebrush, rc);
									if (drawing4Print)
										gbefore.FillRectangle(backlinebrush, rc);
									backlinebrush.Dispose();
								}
							}
							hasLine = true;
						}
					}

					// Today
					if (view.ShowToday)
					{
						// The today line is drawn at the left edge of the cell containing today,
						// so it marks the cell rather than the exact time.
						if (cellX0 > 0 && (nextStart <= today && nextEnd > today))
						{
							rc.Width = 1;
							SolidBrush b = new SolidBrush(view.TodayLineColor);
							g.FillRectangle(b, rc);
							if (drawing4Print)
								gbefore.FillRectangle(b, rc);
							b.Dispose();
						}
					}

					// Project Start, Project Finish
					if (view.ShowStartFinish)
					{
						// The project start and finish get dotted vertical lines at the left edge
						// of the cells that contain them.
						if (cellX0 > 0 && ((nextStart <= psd && nextEnd > psd) || (nextStart <= pfd && nextEnd > pfd)))
						{
							Pen acp = new Pen(view.StartFinishLineColor);
							acp.DashStyle = DashStyle.Dot;
							g.DrawLine(acp, rc.Left, rc.Top, rc.Left, rc.Bottom);
							if (drawing4Print)
								gbefore.DrawLine(acp, rc.Left, rc.Top, rc.Left, rc.Bottom);
							acp.Dispose();
						}
					}
				}

				x = x0x1;
				nextStart = nextEnd;
			}
			nwBrush.Dispose();

			// Links
			if (view.ShowLinks)
			{
				// Links are drawn before the bars, so the bars cover the link lines where they
				// cross. Print also renders them into before, because the task area is later
				// copied from it.
				if (drawing4Screen)
					_linkData.DrawRow(g, e.Row);
				else
				{
					_linkData.PrintRow(g, pe);
					_linkData.PrintRow(gbefore, pe);
				}
			}

			Rectangle taskRect = Rectangle.Empty;
			Rectangle taskRectWithShapes = Rectangle.Empty;
			Rectangle cellRect = rc;
			BarStyle bs = null;
			if (task != null && !task.HideBar)
			{
				BarType bt = task.IdentifyBarType();
				if (bt != BarType.None)
				{
					bs = task.GetStyle(bt);
					// rc is the union of the whole bar and its reflected children, in client
					// coordinates. cellRect keeps it for the centred and side texts drawn later.
					rc = GetTaskRect(r, task, bt, bs);
					if (drawingBeforeScreenShot)
						rc.Y = rc.Y - e.Bounds.Y;
					// The container rectangle includes the start and end shapes, and it is the
					// area copied from the before bitmap when printing.
					taskRectWithShapes = bs.GetBarStyleContainerRectangle(rc);
					if (drawing4Print)
					{
						rc.Offset(-ScrollPosition.X - x0, -ScrollPosition.Y);
						taskRectWithShapes.Offset(-ScrollPosition.X - x0, -ScrollPosition.Y);
					}
					taskRect = rc;
					cellRect = rc;

					// main bar
					BarStyle[] barStyles;
					// For split tasks each part is drawn separately, and prevRight lets a dotted
					// connector join consecutive visible parts.
					Rectangle[] rects = GetTaskRects(r, task, bt, bs, out barStyles);
					int prevRight = -1;
					for (int i = 0; i < rects.Length; i++)
					{
						Rectangle rectTmp = rects[i];
						if (drawingBeforeScreenShot)
							rectTmp.Y = rectTmp.Y - e.Bounds.Y;
						BarStyle tmpbs = barStyles != null ? barStyles[i] : bs;
						Rectangle rectTmpWithShapes = tmpbs.GetBarStyleContainerRectangle(rectTmp);
						if (drawing4Print)
						{
							rectTmp.Offset(-ScrollPosition.X - x0, -ScrollPosition.Y);
							rectTmpWithShapes.Offset(-ScrollPosition.X - x0, -ScrollPosition.Y);
						}
						// Pieces whose shapes lie entirely outside the visible width are skipped.
						if (rectTmpWithShapes.Right >= 0 && rectTmpWithShapes.Left <= maxx)
						{
							if (prevRight > -1 && barStyles == null)
							{
								// dotted line for collapsed task without group task bar.
								Pen p = new Pen(tmpbs.BarColor); // no in Preset, for custom color support.
								p.DashStyle = DashStyle.Dot;
								p.Width = 2f;
								Point p0 = new Point(prevRight, rectTmp.Bottom - 1);
								Point p1 = new Point(rectTmp.Left, rectTmp.Bottom - 1);
								if (drawing4Screen)
									g.DrawLine(p, p0, p1);
								else
									gbefore.DrawLine(p, p0, p1);
								p.Dispose();
							}
							prevRight = rectTmp.Right;

							// Reflected child bars are drawn at 0.6 opacity on top of their
							// already faded style colour, while the task's own bar is opaque.
							float barAlpha = tmpbs == bs ? 1f : 0.6f;

							if (drawing4Screen)
								tmpbs.Draw(g, rectTmp, false, barAlpha);
							else
								tmpbs.Draw(gbefore, rectTmp, false, barAlpha);


							// marquee for link
							if (task == _linkSourceTask || task == _linkTargetTask)
								DrawLinkMarquee(g, rectTmp);
						}
					}

					// Progress
					if (bt == BarType.AutoTask || bt == BarType.ManualTask || bt == BarType.DurationOnly ||
						bt == BarType.ProjectSummary || bt == BarType.SummaryTask ||
						bt == BarType.InactiveTask || bt == BarType.InactiveSummary || bt == BarType.InactiveDurationOnly)
					{
						// Summary tasks use the summary progress style. The overlay starts at the
						// bar's left edge and is drawn only when it is wider than 1 px.
						BarType bt2 = (!task.Summary) ? BarType.Progress : BarType.SummaryProgress;
						rc.Width = GetProgressWidth(r, task, bt);
						BarStyle bs2 = task.GetStyle(bt2);

						if (rc.Width > 1)
						{
							if (drawing4Screen)
							{
								bs2.Draw(g, rc, false, 1f);
								DrawStyleText(g, task, rc, bs2);
							}
							else
							{
								bs2.Draw(gbefore, rc, false, 1f);
								DrawStyleText(g, task, rc, bs2, Const.PrintTextFlags);
								DrawStyleText(gbefore, task, rc, bs2, Const.PrintTextFlags);
							}
						}
					}

					// On screen the bar texts are drawn last, so they sit above both the bar and
					// the progress overlay.
					if (drawing4Screen)
						DrawStyleText(g, task, cellRect, bs);
				}

				// The task area is copied from before onto g. r0 converts the container rectangle
				// to bitmap coordinates, and the texts are then drawn on top again.
				if (drawing4Print)
				{
					gbefore.Dispose();

					Rectangle r0 = new Rectangle(
						taskRectWithShapes.X - e.Bounds.X,
						drawingBeforeScreenShot ? taskRectWithShapes.Y : taskRectWithShapes.Y - e.Bounds.Y,
						taskRectWithShapes.Width, taskRectWithShapes.Height);
					g.DrawImage(before, taskRectWithShapes, r0, GraphicsUnit.Pixel);

					if (bs != null)
						DrawStyleText(g, task, cellRect, bs, Const.PrintTextFlags);
				}
				if (before != null)
					before.Dispose();

				// deadline
				if (task.Deadline.HasValue)
				{
					// The deadline marker uses its own style height and text placement. It is
					// drawn with width 0 at the deadline's x, so its shape is centred on the date.
					bs = task.GetStyle(BarType.Deadline);
					rc.Height = bs.BarHeight;
					rc.Y = GetRectY(r, bs.TopText1_ID != 0, bs.BottomText1_ID != 0, bs);
					rc.X = GetDateX(task.Deadline.Value);
					// GetDateX gives unscrolled coordinates, so on screen the scroll offset is
					// added, and in print the page start x0 is subtracted.
					if (drawing4Screen)
					{
						rc.X = rc.X + this.ScrollPosition.X;
						rc.Y = rc.Y + this.ScrollPosition.Y;
					}
					else
						rc.Offset(-x0, drawingBeforeScreenShot ? -e.Bounds.Y : 0);
					rc.Width = 0;
					bs.Draw(g, rc, false, 1f);

					if (drawing4Screen)
						DrawStyleText(g, task, rc, bs);
					else
						DrawStyleText(g, task, rc, bs, Const.PrintTextFlags);

					// dragged deadline
					if (task == _deadlineTask)
					{
						// During a deadline drag a cloned style in the drag colour marks
						// _newDeadline, while the original marker stays at the current deadline.
						bs = (BarStyle)bs.Clone();
						bs.StartColor = Preset.DraggedDeadlineColor;
						rc.X = GetDateX(_newDeadline);
                        if (drawing4Screen)
                        {
							rc.X = rc.X + this.ScrollPosition.X;
                        }
                        else
                        {
							rc.Offset(-x0, 0);
						}
							
						rc.Width = 0;
						bs.Draw(g, rc, false, 1f);
					}
				}
			}

			// Progress Line
			if (view.ProgressLine.Visible && task != null)
			{
				// The progress line is a vertical line at the status date, or at today when none
				// is set. It runs from the row top (p0) to the row bottom (p2).
				ProgressLine pl = view.ProgressLine;
				curStart = pl.StatusDate.HasValue ? pl.StatusDate.Value : DateTime.Today;
				Point p0 = new Point(GetDateX(curStart) - 1, drawingBeforeScreenShot ? 1 : r.Top);
				if (drawing4Screen)
					p0.Offset(ScrollPosition);
				else
					p0.Offset(-x0, 0);
				Point p1 = p0;
				Point p2 = p0;
				p2.Y += r.HeightDisplay - 1;

				// For manual or automatic task bars that have started and are unfinished relative
				// to the status date, the line bends through p1 at the bar's middle. For example,
				// with a status date of Jan 10 and a 30% task from Jan 5 to 15, p1 is at the end
				// of the progress.
				hasLine = false;
				if (!task.HideBar)
				{
					BarType bt = task.IdentifyBarType();
					if (bt == BarType.ManualTask || bt == BarType.AutoTask)
					{
						// Check task end in progress line
						if ((task.PercentComplete > 0d || (task.Start.Value < curStart)) &&
							(task.PercentComplete < 1d || (task.Finish.Value > curStart)))
						{
							// A task that is 100% complete but still finishes after the status
							// date bends to its right end. Otherwise the bend is at the left edge
							// plus the progress width.
							hasLine = true;
							p1.Y = taskRect.Height / 2 + taskRect.Y;
							if (task.PercentComplete == 1.0d)
							{
								p1.X = taskRect.Right;
							}
							else
							{
								p1.X = taskRect.Left;
								p1.X += GetProgressWidth(r, task, bt);
							}
							p1.X -= 1;
						}
					}
				}

				// The pen may be null, and then no line is drawn, though the point image below may
				// still appear.
				Pen pen = pl.CreatePen(drawing4Print);
				if (pen != null)
				{
					if (drawing4Print && p0.Y == Rows[e.Row].Top)
						p0.Y--;
					if (!hasLine)
					{
						g.DrawLine(pen, p0, p2);
					}
					else
					{
						// The smoothing settings are changed only for the bent line and then
						// restored, so later drawing on g is unaffected.
						SmoothingMode sm = g.SmoothingMode;
						CompositingQuality cq = g.CompositingQuality;
						if (pl.UseAntialiasing)
						{
							g.SmoothingMode = SmoothingMode.HighQuality;
							g.CompositingQuality = CompositingQuality.HighQuality;
						}

						g.DrawLine(pen, p0, p1);
						g.DrawLine(pen, p1, p2);

						if (pl.UseAntialiasing)
						{
							g.SmoothingMode = sm;
							g.CompositingQuality = cq;
						}
					}
					pen.Dispose();
				}
				// The marker image is centred on the bend point and drawn only when that point is
				// within the visible width.
				if (hasLine && p1.X >= 0 && p1.X <= maxx)
				{
					Image img = pl.GetPointImage();
					if (img != null)
					{
						// legend marker image draw
						p1.X -= img.Width / 2;
						p1.Y -= img.Height / 2;
						g.DrawImage(img, p1.X, p1.Y);
					}
				}
			}
		}

		private void DrawLinkMarquee(Graphics g, Rectangle rc)
		{
			// DrawRectangle covers width + 1 pixels, so the width and height are reduced by 1 to
			// keep the outer outline 1 px outside the bar. Three nested dotted outlines follow.
			rc.Inflate(1, 1);
			rc.Width -= 1; rc.Height -= 1;

			Pen p = new Pen(View.MarqueeColor);
			p.DashPattern = new float[] { 1f, 1f };
			g.DrawRectangle(p, rc);
			rc.Inflate(-1, -1);
			g.DrawRectangle(p, rc);
			rc.Inflate(-1, -1);
			g.DrawRectangle(p, rc);
			p.Dispose();
		}

		private void DrawStyleText(Graphics g, BaseTask task, Rectangle rc, BarStyle bs)
		{
			DrawStyleText(g, task, rc, bs, Const.DrawTextFlags);
		}
		internal Rectangle GetTextIncludeRect(BaseTask task, Rectangle rc, BarStyle bs, TextFormatFlags flags)
		{
			// Without a BarTextFont, a bold copy of the control font is created. It is disposed at
			// the end only in that case, since the view owns BarTextFont.
			Font font = View.BarTextFont;
			if (font == null)
			{
				font = this.Font;
				font = new Font(font.FontFamily, font.Size, FontStyle.Bold | font.Style);
			}
			Size ps = new Size(int.MaxValue, int.MaxValue);
			// The rectangle starts with 12 px of padding on each side of the bar.
			Rectangle newRc = rc;
			newRc.X -= 12;
			newRc.Width += 12 + 12;

			string s;

			s = GetText(task, bs.LeftText1_ID, bs.LeftText2_ID);
			if (s.Length > 0)
			{
				TextFormatFlags tff = flags | TextFormatFlags.Right;
				int w = TextRenderer.MeasureText(s, font, ps, tff).Width;
				newRc.X = rc.X - w - 8;
				newRc.Width += w + 8;
			}
			s = GetText(task, bs.RightText1_ID, bs.RightText2_ID);
			if (s.Length > 0)
			{
				TextFormatFlags tff = flags | TextFormatFlags.Left;
				int w = TextRenderer.MeasureText(s, font, ps, tff).Width;
				newRc.Width += w + 8;
			}
			// Top and bottom texts are centred on the bar. They extend the rectangle only where
			// they are wider than what is already covered.
			s = GetText(task, bs.TopText1_ID, bs.TopText2_ID);
			if (s.Length > 0)
			{
				TextFormatFlags tff = flags | TextFormatFlags.HorizontalCenter;
				int w = TextRenderer.MeasureText(s, font, ps, tff).Width;
				int lx = rc.X - (w - rc.Width) / 2;
				newRc.X = Math.Min(newRc.X, lx);
				if (lx + w > newRc.Right)
					newRc.Width = newRc.Width + (lx + w - newRc.Right);
			}
			s = GetText(task, bs.BottomText1_ID, bs.BottomText2_ID);
			if (s.Length > 0)
			{
				TextFormatFlags tff = flags | TextFormatFlags.HorizontalCenter;
				int w = TextRenderer.MeasureText(s, font, ps, tff).Width;
				int lx = rc.X - (w - rc.Width) / 2;
				newRc.X = Math.Min(newRc.X, lx);
				if (lx + w > newRc.Right)
					newRc.Width = newRc.Width + (lx + w - newRc.Right);
			}
			if (View.BarTextFont == null)
				font.Dispose();
			return newRc;
		}
		private void DrawStyleText(Graphics g, BaseTask task, Rectangle rc, BarStyle bs, TextFormatFlags flags)
		{
			int lsPadding, rsPadding;
			Rectangle taskRect = rc;
			bs.InflateTaskRectangleByShapes(false, out lsPadding, out rsPadding, ref rc);

			Font font = View.BarTextFont;
			if (font == null)
			{
				font = this.Font;
				font = new Font(font.FontFamily, font.Size, FontStyle.Bold | font.Style);
			}
			Size ps = new Size(int.MaxValue, int.MaxValue);
			string s;

			s = GetText(task, bs.LeftText1_ID, bs.LeftText2_ID);
			// The measured size sets the text box. A text ID of 0 yields an empty string, and
			// nothing is drawn for it.
			Size measuredSize = TextRenderer.MeasureText(g, s, font, ps, TextFormatFlags.NoPrefix);
			Rectangle text = new Rectangle(0, 0, measuredSize.Width, measuredSize.Height);
			if (s.Length > 0)
			{
				TextFormatFlags tff = flags | TextFormatFlags.Right;
				// The left text is right-aligned and ends 8 px before the shapes. It is vertically
				// centred on the bar, one pixel higher.
				text.Y = rc.Y - (text.Height - rc.Height) / 2 - 1;
				text.X = rc.X - text.Width - 8;
				TextRenderer.DrawText(g, s, font, text, this.ForeColor, tff);
			}
			s = GetText(task, bs.RightText1_ID, bs.RightText2_ID);
			measuredSize = TextRenderer.MeasureText(g, s, font, ps, TextFormatFlags.NoPrefix);
			text = new Rectangle(0, 0, measuredSize.Width, measuredSize.Height);
			if (s.Length > 0)
			{
				TextFormatFlags tff = flags | TextFormatFlags.Left;
				text.Y = rc.Y - (text.Height - rc.Height) / 2 - 1;
				text.X = rc.Right + 8;
				TextRenderer.DrawText(g, s, font, text, this.ForeColor, tff);
			}
			s = GetText(task, bs.TopText1_ID, bs.TopText2_ID);
			measuredSize = TextRenderer.MeasureText(g, s, font, ps, TextFormatFlags.NoPrefix);
			text = new Rectangle(0, 0, measuredSize.Width, measuredSize.Height);
			if (s.Length > 0)
			{
				TextFormatFlags tff = flags | TextFormatFlags.HorizontalCenter;
				// The top text sits 4 px above the bar and the bottom text 3 px below it. Both are
				// centred horizontally on the inflated rectangle.
				text.Y = rc.Y - text.Height - 4;
				text.X = rc.X - (text.Width - rc.Width) / 2;
				TextRenderer.DrawText(g, s, font, text, this.ForeColor, tff);
			}
			s = GetText(task, bs.BottomText1_ID, bs.BottomText2_ID);
			measuredSize = TextRenderer.MeasureText(g, s, font, ps, TextFormatFlags.NoPrefix);
			text = new Rectangle(0, 0, measuredSize.Width, measuredSize.Height);
			if (s.Length > 0)
			{
				TextFormatFlags tff = flags | TextFormatFlags.HorizontalCenter;
				text.Y = rc.Bottom + 3;
				text.X = rc.X - (text.Width - rc.Width) / 2;
				TextRenderer.DrawText(g, s, font, text, this.ForeColor, tff);
			}
			s = GetText(task, bs.CenterText1_ID, bs.CenterText2_ID);
			measuredSize = TextRenderer.MeasureText(g, s, font, ps, TextFormatFlags.NoPrefix);
			text = new Rectangle(0, 0, measuredSize.Width, measuredSize.Height);
			if (s.Length > 0)
			{
				TextFormatFlags tff = flags | TextFormatFlags.VerticalCenter;
				text.Y = taskRect.Y - (text.Height - taskRect.Height) / 2 - 1;
				text.X = taskRect.Left + 3;
				// The centre text is inset 3 px on each side and clipped to the bar width minus 6.
				// A bar narrower than 6 px gets no room, rather than a negative width.
				int maxw = taskRect.Width - 6;
				if (maxw < 0)
					maxw = 0;
				if (text.Width > maxw)
					text.Width = maxw;
				TextRenderer.DrawText(g, s, font, text, this.ForeColor, tff);
			}
			if (View.BarTextFont == null)
				font.Dispose();
		}
		private string GetText(BaseTask task, int id1, int id2)
		{
			// Joins the two column values with the localized bar text format. If the first value
			// is empty, nothing is shown when the first ID is 0 or when the second column is
			// duration units, so a unit never appears without its number.
			string s1 = GetColumnValue(task, id1);
			string s2 = GetColumnValue(task, id2);
			if (s1.Length == 0)
			{
				if (GetTaskProperty(id2) == TaskProperty.DurationUnits || id1 == 0)
					return "";
			}
			// With only the first value present, it is returned as is.
			if (s2.Length == 0)
				return s1;
			return string.Format(Localization.Strings.FormatBar.BarTextFormat, s1, s2);
		}
		private TaskProperty GetTaskProperty(int id)
		{
			// Returns None for an unknown ID or for a column that is not a task property column.
			BaseColumn col = Util.GetColumnByID(id, View);
			TaskPropertyColumn tpc = col as TaskPropertyColumn;
			if (tpc != null)
				return tpc.Property;
			return TaskProperty.None;
		}
		private string GetColumnValue(BaseTask task, int id)
		{
			// An unknown column, or a property this switch does not handle, yields the empty
			// string.
			string s = string.Empty;
			BaseColumn c = Util.GetColumnByID(id, View);
			if (c != null)
			{
				CultureInfo ci = View.CultureInfo;
				TaskPropertyColumn pc = c as TaskPropertyColumn;
				if (pc != null)
				{
					switch (pc.Property)
					{
						// Duration uses the column's format when one is set. Otherwise it uses the
						// culture's default number formatting.
						case TaskProperty.Duration:
							if (!string.IsNullOrEmpty(c.Format))
								return FormatValue(task.Duration, c.Format, ci);
							return task.Duration.ToString(ci);
						case TaskProperty.DurationUnits:
							switch (task.DurationUnits)
							{
								case DurationUnits.Days:
									return Localization.Strings.Task.DurationUnits_Days;
								case DurationUnits.Hours:
									return Localization.Strings.Task.DurationUnits_Hours;
								case DurationUnits.Minutes:
									return Localization.Strings.Task.DurationUnits_Minutes;
								case DurationUnits.Months:
									return Localization.Strings.Task.DurationUnits_Months;
								case DurationUnits.Weeks:
									return Localization.Strings.Task.DurationUnits_Weeks;
							}
							break;
						case TaskProperty.Start:
							// Date columns fall back to the schedule's chart date format when the
							// column has no format. A null date yields an empty string through
							// FormatValue.
							return FormatValue(task.Start, !string.IsNullOrEmpty(c.Format) ? c.Format : View.Schedule.GetChartDateFormat(), ci);
						case TaskProperty.Finish:
							return FormatValue(task.Finish, !string.IsNullOrEmpty(c.Format) ? c.Format : View.Schedule.GetChartDateFormat(), ci);
						case TaskProperty.ConstraintType:
							switch (task.ConstraintType)
							{
								case ConstraintType.Default:
									return Localization.Strings.Task.ConstraintType_Default;
								case ConstraintType.FinishNoEarlierThan:
									return Localization.Strings.Task.ConstraintType_FinishNoEarlier;
								case ConstraintType.FinishNoLaterThan:
									return Localization.Strings.Task.ConstraintType_FinishNoLater;
								case ConstraintType.MustFinishOn:
									return Localization.Strings.Task.ConstraintType_MustFinishOn;
								case ConstraintType.MustStartOn:
									return Localization.Strings.Task.ConstraintType_MustStartOn;
								case ConstraintType.StartNoEarlierThan:
									return Localization.Strings.Task.ConstraintType_StartNoEarlier;
								case ConstraintType.StartNoLaterThan:
									return Localization.Strings.Task.ConstraintType_StartNoLater;
							}
							break;
						case TaskProperty.ConstraintDate:
							return FormatValue(task.ConstraintDate, !string.IsNullOrEmpty(c.Format) ? c.Format : View.Schedule.GetChartDateFormat(), ci);
						case TaskProperty.Calendar:
							CustomCalendar cc = task.Calendar;
							if (cc != null)
								return cc.Name;
							break;
						case TaskProperty.ResourceNames:
							return task.ResourceNames;
						case TaskProperty.Predecessors:
							return task.GridPredecessors;
						// A formatted percent is scaled to 0 to 100 first, so 0.25 is passed as
						// 25. Without a format, PercentConverter produces the text.
						case TaskProperty.PercentComplete:
							if (!string.IsNullOrEmpty(c.Format))
								return FormatValue(task.PercentComplete * 100, c.Format, ci);
							PercentConverter pcConv = new PercentConverter();
							return (string)pcConv.ConvertToString(task.PercentComplete);
						case TaskProperty.Mode:
							switch (task.Mode)
							{
								case TaskMode.Automatic:
									return Localization.Strings.Task.AutoScheduled;
								case TaskMode.Manual:
									return Localization.Strings.Task.ManuallyScheduled;
							}
							break;
						case TaskProperty.Name:
							return task.Name;
						case TaskProperty.Deadline:
							return FormatValue(task.Deadline, !string.IsNullOrEmpty(c.Format) ? c.Format : View.Schedule.GetChartDateFormat(), ci);
						case TaskProperty.Notes:
							return task.Notes;
					}
				}
				else if (c is CustomFieldColumn)
				{
					// Custom fields are read by column name, and the column's format is applied.
					CustomFieldColumn cfc = (CustomFieldColumn)c;
					object val = task.GetFieldValue(cfc.Name, null);
					return FormatValue(val, cfc.Format, ci);
				}
			}
			return s;
		}
		internal string FormatValue(object value, string format, CultureInfo ci)
		{
			if (value != null)
			{
				if (format.Length > 0)
				{
					IFormattable f = value as IFormattable;
					if (f != null)
						return f.ToString(format, ci);
				}

				return value.ToString();
			}
			return string.Empty;
		}
		internal int GetColumnPrintWidth(DateTime start, DateTime end)
		{
			// Pixel width of a print page's date range, truncated. For example, 3 days at 20
			// px/day gives 60.
			return (int)(end.Subtract(start).TotalDays * DayWidth);
		}
		#endregion

		public override void ShowCell(int row, int col)
		{
			// Row -1 means no row. It is ignored so that the grid is not asked to show it.
			if (row == -1)
				return;

			base.ShowCell(row, col);
		}

		#region interception
		internal override void OnOwnerPrintCell(Printing.OwnerPrintCellEventArgs e)
		{
			// The clip is the cell widened 5 px above and 1 px below, as wide as the page's date
			// range. The graphics state is saved and restored so the clip does not leak into later
			// cells.
			if (e.BigMetafileForChart != null)
			{
				System.Drawing.Drawing2D.GraphicsState gs = e.BigMetafileForChart.Save();
				Rectangle r = new Rectangle(e.Bounds.X, e.Bounds.Y - 5, GetColumnPrintWidth(e.StartDate, e.EndDate), this.Rows[e.Row].HeightDisplay + 6);
				e.BigMetafileForChart.SetClip(r);
				OnOwnerDrawCell(e);
				e.BigMetafileForChart.Restore(gs);
			}
			else
				OnOwnerDrawCell(e);
		}
		protected override void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
		{
			if (View != null)
			{
				// The scale is rebuilt lazily before any cell is drawn, so an InvalidateHeader
				// takes effect on the next paint.
				if (!_initialized)
					InitHeaderInfo();

				if (e.Row == 0)
					DrawHeader(e);
				else
					DrawTaskArea(e);
				// Handled stops the grid from drawing its own cell content over the custom
				// drawing.
				e.Handled = true;
			}

			base.OnOwnerDrawCell(e);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// The link rubber-band line is drawn after the grid paint. It is clipped to start
			// below the fixed rows, so it never crosses the header.
			if (this._linkSourceTask != null && this._linkPointInClient)
			{
				Point p = this.ScrollPosition;
				Point p1 = _gridPoint;
				Point p2 = _lastPoint;
				p1.Offset(p);
				p2.Offset(p);
				int rowsTop = Rows[Rows.Fixed].Top;
				e.Graphics.SetClip(new RectangleF(e.Graphics.ClipBounds.Left, rowsTop, e.Graphics.ClipBounds.Width, e.Graphics.ClipBounds.Height));
				e.Graphics.DrawLine(Pens.Black, p1, p2);
			}
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// With no button pressed the move only updates the tooltip and cursor. With a button
			// pressed it advances whichever drag is active.
			if (e.Button == MouseButtons.None)
			{
				HitTestChartInfo ht = new HitTestChartInfo(this, e.X, e.Y);
				string text;
				// The text is chosen by what is under the mouse: a link's tooltip, the deadline
				// tooltip, the date in the header row, nothing on an empty task row, or the task's
				// tooltip.
				if (ht.Predecessor != null)
					text = ht.Predecessor.GetToolTip();
				else if (ht.Type == HitTestChartType.Deadline)
				{
					text = ht.Task.GetDeadlineToolTip();
				}
                else if (ht.Type == HitTestChartType.EmptyArea)
                {
					if (ht.RowIndex != 0)
						text = string.Empty;
					else
					{
						DateTime dt = ht.CurrentDate;
						dt = dt.Date;
						text = dt.ToString(View.Schedule.GetGridDateFormat());
					}
				}
				else
					text = ht.Task.GetToolTip();

				// Handlers of the task bar tooltip event may replace the text for any hit other
				// than empty area.
				if (ht.Type != HitTestChartType.EmptyArea)
					text = View.RaiseTaskBarTooltip(ht.Task, text);

				if (View.SplittingTask)
				{
					Cursor = Preset.SplitTaskCursor;
					View.ShowSplitTaskSuperTooltip(ht.Task, ht.CurrentDate);
				}
				else
				{
					View.HideSplitTaskSuperTooltip();
					// Tooltips of reflected child tasks under the mouse are appended, each
					// separated by a blank line.
					foreach (BaseTask task in ht.CurrentReflectedTasks)
					{
						text += "\n\n" + task.GetToolTip();
					}
					View.SetChartToolTip(text);

					// Summary tasks keep the default cursor. In read-only mode the cursor is left
					// as it is.
					if (ht.Task != null && ht.Task.Summary)
					{
						ResetCursor();
					}
					else if (!View.ReadOnly)
					{
						switch (ht.Type)
						{
							case HitTestChartType.Deadline:
								this.Cursor = Preset.TaskMovingCursor;
								break;
							case HitTestChartType.TaskMove:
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
								ResetCursor();
								break;
						}
					}
				}
			}
			else if (!View.ReadOnly)
			{
				if (_waitHt != null)
				{
					// A pending task creation becomes a marquee drag only after the mouse moves
					// more than 3 px horizontally from the click. It starts at the original click
					// point.
					if (Math.Abs(e.X - _lastPoint.X) > 3)
					{
						_marquee.StartDragging(_waitHt, _lastPoint.X, _lastPoint.Y);
						_waitHt = null;
					}
				}
				else if (_deadlineTask != null && !_deadlineTask.Summary)
				{
					// dragging deadline
					if (e.Button == MouseButtons.Left)
					{
						// Deadline dragging reads the live mouse position rather than the event
						// position, because auto-scrolling below can run events in between.
						Point pt = PointToClient(MousePosition);

						// adjust scrollbar
						Point scroll = this.ScrollPosition;
						// Within 4 px of either edge the chart scrolls by one default row size per
						// move. A positive X change reveals earlier dates. DoEvents lets the
						// scroll repaint before the new position is read back.
						if (pt.X < 4 || pt.X > ClientRectangle.Right - 4)
						{
							// auto scrolling
							scroll.X = scroll.X + this.Rows.DefaultSize * ((pt.X < 4) ? 1 : -1);
							this.ScrollPosition = scroll;
							Application.DoEvents();
							scroll = this.ScrollPosition;
						}

						if (_deadlineTask != null && _deadlineRow != null)
						{
							pt.Y -= scroll.Y;
							// Moving more than 20 px above or below the task's row returns the
							// proposed deadline to its current value.
							if ((pt.Y <= _deadlineRow.Top - 20) || (pt.Y >= _deadlineRow.Bottom + 20))
							{
								_newDeadline = _deadlineTask.Deadline.Value;
							}
							else
							{
								DurationUnits unit = Util.TsToDurationUnits(_minUnit);

								// This is the inverse of GetDateX on the scrolled x. The result is
								// rounded to the nearest unit matching the smallest tier unit.
								DateTime curDate = _baseDate.AddDays((pt.X + _xOffset - scroll.X) / _dayWidth);
								_newDeadline = _deadlineTask.RoundToNearestUnit(curDate, unit);
							}
						}

						// The popup shows the proposed date as it changes.
						if (_deadDn != null)
						{
							_deadDn.UpdateDeadline(_newDeadline);
						}

						Invalidate();
					}
				}

				// link mode
				else if (this._linkSourceTask != null)
				{
					Point pt = PointToClient(MousePosition);
					// Leaving the client area hides the link line but keeps link mode active.
					if (!this.ClientRectangle.Contains(pt))
					{
						this._linkPointInClient = false;
						this.Invalidate();
						base.OnMouseMove(e);
						return;
					}

					// adjust scrollbar
					Point scroll = this.ScrollPosition;
					if (pt.X < 4 || pt.X > ClientRectangle.Right - 4)
					{
						// auto scrolling
						scroll.X = scroll.X + this.Rows.DefaultSize * ((pt.X < 4) ? 1 : -1);
						this.ScrollPosition = scroll;
						Application.DoEvents();
						scroll = this.ScrollPosition;
					}

					// adjust scrollbar
					int TopHeightInScrollingArea = Rows[Rows.Fixed].Top;
					// The vertical auto-scroll treats the area just below the fixed rows as the
					// top edge, and it moves by half a row per step.
					if (pt.Y < TopHeightInScrollingArea + 4 || pt.Y > ClientRectangle.Bottom - 4)
					{
						scroll.Y = scroll.Y + this.Rows.DefaultSize * ((pt.Y < TopHeightInScrollingArea + 4) ? 1 : -1) / 2;
						this.ScrollPosition = scroll;
						Application.DoEvents();
						scroll = this.ScrollPosition;
					}

					// coordinates convertion for drawing link line.
					pt.X -= scroll.X;
					pt.Y -= scroll.Y;

					// The target hit test and repaint run only when the pointer actually moves, or
					// when it re-enters the client area.
					if (!_linkPointInClient || pt.X != _lastPoint.X || pt.Y != _lastPoint.Y)
					{
						_lastPoint = pt;
						_linkPointInClient = true;
						UpdateLinkTarget();
						Invalidate();
					}
				}
			}
			base.OnMouseMove(e);
		}
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// Ctrl plus the wheel zooms instead of scrolling, and a delta of 0 does nothing.
			if (View != null && (Control.ModifierKeys & Keys.Control) == Keys.Control)
			{
				if (e.Delta > 0)
				{
					View.ZoomIn();
				}
				else if (e.Delta < 0)
				{
					View.ZoomOut();
				}
			}
			else
				base.OnMouseWheel(e);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// notifies TaskBarClick event
			HitTestChartInfo ht = new HitTestChartInfo(this, e.X, e.Y);
			// Any button released over a task part raises TaskBarClick, even in read-only mode.
			if (ht.Task != null && ht.Type != HitTestChartType.EmptyArea)
				View.RaiseTaskBarClick(ht.Task, e);

			if (e.Button == MouseButtons.Left && !View.ReadOnly)
			{
				if (_deadlineTask != null)
				{
					// CloseDeadDn nulls _deadDn before releasing capture, so the resulting
					// capture-change does not cancel this commit.
					CloseDeadDn();

					// change deadline
					_ignoreNextScroll = true;
					// _ignoreNextScroll is set before the command, so the next InitHeaderInfo
					// call, if the command leads to one, keeps the scroll position.
					new ChangeDeadlineCommand(View, _deadlineTask, _newDeadline).Execute();
					_deadlineTask = null;
					_deadlineRow = null;
					Invalidate();
				}
				else if (this._linkSourceTask != null)
				{
					// The link is created only if the pointer was inside the client area on
					// release.
					StopLinkMode(this._linkPointInClient);
				}
				else if (_waitHt != null)
				{
					// A click that never moved far enough leaves no task and just restores the
					// cursor.
					_waitHt = null;
					ResetCursor();
				}
			}
			base.OnMouseUp(e);
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && !View.ReadOnly)
			{
				HitTestChartInfo ht = new HitTestChartInfo(this, e.X, e.Y);

				BaseTask task = ht.Task;
				// A click that hits no task, or a task detached from a project, cancels split mode
				// and goes to the grid.
				if (task == null || task.Project == null)
				{
					View.SplittingTask = false;
					base.OnMouseDown(e);
					return;
				}

				// Splitting
				if (View.SplittingTask)
				{
					// In split mode the click splits the hit task at the clicked date and ends
					// split mode. The grid does not see this click.
					if (ht.Task != null && ht.Task.Initialized)
						new SplitTaskCommand(View, ht.Task, ht.CurrentDate, 1d).Execute();
					View.SplittingTask = false;
					return;
				}

				// Ticks are 100 ns units, so dividing by 10000 gives milliseconds. For example, a
				// gap of 3,000,000 ticks is 300 ms, which is compared against the system
				// double-click time.
				long tick = DateTime.UtcNow.Ticks;
				Point pt = new Point(e.X, e.Y);
				if ((tick - _lastClickTick) / 10000 <= SystemInformation.DoubleClickTime)
				{
					// The previous click must lie in a box of the system double-click size centred
					// on this click.
					Size sz = SystemInformation.DoubleClickSize;
					Rectangle rc = new Rectangle(pt.X - (sz.Width / 2), pt.Y - (sz.Height / 2), sz.Width, sz.Height);
					if (rc.Contains(_lastClickPoint))
					{
						// show predecessor.
						if (ht.Predecessor != null)
						{
							// A double click on a link opens the link form. On a task that is not
							// a group or alias it opens the task form. A double click on a group
							// or alias task falls through to the single-click handling.
							View.ShowLinkForm(ht.Predecessor);
							return;
						}

						// double click at the same position:
						if (!(task is GroupTask) && !(task is AliasTask))
						{
							View.ShowTaskForm(EditTaskMode.Default);
							return;
						}
					}
				}

				// remember click position
				_lastClickPoint = pt;

				// remember click time
				_lastClickTick = tick;

				// start drag marquee op
				if (_dayWidth > 0.0d && !task.HideBar)
				{
					// dragging deadline
					if (ht.Type == HitTestChartType.Deadline)
					{
						// A deadline drag starts from the current deadline. The popup appears 10
						// px above the row, and the mouse is captured so the drag continues
						// outside the control.
						_newDeadline = task.Deadline.Value;
						_deadlineTask = task;
						_deadlineRow = ht.Row;
						_deadDn = new DragNotification(this, Localization.Strings.TaskProperty.Deadline, BarType.Deadline,
							this.PointToScreen(new Point(e.X, ht.Row.Top - 10 + this.ScrollPosition.Y)));
						_deadDn.UpdateDeadline(_newDeadline);
						_deadDn.Parent = this;
						_deadDn.Visible = true;
						Invalidate();
						Capture = true;
					}
					else
					{
						bool emptyarea = ht.Type == HitTestChartType.EmptyArea;
						bool hasStart = task.Start.HasValue;
						bool hasFinish = task.Finish.HasValue;

						if (emptyarea && (!hasStart) && (!hasFinish))
						{
							//click on empty area to create new task
							_lastPoint = new Point(e.X, e.Y);
							// An empty-area click on a task with neither date waits, with the
							// create cursor, for enough movement to start drawing a new bar.
							this.Cursor = Preset.CreateTaskCursor;
							_waitHt = ht;
						}
						else
						{
							// move the task unless the click is on empty area of a task that has both start and finish dates.
							if (!emptyarea || !hasStart || !hasFinish)
							{
								// The clicked row is selected before the marquee drag starts.
								Select(ht.Row.Index, 0);
								_marquee.StartDragging(ht, e.X, e.Y);
							}
						}
					}
				}
			}

			base.OnMouseDown(e);
		}
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			// Character 27 is Escape. It cancels the first active operation in this order:
			// deadline drag, marquee drag, link mode. Split mode is cleared in every case.
			if (e.KeyChar == 27)
			{
				if (_deadlineTask != null)
				{
					CancelDeadDn();
				}
				else if (_marquee != null && _marquee.Capture)
				{
					this._marquee.Finish(false);
				}
				else if (this._linkSourceTask != null)
				{
					StopLinkMode(false);
				}
				View.SplittingTask = false;
			}
		}
		private void CancelDeadDn()
		{
			// Cancelling discards _newDeadline without applying it, and repaints to remove the
			// dragged marker.
			CloseDeadDn();
			_deadlineTask = null;
			_deadlineRow = null;
			Invalidate();
		}
		private void CloseDeadDn()
		{
			if (_deadDn != null)
			{
				// Capture is released only when a popup existed. _deadDn is nulled first, so
				// OnMouseCaptureChanged sees no drag and does not call CancelDeadDn again.
				_deadDn.Dispose();
				_deadDn = null;
				Capture = false;
			}
		}
		protected override void OnMouseCaptureChanged(EventArgs e)
		{
			base.OnMouseCaptureChanged(e);
			// Losing capture during a deadline drag cancels it, except while the popup is still
			// being created.
			if (_deadDn != null && !_deadDn.Creating)
				CancelDeadDn();
		}
		#endregion
	}
}
