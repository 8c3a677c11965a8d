/*
 * Builds and lays out the calendar grid for one schedule group. The constructor takes the
 * calendar, theme and palette from the owning view. When the grid has more than one row and the
 * schedule is grouped, it also builds the group title and the side border cells for the chosen
 * group tab style. Derived grids supply appointment placement, selection and hit-testing through
 * the abstract members, while this base tracks the appointment elements. CreateExtras adds
 * previous and next navigation panels to the view, RefreshExtras shows them and gives them target
 * dates, and LayoutExtras positions them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using C1.Win.Schedule.Localization;
using C1.Framework;
using C1.Schedule;
using System.Collections.Generic;
namespace C1.Win.Schedule.UI {
	internal abstract class BaseGrid : GridPanel {
		protected C1Schedule _schedule;
		internal BaseView _owner;
		protected CalendarInfo _ci;
		/// <summary>
		/// Appointment elements placed in this grid; one appointment can own several elements. An
		/// empty list is what makes the navigation panels visible.
		/// </summary>
		protected List<AppElement> _appointments = new List<AppElement>();
		internal bool _highlightStatus;
		protected NavigateLeftPanel _left;
		protected NavigateRightPanel _right;
		/// <summary>
		/// Day cells keyed by date; ClearSlotsAndAppHost casts every value to DayElement, so only
		/// day elements belong here.
		/// </summary>
		protected SortedList<DateTime, CoveredElement> _visibleDays;
		protected Palette _palette;
		protected ScheduleTheme _theme;
		/// <summary>
		/// Built only for grouped schedules with more than one row; otherwise it and _title stay
		/// null.
		/// </summary>
		protected Style _sTitle;
		protected CalendarTitle _title;

		protected AppHost _appHost;
		protected UniformGrid _slotsGrid;

		public BaseObject Owner { get; private set; }
		internal ScheduleGroupItem ScheduleGroup { get; set; }

		/// <summary>
		/// ownerGroup must not be null, because its Owner and PaletteColor are read first. The
		/// palette is refreshed from the theme before any style is taken from it.
		/// </summary>
		internal BaseGrid(BaseView owner, int rows, int cols, ScheduleGroupItem ownerGroup)
			: base(rows, cols) {
			ScheduleGroup = ownerGroup;
			Owner = ownerGroup.Owner;
			UniformColumnWidths = false;
			UniformRowHeights = false;

			_owner = owner;
			_schedule = _owner.Schedule;
			_ci = _schedule.CalendarInfo;
			_theme = _owner.Theme;
			_palette = _theme.Palettes[ownerGroup.PaletteColor];
			_palette.UpdateStyles(_theme);
			_highlightStatus = _theme.HighlightDayStatus;

			Style = new Style();
			Style.BackColor = _palette.MonthViewGridHeader.BackColor;

		    // A single-row grid has no title row, so setup stops before the border columns are
		    // touched.
		    if (rows <= 1) 
                return;

			// The first and last columns serve as side borders; they stay at width 0 unless the
			// Office2007 (width 3) or Office2016 (width 1) branch below widens them.
			Columns[0].Width = Columns[cols - 1].Width = 0;
			if(_schedule.IsGrouped) {
				if (_theme.GroupTabStyle == GroupTabStyle.Office2007) {
					// The owner's own color is used only when it is set and not transparent;
					// otherwise the palette's title colors apply.
					if (Owner != null && !PlatformIndependenceHelper.IsEmptyColor(Owner.Color) && Owner.Color != Color.Transparent) {
						_sTitle = Palette.GetPaletteStyle(_palette.CalendarTitle, Owner.Color, _theme.Header.BackColor, Owner.Color);
					} else {
						_sTitle = Palette.GetPaletteStyle(_palette.CalendarTitle, _palette.GetTitleBackground(), _theme.Header.BackColor, _palette.GetTitleBorder());
					}
					_sTitle.Corners = new Corners(3, 0, 0, 0);
					_sTitle.Border = new Thickness(1, 1, 0, 0);
					_sTitle.GradientMode = GradientMode.HorizontalCenter;
					_sTitle.GradientBlend = new Blend(3);
					_sTitle.GradientBlend.Positions = new float[] { 0f, .5f, 1f };
					_sTitle.GradientBlend.Factors = new float[] { .8f, .1f, 0f };
				} else {
					if (Owner != null && !PlatformIndependenceHelper.IsEmptyColor(Owner.Color) && Owner.Color != Color.Transparent) {
						_sTitle = Palette.GetPaletteStyle(_palette.CalendarTitle, Owner.Color, Color.Empty, _palette.GetTitleBorder());
					} else {
						_sTitle = Palette.GetPaletteStyle(_palette.CalendarTitle, _palette.GetTitleBackground(), Color.Empty, _palette.GetTitleBorder());
					}
					if (_theme.GroupTabStyle == GroupTabStyle.Office2016) {
						_sTitle.Font = _theme.NavigationPane.Font;
						_sTitle.Border = new Thickness(1, 1, 0, 0);
					}
				}
				_sTitle.Padding = new Thickness(4);
				_sTitle.HorizontalAlignment = Alignment.Center;
				_sTitle.VerticalAlignment = Alignment.Top;
				Palette.ContrastStyleForeground(_sTitle);
				// The hot style is copied after the foreground contrast is set, so it keeps the
				// same text color but gets a bold font.
				_sTitle.Hot = _sTitle.Clone();
				if (_sTitle.Font != null) {
					_sTitle.Hot.Font = new Font(_sTitle.Font, FontStyle.Bold);
				}
				// Handlers may replace both the style and the tab style, so the layout below
				// branches on e.GroupTabStyle, not the theme value, and the title HTML comes from
				// the event.
				BeforeGroupHeaderFormatEventArgs e = new BeforeGroupHeaderFormatEventArgs(ScheduleGroup, _sTitle, _theme.GroupTabStyle);
				_schedule.OnBeforeGroupHeaderFormat(e);
				_sTitle = e.Style;
				if (e.GroupTabStyle == GroupTabStyle.Office2007) {
					Style titleStyle = _sTitle.Clone();
					titleStyle.Border = new Thickness(1, 0, 0, 0);
					titleStyle.Corners = new Corners(0);
					titleStyle.GradientMode = GradientMode.None;
					titleStyle.VerticalAlignment = Alignment.Stretch;
					// Office2007: column 0 gets a left-border strip and the last column a shadow
					// strip, each spanning every row below the title, which itself spans all
					// columns.
					this[1, 0].Element = new ValueElement(titleStyle, "");
					this[1, 0].RowSpan = rows - 1;
					Style shadow = titleStyle.Clone();
					shadow.Corners = new Corners(0);
					shadow.Border = new Thickness(0, 0, 1, 0);
					this[1, cols - 1].Element = new ValueElement(shadow, "");
					this[1, cols - 1].RowSpan = rows - 1;
					_title = new CalendarTitle(e.Html, ScheduleGroup, _sTitle, _theme.Header, e.GroupTabStyle);
					this[0, 0].Element = _title;
					this[0, 0].ColSpan = cols;
					Columns[0].Width = Columns[cols - 1].Width = 3;
				} else if (e.GroupTabStyle == GroupTabStyle.Office2016) {
					_title = new CalendarTitle(e.Html, ScheduleGroup, _sTitle, _theme.Header, e.GroupTabStyle);
					this[0, 0].Element = _title;
					this[0, 0].ColSpan = cols;
					Columns[0].Width = Columns[cols - 1].Width = 1;
				} else {
					// Other tab styles place the title over the inner columns only (column 1,
					// spanning cols - 2) with the time ruler style, leaving the border columns at
					// width 0.
					_title = new CalendarTitle(e.Html, ScheduleGroup, _sTitle, _theme.TimeRuler, e.GroupTabStyle);
					this[0, 1].Element = _title;
					this[0, 1].ColSpan = cols - 2;
				}
			}
		}
		internal void UpdateGroup() {
			if (_title != null) {
				_title.Refresh();
			}
			// A group that is no longer selected drops its slot selection.
			if (!ScheduleGroup.IsSelected) {
				ClearSelection();
			}
		}
		internal abstract void PositionAppointments();
		internal abstract void ScrollTimeIntoView(DateTime time);
		internal abstract void ClearSelection();
		internal abstract DateTime? GetLastSelectedInterval();

		/// <summary>
		/// Removes the element from both the visual host and the tracking list; the public
		/// RemoveAppointmentElement also lets the owner view clean it up.
		/// </summary>
		protected virtual void RemoveAppointmentElementInternal(AppElement app) {
			_appHost.Remove(app);
			_appointments.Remove(app);
		}
		
		internal virtual void RefreshAppointmentElement(AppElement el) {
			el.Refresh();
			// The whole grid is repositioned after one element refreshes.
			this.PositionAppointments();
		}
		
		/// <summary>
		/// Collects every element of appointment a, sorted with AppElement.Compare; returns an
		/// empty list when there are none.
		/// </summary>
		internal List<AppElement> this[Appointment a] {
			get {
				List<AppElement> res = new List<AppElement>();
				foreach (AppElement app in _appointments) {
					if (app.Appointment == a) {
						res.Add(app);
					}
				}
				res.Sort(AppElement.Compare);
				return res;
			}
		}

		protected bool ContainsAppointment(Appointment app) {
			foreach (AppElement el in _appointments) {
				if (app == el.Appointment) {
					return true;
				}
			}
			return false;
		}
		internal void RemoveAppointmentElement(AppElement app) {
			RemoveAppointmentElementInternal(app);
			_owner.CleanUpAppointmentElement(app);
		}

		/// <summary>
		/// Empties only the tracking list; the elements stay in _appHost until ClearSlotsAndAppHost
		/// runs.
		/// </summary>
		internal void ClearAppointments() {
			_appointments.Clear();
		}
		internal virtual void ClearSlotsAndAppHost(bool allChildren) {
			if (_visibleDays != null) {
				foreach (CoveredElement cov in _visibleDays.Values) {
					((DayElement)cov).ClearAppointments();
				}
			}
			_appHost.Clear(allChildren);
		}

		protected void CreateExtras() {
			if (_theme.ShowNavigationPanels) {
				CultureInfo ci = _ci.CultureInfo;
				TextDirection direction = TextDirection.Horizontal;
				// Japanese, Chinese and Korean cultures, and right-to-left layout, draw the panel
				// text vertically.
				if (ci.TwoLetterISOLanguageName == "ja" || ci.TwoLetterISOLanguageName == "zh" ||
					ci.TwoLetterISOLanguageName == "ko" || this.RightToLeft)
					direction = TextDirection.Vertical;
				Style style = _palette.NavigationPane;
				// In right-to-left layout the left panel means "Next" and the right panel means
				// "Previous", so their initial dates swap as well.
				if (this.RightToLeft) {
					_left = new NavigateLeftPanel(style, Strings.NavigationElements.Item("Next", ci), direction, DateTime.MaxValue);
					_right = new NavigateRightPanel(style, Strings.NavigationElements.Item("Previous", ci), direction, DateTime.MinValue);
				} else {
					_left = new NavigateLeftPanel(style, Strings.NavigationElements.Item("Previous", ci), direction, DateTime.MinValue);
					_right = new NavigateRightPanel(style, Strings.NavigationElements.Item("Next", ci), direction, DateTime.MaxValue);
				}
				_left.RightToLeft = _right.RightToLeft = false;
				_owner.Children.Add(_left);
				_owner.Children.Add(_right);
				using (var g = Graphics.FromHwnd(_owner.Owner.Handle)) {
					var size = _left.Measure(style, g, "MM");
					// Panel width is the height of "MM" plus padding, border and 2. For example, a
					// height of 13, padding 4 and border 2 give 21.
					_right.Width = _left.Width = size.Height + style.Padding.Height + style.Border.Height + 2;
				}
				RefreshExtras();
			}
		}
		internal void RefreshExtras() {
			// Does nothing until CreateExtras has created the panels.
			if (_right == null) {
				return;
			}
			_right.Visible = _left.Visible = _appointments.Count == 0;
			if (_right.Visible) {
				DayCollection days = _owner._scheduleDays;
				DateList DateList = days.BoldedDates;
				// Walks forward over bolded dates after the view's last date until a day holds an
				// appointment of this group's owner under the GroupBy key. The walk stops there or
				// when the date reaches DateTime.MaxValue.
				DateTime next = DateList.GetNextDate(_owner.LastDate);
				string key = _schedule.GroupBy;
				bool res = false;
				while (next < DateTime.MaxValue) {
					foreach (Appointment app in ((Day)days[next]).Appointments) {
						if (app.IsGroupMember(Owner, key)) {
							res = true;
							break;
						}
					}
					if (res) {
						break;
					}
					next = DateList.GetNextDate(next);
				}
				// Same search backwards from the view's first date, stopping at DateTime.MinValue.
				DateTime prev = DateList.GetPreviousDate(_owner.FirstDate);
				res = false;
				while (prev > DateTime.MinValue) {
					foreach (Appointment app in ((Day)days[prev]).Appointments) {
						if (app.IsGroupMember(Owner, key)) {
							res = true;
							break;
						}
					}
					if (res) {
						break;
					}
					prev = DateList.GetPreviousDate(prev);
				}
				// Dates outside the calendar's range become MaxValue or MinValue; in right-to-left
				// layout the left panel receives the next date.
				if (this.RightToLeft) {
					_left.Date = next > _ci.LastDate ? DateTime.MaxValue : next;
					_right.Date = prev < _ci.FirstDate ? DateTime.MinValue : prev;
				} else {
					_right.Date = next > _ci.LastDate ? DateTime.MaxValue : next;
					_left.Date = prev < _ci.FirstDate ? DateTime.MinValue : prev;
				}
				LayoutExtras();
			}
		}
		internal virtual bool LayoutExtras() {
			int realHeight;
			int realTop;
			Rectangle bounds = _owner.Owner.Bounds;
			realHeight = bounds.Height;
			// Returns false without changes when the panels are absent or hidden, or the control
			// has zero height.
			if (_left == null || !_left.Visible || realHeight == 0) {
				return false;
			}
			Point p = _owner.GetScrollOrigin();
			realTop = p.Y;
			// Each panel gets a third of the height and sits a third of the way down the area
			// below the scroll origin, minus the scroll offset. For example, a height of 300,
			// origin 30 and scroll 0 give height 100 and top 30 + 270/3 = 120.
			_right.Height = _left.Height = realHeight / 3;
			_right.Top = _left.Top = realTop + (realHeight - realTop) / 3 - _owner.Owner.ScrollPosition.Y;
			_right.Left = Left + Columns[0].Width + _slotsGrid.Left + _slotsGrid.Width - _right.Width;
			_left.Left = Left + Columns[0].Width + _slotsGrid.Left;
			return true;
		}
		internal virtual int GetValidPosition(int position) {
			return position;
		}
		internal virtual void EnsureVisibleTime(TimeSpan time) {
		}
		
		/// <summary>
		/// Subtracts the two border widths and the optional fixed column; counting then starts at
		/// column 2 instead of 1. Each visible inner column gets the integer share, and the last
		/// visible one takes the remainder. For example, 100 minus 2×3 is 94, minus a fixed 20 is
		/// 74; three visible columns get 24 each and the last gets 74 - 48 = 26.
		/// </summary>
		internal void SetColumnsWidth(int totalWidth, int fixedColumnIndex, int fixedColumnWidth) {
			int cols = Columns.Count;
			totalWidth -= Columns[0].Width * 2;
			int start = 1;
			if (fixedColumnIndex >= 0) {
				Columns[fixedColumnIndex].Width = fixedColumnWidth;
				totalWidth -= fixedColumnWidth;
				start++;
			}
			int visCols = 0;
			for (int i = start; i < cols - 1; i++) {
				if (Columns[i].Visible) {
					visCols++;
				}
			}
			int width = totalWidth / visCols;
			for (int i = start; i < cols - 2; i++) {
				if (Columns[i].Visible) {
					Columns[i].Width = width;
				}
			}
			for (int i = cols - 2; i >= start; i--) {
				if (Columns[i].Visible) {
					Columns[i].Width = totalWidth - (visCols - 1) * width;
					break;
				}
			}
		}
		/// <summary>
		/// Requires a title, so it applies only to grouped grids with more than one row.
		/// </summary>
		internal Size LayoutTitle(Graphics g) {
			_title.Layout(g);
			return _title.Size;
		}
		/// <summary>
		/// Hit-tests the slots grid, then climbs the parent chain to the nearest CoveredElement or
		/// DayTitle; returns null when neither is found.
		/// </summary>
		protected Element GetSlot(Point location) {
			Element res = _slotsGrid.HitTest(location);
			while (res != null) {
				if (res is CoveredElement || res is DayTitle) {
					return res;
				}
				res = res.Parent;
			}
			return null;
		}
		internal abstract AppElement CreateAppointmentElement(Appointment app, DateTime start, DateTime end);

		internal abstract Element GetSlotAtPoint(Point location);
	}

}
