/*
 * Lays out and labels the vertical time ruler of a day view. Calculate, run from the base
 * constructor, builds the hour and minute styles and measures column widths. The constructor then
 * puts a header cell above a scrollable panel that holds two parallel uniform grids with one row
 * per slot interval. Refresh labels the rows currently visible from the theme formats and places
 * the current-time marker, which CreateNow must first add to the parent. GetTime maps a point back
 * to a slot time, and SetSlotsSize fits the grids to the parent and restores the day view's scroll
 * offset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Framework;
using C1.Schedule;

namespace C1.Win.Schedule.UI
{
	internal class VerticalRuler : TimeRulerBase
	{
		/// <summary>
		/// Column widths measured in Calculate, which runs before this class's constructor body
		/// reads them.
		/// </summary>
		int _hoursWidth;
		int _minutesWidth;
		UniformGrid _hoursGrid;
		UniformGrid _minutesGrid;
		// styles
		Style _sLastHour;
		Style _sLastMinute;

		#region ctor
		internal VerticalRuler(DayView owner, List<DateTime> slots, bool showWorkTimeOnly)
			: base(owner, slots, 2, 1, showWorkTimeOnly)
		{
			// setup bounds presenters
			this[0, 0].Element = new Element(this._owner.Theme.TimeRuler);

			// The slot area is a one-row, two-column grid, hours left and minutes right, each with
			// one row per interval between consecutive slots.
			this._slotsGrid = new GridPanel(1, 2);
			this._hoursGrid = new UniformGrid(slots.Count - 1, 1);
			this._hoursGrid.Width = this._hoursWidth;
			this._minutesGrid = new UniformGrid(slots.Count - 1, 1);
			this._minutesGrid.Width = this._minutesWidth + 4;
			this._slotsGrid[0, 0].Element = this._hoursGrid;
			this._slotsGrid[0, 1].Element = this._minutesGrid;
			this._slotsPanel.ContentElement = this._slotsGrid;
			this[1, 0].Element = this._slotsPanel;
			for (int i = 0; i < slots.Count - 1; i++)
			{
				// A row whose next slot starts on a whole hour closes an hour and uses the closing
				// styles, which hide side borders except the minutes' right border.
				bool last = slots[i + 1].TimeOfDay.Minutes % 60 == 0;
				this._hoursGrid[i, 0].Element = new TextElement(last ? _sLastHour : _sHour);
				this._minutesGrid[i, 0].Element = new TextElement(last ? _sLastMinute : _sMinute);
			}
			// Width was set by Calculate; the column, panel and slot grid all take it.
			this.Columns[0].Width = this._slotsPanel.Width = this._slotsGrid.Width = this.Width;

			this.Refresh();
		}
		#endregion ctor

		#region overrides
		/// <summary>
		/// Labels each interval row, but only when its on-screen rectangle clipped to the
		/// scrollable region exceeds 10 by 10 pixels, so rows scrolled out of view stay blank and
		/// the first visible row gets the first label.
		/// </summary>
		internal override void Refresh()
		{
			Rectangle region = this._owner.ScrollableRectangle;
			string timeFormat1 = Utils.ParseTimeFormatIntoTimePattern(this._owner.Theme.TimeRuler.Format, this._calendarInfo.CultureInfo);
			string timeFormat2 = string.IsNullOrEmpty(this._owner.Theme.TimeRulerFormat2) ? "" : Utils.ParseTimeFormatIntoTimePattern(this._owner.Theme.TimeRulerFormat2, this._calendarInfo.CultureInfo);
			bool labelShown = false;
			TimeSpan span = TimeSpan.Zero;
			for (int i = 0; i < this._minutesGrid.Rows.Count; i++)
			{
				DateTime time = this._slots[i];
				TimeSpan timeSpan = time.TimeOfDay;
				TextElement hours = (TextElement)this._hoursGrid[i, 0].Element;
				TextElement minutes = (TextElement)this._minutesGrid[i, 0].Element;
				minutes.Text = hours.Text = "";

				// The main format serves the first label and rows starting on the hour; other rows
				// use the secondary format, and an empty one leaves them blank.
				var intervalFormat = !labelShown || timeSpan.Minutes % 60 == 0 ? timeFormat1 : timeFormat2;

				// AM/PM handling needs a culture AM designator and a pattern ending in the
				// designator specifier t.
				bool handleAMPM = !string.IsNullOrEmpty(_am) && intervalFormat.EndsWith("t");
				if (!string.IsNullOrEmpty(intervalFormat))
				{
					Rectangle rectangle = this._owner.GetBounds((Element)minutes);
					rectangle.Intersect(region);

					if (rectangle.Width > 10 && rectangle.Height > 10)
					{
						hours.Text = this.GetHourString(timeSpan, intervalFormat, handleAMPM).ToLower();
						minutes.Text = this.GetMinuteString(timeSpan, intervalFormat, handleAMPM).ToLower();
						// handle AM PM, first interval should shows am or pm
						if (!labelShown)
						{
							// The first label shows am or pm in the minutes column in place of
							// minutes, chosen by whether its time is before noon.
							labelShown = true;
							if (handleAMPM)
							{
								minutes.Text = (timeSpan.TotalHours < 12 ? _am : _pm).ToLower();
							}
						}
						// reset AM PM if time span is greater than 1 hour and showing hours:minutes
						if (handleAMPM && timeSpan.Subtract(span) > this._calendarInfo.TimeScale)
						{
							// span holds the previous row's time, so this fires after a gap wider
							// than the calendar scale; with a 30-minute scale, a 13:00 row right
							// after an 8:00 row shows pm.
							minutes.Text = (timeSpan.TotalHours < 12 ? _am : _pm).ToLower();
						}
					}
				}
				// Updated for every row, labelled or not.
				span = timeSpan;
			}
			if (this._now != null)
			{
				this._now.Visible = false;
				// Current local time is moved onto the first slot's date so it can be compared
				// with slot values.
				DateTime date = this.MinTime.Date;
				DateTime now = DateTime.UtcNow.ToLocalTime();
				DateTime current = date.Add(now.TimeOfDay);
				if (current >= this.MinTime && current < this.MaxTime)
				{
					int topOffset = this.Rows[1].Top;
					// A miss returns the complement of the insertion index, and minus one picks
					// the slot before it: slots 8:00, 8:30, 9:00 and current 8:40 give ~2, so
					// index 1.
					int slotIndex = this._slots.BinarySearch(current);
					if (slotIndex < 0)
					{
						slotIndex = ~slotIndex - 1;
					}
					if (slotIndex >= 0 && this._slots[slotIndex] <= current)
					{
						date = this._slots[slotIndex];
						// No marker when the current time lies in a gap beyond the found slot's
						// interval.
						if (date.Add(this._ownerView.TimeScale) >= current)
						{
							Element rectangle = ((GridPanel)this._slotsGrid[0, 0].Element).Rows[slotIndex];
							// The 12-pixel box ends at the time's line: row top plus header
							// height, minus 12, plus row height times elapsed minutes over scale
							// minutes (40 pixels, 30-minute scale, 10 minutes gives 13), plus the
							// day view's scroll position, with integer division.
							this._now.Top = rectangle.Top + topOffset - 12 + ((rectangle.Height * ((int)current.Subtract(this._slots[slotIndex]).TotalMinutes)) / ((int)this._ownerView.TimeScale.TotalMinutes)) + ((DayView)this._ownerView).ScrollPosition;
							this._now.Height = 12;
							this._now.Visible = true;
							// A marker reaching above the slot area is clipped to start there, or
							// hidden if it lies wholly above it.
							if (this._now.Top < topOffset)
							{
								if ((this._now.Top + 12) < topOffset)
								{
									this._now.Visible = false;
									return;
								}
								this._now.Height = (this._now.Top + 12) - topOffset;
								this._now.Top = topOffset;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Points in the header give the first day; otherwise the offset in the content, corrected
		/// by scroll position, is matched against hour rows, and the first enclosing row gives the
		/// first day plus that slot's time of day, else DateTime.MinValue.
		/// </summary>
		internal override DateTime GetTime(Point point)
		{
			if (point.Y < this.Rows[1].Top)
			{
				return ((BaseView)this._ownerView)._days[0];
			}
			int offset = point.Y - this.Rows[1].Top - ((DayView)this._ownerView).ScrollPosition;
			GridRowCollection rows = this._hoursGrid.Rows;
			for (int i = 0; i < (this._slots.Count - 1); i++)
			{
				if (offset >= rows[i].Top)
				{
					if (offset <= rows[i].Bounds.Bottom)
					{
						DateTime time = ((BaseView)this._ownerView)._days[0];
						return time.Add(base.Slots[i].TimeOfDay);
					}
				}
			}
			return DateTime.MinValue;
		}

		/// <summary>
		/// Needs a parent, since the marker joins the parent's children; its top border is removed
		/// and it is inset 3 pixels.
		/// </summary>
		internal override void CreateNow()
		{
			Style style = this._owner.Theme.CurrentTime.Clone();
			style.Border = new Thickness(style.Border.Left, 0, style.Border.Right, style.Border.Bottom);
			this._now = new TextElement(style);
			this._now.Left = 3;
			this._now.Width = this.Width - 3;
			this._now.Height = 12;
			this.Parent.Children.Add(this._now);
		}

		/// <summary>
		/// Keeps the marker's 3-pixel inset when the ruler moves horizontally.
		/// </summary>
		internal void SetNowPosition(int horizontalOffset)
		{
			if (this._now != null)
				this._now.Left = horizontalOffset + 3;
		}
		#endregion overrides

		#region helpers
		
		/// <summary>
		/// Builds the hour, minute and closing-row styles from the theme's ruler style, then
		/// measures text to fix column widths, the ruler width and the minimum appointment height.
		/// </summary>
		protected override void Calculate()
		{
			#region style
			// calculate styles
			Style = this._owner.Theme.TimeRuler.Clone();
			Thickness padding = this.Style.Padding;
			this.Style.Padding = new Thickness(padding.Left, 0, padding.Right, 0);

			this._sHour = this._owner.Theme.TimeRuler.Clone();
			Thickness border = this._sHour.Border;
			this._sHour.Padding = new Thickness(4, padding.Top, 4, Math.Max(0, padding.Bottom - 2));

			this._sLastHour = this._sHour.Clone();
			this._sLastHour.Border = new Thickness(0, border.Top, 0, border.Bottom); // hide left and right borders

			this._sMinute = this._sHour.Clone();
			this._sMinute.Padding = new Thickness(2, Math.Max(0, padding.Top - 2), 2, padding.Bottom);
			this._sMinute.VerticalAlignment = global::C1.Framework.Alignment.Near;
			this._sMinute.HorizontalAlignment = global::C1.Framework.Alignment.Center;
			this._sMinute.Font = this._owner.Theme.TimeRulerMinutesFont;

			this._sLastMinute = this._sMinute.Clone();
			this._sLastMinute.Border = new Thickness(0, border.Top, border.Right, border.Bottom); // hide left border

			// Minutes is the minute component of TimeScale, so a whole-hour scale, with component
			// 0, also leaves hour cells with only a top border.
			if (_calendarInfo.TimeScale.Minutes <= 30)
				this._sHour.Border = new Thickness(0, border.Top, 0, 0);

			// Minute cells get a bottom line only when the theme asks for it or the scale's minute
			// component exceeds 30.
			this._sMinute.Border = new Thickness(0, border.Top, border.Right, (_owner.Theme.ShowMinuteLine || this._calendarInfo.TimeScale.Minutes > 30) ? 1 : 0); // hide bottom border

			#region calculate width / height
			// Measures with a Graphics for the owner's window; "20" sizes a two-digit hour, and
			// the minutes column fits the AM designator, or "m0" when the culture has none.
			using (Graphics g = Graphics.FromHwnd(this._owner.Handle))
			{
				// first reserve space for hours column
				Size size = new TextElement(this._sHour).Measure(g, "20");
				this._hoursWidth = size.Width + 8;
				// At least 21 pixels, or the hour text height plus vertical padding if larger.
				this._appointmentMinHeight = Math.Max(21, size.Height + padding.Height);
				// then for minutes. Width is defined as max possible width. i.e. with designators
				size = new TextElement(this._sMinute).Measure(g, string.IsNullOrEmpty(this._am) ? "m0" : _am);
				this._minutesWidth = size.Width + 4;
				// sum up to get width of the ruler
				Width = this._hoursWidth + this._minutesWidth + padding.Width + border.Width;
			}
			#endregion calculate width / height

			#endregion style
		}

		/// <summary>
		/// Wheel input scrolls the slot panel.
		/// </summary>
		public override bool OnMouseWheel(System.Windows.Forms.MouseEventArgs e)
		{
			return this._slotsPanel.OnMouseWheel(e);
		}

		/// <summary>
		/// The slot area fills the parent below the header, and the grids are at least that tall so
		/// short content still fills the view; after a layout the panel is set back to the
		/// DayView's stored scroll position.
		/// </summary>
		internal override void SetSlotsSize(int contentSize)
		{
			int parentHeight = this.Parent.Height - this.Rows[0].Height;
			this.Rows[1].Height = parentHeight;
			this._hoursGrid.Height = this._minutesGrid.Height = this._slotsGrid.Height = Math.Max(contentSize, parentHeight);
			if (this.IsDirty)
			{
				Layout();
				this._slotsPanel.ScrollPosition = new Point(0, ((DayView)this.Parent).ScrollPosition);
			}
		}
		#endregion helpers
	}
}
