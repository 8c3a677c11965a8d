/*
 * Shows a horizontal time line with one TimeLineGrid row per visible schedule group. The rows are
 * stacked in a vertically scrolling panel below a shared ruler, with a horizontal slots scrollbar
 * and a 2-pixel border element at the bottom. RefreshData rebuilds the ruler, border and grids
 * while keeping the scrollbars and the vertical panel. Layout then sizes the title column, the
 * appointment heights, the row heights and the slot widths in that order, and after a large resize
 * or a date jump it refreshes the appointments once more. Scrollbar events fan out to every grid
 * and the ruler. Appointment start and end are clamped so each appointment spans at least
 * MinAppointmentWidth pixels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using C1.Framework;
using C1.Schedule;
using C1.Win.Schedule;

namespace C1.Win.Schedule.UI
{
	internal class TimeLineView : SlotsView
	{
		private Element _border;
		private TimeLineStyleEnum _viewStyle;
		/// <summary>
		/// Zero until the first size change and then the width last acted on, so only jumps of more
		/// than 20 pixels count.
		/// </summary>
		private int _lastWidth;
		/// <summary>
		/// Set by a large resize or by GoToDate, then consumed once at the end of Layout.
		/// </summary>
		private bool _needLayoutAppointmentsAfterResize;
		private ScrollBarElement _verticalScroll;
		private ScrollablePanel _verticalPanel;
		/// <summary>
		/// -1 until Calculate sets it to the slot width minus 4; UpdateScrollPosition uses it as
		/// the width of the auto-scroll edge zone.
		/// </summary>
		private int _appWidth = -1;
		/// <summary>
		/// Defaults used when the schedule's MinSlotWidth or MinDaySlotWidth is not positive;
		/// RefreshData copies the chosen values into the instance fields.
		/// </summary>
		private static int SLOT_WIDTH = 50;
		private static int DAY_SLOT_WIDTH = 136;
		private int _slotWidth = 50;
		private int _daySlotWidth = 136;

		internal TimeLineView(ScheduleView owner, DayCollection days, DateTime[] dates, TimeLineStyleEnum viewStyle)
			: base(owner, days)
		{
			this._viewStyle = viewStyle;
			this.FillDays(dates);
			this.FirstDate = dates[0];
			this._slotsScroll = new ScrollBarElement(true);
			this._slotsScroll.Focusable = false;
			this._slotsScroll.Height = SystemInformation.HorizontalScrollBarHeight;
			this.Children.Add((Element)this._slotsScroll);
			this._slotsScroll.ValueChanged += new System.EventHandler(this._slotsScroll_ValueChanged);
			this._verticalPanel = new ScrollablePanel();
			this.Children.Add((Element)this._verticalPanel);
			this._verticalPanel.ScrollPositionChanged += new System.EventHandler(this._verticalPanel_ScrollPositionChanged);
			this._verticalScroll = new ScrollBarElement(false);
			this._verticalScroll.Width = SystemInformation.VerticalScrollBarWidth;
			this.Children.Add((Element)this._verticalScroll);
			this._verticalScroll.ValueChanged += new System.EventHandler(this._verticalScroll_ValueChanged);
			this.ApplyScrollBarElementsStyles();
			this.RefreshData(false);
		}

		internal TimeLineStyleEnum ViewStyle
		{
			get { return this._viewStyle; }
			set
			{
				if (this._viewStyle != value)
				{
					this._viewStyle = value;
					this.RefreshData(true);
				}
			}
		}

		internal override TimeSpan TimeScale
		{
			get
			{
				// In Days style each slot covers a whole day, whatever the calendar's scale.
				if (this.ViewStyle == TimeLineStyleEnum.Days)
					return TimeSpan.FromDays(1.0);
				else
					return this._calendarInfo.TimeScale;
			}
		}

		/// <summary>
		/// Converts the minimum appointment width in pixels into a duration. The divisor is the
		/// largest of the configured slot width, 46 plus the ruler padding, and the actual grid
		/// slot width. For example, 10 pixels on 50-pixel, 30-minute slots gives 6 minutes.
		/// </summary>
		private TimeSpan MinAppTime
		{
			get
			{
				int val1_1 = this.Grids.Count > 0 ? ((TimeLineGrid)this.Grids[0]).GetActualSlotWidth() : 0;
				int val1_2 = Math.Max(this.GetSlotWidth(46 + this.Theme.TimeLineRuler.Padding.Width), val1_1);
				return TimeSpan.FromMinutes((double)this.MinAppointmentWidth / (double)val1_2 * (this._viewStyle == TimeLineStyleEnum.Days ? TimeSpan.FromDays(1.0) : this._calendarInfo.TimeScale).TotalMinutes);
			}
		}

		internal int MinAppointmentWidth
		{
			get
			{
				// -1 falls back to the ruler's AppointmentMinHeight, and the result is at least 1,
				// so MinAppTime is never zero.
				return Math.Max(this.Schedule.MinAppointmentWidth == -1 ? this._ruler.AppointmentMinHeight : this.Schedule.MinAppointmentWidth, 1);
			}
		}

		internal override void GoToDate(DateTime date, bool moveSelectionToDate)
		{
			this._needLayoutAppointmentsAfterResize = true;
			base.GoToDate(date, moveSelectionToDate);
		}

		/// <summary>
		/// For example, 800 to 815 pixels changes nothing, but 800 to 830 records 830 and schedules
		/// an appointment re-layout.
		/// </summary>
		internal override void OnSizeChanged(Size oldSize, Size newSize)
		{
			base.OnSizeChanged(oldSize, newSize);
			if (this._lastWidth == 0)
				this._lastWidth = this.Bounds.Width;
			else if (Math.Abs(this._lastWidth - this.Bounds.Width) > 20)
			{
				this._lastWidth = this.Bounds.Width;
				this._needLayoutAppointmentsAfterResize = true;
			}
		}

		protected override DateTime LastTime
		{
			get
			{
				if (this.Grids.Count > 0)
					return ((TimeLineGrid)this.Grids[0]).GetLastTime();
				else
					return base.LastTime;
			}
		}

		/// <summary>
		/// A start closer than MinAppTime to LastTime is pulled back so the minimum span still ends
		/// inside the range. For example, with LastTime 18:00 and 6 minutes, 17:57 becomes 17:54.
		/// </summary>
		protected override DateTime GetAppElementStart(Appointment appointment, DateTime proposedStart)
		{
			if (proposedStart < this.LastTime && proposedStart > this.LastTime.Subtract(this.MinAppTime))
				proposedStart = this.LastTime.Subtract(this.MinAppTime);
			return base.GetAppElementStart(appointment, proposedStart);
		}

		protected override DateTime GetAppElementEnd(Appointment appointment, DateTime start, DateTime proposedEnd)
		{
			if (proposedEnd.Subtract(start) < this.MinAppTime)
				proposedEnd = start.Add(this.MinAppTime);
			return base.GetAppElementEnd(appointment, start, proposedEnd);
		}

		protected override void MoveLeft(Appointment app)
		{
			app.Start = ((HorizontalRuler)this._ruler).GetNextSlot(app.Start, false);
			this.Grids[0].ScrollTimeIntoView(app.Start);
		}

		protected override void MoveRight(Appointment app)
		{
			app.Start = ((HorizontalRuler)this._ruler).GetNextSlot(app.Start, true);
			this.Grids[0].ScrollTimeIntoView(app.Start);
		}

		/// <summary>
		/// BeforeRefreshData runs first because it must read the first visible time from the old
		/// grids before they are cleared.
		/// </summary>
		internal override void RefreshData(bool full)
		{
			this.BeforeRefreshData();
			Style timeLine = this.Theme.TimeLine;
			this.Style.BackColor = timeLine.BackColor;
			this.Style.BackColor2 = timeLine.BackColor2;
			this.Style.GradientMode = timeLine.GradientMode;
			this.Style.GradientCenter = timeLine.GradientCenter;
			this.Style.GradientBlend = timeLine.GradientBlend;
			this.Style.Border = new Thickness(0);
			this.Style.BackImage = timeLine.BackImage;
			this._slotWidth = this.Schedule.MinSlotWidth > 0 ? this.Schedule.MinSlotWidth : TimeLineView.SLOT_WIDTH;
			this._daySlotWidth = this.Schedule.MinDaySlotWidth > 0 ? this.Schedule.MinDaySlotWidth : TimeLineView.DAY_SLOT_WIDTH;
			this._verticalScroll.SmallChange = this.GetSlotWidth();
			this._appHeight = this.Schedule.AppointmentHeight;
			this.Clear();
			this.Grids.Clear();
			// Walks backwards so RemoveAt does not shift children not yet visited. The scrollbars
			// and the vertical panel are kept along with their event handlers.
			for (int index = this.Children.Count - 1; index >= 0; --index)
			{
				Element child = this.Children[index];
				if (!(child is ScrollBarElement) && child != (Element)this._verticalPanel)
					this.Children.RemoveAt(index);
			}
			this._verticalPanel.Children.Clear();
			Style style = this.Theme.TimeLine.Clone();
			style.Padding = new Thickness(0);
			style.Border = new Thickness(0, 0, 2, 0);
			this._border = new Element(style);
			this._border.Width = 2;
			this._border.Height = SystemInformation.HorizontalScrollBarHeight;
			this.Children.Add((Element)this._border);
			if (full)
				this.CheckDates(this.FirstDate);
			// With no days, no ruler or grids are built, and Layout then returns early because
			// there are no grids.
			if (this.DayCount == 0)
				return;
			this._ruler = TimeRulerBase.CreateRuler(this);
			this.Children.Add((Element)this._ruler);
			ScheduleGroupItemCollection visibleGroupItems = this.Schedule.VisibleGroupItems;
			// One column and one row per visible group; each row holds that group's grid.
			GridPanel gridPanel = new GridPanel(((System.Collections.ObjectModel.Collection<ScheduleGroupItem>)visibleGroupItems).Count, 1);
			for (int index = 0; index < ((System.Collections.ObjectModel.Collection<ScheduleGroupItem>)visibleGroupItems).Count; ++index)
			{
				BaseGrid baseGrid = (BaseGrid)new TimeLineGrid(this, this._days, this._ruler, visibleGroupItems[index]);
				this.Grids.Add(baseGrid);
				gridPanel[index, 0].Element = (Element)baseGrid;
			}
			this._verticalPanel.ContentElement = (Element)gridPanel;
			if (this._days.Contains(DateTime.Today))
				this._ruler.CreateNow();
			// SlotsView.RefreshData re-arms the initial scroll after the new grids exist.
			base.RefreshData(full);
		}

		/// <summary>
		/// The shift is measured from the drag start value, or from the element start when none is
		/// set, and is added to LastAcceptedStart. With a one-day scale it is measured from that
		/// start's date, so a drag from day D at 14:00 to day D+2 at 00:00 moves the appointment
		/// exactly two days.
		/// </summary>
		protected override bool UpdateAppointment(AppElement app, Point point, DateTime newStart)
		{
			bool flag = base.UpdateAppointment(app, point, newStart);
			Appointment appointment = app.Appointment;
			DateTime start = appointment.Start;
			DateTime dateTime = appointment.DragStartValue;
			if (dateTime == DateTime.MinValue)
				dateTime = app.Start;
			TimeSpan timeSpan = newStart.Subtract(this.TimeScale.TotalDays == 1.0 ? dateTime.Date : dateTime);
			appointment.Start = appointment.LastAcceptedStart.Add(timeSpan);
			return flag || appointment.Start != start;
		}

		internal override void ApplyScrollBarElementsStyles()
		{
			base.ApplyScrollBarElementsStyles();
			this.Owner.ScrollBarElementStyles.ApplyScrollBarElementStyles(this._verticalScroll, true);
		}

		private int GetSlotWidth()
		{
			if (this._viewStyle != TimeLineStyleEnum.Days)
				return this._slotWidth;
			else
				return this._daySlotWidth;
		}

		private int GetSlotWidth(int preferredSize)
		{
			return Math.Max(this.GetSlotWidth(), preferredSize);
		}

		/// <summary>
		/// Rebuilds _days with the current day count (at least one), starting at the date clamped
		/// to the calendar's last date.
		/// </summary>
		protected override void CheckDates(DateTime date)
		{
			date = date.Date;
			if (date > this._calendarInfo.LastTime)
				date = this._calendarInfo.LastDate;
			int num = 1;
			if (this.DayCount > 0)
				num = this.DayCount;
			// In work-time-only mode the offset in days from the current first day is applied to
			// the last day when moving back, or to the first day otherwise. Working days are then
			// collected stepping in that direction. For example, a Monday to Friday view moved
			// back seven days walks from the previous Friday down to Monday, and the sort restores
			// the order.
			if (this.ShowWorkTimeOnly && !this._calendarInfo.NoWorkingDays)
			{
				TimeSpan timeSpan = date.Subtract(this._days[0]);
				int int32 = (int)timeSpan.TotalDays;

				DateTime dateTime = int32 < 0 ? this._days[num - 1] : this._days[0];
				date = dateTime.AddDays((double)int32);
				int days = int32 < 0 ? -1 : 1;
				this._days = new List<DateTime>();
				int index = 0;
				while (this.DayCount < num)
				{
					while (!this._calendarInfo.IsWorkingDay(date))
						date = date.AddDays((double)days);
					this._days.Add(date);
					date = date.AddDays((double)days);
					++index;
				}
			}
			else
			{
				this._days = new List<DateTime>();
				for (int index = 0; index < num; ++index)
					this._days.Add(date.AddDays((double)index));
			}
			this._days.Sort();
			this.FirstDate = this._days[0];
		}

		/// <summary>
		/// Gives each grid an equal share of the height between the ruler and the slots scrollbar,
		/// with a minimum of 34 pixels. For example, 400 pixels over 3 groups gives 133 each, and
		/// the 1 pixel left over goes to the last grid.
		/// </summary>
		private void Calculate(Graphics g)
		{
			if (this.DayCount == 0)
				return;
			int num1 = this.Height - this._ruler.Height - this._slotsScroll.Height;
			ScrollBarElement verticalScroll1 = this._verticalScroll;
			int num2 = this._verticalPanel.Height = num1;
			int num3 = num2;
			verticalScroll1.Height = num3;
			int num4 = Math.Max(num1 / this.Grids.Count, 34);
			for(int i = 0; i < this.Grids.Count; ++i)
			{
				TimeLineGrid grid = (TimeLineGrid)this.Grids[i];
				grid.SetSlotsHeight(num4);
				num1 -= num4;
			}
			if (num1 > 0)
			{
				TimeLineGrid grid = (TimeLineGrid)this.Grids[this.Grids.Count - 1];
				grid.SetSlotsHeight(grid.Height + num1);
			}
			this._ruler.Columns[1].Width = this.Grids[0].Columns[1].Width + 2;
			int val1 = this.Width - this._ruler.Columns[1].Width - 10;
			// Enabled still holds the value from the last LayoutChildren, which runs after this
			// method.
			if (this._verticalScroll.Enabled)
				val1 -= this._verticalScroll.Width;
			int count = this._ruler.Slots.Count - 1;
			Size size;
			if (this._viewStyle == TimeLineStyleEnum.Full)
			{
				// Today's date in the ruler format, padded to at least 3 characters, sets the
				// width a slot needs for its label.
				string text = DateTime.Today.ToString(Utils.ParseTimeFormatIntoTimePattern(this.Theme.TimeLineRuler.Format, this._calendarInfo.CultureInfo));
				while (text.Length < 3)
					text += "0";
				size = new TextElement(this.Theme.TimeLineRuler).Measure(g, (object)text);
			}
			else
			{
				string text = DateTime.Today.ToString(Utils.ParseTimeFormatIntoTimePattern(this.Theme.TimeLine.Format, this._calendarInfo.CultureInfo));
				while (text.Length < 3)
					text += "0";
				size = new TextElement(this.Theme.TimeLine).Measure(g, (object)text);
			}
			int slotWidth = this.GetSlotWidth(size.Width + this.Theme.TimeLineRuler.Padding.Width);
			// For example, 24 slots at 50 pixels in an 800-pixel area gives a 1200-pixel total, a
			// scroll maximum of 400 and an _appWidth of 46; if the slots fit, the total widens to
			// the visible area and the scrollbar is disabled.
			int val2 = Math.Max(slotWidth * count, val1);
			this._appWidth = val2 / count - 4;
			this._slotsScroll.Width = val1;
			this._slotsScroll.Maximum = val2 - this._slotsScroll.Width;
			this._slotsScroll.SmallChange = slotWidth;
			this._slotsScroll.Enabled = this._slotsScroll.Maximum > 0;
			foreach (TimeLineGrid grid in this.Grids)
			{
				Element element = (Element)grid;
				Element element1 = element.Parent;
				int num5 = num2 = this.Width;
				int num6 = num2;
				element1.Width = num6;
				int num7 = num5;
				element.Width = num7;
				grid.SetSlotsWidth(val2);
			}
			this._ruler.SetSlotsSize(val2);
		}

		/// <summary>
		/// Lays out grids and their appointments first, then the children without transforms. It
		/// then stacks the ruler, the vertical panel and the slots scrollbar from the top of the
		/// content area, and finishes with a pass over anything still dirty.
		/// </summary>
		protected override void LayoutChildren(Graphics g)
		{
			Rectangle contentBounds = this.ContentBounds;
			Point location = contentBounds.Location;
			foreach (BaseGrid baseGrid in this.Grids)
			{
				((Element)baseGrid).Layout(g);
				baseGrid.PositionAppointments();
			}
			foreach (Element element in (System.Collections.ArrayList)this.Children)
			{
				element.SetFlags(Element.ElementFlags.NoTransform, true);
				element.Layout(g);
			}
			this._ruler.Location = location;
			if (this._ruler.Height > 0)
				location.Offset(0, this._ruler.Height);
			int num1 = 0;
			foreach (BaseGrid baseGrid in this.Grids)
				num1 += ((Element)baseGrid).Height;
			// The vertical scrollbar is needed only when the grid heights together exceed the
			// panel height; in right-to-left mode it sits on the left and pushes the panel right.
			this._verticalScroll.Maximum = num1 - this._verticalPanel.Height;
			this._verticalScroll.Enabled = this._verticalScroll.Maximum > 0;
			if (this._verticalScroll.Enabled)
			{
				this._ruler.Width = this._verticalPanel.Width = this.Width - this._verticalScroll.Width;
				this._verticalScroll.Visible = true;
				if (this.RightToLeft)
				{
					this._verticalScroll.Location = location;
					location.Offset(this._verticalScroll.Width, 0);
				}
				else
					this._verticalScroll.Location = new Point(location.X + this._ruler.Width, location.Y);
			}
			else
			{
				this._ruler.Width = this._verticalPanel.Width = this.Width;
				this._verticalScroll.Visible = false;
			}
			this._verticalPanel.Location = location;
			if (this._verticalPanel.Height > 0)
				location.Offset(0, this._verticalPanel.Height);
			if (this._ruler.IsDirty)
				this._ruler.Layout(g);
			this._ruler.Refresh();
			if (this.RightToLeft)
				this._slotsScroll.Location = new Point(location.X, location.Y);
			else
				this._slotsScroll.Location = new Point(location.X + this._ruler.Columns[1].Width + 10, location.Y);
			this._border.Location = new Point(this._slotsScroll.Location.X - 2, location.Y);
			foreach (BaseGrid baseGrid in this.Grids)
			{
				if (baseGrid.IsDirty)
					((Element)baseGrid).Layout(g);
			}
			foreach (Element element in (System.Collections.ArrayList)this.Children)
			{
				if (element.IsDirty)
					element.Layout(g);
			}
		}

		protected override void AlignChildren(Graphics g)
		{
			// Runs the one-time initial scroll before alignment, once grids have their sizes.
			this.HandleInitialScrolling();
			base.AlignChildren(g);
		}

		public override void Layout(Graphics g)
		{
			if (this.Grids.Count == 0)
				return;
			Size size = this.Size;
			if (!size.Equals(((Control)this.Owner).ClientSize))
				this.SizeToContent(g, false, ((Control)this.Owner).ClientSize);
			// The title column is at least 80 pixels wide and takes the widest group title so that
			// every row lines up.
			int num1 = 80;
			foreach (TimeLineGrid timeLineGrid in this.Grids)
			{
				size = timeLineGrid.LayoutTitle(g);
				int width = size.Width;
				if (num1 < width)
					num1 = width;
			}
			foreach (TimeLineGrid timeLineGrid in this.Grids)
				timeLineGrid.Columns[1].Width = num1;
			this.CountAppHeight(g);
			this.Calculate(g);
			base.Layout(g);
			foreach (TimeLineGrid timeLineGrid in this.Grids)
				timeLineGrid.SetScrollPositionByOwner();
			if (!this._needLayoutAppointmentsAfterResize)
				return;
			this._needLayoutAppointmentsAfterResize = false;
			// Calls SlotsView's RefreshData rather than this override, so the ruler and grids are
			// not rebuilt; it also re-arms the initial scroll.
			base.RefreshData(false);
		}

		public override Point GetScrollOrigin()
		{
			return new Point(this._ruler.Columns[1].Width + 10, 0);
		}

		private void _verticalPanel_ScrollPositionChanged(object sender, System.EventArgs e)
		{
			// The panel position and the scrollbar value are negatives of each other; these two
			// handlers keep the pair in step in both directions.
			this._verticalScroll.Value = -this._verticalPanel.ScrollPosition.Y;
		}

		private void _verticalScroll_ValueChanged(object sender, System.EventArgs e)
		{
			this._verticalPanel.ScrollPosition = new Point(0, -this._verticalScroll.Value);
		}

		private void _slotsScroll_ValueChanged(object sender, System.EventArgs e)
		{
			// The same horizontal offset goes to every grid and the ruler so that slots and labels
			// move together.
			Point point = new Point(this.ScrollPosition, 0);
			foreach (TimeLineGrid timeLineGrid in this.Grids)
				timeLineGrid.SetSlotsScrollPosition(point);
			this._ruler.SetSlotsScrollPosition(point);
		}

		/// <summary>
		/// Auto-scrolls while dragging near an edge of the scrollable area. With X 100, Right 700
		/// and _appWidth 46, a mouse at 680 shifts the test rectangle to 146, giving x = -46. The
		/// bar then moves 46 pixels forward (mirrored in right-to-left mode), the ruler refreshes
		/// and the method returns true.
		/// </summary>
		internal override bool UpdateScrollPosition(MouseEventArgs e)
		{
			Rectangle scrollableRectangle = ((C1.Framework.ScrollableControl)this.Owner).ScrollableRectangle;
			Rectangle rect1 = scrollableRectangle;
			if (e.X >= rect1.Right - this._appWidth)
				rect1.X += this._appWidth;
			if (e.X < rect1.X)
				rect1.X = e.X;
			else if (e.X <= rect1.X + this._appWidth)
				rect1.X -= this._appWidth;
			if (rect1 != scrollableRectangle)
			{
				int x = scrollableRectangle.X - rect1.X;
				if (x != 0)
				{
					this.ScrollPosition = this.ScrollPosition + (this.RightToLeft ? -x : x);
					this.UpdateFirstDate();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Scrolls horizontally through the first grid. If the vertical scrollbar is visible, it
		/// brings the first element of the appointment into view in the panel and then resets the
		/// panel's X to 0, keeping only the vertical offset.
		/// </summary>
		internal override void ScrollAppointmentIntoView(Appointment app)
		{
			this.Grids[0].ScrollTimeIntoView(app.Start);
			if (!this._verticalScroll.Visible)
				return;
			List<AppElement> list = this[app];
			if (list.Count <= 0)
				return;
			this._verticalPanel.ScrollIntoView((Element)list[0]);
			this._verticalPanel.ScrollPosition = new Point(0, this._verticalPanel.ScrollPosition.Y);
		}
	}
}
