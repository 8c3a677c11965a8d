/*
 * Builds the header pieces of the schedule views. CalendarTitle is a one-row, two-column grid.
 * Column 0 shows a group's HTML caption, and for the Office2007 and Office2016 tab styles column 1
 * shows a Triangle tab edge. Its Refresh keeps both parts highlighted while the group is selected.
 * DayTitle shows one date in a full or a short format and in an ordinary or a selected style, and
 * clicking it asks the schedule to show that date. DayCell stacks DayTitle and DayElement children
 * into one cell of a WeekMonthGrid, swaps in the grid's today styles for the current date, and in
 * week cells flagged as weekend holds two consecutive days.
 */
namespace C1.Win.Schedule.UI
{
    using C1.Framework;
    using C1.Framework.Html;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Title for group view.
    /// </summary>
	internal class CalendarTitle : GridPanel
    {
        private C1Schedule _scheduler;
        private ScheduleGroupItem _group;
        /// <summary>
        /// Null unless the tab style is Office2007 or Office2016; Layout and Refresh test it to
        /// know whether the triangle column is in use.
        /// </summary>
        private Triangle _tr;
		private C1.Framework.Html.HtmlElement _title;

        /// <summary>
        /// Uses the full-width tab style, so the title gets no triangle and fills the row.
        /// </summary>
        internal CalendarTitle(string html, ScheduleGroupItem ownerGroup, Style style, Style rulerStyle)
			: this(html, ownerGroup, style, rulerStyle, GroupTabStyle.FullWidth)
		{ }

        internal CalendarTitle(string html, ScheduleGroupItem ownerGroup, Style style, Style rulerStyle, GroupTabStyle tabStyle)
            : base(1, 2)
        {
            this.HitTestable = true;
            this._group = ownerGroup;
            this._scheduler = _group.Scheduler;
            this.RightToLeft = _scheduler.RightToLeft == System.Windows.Forms.RightToLeft.Yes;
            this.Style = new Style();
            // The panel background takes rulerStyle's back color, while the title and the triangle
            // each get their own Clone of style.
            this.Style.BackColor = rulerStyle.BackColor;

            Style s = style.Clone();

			// Only these two tab styles draw the slanted tab edge; for every other style column 1
			// is collapsed to zero width.
			if (tabStyle == GroupTabStyle.Office2007 || tabStyle == GroupTabStyle.Office2016)
			{
				this._tr = new Triangle(style.Clone(), this.RightToLeft); // triangle
				this[0, 1].Element = _tr;

				this._title = new C1.Framework.Html.HtmlElement(s, this.RightToLeft); // title
			}
			else
			{
				this._title = new C1.Framework.Html.HtmlElement(s, this.RightToLeft);
				this.Columns[1].Width = 0;
			}

            this._title.Connected = true;
            this._title.Html = html;
            this[0, 0].Element = _title;
            // Sets the initial hot state from the group's current selection.
            Refresh();
        }

		/// <summary>
		/// Worked case with a triangle: Width 200 and a title that lays out 80 wide give a title
		/// width of 92 (12 pixels of slack) and 108 pixels for the triangle column; a 250-wide
		/// title is capped at 199, leaving the triangle column 1 pixel.
		/// </summary>
		public override void Layout(Graphics g)
        {
            if (Width > 0)
            {
                if (_tr == null)
                {
                    Columns[0].Width = Width;
                }
                else
                {
                    Rows[0].Width = -1; // like auto-size
                    _title.Layout(g);
                    _title.SetWidth(Math.Min(_title.Width + 12, Width - 1));
					this.Columns[1].Width = Width - (_title.Width); // all space bust right side
                }
            }
			if (this.Height > 0 && _scheduler.ViewType == ScheduleViewEnum.TimeLineView)
			{
				// only for timeline view
				this._title.Height = this.Height;
			}
            // Runs after the column widths and title height are set, so the base grid lays out
            // with them.
            base.Layout(g);
        }

        /// <summary>
        /// Check if it is active, draw it inverted.
        /// </summary>
        internal void Refresh()
        {
            // if group has been changed, this element has to be marked as dirty.
            bool changed = _title.IsHot != _group.IsSelected;
            // changed has to be computed before this assignment; afterwards both values always
            // match and the element would never be marked dirty.
            _title.IsHot = _group.IsSelected;
            if (_tr != null)
                _tr.IsHot = _group.IsSelected;

            if (changed)
                SetDirty(true);
        }
    }

