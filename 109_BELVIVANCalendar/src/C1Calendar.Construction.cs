/*
 * Builds the calendar in three stages. The constructor resolves a theme, validates the license,
 * creates three font objects and calls InitializeModel, which needs no template parts.
 * InitializeUI configures the named template parts once OnApplyTemplate has fetched them.
 * FinalizeUI detaches the lifetime, gesture and button handlers before a re-template or on
 * Dispose. InitializeUI keeps _isInitializing set while it works, so the many property writes
 * inside it do not each rebuild the panels; one Refresh runs at the end.
 */
using System;
using System.Windows;
using BELVIVAN.Core;
using System.ComponentModel;
using System.Globalization;
using C1.Util.Licensing;

namespace BELVIVAN.Calendar
{
	partial class C1Calendar
	{
#region Methods
		#region Initialize

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Calendar"/> class.
		/// </summary>
		public C1Calendar()
		{
			Theme = ThemeEx.ForContext(this);
			LicenseHelper.Validate(typeof(C1Calendar), this);
			// Each font object gets getter lambdas, not current values. GetHeaderFont hands out
			// this object, and SetHeaderFont writes back through the same four dependency
			// properties.
			_headerFont = new C1Font(() => HeaderFontSize, () => HeaderFontFamily, () => HeaderFontWeight, () => HeaderFontStyle);
			_dayOfWeekFont = new C1Font(() => DayOfWeekFontSize, () => DayOfWeekFontFamily, () => DayOfWeekFontWeight, () => DayOfWeekFontStyle);
			_todayFont = new C1Font(() => TodayFontSize, () => TodayFontFamily, () => TodayFontWeight, () => TodayFontStyle);
			InitializeModel();
		}

		/// <summary>
		/// Sets up state that does not depend on the template. It creates one cache per derived
		/// slot style, each built by its Get*Style method, and the default animations.
		/// Property-change handlers call Invalidate on these caches and then refresh.
		/// </summary>
		private void InitializeModel()
		{
			// Month and year slots are highlighted when they match this date. Starting at today
			// highlights the current month and year before any navigation.
			PreviousDisplayDate = DateTime.Today;

			_actualSlotStyle = new CachedValue<Style>(GetSlotStyle);
			_actualHeaderStyle = new CachedValue<Style>(GetHeaderStyle);
			_actualDayOfWeekStyle = new CachedValue<Style>(GetDayOfWeekStyle);
			_actualDayStyle = new CachedValue<Style>(GetDayStyle);
			_actualAdjacentStyle = new CachedValue<Style>(GetAdjacentStyle);
			_actualDisabledStyle = new CachedValue<Style>(GetDisabledStyle);
			_actualTodayStyle = new CachedValue<Style>(GetTodayStyle);
			_actualMonthStyle = new CachedValue<Style>(GetMonthStyle);
			_actualDisabledMonthStyle = new CachedValue<Style>(GetDisabledMonthStyle);
			_actualYearStyle = new CachedValue<Style>(GetYearStyle);
			_actualAdjacentYearStyle = new CachedValue<Style>(GetAdjacentYearStyle);
			_actualDisabledYearStyle = new CachedValue<Style>(GetDisabledYearStyle);
			_actualSelectionStyle = new CachedValue<Style>(GetSelectionStyle);

			// With Zoom and ScaleFactor 8, a forward change shrinks the leaving view from 1 to 1/8
			// and grows the entering view from 8 down to 1. AnimateOut and AnimateIn each take
			// half of Duration, 200 ms apiece.
			ViewModeAnimation = new CalendarViewModeAnimation
			{
				Duration = TimeSpan.FromMilliseconds(400),
				AnimationMode = CalendarViewModeAnimationMode.Zoom,
				ScaleFactor = 8
			};
			// AnimateBack and AnimateForward use this to slide the active panel to its overflow
			// offset. GoBack or GoForward then changes the date.
			NavigateAnimation = new C1Animation
			{
				Duration = TimeSpan.FromMilliseconds(400),
				Easing = C1Easing.CircleOut
			};

			// OnLoaded hooks the per-frame render callback and OnUnloaded removes it, so offset
			// snapping only runs while the control is loaded.
			Loaded += OnLoaded;
			Unloaded += OnUnloaded;
		}

