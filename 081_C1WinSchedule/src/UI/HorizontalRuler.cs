/*
 * Draws the time ruler across the top of the timeline view. Its slot column holds a scrollable
 * three-row grid: row 0 combines a top-days strip and the hour labels, row 1 holds minute ticks
 * and row 2 holds day captions, with one column per time slot or per day. Calculate derives styles
 * and row heights from the theme, the constructor builds the cells, and SetSlotsSize sizes the
 * columns from the content width. Refresh fills the hour and minute labels of visible cells, moves
 * the current-time marker made by CreateNow, and keeps each day caption in view while scrolling.
 * GetTime and GetNextSlot map positions and times back to slot start times.
 */
namespace C1.Win.Schedule.UI
{
    using C1.Framework;
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    internal class HorizontalRuler : TimeRulerBase
    {
        /// <summary>
        /// Set by Calculate; the hours and minutes heights are 0 when the time scale is exactly one
        /// day.
        /// </summary>
        int _hoursHeight;
        int _minutesHeight;
        int _daysHeight;

        UniformGrid _hoursGrid;
        UniformGrid _minutesGrid;
        UniformGrid _daysGrid;
		/// <summary>
		/// One column per day, sized like _daysGrid; columns after the first carry a 2-pixel left
		/// border that marks day boundaries in the hours row.
		/// </summary>
		UniformGrid _topDaysGrid;

        //styles
        Style _sFirstHour;
        Style _sDay;
        Style _sDayText;
        Style _sUp;

        /// <summary>
        /// slots holds boundary times, so slots.Count - 1 slot columns are built, column i starting
        /// at slots[i]; the heights and styles used here are the ones Calculate sets.
        /// </summary>
        internal HorizontalRuler(TimeLineView owner, List<DateTime> slots, bool showWorkTimeOnly)
            : base(owner, slots, 1, 3, showWorkTimeOnly)
        {
            // Column 0 is a fixed 10-pixel margin that SetSlotsSize subtracts, column 1 is an
            // empty bordered element, and column 2 holds the scrolling slots panel.
            Columns[0].Width = 10;
            Style s = _owner.Theme.TimeLine.Clone();
            s.Border = new Thickness(0, 0, 2, 1);
            s.BackColor = Color.Transparent;
            s.GradientMode = GradientMode.None;
            s.BackImage = null;
            this[0, 1].Element = new Element(s);

            _slotsGrid = new GridPanel(3, 1);
            _hoursGrid = new UniformGrid(1, slots.Count - 1);
            _hoursGrid.Height = _hoursHeight;
            _hoursGrid.Style = new Style();
            _hoursGrid.Style.Padding = new Thickness(0, owner.Theme.TimeLineRuler.Padding.Top, 0, 0);
            _minutesGrid = new UniformGrid(1, slots.Count - 1);
            _minutesGrid.Height = _minutesHeight;
            _daysGrid = new UniformGrid(1, _ownerView.DayCount);
            _daysGrid.Height = _daysHeight;
			_topDaysGrid = new UniformGrid(1, _ownerView.DayCount);
			BasePanel pnStack = new BasePanel();
			pnStack.Children.Add(_topDaysGrid);
			pnStack.Children.Add(_hoursGrid);
            _slotsGrid[0, 0].Element = pnStack;
            _slotsGrid[1, 0].Element = _minutesGrid;
            _slotsGrid[2, 0].Element = _daysGrid;
            Style sly = _owner.Theme.TimeLineRuler.Clone();
            sly.Border = new Thickness(0);
            sly.Padding = new Thickness(0);
            _slotsPanel.Style = sly;
            _slotsPanel.Height = _slotsGrid.Height = Height;
            _slotsPanel.ContentElement = _slotsGrid;
            this[0, 2].Element = _slotsPanel;

            // build slots
            for (int i = 0; i < slots.Count - 1; i++)
            {
                // A slot whose minute component is 0 starts an hour and gets _sFirstHour with its
                // top border; other slots use the borderless _sHour.
                Style styleHour = (slots[i].TimeOfDay.Minutes % 60 == 0) ? _sFirstHour : _sHour;
                Style styleMinutes = _sMinute;
                if (i > 0)
                {
                    // At a change of date the hour and minute styles are cloned and given a
                    // 2-pixel left border for the day boundary, leaving the shared styles
                    // unchanged.
                    if (slots[i - 1].Date != slots[i].Date)
                    {
                        styleHour = styleHour.Clone();
                        styleMinutes = _sMinute.Clone();
                        styleHour.Border = new Thickness(2, styleHour.Border.Top,
                            styleHour.Border.Right, styleHour.Border.Bottom);
                        styleMinutes.Border = new Thickness(2, styleMinutes.Border.Top,
                            styleMinutes.Border.Right, styleMinutes.Border.Bottom);
                    }
                }

                // Each hour cell holds two text elements: the hour text and a smaller top-aligned
                // one that Refresh fills with minutes or the AM/PM designator.
                GridPanel pnHour = new GridPanel(styleHour, 1, 2);
                pnHour[0, 0].Element = new TextElement(_sHour);
                pnHour[0, 1].Element = new TextElement(_sUp);
                _hoursGrid[0, i].Element = pnHour;
                _minutesGrid[0, i].Element = new BasePanel(styleMinutes);
            }

            BasePanel pnDay = new BasePanel(_sDay);
            string format = _owner.Theme.TimeLine.Format;
            pnDay.Children.Add(new TextElement(_sDayText, _ownerView._days[0].ToString(format, _calendarInfo.CultureInfo)));
            _daysGrid[0, 0].Element = pnDay;

            // From the second day on, the days row and the top-days strip get a 2-pixel left
            // border; the strip's cells have no top or bottom border.
            Style sD11 = _sDay.Clone();
            Style sD12 = _sDay.Clone();
            sD11.Border = new Thickness(2, 0, sD11.Border.Right, 0);
            sD12.Border = new Thickness(2, sD12.Border.Top, sD12.Border.Right, sD12.Border.Bottom);
            for (int i = 1; i < _daysGrid.Columns.Count; i++)
            {
                this._topDaysGrid[0, i].Element = new Element(sD11);
                pnDay = new BasePanel(sD12);
                pnDay.Children.Add(new TextElement(_sDayText, _ownerView._days[i].ToString(format, _calendarInfo.CultureInfo)));
                _daysGrid[0, i].Element = pnDay;
            }

            Refresh();
        }

        internal override void Refresh()
        {
            Rectangle viewBounds = _owner.GetBounds(_slotsPanel);
            // Nothing is done until the slots panel has a width.
            if (viewBounds.Width == 0)
                return;

            string tpattern = Utils.ParseTimeFormatIntoTimePattern(_owner.Theme.TimeLineRuler.Format,
                _calendarInfo.CultureInfo);
            // isFirst stays false until the first visible slot gets a label; until then every slot
            // uses the pattern, afterwards only whole-hour slots do.
            bool isFirst = false;
            DateTime dt = this._slots[0].Date;
            TimeSpan lastTs = TimeSpan.Zero;
            for (int i = 0; i < _minutesGrid.Columns.Count; i++)
            {
                // lastTs restarts at zero for each new day, so the first slot of a day always
                // counts as a gap below.
                if (this._slots[i].Date != dt)
                {
                    lastTs = new TimeSpan(0); // reset
                    dt = this._slots[i].Date;
                }
                TimeSpan ts = _slots[i].TimeOfDay;
                GridPanel gr = (GridPanel)_hoursGrid[0, i].Element;
                string h = "", m = "";
                string curpattern = !isFirst || ((ts.Minutes % 60) == 0) ? tpattern : "";
                bool use12 = !string.IsNullOrEmpty(_am) && curpattern.EndsWith("t");
                if (!string.IsNullOrEmpty(curpattern))
                {
                    Rectangle grRect = _owner.GetBounds(gr);
                    grRect.Intersect(viewBounds);
                    // Only cells whose visible part is more than 10 by 10 pixels get text; the
                    // others are set to empty text.
                    if (grRect.Width > 10 && grRect.Height > 10)
                    {
                        h = GetHourString(ts, curpattern, use12).ToLower();
                        m = GetMinuteString(ts, curpattern, use12).ToLower();
                        if (!isFirst)
                        {
                            isFirst = true;
                            // On the first labeled slot in 12-hour mode the minute text becomes
                            // the AM/PM designator.
                            if (use12)
                                m = (ts.TotalHours < 12 ? _am : _pm).ToLower();
                        }
                        // A gap larger than the time scale also shows the designator, for example
                        // a day's first slot at 8:00 after the reset to zero with a 30-minute
                        // scale.
                        if ((use12) && (ts.Subtract(lastTs) > this._calendarInfo.TimeScale))
                            m = (ts.TotalHours < 12 ? _am : _pm).ToLower();
                    }
                }
                // lastTs advances on every slot, labeled or not.
                lastTs = ts;
                ((TextElement)gr[0, 0].Element).Text = h;
                ((TextElement)gr[0, 1].Element).Text = m;
            }

            int left = _slotsPanel.ScrollPosition.X;
            int cw = _slotsPanel.ContentElement.ContentBounds.Width;
            int w = _slotsPanel.ContentBounds.Width;
            if (_now != null)
            {
                // The marker is hidden first and shown again only when the current local time
                // falls inside a slot in range.
                _now.Visible = false;
                DateTime timeNow = DateTime.UtcNow.ToLocalTime(); // get system time
                if (timeNow >= MinTime && timeNow < MaxTime)
                {
                    // A miss returns the complement of the insertion index, so ~index - 1 is the
                    // last slot starting before now, or -1 when none does.
                    int index = _slots.BinarySearch(timeNow);
                    if (index < 0)
                        index = ~index - 1;

                    if (index >= 0 && _slots[index] <= timeNow)
                    {
                        // A time between one slot's end and the next slot's start leaves the
                        // marker hidden.
                        if (_slots[index].Add(_ownerView.TimeScale) >= timeNow)
                        {
                            GridColumn rgCol = _minutesGrid.Columns[index];
                            if (RightToLeft)
                            {
                                int nowleft = _minutesGrid.Left;
                                _now.Left = nowleft + rgCol.Left + rgCol.Width - rgCol.Bounds.Width * (int)timeNow.Subtract(_slots[index]).TotalMinutes / (int)_ownerView.TimeScale.TotalMinutes - (cw + left - w);
                                // Right to left, the offset is measured back from the column's
                                // right edge; the marker shows only strictly between the minutes
                                // grid's left and w, and is narrowed where it would pass w.
                                if (_now.Left < w && _now.Left > nowleft)
                                {
                                    if (_now.Left + 12 > w)
                                        _now.Width = w - _now.Left;
                                    else
                                        _now.Width = 12;
                                    _now.Visible = true;
                                }
                            }
                            else
                            {
                                int nowleft = Columns[2].Left;
                                // The offset inside the column is width * elapsed minutes / scale
                                // minutes in integer math: a 60-pixel column, a 30-minute scale
                                // and 15 minutes elapsed give 30, and the - 12 makes the 12-pixel
                                // marker end at that point.
                                _now.Left = nowleft - 12 + rgCol.Left + left + rgCol.Bounds.Width * (int)timeNow.Subtract(_slots[index]).TotalMinutes / (int)_ownerView.TimeScale.TotalMinutes;
                                if (_now.Left + 12 >= nowleft)
                                {
                                    _now.Width = 12;
                                    _now.Visible = true;
                                    // A marker partly left of the slots column is clipped: its
                                    // left edge moves to the column start and its width shrinks by
                                    // the overhang.
                                    if (_now.Left < nowleft)
                                    {
                                        _now.Width = _now.Left + 12 - nowleft;
                                        _now.Left = nowleft;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Day captions are repositioned so a day partly scrolled out of view keeps its caption
            // at the visible edge.
            if (cw > 0)
            {
                if (RightToLeft)
                {
                    for (int i = 0; i < _daysGrid.Columns.Count; i++)
                    {
                        Element daye = _daysGrid[0, i].Element;
                        Element e = daye.Children[0];
                        // A day crossing left + cw gets its caption pinned 5 pixels inside that
                        // edge; otherwise the caption is right-aligned 5 pixels from the day's
                        // right edge.
                        if (daye.Bounds.Right > (left + cw) && daye.Bounds.Left < (left + cw))
                            e.Location = new Point(left + cw - daye.Bounds.Left - e.Width - 5, 0);
                        else
                            e.Location = new Point(daye.Bounds.Width - e.Width - 5, 0);
                    }
                }
                else
                {
                    for (int i = 0; i < _daysGrid.Columns.Count; i++)
                    {
                        Element daye = _daysGrid[0, i].Element;
                        Element e = daye.Children[0];
                        // -left serves as the scrolled-away offset: a day that starts before it
                        // and extends past it by more than the caption width gets its caption at
                        // the visible left edge; otherwise the caption sits 5 pixels in.
                        if (daye.Left < -left && daye.Bounds.Right > -left + e.Width)
                            e.Location = new Point(-left - daye.Bounds.Left, 0);
                        else
                            e.Location = new Point(5, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Points left of the slot column map to the first slot's date at midnight. Otherwise the
        /// point is shifted into content coordinates using the view's scroll position, and the hour
        /// columns are scanned; both edges are inclusive, so a shared edge maps to the earlier
        /// slot, and a point past every column gives DateTime.MinValue.
        /// </summary>
        internal override DateTime GetTime(Point point)
        {
            if (point.X < this.Columns[2].Left)
                return this.Slots[0].Date;
            int left = point.X - this.Columns[2].Left - ((SlotsView)_ownerView).ScrollPosition;
            GridColumnCollection columns = this._hoursGrid.Columns;
            for (int i = 0; i < _slots.Count - 1; i++)
            {
                if (left >= columns[i].Left && left <= columns[i].Bounds.Right)
                    return this.Slots[i];
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Parent must be set, since the marker joins the parent's children rather than the
        /// ruler's. With a one-day scale _hoursHeight is 0 and the marker takes the days row
        /// height; otherwise it spans the hours and minutes rows less 4 pixels.
        /// </summary>
        internal override void CreateNow()
        {
            Style s = _owner.Theme.CurrentTimeVertical;

            _now = new C1.Framework.TextElement(s);
            _now.Top = Rows[0].Top + 3;
            _now.Width = 12;
            _now.Height = _hoursHeight == 0 ? _daysHeight : _hoursHeight + _minutesHeight - 4;
            Parent.Children.Add(_now);
        }

        /// <summary>
        /// Example with slots 8:00, 8:30, 9:00, 9:30 (three slot columns): next from 8:30 gives
        /// 9:00, next from 9:00 stays at 9:00, the last slot start, and previous from 8:00 stays at
        /// 8:00. A time not in the list starts from its insertion index, the first later slot.
        /// </summary>
        internal DateTime GetNextSlot(DateTime item, bool next)
        {
            int i = _slots.BinarySearch(item);
            if (i < 0)
                i = ~i;

            if (next)
            {
                if (i < _slots.Count - 2)
                    return _slots[i + 1];
                else
                    return _slots[_slots.Count - 2];
            }
            else
            {
                if (i > 0)
                    return _slots[i - 1];
                else
                    return _slots[0];
            }
        }

        /// <summary>
        /// Hour, first-hour and minute styles share a transparent background, top padding 0 and
        /// bottom padding 2; the theme border is split so first-hour cells draw left, top and right
        /// edges and minute cells draw left, right and bottom edges.
        /// </summary>
        protected override void Calculate()
        {
            _sHour = _owner.Theme.TimeLineRuler.Clone();
            _sHour.BackColor = Color.Transparent;
            _sHour.GradientMode = GradientMode.None;
            _sHour.BackImage = null;
            _sHour.VerticalAlignment = Alignment.Center;
            Thickness bo = _sHour.Border;
            Thickness pd = _sHour.Padding;
            _sHour.Padding = new Thickness(pd.Left, 0, pd.Right, 2);
            _sHour.Border = new Thickness(0);
            _sFirstHour = _sHour.Clone();
            _sFirstHour.Border = new Thickness(bo.Left, bo.Top, bo.Right, 0);
            _sMinute = _sHour.Clone();
            _sMinute.Border = new Thickness(bo.Left, 0, bo.Right, bo.Bottom);
            _sMinute.HorizontalAlignment = Alignment.Center;

            // _sDay takes the timeline style with the ruler's fore color and side border colors, a
            // 1-pixel bottom border and 5 pixels of left padding.
            _sDay = _owner.Theme.TimeLine.Clone();
            _sDay.BackColor = Color.Transparent;
            _sDay.GradientMode = GradientMode.None;
            _sDay.BackImage = null;
            _sDay.HorizontalAlignment = Alignment.Center;
            _sDay.ForeColor = _owner.Theme.TimeLineRuler.ForeColor;
            _sDay.BorderEdges.Right = _sDay.BorderEdges.Left = _owner.Theme.TimeLineRuler.BorderColor;
            _sDay.Border = new Thickness(bo.Left, 0, bo.Right, 1);
            _sDay.Padding = new Thickness(5, 3, 0, 3);

            _sDayText = _sDay.Clone();
            _sDayText.Border = new Thickness(0);

            _sUp = _sHour.Clone();
            _sUp.Border = new Thickness(0);
            _sUp.Padding = new Thickness(0);
            _sUp.Font = _owner.Theme.TimeRulerMinutesFont;
            _sUp.VerticalAlignment = Alignment.Top;
            // Text heights are measured on a Graphics made from the owner's window handle with the
            // sample "220"; appointments get at least 21 pixels.
            using (Graphics g = Graphics.FromHwnd(_owner.Handle))
            {
                Size s = new TextElement(_sHour).Measure(g, "220");
                _appointmentMinHeight = Math.Max(21, s.Height);
                // A time scale of exactly one day drops the hours and minutes rows, leaving the
                // day captions plus half their padding.
                if (_ownerView.TimeScale.TotalDays == 1)
                {
                    _hoursHeight = 0;
                    _minutesHeight = 0;
                    s = new TextElement(_sDayText).Measure(g, "220");
                    _daysHeight = s.Height + _sDay.Padding.Height + _sDay.Border.Height;
                    Height = _daysHeight + _sDay.Padding.Height / 2;
                }
                else
                {
                    // Otherwise the hours row is text height plus twice the padding and border
                    // plus 8, and the minutes row is the theme's bottom padding plus the minute
                    // bottom border, a thin tick strip.
                    _hoursHeight = s.Height + _sHour.Padding.Height * 2 + _sHour.Border.Height * 2 + 8;
                    _minutesHeight = pd.Bottom + _sMinute.Border.Bottom;
                    s = new TextElement(_sDayText).Measure(g, "220");
                    _daysHeight = s.Height + _sDay.Padding.Height + _sDay.Border.Height;
                    Height = _hoursHeight + _minutesHeight + _daysHeight;
                }
            }
        }

        public override bool OnMouseWheel(System.Windows.Forms.MouseEventArgs e)
        {
            // Wheel input is passed to the slots panel to scroll it.
            return _slotsPanel.OnMouseWheel(e);
        }

        /// <summary>
        /// Width of slots.
        /// </summary>
        internal override void SetSlotsSize(int contentSize)
        {
            // The 10 is column 0's width; the slots column fills the rest of the parent, while the
            // grids widen to contentSize when it is larger, which lets the panel scroll.
            int w = Parent.Width - Columns[1].Width - 10;
            Columns[2].Width = w;
            _slotsGrid.Width = _hoursGrid.Width = _minutesGrid.Width = Math.Max(contentSize, w);

            GridPanel p = _slotsGrid;
            int ww = (int)p.Width;
            int d = _daysGrid.Columns.Count;
            if (d > 1)
            {
                int s = (_slots.Count - 1);
                // Integer division first rounds the width down to a multiple of the slot count,
                // then splits it by day: width 1000, 48 slots and 2 days give 1000 / 48 = 20, 20 *
                // 48 = 960 and 960 / 2 = 480, a whole multiple of width / s.
                int f = (int)p.Width / s * s / d;
                for (int c = 0; c < d - 1; c++)
                {
					var topColumn = _topDaysGrid.Columns[c];
					_daysGrid.Columns[c].Width = ww = f;
					topColumn.Width = ww;
                }

				var topColumn2 = _topDaysGrid.Columns[d - 1];
				// The last day takes what the days grid width leaves after the others, absorbing
				// the rounding; the top-days strip mirrors every width.
				_daysGrid.Columns[d - 1].Width = ww = _daysGrid.Width - f * (d - 1);
				topColumn2.Width = ww;
            }

            // Re-layout happens only when dirty, then the slots panel scroll is aligned with the
            // parent, which must be a TimeLineView for the cast.
            if (IsDirty)
            {
                Layout();
                _slotsPanel.ScrollPosition = new Point(((TimeLineView)Parent).ScrollPosition, 0);
            }
        }       
    }
}