    /// <summary>
    /// Draws a right triangle whose legs are min(Height - 3, Width) pixels, filled with the back
    /// brush and outlined with the border brush, above a 3-pixel strip; left to right the slope
    /// runs from top-left down to bottom-right, and right to left it is mirrored and anchored to
    /// the right edge.
    /// </summary>
    class Triangle : Element
    {
        private bool _rightToLeft;

        internal Triangle(Style style, bool rightToLeft)
			: base(style)
		{
            this._rightToLeft = rightToLeft;
            // Starts un-highlighted; CalendarTitle.Refresh sets IsHot from the group's selection.
            SetFlags(ElementFlags.Hot, false);
        }

        public override void RenderContent(Graphics g, Rectangle r)
        {
            if (r.Width <= 0 || r.Height <= 0)
                return;

            int x = r.Left;
            int y = r.Top;
            // Example: Height 20 and Width 30 give a 17-pixel triangle; Math.Max keeps it at 1
            // when Height is 3 or less.
            int width = Math.Max(1, Math.Min(Height - 3, Width));
            int left = this._rightToLeft ? r.Right - width + 1 : x;

            using (Pen pen = new Pen(this.RenderStyle.BorderBrush, 1))
            {
                if (width > 1)
                {
                    // The bottom 3 pixels are kept for the strip filled and outlined below the
                    // triangle.
                    int bottom = r.Bottom - 3;
                    int custLeft = left + width - 1;
                    Brush backColorBrush = RenderStyle.BackBrushProvider.GetBrush(r);
                    if (backColorBrush != null)
                    {
                        if (_rightToLeft)
                        {
                            g.FillPolygon(backColorBrush, new Point[]{
                 new Point(left, bottom), 
                 new Point(custLeft, y), 
                 new Point(custLeft, bottom)});
                        }
                        else
                        {
                            g.FillPolygon(backColorBrush, new Point[]{
                 new Point(left, y), 
                 new Point(left, bottom), 
                 new Point(custLeft, bottom)});
                        }
                        // Fills the strip under the triangle across the whole element width.
                        g.FillRectangle(backColorBrush, x, bottom, Width, 3);
                    }
                    if (_rightToLeft)
                    {
                        // Right to left: the slope, the bottom line from the cell's left edge to
                        // the triangle, and a short vertical edge on the left down to the bottom.
                        g.DrawLine(pen, left - 1, bottom, custLeft, y);
                        g.DrawLine(pen, r.Left, bottom, left, bottom);
                        g.DrawLine(pen, r.Left, bottom, r.Left, r.Bottom);
                    }
                    else
                    {
                        // Left to right: the slope, the bottom line from the triangle to the right
                        // edge, and a short vertical edge on the right down to the bottom.
                        g.DrawLine(pen, left - 1, y, custLeft, bottom);
                        g.DrawLine(pen, custLeft, bottom, r.Right - 1, bottom);
                        g.DrawLine(pen, r.Right - 1, bottom, r.Right - 1, r.Bottom);
                    }
                }
                else
                {
                    // A 1-pixel triangle is drawn as a single vertical line at the left edge.
                    g.DrawLine(pen, x, y, x, r.Bottom);
                }
            }
        }
    }

    /// <summary>
    /// Day title can be with month and day of week.
    /// </summary>
    internal class DayTitle : ValueElement
    {
        private bool _fullDate = true;
        protected DateTime _day;
        /// <summary>
        /// Styles swapped by Selected; Selected compares by reference, so it is true only while
        /// Style is this exact activeDay instance.
        /// </summary>
        private Style _ordinal;
        private Style _checked;
        private System.Globalization.CultureInfo _culture;
        private bool _shorteningDates;
        private string _shortFormat;

        /// <summary>
        /// Passes no shortening, so FullDate starts true and shortFormat is used only if FullDate
        /// is later set false.
        /// </summary>
        internal DayTitle(Style dayName, Style activeDay, DateTime day, System.Globalization.CultureInfo culture, 
            string shortFormat = "%d") : this(dayName, activeDay, day, culture, false, shortFormat)
        { }