		/// <summary>
		/// Requires OnApplyTemplate to have filled the template-part fields. The panels and views
		/// are dereferenced without null checks.
		/// </summary>
		private void InitializeUI()
		{
			// While this flag is set, Refresh returns at once, so the header and style writes
			// below do not rebuild the panels repeatedly. It is cleared just before the final
			// Refresh.
			_isInitializing = true;

			// The header view is forced to left-to-right whatever flow direction it would inherit.
			_elementHeaderView.FlowDirection = FlowDirection.LeftToRight;

			_elementHeadersPanel.UseLayoutRounding = false;
			_elementMonthView.UseLayoutRounding = false;
			_elementDaysOfWeekPanel.UseLayoutRounding = false;
			_elementDaysPanel.UseLayoutRounding = false;
			_elementMonthsPanel.UseLayoutRounding = false;
			_elementYearsPanel.UseLayoutRounding = false;

			// A centred origin makes the zoom in AnimateOut and AnimateIn scale each view about
			// its middle.
			_elementMonthView.RenderTransformOrigin = new Point(0.5, 0.5);
			_elementYearView.RenderTransformOrigin = new Point(0.5, 0.5);
			_elementDecadeView.RenderTransformOrigin = new Point(0.5, 0.5);

			// CreateRenderTransform returns a new scale-then-translate group on every call. No two
			// elements share a transform, so panels can be offset and scaled independently.
			_elementHeadersPanel.RenderTransform = CreateRenderTransform();
			_elementDaysOfWeekPanel.RenderTransform = CreateRenderTransform();
			_elementDaysPanel.RenderTransform = CreateRenderTransform();
			_elementMonthsPanel.RenderTransform = CreateRenderTransform();
			_elementYearsPanel.RenderTransform = CreateRenderTransform();
			_elementMonthView.RenderTransform = CreateRenderTransform();
			_elementYearView.RenderTransform = CreateRenderTransform();
			_elementDecadeView.RenderTransform = CreateRenderTransform();

			// Each panel is given its owning calendar.
			_elementHeadersPanel.Calendar = this;
			_elementDaysOfWeekPanel.Calendar = this;
			_elementDaysPanel.Calendar = this;
			_elementMonthsPanel.Calendar = this;
			_elementYearsPanel.Calendar = this;

			// The slot generators emit a previous and a next page beside the current one. Clipping
			// these views limits drawing to their own bounds while panels are translated.
			_elementHeaderView.SetClipToBounds(true);
			_elementDaysOfWeekView.SetClipToBounds(true);
			_elementDaysView.SetClipToBounds(true);
			_elementYearView.SetClipToBounds(true);
			_elementDecadeView.SetClipToBounds(true);

			// Only the view that matches ViewMode is opaque and hit-testable. The month view is
			// never hidden with SetVisible, only made transparent and non-interactive.
			_elementMonthView.SetUserInteractionEnabled(ViewMode == CalendarViewMode.Month);
			_elementMonthView.SetAlpha(ViewMode == CalendarViewMode.Month ? 1 : 0);

			_elementYearView.SetVisible(ViewMode == CalendarViewMode.Year);
			_elementYearView.SetUserInteractionEnabled(ViewMode == CalendarViewMode.Year);
			_elementYearView.SetAlpha(ViewMode == CalendarViewMode.Year ? 1 : 0);

			_elementDecadeView.SetVisible(ViewMode == CalendarViewMode.Decade);
			_elementDecadeView.SetUserInteractionEnabled(ViewMode == CalendarViewMode.Decade);
			_elementDecadeView.SetAlpha(ViewMode == CalendarViewMode.Decade ? 1 : 0);

			// EnableDragTap is read here, when a template is applied. Changing it later affects
			// only the next template application.
			if (EnableDragTap)
			{
				_tapHelper = new C1TapHelper(this, false, true, true);
				_tapHelper.Tapped += OnTapped;

				// The drag helper's DragDelta handler extends the selection as the pointer crosses
				// day slots.
				_dragHelper = new C1DragHelper(this, C1DragHelperMode.TranslateXY, 8, true, true, false, false, false);
				_dragHelper.DragStarted += OnDragStarted;
				_dragHelper.DragDelta += OnDragDelta;
				_dragHelper.DragCompleted += OnDragCompleted;
			}

			_elementPrevButton.Click += OnPrevClick;
			_elementNextButton.Click += OnNextClick;

			UpdateBackground();
			UpdateHeaderColors();
			UpdateHeaderVisibility();
			UpdateNavigationButtonsOrientation();
			UpdateNavigationButtonsVisibility();

			// A calendar hosted by a multi-month calendar copies its size, header brushes and
			// fonts, day style and day template from the host at this point.
			if (MultiMonthCalendar != null)
			{
				Width = MultiMonthCalendar.MonthWidth;
				Height = MultiMonthCalendar.MonthHeight;
				HeaderBackground = MultiMonthCalendar.MonthHeaderBackground;
				HeaderFontFamily = MultiMonthCalendar.MonthHeaderFontFamily;
				HeaderFontSize = MultiMonthCalendar.ActualHeaderFontSize;
				HeaderFontWeight = MultiMonthCalendar.MonthHeaderFontWeight;
				HeaderForeground = MultiMonthCalendar.MonthHeaderForeground;
				DayStyle = MultiMonthCalendar.DaySlotStyle;
				DaySlotTemplate = MultiMonthCalendar.DaySlotTemplate;
			}

			// Button enablement comes from CanGoBack and CanGoForward, which read the min, max and
			// display dates. It is set once the buttons are known.
			UpdateNavigationButtonStates();
			_isInitializing = false;
			// This is the single rebuild of all panels after setup, now that Refresh is no longer
			// suppressed.
			Refresh();
		}

