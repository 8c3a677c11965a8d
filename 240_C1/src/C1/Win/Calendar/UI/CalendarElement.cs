/*
 * Hosts one MonthElement per displayed month plus an optional today row, keeps them in step with a
 * calendar view model and a theme provider, and arranges them in a grid. Change notifications from
 * the view model, its CalendarInfo and the theme are routed by property name. Structural changes
 * go to Update, which rebuilds the month elements. Lighter changes go to UpdateDays, UpdateStyle,
 * UpdateArrowButtons or SetDirty. Layout measures the children, works out how many months fit and
 * may trigger another Update before LayoutChildren positions the months and AlignChildren aligns
 * them and places the today row. BeginUpdate/EndUpdate batch rebuilds through a shared counter,
 * and PostInitialize performs the first build once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;
using C1.CalendarView;
using C1.CalendarView.Extensions;
using C1.CalendarView.Integration;

namespace C1.Win.Calendar.UI
{
	internal class CalendarElement : BasePanel, ICalendarElement, IDisposable, C1.Framework.Accessibility.IAccessibleElementsHolder
	{
		/// <summary>
		/// Pixel gap between month cells and before the today row; it enters every position, size
		/// and row/column count computed below.
		/// </summary>
		private const int CHILD_SPACING = 10;
		/// <summary>
		/// Kept in Children only while ShowToday is on; Update removes it and UpdateTodayRow
		/// re-appends it after the months, which AlignChildren and PlaceToday rely on by treating
		/// the last child as the today row.
		/// </summary>
		private TodayElement _today;
		private ICalendarViewModel _viewModel;
		private AltName[] _dayOfWeekNames;
		private AltName[] _monthNames;
		/// <summary>
		/// Month count requested by the view model; _realDimensions is how many are actually built,
		/// capped by what fits in the bounds.
		/// </summary>
		private int _dimensions;
		private int _realDimensions;
		/// <summary>
		/// Largest child width and height from the last Layout; every grid step uses these, so all
		/// cells share one size.
		/// </summary>
		private int _maxWidth;
		private int _maxHeight;
		private int _todayHeight;
		private int _columns;
		/// <summary>
		/// Keyed by the first date of each month range, so Values[0] is the earliest month.
		/// </summary>
		private SortedList<DateTime, MonthElement> _months;
		private bool _titleNavigation = true;
		private int _maxColumns;
		/// <summary>
		/// Nesting depth of BeginUpdate calls; Update does nothing while it is positive.
		/// </summary>
		private int _update;
		private readonly ImageWorkerService _imageWorker;
		private bool _verticalOrientationLayout;
		private CalendarThemeProvider _themeProvider;
		private DayViewModel _dayViewModel;
		/// <summary>
		/// Makes the first Layout restyle all days once.
		/// </summary>
		private bool _needRaiseDayFormatting = true;
		private CaptionProvider _captionProvider;
		private bool _initialized;       

		/// <summary>
		/// Builds no months; the first Update happens in PostInitialize, so call it after
		/// construction.
		/// </summary>
		public CalendarElement(ICalendarViewModel viewModel, DayViewModel dayModel, CalendarThemeProvider themeProvider)
		{
			Focusable = true;
			ShowFocusRectangle = false;
            HitTestable = true;
			_update = 0;
			_imageWorker = new ImageWorkerService();
            _dayViewModel = dayModel;
			Style = new Style();
			_viewModel = viewModel;
			// Raises no rebuild here because the PropertyChanged handler is subscribed only
			// afterwards.
			_viewModel.CurrentMonth = DateTime.Now;
			_months = new SortedList<DateTime, MonthElement>(1);

            _captionProvider = new CaptionProvider(_viewModel.CalendarInfo.DateHelper, "");
		    _monthNames = _captionProvider.MonthNames;

			_viewModel.PropertyChanged += ViewModel_PropertyChanged;
			_dayOfWeekNames = _viewModel.GetDayOfWeekNames();
			_viewModel.CalendarInfo.PropertyChanged += ViewModel_PropertyChanged;

            // Goes through the RealDimensions setter, which pushes the value to
            // ViewModel.RealCalendarDimensions; with no months yet it skips Update.
            RealDimensions = _dimensions = _viewModel.CalendarDimensions;
			_themeProvider = themeProvider;
			_themeProvider.PropertyChanged += _themeProvider_PropertyChanged;
			_columns = 1;
			_today = new TodayElement(_viewModel.TodayText, this) { ShowHotkey = false };
		}

        /// <summary>
        /// Performs the initial build on the first call; later calls do nothing.
        /// </summary>
        internal void PostInitialize()
        {
            if (!_initialized)
            {
                _initialized = true;
                Update();
            }
        }

		/// <summary>
		/// Nulling _viewModel makes a second call skip the unsubscription; the theme handler is
		/// detached inside the same check.
		/// </summary>
		public void Dispose()
		{
			if (_viewModel != null)
			{
				if (_viewModel.CalendarInfo != null)
				{
					_viewModel.CalendarInfo.PropertyChanged -= ViewModel_PropertyChanged;
				}
				_viewModel.PropertyChanged -= ViewModel_PropertyChanged;
				_themeProvider.PropertyChanged -= _themeProvider_PropertyChanged;
				_viewModel = null;
			}
		}

		void _themeProvider_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			Update(true);
		}

		/// <summary>
		/// Unlisted property names are ignored. Most layout-affecting names rebuild all months
		/// through Update(true), and a few only touch existing elements.
		/// </summary>
		void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "AutoSize":
					Update();
					break;
				case "PeriodSelectionType":
					foreach (MonthElement month in _months.Values)
						month.MonthNavigationElement.PopulateCaption();
					break;
				case "TodayFormat":
					UpdateTodayRow();
					break;
				case "CaptionFormat":
					// Month names are refreshed before the rebuild so the new MonthElements read
					// the new captions.
					_captionProvider.FormatString = _viewModel.CaptionFormat;
					_monthNames = _captionProvider.MonthNames;
					Update(true);
					break;
				case "Calendar":
				case "CurrentCulture":
					_dayOfWeekNames = _viewModel.GetDayOfWeekNames();
                    _captionProvider.Update();
                    _monthNames = _captionProvider.MonthNames;
					Update(true);
					break;
				case "DisabledDates":
					UpdateDays(_viewModel.CalendarInfo.DisabledDates);
					break;
				case "AnnuallyBoldedDates":
					UpdateDays(_viewModel.CalendarInfo.AnnuallyBoldedDates);
					break;
				case "BoldedDates":
					UpdateDays(_viewModel.CalendarInfo.BoldedDates);
					break;
				case "SelectedDates":
                    // With ShowSelectedDate on, a selection change rebuilds every month; otherwise
                    // only the days for the selected dates are refreshed.
                    if (ViewModel.ShowSelectedDate)
                    {
                        Update(true);
                    }
                    else
                    {
                        UpdateDays(_viewModel.CalendarInfo.SelectedDates);
                    }
					break;
				case "DayNameLength":
				case "FirstDayOfWeek":
					_dayOfWeekNames = _viewModel.GetDayOfWeekNames();
					Update(true);
					break;
				case "CalendarDimensions":
					RealDimensions = _dimensions = _viewModel.CalendarDimensions;
					Update(true);
					break;
				case "CurrentMonth":
				case "CurrentMonthDisplayOffset":
				case "ShowToday":
				case "MaxDate":
				case "MinDate":
				case "MonthTitlePosition":
				case "ShowWeekNumbers":
				case "DayTitlePosition":
					Update(true);
					break;
				case "ShowArrowButtons":
					UpdateArrowButtons();
					break;
				case "RightToLeft":
				case "RightToLeftLayout":
					UpdateRightToLeft();
					break;
				case "Styles":
				case "CalendarWeekRule":
					Update(true);
					break;
				case "WorkDays":
					UpdateStyle();
					break;
				case "VerticalOrientationLayout":
					// Only marks the panel dirty; the next Layout repositions the existing months
					// without rebuilding them.
					_verticalOrientationLayout = _viewModel.VerticalOrientationLayout;
					SetDirty();
					break;
			}
		}

		/// <summary>
		/// Picks a theme style by the dynamic style name and copies its brush, fore color and
		/// border brush into ds, returning true. Unhandled names fall through to the base. For
		/// days, the DayFormatting event is raised before the style is applied.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
		{
			Style style = null;

			if (ds.Name == "Day")
			{
				var day = ((DayElement)targetElement).Day;
				style = _dayViewModel.GetDayStyle(day);
				RaiseDayFormatting(day, style);
				ds.Border = style.Border;
			}
			if (ds.Name == "DayName")
			{
				// The title's Bottom border width is reused as a single separator line whose side
				// is chosen by DayTitlePosition.
				style = Theme.Titles.Day.GetStyle();
				ds.BackImage = style.BackImage;
				switch (_viewModel.DayTitlePosition)
				{
					case Position.Bottom:
						ds.Border = new Thickness(0, style.Border.Bottom, 0, 0);
						break;

					case Position.Left:
						ds.Border = new Thickness(0, 0, style.Border.Bottom, 0);
						break;

					case Position.Right:
						ds.Border = new Thickness(style.Border.Bottom, 0, 0, 0);
						break;

					case Position.Top:
						ds.Border = new Thickness(0, 0, 0, style.Border.Bottom);
						break;
				}
			}
			if (ds.Name == "WeekNumber")
			{
				// Week-number separators reuse the week title's Bottom border width, on a side
				// that depends on DayTitlePosition.
				style = Theme.Titles.Week.GetStyle();
				switch (_viewModel.DayTitlePosition)
				{
					case Position.Bottom:
						ds.Border = new Thickness(0, 0, style.Border.Bottom, 0);
						break;

					case Position.Left:
						ds.Border = new Thickness(0, 0, 0, style.Border.Bottom);
						break;

					case Position.Right:
						ds.Border = new Thickness(0, 0, 0, style.Border.Bottom);
						break;

					case Position.Top:
						ds.Border = new Thickness(0, 0, style.Border.Bottom, 0);
						break;
				}
			}
			if (ds.Name == "Arrow")
			{
				// Hovered arrows switch to the Hot sub-style of their direction's theme style.
				if (((ArrowElement)ds.Owner).IsNext)
				{
					style = Theme.NavigationButtons.ArrowNext.GetStyle();
					if (targetElement.IsHot)
					{
						style = style.Hot;
					}
				}
				else
				{
					style = Theme.NavigationButtons.ArrowPrevious.GetStyle();
					if (targetElement.IsHot)
					{
						style = style.Hot;
					}
				}
			}

			if (style != null)
			{
				ds.BackBrushProvider = style.BackBrushProvider;
				ds.ForeColor = style.ForeColor;
				ds.BorderBrush = style.BorderBrush;
				return true;
			}
			return base.UpdateStyle(ds, targetElement);
		}

		/// <summary>
		/// Flows month cells through ContentBounds and skips the today row, which PlaceToday
		/// positions. Each step advances by _maxWidth or _maxHeight plus spacing rather than by the
		/// element's own size, and zero-sized elements do not advance the cursor. For example, with
		/// width 500 and _maxWidth 200, the cells go to x=0 and x=210, and the third wraps because
		/// 420+200&gt;500.
		/// </summary>
		protected override void LayoutChildren(Graphics g)
		{
            if (IsDirty)
			{
				Rectangle b = ContentBounds;
				Point p = b.Location;
				int elementsInRowColumn = 0;
				var children = Children;
				if (RightToLeft)
				{
					if (_verticalOrientationLayout)
					{
						p.X += b.Width;
						foreach (Element e in children)
						{
							if (e is TodayElement)
								continue;
							// Vertical flow wraps to a new column when the next cell plus the
							// today row would pass the bottom, but it never wraps before the
							// column's first cell.
							if (p.Y + _maxHeight + CHILD_SPACING + _todayHeight > b.Height && elementsInRowColumn > 0)
							{
								elementsInRowColumn = 0;
								p.X -= (_maxWidth + CHILD_SPACING);
								p.Y = b.Y;
							}
							// In right-to-left mode the cursor marks the right edge, so the
							// element is placed at its own width to the left of it.
							e.Location = new Point(p.X - e.Width, p.Y);
							elementsInRowColumn++;
							if (e.Height > 0)
							{
								p.Offset(0, _maxHeight + CHILD_SPACING);
							}
						}	
					}
					else
					{
						p.X += b.Width;
						// right align calendars
						var x = p.X;
						foreach (Element e in children)
						{
							if (e is TodayElement)
								continue;
							// A row ends when the next cell would cross the left edge, or when
							// MaxColumns is set and the row already holds _columns cells.
							if ((elementsInRowColumn > 0 && (p.X - _maxWidth < b.X)) || (MaxColumns > 0 && elementsInRowColumn == _columns))
							{
								elementsInRowColumn = 0;
								p.Y += (_maxHeight + CHILD_SPACING);
								p.X = x;
							}
							e.Location = new Point(p.X - e.Width, p.Y);
							elementsInRowColumn++;

							if (e.Width > 0)
							{
								p.Offset(-_maxWidth - CHILD_SPACING, 0);
							}
						}	
					}					
				}
				else
				{
					foreach (Element e in children)
					{
						if (e is TodayElement)
						{
							continue;
						}		
						if (_verticalOrientationLayout)
						{
							if (p.Y + _maxHeight + CHILD_SPACING + _todayHeight > b.Height && elementsInRowColumn > 0)
							{
								elementsInRowColumn = 0;
								p.X += (_maxWidth + CHILD_SPACING);
								p.Y = b.Y;
							}
							e.Location = p;
							elementsInRowColumn++;
							if (e.Height > 0)
							{
								p.Offset(0, _maxHeight + CHILD_SPACING);
							} 
						}
						else
						{
							if ((elementsInRowColumn > 0 && (p.X + _maxWidth > b.Width)) || (MaxColumns > 0 && elementsInRowColumn == _columns))
							{
								elementsInRowColumn = 0;
								p.Y += (_maxHeight + CHILD_SPACING);
								p.X = b.X;
							}
							e.Location = p;
							elementsInRowColumn++;

							if (e.Width > 0)
							{
								p.Offset(_maxWidth + CHILD_SPACING, 0);
							}
						}
					}
				}
			}
		}

		protected override void AlignChildren(Graphics g)
		{
			// Groups months into rows (or into columns in vertical layout) by spotting a change in
			// Top or Left against the group's first element, then aligns each group. With tops 0,
			// 0 and 190, the first two months are aligned as one row and the third alone.
			if (HasChildren)
			{
				var r = ContentBounds;
				int length = Children.Count;
				if (ViewModel.ShowToday)
				{
					length = Children.Count - 1;
					// Shrinks the alignment area vertically by the today row height so months are
					// not aligned into its space.
					r.Inflate(0, -_today.Height);
				}
				var mAlignment = Theme.Common.VerticalAlignment;
				var dAlignment = Theme.Common.HorizontalAlignment;
				int elemIndex = 0;
				int mTop = Children[elemIndex].Top;
				int mLeft = Children[elemIndex].Left;
				for (int i = 0; i < length; i++)
				{
					int elemTop = Children[i].Top;
					int elemLeft = Children[i].Left;
					if (elemTop > mTop && !_verticalOrientationLayout)
					{
						AlignHorizontally(r, dAlignment, elemIndex, i - elemIndex);
						elemIndex = i;
						mTop = elemTop;
					}
					if ((elemLeft > mLeft && !RightToLeft) || (elemLeft < mLeft && RightToLeft))
					{
						if (_verticalOrientationLayout)
						{
							AlignVertically(r, mAlignment, elemIndex, i - elemIndex);
							elemIndex = i;
							mLeft = elemLeft;
						}
					}
				}
				if (_verticalOrientationLayout)
				{
					AlignVertically(r, mAlignment, elemIndex, length - elemIndex);
				}
				else
				{
					AlignHorizontally(r, dAlignment, elemIndex, length - elemIndex);
				}
				if (ViewModel.ShowToday)
				{
					PlaceToday();
				}
			}
		}
        /// <summary>
        /// Runs at most two passes. Each pass measures the children and computes how many months
        /// fit; if that differs, it sets RealDimensions and rebuilds, and the second pass
        /// re-measures the new children. Once the count is stable, it breaks early.
        /// </summary>
        public override void Layout(Graphics g)
        {
            if (_needRaiseDayFormatting)
            {
                _needRaiseDayFormatting = false;
                foreach (var month in _months.Values)
                    month.UpdateDaysStyle();
            }
			_maxWidth = _maxHeight = 0;
			int lastColumnsCount = _columns;
			for (int i = 0; i < 2; i++)
			{
				foreach (Element e in Children)
				{
					if (e.IsDirty)
					{
						e.Layout(g);
					}
					_maxHeight = Math.Max(_maxHeight, e.Height);
					_maxWidth = Math.Max(_maxWidth, e.Width);
					if (e is TodayElement)
						_todayHeight = e.Height;
				}
				var r = ContentBounds;
				if (r.Width > 0 && r.Height > 0 && _maxHeight > 0 && _maxWidth > 0)
				{
					var common = Theme.Common;
					// Vertical chrome: border, margins and padding heights plus the today row; n2
					// is the horizontal counterpart.
					int n1 = common.Border.Height + common.Margins.Height + common.Padding.Height + (ViewModel.ShowToday ? _today.Height : 0);
					int n2 = common.Border.Width + common.Margins.Width + common.Padding.Width;
					if (_viewModel.AutoSize)
					{
						// AutoSize defaults to four columns. With 6 months that gives rows=2 and
						// _columns=4; with 3 months it gives rows=1 and _columns=3. The size is
						// (cell+10) per column plus chrome.
						int columns = MaxColumns > 0 ? MaxColumns : 4;
						int rows = (_dimensions + columns - 1) / columns;
						_columns = rows > 1 ? columns : _dimensions;
						Size _size = new Size((_maxWidth + CHILD_SPACING) * _columns + n2, (_maxHeight + CHILD_SPACING) * rows + n1);

						SetSize(_size);

						// An undocked parent control is resized to match the computed size.
						if (HostControl.Parent.Dock == DockStyle.None)
						{
							HostControl.Parent.Size = _size;
						}
					}
					// With height 400, n1 40 and _maxHeight 170, the result is (400+10-40)/180 = 2
					// rows. With width 560 and _maxWidth 200, it is 570/210 = 2 columns, and each
					// result is at least 1.
					int canDisplayRows = Math.Max(1, (r.Height + CHILD_SPACING - n1) / (_maxHeight + CHILD_SPACING));
					_columns = Math.Max(1, (r.Width + CHILD_SPACING) / (_maxWidth + CHILD_SPACING));
					if (MaxColumns > 0)
					{
						_columns = Math.Min(MaxColumns, _columns);
					}
					// Two rows by two columns with 6 requested months gives 4 months actually
					// shown.
					int realDimensions = Math.Min(canDisplayRows * _columns, _dimensions);
					if ((realDimensions != _realDimensions) ||
						((lastColumnsCount != _columns) && (MaxColumns > 0)))
					{
						RealDimensions = realDimensions;
						if (_verticalOrientationLayout)
						{
							// Vertical layout needs ceiling(months/rows) columns, so 4 months in 2
							// rows gives 2 columns.
							_columns = (canDisplayRows > _realDimensions) ? 1 : (_realDimensions + canDisplayRows - 1) / canDisplayRows;
						}
						else
						{
							_columns = (_columns > _realDimensions) ? _realDimensions : _columns;
						}
						Update();
					}
					else
					{
						// The same month count with a different column count only moves the arrow
						// buttons.
						if (lastColumnsCount != _columns)
						{
							UpdateArrowButtons();
						}
						break;
					}

				}
			}
			// Every child, the today row included, is widened to the common cell width.
			foreach (var month in Children)
				month.Width = _maxWidth;

			foreach (Element e in Children)
			{
				if (e.IsDirty)
				{
					e.Layout(g);
				}
			}
			base.Layout(g);
		}

		#region MonthElement related

		/// <summary>
		/// Returns the first month whose displayed range contains the date according to the view
		/// model, or null when there is none.
		/// </summary>
		public MonthElement GetMonth(DateTime date)
		{
			return _months.Values.FirstOrDefault(x => _viewModel.IsInMonth(date, x.Month));
		}

		#endregion

		public void RaiseDayFormatting(IDay day, Style style)
		{
			ViewModel.OnDayFormatting(day, style, ThemeProvider);	
		}

		/// <summary>
		/// Ends editing on the first month title found in edit mode; cancel defaults to true.
		/// </summary>
		public void FinishEdit(bool cancel = true)
		{
			var month = _months.Values.FirstOrDefault(x => x.MonthNavigationElement.IsEditing);
			if (month != null)
				month.MonthNavigationElement.FinishEdit(cancel);
		}

		public bool IsEditing
		{
			get
			{
				return _months.Values.Where(x => x.MonthNavigationElement.IsEditing).Count() > 0;
			}
		}
		
		#region Properties
		/// <summary>
		/// Vertical space used by the today row including its gap, or 0 when it is hidden.
		/// </summary>
		internal int TodayHeight
		{
			get
			{
				if (!ViewModel.ShowToday)
				{
					return 0;
				}
				return _today.Height + CHILD_SPACING;
			}
		}

		internal int MaxHeight
		{
			get { return _maxHeight; }
		}

		internal int MaxWidth
		{
			get { return _maxWidth; }
		}

		internal int RealDimensions
		{
			get
			{
				return _realDimensions;
			}
			// Also writes the count to the view model. When months are being dropped, the month
			// that becomes last refreshes its visible days; a rebuild follows only if months
			// already exist.
			set
			{
				if (_realDimensions != value)
				{
					ViewModel.RealCalendarDimensions = _realDimensions = value;
					if (_months.Count > _realDimensions)
					{
						_months.Values[_realDimensions - 1].UpdateVisibleDays();
					}
					if (_months.Count > 0)
					{
						Update(true);
					}
				}
			}
		}
		
		internal bool TitleNavigation
		{
			get { return _titleNavigation; }
			set { _titleNavigation = value; }
		}

		public AltName[] MonthNames
		{
			get { return _monthNames; }
		}

		public ICalendarViewModel ViewModel
		{
			get { return _viewModel; }
		}

	    public CaptionProvider CaptionProvider
	    {
	        get { return _captionProvider; }
	    }

		public CalendarTheme Theme
		{
			get { return _themeProvider.CurrentTheme; }
		}

		public CalendarThemeProvider ThemeProvider
		{
			get { return _themeProvider; }
		}

		public DayViewModel DayViewModel
		{
			get { return _dayViewModel; }
		}		

		public ICalendarProperties Model
		{
			get { return _viewModel.CalendarInfo; }
		}

		#endregion

		#region ICalendarElement

		/// <summary>
		/// Zero means no column cap; changing it only marks the panel dirty for the next Layout.
		/// </summary>
		public int MaxColumns
		{
			get
			{
				return _maxColumns;
			}
			set
			{
				if (_maxColumns != value)
				{
					_maxColumns = value;
					SetDirty();
				}
			}
		}

		public bool ShowHotkey
		{
			get
			{
				return _today.ShowHotkey;
			}
			set
			{
				_today.ShowHotkey = value;
			}
		}

		public bool IsMnemonic(char ch)
		{
			return _today.IsMnemonic(ch);
		}
				
		public IDay HitTestDay(Point point)
		{
			Element element = HitTest(point);
			if (element is DayElement)
			{
				return ((DayElement)element).Day;
			}
			return null;
		}

		public IWeek HitTestNumberWeek(Point point)
		{
			Element element = HitTest(point);
			if (element is WeekNumberElement)
			{
				return ((WeekNumberElement)element).Week;
			}
			return null;
		}

		public string GetDayOfWeekName(int index)
		{
			// index selects from the array built by GetDayOfWeekNames; an index outside it throws.
			return _dayOfWeekNames[index].ShortName;
		}

		public string GetYearName(int year, bool isHorizontal)
		{
		    string main = _captionProvider.GetYearName(year);
			// For vertical captions each character is followed by a line break, so a
			// four-character year becomes four lines.
			if (!isHorizontal)
			{
				return string.Concat(main.Select(x => string.Concat(x.ToString(), Environment.NewLine)));
			}
			return main;
		}

		public Image GetArrowImage(string arrow, Color color)
		{
			return _imageWorker.GetColoredArrow(arrow, color);
		}

		#endregion

		#region Main routine

		System.Collections.Generic.List<C1.Framework.Accessibility.IAccessibleElement> C1.Framework.Accessibility.IAccessibleElementsHolder.GetAccessibleElements()
		{
			return this.Children.GetAccessibleChildren();
		}

		Control ICalendarElement.HostControl
		{
			get { return this.HostControl; }
		}

		public void ResetLayout()
		{
			foreach (var month in _months.Values)
			{
				month.ResetLayout();
			}
			_today.Width = 0;
			_today.AutoWidth = true;
		}

		/// <summary>
		/// Reapplies the common theme to this panel and then restyles each month and the today row.
		/// </summary>
		private void UpdateStyle()
		{
			if (Style == null)
			{
				Style = new Style();
			}
			Theme.Common.ApplyToStyle(Style);
			foreach (MonthElement element in _months.Values)
			{
				element.UpdateStyle();
			}
			UpdateTodayRow();
		}

		/// <summary>
		/// Resolves each date to its IDay once and passes the full list to every month, which picks
		/// out its own days.
		/// </summary>
		private void UpdateDays(DateTime[] dates)
		{
			ICalendarProperties properties = _viewModel.CalendarInfo;
			List<IDay> days = new List<IDay>();
			foreach (DateTime date in dates)
			{
				days.Add(properties.GetDay(date));
			}
			foreach (MonthElement element in _months.Values)
			{
				element.UpdateDays(days, properties);
			}
		}

		/// <summary>
		/// Hides the arrows on the first _months.Count children, then shows Previous on the
		/// earliest month. Next goes on the last month of the first row when titles are on top or
		/// bottom; otherwise it goes on the first month of the last row. With 5 months in 2
		/// columns, mod is 1 and the index is 4; with 6 months, mod 0 becomes 2 and the index is
		/// still 4.
		/// </summary>
		private void UpdateArrowButtons()
		{
			bool showButtons = _viewModel.ShowArrowButtons;
			for (int i = 0; i < _months.Count; i++)
			{
                ((MonthElement)Children[i]).SetArrowButtonsVisible(false);
			}
			if (!showButtons)
				return;
			_months.Values[0].SetArrowPrevVisible(true);
			int lastIndex = 0;
			if (_viewModel.MonthTitlePosition == Position.Bottom || _viewModel.MonthTitlePosition == Position.Top)
			{
				// Capped at the month count, so 6 months in 3 columns put Next on index 2.
				lastIndex = _columns > _months.Count ? _months.Count - 1 : _columns - 1;
			}
			else
			{
				int mod = _realDimensions % _columns;
				mod = (mod > 0) ? mod : _columns;
				lastIndex = (_columns < _months.Count) ? (_realDimensions - mod) : 0;				
			}
			_months.Values[lastIndex].SetArrowNextVisible(true);
		}

		private void UpdateRightToLeft()
		{
			// Mirroring requires both RightToLeft and RightToLeftLayout, and a rebuild happens
			// only when the effective value changes.
			bool rtl = _viewModel.RightToLeft && _viewModel.RightToLeftLayout;
			if (rtl != RightToLeft)
			{
				RightToLeft = rtl;
				Style.RightToLeft = rtl;
				Update(true);
			}
		}

		/// <summary>
		/// Skipped while batched or while the model is busy. With clear set, every month is
		/// rebuilt; otherwise months outside the view model's first-to-last range are dropped and
		/// missing ones are added.
		/// </summary>
		private void Update(bool clear = false)
		{
			if ((_update > 0) || Model.IsBusy)
			{
				return;
			}
			if (clear)
			{
				_months.Clear();
				Children.Clear();
			}
			DateTime firstDate = _viewModel.FirstDay.Date;
			DateTime lastDate = _viewModel.AdjustDate(_viewModel.LastDay.Date.FirstDayInMonth());
			// Walks backwards so RemoveAt does not shift the indexes still to be visited.
			for (int i = _months.Count - 1; i >= 0; i--)
			{
				if (_months.Keys[i] < firstDate || _months.Keys[i] > lastDate)
				{
					MonthElement month = _months.Values[i];
					Children.Remove(month);
					_months.RemoveAt(i);
				}
			}
			// The today row is taken out here so UpdateTodayRow can re-append it after any newly
			// added months.
			if (Children.Contains(_today))
			{
				Children.Remove(_today);
			}
			while (_months.Count < _realDimensions)
			{
				if (!_months.ContainsKey(firstDate))
				{
					DateTime displayMonth = _viewModel.GetDisplayMonth(firstDate);
					MonthElement child = new MonthElement(this, displayMonth, _viewModel.GetWeeks(firstDate), _viewModel);
					Children.Add(child);
					_months.Add(firstDate, child);
					child.SetDirty();
				}
				// Stops when AddMonths no longer advances the key, which prevents an endless loop
				// at the end of the date range.
				DateTime newKey = _viewModel.FirstDayInMonth(_viewModel.AddMonths(firstDate, 1));
				if (firstDate == newKey)
					break;
				firstDate = newKey;
			}
			if (Style == null)
			{
				Style = new Style();
			}
			Theme.Common.ApplyToStyle(Style);
			UpdateTodayRow();
			UpdateArrowButtons();
		}

		/// <summary>
		/// Batching makes the view model's change notifications during navigation collapse into one
		/// rebuild at the outermost EndUpdate.
		/// </summary>
		public void NextMonth()
		{
			BeginUpdate();
			_viewModel.NextMonth();
			EndUpdate();
		}

		public void PrevMonth()
		{
			BeginUpdate();
			_viewModel.PrevMonth();
			EndUpdate();
		}

		public void FarMonth(DateTime month)
		{
			BeginUpdate();
			_viewModel.FarMonth(month);
			EndUpdate();
		}

		public bool IsArrowEnabled(bool isNext)
		{
			return _viewModel.IsArrowEnabled(isNext);
		}

		#endregion

		/// <summary>
		/// Places the today row one cell height plus spacing below the lowest month row.
		/// Horizontally it sits at half the chrome width, or flush right in right-to-left mode, and
		/// is then aligned on its own as a one-element group at the last index.
		/// </summary>
		private void PlaceToday()
		{
			var r = ContentBounds;
			int top = 0;
			int count = Children.Count - 1;
			for (int i = 0; i < count; i++)
			{				
				if (top < Children[i].Top)
				{
					top = Children[i].Top;
				}
			}
			var common = Theme.Common;
			int margins = (common.Border.Width + common.Margins.Width + common.Padding.Width) / 2;
			int left = RightToLeft ? r.Location.X + r.Width - _today.Width - margins : margins;
			int tTop = top + _maxHeight + CHILD_SPACING;
			_today.Location = new Point(left, tTop);

			if (!_verticalOrientationLayout)
			{
                AlignHorizontally(ContentBounds, _themeProvider.CurrentTheme.Common.HorizontalAlignment, count, 1);
			}
		}
		
		/// <summary>
		/// Updates the today row's text and style and re-appends it if missing, or removes it when
		/// ShowToday is off.
		/// </summary>
		private void UpdateTodayRow()
		{
			if (ViewModel.ShowToday)
			{
				_today.Text = ViewModel.TodayText;
				_today.UpdateStyle();
				if (!Children.Contains(_today))
				{
					Children.Add(_today);
				}
				_today.SetDirty();
			}
			else
			{
				Children.Remove(_today);
			}
		}		

		#region BeginUpdate/EndUpdate

		public void BeginUpdate()
		{
			_update++;
		}

		/// <summary>
		/// Only the outermost EndUpdate triggers the full rebuild, so calls must be paired with
		/// BeginUpdate.
		/// </summary>
		public void EndUpdate()
		{
			_update--;
			if (_update == 0)
			{
				Update(true);
			}
		}
		#endregion
	}
}
