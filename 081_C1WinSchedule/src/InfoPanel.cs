/*
 * Builds the header strip shown above the schedule. It docks date browse buttons, a title, a group
 * navigation bar, an optional theme image and a selected-dates label into one DockPanel. Nothing
 * shows until Schedule is assigned: Refresh then reads styles, symbols and visibility from the
 * owner's Theme, sizes the control to its tallest line plus 8 pixels, and formats the owner's
 * SelectedDates. Button clicks are forwarded to the owner's navigation methods, and focus goes
 * back to the owner's view. A right-to-left change re-docks the children in mirrored order and
 * swaps the date button increments before refreshing.
 */
using System;
using System.Collections.Generic;
using C1.Framework;
using System.Globalization;
using C1.Win.Schedule.UI;
using C1.Schedule;
using C1.Win.ScheduleCore;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.Schedule
{
    internal class InfoPanel : XView
    {
        /// <summary>
        /// Set through Schedule; the click handlers use it without a null check, so it must be
        /// assigned before the panel can receive clicks.
        /// </summary>
        private C1Schedule _owner;
        /// <summary>
        /// Root element of the control; LayoutChildrenWithDirection clears and refills its
        /// children.
        /// </summary>
        private DockPanel _pan;

        private TextElement _title;
        private TextElement _dates;
        private ImageElement _im;
        /// <summary>
        /// The constructor's -1 and 1 are only initial values; LayoutChildrenWithDirection
        /// reassigns both increments on every layout pass.
        /// </summary>
        private ShapedBrowseButton _left, _right;
        private StackPanel _dateNavPanel, _groupNavPanel;
        

        internal InfoPanel()
        {
            ShowToolTips = false;
            ScrollBars = ScrollBars.None;
            AutoSizeElement = AutoSizeElement.Both;
            // The whole element tree is built once here; later code only re-docks it or restyles
            // it.
            Element = _pan = new DockPanel();

            _left = new ShapedBrowseButton(new Style(), -1);
            _right = new ShapedBrowseButton(new Style(), 1);

			Style sss = new Style();
			sss.VerticalAlignment = Alignment.Center;

			_dateNavPanel = new StackPanel(sss, true);
            // The space-only text elements pad the date buttons apart from each other and from the
            // panel edges.
            _dateNavPanel.Children.Add(new TextElement("    "));
            _dateNavPanel.Children.Add(_left);
            _dateNavPanel.Children.Add(new TextElement("   "));
            _dateNavPanel.Children.Add(_right);
            _dateNavPanel.Children.Add(new TextElement("    "));

            _left.BrowseButtonClick += new EventHandler<BrowseButtonClickEventArgs>(DateBrowseButtonClick);
            _right.BrowseButtonClick += new EventHandler<BrowseButtonClickEventArgs>(DateBrowseButtonClick);
			
            // Placeholder only; Refresh replaces it with Theme.TitleText.
            _title = new TextElement(" Calendar");

			// The style is cloned so the padding and border set on this panel do not change the
			// date navigation panel, which shares sss.
			_groupNavPanel = new StackPanel(sss.Clone(), true);
			_groupNavPanel.Style.Padding = new Thickness(4, 0);
            // The six group buttons carry increments -10000, -100, -1, 1, 100 and 10000.
            // GroupBrowseButtonClick replaces ±100 with the owner's GroupPageSize and passes the
            // others unchanged. Refresh enables a button by the sign of its increment.
            BrowseButton b = new BrowseButton(new Style(), '9', -10000);
            b.BrowseButtonClick += new EventHandler<BrowseButtonClickEventArgs>(this.GroupBrowseButtonClick);
            _groupNavPanel.Children.Add(b);
            b = new BrowseButton(new Style(), '7', -100);
            b.BrowseButtonClick += new EventHandler<BrowseButtonClickEventArgs>(this.GroupBrowseButtonClick);
            _groupNavPanel.Children.Add(b);
            b = new BrowseButton(new Style(), -1);
            b.BrowseButtonClick += new EventHandler<BrowseButtonClickEventArgs>(this.GroupBrowseButtonClick);
            _groupNavPanel.Children.Add(b);
            b = new BrowseButton(new Style(), 1);
            b.BrowseButtonClick += new EventHandler<BrowseButtonClickEventArgs>(this.GroupBrowseButtonClick);
            _groupNavPanel.Children.Add(b);
            b = new BrowseButton(new Style(), '8', 100);
            b.BrowseButtonClick += new EventHandler<BrowseButtonClickEventArgs>(this.GroupBrowseButtonClick);
            _groupNavPanel.Children.Add(b);
            b = new BrowseButton(new Style(), ':', 10000);
            b.BrowseButtonClick += new EventHandler<BrowseButtonClickEventArgs>(this.GroupBrowseButtonClick);
            _groupNavPanel.Children.Add(b);

            _im = new ImageElement();
            _im.Style = new Style();
            _im.Style.Padding = new Thickness(4);
            _im.Style.ImageAlignment = ImageAlignment.TopCenter;
            _im.Style.ImageScaling = ImageScaling.Shrink;

            _dates = new TextElement("");

			// Must run after every element exists, because it docks all of them.
			LayoutChildrenWithDirection();
        }

		/// <summary>
		/// Clearing first lets this run again on each RightToLeft change without docking the same
		/// children twice.
		/// </summary>
		private void LayoutChildrenWithDirection()
        {
			if (_pan.Children.Count > 0)
            {
                _pan.Children.Clear();
            }

			// The right-to-left branch mirrors each Left and Right dock. It swaps the increments
			// so the same button objects step the other way once their sides are flipped.
			if (this.RightToLeft == RightToLeft.No)
            {
                _left.Increment = -1;
                _right.Increment = 1;
                // The group panel's border sides change along with the side the panel is docked
                // to.
                _groupNavPanel.Style.Border = new Thickness(1, 0, 0, 1);
				_pan.AddChild(_dateNavPanel, DockStyle.Left);
				_pan.AddChild(_title, DockStyle.Left);
				_pan.AddChild(_groupNavPanel, DockStyle.Right);
				_pan.AddChild(_im, DockStyle.Right);

				// Docked last with Fill, so the date text takes whatever width the other elements
				// leave.
				_pan.AddChild(_dates, DockStyle.Fill);
            }
            else
            {
                _left.Increment = 1;
                _right.Increment = -1;
                _groupNavPanel.Style.Border = new Thickness(0, 0, 1, 1);

				_pan.AddChild(_dateNavPanel, DockStyle.Right);
				_pan.AddChild(_title, DockStyle.Right);

				_pan.AddChild(_groupNavPanel, DockStyle.Left);
				_pan.AddChild(_im, DockStyle.Left);

				_pan.AddChild(_dates, DockStyle.Fill);
            }
        }

		/// <summary>
		/// Gets or sets the theme to be used to render the Schedule.
		/// </summary>
		internal ScheduleTheme Theme
		{
			// The theme is held by the owner; assigning here keeps nothing and only makes the
			// panel reread the owner's theme through Refresh.
			get
			{
				return _owner.Theme;
			}
			set
			{
				Refresh();
			}
		}

        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        internal C1Schedule Schedule
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
            }
        }

        /// <summary>
        /// For example, with GroupPageSize 3, the button with increment 100 becomes
        /// NavigateToScheduleGroup(3).
        /// </summary>
        private void GroupBrowseButtonClick(object sender, BrowseButtonClickEventArgs e)
        {
            int inc = e.Increment;
            if (inc == -100)
            {
                inc = -_owner.GroupPageSize;
            }
            else if (inc == 100)
            {
                inc = _owner.GroupPageSize;
            }
            _owner.NavigateToScheduleGroup(inc);
            _owner.View.Focus();
        }

        /// <summary>
        /// An increment of 0 jumps to today; any other value moves the view by that many steps.
        /// Refresh afterwards updates the date text.
        /// </summary>
        private void DateBrowseButtonClick(object sender, BrowseButtonClickEventArgs e)
        {
            if (e.Increment == 0)
            {
                _owner.GoToDate(DateTime.Today);
            }
            else
            {
                _owner.View.Navigate(e.Increment);
            }
            Refresh();
            _owner.View.Focus();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Marks the element tree dirty before the base handler so layout is recomputed at the
            // new size.
            Element.SetDirty();
            base.OnSizeChanged(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Refresh does nothing while the panel is hidden, so it has to run again once the
            // panel becomes visible.
            Refresh();
        }

        public override void  Refresh()
        {
            if (_owner != null && Theme != null && Visible)
            {
                _owner.SetChildCursor(this);
				
                _pan.Style = Theme.Header;
                _title.Text = Theme.TitleText;
                _title.Style = Theme.Title;
                // Cloned so the right-to-left alignment flip below does not change the theme's
                // shared Info style.
                _dates.Style = Theme.Info.Clone();
                if (RightToLeft == RightToLeft.Yes)
                {
                    if (_dates.Style.HorizontalAlignment == C1.Framework.Alignment.Left)
                    {
                        _dates.Style.HorizontalAlignment = C1.Framework.Alignment.Right;
                    }
                    else if (_dates.Style.HorizontalAlignment == C1.Framework.Alignment.Right)
                    {
                        _dates.Style.HorizontalAlignment = C1.Framework.Alignment.Left;
                    }
                }
                _dateNavPanel.Visible = Theme.ShowBrowseButtons;
                // The group bar appears only when the owner allows it and some group items are
                // hidden. For example, 3 visible items out of 5 show it.
                _groupNavPanel.Visible = _owner.ShowGroupNavigation && _owner.VisibleGroupItems.Count < _owner.GroupItems.Count;

                if (_dateNavPanel.Visible)
                {
                    _right.Style = _left.Style = Theme.Button;
                    if (Theme.ImagePrevious == null)
                    {
                        _left.Text = Theme.SymbolPrevious.ToString();
                    }
                    else
                    {
                        _left.Image = Theme.ImagePrevious;
                    }
                    if (Theme.ImageNext == null)
                    {
                        _right.Text = Theme.SymbolNext.ToString();
                    }
                    else
                    {
                        _right.Image = Theme.ImageNext;
                    }
                    _left.Round = _right.Round = Theme.RoundBrowseButtons;
                }

                if (_groupNavPanel.Visible)
                {
					_groupNavPanel.Style.BorderColor = Theme.Common.BorderColor;
					// A private copy of the theme's button style, made flat and transparent, is
					// shared by all group buttons.
					Style b = Theme.Button.Clone();
					b.BackColor = b.BackColor2 = Color.Transparent;
					b.GradientMode = GradientMode.None;
					// If the theme has no hover style, one is made from the copy with the month
					// day header's selected background.
					if (b.Hot == null)
					{
						b.Hot = b.Clone();
						b.Hot.BackColor = Theme.Palette.MonthDayHeaderSelected.BackColor;
					}
					b.Hot.Font = b.Font = new Font("Webdings", 10);
					
					b.Hot.Border = b.Border = new Thickness(0);
					b.Hot.Margins = b.Margins = new Thickness(0);
					b.Hot.Padding = b.Padding = new Thickness(0);
					
					b.Indent = 0;
					b.VerticalAlignment = C1.Framework.Alignment.Center;

					bool slot1 = false, slot2 = false;
					IList<ScheduleGroupItem> visible = _owner.VisibleGroupItems, all = _owner.GroupItems;
					// With no visible groups this returns from Refresh at once. The height, date
					// text, image and base.Refresh below are then skipped.
					if (visible.Count == 0)
					{
						// Do not process empty group collections
						return;
					}
					// slot1 becomes true if any checked item comes before the first visible one.
					// For example, with all = A,B,C,D,E, visible = C,D and B checked, slot1 is
					// true. If E is unchecked, slot2 stays false.
					int index = all.IndexOf(visible[0]);
					if (index > 0)
					{
						for (int i = index - 1; i >= 0; i--)
						{
							if (all[i].IsChecked)
							{
								slot1 = true;
								break;
							}
						}
					}
					index = all.IndexOf(visible[visible.Count - 1]);
					if (index < all.Count - 1)
					{
						for (int i = index + 1; i < all.Count; i++)
						{
							if (all[i].IsChecked)
							{
								slot2 = true;
								break;
							}
						}
					}
					// Buttons with a positive increment move toward later groups, so they follow
					// slot2; the others follow slot1.
					foreach (BrowseButton bb in _groupNavPanel.Children)
					{
						BrowseButton btn = bb;
						btn.Enabled = btn.Increment > 0 ? slot2 : slot1;
						bb.Style = b;
					}

                }

                // The sample text "MM" measures one line in each style. For example, title 16,
                // dates 14 and button 20 give height 20, so the panel becomes 28 pixels tall.
                using (Graphics g = Graphics.FromHwnd(this.Handle))
                {
                    Size s = _title.Measure(Theme.Title, g, "MM");
                    Size ds = _dates.Measure(Theme.Header, g, "MM");

                    int height = Math.Max(s.Height, ds.Height);

                    if (_dateNavPanel.Visible)
                    {
                        Size s2 = new TextElement(Theme.Button).Measure(g, "MM");
                        height = Math.Max(height, s2.Height);
                        _pan.SetDirty(true);
                    }
                    // The height is assigned only when it differs, so an unchanged height does not
                    // raise another size change.
                    if (Height != height + 8)
                    {
                        Height = height + 8;
                        _title.SetDirty(true);
                    }
                }

                // The theme's Info format is converted to a date pattern for the calendar culture.
                // If that yields nothing, "MMMM d, yyy" is used.
                string datesFormat = _owner.Theme.Info.Format;
                datesFormat = Utils.ParseDateFormatIntoDatePattern(datesFormat, _owner.CalendarInfo.CultureInfo).Trim();
                if (string.IsNullOrEmpty(datesFormat))
                {
                    datesFormat = "MMMM d, yyy";
                }

                string dates = string.Empty;
                // One selected date is formatted directly. Several use only the first and last
                // dates, in the full day form except in MonthView.
                if (_owner.SelectedDates.Length != 0)
                {
                    if (_owner.SelectedDates.Length == 1)
                    {
                        dates = _owner.SelectedDates[0].ToString(datesFormat, _owner.CalendarInfo.CultureInfo);
                    }
                    else
                    {
                        dates = GetDateRangeString(_owner.SelectedDates[0], 
                            _owner.SelectedDates[_owner.SelectedDates.Length - 1], 
                            datesFormat,
                            _owner.ViewType != ScheduleViewEnum.MonthView,
                            _owner.CalendarInfo.CultureInfo
                            );
                    }
                }
                _dates.Text = dates;

                _im.Image = Theme.TitleImage;
                if (_im.Image != null)
                {
                    _im.Height = Height;
                    // The width keeps the image's aspect ratio inside the padding. For example,
                    // Height 28, padding totals of 8 each way and a 32x16 image give 8 + 20*32/16
                    // = 48.
                    _im.Width = _im.Style.Padding.Width + (Height - _im.Style.Padding.Height) * _im.Image.Width / _im.Image.Height;
                }
                _pan.Invalidate(true);
            }

            base.Refresh();
        }

        /// <summary>
        /// Full mode drops the parts that start and end share. For example, "MMMM d, yyyy" with
        /// both dates in the same month: fs becomes "MMMM d" and format becomes "d, yyyy", giving
        /// "March 3 - 9, " followed by the year. Non-full mode first removes the day parts, giving
        /// "MMMM yyyy". That yields "March - April" plus the year across months, or only the end
        /// month and year within one month.
        /// </summary>
        private static string GetDateRangeString(DateTime start, DateTime end, string format, bool full, CultureInfo culture)
        {
            var dateSeparator = culture.DateTimeFormat.DateSeparator;
            string text;
            if (full)
            {
                string fs = format;
                if (start.Year == end.Year)
                {
                    int yp = fs.IndexOf('y');
                    if (yp >= 0)
                    {
                        // When the year comes first, it is removed from the end date's format.
                        // Otherwise everything from the year onward is cut from the start date's
                        // format.
                        if (yp < fs.IndexOf('M') || yp < fs.IndexOf('d'))
                        {
                            format = format.Replace("y", "");
                            format = format.Replace("年", "");
                            format = format.Replace("г.", "");
                            format = NormalizeFormat(format, dateSeparator);
                        }
                        else
                        {
                            fs = fs.Remove(yp);
                            fs = NormalizeFormat(fs, dateSeparator);
                        }
                    }
                    if (start.Month == end.Month)
                    {
                        int mp = fs.IndexOf('M');
                        if (mp >= 0)
                        {
                            if (mp < fs.IndexOf('d'))
                            {
                                format = format.Replace("M", "");
                                format = format.Replace("月", "");
                                format = NormalizeFormat(format, dateSeparator);
                            }
                            else if (mp > fs.LastIndexOf('d'))
                            {
                                fs = fs.Remove(mp);
                                fs = NormalizeFormat(fs, dateSeparator);
                            }
                        }
                    }
                }
                // A lone "d" would be read as the standard short-date pattern, so the day number
                // is written directly; "M" is handled the same way below.
                string first = fs == "d" ? start.Day.ToString() : start.ToString(fs, culture);
                string last = format == "d" ? end.Day.ToString() : end.ToString(format, culture);
                text = first + " - " + last;
            }
            else
            {
                format = format.Replace("d", "");
                format = format.Replace("日", "");
                format = format.Replace(',', ' ').Trim();
                while (format.Contains("  "))
                    format = format.Replace("  ", " ").Trim();
                // This removes every occurrence of the separator, not only the leading one.
                if (format.StartsWith(dateSeparator))
                    format = format.Replace(dateSeparator, "");
                string fs = format = format.Trim();
                if (start.Year == end.Year)
                {
                    int yp = fs.IndexOf('y');
                    if (start.Month == end.Month)
                    {
                        // Within a single month only the end date is printed, since both dates
                        // would give the same text.
                        fs = String.Empty;
                    }
                    else if (yp >= 0)
                    {
                        if (yp < fs.IndexOf('M') || yp < fs.IndexOf('d'))
                        {
                            format = format.Replace("y", "");
                            format = format.Replace("年", "");
                            format = format.Replace("г.", "");
                            format = NormalizeFormat(format, dateSeparator);
                        }
                        else
                        {
                            fs = fs.Remove(yp);
                            fs = NormalizeFormat(fs, dateSeparator);
                        }
                    }
                }
                if (!String.IsNullOrEmpty(fs))
                {
                    string first = fs == "M" ? start.Month.ToString() : start.ToString(fs, culture);
                    string last = format == "M" ? end.Month.ToString() : end.ToString(format, culture);
                    text = first + " - " + last;
                }
                else
                {
                    text = format == "M" ? end.Month.ToString() : end.ToString(format, culture);
                }
            }
            return text;
        }

        /// <summary>
        /// Trims commas and separators left at either end after parts are removed, then collapses
        /// double spaces. For example, "MMMM d, " becomes "MMMM d".
        /// </summary>
        private static string NormalizeFormat(string format, string separator)
        {
            format = format.Trim();

            while (format.EndsWith(",") || format.EndsWith(separator))
            {
                format = format.Remove(format.Length - 1, 1).Trim();
            }

            while (format.StartsWith(",") || format.StartsWith(separator))
            {
                format = format.Remove(0, 1).Trim();
            }

            while (format.Contains("  "))
            {
                format = format.Replace("  ", " ");
            }

            return format;
        }

		/// <summary>
		/// Re-docks the children first so that Refresh restyles them in their new positions.
		/// </summary>
		protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            LayoutChildrenWithDirection();
            Refresh();
        }
	}
}
