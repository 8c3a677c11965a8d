using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using C1.CodeGeneration;
using BELVIVAN.Core;
using static BELVIVAN.Calendar.C1Calendar;

namespace BELVIVAN.Calendar
{
	/// <summary>
	/// Represents a control that allows the user to select calendar dates in several months.
	/// </summary>
	[C1ControlAttribute(NeedsInitializeStatic = true)]
	[StyleTypedProperty(Property = "MonthCalendarStyle", StyleTargetType = typeof(C1Calendar))]
	[StyleTypedProperty(Property = "MonthSlotStyle", StyleTargetType = typeof(MonthSlotPresenter))]
	public class C1MultiMonthCalendar : C1View, ICalendarHelperOwner, IComponent, IDisposable
	{
		internal Thickness ItemMargin => new Thickness(15, 5, 15, 5);

		private int InternalMonthCount { get; set; }

		private Panel InternalItemsPanel { get; set; }
		private bool _updating;
		private bool? _emptyGrid;
		private C1TapHelper _tapHelper;
		private C1DragHelper _dragHelper;
		private DeferrableObservableCollection<C1Calendar> _calendarItemsBase;
		private ReadOnlyObservableCollection<C1Calendar> _calendarItems;
		private DateTime? _anchorDate;
		private bool _changingTheme;
		internal C1CalendarPresenter _presenter;
		private bool _changingSelection;
		private bool _mouseDownUpdate;
		private bool _internalChanged;
		private ControlTheme _requestedTheme;
		private bool _isDefaultPanel = true;
		private DateTime? _oldSelectedDate;

		private static ResourceDictionary GetTheme(ControlTheme requested)
		{
			return C1CalendarResources.DefaultTheme;
		}

		private void OnThemeChanged()
		{
			var source = ThemeResource?.Source?.OriginalString;
			// A theme dictionary loaded from this assembly's Themes folder has its file name
			// parsed into a ControlTheme, and RequestedTheme is set to it when it differs.
			if (source != null && source.Contains("/BELVIVAN.Calendar;component/Themes"))
			{
				source = source.Substring(source.IndexOf("/BELVIVAN.Calendar;component/Themes/") + "/BELVIVAN.Calendar;component/Themes/".Length);
				source = source.Substring(0, source.IndexOf(".xaml"));
				source = source.Replace("/", "");
				ControlTheme parsed;
				if (Enum.TryParse(source, out parsed) && parsed != this.RequestedTheme)
				{
					SetValue(RequestedThemeProperty, parsed);
				}
			}
			InvalidateTheme();
		}

		/// <summary>
		/// Makes value of <see cref="ThemeResource"/> property to be reevaluated.
		/// </summary>
		protected void InvalidateTheme()
		{
			InvalidateProperty(ThemeResourceProperty);
		}

		/// <summary>
		/// Makes value of <see cref="CalendarHelper"/> property to be reevaluated if local value is not set.
		/// </summary>
		protected void InvalidateCalendarHelper()
		{
			if (CalendarHelper == null)
			{
				InvalidateProperty(CalendarHelperProperty);
			}
		}

		internal bool IsDefaultPanel => _isDefaultPanel;
		private void SetDefaultPanel()
		{
			// The flag makes the changed callback that this assignment triggers keep
			// _isDefaultPanel set to true.
			_resettingPanel = true;
			this.MonthsPanel = PlatformIndependent.C1LoadXaml<ItemsPanelTemplate>("\r\n" +
				"<ItemsPanelTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" >\r\n\t<UniformGrid  VerticalAlignment=\"Top\" HorizontalAlignment=\"Left\"/>\r\n</ItemsPanelTemplate>"
			);
			_isDefaultPanel = true;
			_resettingPanel = false;
		}
		#region Selection