        internal DayTitle(Style dayName, Style activeDay, DateTime day, System.Globalization.CultureInfo culture, 
            bool shorteningDates, string shortFormat)
            : base(dayName, day.ToString(dayName.Format, culture))
        {
            // These fields are assigned before FullDate below because its setter reads _day,
            // _culture, _shorteningDates and _shortFormat.
            this._shortFormat = shortFormat;
            this._day = day;
            this._ordinal = dayName;
            this._checked = activeDay;
            this._culture = culture;
            this._shorteningDates = shorteningDates;
            // With shortening only the first day of a month shows the full date; other days show
            // shortFormat (the first constructor defaults it to "%d", the day number alone).
            if (shorteningDates)
                FullDate = this._day.Day == 1;
            else
                FullDate = true;
            this.Focusable = true;
            this.HitTestable = true;
            this.ShowFocusRectangle = false;
        }

        public DateTime Date
        {
            get { return this._day; }
        }

        public bool Selected
        {
            get { return (this.Style == _checked); }
            set
            {
                if (value)
                    Style = _checked;
                else
                    Style = _ordinal;
            }
        }

        public bool FullDate
        {
            get { return _fullDate; }
            set
            {
                _fullDate = value;
                if (value)
                {
                    string pattern = Utils.ParseDateFormatIntoDatePattern(Style.Format, _culture).Trim();
                    if (_shorteningDates)
                    {
                        // Away from January 1 the year letters are removed along with a comma or
                        // date separator left at either end, so "MMMM d, yyyy" becomes "MMMM d";
                        // January 1 keeps the year.
                        if (_day.Day != 1 || _day.Month != 1)
                        {
                            string sep = _culture.DateTimeFormat.DateSeparator;
                            pattern = pattern.Replace("y", "").Trim();
                            pattern = pattern.Replace("Y", "").Trim();
                            if (pattern.EndsWith(",") || pattern.EndsWith(sep))
                                pattern = pattern.Remove(pattern.Length - 1, 1).Trim();
                            if (pattern.StartsWith(",") || pattern.StartsWith(sep))
                                pattern = pattern.Remove(0, 1).Trim();
                        }
                    }
                    Value = _day.Date.ToString(pattern, _culture);
                }
                else
                    Value = _day.Date.ToString(_shortFormat, this._culture);
            }
        }

        /// <summary>
        /// Shows the clicked date in the schedule before the base click handling; HostControl must
        /// be a ScheduleView or the cast throws.
        /// </summary>
        public override void OnClick(EventArgs e)
        {
            ((ScheduleView)HostControl).Schedule.ShowDates(_day);

            base.OnClick(e);
        }
    }

    /// <summary>
    /// Cell for week or month view.
    /// </summary>
    class DayCell : DockPanel
    {
        WeekMonthGrid _grid;
        /// <summary>
        /// When true the cell holds two consecutive days, stacked as title, day, next title, next
        /// day.
        /// </summary>
        bool _weekend;
        private System.Globalization.CultureInfo _culture;

        /// <summary>
        /// Week cells never use the alternate styles and never shorten dates.
        /// </summary>
        internal static DayCell CreateWeekCell(WeekMonthGrid owner, DateTime day, bool weekend, System.Globalization.CultureInfo culture)
        {
            return new DayCell(owner, day, weekend, false, null, null, false, culture, "");
        }

        /// <summary>
        /// Month cells are never weekend cells, always shorten dates, and may use the alternate
        /// ordinal styles.
        /// </summary>
        internal static DayCell CreateMonthCell(WeekMonthGrid owner, DateTime day, bool alternate,
            Style titleOrdinalAlternate, Style dayOrdinalAlternate, System.Globalization.CultureInfo culture, string shortFormat)
        {
            return new DayCell(owner, day, false, alternate, titleOrdinalAlternate, dayOrdinalAlternate, true, culture, shortFormat);
        }

