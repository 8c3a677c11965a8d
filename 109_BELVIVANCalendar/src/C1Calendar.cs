/*
 * Implements the calendar control. It pages through a month of days, a year of months or a decade
 * of years by buttons, arrow keys or view-mode zooms, and keeps single or multiple date
 * selections. GetDaysSlots, GetMonthsSlots, GetYearSlots and GetHeaders describe the grid cells.
 * The Get*Slot factories build their content and raise a loading event for each. Select builds a
 * candidate selection, lets SelectionChanging see it, then writes SelectedDate,
 * ActualSelectedDates and SelectedDates under _changingSelection. Two one-slot semaphores
 * serialize view-mode changes and navigation. A per-frame callback eases leftover panel offsets
 * back to rest or onto the neighbouring page.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BELVIVAN.Core;
using System.Threading.Tasks;
using System.Threading;
using System.Globalization;
using System.Collections.Generic;
using System.Windows.Media;
using C1.Util.Licensing;
using System.Collections.Specialized;
using C1.CodeGeneration;

namespace BELVIVAN.Calendar
{
	/// <summary>
	/// Represents a calendar control which allows the user to select one or more dates.
	/// </summary>
	[C1ControlAttribute]
	[TemplatePart(Name = "HeadersPanel", Type = typeof(CalendarHeadersPanel))]
	[TemplatePart(Name = "DaysPanel", Type = typeof(CalendarDaysPanel))]
	[TemplatePart(Name = "MonthsPanel", Type = typeof(CalendarMonthsPanel))]
	[TemplatePart(Name = "DaysOfWeekPanel", Type = typeof(CalendarDaysOfWeekPanel))]
	[TemplatePart(Name = "YearsPanel", Type = typeof(CalendarYearsPanel))]
	[TemplatePart(Name = "NextButton", Type = typeof(C1Button))]
	[TemplatePart(Name = "PrevButton", Type = typeof(C1Button))]
	[TemplatePart(Name = "HeaderView", Type = typeof(FrameworkElement))]
	[TemplatePart(Name = "DaysView", Type = typeof(FrameworkElement))]
	[TemplatePart(Name = "DaysOfWeekView", Type = typeof(FrameworkElement))]
	[TemplatePart(Name = "MonthView", Type = typeof(FrameworkElement))]
	[TemplatePart(Name = "YearView", Type = typeof(FrameworkElement))]
	[TemplatePart(Name = "DecadeView", Type = typeof(FrameworkElement))]
	public partial class C1Calendar : C1View, IComponent
	{
		/// <summary>
		/// One cached style per slot kind, each rebuilt by its Get*Style method after Invalidate.
		/// The today, adjacent, disabled, month and year builders merge ActualDayStyle, so
		/// invalidating the day style also requires invalidating the styles built on it.
		/// </summary>
		private CachedValue<Style> _actualSlotStyle;
		private CachedValue<Style> _actualHeaderStyle;
		private CachedValue<Style> _actualDayOfWeekStyle;
		private CachedValue<Style> _actualDayStyle;
		private CachedValue<Style> _actualAdjacentStyle;
		private CachedValue<Style> _actualDisabledStyle;
		private CachedValue<Style> _actualTodayStyle;
		private CachedValue<Style> _actualMonthStyle;
		private CachedValue<Style> _actualDisabledMonthStyle;
		private CachedValue<Style> _actualYearStyle;
		private CachedValue<Style> _actualAdjacentYearStyle;
		private CachedValue<Style> _actualDisabledYearStyle;
		private CachedValue<Style> _actualSelectionStyle;
		private C1TapHelper _tapHelper;
		private C1DragHelper _dragHelper;
		/// <summary>
		/// True while GoBackAsync or GoForwardAsync runs. OnRendering skips its snapping then, so
		/// it does not fight the navigation slide.
		/// </summary>
		private bool _animating;
		private double _startingTranslation;
		/// <summary>
		/// Once a per-frame step falls below 0.1, the offset jumps straight to its target.
		/// </summary>
		private const double Epsilon = 0.1;
		/// <summary>
		/// Each frame moves the offset by 1/8 of the remaining distance. Going from 80 toward 0,
		/// the offset becomes 70, then 61.25, and so on.
		/// </summary>
		private const double SnapAcceleration = 8;
		/// <summary>
		/// The last date handled by a tap, drag or arrow key. Arrow keys step it by days, and a
		/// drag ignores the slot that equals it.
		/// </summary>
		private DateTime? _anchorDate;
		/// <summary>
		/// Re-entrancy guard, set while this class writes SelectedDate or SelectedDates itself. The
		/// two property callbacks then skip mirroring one value into the other.
		/// </summary>
		private bool _changingSelection;

		/// <summary>
		/// Gets or sets whether drag and tap events are enabled.
		/// </summary>
		internal bool EnableDragTap { get; set; } = true;

		/// <summary>
		/// Each semaphore has one slot. A second view-mode change, or a second navigation, waits
		/// until the first releases in its finally block instead of animating at the same time.
		/// </summary>
		private SemaphoreSlim _viewModeSemaphore = new SemaphoreSlim(1);
		private SemaphoreSlim _navigationSemaphore = new SemaphoreSlim(1);
		/// <summary>
		/// Starts true so Refresh does nothing until InitializeUI completes. SuspendLayout and
		/// ResumeLayout toggle the same flag.
		/// </summary>
		private bool _isInitializing = true;

		// Visibility of the right and left arrow.
		private bool _showNextButton = true;
		private bool _showPrevButton = true;

		/// <summary>
		/// Standard .NET custom formats: the abbreviated month name, and a four-digit year.
		/// </summary>
		internal const string MONTH_FORMAT = "MMM";
		internal const string YEAR_FORMAT = "yyyy";
		/// <summary>
		/// "g" prefixes the era name. It is chosen when the active calendar has more than one era.
		/// </summary>
		internal const string YEAR_FORMAT_WITH_ERA = "gyyyy";

		/// <summary>
		/// When a host clears these, GetDaysSlots marks the current page's slots in the next or
		/// previous month with _showAdjacent false.
		/// </summary>
		internal bool ShowAdjacentNextMonth = true;
		internal bool ShowAdjacentPreviousMonth = true;
		// The highest level view.
		internal C1MultiMonthCalendar MultiMonthCalendar;
		/// <summary>
		/// Set only during UpdateSelectedDates. In a hosted calendar it stops OnSelectionChanged
		/// from raising SelectionChanged for a selection pushed in by the host.
		/// </summary>
		private bool _skipEvent;

		/// <summary>
		/// Gets the animation properties to be used when changing the <see cref="ViewMode"/> value.
		/// </summary>
		public CalendarViewModeAnimation ViewModeAnimation { get; private set; }

		/// <summary>
		/// Gets the <see cref="C1Animation"/> to be used when changing the <see cref="DisplayDate"/> value.
		/// </summary>
		public C1Animation NavigateAnimation { get; private set; }

		/// <summary>
		/// Occurs when the <see cref="ViewMode"/> changed.
		/// </summary>
		public event EventHandler ViewModeChanged;
		/// <summary>
		/// Occurs when the <see cref="DisplayDate"/> changed.
		/// </summary>
		public event EventHandler DisplayDateChanged;
		/// <summary>
		/// Occurs before the <see cref="DisplayDate"/> value changed.
		/// </summary>
		public event EventHandler DisplayDateChanging;

		/// <summary>
		/// Occurs when a <see cref="CalendarDayOfWeekSlotInfo"/> is loading.
		/// </summary>
		public event EventHandler<CalendarDayOfWeekSlotLoadingEventArgs> DayOfWeekSlotLoading;
		/// <summary>
		/// Occurs when a <see cref="CalendarDaySlotInfo"/> is loading.
		/// </summary>
		public event EventHandler<CalendarDaySlotLoadingEventArgs> DaySlotLoading;
		/// <summary>
		/// Occurs when a <see cref="CalendarMonthSlotInfo"/> is loading.
		/// </summary>
		public event EventHandler<CalendarMonthSlotLoadingEventArgs> MonthSlotLoading;
		/// <summary>
		/// Occurs when a <see cref="CalendarYearSlotInfo"/> is loading.
		/// </summary>
		public event EventHandler<CalendarYearSlotLoadingEventArgs> YearSlotLoading;
        /// <summary>
        /// Occurs before the selection changes.
        /// </summary>
        public event EventHandler<CalendarSelectionChangingEventArgs> SelectionChanging;
		/// <summary>
		/// Occurs after the selection changes. 
		/// </summary>
		public event EventHandler<CalendarSelectionChangedEventArgs> SelectionChanged;
		/// <summary>
		/// Occurs when a header is loading.
		/// </summary>
		public event EventHandler<CalendarHeaderLoadingEventArgs> HeaderLoading;

		/// <summary>
		/// Raises the <see cref="ViewModeChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains data to be used by the event.</param>
		protected internal virtual void OnViewModeChanged(EventArgs e)
		{
			ViewModeChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="DisplayDateChanging"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains data to be used by the event.</param>
		protected internal virtual void OnDisplayDateChanging(EventArgs e)
		{
			DisplayDateChanging?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="DisplayDateChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains data to be used by the event.</param>
		protected internal virtual void OnDisplayDateChanged(EventArgs e)
		{
			// Buttons are re-enabled before listeners run, so handlers see button states that
			// match the new date.
			UpdateNavigationButtonStates();
			DisplayDateChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="DayOfWeekSlotLoading"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CalendarDayOfWeekSlotLoadingEventArgs"/> that contains data to be used by the event.</param>
		protected internal virtual void OnDayOfWeekSlotLoading(CalendarDayOfWeekSlotLoadingEventArgs e)
		{
			DayOfWeekSlotLoading?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="DaySlotLoading"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CalendarDaySlotLoadingEventArgs"/> that contains data to be used by the event.</param>
		protected internal virtual void OnDaySlotLoading(CalendarDaySlotLoadingEventArgs e)
		{
			DaySlotLoading?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="MonthSlotLoading"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CalendarMonthSlotLoadingEventArgs"/> that contains data to be used by the event.</param>
		protected internal virtual void OnMonthSlotLoading(CalendarMonthSlotLoadingEventArgs e)
		{
			MonthSlotLoading?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="YearSlotLoading"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CalendarYearSlotLoadingEventArgs"/> that contains data to be used by the event.</param>
		protected internal virtual void OnYearSlotLoading(CalendarYearSlotLoadingEventArgs e)
		{
			YearSlotLoading?.Invoke(this, e);
		}

        /// <summary>
        /// Raises the <see cref="SelectionChanging"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CalendarSelectionChangingEventArgs"/> that contains data to be used by the event.</param>
        protected internal virtual void OnSelectionChanging(CalendarSelectionChangingEventArgs e)
		{
			SelectionChanging?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="SelectionChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CalendarSelectionChangedEventArgs"/> that contains data to be used by the event.</param>
		protected internal virtual void OnSelectionChanged(CalendarSelectionChangedEventArgs e)
		{
			// Only a hosted calendar is silenced; a standalone one ignores _skipEvent.
			if (MultiMonthCalendar != null && _skipEvent)
			{
				return;
			}

			SelectionChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="HeaderLoading"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CalendarHeaderLoadingEventArgs"/> that contains data to be used by the event.</param>
		protected internal void OnHeaderLoading(CalendarHeaderLoadingEventArgs e)
		{
			HeaderLoading?.Invoke(this, e);
		}

		/// <summary>
		/// Refreshes the content of the calendar.
		/// </summary>
		public void Refresh()
		{
			Refresh(false);
		}

		/// <summary>
		/// Does nothing while initialization or SuspendLayout is in effect. Otherwise it resets any
		/// drag or slide offset to 0, so the panels are rebuilt at rest, and passes keepSlotContent
		/// on to each panel that exists.
		/// </summary>
		internal void Refresh(bool keepSlotContent)
		{
			if (_isInitializing)
			{
				return;
			}

			TranslateTo(0);

			if (_elementHeadersPanel != null)
			{
				_elementHeadersPanel.Refresh(keepSlotContent);
			}
			if (_elementDaysOfWeekPanel != null)
			{
				_elementDaysOfWeekPanel.Refresh(keepSlotContent);
			}
			if (_elementDaysPanel != null)
			{
				_elementDaysPanel.Refresh(keepSlotContent);
			}
			if (_elementMonthsPanel != null)
			{
				_elementMonthsPanel.Refresh(keepSlotContent);
			}
			if (_elementYearsPanel != null)
			{
				_elementYearsPanel.Refresh(keepSlotContent);
			}
		}

		#region internal

		#region revert

		/// <summary>
		/// Only the flag changes. ResumeLayout does not refresh, so pending changes appear on the
		/// next Refresh.
		/// </summary>
		internal void SuspendLayout()
		{
			_isInitializing = true;
		}

		internal void ResumeLayout()
		{
			_isInitializing = false;
		}

		#endregion

		internal void UpdateNavigationButtonStates()
		{
			if (_elementPrevButton != null)
			{
				_elementPrevButton.IsEnabled = CanGoBack;
			}
			if (_elementNextButton != null)
			{
				_elementNextButton.IsEnabled = CanGoForward;
			}
		}

		/// <summary>
		/// Recomputes button enablement on every load and hooks the per-frame callback that drives
		/// OnRendering.
		/// </summary>
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			UpdateNavigationButtonStates();
			C1RenderThread.Rendering += OnRendering;
		}

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			C1RenderThread.Rendering -= OnRendering;
		}

		#region Properties

		/// <summary>
		/// True once the DaysView template part was found. It says nothing about whether the
		/// control is attached to a visual tree.
		/// </summary>
		private bool IsLoaded
		{
			get
			{
				return _elementDaysView != null;
			}
		}

		/// <summary>
		/// Gets or sets whether to show the next navigation button.
		/// </summary>
		internal bool ShowNextButton
		{
			get
			{
				return _showNextButton;
			}
			// Either setter reapplies visibility. A button shows only when both
			// ShowNavigationButtons and its own flag are true.
			set
			{
				_showNextButton = value;
				UpdateNavigationButtonsVisibility();
			}
		}

		/// <summary>
		/// Gets or sets whether to show the previous navigation button.
		/// </summary>
		internal bool ShowPrevButton
		{
			get
			{
				return _showPrevButton;
			}
			set
			{
				_showPrevButton = value;
				UpdateNavigationButtonsVisibility();
			}
		}

		#region DisplayDate
		#region ChangeViewModeAsync

		/// <summary>
		/// Changes the view mode value using the specified animation parameters.
		/// </summary>
		/// <param name="mode">The new <see cref="C1Calendar.ViewMode"/> value.</param>
		/// <param name="displayDate">The new <see cref="DisplayDate"/> value.</param>
		/// <param name="animate">Whether to animate the view mode change.</param>
		public async Task ChangeViewModeAsync(CalendarViewMode mode, DateTime? displayDate = default(DateTime?), bool animate = true)
		{
			try
			{
				// Waits for any earlier view-mode change to finish all of its animation passes.
				await _viewModeSemaphore.WaitAsync();

				// The control can be disposed while this call waits, and again at every later
				// await.
				if (IsDisposed)
				{
					return;
				}

				// No animation runs when the target equals the current mode. The else branch then
				// only applies displayDate.
				animate = animate && mode != ViewMode;
				if (animate)
				{
					CalendarViewMode currentMode = ViewMode;
					// The sign of steps sets the direction. With Zoom, each loop pass moves one
					// enum value, so a target two values away gives steps 2 and two out/in passes
					// through the middle mode.
					var steps = (int)mode - (int)currentMode;
					CalendarViewMode nextValue;

					for (; currentMode != mode; currentMode = nextValue)
					{
						nextValue = (CalendarViewMode)((int)currentMode + Math.Sign(steps));

						// ZoomOutIn goes straight to the target, so there is exactly one pass
						// whatever the distance.
						if (ViewModeAnimation.AnimationMode == CalendarViewModeAnimationMode.ZoomOutIn)
						{
							nextValue = mode;
						}

						FrameworkElement exitElem = GetViewFromMode(currentMode);
						FrameworkElement enterElem = GetViewFromMode(nextValue);

						// steps > 0 is the "forward" flag. AnimateOut then shrinks the leaving
						// view toward 1/ScaleFactor.
						await AnimateOut(exitElem, steps > 0);

						if (IsDisposed)
						{
							return;
						}

						// The views are swapped between the two halves, while the leaving view is
						// fully faded out.
						UpdateViewsVisibility(exitElem, enterElem);

						// displayDate is written on every pass. PreviousDisplayDate follows it
						// only when the final target is Month, so the highlighted month matches
						// the chosen date.
						if (displayDate.HasValue)
						{
							var date = displayDate.Value.Date;

							if (mode == CalendarViewMode.Month)
							{
								PreviousDisplayDate = date;
							}

							DisplayDate = date;
							// Lays out the entering view with the new date before it is animated
							// in.
							enterElem.UpdateLayout();
						}

						await AnimateIn(enterElem, steps > 0);

						if (IsDisposed)
						{
							return;
						}
					}

					// ViewMode is written once, after all passes. Its change handler then performs
					// the final visibility swap and raises ViewModeChanged a single time.
					ViewMode = mode;
				}
				else
				{
					// Without animation, the ViewMode change handler swaps the views immediately.
					ViewMode = mode;
					if (displayDate.HasValue)
					{
						DisplayDate = displayDate.Value.Date;
					}
				}
			}
			finally
			{
				// Released in finally, so an early return after disposal or an exception does not
				// block later calls.
				_viewModeSemaphore.Release();
			}
		}

		#endregion

		#region GoBackAsync/GoForwardAsync

		/// <summary>
		/// Navigates to the previous month, year or decade, depending on the <see cref="ViewMode"/>.
		/// </summary>
		/// <param name="animate">Whether to animate the navigation.</param>
		public async Task GoBackAsync(bool animate = true)
		{
			// Returns without waiting or animating when CanGoBack is false.
			if (CanGoBack)
			{
				try
				{
					await _navigationSemaphore.WaitAsync();

					if (IsDisposed)
					{
						return;
					}

					// _animating makes OnRendering leave the offset alone while AnimateBack drives
					// it. The finally block clears it.
					_animating = true;
					if (animate)
					{
						// The panel first slides to StartOverflow. GoBack then sets DisplayDate,
						// whose handler calls Refresh, and that puts the offset back to 0 on the
						// new content.
						await AnimateBack();
					}

					if (!IsDisposed)
					{
						GoBack();
					}
				}
				finally
				{
					_animating = false;
					_navigationSemaphore.Release();
				}
			}
		}

		/// <summary>
		/// Navigates to the next month, year or decade, depending on the <see cref="ViewMode"/>.
		/// </summary>
		/// <param name="animate">Whether to animate the navigation.</param>
		public async Task GoForwardAsync(bool animate = true)
		{
			if (CanGoForward)
			{
				try
				{
					await _navigationSemaphore.WaitAsync();

					if (IsDisposed)
					{
						return;
					}

					_animating = true;
					if (animate)
					{
						await AnimateForward();
					}

					if (!IsDisposed)
					{
						GoForward();
					}
				}
				finally
				{
					_animating = false;
					_navigationSemaphore.Release();
				}
			}
		}

		#endregion

		#region CanGoBack/CanGoForward

		/// <summary>
		/// Determines whether <see cref="GoBackAsync"/> may be performed on this <see cref="C1Calendar"/>.
		/// </summary>
		public bool CanGoBack
		{
			// Compares page starts, not whole dates. In Month mode a MinDate later in the same
			// month as the display date disables back, while any MinDate in an earlier month
			// allows it.
			get
			{
				// A hosted calendar defers to its host, which pages several months together.
				if (MultiMonthCalendar != null)
				{
					return MultiMonthCalendar.CanGoBack;
				}

				if (ViewMode == CalendarViewMode.Month)
				{
					return ActualDisplayDate.GetFirstDayOfMonth() > ActualMinDate.GetFirstDayOfMonth();
				}

				if (ViewMode == CalendarViewMode.Year)
				{
					return ActualDisplayDate.GetFirstDayOfYear() > ActualMinDate.GetFirstDayOfYear();
				}

				// Decade mode compares the starts of the decades.
				return ActualDisplayDate.GetFirstDayOfDecade() > ActualMinDate.GetFirstDayOfDecade();
			}
		}

		/// <summary>
		/// Determines whether <see cref="GoForwardAsync"/> may be performed on this <see cref="C1Calendar"/>.
		/// </summary>
		public bool CanGoForward
		{
			get
			{
				if (MultiMonthCalendar != null)
				{
					return MultiMonthCalendar.CanGoForward;
				}

				if (ViewMode == CalendarViewMode.Month)
				{
					// Forward is allowed while the next page's first day is not after the first
					// day of ActualMaxDate's month.
					return ActualDisplayDate.GetFirstDayOfMonth().AddMonths(1) <= ActualMaxDate.GetFirstDayOfMonth();
				}

				if (ViewMode == CalendarViewMode.Year)
				{
					return ActualDisplayDate.GetFirstDayOfYear().AddYears(1) <= ActualMaxDate.GetFirstDayOfYear();
				}

				// A decade page advances by 10 years.
				return ActualDisplayDate.GetFirstDayOfDecade().AddYears(10) <= ActualMaxDate.GetFirstDayOfDecade();
			}
		}
		#endregion

		#region GoBack/GoForward

		/// <summary>
		/// Steps from the clamped ActualDisplayDate, so a DisplayDate outside min and max is pulled
		/// into range first. AddMonths caps the day at the target month's length, so day 31 moved
		/// into a 30-day month becomes 30.
		/// </summary>
		internal void GoBack()
		{
			if (ViewMode == CalendarViewMode.Month)
			{
				DisplayDate = ActualDisplayDate.AddMonths(-1);
			}
			else if (ViewMode == CalendarViewMode.Year)
			{
				DisplayDate = ActualDisplayDate.AddYears(-1);
			}
			else
			{
				DisplayDate = ActualDisplayDate.AddYears(-10);
			}
		}

		internal void GoForward()
		{
			if (ViewMode == CalendarViewMode.Month)
			{
				DisplayDate = ActualDisplayDate.AddMonths(1);
			}
			else if (ViewMode == CalendarViewMode.Year)
			{
				DisplayDate = ActualDisplayDate.AddYears(1);
			}
			else
			{
				DisplayDate = ActualDisplayDate.AddYears(10);
			}
		}

		internal void GoPresent()
		{
			DisplayDate = DateTime.Today;
		}

		/// <summary>
		/// Adds the year difference, which keeps the month and day. AddYears turns 29 February into
		/// 28 February when the target year is not a leap year.
		/// </summary>
		internal void GoToYear(int year)
		{
			var diff = year - ActualDisplayDate.Year;
			DisplayDate = ActualDisplayDate.AddYears(diff);
		}

		/// <summary>
		/// The month difference keeps the year. Moving from day 31 into a shorter month caps the
		/// day at that month's length.
		/// </summary>
		internal void GoToMonth(int month)
		{
			var diff = month - ActualDisplayDate.Month;
			DisplayDate = ActualDisplayDate.AddMonths(diff);
		}

		/// <summary>
		/// Picks the format data for CalendarType. Gregorian and Japanese use the shared Lazy
		/// instances, and any other value uses the current culture's format.
		/// </summary>
		internal DateTimeFormatInfo DateTimeFormat
		{
			get
			{
				var defaultCulture = CultureInfo.CurrentCulture;
				switch (CalendarType)
				{
					case CalendarType.Gregorian:
						return GregorianDateTimeFormat.Value;

					case CalendarType.Japanese:
						return JapaneseDateTimeFormat.Value;

					default:
						return defaultCulture.DateTimeFormat;
				}
			}
		}
		#endregion

		#endregion

		#region Style

		/// <summary>
		/// An empty base style that the header, day-of-week and day builders merge first.
		/// </summary>
		private Style ActualSlotStyle
		{
			get
			{
				return _actualSlotStyle.Value;
			}
		}

		/// <summary>
		/// Gets the final style for header slot.
		/// </summary>
		public Style ActualHeaderStyle
		{
			get
			{
				return _actualHeaderStyle.Value;
			}
		}

		/// <summary>
		/// Gets the final style for day of week slot.
		/// </summary>
		public Style ActualDayOfWeekStyle
		{
			get
			{
				return _actualDayOfWeekStyle.Value;
			}
		}

		/// <summary>
		/// Gets the final style for day slot.
		/// </summary>
		public Style ActualDayStyle
		{
			get
			{
				return _actualDayStyle.Value;
			}
		}

		/// <summary>
		/// Gets the final style for adjacent day slot.
		/// </summary>
		public Style ActualAdjacentStyle
		{
			get
			{
				return _actualAdjacentStyle.Value;
			}
		}

		/// <summary>
		/// Gets the final style for disabled slot.
		/// </summary>
		public Style ActualDisabledStyle
		{
			get
			{
				return _actualDisabledStyle.Value;
			}
		}

		/// <summary>
		/// Gets the final style for today slot.
		/// </summary>
		public Style ActualTodayStyle
		{
			get
			{
				return _actualTodayStyle.Value;
			}
		}

		/// <summary>
		/// Gets the final style for month slot.
		/// </summary>
		public Style ActualMonthStyle
		{
			get
			{
				return _actualMonthStyle.Value;
			}
		}

		/// <summary>
		/// Gets the final style for disabled month slot.
		/// </summary>
		public Style ActualDisabledMonthStyle
		{
			get
			{
				return _actualDisabledMonthStyle.Value;
			}
		}

		/// <summary>
		/// Gets the final style for year slot.
		/// </summary>
		public Style ActualYearStyle
		{
			get
			{
				return _actualYearStyle.Value;
			}
		}

		/// <summary>
		/// Gets the final style for adjacent year slot.
		/// </summary>
		public Style ActualAdjacentYearStyle
		{
			get
			{
				return _actualAdjacentYearStyle.Value;
			}
		}

		/// <summary>
		/// Gets the final style for disabled year slot.
		/// </summary>
		public Style ActualDisabledYearStyle
		{
			get
			{
				return _actualDisabledYearStyle.Value;
			}
		}

		/// <summary>
		/// Gets the final style for selected slot.
		/// </summary>
		public Style ActualSelectionStyle
		{
			get
			{
				return _actualSelectionStyle.Value;
			}
		}

		private Style GetSlotStyle()
		{
			return new Style(typeof(CalendarSlotPresenter));
		}

		/// <summary>
		/// Every builder follows the same order. It starts empty, merges the base or parent style,
		/// merges the user style, then adds a setter for each individual property that has been
		/// set. Unset means a null brush or family, a NaN size, or Normal style and weight.
		/// </summary>
		private Style GetHeaderStyle()
		{
			Style style = new Style(typeof(CalendarSlotPresenter));
			style.Merge(ActualSlotStyle);
			style.Merge(HeaderStyle);
			if (HeaderBackground != null)
			{
				style.SetBackground(HeaderBackground);
			}
			if (HeaderForeground != null)
			{
				style.SetForeground(HeaderForeground);
			}
			if (HeaderFontFamily != null)
			{
				style.AddSetter(Control.FontFamilyProperty, HeaderFontFamily);
			}
			// IsFinite rejects the NaN default, so a font size setter is added only once a number
			// has been assigned.
			if (HeaderFontSize.IsFinite())
			{
				style.AddSetter(Control.FontSizeProperty, HeaderFontSize);
			}
			// A style or weight set explicitly to Normal looks the same as unset and adds no
			// setter.
			if (HeaderFontStyle != FontStyleEx.Normal)
			{
				style.AddSetter(Control.FontStyleProperty, HeaderFontStyle);
			}
			if (HeaderFontWeight != FontWeights.Normal)
			{
				style.AddSetter(Control.FontWeightProperty, HeaderFontWeight);
			}

			return style;
		}

		private Style GetDayOfWeekStyle()
		{
			Style style = new Style(typeof(CalendarSlotPresenter));
			style.Merge(ActualSlotStyle);
			style.Merge(DayOfWeekStyle);
			if (DayOfWeekBackground != null)
			{
				style.SetBackground(DayOfWeekBackground);
			}
			if (DayOfWeekForeground != null)
			{
				style.SetForeground(DayOfWeekForeground);
			}
			if (DayOfWeekFontFamily != null)
			{
				style.AddSetter(Control.FontFamilyProperty, DayOfWeekFontFamily);
			}
			if (DayOfWeekFontSize.IsFinite())
			{
				style.AddSetter(Control.FontSizeProperty, DayOfWeekFontSize);
			}
			if (DayOfWeekFontStyle != FontStyleEx.Normal)
			{
				style.AddSetter(Control.FontStyleProperty, DayOfWeekFontStyle);
			}
			if (DayOfWeekFontWeight != FontWeights.Normal)
			{
				style.AddSetter(Control.FontWeightProperty, DayOfWeekFontWeight);
			}

			return style;
		}

		private Style GetDayStyle()
		{
			Style style = new Style(typeof(CalendarSlotPresenter));
			style.Merge(ActualSlotStyle);
			style.Merge(DayStyle);
			if (DayBackground != null)
			{
				style.SetBackground(DayBackground);
			}
			if (DayForeground != null)
			{
				style.SetForeground(DayForeground);
			}
			if (DayBorderBrush != null)
			{
				style.SetBorderBrush(DayBorderBrush);
			}
			// A zero thickness adds no setter, so any border or padding coming from DayStyle stays
			// in place.
			if (!DayBorderThickness.IsZero())
			{
				style.SetBorderThickness(DayBorderThickness);
			}
			if (!DayPadding.IsZero())
			{
				style.SetPadding(DayPadding);
			}

			return style;
		}

		/// <summary>
		/// The adjacent, today, disabled, month and year builders start from ActualDayStyle, which
		/// is why InvalidateAllDayStyles clears them all together.
		/// </summary>
		private Style GetAdjacentStyle()
		{
			Style style = new Style(typeof(CalendarSlotPresenter));
			style.Merge(ActualDayStyle);
			style.Merge(AdjacentDayStyle);
			if (AdjacentDayForeground != null)
			{
				style.SetForeground(AdjacentDayForeground);
			}

			return style;
		}

		private Style GetTodayStyle()
		{
			Style style = new Style(typeof(CalendarSlotPresenter));
			style.Merge(ActualDayStyle);
			style.Merge(TodayStyle);
			if (TodayBackground != null)
			{
				style.SetBackground(TodayBackground);
			}
			if (TodayForeground != null)
			{
				style.SetForeground(TodayForeground);
			}
			if (TodayFontFamily != null)
			{
				style.AddSetter(Control.FontFamilyProperty, TodayFontFamily);
			}
			if (TodayFontSize.IsFinite())
			{
				style.AddSetter(Control.FontSizeProperty, TodayFontSize);
			}
			if (TodayFontStyle != FontStyleEx.Normal)
			{
				style.AddSetter(Control.FontStyleProperty, TodayFontStyle);
			}
			if (TodayFontWeight != FontWeights.Normal)
			{
				style.AddSetter(Control.FontWeightProperty, TodayFontWeight);
			}

			return style;
		}

		private Style GetDisabledStyle()
		{
			Style style = new Style(typeof(CalendarSlotPresenter));
			style.Merge(ActualDayStyle);
			style.Merge(DisabledStyle);
			if (DisabledForeground != null)
			{
				style.SetForeground(DisabledForeground);
			}

			return style;
		}

		private Style GetMonthStyle()
		{
			Style style = new Style(typeof(CalendarSlotPresenter));
			style.Merge(ActualDayStyle);
			style.Merge(MonthStyle);

			return style;
		}

		/// <summary>
		/// Builds on ActualMonthStyle, two levels above the day style. The disabled year style does
		/// the same with ActualYearStyle.
		/// </summary>
		private Style GetDisabledMonthStyle()
		{
			Style style = new Style(typeof(CalendarSlotPresenter));
			style.Merge(ActualMonthStyle);
			style.Merge(DisabledStyle);
			if (DisabledForeground != null)
			{
				style.SetForeground(DisabledForeground);
			}

			return style;
		}

		private Style GetYearStyle()
		{
			Style style = new Style(typeof(CalendarSlotPresenter));
			style.Merge(ActualDayStyle);
			style.Merge(YearStyle);

			return style;
		}

		private Style GetAdjacentYearStyle()
		{
			Style style = new Style(typeof(CalendarSlotPresenter));
			style.Merge(ActualYearStyle);
			style.Merge(AdjacentDayStyle);
			if (AdjacentDayForeground != null)
			{
				style.SetForeground(AdjacentDayForeground);
			}

			return style;
		}

		private Style GetDisabledYearStyle()
		{
			Style style = new Style(typeof(CalendarSlotPresenter));
			style.Merge(ActualYearStyle);
			style.Merge(DisabledStyle);
			if (DisabledForeground != null)
			{
				style.SetForeground(DisabledForeground);
			}

			return style;
		}

		/// <summary>
		/// Does not merge the day style. It holds only SelectionStyle and the two selection
		/// brushes.
		/// </summary>
		private Style GetSelectionStyle()
		{
			Style style = new Style(typeof(CalendarSlotPresenter));
			style.Merge(SelectionStyle);
			if (SelectionBackground != null)
			{
				style.SetBackground(SelectionBackground);
			}
			if (SelectionForeground != null)
			{
				style.SetForeground(SelectionForeground);
			}

			return style;
		}
		#endregion

		#region Render Transform

		/// <summary>
		/// Group children apply in order, so the translation comes after the scale and is not
		/// itself scaled.
		/// </summary>
		private Transform CreateRenderTransform()
		{
			TransformGroup group = new TransformGroup();
			group.Children.Add(new ScaleTransform());
			group.Children.Add(new TranslateTransform());
			return group;
		}

		#endregion

		/// <summary>
		/// A null FirstDayOfWeek falls back to the first day of week of
		/// CultureInfo.CurrentUICulture.
		/// </summary>
		internal DayOfWeek ActualFirstDayOfWeek
		{
			get
			{
				DayOfWeek? firstDayOfWeek = FirstDayOfWeek;
				return firstDayOfWeek ?? CultureInfo.CurrentUICulture.DateTimeFormat.FirstDayOfWeek;
			}
		}

		#region MinMax
		/// <summary>
		/// The time part is dropped, so comparisons against slot dates, which are whole days,
		/// include the minimum day itself.
		/// </summary>
		internal DateTime ActualMinDate
		{
			get
			{
				return MinDate == null ? DateTime.MinValue : ((DateTime)MinDate).Date;
			}
		}

		/// <summary>
		/// A MaxDate earlier than MinDate is raised to ActualMinDate, so the range never inverts.
		/// When both are null, the range is the whole DateTime span.
		/// </summary>
		internal DateTime ActualMaxDate
		{
			get
			{
				return (MaxDate == null ? DateTime.MaxValue : ((DateTime)MaxDate).Date).Max(ActualMinDate);
			}
		}

		#endregion

		/// <summary>
		/// DisplayDate clamped into the min–max range. Slot generation, paging and the CanGo checks
		/// read this rather than DisplayDate.
		/// </summary>
		internal DateTime ActualDisplayDate
		{
			get
			{
				return DisplayDate.Min(ActualMaxDate).Max(ActualMinDate);
			}
		}

		/// <summary>
		/// The month last shown in Month mode. Month and year slots highlight it.
		/// </summary>
		internal DateTime PreviousDisplayDate { get; set; }
		#endregion
		#endregion
		#region Protected
		#endregion
		#region Private

		#region layout
		private void OnOrientationChanged(Orientation oldValue, Orientation newValue)
		{
			UpdateNavigationButtonsOrientation();
			Refresh(true);
		}

		#endregion

		internal void RefreshDaysPanel()
		{
			if (_elementDaysPanel != null)
			{
				_elementDaysPanel.Refresh();
			}
		}

		#region Styles

		/// <summary>
		/// The day style feeds the today, adjacent, disabled, month and year styles. All their
		/// caches are cleared before a single Refresh.
		/// </summary>
		private void InvalidateAllDayStyles()
		{
			_actualDayStyle.Invalidate();
			_actualTodayStyle.Invalidate();
			_actualAdjacentStyle.Invalidate();
			_actualDisabledStyle.Invalidate();

			// It seems that when day style changes, so do some other styles.
			// Then no need to invalidate these styles separately.
			_actualHeaderStyle.Invalidate();
			_actualMonthStyle.Invalidate();
			_actualDisabledMonthStyle.Invalidate();
			_actualYearStyle.Invalidate();
			_actualDisabledYearStyle.Invalidate();

			Refresh();
		}

		#endregion

		#region DisplayMode

		/// <summary>
		/// Runs from the ViewMode property callback. The visible view is swapped directly only once
		/// a template exists, and entering Month records the date so it is highlighted later.
		/// </summary>
		private void OnViewModeChanged(CalendarViewMode oldViewMode, CalendarViewMode newViewMode)
		{
			if (oldViewMode == newViewMode)
			{
				return;
			}

			if (_elementHeadersPanel != null)
			{
				var exitElem = GetViewFromMode(oldViewMode);
				var enterElem = GetViewFromMode(newViewMode);
				UpdateViewsVisibility(exitElem, enterElem);

				_elementHeadersPanel.Refresh();
			}

			// Save the displayed month when view mode changes from day panel.
			if (newViewMode == CalendarViewMode.Month)
			{
				PreviousDisplayDate = DisplayDate;
			}

			OnViewModeChanged(new EventArgs());
		}

		#endregion

		#region DisplayDate
		private void OnDisplayDateChanging(DateTime oldValue, DateTime newValue)
		{
			OnDisplayDateChanging(new EventArgs());
		}

		/// <summary>
		/// Every DisplayDate write refreshes the panels, keeping slot content, and then updates the
		/// buttons and raises DisplayDateChanged.
		/// </summary>
		private void OnDisplayDateChanged(DateTime oldValue, DateTime newValue)
		{
			// Save the displayed month when swiping.
			if (ViewMode == CalendarViewMode.Month)
			{
				PreviousDisplayDate = DisplayDate;
			}

			Refresh(true);
			OnDisplayDateChanged(new EventArgs());
		}
		#endregion

		#region C1Control

		private void OnForegroundChanged(Brush oldValue, Brush newValue)
		{
			Refresh(false);
			UpdateHeaderColors();
		}

		#endregion

		#region Set Colors

		private void UpdateHeaderVisibility()
		{
			if (_elementHeaderView != null)
			{
				_elementHeaderView.SetVisible(ShowHeader);
			}
		}

		private void UpdateBackground()
		{
		}

		private void OnBorderChanged()
		{
		}

		#endregion

		#region Preivous and Next Buttons

		/// <summary>
		/// A button's visibility needs both the global switch and that button's own flag.
		/// </summary>
		private void UpdateNavigationButtonsVisibility()
		{
			if (_elementPrevButton != null)
			{
				_elementPrevButton.SetVisible(ShowNavigationButtons && ShowPrevButton);
			}
			if (_elementNextButton != null)
			{
				_elementNextButton.SetVisible(ShowNavigationButtons && ShowNextButton);
			}
		}

		private void UpdateNavigationButtonsColors()
		{
		}

		private void UpdateNavigationButtonsOrientation()
		{
		}
		#endregion

		/// <summary>
		/// Updates the colors of the header and navigation buttons.
		/// </summary>
		private void UpdateHeaderColors()
		{
			_elementHeadersPanel?.Refresh();
			UpdateNavigationButtonsColors();
		}
		#endregion

		/// <summary>
		/// The working selection list. After Select runs, SelectedDates refers to this same
		/// instance, and a Reset notification from it triggers NavigateMonth.
		/// </summary>
		internal DateList ActualSelectedDates { get; set; } = new DateList();

		#region Selection
		/// <summary>
		/// Mirrors SelectedDate into SelectedDates as a one-item list, or as an empty list when it
		/// is cleared. It is skipped when the change came from this class.
		/// </summary>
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
					}
					else
					{
						// The SelectedDates change handler sees _changingSelection and does not
						// write SelectedDate back.
						SelectedDates = new List<DateTime>() { newValue.Value };
					}

					Refresh(true);
				}
				finally
				{
					_changingSelection = false;
				}
			}
		}

		/// <summary>
		/// Add and remove notifications are ignored. Only a Reset leads to possible adjacent-month
		/// paging and a refresh.
		/// </summary>
		async void ActualSelectedDates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if(e.Action != NotifyCollectionChangedAction.Reset)
			{
				return;
			}
			await NavigateMonth();
			Refresh(true);
		}

		/// <summary>
		/// Syncs SelectedDate to the first list entry. If the last tapped day was an adjacent one
		/// and no drag is running, it then pages toward it: back when that day is before
		/// DisplayDate, otherwise forward. Clearing _selectedDaySlot means one tap causes at most
		/// one page turn.
		/// </summary>
		internal async Task NavigateMonth()
		{
			try
			{
				_changingSelection = true;
				// _changingSelection stops OnSelectedDateChanged from rebuilding SelectedDates
				// from this write.
				SelectedDate = ActualSelectedDates.Count > 0 ? ActualSelectedDates[0] : (DateTime?)null;
				if (_selectedDaySlot != null && _selectedDaySlot.IsAdjacent && !_isDragging)
				{
					if (_selectedDaySlot.Date < DisplayDate)
					{
						await GoBackAsync(true);
					}
					else
					{
						await GoForwardAsync(true);
					}
					_selectedDaySlot = null;
				}
			}
			finally
			{
				_changingSelection = false;
			}
		}

		/// <summary>
		/// Runs before the new value is stored and moves the collection-changed subscription from
		/// the old list to the new one. A DateList is adopted as the same instance. Any other
		/// sequence is copied into a new DateList, and null becomes an empty list, so
		/// ActualSelectedDates is never null afterwards.
		/// </summary>
		private void OnSelectedDatesChanging(IEnumerable<DateTime> oldValue, IEnumerable<DateTime> newValue)
		{
			ActualSelectedDates.CollectionChanged -= ActualSelectedDates_CollectionChanged;
			if (newValue != null)
			{
				if (newValue is DateList)
				{
					ActualSelectedDates = newValue as DateList;
					// The early return still leaves the handler attached exactly once, even when
					// the same DateList is assigned again.
					ActualSelectedDates.CollectionChanged += ActualSelectedDates_CollectionChanged;
					return;
				}

				ActualSelectedDates = new DateList();
				foreach (var item in newValue)
				{
					ActualSelectedDates.Add(item);
				}
			}
			else
			{
				ActualSelectedDates = new DateList();
			}
			ActualSelectedDates.CollectionChanged += ActualSelectedDates_CollectionChanged;
		}

		/// <summary>
		/// When the value comes from outside, the first entry is mirrored into SelectedDate.
		/// SelectionChanged is then raised unless a drag is under way, in which case
		/// OnDragCompleted raises it.
		/// </summary>
		private void OnSelectedDatesChanged(IEnumerable<DateTime> oldValue, IEnumerable<DateTime> newValue)
		{
			if(!_changingSelection)
            {
				try
                {
					_changingSelection = true;
					SelectedDate = ActualSelectedDates.Count > 0 ? ActualSelectedDates[0] : (DateTime?)null;
				}
				finally
                {
					_changingSelection = false;
				}
			}

			if(!_isDragging)
			{
				OnSelectionChanged(new CalendarSelectionChangedEventArgs(SelectedDates));
			}
		}

		/// <summary>
		/// Replaces the contents inside an update batch, opening one only if none is open and
		/// closing any open batch at the end. A null input leaves the list unchanged.
		/// </summary>
		private void UpdateActualSelectedDates(IEnumerable<DateTime> newValue)
		{
			if (newValue != null)
			{
				if (!ActualSelectedDates.InUpdate)
				{
					ActualSelectedDates.BeginUpdate();
				}
				ActualSelectedDates.Clear();
				// The time part is stripped so that IsSelected's Contains check matches whole-day
				// slot dates.
				foreach (var item in newValue.Select(s => s.Date))
				{
					ActualSelectedDates.Add(item);
				}
				if (ActualSelectedDates.InUpdate)
				{
					ActualSelectedDates.EndUpdate();
				}
			}
		}

		DateTime? _oldSelectedDate;
		/// <summary>
		/// Works out the new selection from the clicked date and the modifier flags, lets
		/// SelectionChanging see it, then writes SelectedDate, ActualSelectedDates and
		/// SelectedDates together and refreshes. Exactly one case applies: range replaces the
		/// selection with the date, ctrl toggles the date in a copy of the current list, and shift
		/// builds a contiguous run of days.
		/// </summary>
		internal void Select(DateTime date, bool isCtrlPressed = false, bool isShiftPressed = false, bool isTapped = false)
		{
			// In Multiple mode a tap counts as Ctrl, so tapping toggles days. Extended mode needs
			// a real Ctrl press.
			bool multipleCtrl = (SelectionMode == SelectionMode.Multiple && (isCtrlPressed || isTapped)) || (SelectionMode == SelectionMode.Extended && isCtrlPressed);
			bool multipleShift = SelectionMode != SelectionMode.Single && isShiftPressed;
			// Single mode always takes the range path, so modifiers are ignored there.
			bool multipleRange = SelectionMode == SelectionMode.Single || (!multipleCtrl && !multipleShift);
			List<DateTime> changedSelection = new List<DateTime>();
			// Range and shift start from an empty list. Ctrl starts from a copy of SelectedDates,
			// which is first created empty if it is null.
			if (multipleRange || multipleShift)
			{
				changedSelection = new List<DateTime>();
			}
			else
			{
				if (SelectedDates == null)
				{
					SelectedDates = new List<DateTime>();
				}
				changedSelection = new List<DateTime>(SelectedDates);
			}

			if (multipleShift)
			{
				// The current span is the first and last entries of the list, in list order. With
				// nothing selected it falls back to SelectedDate, then to the clicked date.
				var start = (SelectedDates != null && SelectedDates.Any()) ? ActualSelectedDates.First() : SelectedDate ?? date;
				var end = (SelectedDates != null && SelectedDates.Any()) ? ActualSelectedDates.Last() : SelectedDate ?? date;

				// _oldSelectedDate holds the previous shift target and decides which end of the
				// span moves.
				if (_oldSelectedDate == null)
				{
					_oldSelectedDate = start;
				}

				bool changeStart = false;
				// Clicking before the span: if the previous target was after the start, the old
				// start becomes the end and the run is emitted backwards. With span days 10–15 and
				// last target 15, clicking 7 gives 10, 9, 8, 7.
				if (date < start)
				{
					if (_oldSelectedDate > start)
					{
						end = start;                   
						changeStart = true;
					}

					start = date;
				}
				else if (date > end)
				{
					// A click after the span extends the end.
					end = date;
				}
				else
				{
					// Inside the span with last target 12 and span 10–15, clicking 13 moves the
					// start, giving 13–15. Clicking 11 moves the end, giving 10–11.
					if (date > _oldSelectedDate)
					{
						start = date;
					}
					else if (date < end)
					{
						end = date;
					}
				}
				_oldSelectedDate = date;

				// The run length is inclusive, and -1 means no limit. With span 10–15 and
				// MaxSelectionCount 3 the result is 10, 11, 12; for a backwards run the first
				// three are taken from the end.
				int length = (end - start).Days + 1;
				int maxSelectionCount = MaxSelectionCount == -1 ? int.MaxValue : MaxSelectionCount;
				for (var index = 0; index < length; index++)
				{
					if (index == maxSelectionCount)
					{
						break;
					}

					if(changeStart)
                    {
						changedSelection.Add(end.AddDays(-index));
					}
					else
                    {
						changedSelection.Add(start.AddDays(index));
					}
				}
			}
			else if (changedSelection.Contains(date))
			{
				// Ctrl toggle-off. In range mode the list is empty, so this branch is never taken
				// there.
				changedSelection.Remove(date);
			}
			else if (changedSelection.Count < MaxSelectionCount || MaxSelectionCount == -1)
			{
				// With MaxSelectionCount 0 nothing is added, so a click clears the selection.
				changedSelection.Add(date);
				_oldSelectedDate = date;
			}

			// The outcome is read back from args.SelectedDates, so changes a handler makes to that
			// list take effect.
			var args = new CalendarSelectionChangingEventArgs(changedSelection);
			OnSelectionChanging(args);

            try
            {
				_changingSelection = true;

				// An empty result clears both SelectedDate and the list.
				if (args.SelectedDates == null || args.SelectedDates.Count == 0)
				{
					SelectedDate = null;
					UpdateActualSelectedDates(new List<DateTime>());
				}
				else if (multipleRange)
				{
					// A range result with several dates, meaning a handler added some, keeps all
					// of them.
					if (args.SelectedDates.Count > 1)
					{
						SelectedDate = args.SelectedDates[0];
						UpdateActualSelectedDates(args.SelectedDates);
					}
					else
					{
						// Selecting the current single date again rewrites the list without
						// touching SelectedDate.
						if (args.SelectedDates[0].Equals(SelectedDate))
						{
							UpdateActualSelectedDates(args.SelectedDates);
						}
						else
						{
							SelectedDate = args.SelectedDates[0];
							UpdateActualSelectedDates(new List<DateTime> { SelectedDate.Value });
						}
					}
				}
				else if (multipleCtrl || multipleShift)
				{
					// The first list entry becomes SelectedDate. For a backwards shift run that is
					// the old span start, such as 10 in 10, 9, 8, 7.
					SelectedDate = args.SelectedDates[0];
					UpdateActualSelectedDates(args.SelectedDates);
				}

				// From here on SelectedDates and ActualSelectedDates are the same DateList.
				SelectedDates = ActualSelectedDates;

				// During a drag, SelectionChanged is left to OnDragCompleted.
				if (!_isDragging)
				{
					OnSelectionChanged(new CalendarSelectionChangedEventArgs(SelectedDates));
				}
			}
			finally
            {
				_changingSelection = false;
			}

			// Runs after the guard is cleared and redraws the selection styles.
			Refresh(true);
		}
		#endregion

		#region Methods
		#region Gestures
		/// <summary>
		/// How far the active panel can move toward the previous page. It is 0 when CanGoBack is
		/// false or the panel is missing. EndOverflow mirrors this for the next page.
		/// </summary>
		private double StartOverflow
		{
			get
			{
				if (!CanGoBack)
				{
					return 0;
				}

				if (ViewMode == CalendarViewMode.Month)
				{
					if (_elementDaysPanel == null)
					{
						return 0;
					}

					return _elementDaysPanel.StartOverflow;
				}

				if (ViewMode == CalendarViewMode.Year)
				{
					if (_elementMonthsPanel == null)
					{
						return 0;
					}

					return _elementMonthsPanel.StartOverflow;
				}

				if (_elementYearsPanel == null)
				{
					return 0;
				}

				return _elementYearsPanel.StartOverflow;
			}
		}

		private double EndOverflow
		{
			get
			{
				if (!CanGoForward)
				{
					return 0;
				}

				if (ViewMode == CalendarViewMode.Month)
				{
					if (_elementDaysPanel == null)
					{
						return 0;
					}

					return _elementDaysPanel.EndOverflow;
				}

				if (ViewMode == CalendarViewMode.Year)
				{
					if (_elementMonthsPanel == null)
					{
						return 0;
					}

					return _elementMonthsPanel.EndOverflow;
				}

				if (_elementYearsPanel == null)
				{
					return 0;
				}

				return _elementYearsPanel.EndOverflow;
			}
		}

		private double GetTranslate()
		{
			if (ViewMode == CalendarViewMode.Month)
			{
				return GetTranslate(_elementDaysPanel);
			}

			if (ViewMode == CalendarViewMode.Year)
			{
				return GetTranslate(_elementMonthsPanel);
			}

			return GetTranslate(_elementYearsPanel);
		}

		/// <summary>
		/// Moves the active view's panel by translate, and the header by the same fraction of its
		/// own width, or its height when vertical. A translate of 140 with StartOverflow 280 moves
		/// a 300-wide header by 150. A zero overflow gives ratio 0 instead of dividing by zero.
		/// </summary>
		private void TranslateTo(double translate)
		{
			// NaN is rejected before it can reach any transform.
			if (double.IsNaN(translate))
			{
				throw new ArgumentException();
			}

			if (_elementHeadersPanel != null)
			{
				double overflow = translate > 0 ? StartOverflow : EndOverflow;
				double ratio = overflow != 0 ? translate / overflow : 0;
				TranslateTo(_elementHeadersPanel, Orientation == Orientation.Horizontal ? _elementHeadersPanel.GetActualWidth() * ratio : _elementHeadersPanel.GetActualHeight() * ratio);
			}

			if (ViewMode == CalendarViewMode.Month && _elementDaysOfWeekPanel != null && _elementDaysPanel != null)
			{
				// In vertical orientation the day-of-week row stays put and only the days move.
				if (Orientation == Orientation.Horizontal)
				{
					TranslateTo(_elementDaysOfWeekPanel, translate);
				}
				TranslateTo(_elementDaysPanel, translate);
			}
			else if (ViewMode == CalendarViewMode.Year && _elementMonthsPanel != null)
			{
				TranslateTo(_elementMonthsPanel, translate);
			}
			else if (ViewMode == CalendarViewMode.Decade && _elementYearsPanel != null)
			{
				TranslateTo(_elementYearsPanel, translate);
			}
		}

		private double GetTranslate(FrameworkElement view)
		{
			return Orientation == Orientation.Vertical ? view.GetRenderTranslateY() : view.GetRenderTranslateX();
		}

		private void TranslateTo(FrameworkElement view, double translate)
		{
			if (Orientation == Orientation.Vertical)
			{
				view.SetRenderTranslateY(translate);
			}
			else
			{
				view.SetRenderTranslateX(translate);
			}
		}

		/// <summary>
		/// Eases any leftover offset each frame. Past half of StartOverflow it heads to
		/// StartOverflow and then calls GoBack; past half of EndOverflow on the negative side it
		/// heads to -EndOverflow and then calls GoForward; otherwise it heads back to 0. With
		/// StartOverflow 280 and offset 200, the step is (280-200)/8 = 10, giving 210.
		/// </summary>
		private void OnRendering(object sender, EventArgs e)
		{
			if (!IsLoaded || _animating || IsDisposed)
			{
				return;
			}

			double translate = GetTranslate();

			if (translate != 0)
			{
				double newTranslate;

				if (translate > StartOverflow / 2)
				{
					newTranslate = (StartOverflow - translate) / SnapAcceleration;

					// Once the step is below Epsilon, the offset jumps to the end and the page
					// changes. The DisplayDate change then refreshes and resets the offset to 0.
					if (Math.Abs(newTranslate) < Epsilon)
					{
						TranslateTo(StartOverflow);
						GoBack();
					}
					else
					{
						TranslateTo(translate + newTranslate);
					}
				}
				else if (-translate > EndOverflow / 2)
				{
					newTranslate = (EndOverflow + translate) / SnapAcceleration;

					if (Math.Abs(newTranslate) < Epsilon)
					{
						TranslateTo(-EndOverflow);
						GoForward();
					}
					else
					{
						TranslateTo(translate - newTranslate);
					}
				}
				else
				{
					newTranslate = translate / SnapAcceleration;

					if (Math.Abs(newTranslate) < Epsilon)
					{
						TranslateTo(0);
					}
					else
					{
						TranslateTo(translate - newTranslate);
					}
				}
			}
		}

		/// <summary>
		/// Each animation callback sets the offset to StartOverflow scaled by the progress value d.
		/// AnimateForward does the same toward -EndOverflow.
		/// </summary>
		async Task AnimateBack()
		{
			await C1Animation.AnimateAsync(NavigateAnimation.Duration, NavigateAnimation.StartDelay, NavigateAnimation.Easing, d =>
			{
				if (!IsDisposed)
				{
					TranslateTo(d * StartOverflow);
				}
			});
		}

		async Task AnimateForward()
		{
			await C1Animation.AnimateAsync(NavigateAnimation.Duration, NavigateAnimation.StartDelay, NavigateAnimation.Easing, d =>
			{
				if (!IsDisposed)
				{
					TranslateTo(d * -EndOverflow);
				}
			});
		}

		/// <summary>
		/// Any mode other than Year or Month maps to the decade view.
		/// </summary>
		private FrameworkElement GetViewFromMode(CalendarViewMode mode)
		{
			switch (mode)
			{
				case CalendarViewMode.Year:
					return _elementYearView;
				case CalendarViewMode.Month:
					return _elementMonthView;
				default:
					break;
			}

			return _elementDecadeView;
		}

		/// <summary>
		/// Forward moves, and every ZoomOutIn move, shrink the leaving view toward 1/ScaleFactor.
		/// Backward Zoom moves grow it toward ScaleFactor. Opacity falls as d rises.
		/// </summary>
		private async Task AnimateOut(FrameworkElement exitElem, bool forward)
		{
			double from, to;
			var half = TimeSpan.FromTicks(ViewModeAnimation.Duration.Ticks / 2);

			if (ViewModeAnimation.AnimationMode == CalendarViewModeAnimationMode.ZoomOutIn || forward)
			{
				from = 1;
				to = 1 / ViewModeAnimation.ScaleFactor;
			}
			else
			{
				from = 1;
				to = ViewModeAnimation.ScaleFactor;
			}

			await C1Animation.AnimateAsync(half, ViewModeAnimation.StartDelay, ViewModeAnimation.EasingIn, d =>
			{
				// Interpolates in log space, so equal steps in d multiply the scale by the same
				// factor. With ScaleFactor 8 and d 0.5, the scale is sqrt(0.125) ≈ 0.354, the
				// geometric midpoint between 1 and 1/8.
				double scale = Math.Exp(Math.Log(from) + (Math.Log(to) - Math.Log(from)) * d);
				exitElem.SetRenderScale(scale, scale);
				exitElem.SetAlpha(1 - d);
			});
		}

		/// <summary>
		/// A forward Zoom enters from ScaleFactor down to 1. Every other case enters from
		/// 1/ScaleFactor up to 1, fading in as d grows.
		/// </summary>
		private async Task AnimateIn(FrameworkElement enterElem, bool forward)
		{
			double from, to;
			var half = TimeSpan.FromTicks(ViewModeAnimation.Duration.Ticks / 2);

			if (ViewModeAnimation.AnimationMode == CalendarViewModeAnimationMode.Zoom && forward)
			{
				from = ViewModeAnimation.ScaleFactor;
				to = 1;
			}
			else
			{
				from = 1 / ViewModeAnimation.ScaleFactor;
				to = 1;
			}

			await C1Animation.AnimateAsync(half, ViewModeAnimation.StartDelay, ViewModeAnimation.EasingOut, d =>
			{
				double scale = Math.Exp(Math.Log(from) + (Math.Log(to) - Math.Log(from)) * d);
				enterElem.SetRenderScale(scale, scale);
				enterElem.SetAlpha(d);
			});
		}

		/// <summary>
		/// The entering view becomes visible, opaque and interactive at once. The leaving view
		/// becomes transparent and non-interactive but stays visible, and its scale is reset to 1
		/// for its next entrance.
		/// </summary>
		private void UpdateViewsVisibility(FrameworkElement exitElem, FrameworkElement enterElem)
		{
			enterElem.SetVisible(true);
			enterElem.SetAlpha(1);
			enterElem.SetUserInteractionEnabled(true);

			exitElem.SetAlpha(0);
			exitElem.SetUserInteractionEnabled(false);

			exitElem.SetRenderScale(1);
		}
        #endregion

		#region Event Hanlders

		bool _isDragging;
		CalendarDaySlotInfo _selectedDaySlot;

		/// <summary>
		/// Acts on the press, not the release. Disabled slots outside min and max, and hidden
		/// adjacent days, are ignored. Day slots change the selection; any other slot kind goes to
		/// UpdateViewMode.
		/// </summary>
		private async void OnTapped(object sender, C1TappedEventArgs e)
		{
			if (!e.IsDown)
			{
				return;
			}
			// Cleared first, so NavigateMonth pages only for the day tapped now.
			_selectedDaySlot = null;
			Focus();

			CalendarSlotInfo info = CalendarHelper.GetSlotFromPoint(e);

            if (info == null || !info.IsEnabled)
            {
				return;
			}

			if (info is CalendarDaySlotInfo daySlot)
			{
				if (daySlot.IsAdjacent && !ShowAdjacentDay)
				{
					return;
				}

				// In single mode, pressing the selected day keeps the selection.
				if (SelectionMode == SelectionMode.Single)
				{
					if (daySlot.Date.Equals(SelectedDate))
					{
						return;
					}
				}

				// In extended mode, pressing the only selected day without Ctrl keeps the selection.
				if (SelectionMode == SelectionMode.Extended)
				{
					if (daySlot.Date.Equals(SelectedDate) && !e.IsCtrlPressed && SelectedDates != null)
					{
						if (SelectedDates.Count() == 1)
						{
							return;
						}
					}
				}

				_selectedDaySlot = daySlot;
				// isTapped is true, so in Multiple mode a tap toggles the day as if Ctrl were
				// held.
				Select(daySlot.Date, e.IsCtrlPressed, e.IsShiftPressed, true);

				// Save the date for SHIFT selection. 
				_anchorDate = daySlot.Date;

				e.Handled = true;
			}
			else
			{
				await UpdateViewMode(info);
			}
		}

        /// <summary>
        /// A month slot switches to Month view at that month, with the current day capped at the
        /// month's length, so day 31 becomes 30 in a 30-day month. A year slot switches to Year
        /// view, and a header moves on to the next mode. Day-of-week slots do nothing.
        /// </summary>
        internal async Task UpdateViewMode(CalendarSlotInfo slot)
        {
		    if (slot is CalendarDayOfWeekSlotInfo)
		    {
			    return;
		    }

		    if (slot is CalendarMonthSlotInfo monthSlot)
		    {
			    var newDate = new DateTime(monthSlot.Year, monthSlot.Month, Math.Max(0, Math.Min(DateTime.DaysInMonth(monthSlot.Year, monthSlot.Month), ActualDisplayDate.Day)));
			    await ChangeViewModeAsync(CalendarViewMode.Month, newDate, IsAnimated);
			    return;
		    }

		    if (slot is CalendarYearSlotInfo yearSlot)
		    {
			    // The current day is clamped to the month's length in the target year; Feb 29 becomes 28.
			    await ChangeViewModeAsync(CalendarViewMode.Year, new DateTime(yearSlot.Year, ActualDisplayDate.Month, Math.Min(DateTime.DaysInMonth(yearSlot.Year, ActualDisplayDate.Month), ActualDisplayDate.Day)), IsAnimated);
			    return;
		    }

		    if (slot is CalendarHeaderSlotInfo)
		    {
			    // Uses the enum's numeric values plus one, wrapping with % 3 from the third mode
			    // back to the first.
			    await ChangeViewModeAsync((CalendarViewMode)(((int)ViewMode + 1) % 3), null, IsAnimated);
		    }
		}

        private void PlayClickSound()
		{
		}

		private void PlayNavigationDownSound()
		{
		}

		private void PlayNavigationUpSound()
		{
		}

        /// <summary>
        /// Pages toward an adjacent day without animation, comparing against the raw DisplayDate.
        /// </summary>
        internal void ClickOnAdjacent(CalendarDaySlotInfo daySlot)
        {
            if (daySlot.Date < DisplayDate)
            {
				GoBack();
            }
            else
            {
				GoForward();
            }
        }

		/// <summary>
		/// A standalone calendar animates through GoBackAsync. A hosted calendar asks its host to
		/// page all its months.
		/// </summary>
		private async void OnPrevClick(object sender, RoutedEventArgs e)
		{
			if (CanGoBack)
			{
				if (MultiMonthCalendar == null)
				{
					await GoBackAsync(IsAnimated);
				}
				else
				{
					MultiMonthCalendar.GoBack();
				}
			}
		}

		private async void OnNextClick(object sender, RoutedEventArgs e)
		{
			if (CanGoForward)
			{
				if (MultiMonthCalendar == null)
				{
					await GoForwardAsync(IsAnimated);
				}
				else
				{
					MultiMonthCalendar.GoForward();
				}
			}
		}

		#region Support drag gesture.

		private void OnDragStarted(object sender, C1DragStartedEventArgs e)
		{
			_startingTranslation = GetTranslate();
		}

		/// <summary>
		/// Extends the selection as the pointer crosses day slots, with the same skip rules as
		/// tapping. Extended drags force shift-range selection, and Multiple drags force ctrl
		/// toggling.
		/// </summary>
		private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
		{
            CalendarSlotInfo info = CalendarHelper.GetSlotFromPoint(e);

            if (info == null || !info.IsEnabled)
            {
                return;
            }

            if (info is CalendarDaySlotInfo daySlot)
			{
				if (daySlot.IsAdjacent && !ShowAdjacentDay)
				{
					return;
				}

				var date = daySlot.Date;

				// In single mode, pressing the selected day keeps the selection.
				if (SelectionMode == SelectionMode.Single)
				{
					if (date.Equals(SelectedDate))
					{
						return;
					}
				}

				// In extended mode, pressing the only selected day without Ctrl keeps the selection.
				if (SelectionMode == SelectionMode.Extended)
				{
					if (date.Equals(SelectedDate) && !e.IsCtrlPressed && SelectedDates != null)
					{
						if (SelectedDates.Count() == 1)
						{
							return;
						}
					}
				}
			
				// A slot equal to _anchorDate, the last date handled, is skipped whether or not it
				// is selected, so lingering on one slot does not toggle it again.
				if (SelectedDates != null && SelectedDates.Count() > 0)
				{
					if (SelectedDates.Contains(date) && date.Equals(_anchorDate))
					{
						return;
					}

					if (!SelectedDates.Contains(date) && date.Equals(_anchorDate))
					{
						return;
					}
				}

                try
                {
					// _isDragging stops Select from raising SelectionChanged and stops
					// NavigateMonth from paging to adjacent months.
					_isDragging = true;

					if (SelectionMode == SelectionMode.Single)
					{
						Select(date, e.IsCtrlPressed, e.IsShiftPressed);
					}
					else if (SelectionMode == SelectionMode.Extended)
					{
						Select(date, e.IsCtrlPressed, true);
					}
					else if (SelectionMode == SelectionMode.Multiple)
					{
						Select(date, true, e.IsShiftPressed);
					}
				}
				finally
                {
					_isDragging = false;
                }			   

				// Save the date for SHIFT selection.
				_anchorDate = date;

				e.Handled = true;
			}
		}

        /// <summary>
        /// Raises one SelectionChanged for the whole drag, even when no slot was crossed.
        /// </summary>
        private void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
			OnSelectionChanged(new CalendarSelectionChangedEventArgs(SelectedDates));
		}
		#endregion
		#endregion
		#endregion

		#region Slot Load
		/// <summary>
		/// The default element is built by a factory handed to the event args. Whatever e.DaySlot
		/// holds after DaySlotLoading is what gets returned.
		/// </summary>
		internal FrameworkElement GetDaySlot(DateTime date, bool isAdjacentDay)
		{
			CalendarDaySlotLoadingEventArgs e = new CalendarDaySlotLoadingEventArgs(date, isAdjacentDay, () =>
			{
				FrameworkElement element = null;

				// A hidden adjacent day gets null content.
				if (!isAdjacentDay || ShowAdjacentDay)
				{
					DataTemplate template = isAdjacentDay ? AdjacentDaySlotTemplate : DaySlotTemplate;

					if (template != null)
					{
						// If the template does not yield a FrameworkElement, the plain day-number
						// text is used instead.
						element = template.CreateContent() as FrameworkElement;
						if (element != null)
						{
							element.SetDataContext(date);
						}
					}

					if (element == null)
					{
						TextBlock textBlock = new TextBlock();
						textBlock.Text = date.Day.ToString();
						textBlock.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
						element = textBlock;
					}
				}

				return element;
			});

			OnDaySlotLoading(e);
			return e.DaySlot;
		}

		internal FrameworkElement GetDayOfWeekSlot(DayOfWeek dayOfWeek, bool isWeekend)
		{
			CalendarDayOfWeekSlotLoadingEventArgs e = new CalendarDayOfWeekSlotLoadingEventArgs(dayOfWeek, isWeekend, () =>
			{
				FrameworkElement element = null;

				DataTemplate template = DayOfWeekSlotTemplate;

				if (template != null)
				{
					element = template.CreateContent() as FrameworkElement;
					if (element != null)
					{
						element.SetDataContext(dayOfWeek);
					}
				}

				if (element == null)
				{
					// DayOfWeekFormat, null by default, is applied with the format data of the
					// selected calendar type.
					var text = dayOfWeek.ToString(DayOfWeekFormat, DateTimeFormat);
					TextBlock textBlock = new TextBlock();
					textBlock.Text = text;
					textBlock.SetLineBreakMode(LineBreakModeEx.WordEllipsis);
					textBlock.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
					element = textBlock;
				}

				return element;
			});

			OnDayOfWeekSlotLoading(e);
			return e.DayOfWeekSlot;
		}

		internal FrameworkElement GetMonthSlot(int year, int month)
		{
			CalendarMonthSlotLoadingEventArgs e = new CalendarMonthSlotLoadingEventArgs(year, month, () =>
			{
				// "MMM" gives the abbreviated month name in the selected calendar's format.
				string cultureInfoMonthNames = new DateTime(year, month, 1).ToString(MONTH_FORMAT, DateTimeFormat);
				TextBlock textblock = new TextBlock();
				textblock.Text = cultureInfoMonthNames;
				textblock.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);

				return textblock;
			});

			OnMonthSlotLoading(e);
			return e.MonthSlot;
		}

		internal FrameworkElement GetYearSlot(int year, bool isAdjacentYear)
		{
			CalendarYearSlotLoadingEventArgs e = new CalendarYearSlotLoadingEventArgs(year, isAdjacentYear, () =>
			{
				TextBlock textblock = new TextBlock();
				var date = new DateTime(year, 1, 1);
				// Calendars with several eras, such as the Japanese calendar, get the era prefix
				// through "g".
				var format = DateTimeFormat.Calendar.Eras.Length > 1 ? YEAR_FORMAT_WITH_ERA : YEAR_FORMAT;
				textblock.Text = date.ToString(format, DateTimeFormat);
				textblock.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);

				return textblock;
			});

			OnYearSlotLoading(e);
			return e.YearSlot;
		}

		internal FrameworkElement GetHeaderSlot(DateTime date, CalendarViewMode viewMode)
		{
			CalendarHeaderLoadingEventArgs e = new CalendarHeaderLoadingEventArgs(date, viewMode, () =>
			{
				var text = "";
				if (viewMode == CalendarViewMode.Month)
				{
					// A non-blank HeaderMonthFormat takes precedence. Otherwise the culture's
					// year-month pattern is used, with "g" prepended for multi-era calendars.
					string yearMonthPattern = !string.IsNullOrWhiteSpace(HeaderMonthFormat) ? HeaderMonthFormat : DateTimeFormat.Calendar.Eras.Length > 1 ? "g" + DateTimeFormat.YearMonthPattern : DateTimeFormat.YearMonthPattern;
					text = date.ToString(yearMonthPattern, DateTimeFormat);
				}
				else if (viewMode == CalendarViewMode.Year)
				{
					string yearFormat = DateTimeFormat.Calendar.Eras.Length > 1 ? YEAR_FORMAT_WITH_ERA : YEAR_FORMAT;
					text = date.ToString(yearFormat, DateTimeFormat);
				}
				else if (viewMode == CalendarViewMode.Decade)
				{
					string yearFormat = DateTimeFormat.Calendar.Eras.Length > 1 ? YEAR_FORMAT_WITH_ERA : YEAR_FORMAT;
					// A decade header spans its first year to nine years later, for example
					// 2020-2029 in plain year format.
					text = string.Format("{0}-{1}", date.ToString(yearFormat, DateTimeFormat), date.AddYears(9).ToString(yearFormat, DateTimeFormat));
				}

				TextBlock textBlock = new TextBlock();
				textBlock.Text = text;
				textBlock.SetLineBreakMode(LineBreakModeEx.WordEllipsis);
				textBlock.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);

				return textBlock;
			});
			OnHeaderLoading(e);

			return e.HeaderSlot;
		}
		#endregion

		#region Grid Slots

		/// <summary>
		/// Vertical layout needs one row of seven headers. Horizontal layout yields 21 columns, -7
		/// to 13, so the pages beside the current one have headers too.
		/// </summary>
		internal IEnumerable<CalendarDayOfWeekSlotInfo> GetDayOfWeekSlots()
		{
			DayOfWeek firstDayOfWeek = ActualFirstDayOfWeek;

			if (Orientation == Orientation.Vertical)
			{
				for (int index = 0; index < 7; index++)
				{
					yield return new CalendarDayOfWeekSlotInfo(this)
					{
						Row = 0,
						Column = index,
						DayOfWeek = (DayOfWeek)(((int)firstDayOfWeek + index) % 7),
						Month = ActualDisplayDate.Month,
						Year = ActualDisplayDate.Year,
					};
				}
			}
			else
			{
				// Adding 7 keeps the modulo operand non-negative. With Monday (1) first and index
				// -7, (1 - 7 + 7) % 7 = 1, which is Monday.
				for (int index = -7; index < 14; index++)
				{
					yield return new CalendarDayOfWeekSlotInfo(this)
					{
						Row = 0,
						Column = index,
						DayOfWeek = (DayOfWeek)(((int)firstDayOfWeek + index + 7) % 7),
						Month = ActualDisplayDate.Month,
						Year = ActualDisplayDate.Year,
					};
				}
			}
		}

        /// <summary>
        /// Every grid starts on the first-day-of-week on or before the 1st. Horizontal layout
        /// yields three 6×7 blocks at columns -7..-1, 0..6 and 7..13 for the previous, current and
        /// next month. Vertical layout yields one continuous run of weeks from the previous month's
        /// grid start, with negative rows before the current month.
        /// </summary>
        internal IEnumerable<CalendarDaySlotInfo> GetDaysSlots(bool includeAdjacent = false)
		{
			DateTime displayDate = ActualDisplayDate;

			DayOfWeek firstDayOfWeek = ActualFirstDayOfWeek;

			int year = displayDate.Year;
			int month = displayDate.Month;
			var firstDayOfMonth = new DateTime(year, month, 1);

			// GetFirstDateOfWeek walks back at most six days to reach firstDayOfWeek.
			var start = GetFirstDateOfWeek(firstDayOfMonth, firstDayOfWeek);

			var prevMonth = displayDate.AddMonths(-1);
			var nextMonth = displayDate.AddMonths(1);

			var firstDateOfPreviousMonth = new DateTime(prevMonth.Year, prevMonth.Month, 1);
			var startPrevMonth = GetFirstDateOfWeek(firstDateOfPreviousMonth, firstDayOfWeek);

			var firstDateOfNextMonth = new DateTime(nextMonth.Year, nextMonth.Month, 1);
			var startNextMonth = GetFirstDateOfWeek(firstDateOfNextMonth, firstDayOfWeek);

			if (Orientation == Orientation.Vertical)
			{
				// Rows start at minus the number of weeks in the previous month's grid and run to
				// the number of weeks up to next month's grid start, plus 7. If both gaps are 5
				// weeks, the rows run from -5 to 11.
				int totalWeeks = (startNextMonth - start).Days / 7 + 7;
				var current = startPrevMonth;

				int row;
				for (row = -(start - startPrevMonth).Days / 7; row < totalWeeks; row++)
				{
					for (int column = 0; column < 7; column++)
					{
						CalendarDaySlotInfo slotInfo = new CalendarDaySlotInfo(this)
						{
							Row = row,
							Column = column,
							Date = current,
							IsAdjacent = current.Month != displayDate.Month
						};

						// Host flags hide neighbouring-month days by matching the month number.
						if (!ShowAdjacentNextMonth && current.Month == nextMonth.Month)
						{
							slotInfo._showAdjacent = false;
						}
						if (!ShowAdjacentPreviousMonth && current.Month == prevMonth.Month)
						{
							slotInfo._showAdjacent = false;
						}

						yield return slotInfo;

						current = current.AddDays(1);
					}
				}
			}
			else
			{
				int row;
				int column;
				var current = startPrevMonth;

				for (row = 0; row < 6; row++)
				{
					for (column = -7; column < 0; column++)
					{
						// In the side blocks, adjacency is measured against that block's own
						// month, not the displayed one.
						yield return new CalendarDaySlotInfo(this)
						{
							Row = row,
							Column = column,
							Date = current,
							IsAdjacent = current.Month != prevMonth.Month
						};

						current = current.AddDays(1);
					}
				}

				current = start;

				for (row = 0; row < 6; row++)
				{
					for (column = 0; column < 7; column++)
					{
						var slotInfo = new CalendarDaySlotInfo(this)
						{
							Row = row,
							Column = column,
							Date = current,
							IsAdjacent = current.Month != displayDate.Month
						};

						if (!ShowAdjacentNextMonth && current.Month == nextMonth.Month)
						{
							slotInfo._showAdjacent = false;
						}
						if (!ShowAdjacentPreviousMonth && current.Month == prevMonth.Month)
						{
							slotInfo._showAdjacent = false;
						}

						yield return slotInfo;

						current = current.AddDays(1);
					}
				}

				current = startNextMonth;

				for (row = 0; row < 6; row++)
				{
					for (column = 7; column < 14; column++)
					{
						yield return new CalendarDaySlotInfo(this)
						{
							Row = row,
							Column = column,
							Date = current,
							IsAdjacent = current.Month != nextMonth.Month
						};

						current = current.AddDays(1);
					}
				}
			}
		}

		private static DateTime GetFirstDateOfWeek(DateTime date, DayOfWeek firstDayOfWeek)
		{
			for (; date.DayOfWeek != firstDayOfWeek; date = date.AddDays(-1))
			{
			}

			return date;
		}

		/// <summary>
		/// Months on a 3×4 page, with the previous and next year's pages beside it: rows -3..5 when
		/// vertical, columns -4..7 when horizontal.
		/// </summary>
		internal IEnumerable<CalendarMonthSlotInfo> GetMonthsSlots()
		{
			if (Orientation == Orientation.Vertical)
			{
				// Vertical (columns)
				for (int rowIndex = -3; rowIndex < 6; rowIndex++)
				{
					for (int columnIndex = 0; columnIndex < 4; columnIndex++)
					{
						// Rows -3..-1 belong to the previous year and rows 3..5 to the next. Row
						// -1, column 2 gives (2 % 3) * 4 + 2 + 1 = 11, November of the previous
						// year.
						int month = (rowIndex + 3) % 3 * 4 + columnIndex + 1;
						int year = ActualDisplayDate.Year + (rowIndex < 0 ? -1 : rowIndex < 3 ? 0 : 1);

						yield return new CalendarMonthSlotInfo(this)
						{
							Row = rowIndex,
							Column = columnIndex,
							Month = month,
							Year = year
						};
					}
				}
			}
			else
			{
				// Horizontal (rows).
				for (int rowIndex = 0; rowIndex < 3; rowIndex++)
				{
					for (int columnIndex = -4; columnIndex < 8; columnIndex++)
					{
						// Row 1, column 6 gives (10 % 4) + 4 + 1 = 7, July of the next year,
						// because column 6 is 4 or more.
						int current = (columnIndex + 4) % 4 + rowIndex * 4 + 1;
						int year = ActualDisplayDate.Year + (columnIndex < 0 ? -1 : columnIndex < 4 ? 0 : 1);

						yield return new CalendarMonthSlotInfo(this)
						{
							Row = rowIndex,
							Column = columnIndex,
							Month = current,
							Year = year
						};
					}
				}
			}
		}

		/// <summary>
		/// Year pages hold 12 cells and start on a multiple of four: GetFirstYear rounds the decade
		/// start down by YEAR_COLUMNS. For display year 2023 the decade is 2020 and the page starts
		/// at 2020; the previous page starts at 2008 and the next at 2028. Pages can hold years
		/// outside their decade, and IsInDecade marks the ones inside.
		/// </summary>
		internal IEnumerable<CalendarYearSlotInfo> GetYearSlots()
		{
			DateTime displayDate = ActualDisplayDate;

			int currentYear = displayDate.Year;
			int currentDecade = GetDecade(currentYear);
			int start = GetFirstYear(currentDecade);
			int startPrevDecade = GetFirstYear(currentDecade - 10);
			int startNextDecade = GetFirstYear(currentDecade + 10);

			int current;
			if (Orientation == Orientation.Vertical)
			{
				// For 2023, totalRows is (2028-2020)/4 + 3 = 5 and the first row is -(2020-2008)/4
				// = -3. Rows -3 to 4 then hold the 32 years from 2008 to 2039.
				int totalRows = (startNextDecade - start) / 4 + 3;
				current = startPrevDecade;

				int row;
				for (row = -(start - startPrevDecade) / 4; row < totalRows; row++)
				{
					for (int column = 0; column < 4; column++)
					{
						yield return new CalendarYearSlotInfo(this)
						{
							Row = row,
							Column = column,
							Year = current,
							IsInDecade = GetDecade(current) == currentDecade
						};

						current++;
					}
				}
			}
			else
			{
				int row;
				int column;
				current = startPrevDecade;

				for (row = 0; row < 3; row++)
				{
					for (column = -4; column < 0; column++)
					{
						yield return new CalendarYearSlotInfo(this)
						{
							Row = row,
							Column = column,
							Year = current,
							IsInDecade = GetDecade(current) == currentDecade - 10
						};

						current++;
					}
				}

				current = start;

				for (row = 0; row < 3; row++)
				{
					for (column = 0; column < 4; column++)
					{
						yield return new CalendarYearSlotInfo(this)
						{
							Row = row,
							Column = column,
							Year = current,
							IsInDecade = GetDecade(current) == currentDecade
						};

						current++;
					}
				}

				current = startNextDecade;

				for (row = 0; row < 3; row++)
				{
					for (column = 4; column < 8; column++)
					{
						yield return new CalendarYearSlotInfo(this)
						{
							Row = row,
							Column = column,
							Year = current,
							IsInDecade = GetDecade(current) == currentDecade + 10
						};

						current++;
					}
				}
			}
		}

		private int GetFirstYear(int currentYear)
		{
			return currentYear - (currentYear % YEAR_COLUMNS);
		}

		/// <summary>
		/// Integer division truncates, so 2023 becomes 2020.
		/// </summary>
		private static int GetDecade(int currentYear)
		{
			return (currentYear / 10) * 10;
		}

		/// <summary>
		/// Three header slots for the previous, current and next page, at offsets -1, 0 and 1 along
		/// the orientation's axis. Month and year pages start on their first day, and decade pages
		/// on a year divisible by 10.
		/// </summary>
		internal IEnumerable<CalendarHeaderSlotInfo> GetHeaders()
		{
			DateTime currentDate;
			DateTime prevDate;
			DateTime nextDate;

			if (ViewMode == CalendarViewMode.Month)
			{
				currentDate = new DateTime(ActualDisplayDate.Year, ActualDisplayDate.Month, 1);
				prevDate = currentDate.AddMonths(-1);
				nextDate = currentDate.AddMonths(1);
			}
			else if (ViewMode == CalendarViewMode.Year)
			{
				currentDate = new DateTime(ActualDisplayDate.Year, 1, 1);
				prevDate = currentDate.AddYears(-1);
				nextDate = currentDate.AddYears(1);
			}
			else
			{
				int year = ActualDisplayDate.Year / 10 * 10;
				currentDate = new DateTime(year, 1, 1);
				prevDate = currentDate.AddYears(-1 * 10);
				nextDate = currentDate.AddYears(1 * 10);
			}

			if (Orientation == Orientation.Vertical)
			{
				yield return new CalendarHeaderSlotInfo(this) { Row = -1, Column = 0, Date = prevDate };
				yield return new CalendarHeaderSlotInfo(this) { Row = 0, Column = 0, Date = currentDate };
				yield return new CalendarHeaderSlotInfo(this) { Row = 1, Column = 0, Date = nextDate };
			}
			else
			{
				yield return new CalendarHeaderSlotInfo(this) { Row = 0, Column = -1, Date = prevDate };
				yield return new CalendarHeaderSlotInfo(this) { Row = 0, Column = 0, Date = currentDate };
				yield return new CalendarHeaderSlotInfo(this) { Row = 0, Column = 1, Date = nextDate };
			}
		}

		#endregion

		#region Keyboard Input

		/// <summary>
		/// Overrides <see cref="Control.OnKeyDown"/>.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override async void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// A hosted calendar lets its host handle keys across all its months.
			if (MultiMonthCalendar != null)
			{
				e.Handled = await MultiMonthCalendar.HandleKeyDown(e, this);
			}
			else
			{
				e.Handled = HandleKeyDown(e);
			}
		}

		/// <summary>
		/// Right and Left move by one day, Up and Down by seven. The moving point is _anchorDate,
		/// seeded from SelectedDate. After the date is selected, the page turns when it leaves the
		/// displayed month. With no selection, the key is left unhandled.
		/// </summary>
		internal bool HandleKeyDown(KeyEventArgs e)
		{
			Key key = e.GetKey();
			bool handled = false;
			int movement = 0;
			switch (key)
			{
				case Key.Right:
					movement = 1;
					break;

				case Key.Left:
					movement = -1;
					break;

				case Key.Up:
					movement = -7;
					break;

				case Key.Down:
					movement = 7;
					break;
			}

			if (movement != 0)
			{
				if (SelectedDate != null)
				{
					// NOTES: Stop moving the selection with the direction keys while the ctrl key is pressed.
					bool allow = !e.IsCtrlPressed();
					if (allow)
					{
						if (_anchorDate == null)
						{
							_anchorDate = SelectedDate;
						}

						_anchorDate = _anchorDate.Value.AddDays(movement);
						// Ctrl is known to be up here, so only Shift can widen the move into a
						// range.
						Select(_anchorDate.Value, e.IsCtrlPressed(), e.IsShiftPressed(), false);

						var displayDate = ActualDisplayDate;
						// Compares against the clamped display month. GoBack and GoForward move
						// one page each.
						if (_anchorDate < displayDate.GetFirstDayOfMonth())
						{
							GoBack();
						}
						else if (_anchorDate > displayDate.GetLastDayOfMonth())
						{
							GoForward();
						}

						Focus();
						handled = true;
					}
				}
			}

			return handled;
		}

		#endregion

		/// <summary>
		/// Selects the specified dates.
		/// </summary>
		/// <param name="dates">Dates.</param>
		internal void UpdateSelectedDates(IEnumerable<DateTime> dates)
		{
            try
            {
				// Used to push selection in from outside. In a hosted calendar, _skipEvent keeps
				// OnSelectionChanged from raising SelectionChanged for this write.
				_skipEvent = true;
				SelectedDates = dates;
				Refresh(true);
            }
            finally
            {
				_skipEvent = false;
			}
		}
	}
}