		/// <summary>
		/// Gets or sets the collection of selected dates. 
		/// </summary>
		public IEnumerable<DateTime> SelectedDates
		{
			get => (IEnumerable<DateTime>)GetValue(SelectedDatesProperty);
			set => SetValue(SelectedDatesProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="SelectedDates"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedDatesProperty =
			DependencyPropertyEx.Register<C1MultiMonthCalendar, IEnumerable<DateTime>>("SelectedDates", null,
				(c, o, n) =>
				{
					c.OnSelectedDatesChanging(o, n);
				},
				(c, o, n) =>
				{
					c.OnSelectedDatesChanged(o, n);
				}, false);

		internal DateList ActualSelectedDates = new DateList();

		private void OnSelectedDatesChanging(IEnumerable<DateTime> oldValue, IEnumerable<DateTime> newValue)
		{
			if (ActualSelectedDates != null)
			{
				ActualSelectedDates.CollectionChanged -= ActualSelectedDates_CollectionChanged;
			}
			if (newValue != null)
			{
				// A DateList passed in is used as it is and shared with the caller; any other
				// sequence is copied, so later changes to the caller's collection are not seen.
				ActualSelectedDates = newValue as DateList;
				if (ActualSelectedDates == null)
				{
					ActualSelectedDates = new DateList();
					foreach (var o in newValue)
					{
						ActualSelectedDates.Add(o);
					}
				}
			}
			else
			{
				ActualSelectedDates = new DateList();
			}
			// The handler is taken off the old list first so that a replaced list no longer drives
			// this control.
			ActualSelectedDates.CollectionChanged += ActualSelectedDates_CollectionChanged;
		}



		/// <summary>
		/// Gets or sets the maximum number of selected dates.
		/// </summary>
		public int MaxSelectionCount
		{
			get => (int)GetValue(MaxSelectionCountProperty);
			set => SetValue(MaxSelectionCountProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="MaxSelectionCount"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxSelectionCountProperty =
			DependencyProperty.Register(nameof(MaxSelectionCount), typeof(int), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(-1, (d, e) => ((C1MultiMonthCalendar)d).OnMaxSelectionCountChanged()));

		private void OnMaxSelectionCountChanged()
		{
			// In Single mode the limit is 1 whatever MaxSelectionCount says; -1 means no limit and
			// skips all trimming.
			var maxCount = SelectionMode == SelectionMode.Single ? 1 : this.MaxSelectionCount;
			if (maxCount != -1)
			{
				if (maxCount > 0 && ActualSelectedDates != null && ActualSelectedDates.Count > maxCount)
				{
					// Trimming drops dates from the end and keeps the first maxCount dates.
					for (int i = ActualSelectedDates.Count - 1; i > maxCount - 1; i--)
					{
						ActualSelectedDates.RemoveAt(i);
					}
				}
				if (maxCount == 0)
				{
					this.SelectedDate = null;
				}
				// Any limit below -1 clears the whole selection.
				if (maxCount < -1)
				{
					ActualSelectedDates.Clear();
					this.SelectedDate = null;
				}
				UpdateCalendarSelectedDates();
			}
		}

		/// <summary>
		/// Gets or sets the selection mode.
		/// </summary>
		public SelectionMode SelectionMode
		{
			get => (System.Windows.Controls.SelectionMode)GetValue(SelectionModeProperty);
			set => SetValue(SelectionModeProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="SelectionMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectionModeProperty =
			DependencyProperty.Register(nameof(SelectionMode), typeof(SelectionMode), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(SelectionMode.Extended, (d, e) => ((C1MultiMonthCalendar)d).OnSelectionModeChanged()));

		private void OnSelectionModeChanged()
		{
			if (SelectionMode == SelectionMode.Single && SelectedDates != null && SelectedDates.Count() > 0)
			{
				// Single mode keeps only the first date. Setting a List rather than a DateList
				// makes OnSelectedDatesChanging copy it into a new DateList.
				SelectedDates = new List<DateTime> { ActualSelectedDates[0] };
			}
			UpdateCalendarSelectedDates();
		}

		/// <summary>
		/// Gets or sets the visual style of previous button.
		/// </summary>
		public Style PrevButtonStyle
		{
			get => (Style)GetValue(PrevButtonStyleProperty);
			set => SetValue(PrevButtonStyleProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="PrevButtonStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PrevButtonStyleProperty =
			DependencyProperty.Register(nameof(PrevButtonStyle), typeof(Style), typeof(C1MultiMonthCalendar), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the visual style of next button.
		/// </summary>
		public Style NextButtonStyle
		{
			get => (Style)GetValue(NextButtonStyleProperty);
			set => SetValue(NextButtonStyleProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="NextButtonStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty NextButtonStyleProperty =
			DependencyProperty.Register(nameof(NextButtonStyle), typeof(Style), typeof(C1MultiMonthCalendar), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets a brush that describes the default background color of day cells.
		/// </summary>
		public Brush DayBackground
		{
			get => (Brush)GetValue(DayBackgroundProperty);
			set => SetValue(DayBackgroundProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="DayBackground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DayBackgroundProperty =
			DependencyProperty.Register(nameof(DayBackground), typeof(Brush), typeof(C1MultiMonthCalendar), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets a brush that describes the default foreground color of day cells.
		/// </summary>
		public Brush DayForeground
		{
			get => (Brush)GetValue(DayForegroundProperty);
			set => SetValue(DayForegroundProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="DayForeground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DayForegroundProperty =
			DependencyProperty.Register(nameof(DayForeground), typeof(Brush), typeof(C1MultiMonthCalendar), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets a brush that describes the border color of day cells.
		/// </summary>
		public Brush DayBorderBrush
		{
			get => (Brush)GetValue(DayBorderBrushProperty);
			set => SetValue(DayBorderBrushProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="DayBorderBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DayBorderBrushProperty =
			DependencyProperty.Register(nameof(DayBorderBrush), typeof(Brush), typeof(C1MultiMonthCalendar), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the border thickness of day cells.
		/// </summary>
		public Thickness DayBorderThickness
		{
			get => (Thickness)GetValue(DayBorderThicknessProperty);
			set => SetValue(DayBorderThicknessProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="DayBorderThickness"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DayBorderThicknessProperty =
			DependencyProperty.Register(nameof(DayBorderThickness), typeof(Thickness), typeof(C1MultiMonthCalendar), new PropertyMetadata(default(Thickness)));

		/// <summary>
		/// Gets or sets a brush that describes the background color of selected days.
		/// </summary>
		public Brush SelectionBackground
		{
			get => (Brush)GetValue(SelectionBackgroundProperty);
			set => SetValue(SelectionBackgroundProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="SelectionBackground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectionBackgroundProperty =
			DependencyProperty.Register(nameof(SelectionBackground), typeof(Brush), typeof(C1MultiMonthCalendar), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets a brush that describes the foreground color of selected days.
		/// </summary>
		public Brush SelectionForeground
		{
			get => (Brush)GetValue(SelectionForegroundProperty);
			set => SetValue(SelectionForegroundProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="SelectionForeground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectionForegroundProperty =
			DependencyProperty.Register(nameof(SelectionForeground), typeof(Brush), typeof(C1MultiMonthCalendar), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets a brush that describes the background color of today's date.
		/// </summary>
		public Brush TodayBrush
		{
			get => (Brush)GetValue(TodayBrushProperty);
			set => SetValue(TodayBrushProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="TodayBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TodayBrushProperty =
			DependencyProperty.Register(nameof(TodayBrush), typeof(Brush), typeof(C1MultiMonthCalendar), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets visual style of adjacent days.
		/// </summary>
		public Style AdjacentDayStyle
		{
			get => (Style)GetValue(AdjacentDayStyleProperty);
			set => SetValue(AdjacentDayStyleProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="AdjacentDayStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AdjacentDayStyleProperty =
			DependencyProperty.Register(nameof(AdjacentDayStyle), typeof(Style), typeof(C1MultiMonthCalendar), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets a brush that describes the foreground color of disabled day cells.
		/// </summary>
		public Brush DisabledForeground
		{
			get => (Brush)GetValue(DisabledForegroundProperty);
			set => SetValue(DisabledForegroundProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="DisabledForeground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DisabledForegroundProperty =
			DependencyProperty.Register(nameof(DisabledForeground), typeof(Brush), typeof(C1MultiMonthCalendar), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the font family used for month headers.
		/// </summary>
		public FontFamily MonthHeaderFontFamily
		{
			get => (FontFamily)GetValue(MonthHeaderFontFamilyProperty);
			set => SetValue(MonthHeaderFontFamilyProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="MonthHeaderFontFamily"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MonthHeaderFontFamilyProperty =
			DependencyProperty.Register(nameof(MonthHeaderFontFamily), typeof(FontFamily), typeof(C1MultiMonthCalendar), new PropertyMetadata(null, (d, e) => ((C1MultiMonthCalendar)d).OnMonthHeaderFontFamilyChanged()));

		private void OnMonthHeaderFontFamilyChanged()
		{
			foreach (var c in this._calendarItemsBase)
			{
				c.HeaderFontFamily = MonthHeaderFontFamily;
			}
		}

		/// <summary>
		/// Gets or sets the font size used for month headers.
		/// </summary>
		public double MonthHeaderFontSize
		{
			get => (double)GetValue(MonthHeaderFontSizeProperty);
			set => SetValue(MonthHeaderFontSizeProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="MonthHeaderFontSize"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MonthHeaderFontSizeProperty =
			DependencyProperty.Register(nameof(MonthHeaderFontSize), typeof(double), typeof(C1MultiMonthCalendar), new PropertyMetadata(0.0, (d, e) => ((C1MultiMonthCalendar)d).OnMonthHeaderFontSizeChanged()));

		private void OnMonthHeaderFontSizeChanged()
		{
			foreach (var c in _calendarItemsBase)
			{
				c.HeaderFontSize = this.MonthHeaderFontSize;
			}
		}

		/// <summary>
		/// Gets or sets the font weight used for month headers.
		/// </summary>
		public FontWeight MonthHeaderFontWeight
		{
			get => (FontWeight)GetValue(MonthHeaderFontWeightProperty);
			set => SetValue(MonthHeaderFontWeightProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="MonthHeaderFontWeight"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MonthHeaderFontWeightProperty =
			DependencyProperty.Register(nameof(MonthHeaderFontWeight), typeof(FontWeight), typeof(C1MultiMonthCalendar), new PropertyMetadata(default(FontWeight), (d, e) => ((C1MultiMonthCalendar)d).OnMonthHeaderFontWeightChanged()));

		private void OnMonthHeaderFontWeightChanged()
		{
			foreach (var c in _calendarItemsBase)
			{
				c.HeaderFontWeight = MonthHeaderFontWeight;
			}
		}

		/// <summary>
		/// Gets or sets the brush used to paint the background behind month headers.
		/// </summary>
		public Brush MonthHeaderBackground
		{
			get => (Brush)GetValue(MonthHeaderBackgroundProperty);
			set => SetValue(MonthHeaderBackgroundProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="MonthHeaderBackground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MonthHeaderBackgroundProperty =
			DependencyProperty.Register(nameof(MonthHeaderBackground), typeof(Brush), typeof(C1MultiMonthCalendar), new PropertyMetadata(null, (d, e) => ((C1MultiMonthCalendar)d).OnMonthHeaderBackgroundChanged()));

		private void OnMonthHeaderBackgroundChanged()
		{
			foreach (var c in _calendarItemsBase)
			{
				c.HeaderBackground = MonthHeaderBackground;
			}
		}

		/// <summary>
		/// Gets or sets the brush used to paint the text in month headers.
		/// </summary>
		public Brush MonthHeaderForeground
		{
			get => (Brush)GetValue(MonthHeaderForegroundProperty);
			set => SetValue(MonthHeaderForegroundProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="MonthHeaderForeground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MonthHeaderForegroundProperty =
			DependencyProperty.Register(nameof(MonthHeaderForeground), typeof(Brush), typeof(C1MultiMonthCalendar), new PropertyMetadata(null, (d, e) => ((C1MultiMonthCalendar)d).OnMonthHeaderForegroundChanged()));

		private void OnMonthHeaderForegroundChanged()
		{
			foreach (var c in _calendarItemsBase)
			{
				c.HeaderForeground = MonthHeaderForeground;
			}
		}

		/// <summary>
		/// Gets actual header's font size.
		/// </summary>
		public double ActualHeaderFontSize
		{
			// A header font size of 0 or below means the control's own FontSize is used.
			get => this.MonthHeaderFontSize > 0 ? this.MonthHeaderFontSize : this.FontSize;
		}

		private async void OnTapped(object sender, C1TappedEventArgs e)
		{
			// Only the press starts a selection; the release is ignored.
			if (!e.IsDown)
			{
				return;
			}
			var slot = CalendarHelper.GetSlotFromPoint(e);
			if (slot == null || !slot.IsEnabled)
			{
				return;
			}
			var dsi = slot as CalendarDaySlotInfo;
			if (dsi != null)
			{
				if (dsi.IsAdjacent && !ShowAdjacentDay)
				{
					return;
				}
				if (this.SelectionMode == SelectionMode.Single)
				{
					if (dsi.Date.Equals(this.SelectedDate))
					{
						return;
					}
				}
				if (this.SelectionMode == SelectionMode.Extended)
				{
					// In Extended mode, tapping the only selected date again without Ctrl changes
					// nothing.
					if (dsi.Date.Equals(this.SelectedDate) && !e.IsCtrlPressed && this.SelectedDates != null && SelectedDates.Count() == 1)
					{
						return;
					}
				}
				try
				{
					// _mouseDownUpdate marks that a selection is coming from a tap while Select
					// and ClickOnAdjacent run. It is cleared in finally even if they throw.
					_mouseDownUpdate = true;
					Select(dsi.Date, e.IsCtrlPressed, e.IsShiftPressed, true);
					// Tapping an adjacent day lets each month react, for example by moving to that
					// month, and then spreads the selection again.
					if (dsi.IsAdjacent && ShowAdjacentDay)
					{
						foreach (var ss in _calendarItemsBase)
						{
							ss.ClickOnAdjacent(dsi);
						}
						UpdateCalendarSelectedDates();
					}
					_anchorDate = dsi.Date;
				}
				finally
				{
					_mouseDownUpdate = false;
				}
			}
			// The calendar tapped takes focus and may change its view mode. Picking a month in a
			// year view realigns every other month to it.
			var calendar = e.HitTest<C1Calendar>(1);
			if (calendar != null)
			{
				calendar.Focus();
				await calendar.UpdateViewMode(slot);
				if (slot is CalendarMonthSlotInfo)
				{
					await UpdateViewMode(calendar, calendar.ActualDisplayDate);
				}
			}
		}

		internal async Task UpdateViewMode(C1Calendar calendar, DateTime newSelectedDate, bool skipCurrent = true)
		{
			var index = _calendarItemsBase.IndexOf(calendar);
			for (int i = 0; i < _calendarItemsBase.Count; i++)
			{
				if (i == index && skipCurrent)
					continue;
				// Each calendar shows the month at its offset from the one that changed. Example:
				// new date June for calendar 2 sets calendar 0 to April and calendar 3 to July.
				var date = newSelectedDate.AddMonths(i - index);
				// DisplayDate follows the first calendar, because that is where the range starts.
				if (i == 0)
				{
					this.DisplayDate = date;
				}
				await _calendarItemsBase[i].ChangeViewModeAsync(CalendarViewMode.Month, date, false);
			}
		}

		private void OnDragStarted(object sender, C1DragStartedEventArgs e)
		{
		}

		private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
		{
			var slot = CalendarHelper.GetSlotFromPoint(e);
			if (slot == null || !slot.IsEnabled)
			{
				return;
			}
			var dsi = slot as CalendarDaySlotInfo;
			if (dsi != null)
			{
				if (dsi.IsAdjacent && !ShowAdjacentDay)
				{
					return;
				}
				var date = dsi.Date;
				if (this.SelectionMode == SelectionMode.Single && date.Equals(this.SelectedDate))
				{
					return;
				}
				if (this.SelectionMode == SelectionMode.Extended && date.Equals(this.SelectedDate) && !e.IsCtrlPressed && this.SelectedDates != null && SelectedDates.Count() == 1)
				{
					return;
				}

				// During a drag, the cell that was last handled is skipped, so moving inside one
				// day cell does not toggle it again and again.
				if (SelectedDates != null && SelectedDates.Count() > 0)
				{
					if (this.SelectedDates.Contains(date) && date.Equals(_anchorDate))
					{
						return;
					}
					if (!this.SelectedDates.Contains(date) && date.Equals(_anchorDate))
					{
						return;
					}
				}

				if (this.SelectionMode == SelectionMode.Single)
				{
					Select(date, e.IsCtrlPressed, e.IsShiftPressed);
				}
				else if (this.SelectionMode == SelectionMode.Extended)
				{
					// Dragging in Extended mode always extends the range as if Shift were held.
					// Dragging in Multiple mode always toggles as if Ctrl were held.
					Select(date, e.IsCtrlPressed, true);
				}
				else if (this.SelectionMode == SelectionMode.Multiple)
				{
					Select(date, true, e.IsShiftPressed);
				}

				_anchorDate = date;
				e.Handled = true;
			}
		}

		internal void Select(DateTime date, bool isCtrlPressed = false, bool isShiftPressed = false, bool isTapped = false)
		{
			// Multiple mode toggles on a plain tap as if Ctrl were held. Extended mode toggles
			// only with Ctrl. Shift builds a range in any mode except Single.
			var ctrlPressedSelection = (SelectionMode == SelectionMode.Multiple && (isCtrlPressed || isTapped))
				|| (SelectionMode == SelectionMode.Extended && isCtrlPressed);
			var shiftPressedSelection = (SelectionMode != SelectionMode.Single && isShiftPressed);
			var singleSelection = SelectionMode == SelectionMode.Single ||
				(!ctrlPressedSelection && !shiftPressedSelection);

			var selectedCalendars = new List<DateTime>();
			// Single and range selection start from an empty list, while toggling starts from a
			// copy of the current selection.
			if (singleSelection || shiftPressedSelection)
			{
				selectedCalendars = new List<DateTime>();
			}
			else
			{
				if (SelectedDates == null)
				{
					SelectedDates = new List<DateTime>();
				}
				selectedCalendars = new List<DateTime>(this.SelectedDates);
			}


			if (shiftPressedSelection)
			{
				// The range bounds come from the first and last entries of ActualSelectedDates, so
				// they assume that list is ordered.
				var minDateTime = SelectedDates == null || !SelectedDates.Any() ? (SelectedDate ?? date) : this.ActualSelectedDates.First();
				var maxDateTime = SelectedDates == null || !SelectedDates.Any() ? (SelectedDate ?? date) : this.ActualSelectedDates.Last();

				// _oldSelectedDate holds the end of the last shift-selection and tells which end
				// of the range should move.
				if (_oldSelectedDate == null)
				{
					_oldSelectedDate = minDateTime;
				}
				var increasing = false;
				// Extending before the start after the range had grown forward pivots the range on
				// its old start, and the dates are then added from the top down.
				if (date < minDateTime)
				{
					if (_oldSelectedDate > minDateTime)
					{
						maxDateTime = minDateTime;
						increasing = true;
					}
					minDateTime = date;
				}
				else if (date > maxDateTime)
				{
					maxDateTime = date;
				}
				else if (date > _oldSelectedDate)
				{
					minDateTime = date;
				}
				else if (date < maxDateTime)
				{
					maxDateTime = date;
				}

				_oldSelectedDate = date;

				// Days are counted inclusively and cut off at MaxSelectionCount. Example: from the
				// 3rd to the 7th is 5 days, and with a limit of 3 only 3 days are added, counted
				// from the end the range grows from.
				var difCount = (maxDateTime - minDateTime).Days + 1;
				var max = this.MaxSelectionCount == -1 ? Int32.MaxValue : this.MaxSelectionCount;
				for (int i = 0; i < difCount; i++)
				{
					if (i == max)
					{
						break;
					}
					if (increasing)
						selectedCalendars.Add(maxDateTime.AddDays(-i));
					else
						selectedCalendars.Add(minDateTime.AddDays(i));
				}
			}
			else if (selectedCalendars.Contains(date))
			{
				selectedCalendars.Remove(date);
			}
			else if (selectedCalendars.Count < this.MaxSelectionCount || this.MaxSelectionCount == -1)
			{
				selectedCalendars.Add(date);
			}

			var args = new CalendarSelectionChangingEventArgs(selectedCalendars);
			// Handlers may replace args.SelectedDates; what follows uses their result, not
			// selectedCalendars.
			OnSelectionChanging(args);
			try
			{
				// _changingSelection stops the SelectedDate and SelectedDates callbacks from
				// writing back into each other while this method sets both.
				_changingSelection = true;
				if (args.SelectedDates == null || args.SelectedDates.Count == 0)
				{
					this.SelectedDate = null;
					UpdateActualSelectedDates(new List<DateTime>());
				}
				else if (singleSelection)
				{
					// When the first date equals the current SelectedDate, the whole list from the
					// handler is kept; otherwise the selection shrinks to the new single date.
					if (args.SelectedDates[0].Equals(this.SelectedDate))
					{
						UpdateActualSelectedDates(args.SelectedDates);
					}
					else
					{
						this.SelectedDate = args.SelectedDates[0];
						UpdateActualSelectedDates(new List<DateTime> { this.SelectedDate.Value });
					}
				}
				else if (ctrlPressedSelection || shiftPressedSelection)
				{
					UpdateActualSelectedDates(args.SelectedDates);
				}
				// The property is set to the same DateList, so OnSelectedDatesChanging keeps it
				// rather than copying it.
				SelectedDates = ActualSelectedDates;

				UpdateCalendarSelectedDates();
				this.OnSelectionChanged(new CalendarSelectionChangedEventArgs(this.SelectedDates));
			}
			finally
			{
				_changingSelection = false;
			}
		}

		private void UpdateActualSelectedDates(IEnumerable<DateTime> newValue)
		{
			if (ActualSelectedDates != null && newValue != null)
			{
				try
				{
					_internalChanged = true;
					// Notifications are held back until the list has been rebuilt, so handlers see
					// one Reset instead of one event per date.
					if (!ActualSelectedDates.InUpdate)
					{
						ActualSelectedDates.BeginUpdate();
					}
					ActualSelectedDates.Clear();
					// Times of day are dropped, so each stored date is midnight.
					foreach (var o in newValue.Select(s => s.Date))
					{
						ActualSelectedDates.Add(o);
					}

					if (ActualSelectedDates.InUpdate)
					{
						ActualSelectedDates.EndUpdate();
					}
				}
				finally
				{
					_internalChanged = false;
				}
			}
		}

		internal void UpdateCalendarSelectedDates()
		{
			foreach (var item in CalendarItems)
			{
				// Each month is given only the dates from its own month number. The year is not
				// compared, so dates from the same month of another year are passed in as well.
				item.UpdateSelectedDates(this.SelectedDates.Where(x => x.Month == item.DisplayDate.Month));
			}
		}

		private void OnSelectedDateChanged(DateTime? oldValue, DateTime? newValue)
		{
			if (!_changingSelection)
			{
				try
				{
					_changingSelection = true;
					if (!newValue.HasValue)
					{
						SelectedDates = new DateList();
						return;
					}
					// Setting SelectedDate from outside replaces the whole selection with that one
					// date; null clears it.
					SelectedDates = new List<DateTime> { newValue.Value };
				}
				finally
				{
					_changingSelection = false;
				}
			}
		}

		private void OnSelectedDatesChanged(IEnumerable<DateTime> oldValue, IEnumerable<DateTime> newValue)
		{
			if (!_changingSelection)
			{
				try
				{
					_changingSelection = true;
					// A change made from outside to SelectedDates makes its first date the
					// SelectedDate, or null when the list is empty.
					SelectedDate = ActualSelectedDates.Count > 0 ? (DateTime?)ActualSelectedDates[0] : null;
				}
				finally
				{
					_changingSelection = false;
				}
			}
			OnSelectionChanged(new CalendarSelectionChangedEventArgs(this.SelectedDates));
		}

		private async void ActualSelectedDates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				// Only a change made from outside through the DateList, not one made by
				// UpdateActualSelectedDates, moves the display so the selection can be seen and
				// rebuilds the months.
				if (!_internalChanged)
				{
					if (ActualSelectedDates.Count > 0)
					{
						var selectedDate = ActualSelectedDates[0];
						// When the first selected date is before the first month shown, the view
						// moves back to it.
						if (selectedDate < ActualDisplayDate)
						{
							DisplayDate = selectedDate;
						}
						selectedDate = ActualSelectedDates.Last();
						if (_calendarItemsBase.Count > 0)
						{
							var displayDate = _calendarItemsBase.Last();
							if (selectedDate > displayDate.ActualDisplayDate)
							{
								// When the last selected date is past the last month shown, the
								// view moves forward by the difference in months.
								DisplayDate = ActualDisplayDate.AddMonths(DateTimeEx.GetMonthDiff(selectedDate, displayDate.ActualDisplayDate));
							}
						}
					}
					RebuildSlots();
				}

				UpdateCalendarSelectedDates();
				try
				{
					_changingSelection = true;
					SelectedDate = ActualSelectedDates.Count > 0 ? (DateTime?)ActualSelectedDates[0] : null;
					foreach (var x in _calendarItemsBase)
					{
						await x.NavigateMonth();
					}
				}
				finally
				{
					_changingSelection = false;
				}
			}
		}

		#endregion
		#region SelectionChanging and SelectionChanged events
		public event EventHandler<BELVIVAN.Calendar.CalendarSelectionChangingEventArgs> SelectionChanging;

		public event EventHandler<BELVIVAN.Calendar.CalendarSelectionChangedEventArgs> SelectionChanged;

		protected internal virtual void OnSelectionChanging(CalendarSelectionChangingEventArgs e)
		{
			SelectionChanging?.Invoke(this, e);
		}

		protected internal virtual void OnSelectionChanged(CalendarSelectionChangedEventArgs e)
		{
			SelectionChanged?.Invoke(this, e);
		}

		#endregion

		#region Layout

		private void OnLayoutUpdated(object sender, EventArgs e)
		{
			if (IsInitializedInternal && this.CalendarHelper != null)
			{
				this.CalendarHelper.InvalidateCulture(this);
			}
		}

		internal bool IsInitializedInternal
		{
			get { return _presenter != null; }
			set { }
		}

		protected void OnLoaded(object sender, RoutedEventArgs e)
		{
			InvalidateCalendarHelper();
			InvalidateTheme();
		}

		/// <summary>
		/// Gets ActualMinDate.
		/// </summary>
		internal DateTime ActualMinDate
		{
			get
			{
				if (!MinDate.HasValue)
					return DateTime.MinValue;
				return this.MinDate.Value.Date;
			}
		}

		/// <summary>
		/// Gets ActualMaxDate.
		/// </summary>
		internal DateTime ActualMaxDate
		{
			get
			{
				// The maximum is never below the minimum, so a MaxDate earlier than MinDate ends
				// up at MinDate.
				return MathEx.Max(ActualMinDate, MaxDate.HasValue ? MaxDate.Value.Date : DateTime.MaxValue);
			}
		}

		/// <summary>
		/// Gets ActualDisplayDate.
		/// </summary>
		internal DateTime ActualDisplayDate
		{
			get
			{
				// DisplayDate is clamped into [ActualMinDate, ActualMaxDate] before any month is
				// laid out.
				return MathEx.Max(ActualMinDate, MathEx.Min(ActualMaxDate, DisplayDate));
			}
		}

		/// <summary>
		/// Gets actual height of item.
		/// </summary>
		internal double ActualItemHeight
		{
			// Each slot is the month size plus the fixed item margin, so 250 plus 5 and 5 makes
			// 260 in height, and 250 plus 15 and 15 makes 280 in width.
			get { return MonthHeight + ItemMargin.Top + ItemMargin.Bottom; }
		}

		/// <summary>
		/// Gets actual width of item.
		/// </summary>
		internal double ActualItemWidth
		{
			get { return MonthWidth + ItemMargin.Left + ItemMargin.Right; }
		}

		internal bool CanGoBack
		{
			get
			{
				var date = ActualMinDate;
				// The check uses the first calendar's view mode: month, year or decade steps are
				// compared with the minimum date at the same scale.
				var first = _calendarItemsBase[0];
				if (first.ViewMode == CalendarViewMode.Month)
				{
					return DateTimeEx.GetFirstDayOfMonth(first.ActualDisplayDate) > DateTimeEx.GetFirstDayOfMonth(date);
				}
				if (first.ViewMode == CalendarViewMode.Year)
				{
					return DateTimeEx.GetFirstDayOfYear(first.ActualDisplayDate) > DateTimeEx.GetFirstDayOfYear(date);
				}
				return DateTimeEx.GetFirstDayOfDecade(first.ActualDisplayDate) > DateTimeEx.GetFirstDayOfDecade(date);
			}
		}

		internal void GoBack()
		{
			if (_calendarItemsBase.Count == 0)
			{
				return;
			}
			if (!CanGoBack)
			{
				return;
			}
			foreach (var item in _calendarItemsBase)
			{
				item.GoBack();
			}
			// After stepping, DisplayDate is set from the first calendar, so that the property and
			// the months stay aligned.
			this.DisplayDate = _calendarItemsBase[0].ActualDisplayDate;
			UpdateCalendarSelectedDates();
		}

		internal bool CanGoForward
		{
			get
			{
				var date = ActualMaxDate;
				var display = _calendarItemsBase.Last();

				if (display.ViewMode == CalendarViewMode.Month)
				{
					// The last calendar can move forward only when its next month, year or decade
					// starts no later than the one holding the maximum date.
					return DateTimeEx.GetFirstDayOfMonth(display.ActualDisplayDate).AddMonths(1) <= DateTimeEx.GetFirstDayOfMonth(date);
				}
				if (display.ViewMode == CalendarViewMode.Year)
				{
					return DateTimeEx.GetFirstDayOfYear(display.ActualDisplayDate).AddYears(1) <= DateTimeEx.GetFirstDayOfYear(date);
				}
				return DateTimeEx.GetFirstDayOfDecade(display.ActualDisplayDate).AddYears(10) <= DateTimeEx.GetFirstDayOfDecade(date);
			}
		}

		internal void GoForward()
		{
			if (_calendarItemsBase.Count == 0)
			{
				return;
			}
			if (!CanGoForward)
			{
				return;
			}
			foreach (var item in _calendarItemsBase)
			{
				item.GoForward();
			}
			this.DisplayDate = _calendarItemsBase[0].ActualDisplayDate;
			UpdateCalendarSelectedDates();
		}

		internal ReadOnlyObservableCollection<C1Calendar> CalendarItems => _calendarItems;

		internal void RebuildSlots()
		{
			if (!IsInitializedInternal)
			{
				return;
			}
			// With MonthCount at 0 or below, the count is however many months fit. A positive
			// MonthCount is an upper limit, not a fixed count: MonthCount 12 in a space fitting 6
			// gives 6. There is always at least one month.
			var needs = InternalMonthCount;
			if (this.MonthCount > 0)
			{
				needs = Math.Min(this.MonthCount, InternalMonthCount);
			}
			needs = Math.Max(needs, 1);
			// Surplus calendars are taken off from the end and disposed, so the first months keep
			// their instances and state.
			while (_calendarItemsBase.Count > needs)
			{
				var item = _calendarItemsBase[_calendarItemsBase.Count - 1];
				item.Dispose();
				_calendarItemsBase.Remove(item);
			}
			var date = ActualDisplayDate;
			// Consecutive months start from the clamped display date. Example: a display date in
			// March with three slots gives March, April and May.
			for (int i = 0; i < needs; i++)
			{
				if (_calendarItemsBase.Count > i)
				{
					var old = _calendarItemsBase[i];
					// Reused calendars have their navigation and adjacent flags reset here.
					// UpdateItemsAdjacentDay and the button update methods then turn them on again
					// only on the outer calendars.
					old.SuspendLayout();
					old.ShowAdjacentNextMonth = false;
					old.ShowAdjacentPreviousMonth = false;
					old.ShowNextButton = false;
					old.ShowPrevButton = false;
					old.ShowNavigationButtons = ShowNavigationButtons;
					old.DisplayDate = date;
					old.HeaderFontSize = ActualHeaderFontSize;
					old.DisabledForeground = this.DisabledForeground;
					old.ResumeLayout();
				}
				else
				{
					// New calendars have EnableDragTap switched off, so tap and drag on days are
					// handled by this control's own helpers rather than by each month.
					var item = new C1Calendar()
					{
						DisplayDate = date,
						EnableDragTap = false,
						MultiMonthCalendar = this,
						Width = this.MonthWidth,
						Height = this.MonthHeight,
						Margin = this.ItemMargin,
						ShowAdjacentDay = ShowAdjacentDay,
						TodayBackground = TodayBrush,
						SelectionMode = this.SelectionMode,
						ShowAdjacentNextMonth = false,
						ShowAdjacentPreviousMonth = false,
						ShowNextButton = false,
						ShowPrevButton = false,
						ShowNavigationButtons = ShowNavigationButtons,
						ShowHeader = ShowHeader,
						DayOfWeekFormat = this.DayOfWeekFormat,
						HeaderMonthFormat = this.HeaderMonthFormat,
						FirstDayOfWeek = FirstDayOfWeek,
						CalendarType = this.CalendarType,
						Orientation = this.MonthElementOrientation,
						HeaderFontSize = this.ActualHeaderFontSize,
						DisabledForeground = this.DisabledForeground,
						SelectionBackground = this.SelectionBackground,
						SelectionForeground = this.SelectionForeground,
						DayBorderBrush = this.DayBorderBrush,
						DayBackground = this.DayBackground,
						DayForeground = this.DayForeground,
						DayBorderThickness = this.DayBorderThickness,
					};

					// These styles are copied only when they are set, so a null here does not
					// override the child calendar's own default.
					if (this.AdjacentDayStyle != null)
					{
						item.AdjacentDayStyle = this.AdjacentDayStyle;
					}
					if (this.DayOfWeekSlotStyle != null)
					{
						item.DayOfWeekStyle = this.DayOfWeekSlotStyle;
					}
					if (this.DayOfWeekSlotTemplate != null)
					{
						item.DayOfWeekSlotTemplate = this.DayOfWeekSlotTemplate;
					}
					if (this.PrevButtonStyle != null)
					{
						item.PrevButtonStyle = this.PrevButtonStyle;
					}
					if (this.NextButtonStyle != null)
					{
						item.NextButtonStyle = this.NextButtonStyle;
					}

					_calendarItemsBase.Add(item);
				}
				date = date.AddMonths(1);
			}
			UpdateItemsAdjacentDay();
			// Each month gets its share of the selection again, because the months shown may have
			// moved.
			if (SelectedDates != null && SelectedDates.Count() > 0)
			{
				UpdateCalendarSelectedDates();
			}
			Update();
		}

		private void UpdateItemsAdjacentDay()
		{
			if (ShowAdjacentDay)
			{
				if (_calendarItemsBase.Count > 1)
				{
					// With several months, adjacent days show only before the first month and
					// after the last one, so no date appears twice between two months shown side
					// by side.
					_calendarItemsBase[0].ShowAdjacentPreviousMonth = true;
					_calendarItemsBase[_calendarItemsBase.Count - 1].ShowAdjacentNextMonth = true;
				}
				else if (_calendarItemsBase.Count == 1)
				{
					_calendarItemsBase[0].ShowAdjacentPreviousMonth = true;
					_calendarItemsBase[0].ShowAdjacentNextMonth = true;
				}
			}
		}

		#endregion
		#region CalendarHelper

		private event EventHandler CalendarHelperChanged;

		event EventHandler ICalendarHelperOwner.CalendarHelperChanged
		{
			add
			{
				this.CalendarHelperChanged += value;
			}

			remove
			{
				this.CalendarHelperChanged -= value;
			}
		}

		#endregion

		/// <summary>
		/// Handles key down event.
		/// </summary>
		internal async Task<bool> HandleKeyDown(KeyEventArgs e, C1Calendar calendar)
		{
			var key = KeyboardEx.GetKey(e);
			var handled = false;
			var add = 0;
			switch (key)
			{
				case Key.Left:
					add = -1;
					break;
				case Key.Right:
					add = 1;
					break;
				case Key.Up:
					add = -7;
					break;
				case Key.Down:
					add = 7;
					break;
			}

			if (add != 0)
			{
				// The arrow keys move a cursor date by one day or by one week (7 days) from the
				// last anchor, or from SelectedDate when no anchor is set yet. With Ctrl held, the
				// key is left unhandled.
				if (this.SelectedDate != null && !KeyboardEx.IsCtrlPressed(e))
				{
					if (!_anchorDate.HasValue)
						_anchorDate = SelectedDate;
					_anchorDate = _anchorDate.Value.AddDays(add);
					Select(_anchorDate.Value, KeyboardEx.IsCtrlPressed(e), KeyboardEx.IsShiftPressed(e));

					if (this.CalendarItems.Count > 0)
					{
						var firstInDisplayDate = this.CalendarItems.First().ActualDisplayDate;
						var lastInDisplayDate = this.CalendarItems.Last().ActualDisplayDate;

						// When the cursor leaves the months shown, they are realigned so that the
						// calendar holding the focus shows the cursor's month.
						if (_anchorDate.Value < DateTimeEx.GetFirstDayOfMonth(firstInDisplayDate)
							|| _anchorDate.Value > DateTimeEx.GetLastDayOfMonth(lastInDisplayDate))
						{
							await UpdateViewMode(calendar, _anchorDate.Value, false);
							UpdateCalendarSelectedDates();
						}
					}

					// Focus moves to the calendar showing the cursor's month and year, if there is
					// one.
					var item = _calendarItemsBase.FirstOrDefault(c => c.ActualDisplayDate.Month == _anchorDate.Value.Month && c.ActualDisplayDate.Year == _anchorDate.Value.Year);

					if (item != null)
					{
						item.Focus();
					}

					handled = true;
				}
			}
			return handled;
		}

		internal void MinMaxDateChanged()
		{
			RebuildSlots();
			Refresh();
		}

		internal void Refresh()
		{
			foreach (var o in _calendarItemsBase)
			{
				o.Refresh();
			}
		}

		internal void UpdateNexPrevButtonGrid(int col)
		{
			// With one column, the first month holds both buttons. Otherwise Prev is on the first
			// month and Next on the last month of the first row, or on the last month when there
			// are fewer months than columns.
			if (col == 1)
			{
				CalendarItems[0].ShowPrevButton = true;
				CalendarItems[0].ShowNextButton = true;
			}
			else
			{
				CalendarItems[0].ShowPrevButton = true;
				var count = CalendarItems.Count;
				if (count >= col)
				{
					CalendarItems[col - 1].ShowNextButton = true;
				}
				else
				{
					CalendarItems[count - 1].ShowNextButton = true;
				}
			}
			Refresh();
		}

		internal void UpdateNexPrevButton(Orientation orientation)
		{
			// In a vertical stack, the top month holds both buttons; in a horizontal stack, they
			// are split between the first and the last month.
			if (orientation == Orientation.Vertical)
			{
				var item = CalendarItems[0];
				item.ShowNextButton = true;
				item.ShowPrevButton = true;
			}
			else if (CalendarItems.Count == 1)
			{
				var item = CalendarItems[0];
				item.ShowNextButton = true;
				item.ShowPrevButton = true;
			}
			else
			{
				var item = CalendarItems[0];
				item.ShowNextButton = false;
				item.ShowPrevButton = true;
				var item1 = CalendarItems[CalendarItems.Count - 1];
				item1.ShowNextButton = true;
				item1.ShowPrevButton = false;
			}
			Refresh();
		}

		internal void Update()
		{
			// _updating keeps this method from running again while RebuildSlots and the button
			// updates call back into it, and _presenter being null means the template parts are
			// not ready yet.
			if (!_updating && _presenter != null)
			{
				_updating = true;
				try
				{
					if (InternalItemsPanel == null)
					{
						// The panel is found through the first generated container, so it stays
						// null until at least one month container exists. InitializeUI and a
						// change of MonthsPanel clear it so that it is looked up again.
						var itemContainer = _presenter.ItemContainerGenerator.ContainerFromIndex(0) as MonthSlotPresenter;
						if (itemContainer != null)
						{
							InternalItemsPanel = itemContainer.GetParentPanel();
						}
					}
					var height = ActualItemHeight;
					var width = ActualItemWidth;

					if (InternalItemsPanel != null)
					{
						// Any panel type not matched below leaves the count at 0, and RebuildSlots
						// then still keeps one month.
						InternalMonthCount = 0;

						if (IsDefaultPanel)
						{
							var panel = InternalItemsPanel as UniformGrid;
							panel.InvalidateMeasure();
							// Rows and columns are the whole number of item slots that fit, never
							// below 1. Example: an ActualHeight of 600 with item height 260 (250 +
							// 5 + 5) gives 2 rows, and an ActualWidth of 900 with width 280 (250 +
							// 15 + 15) gives 3 columns, so 6 months.
							panel.Rows = Math.Max((int)(this.ActualHeight / height), 1);
							panel.Columns = Math.Max((int)(this.ActualWidth / width), 1);
							InternalMonthCount = panel.Columns * panel.Rows;

							// RebuildSlots is called while _updating is true, so the Update it
							// calls at its end returns at once and there is no recursion.
							RebuildSlots();
							UpdateNexPrevButtonGrid(panel.Columns);
							return;
						}

						var vs = InternalItemsPanel as VirtualizingStackPanel;
						if (vs != null)
						{
							if (vs.Orientation == Orientation.Horizontal)
							{
								InternalMonthCount = Math.Max((int)(this.ActualWidth / width), 1);
							}
							else
							{
								InternalMonthCount = Math.Max((int)(this.ActualHeight / height), 1);
							}
							RebuildSlots();
							UpdateNexPrevButton(vs.Orientation);
							return;
						}

						var panel1 = InternalItemsPanel as Grid;
						if (panel1 != null)
						{
							var r = panel1.RowDefinitions.Count;
							var c = panel1.ColumnDefinitions.Count;

							// Whether the grid arrived with no row or column definitions is
							// decided once, on the first pass. After that it is cached, so the
							// rows and columns this method adds later are not mistaken for ones
							// the user defined.
							if (!_emptyGrid.HasValue)
							{
								_emptyGrid = r == 0 && c == 0;
							}
							// Only a grid that was empty at first gets resized to the available
							// space; a grid the user defined keeps its own row and column count.
							if (_emptyGrid == true)
							{
								r = Math.Max((int)(this.ActualHeight / height), 1);
								c = Math.Max((int)(this.ActualWidth / width), 1);
								panel1.RowDefinitions.Clear();
								panel1.ColumnDefinitions.Clear();
								for (int i = 0; i < r; i++)
								{
									panel1.RowDefinitions.Add(new RowDefinition());
								}
								for (int i = 0; i < c; i++)
								{
									panel1.ColumnDefinitions.Add(new ColumnDefinition());
								}
							}

							// Example: a user grid with 2 rows and 0 columns counts as 2 × 1 = 2
							// months, because a missing dimension counts as one.
							InternalMonthCount = Math.Max(r, 1) * Math.Max(c, 1);

							RebuildSlots();
							UpdateNexPrevButtonGrid(Math.Max(c, 1));
							var index = 0;
							// Each generated container is placed row-major into the cells. The
							// inner break stops at the last calendar, but the outer loop goes on
							// and does nothing more, because index has already passed the calendar
							// count.
							for (int i = 0; i < r; i++)
							{
								for (int j = 0; j < c; j++)
								{
									var itemContainer = _presenter.ItemContainerGenerator.ContainerFromIndex(index) as MonthSlotPresenter;
									if (itemContainer != null)
									{
										Grid.SetRow(itemContainer, i);
										Grid.SetColumn(itemContainer, j);
									}
									index++;
									if (index >= CalendarItems.Count)
									{
										break;
									}
								}
							}

							UpdateNexPrevButtonGrid(Math.Max(c, 1));

							return;
						}

						var panel2 = InternalItemsPanel as UniformGrid;
						if (panel2 != null)
						{
							// The same empty-at-first rule applies to a user UniformGrid: only
							// when both Rows and Columns start at 0 does it follow the available
							// size.
							if (!_emptyGrid.HasValue)
							{
								_emptyGrid = panel2.Rows == 0 && panel2.Columns == 0;
							}
							if (_emptyGrid == true)
							{
								panel2.Rows = Math.Max((int)(this.ActualHeight / height), 1);
								panel2.Columns = Math.Max((int)(this.ActualWidth / width), 1);
							}
							InternalMonthCount = Math.Max(panel2.Rows, 1) * Math.Max(panel2.Columns, 1);
							RebuildSlots();
							UpdateNexPrevButtonGrid(Math.Max(panel2.Columns, 1));
							return;
						}

						var panel3 = InternalItemsPanel as StackPanel;
						if (panel3 != null)
						{
							if (panel3.Orientation == Orientation.Horizontal)
							{
								InternalMonthCount = Math.Max((int)(this.ActualWidth / width), 1);
							}
							else
							{
								InternalMonthCount = Math.Max((int)(this.ActualHeight / height), 1);
							}
							RebuildSlots();
							UpdateNexPrevButton(panel3.Orientation);
						}
					}
				}
				finally
				{
					_updating = false;
				}
			}
		}

		private bool IsUIInitialized { get; set; }

		
		internal ThemeEx Theme { get; set; }

		static C1MultiMonthCalendar()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(C1MultiMonthCalendar), new FrameworkPropertyMetadata(typeof(C1MultiMonthCalendar)));
			InitializeStatic();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1MultiMonthCalendar"/> class.
		/// </summary>
		public C1MultiMonthCalendar()
		{
			this.Theme = ThemeEx.ForContext(this);
			global::C1.Util.Licensing.LicenseHelper.Validate(typeof(BELVIVAN.Calendar.C1MultiMonthCalendar), this);
			InitializeModel();
		}

		/// <summary>
		/// Called when user control template is applied.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// When the template is applied again, the old tap and drag helpers are removed first,
			// so no handler is left attached twice.
			if (IsUIInitialized)
			{
				FinalizeUI();
			}
			base.OnApplyTemplate();
			this.IsUIInitialized = true;
			InitializeUI();
		}

		/// <summary>
		/// Gets a value indicating whether the control has been disposed.
		/// </summary>
		public bool IsDisposed { get; private set; }

		/// <summary>
		/// Gets or sets the site of the component.
		/// </summary>
		public ISite Site { get; set; }

		/// <summary>
		/// Occurs when the control is disposed.
		/// </summary>
		public event EventHandler Disposed;

		/// <summary>
		/// Releases the resources used by the control.
		/// </summary>
		public void Dispose()
		{
			// Dispose removes only the UI helpers; the calendars and the selection are left as
			// they are.
			if (IsUIInitialized)
			{
				FinalizeUI();
				IsUIInitialized = false;
			}
			IsDisposed = true;
			Disposed?.Invoke(this, new EventArgs());
		}

		private static void InitializeStatic()
		{
			FocusVisualStyleProperty.OverrideMetadata(typeof(C1MultiMonthCalendar), new FrameworkPropertyMetadata(null));
			FocusableProperty.OverrideMetadata(typeof(C1MultiMonthCalendar), new FrameworkPropertyMetadata(false));
		}

		private void InitializeModel()
		{
			InvalidateTheme();
			// The selection is set up before the calendar collection exists. The change handler
			// only hooks the list and raises events, so nothing reaches the empty collection here.
			SelectedDates = new DateList();
			this._calendarItemsBase = new DeferrableObservableCollection<C1Calendar>();
			this._calendarItems = new ReadOnlyObservableCollection<C1Calendar>(this._calendarItemsBase);
			this.LayoutUpdated += OnLayoutUpdated;
			this.Loaded += OnLoaded;
			this.IsInitializedInternal = true;
		
			// RebuildSlots returns at once here, because _presenter is not yet set; the months are
			// created later, during layout.
			RebuildSlots();
			this.CalendarHelper = new CalendarHelper();
		}

		private void InitializeUI()
		{
			InternalItemsPanel = null;
			// The tap and drag helpers are created again on each template application; FinalizeUI
			// takes them down.
			_tapHelper = new C1TapHelper(this, false, true, true);
			_tapHelper.Tapped += OnTapped;
			_dragHelper = new C1DragHelper(this, C1DragHelperMode.TranslateX | C1DragHelperMode.TranslateY, 8, true, true, false, false, false);
			_dragHelper.DragStarted += OnDragStarted;
			_dragHelper.DragDelta += OnDragDelta;
		}

		private void FinalizeUI()
		{
			if (_tapHelper != null)
			{
				_tapHelper.Tapped -= OnTapped;
				_tapHelper.FinalizeHelper();
				_tapHelper = null;
			}
			if (_dragHelper != null)
			{
				_dragHelper.DragStarted -= OnDragStarted;
				_dragHelper.DragDelta -= OnDragDelta;
				_dragHelper = null;
			}
		}
		#region Properties
		#region DisplayDate

		/// <summary>
		/// Gets or sets the date that appears first in the calendar.
		/// </summary>
		/// <value>
		/// The date that appears first in the calendar.
		/// </value>
		public DateTime DisplayDate
		{
			get => (DateTime)GetValue(DisplayDateProperty);
			set => SetValue(DisplayDateProperty, value);
		}

		private void OnDisplayDateChanged()
		{
			foreach (var d in _calendarItemsBase)
			{
				d.UpdateNavigationButtonStates();
			}
		}

		/// <summary>
		/// Identifies the <see cref="DisplayDate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DisplayDateProperty =
			DependencyProperty.Register(nameof(DisplayDate), typeof(DateTime), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(DateTime.Today, (d, e) => ((C1MultiMonthCalendar)d).OnDisplayDateChanged()));

		#endregion
		#region MonthElementOrientation

		/// <summary>
		/// Gets or sets the orientation of version of calendar.
		/// </summary>
		public System.Windows.Controls.Orientation MonthElementOrientation
		{
			get => (System.Windows.Controls.Orientation)GetValue(MonthElementOrientationProperty);
			set => SetValue(MonthElementOrientationProperty, value);
		}

		private void OnMonthElementOrientationChanged()
		{
			foreach (var c in this._calendarItemsBase)
			{
				c.Orientation = MonthElementOrientation;
			}
		}

		/// <summary>
		/// Identifies the <see cref="MonthElementOrientation"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MonthElementOrientationProperty =
			DependencyProperty.Register(nameof(MonthElementOrientation), typeof(Orientation), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(Orientation.Horizontal, (d, e) => ((C1MultiMonthCalendar)d).OnMonthElementOrientationChanged()));

		#endregion
		#region CalendarType

		/// <summary>
		/// Gets or sets the type of default calendar.
		/// </summary>
		public CalendarType CalendarType
		{
			get => (CalendarType)GetValue(CalendarTypeProperty);
			set => SetValue(CalendarTypeProperty, value);
		}

		private void OnCalendarTypeChanged()
		{
			foreach (var c in this._calendarItemsBase)
			{
				c.CalendarType = this.CalendarType;
			}
		}

		/// <summary>
		/// Identifies the <see cref="CalendarType"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CalendarTypeProperty =
			DependencyProperty.Register(nameof(CalendarType), typeof(CalendarType), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(CalendarType.Default, (d, e) => ((C1MultiMonthCalendar)d).OnCalendarTypeChanged()));

		#endregion
		#region FirstDayOfWeek

		/// <summary>
		/// Gets or sets a value designating which day of the week should
		/// be used as the first one when showing calendar.
		/// </summary>
		/// <value>
		/// A <see cref="DayOfWeek"/> value representing the day that should be displayed as
		/// the first column of the calendar.
		/// </value>
		public DayOfWeek? FirstDayOfWeek
		{
			get => (DayOfWeek?)GetValue(FirstDayOfWeekProperty);
			set => SetValue(FirstDayOfWeekProperty, value);
		}

		private void OnFirstDayOfWeekChanged()
		{
			foreach (var c in this._calendarItemsBase)
			{
				c.FirstDayOfWeek = this.FirstDayOfWeek;
			}
		}

		/// <summary>
		/// Identifies the <see cref="FirstDayOfWeek"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FirstDayOfWeekProperty =
			DependencyProperty.Register(nameof(FirstDayOfWeek), typeof(DayOfWeek?), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(default(DayOfWeek?), (d, e) => ((C1MultiMonthCalendar)d).OnFirstDayOfWeekChanged()));

		#endregion
		#region DayOfWeekFormat

		/// <summary>
		/// Gets or sets the format of day of week.
		/// </summary>
		public string DayOfWeekFormat
		{
			get => (string)GetValue(DayOfWeekFormatProperty);
			set => SetValue(DayOfWeekFormatProperty, value);
		}

		private void OnDayOfWeekFormatChanged()
		{
			foreach (var c in this._calendarItemsBase)
			{
				c.DayOfWeekFormat = this.DayOfWeekFormat;
			}
			// The day-of-week format changes each month's header cells, so the months are rebuilt
			// after the format is passed on.
			RebuildSlots();
		}

		/// <summary>
		/// Identifies the <see cref="DayOfWeekFormat"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DayOfWeekFormatProperty =
			DependencyProperty.Register(nameof(DayOfWeekFormat), typeof(string), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(null, (d, e) => ((C1MultiMonthCalendar)d).OnDayOfWeekFormatChanged()));

		#endregion
		#region HeaderMonthFormat

		/// <summary>
		/// Gets or sets a string that specifies how the month will
		/// be formatted in the month calendar's header.
		/// </summary>
		/// <value>
		/// A format string that specifies how the month will be formatted in the calendar's
		/// header.
		/// </value>
		public string HeaderMonthFormat
		{
			get => (string)GetValue(HeaderMonthFormatProperty);
			set => SetValue(HeaderMonthFormatProperty, value);
		}

		private void OnHeaderMonthFormatChanged()
		{
			foreach (var c in this._calendarItemsBase)
			{
				c.HeaderMonthFormat = this.HeaderMonthFormat;
			}
		}

		/// <summary>
		/// Identifies the <see cref="HeaderMonthFormat"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderMonthFormatProperty=
			DependencyProperty.Register(nameof(HeaderMonthFormat), typeof(string), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(null, (d, e) => ((C1MultiMonthCalendar)d).OnHeaderMonthFormatChanged()));

		#endregion
		#region ShowHeader

		/// <summary>
		/// Gets or sets a value indicating whether header is visible.
		/// </summary>
		/// <value>
		/// Default value is <c>true</c>.
		/// </value>
		public bool ShowHeader
		{
			get => (bool)GetValue(ShowHeaderProperty);
			set => SetValue(ShowHeaderProperty, value);
		}

		private void OnShowHeaderChanged()
		{
			foreach (var c in this._calendarItemsBase)
			{
				c.ShowHeader = this.ShowHeader;
			}
		}

		/// <summary>
		/// Identifies the <see cref="ShowHeader"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowHeaderProperty =
			DependencyProperty.Register(nameof(ShowHeader), typeof(bool), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(true, (d, e) => ((C1MultiMonthCalendar)d).OnShowHeaderChanged()));

		#endregion
		#region ShowNavigationButtons

		/// <summary>
		/// Gets or sets a value indicating whether navigation button in the header is visible.
		/// </summary>
		/// <value>
		/// Default value is <c>true</c>.
		/// </value>
		public bool ShowNavigationButtons
		{
			get => (bool)GetValue(ShowNavigationButtonsProperty);
			set => SetValue(ShowNavigationButtonsProperty, value);
		}

		private void OnShowNavigationButtonsChanged()
		{
			foreach (var c in this._calendarItemsBase)
			{
				c.ShowNavigationButtons = this.ShowNavigationButtons;
			}
		}

		/// <summary>
		/// Identifies the <see cref="ShowNavigationButtons"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowNavigationButtonsProperty =
			DependencyProperty.Register(nameof(ShowNavigationButtons), typeof(bool), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(true, (d, e) => ((C1MultiMonthCalendar)d).OnShowNavigationButtonsChanged()));

		#endregion
		#region ShowAdjacentDay

		/// <summary>
		/// Gets or sets a value indicating whether days that are in the adjacent months are visible.
		/// </summary>
		/// <value>
		/// Default value is <c>true</c>.
		/// </value>
		public bool ShowAdjacentDay
		{
			get => (bool)GetValue(ShowAdjacentDayProperty);
			set => SetValue(ShowAdjacentDayProperty, value);
		}

		/// <summary>
		/// Changing ShowAdjacentDay does nothing until at least one month exists.
		/// </summary>
		private void OnShowAdjacentDayChanged()
		{
			if (_calendarItemsBase.Count == 0)
			{
				return;
			}
			UpdateItemsAdjacentDay();
			foreach (var item in _calendarItemsBase)
			{
				item.ShowAdjacentDay = ShowAdjacentDay;
			}
		}

		/// <summary>
		/// Identifies the <see cref="ShowAdjacentDay"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowAdjacentDayProperty =
			DependencyProperty.Register(nameof(ShowAdjacentDay), typeof(bool), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(true, (d, e) => ((C1MultiMonthCalendar)d).OnShowAdjacentDayChanged()));

		#endregion
		#region RequestedTheme

		/// <summary>
		/// Gets or sets the desired version of the calendar.
		/// </summary>
		public ControlTheme RequestedTheme
		{
			get => (ControlTheme)GetValue(RequestedThemeProperty);
			set => SetValue(RequestedThemeProperty, value);
		}

		private void OnRequestedThemeChanged()
		{
			// GetTheme always returns the default theme, whatever the requested theme.
			var res = GetTheme(this._requestedTheme);
			SetCurrentValue(ThemeResourceProperty, res);
		}

		/// <summary>
		/// Identifies the <see cref="RequestedTheme"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RequestedThemeProperty =
			DependencyProperty.Register(nameof(RequestedTheme), typeof(ControlTheme), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(ControlTheme.Default, (d, e) => ((C1MultiMonthCalendar)d).OnRequestedThemeChanged()));

		#endregion
		#region ThemeResource

		/// <summary>
		/// Specifies resource dictionary containing calendar’s theme.
		/// </summary>
		/// <value>
		/// Returns a ResourceDictionary that defines the appearance of the calendar.
		/// </value>
		public ResourceDictionary ThemeResource
		{
			get => (ResourceDictionary)GetValue(ThemeResourceProperty);
			set => SetValue(ThemeResourceProperty, value);
		}

		private void OnThemeResourceChanged()
		{
			OnThemeChanged();
		}

		/// <summary>
		/// Identifies the <see cref="ThemeResource"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ThemeResourceProperty = DependencyProperty.Register(
			nameof(ThemeResource), typeof(ResourceDictionary), typeof(C1MultiMonthCalendar),
			new PropertyMetadata(null, (d, e) => ((C1MultiMonthCalendar)d).OnThemeResourceChanged()));

		#endregion
		#region SelectedDate

		/// <summary>
		/// Gets or sets the date from selection.
		/// </summary>
		public DateTime? SelectedDate
		{
			get => (DateTime?)GetValue(SelectedDateProperty);
			set => SetValue(SelectedDateProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="SelectedDate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedDateProperty =
			DependencyProperty.Register(nameof(SelectedDate), typeof(DateTime?), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(null, (d, e) => ((C1MultiMonthCalendar)d).OnSelectedDateChanged((DateTime?)e.OldValue, (DateTime?)e.NewValue)));

		#endregion
		#region MinDate

		/// <summary>
		/// Gets or sets the minimum available date.
		/// </summary>
		public DateTime? MinDate
		{
			get => (DateTime?)GetValue(MinDateProperty);
			set => SetValue(MinDateProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="MinDate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinDateProperty =
			DependencyProperty.Register(nameof(MinDate), typeof(DateTime?), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(null, (d, e) => ((C1MultiMonthCalendar)d).MinMaxDateChanged()));

		#endregion
		#region MaxDate

		/// <summary>
		/// Gets or sets the maximum available date.
		/// </summary>
		public DateTime? MaxDate
		{
			get => (DateTime?)GetValue(MaxDateProperty);
			set => SetValue(MaxDateProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="MaxDate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxDateProperty =
			DependencyProperty.Register(nameof(MaxDate), typeof(DateTime?), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(null, (d, e) => ((C1MultiMonthCalendar)d).MinMaxDateChanged()));

		#endregion
		#region CalendarHelper

		/// <summary>
		/// Gets or sets the calendar helper containing formatting information about month headers and day of week headers. 
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CalendarHelper CalendarHelper
		{
			get => (CalendarHelper)GetValue(CalendarHelperProperty);
			set => SetValue(CalendarHelperProperty, value);
		}

		private void OnCalendarHelperChanged()
		{
			// Clearing the helper brings back its default value through InvalidateProperty, then
			// this method returns without rebuilding.
			if (CalendarHelper == null)
			{
				InvalidateCalendarHelper();
				return;
			}
			if (this.CalendarHelper != null)
			{
				RebuildSlots();
			}
			if (CalendarHelperChanged != null)
			{
				CalendarHelperChanged(this, null);
			}
		}

		/// <summary>
		/// Identifies the <see cref="CalendarHelper"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CalendarHelperProperty =
			DependencyProperty.Register(nameof(CalendarHelper), typeof(CalendarHelper), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(null, (d, e) => ((C1MultiMonthCalendar)d).OnCalendarHelperChanged()));

		#endregion
		#region DaysPanel

		/// <summary>
		/// Gets or sets default panel for containing days.
		/// </summary>
		public ItemsPanelTemplate DaysPanel
		{
			get => (ItemsPanelTemplate)GetValue(DaysPanelProperty);
			set => SetValue(DaysPanelProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="DaysPanel"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DaysPanelProperty =
			DependencyProperty.Register(nameof(DaysPanel), typeof(ItemsPanelTemplate), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(null));

		#endregion
		#region DaySlotTemplate

		/// <summary>
		/// Gets or sets the data template used to display the content of the day slot.
		/// </summary>
		public DataTemplate DaySlotTemplate
		{
			get => (DataTemplate)GetValue(DaySlotTemplateProperty);
			set => SetValue(DaySlotTemplateProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="DaySlotTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DaySlotTemplateProperty =
			DependencyProperty.Register(nameof(DaySlotTemplate), typeof(DataTemplate), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(null));

		#endregion
		#region DaySlotStyle

		/// <summary>
		/// Gets or sets the visual style of day slots in month calendar.
		/// </summary>
		public Style DaySlotStyle
		{
			get => (Style)GetValue(DaySlotStyleProperty);
			set => SetValue(DaySlotStyleProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="DaySlotStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DaySlotStyleProperty =
			DependencyProperty.Register(nameof(DaySlotStyle), typeof(Style), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(null));

		#endregion
		#region DaysOfWeekPanel

		/// <summary>
		/// Gets or sets default panel for containing day of week headers.
		/// </summary>
		public ItemsPanelTemplate DaysOfWeekPanel
		{
			get => (ItemsPanelTemplate)GetValue(DaysOfWeekPanelProperty);
			set => SetValue(DaysOfWeekPanelProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="DaysOfWeekPanel"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DaysOfWeekPanelProperty =
			DependencyProperty.Register(nameof(DaysOfWeekPanel), typeof(ItemsPanelTemplate), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(null));

		#endregion
		#region DayOfWeekSlotTemplate

		/// <summary>
		/// Gets or sets the data template used to display the content of the day of week header slot.
		/// </summary>
		public DataTemplate DayOfWeekSlotTemplate
		{
			get => (DataTemplate)GetValue(DayOfWeekSlotTemplateProperty);
			set => SetValue(DayOfWeekSlotTemplateProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="DayOfWeekSlotTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DayOfWeekSlotTemplateProperty =
			DependencyProperty.Register(nameof(DayOfWeekSlotTemplate), typeof(DataTemplate), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(null));

		#endregion
		#region DayOfWeekSlotStyle

		/// <summary>
		/// Gets or sets the style of day of week header slots in month calendar.
		/// </summary>
		public Style DayOfWeekSlotStyle
		{
			get => (Style)GetValue(DayOfWeekSlotStyleProperty);
			set => SetValue(DayOfWeekSlotStyleProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="DayOfWeekSlotStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DayOfWeekSlotStyleProperty =
			DependencyProperty.Register(nameof(DayOfWeekSlotStyle), typeof(Style), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(null));

		#endregion
		#region MonthCount

		/// <summary>
		/// Gets or sets the default number of months to be created, the actual calendars slots will be adjusted according to the size of <see cref="MonthsPanel"/> if this property is not set(its value equals 0).
		/// </summary>
		public int MonthCount
		{
			get => (int)GetValue(MonthCountProperty);
			set => SetValue(MonthCountProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="MonthCount"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MonthCountProperty =
			DependencyProperty.Register(nameof(MonthCount), typeof(int), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(0, (d, e) => ((C1MultiMonthCalendar)d).Update()));
		#endregion
		#region MonthCalendarStyle

		/// <summary>
		/// Gets or sets the visual style of child <see cref="C1Calendar"/> control.
		/// </summary>
		public Style MonthCalendarStyle
		{
			get => (Style)GetValue(MonthCalendarStyleProperty);
			set => SetValue(MonthCalendarStyleProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="MonthCalendarStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MonthCalendarStyleProperty =
			DependencyProperty.Register(nameof(MonthCalendarStyle), typeof(Style), typeof(C1MultiMonthCalendar), new PropertyMetadata(null));

		#endregion
		#region MonthSlotStyle

		/// <summary>
		/// Gets or sets the visual style of child <see cref="MonthSlotPresenter"/>.
		/// </summary>
		public Style MonthSlotStyle
		{
			get => (Style)GetValue(MonthSlotStyleProperty);
			set => SetValue(MonthSlotStyleProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="MonthSlotStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MonthSlotStyleProperty =
			DependencyProperty.Register(nameof(MonthSlotStyle), typeof(Style), typeof(C1MultiMonthCalendar), new PropertyMetadata(null));

		#endregion
		#region MonthsPanel
		private bool _resettingPanel;
		/// <summary>
		/// Gets or sets the panel used to display months.
		/// </summary>
		public ItemsPanelTemplate MonthsPanel
		{
			get => (ItemsPanelTemplate)GetValue(MonthsPanelProperty);
			set => SetValue(MonthsPanelProperty, value);
		}
		private void OnMonthsPanelChanged()
		{
			// Clearing MonthsPanel brings back the default UniformGrid and sets the property
			// again. The _resettingPanel flag keeps that panel marked as the default one.
			if (MonthsPanel == null)
			{
				SetDefaultPanel();
				return;
			}
			if (!_resettingPanel)
			{
				this._isDefaultPanel = false;
			}
			// The panel instance is dropped so that Update finds the panel from the new template.
			InternalItemsPanel = null;
			Update();
		}
		/// <summary>
		/// Identifies the <see cref="MonthsPanel"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MonthsPanelProperty =
			DependencyProperty.Register(nameof(MonthsPanel), typeof(ItemsPanelTemplate), typeof(C1MultiMonthCalendar), new PropertyMetadata(PlatformIndependent.C1LoadXaml<ItemsPanelTemplate>(
				"<ItemsPanelTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" >\r\n\t<UniformGrid  VerticalAlignment=\"Top\" HorizontalAlignment=\"Left\"/>\r\n</ItemsPanelTemplate>"), 
				(d, e) => ((C1MultiMonthCalendar)d).OnMonthsPanelChanged()));

		#endregion
		#region MonthWidth

		/// <summary>
		/// Gets or sets the width of month slot.
		/// </summary>
		public double MonthWidth
		{
			get => (double)GetValue(MonthWidthProperty);
			set => SetValue(MonthWidthProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="MonthWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MonthWidthProperty =
			DependencyProperty.Register(nameof(MonthWidth), typeof(double), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(250d, (d, e) => ((C1MultiMonthCalendar)d).Update()));

		#endregion
		#region MonthHeight

		/// <summary>
		/// Gets or sets the height of month slot.
		/// </summary>
		public double MonthHeight
		{
			get => (double)GetValue(MonthHeightProperty);
			set => SetValue(MonthHeightProperty, value);
		}

		/// <summary>
		/// Identifies the <see cref="MonthHeight"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MonthHeightProperty =
			DependencyProperty.Register(nameof(MonthHeight), typeof(double), typeof(C1MultiMonthCalendar),
				new PropertyMetadata(250d, (d, e) => ((C1MultiMonthCalendar)d).Update()));

		#endregion
		#endregion
	}
}