        private DayCell(WeekMonthGrid owner, DateTime day, bool weekend, bool alternate,
            Style titleOrdinalAlternate, Style dayOrdinalAlternate, bool shorteningDates, 
            System.Globalization.CultureInfo culture, string shortFormat)
        {
            _grid = owner;
            _weekend = weekend;
            _culture = culture;
            // The alternate branch always holds a single day; two-day stacking happens only in the
            // ordinary branch.
            if (alternate)
            {
                AddChild(CreateDayTitle(day, titleOrdinalAlternate, _grid.TitleSelected, shorteningDates, shortFormat), DockStyle.Top);
                AddChild(CreateDayElement(day, dayOrdinalAlternate, _grid.DaySelected), DockStyle.Fill);
            }
            else
            {
                AddChild(CreateDayTitle(day, _grid.TitleOrdinal, _grid.TitleSelected, shorteningDates, shortFormat), DockStyle.Top);
                if (_weekend)
                {
                    AddChild(CreateDayElement(day, _grid.DayOrdinal, _grid.DaySelected), DockStyle.Top);
                    // The second title and the fill element belong to the following day.
                    day = day.AddDays(1);
                    AddChild(CreateDayTitle(day, _grid.TitleOrdinal, _grid.TitleSelected, shorteningDates, shortFormat), DockStyle.Top);
                }
                AddChild(CreateDayElement(day, _grid.DayOrdinal, _grid.DaySelected), DockStyle.Fill);
            }
        }

        private DayTitle CreateDayTitle(DateTime day, Style styleOrdinal, Style styleSelected, bool shorteningDates, string shortFormat)
        {
            DayTitle t;
            // Today's date overrides the given styles, alternate ones included, with the grid's
            // today styles.
            if (day.Date == System.DateTime.Today)
            {
                t = new DayTitle(_grid.TitleToday, _grid.TitleTodaySelected, day, _culture, shorteningDates, shortFormat);
            }
            else
            {
                t = new DayTitle(styleOrdinal, styleSelected, day, _culture, shorteningDates, shortFormat);
            }
            return t;
        }

        private DayElement CreateDayElement(DateTime day, Style styleOrdinal, Style styleSelected)
        {
            if (day.Date == System.DateTime.Today)
            {
                return DayElement.CreateDayElement(_grid._owner, _grid.ScheduleGroup, _grid.DayToday, _grid.DayTodaySelected, day, _grid._highlightStatus, true);
            }
            return DayElement.CreateDayElement(_grid._owner, _grid.ScheduleGroup, styleOrdinal, styleSelected, day, _grid._highlightStatus, true);
        }

        /// <summary>
        /// Cells out of view skip layout. Weekend example with a row height of 100 and a header of
        /// 20: title 0-20, first day 20-50, second title 50-70, and the fill element takes the rest
        /// of the content, so the first day with its header fills exactly half the row.
        /// </summary>
        protected override void LayoutChildren(System.Drawing.Graphics g)
        {
            if (!((ScheduleView)HostControl).IsInView(this))
                return;

            // Every child is marked dirty before it receives new bounds.
            foreach (Element e in Children)
                e.SetDirty();

            Rectangle r = ContentBounds;
            Rectangle t = r;
            t.Height = _grid._owner._dayHeaderHeight;
            Children[0].SetBounds(g, t);

            r.Y += t.Height;
            r.Height -= t.Height;
            if (_weekend)
            {
                t = r;
                t.Height = _grid._owner._rowHeight / 2 - _grid._owner._dayHeaderHeight;
                Children[1].SetBounds(g, t);

                r.Y += t.Height;
                r.Height -= t.Height;

                t = r;
                t.Height = _grid._owner._dayHeaderHeight;
                Children[2].SetBounds(g, t);

                r.Y += t.Height;
                r.Height -= t.Height;
            }

            // The last child, the fill day element, takes whatever height remains.
            Children[Children.Count - 1].SetBounds(g, r);
        }

        // The grid lays a cell out before it places it, while the cell is not in view yet and LayoutChildren returns; the
        // dock panel then places the children, the first weekend day at its own height: half the row, header included.
        protected override void AlignChildren(System.Drawing.Graphics g)
        {
            if (_weekend)
                Children[1].SetHeight(_grid._owner._rowHeight / 2 - _grid._owner._dayHeaderHeight);
            base.AlignChildren(g);
        }
    }
}