		/// <summary>
		/// Undoes the subscriptions made by InitializeModel and InitializeUI. It runs before a new
		/// template is applied and from Dispose. The button checks allow for a template that lacks
		/// those parts.
		/// </summary>
		private void FinalizeUI()
		{
			Loaded -= OnLoaded;
			Unloaded -= OnUnloaded;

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
				_dragHelper.DragCompleted -= OnDragCompleted;
				_dragHelper = null;
			}

			if (_elementPrevButton != null)
			{
				_elementPrevButton.Click -= OnPrevClick;
			}
			if (_elementNextButton != null)
			{
				_elementNextButton.Click -= OnNextClick;
			}
		}

		#endregion
#endregion
#region Private
		/// <summary>
		/// True from OnApplyTemplate until Dispose. Dispose checks it so FinalizeUI runs only after
		/// InitializeUI has attached handlers.
		/// </summary>
		private bool IsUIInitialized { get; set; }

		internal ThemeEx Theme { get; set; }
		#endregion
#region IComponent
		/// <summary>
		/// Gets whether the control has been disposed.
		/// </summary>
		public bool IsDisposed { get; private set; }

		/// <summary>
		/// Gets or sets the <see cref="ISite"/> associated with the control.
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
			// A second Dispose call skips FinalizeUI because the flag is already false, but
			// Disposed is raised on every call.
			if (IsUIInitialized)
			{
				FinalizeUI();
				IsUIInitialized = false;
			}

			// The async view-mode, navigation and animation paths check IsDisposed after each
			// await and stop once it is set.
			IsDisposed = true;
			Disposed?.Invoke(this, new EventArgs());
		}
		#endregion
	}
}
