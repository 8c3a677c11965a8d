using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Globalization;
using System.Collections;
using System.Windows.Controls;
using BELVIVAN.Core;
using System.Windows.Media;

namespace BELVIVAN.Calendar
{
    partial class C1Calendar
    {
        #region Dependency Properties

        #region HeaderFontSize
        /// <summary>
        /// Identifies <see cref="HeaderFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontSizeProperty =
            DependencyPropertyEx.Register<C1Calendar, double>(
            nameof(HeaderFontSize),
            double.NaN,
            null,
            (c, o, n) => { c.OnHeaderFontChanged(); },
            false);

        /// <summary>
        /// Gets or sets the font size of the header.
        /// </summary>
        public double HeaderFontSize
        {
            get { return (double)GetValue(HeaderFontSizeProperty); }
            set { SetValue(HeaderFontSizeProperty, value); }
        }
        #endregion

        #region HeaderFontFamily
        /// <summary>
        /// Identifies <see cref="HeaderFontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontFamilyProperty =
            DependencyPropertyEx.Register<C1Calendar, FontFamily>(
            nameof(HeaderFontFamily),
            null,
            null,
            (c, o, n) => { c.OnHeaderFontChanged(); },
            false);

        /// <summary>
        /// Gets or sets the font family of the header.
        /// </summary>
        public FontFamily HeaderFontFamily
        {
            get { return (FontFamily)GetValue(HeaderFontFamilyProperty); }
            set { SetValue(HeaderFontFamilyProperty, value); }
        }
        #endregion

        #region HeaderFontWeight
        /// <summary>
        /// Identifies <see cref="HeaderFontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontWeightProperty =
            DependencyPropertyEx.Register<C1Calendar, FontWeight>(
            nameof(HeaderFontWeight),
            FontWeights.Normal,
            null,
            (c, o, n) => { c.OnHeaderFontChanged(); },
            false);

        /// <summary>
        /// Gets or sets the font weight of the header.
        /// </summary>
        public FontWeight HeaderFontWeight
        {
            get { return (FontWeight)GetValue(HeaderFontWeightProperty); }
            set { SetValue(HeaderFontWeightProperty, value); }
        }
        #endregion

        #region HeaderFontStyle
        /// <summary>
        /// Identifies <see cref="HeaderFontStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderFontStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, FontStyle>(
            nameof(HeaderFontStyle),
            FontStyles.Normal,
            null,
            (c, o, n) => { c.OnHeaderFontChanged(); },
            false);

        /// <summary>
        /// Gets or sets the font style of the header.
        /// </summary>
        public FontStyle HeaderFontStyle
        {
            get { return (FontStyle)GetValue(HeaderFontStyleProperty); }
            set { SetValue(HeaderFontStyleProperty, value); }
        }
        #endregion

        private void OnHeaderFontChanged()
        {
            _actualHeaderStyle.Invalidate();
            Refresh();
        }

        #region DayOfWeekFontSize
        /// <summary>
        /// Identifies <see cref="DayOfWeekFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekFontSizeProperty =
            DependencyPropertyEx.Register<C1Calendar, double>(
            nameof(DayOfWeekFontSize),
            double.NaN,
            null,
            (c, o, n) => { c.OnDayOfWeekFontChanged(); },
            false);

        /// <summary>
        /// Gets or sets the font size of the day of week slots.
        /// </summary>
        public double DayOfWeekFontSize
        {
            get { return (double)GetValue(DayOfWeekFontSizeProperty); }
            set { SetValue(DayOfWeekFontSizeProperty, value); }
        }
        #endregion

        #region DayOfWeekFontFamily
        /// <summary>
        /// Identifies <see cref="DayOfWeekFontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekFontFamilyProperty =
            DependencyPropertyEx.Register<C1Calendar, FontFamily>(
            nameof(DayOfWeekFontFamily),
            null,
            null,
            (c, o, n) => { c.OnDayOfWeekFontChanged(); },
            false);

        /// <summary>
        /// Gets or sets the font family of the day of week slots.
        /// </summary>
        public FontFamily DayOfWeekFontFamily
        {
            get { return (FontFamily)GetValue(DayOfWeekFontFamilyProperty); }
            set { SetValue(DayOfWeekFontFamilyProperty, value); }
        }
        #endregion

        #region DayOfWeekFontWeight
        /// <summary>
        /// Identifies <see cref="DayOfWeekFontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekFontWeightProperty =
            DependencyPropertyEx.Register<C1Calendar, FontWeight>(
            nameof(DayOfWeekFontWeight),
            FontWeights.Normal,
            null,
            (c, o, n) => { c.OnDayOfWeekFontChanged(); },
            false);

        /// <summary>
        /// Gets or sets the font weight of the day of week slots.
        /// </summary>
        public FontWeight DayOfWeekFontWeight
        {
            get { return (FontWeight)GetValue(DayOfWeekFontWeightProperty); }
            set { SetValue(DayOfWeekFontWeightProperty, value); }
        }
        #endregion

        #region DayOfWeekFontStyle
        /// <summary>
        /// Identifies <see cref="DayOfWeekFontStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekFontStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, FontStyle>(
            nameof(DayOfWeekFontStyle),
            FontStyles.Normal,
            null,
            (c, o, n) => { c.OnDayOfWeekFontChanged(); },
            false);

        /// <summary>
        /// Gets or sets the font style of the day of week slots.
        /// </summary>
        public FontStyle DayOfWeekFontStyle
        {
            get { return (FontStyle)GetValue(DayOfWeekFontStyleProperty); }
            set { SetValue(DayOfWeekFontStyleProperty, value); }
        }
        #endregion

        private void OnDayOfWeekFontChanged()
        {
            _actualDayOfWeekStyle.Invalidate();
            Refresh();
        }

        #region TodayFontSize
        /// <summary>
        /// Identifies <see cref="TodayFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayFontSizeProperty =
            DependencyPropertyEx.Register<C1Calendar, double>(
            nameof(TodayFontSize),
            double.NaN,
            null,
            (c, o, n) => { c.OnTodayFontChanged(); },
            false);

        /// <summary>
        /// Gets or sets the font size of today's day slot.
        /// </summary>
        public double TodayFontSize
        {
            get { return (double)GetValue(TodayFontSizeProperty); }
            set { SetValue(TodayFontSizeProperty, value); }
        }
        #endregion

        #region TodayFontFamily
        /// <summary>
        /// Identifies <see cref="TodayFontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayFontFamilyProperty =
            DependencyPropertyEx.Register<C1Calendar, FontFamily>(
            nameof(TodayFontFamily),
            null,
            null,
            (c, o, n) => { c.OnTodayFontChanged(); },
            false);

        /// <summary>
        /// Gets or sets the font family of today's day slot.
        /// </summary>
        public FontFamily TodayFontFamily
        {
            get { return (FontFamily)GetValue(TodayFontFamilyProperty); }
            set { SetValue(TodayFontFamilyProperty, value); }
        }
        #endregion

        #region TodayFontWeight
        /// <summary>
        /// Identifies <see cref="TodayFontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayFontWeightProperty =
            DependencyPropertyEx.Register<C1Calendar, FontWeight>(
            nameof(TodayFontWeight),
            FontWeights.Normal,
            null,
            (c, o, n) => { c.OnTodayFontChanged(); },
            false);

        /// <summary>
        /// Gets or sets the font weight of today's day slot.
        /// </summary>
        public FontWeight TodayFontWeight
        {
            get { return (FontWeight)GetValue(TodayFontWeightProperty); }
            set { SetValue(TodayFontWeightProperty, value); }
        }
        #endregion

        #region TodayFontStyle
        /// <summary>
        /// Identifies <see cref="TodayFontStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayFontStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, FontStyle>(
            nameof(TodayFontStyle),
            FontStyles.Normal,
            null,
            (c, o, n) => { c.OnTodayFontChanged(); },
            false);

        /// <summary>
        /// Gets or sets the font style of today's day slot.
        /// </summary>
        public FontStyle TodayFontStyle
        {
            get { return (FontStyle)GetValue(TodayFontStyleProperty); }
            set { SetValue(TodayFontStyleProperty, value); }
        }
        #endregion

        private void OnTodayFontChanged()
        {
            _actualTodayStyle.Invalidate();
            Refresh();
        }

        #region DayOfWeekFormat
        /// <summary>
        /// Identifies <see cref="DayOfWeekFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekFormatProperty =
            DependencyPropertyEx.Register<C1Calendar, string>(
            nameof(DayOfWeekFormat),
            null,
            null,
            (c, o, n) => { c.OnDayOfWeekFormatChanged(); },
            false);

        /// <summary>
        /// Gets or sets the format string of the text in the day of week slot.
        /// </summary>
        public string DayOfWeekFormat
        {

            get { return (string)GetValue(DayOfWeekFormatProperty); }
            set { SetValue(DayOfWeekFormatProperty, value); }
        }
        #endregion

        private void OnDayOfWeekFormatChanged()
        {
            _elementDaysOfWeekPanel?.Refresh();
        }

        #region DisplayMode
        /// <summary>
        /// Identifies <see cref="ViewMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty =
            DependencyPropertyEx.Register<C1Calendar, CalendarViewMode>(
            nameof(ViewMode),
            CalendarViewMode.Month,
            null,
            (c, o, n) => { c.OnViewModeChanged(o, n); },
            false);

        /// <summary>
        /// Gets or sets the display mode of the control.
        /// </summary>
        public CalendarViewMode ViewMode
        {
            get { return (CalendarViewMode)GetValue(ViewModeProperty); }
            set { SetValue(ViewModeProperty, value); }
        }
        #endregion

        #region DisplayDate
        /// <summary>
        /// Identifies the <see cref="DisplayDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayDateProperty =
            DependencyPropertyEx.Register<C1Calendar, DateTime>(
            nameof(DisplayDate),
            DateTime.Today,
            (c, o, n) => { c.OnDisplayDateChanging(o, n); },
            (c, o, n) => { c.OnDisplayDateChanged(o, n); },
            false);

        /// <summary>
        /// Gets or sets a value representing this month's date.
        /// </summary>
        public DateTime DisplayDate
        {
            get { return (DateTime)GetValue(DisplayDateProperty); }
            set { SetValue(DisplayDateProperty, value); }
        }
        #endregion

        #region FirstDayOfWeek
        /// <summary>
        /// Identifies the <see cref="FirstDayOfWeek"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstDayOfWeekProperty =
            DependencyPropertyEx.Register<C1Calendar, DayOfWeek?>(
            nameof(FirstDayOfWeek),
            null,
            null,
            (c, o, n) => { c.OnFirstDayOfWeekChanged(); },
            false);

        /// <summary>
        /// Gets or sets a value representing the first day of the week.
        /// </summary>
        public DayOfWeek? FirstDayOfWeek
        {
            get { return (DayOfWeek?)GetValue(FirstDayOfWeekProperty); }
            set { SetValue(FirstDayOfWeekProperty, value); }
        }

        private void OnFirstDayOfWeekChanged()
        {
            _elementDaysOfWeekPanel?.Refresh();
            RefreshDaysPanel();
        }
        #endregion

        #region HeaderMonthFormat
        /// <summary>
        /// Identifies the <see cref="HeaderMonthFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderMonthFormatProperty =
            DependencyPropertyEx.Register<C1Calendar, string>(
            nameof(HeaderMonthFormat),
            null,
            null,
            (c, o, n) => { c.OnHeaderMonthFormatChanged(); },
            false);

        /// <summary>
        /// Gets or sets a value that determines how to display a header.
        /// </summary>
        public string HeaderMonthFormat
        {
            get { return (string)GetValue(HeaderMonthFormatProperty); }
            set { SetValue(HeaderMonthFormatProperty, value); }
        }
        #endregion

        private void OnHeaderMonthFormatChanged()
        {
            _elementHeadersPanel?.Refresh();
        }

        #region MinDate
        /// <summary>
        /// Identifies the <see cref="MinDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinDateProperty =
            DependencyPropertyEx.Register<C1Calendar, DateTime?>(
            nameof(MinDate),
            null,
            null,
            (c, o, n) => { c.Refresh(); },
            false);

        /// <summary>
        /// Gets or sets a value that determines the minimum date the control can display.
        /// </summary>
        public DateTime? MinDate
        {
            get { return (DateTime?)GetValue(MinDateProperty); }
            set { SetValue(MinDateProperty, value); }
        }
        #endregion

        #region MaxDate
        /// <summary>
        /// Identifies the <see cref="MaxDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxDateProperty =
            DependencyPropertyEx.Register<C1Calendar, DateTime?>(
            nameof(MaxDate),
            null,
            null,
            (c, o, n) => { c.Refresh(); },
            false);

        /// <summary>
        /// Gets or sets a value that determines the maximum date the control can display.
        /// </summary>
        public DateTime? MaxDate
        {
            get { return (DateTime?)GetValue(MaxDateProperty); }
            set { SetValue(MaxDateProperty, value); }
        }
        #endregion

        #region Orientation
        /// <summary>
        /// Identifies the <see cref="Orientation"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyPropertyEx.Register<C1Calendar, Orientation>(
            nameof(Orientation),
            Orientation.Horizontal,
            null,
            (c, o, n) => { c.OnOrientationChanged(); },
            false);

        /// <summary>
        /// Gets or sets a value that determines the panel orientation of the calendar.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        private void OnOrientationChanged()
        {
            _elementDaysPanel?.Children.Clear();
            Refresh();
        }
        #endregion

        #region ShowAdjacentDay
        /// <summary>
        /// Identifies the <see cref="ShowAdjacentDay"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowAdjacentDayProperty =
            DependencyPropertyEx.Register<C1Calendar, bool>(
            nameof(ShowAdjacentDay),
            true,
            null,
            (c, o, n) => { c.OnShowAdjacentDayChanged(); },
            false);

        /// <summary>
        /// Gets or sets whether the control display the adjacent day slot.
        /// </summary>
        public bool ShowAdjacentDay
        {
            get { return (bool)GetValue(ShowAdjacentDayProperty); }
            set { SetValue(ShowAdjacentDayProperty, value); }
        }

        private void OnShowAdjacentDayChanged()
        {
            _elementDaysPanel?.Refresh();
        }
        #endregion

        #region SelectedDate
        /// <summary>
        /// Identifies the <see cref="SelectedDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDateProperty =
            DependencyPropertyEx.Register<C1Calendar, DateTime?>(
            nameof(SelectedDate),
            null,
            null,
            (c, o, n) => { c.OnSelectedDateChanged(o, n); },
            false);

        /// <summary>
        /// Gets or sets the date that is selected.
        /// </summary>
        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }
        #endregion

        #region SelectedDates
        /// <summary>
        /// Identifies the <see cref="SelectedDates"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDatesProperty =
            DependencyPropertyEx.Register<C1Calendar, IEnumerable<DateTime>>(
            nameof(SelectedDates),
            null,
            (c, o, n) => { c.OnSelectedDatesChanging(o, n); },
            (c, o, n) => { c.OnSelectedDatesChanged(o, n); },
            false);

        /// <summary>
        /// Gets or sets the collection of dates that are selected, if this is a multiple selection calendar.
        /// </summary>
        public IEnumerable<DateTime> SelectedDates
        {
            get { return (IEnumerable<DateTime>)GetValue(SelectedDatesProperty); }
            set { SetValue(SelectedDatesProperty, value); }
        }
        #endregion

        #region ShowNavigationButtons
        /// <summary>
        /// Identifies the <see cref="ShowNavigationButtons"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowNavigationButtonsProperty =
            DependencyPropertyEx.Register<C1Calendar, bool>(
            nameof(ShowNavigationButtons),
            true,
            null,
            (c, o, n) => { c.OnShowNavigationButtonsChanged(); },
            false);

        /// <summary>
        /// Gets or sets whether the navigation buttons are shown.
        /// </summary>
        public bool ShowNavigationButtons
        {
            get { return (bool)GetValue(ShowNavigationButtonsProperty); }
            set { SetValue(ShowNavigationButtonsProperty, value); }
        }

        private void OnShowNavigationButtonsChanged()
        {
            if (_elementNextButton != null)
            {
                _elementNextButton.SetVisible(ShowNavigationButtons && ShowNextButton);
            }

            if (_elementPrevButton != null)
            {
                _elementPrevButton.SetVisible(ShowNavigationButtons && ShowPrevButton);
            }
        }
        #endregion

        #region ShowHeader
        /// <summary>
        /// Identifies the <see cref="ShowHeader"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowHeaderProperty =
            DependencyPropertyEx.Register<C1Calendar, bool>(
            nameof(ShowHeader),
            true,
            null,
            (c, o, n) => { c.OnShowHeaderChanged(); },
            false);

        /// <summary>
        /// Gets or sets whether the header is shown.
        /// </summary>
        public bool ShowHeader
        {
            get { return (bool)GetValue(ShowHeaderProperty); }
            set { SetValue(ShowHeaderProperty, value); }
        }

        private void OnShowHeaderChanged()
        {
            if (_elementHeaderView != null)
            {
                _elementHeaderView.SetVisible(ShowHeader);
            }
        }
        #endregion

        #region PrevButtonStyle
        /// <summary>
        /// Identifies the <see cref="PrevButtonStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PrevButtonStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
            nameof(PrevButtonStyle),
            null,
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Gets or sets the style for the part of <see cref="C1Calendar"/> that is used as a previous <see cref="BELVIVAN.Core.C1Button"/>.
        /// </summary>
        public Style PrevButtonStyle
        {
            get { return (Style)GetValue(PrevButtonStyleProperty); }
            set { SetValue(PrevButtonStyleProperty, value); }
        }
        #endregion

        #region NextButtonStyle
        /// <summary>
        /// Identifies the <see cref="NextButtonStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NextButtonStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
            nameof(NextButtonStyle),
            null,
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Gets or sets the style for the part of <see cref="C1Calendar"/> that is used as a next <see cref="BELVIVAN.Core.C1Button"/>.
        /// </summary>
        public Style NextButtonStyle
        {
            get { return (Style)GetValue(NextButtonStyleProperty); }
            set { SetValue(NextButtonStyleProperty, value); }
        }
        #endregion

        #region PrevIconStyle
        /// <summary>
        /// Identifies the <see cref="PrevIconStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PrevIconStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
            nameof(PrevIconStyle),
            null,
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Style for the <see cref="PrevIconTemplate"/> of previous <see cref="BELVIVAN.Core.C1Button"/> in <see cref="C1Calendar"/>.
        /// </summary>
        /// <remarks>
        /// For control parts it is highly recomended to style them in external theming stylesheet and not to set the styles properties explicitly.
        /// </remarks>
        public Style PrevIconStyle
        {
            get { return (Style)GetValue(PrevIconStyleProperty); }
            set { SetValue(PrevIconStyleProperty, value); }
        }
        #endregion

        #region NextIconStyle
        /// <summary>
        /// Identifies the <see cref="NextIconStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NextIconStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
            nameof(NextIconStyle),
            null,
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Style for the <see cref="NextIconTemplate"/> of next <see cref="BELVIVAN.Core.C1Button"/> in <see cref="C1Calendar"/>.
        /// </summary>
        /// <remarks>
        /// For control parts it is highly recomended to style them in external theming stylesheet and not to set the styles properties explicitly.
        /// </remarks>
        public Style NextIconStyle
        {
            get { return (Style)GetValue(NextIconStyleProperty); }
            set { SetValue(NextIconStyleProperty, value); }
        }
        #endregion

        #region PrevIconTemplate
        /// <summary>
        /// Identifies the <see cref="PrevIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PrevIconTemplateProperty =
            DependencyPropertyEx.Register<C1Calendar, C1IconTemplate>(
            nameof(PrevIconTemplate),
            C1IconTemplate.ChevronLeft,
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Gets or sets the template for the prev icon of the control.
        /// </summary>
        public C1IconTemplate PrevIconTemplate
        {
            get { return (C1IconTemplate)GetValue(PrevIconTemplateProperty); }
            set { SetValue(PrevIconTemplateProperty, value); }
        }
        #endregion

        #region NextIconTemplate
        /// <summary>
        /// Identifies the <see cref="NextIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NextIconTemplateProperty =
            DependencyPropertyEx.Register<C1Calendar, C1IconTemplate>(
            nameof(NextIconTemplate),
            C1IconTemplate.ChevronRight,
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Gets or sets the template for the next icon of the control.
        /// </summary>
        public C1IconTemplate NextIconTemplate
        {
            get { return (C1IconTemplate)GetValue(NextIconTemplateProperty); }
            set { SetValue(NextIconTemplateProperty, value); }
        }
        #endregion

        #region AdjacentDayStyle
        /// <summary>
        /// Identifies the <see cref="AdjacentDayStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AdjacentDayStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
            nameof(AdjacentDayStyle),
            null,
            null,
            (c, o, n) => { c.OnAdjacentDayStyleChanged(); },
            false);

        /// <summary>
        /// Gets or sets the style that is used when rendering adjacent day.
        /// </summary>
        public Style AdjacentDayStyle
        {
            get { return (Style)GetValue(AdjacentDayStyleProperty); }
            set { SetValue(AdjacentDayStyleProperty, value); }
        }

        private void OnAdjacentDayStyleChanged()
        {
            _actualAdjacentStyle.Invalidate();
            Refresh();
        }
        #endregion

        #region DayStyle
        /// <summary>
        /// Identifies the <see cref="DayStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
            nameof(DayStyle),
            null,
            null,
            (c, o, n) => { c.OnDayStyleChanged(); },
            false);

        /// <summary>
        /// Gets or sets the style that is used when rendering day slot.
        /// </summary>
        public Style DayStyle
        {
            get { return (Style)GetValue(DayStyleProperty); }
            set { SetValue(DayStyleProperty, value); }
        }

        private void OnDayStyleChanged()
        {
            InvalidateAllDayStyles();
        }
        #endregion

        #region MonthStyle
        /// <summary>
        /// Identifies the <see cref="MonthStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
            nameof(MonthStyle),
            null,
            null,
            (c, o, n) => { c.Refresh(); },
            false);

        /// <summary>
        /// Gets or sets the style that is used when rendering month slots.
        /// </summary>
        public Style MonthStyle
        {
            get { return (Style)GetValue(MonthStyleProperty); }
            set { SetValue(MonthStyleProperty, value); }
        }
        #endregion

        #region YearStyle
        /// <summary>
        /// Identifies the <see cref="YearStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty YearStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
            nameof(YearStyle),
            null,
            null,
            (c, o, n) => { c.Refresh(); },
            false);

        /// <summary>
        /// Gets or sets the style that is used when rendering year slots.
        /// </summary>
        public Style YearStyle
        {
            get { return (Style)GetValue(YearStyleProperty); }
            set { SetValue(YearStyleProperty, value); }
        }
        #endregion

        #region DayOfWeekStyle
        /// <summary>
        /// Identifies the <see cref="DayOfWeekStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
            nameof(DayOfWeekStyle),
            null,
            null,
            (c, o, n) => { c.OnDayOfWeekStyleChanged(); },
            false);

        /// <summary>
        /// Gets or sets the style that is used when rendering day of week slots.
        /// </summary>
        public Style DayOfWeekStyle
        {
            get { return (Style)GetValue(DayOfWeekStyleProperty); }
            set { SetValue(DayOfWeekStyleProperty, value); }
        }

        private void OnDayOfWeekStyleChanged()
        {
            _actualDayOfWeekStyle.Invalidate();
            _elementDaysOfWeekPanel?.Refresh();
        }
        #endregion

        #region HeaderStyle
        /// <summary>
        /// Identifies the <see cref="HeaderStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
            nameof(HeaderStyle),
            null,
            null,
            (c, o, n) => { c.OnHeaderStyleChanged(); },
            false);

        /// <summary>
        /// Gets or sets the style that is used when rendering header slots.
        /// </summary>
        public Style HeaderStyle
        {
            get { return (Style)GetValue(HeaderStyleProperty); }
            set { SetValue(HeaderStyleProperty, value); }
        }

        private void OnHeaderStyleChanged()
        {
            _actualHeaderStyle.Invalidate();
            _elementHeadersPanel?.Refresh();
        }
        #endregion

        #region SelectionStyle
        /// <summary>
        /// Identifies the <see cref="SelectionStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
            nameof(SelectionStyle),
            null,
            null,
            (c, o, n) => { c.OnSelectionStyleChanged(); },
            false);

        /// <summary>
        /// Gets or sets the style that is used when rendering selected day slots.
        /// </summary>
        public Style SelectionStyle
        {
            get { return (Style)GetValue(SelectionStyleProperty); }
            set { SetValue(SelectionStyleProperty, value); }
        }

        private void OnSelectionStyleChanged()
        {
            _actualSelectionStyle.Invalidate();
            RefreshDaysPanel();
        }
        #endregion

        #region TodayStyle
        /// <summary>
        /// Identifies the <see cref="TodayStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
            nameof(TodayStyle),
            null,
            null,
            (c, o, n) => { c.OnTodayStyleChanged(); },
            false);

        /// <summary>
        /// Gets or sets the style that is used when rendering today's day slots.
        /// </summary>
        public Style TodayStyle
        {
            get { return (Style)GetValue(TodayStyleProperty); }
            set { SetValue(TodayStyleProperty, value); }
        }

        private void OnTodayStyleChanged()
        {
            _actualTodayStyle.Invalidate();
            RefreshDaysPanel();
        }
        #endregion

        #region DisabledStyle
        /// <summary>
        /// Identifies the <see cref="DisabledStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledStyleProperty =
            DependencyPropertyEx.Register<C1Calendar, Style>(
            nameof(DisabledStyle),
            null,
            null,
            (c, o, n) => { c.OnDisabledStyleChanged(); },
            false);

        /// <summary>
        /// Gets or sets the style that is used when day slots are disabled.
        /// </summary>
        public Style DisabledStyle
        {
            get { return (Style)GetValue(DisabledStyleProperty); }
            set { SetValue(DisabledStyleProperty, value); }
        }

        private void OnDisabledStyleChanged()
        {
            _actualDisabledStyle.Invalidate();
            RefreshDaysPanel();
        }
        #endregion

        #region Templates

        #region AdjacentDaySlotTemplate
        /// <summary>
        /// Identifies the <see cref="AdjacentDaySlotTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AdjacentDaySlotTemplateProperty =
            DependencyPropertyEx.Register<C1Calendar, DataTemplate>(
            nameof(AdjacentDaySlotTemplate),
            null,
            null,
            (c, o, n) => { c.Refresh(); },
            false);

        /// <summary>
        /// Gets or sets the <see cref="DataTemplate"/> that is used to display adjacent day slots.
        /// </summary>
        public DataTemplate AdjacentDaySlotTemplate
        {
            get { return (DataTemplate)GetValue(AdjacentDaySlotTemplateProperty); }
            set { SetValue(AdjacentDaySlotTemplateProperty, value); }
        }
        #endregion

        #region DayOfWeekSlotTemplate
        /// <summary>
        /// Identifies the <see cref="DayOfWeekSlotTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekSlotTemplateProperty =
            DependencyPropertyEx.Register<C1Calendar, DataTemplate>(
            nameof(DayOfWeekSlotTemplate),
            null,
            null,
            (c, o, n) => { c.Refresh(); },
            false);

        /// <summary>
        /// Gets or sets the <see cref="DataTemplate"/> that is used to display day of week slots.
        /// </summary>
        public DataTemplate DayOfWeekSlotTemplate
        {
            get { return (DataTemplate)GetValue(DayOfWeekSlotTemplateProperty); }
            set { SetValue(DayOfWeekSlotTemplateProperty, value); }
        }
        #endregion

        #region DaySlotTemplate
        /// <summary>
        /// Identifies the <see cref="DaySlotTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DaySlotTemplateProperty =
            DependencyPropertyEx.Register<C1Calendar, DataTemplate>(
            nameof(DaySlotTemplate),
            null,
            null,
            (c, o, n) => { c.Refresh(); },
            false);

        /// <summary>
        /// Gets or sets the <see cref="DataTemplate"/> that is used to display day slots.
        /// </summary>
        public DataTemplate DaySlotTemplate
        {
            get { return (DataTemplate)GetValue(DaySlotTemplateProperty); }
            set { SetValue(DaySlotTemplateProperty, value); }
        }
        #endregion
        #endregion

        #region CalendarSystem

        /// <summary>
        /// Identifies <see cref="CalendarType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CalendarTypeProperty =
            DependencyPropertyEx.Register<C1Calendar, CalendarType>(
            nameof(CalendarType),
            CalendarType.Default,
            null,
            (c, o, n) => { c.Refresh(); },
            false);

        /// <summary>
        /// Gets or sets a <see cref="CalendarType"/> value determines which calendar system in used.
        /// </summary>
        public CalendarType CalendarType
        {
            get { return (CalendarType)GetValue(CalendarTypeProperty); }
            set { SetValue(CalendarTypeProperty, value); }
        }
        #endregion

        #region SelectionMode
        /// <summary>
        /// Identifies the <see cref="SelectionMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyPropertyEx.Register<C1Calendar, SelectionMode>(
            nameof(SelectionMode),
            SelectionMode.Single,
            null,
            (c, o, n) => { c.OnSelectionModeChanged(); },
            false);

        /// <summary>
        /// Gets or sets a <see cref="SelectionMode"/> value determines whether the calendar allows user to select multiple dates.
        /// </summary>
        public SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        private void OnSelectionModeChanged()
        {
            //NOTES: Remove the selection dates with the mode change.
            if (SelectionMode == SelectionMode.Single && SelectedDates != null && SelectedDates.Count() > 0)
            {
                SelectedDates = new List<DateTime>() { ActualSelectedDates[0] };
            }

            Refresh(true);
        }
        #endregion

        #region MaxSelectionCount

        /// <summary>
        /// Identifies the <see cref="MaxSelectionCount"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxSelectionCountProperty =
            DependencyPropertyEx.Register<C1Calendar, int>(
            nameof(MaxSelectionCount),
            -1,
            null,
            (c, o, n) => { c.OnMaxSelectionCountChanged(); },
            false);

        /// <summary>
        /// Gets or sets a value indicating the maximum number of dates that can be selected in the date range. 
        /// </summary>
        public int MaxSelectionCount
        {
            get { return (int)GetValue(MaxSelectionCountProperty); }
            set { SetValue(MaxSelectionCountProperty, value); }
        }

        private void OnMaxSelectionCountChanged()
        {
            //NOTES: Remove the last selection dates when its beyond the MaxSelectionCount property.
            if (SelectedDates == null)
            {
                return;
            }

            var dates = new List<DateTime>(SelectedDates);

            if (SelectionMode == SelectionMode.Single)
            {
                for (int i = dates.Count - 1; i > 0; i--)
                {
                    dates.RemoveAt(i);
                }

                SelectedDates = dates;
            }
            else if (SelectionMode == SelectionMode.Multiple || SelectionMode == SelectionMode.Extended)
            {
                if (MaxSelectionCount > -1)
                {
                    for (int i = dates.Count - 1; i >= MaxSelectionCount; i--)
                    {
                        dates.RemoveAt(i);
                    }

                    SelectedDates = dates;
                }
            }

            Refresh();
        }
        #endregion

        #region DayBackground
        /// <summary>
        /// Identifies the <see cref="DayBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayBackgroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
            nameof(DayBackground),
            null,
            null,
            (c, o, n) => { c.OnDayBackgroundChanged(); },
            false);

        /// <summary>
        /// Gets or sets a Brush value, which determines the background of normal day slot.
        /// </summary>
        public Brush DayBackground
        {
            get { return (Brush)GetValue(DayBackgroundProperty); }
            set { SetValue(DayBackgroundProperty, value); }
        }

        private void OnDayBackgroundChanged()
        {
            InvalidateAllDayStyles();
        }
        #endregion

        #region DayForeground
        /// <summary>
        /// Identifies the <see cref="DayForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayForegroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
            nameof(DayForeground),
            null,
            null,
            (c, o, n) => { c.OnDayForegroundChanged(); },
            false);

        /// <summary>
        /// Gets or sets a Brush value, which determines the foreground of normal day slot.
        /// </summary>
        public Brush DayForeground
        {
            get { return (Brush)GetValue(DayForegroundProperty); }
            set { SetValue(DayForegroundProperty, value); }
        }

        private void OnDayForegroundChanged()
        {
            InvalidateAllDayStyles();
        }
        #endregion

        #region DayBorderBrush
        /// <summary>
        /// Identifies the <see cref="DayBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayBorderBrushProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
            nameof(DayBorderBrush),
            null,
            null,
            (c, o, n) => { c.OnDayBorderBrushChanged(); },
            false);

        /// <summary>
        /// Gets or sets a Brush value, which determines the border brush of normal day slot.
        /// </summary>
        public Brush DayBorderBrush
        {
            get { return (Brush)GetValue(DayBorderBrushProperty); }
            set { SetValue(DayBorderBrushProperty, value); }
        }

        private void OnDayBorderBrushChanged()
        {
            InvalidateAllDayStyles();
        }
        #endregion

        #region DayBorderThickness
        /// <summary>
        /// Identifies the <see cref="DayBorderThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayBorderThicknessProperty =
            DependencyPropertyEx.Register<C1Calendar, Thickness>(
            nameof(DayBorderThickness),
            default(Thickness),
            null,
            (c, o, n) => { c.OnDayBorderThicknessChanged(); },
            false);

        /// <summary>
        /// Gets or sets the border thickness of normal day slot.
        /// </summary>
        public Thickness DayBorderThickness
        {
            get { return (Thickness)GetValue(DayBorderThicknessProperty); }
            set { SetValue(DayBorderThicknessProperty, value); }
        }

        private void OnDayBorderThicknessChanged()
        {
            InvalidateAllDayStyles();
        }
        #endregion

        #region DayPadding
        /// <summary>
        /// Identifies the <see cref="DayPadding"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayPaddingProperty =
            DependencyPropertyEx.Register<C1Calendar, Thickness>(
            nameof(DayPadding),
            default(Thickness),
            null,
            (c, o, n) => { c.OnDayPaddingChanged(); },
            false);

        /// <summary>
        /// Gets or sets the padding the border of day slot.
        /// </summary>
        public Thickness DayPadding
        {
            get { return (Thickness)GetValue(DayPaddingProperty); }
            set { SetValue(DayPaddingProperty, value); }
        }

        private void OnDayPaddingChanged()
        {
            InvalidateAllDayStyles();
        }
        #endregion

        #region DayOfWeekBackground
        /// <summary>
        /// Identifies the <see cref="DayOfWeekBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekBackgroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
            nameof(DayOfWeekBackground),
            null,
            null,
            (c, o, n) => { c.OnDayOfWeekBackgroundChanged(); },
            false);

        /// <summary>
        /// Gets or sets a Brush value, which determines the background of day of week slot.
        /// </summary>
        public Brush DayOfWeekBackground
        {
            get { return (Brush)GetValue(DayOfWeekBackgroundProperty); }
            set { SetValue(DayOfWeekBackgroundProperty, value); }
        }

        private void OnDayOfWeekBackgroundChanged()
        {
            _actualDayOfWeekStyle.Invalidate();
            _elementDaysOfWeekPanel?.Refresh();
        }
        #endregion

        #region DayOfWeekForeground
        /// <summary>
        /// Identifies the <see cref="DayOfWeekForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayOfWeekForegroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
            nameof(DayOfWeekForeground),
            null,
            null,
            (c, o, n) => { c.OnDayOfWeekForegroundChanged(); },
            false);

        /// <summary>
        /// Gets or sets a Brush value, which determines the foreground of day of week slot.
        /// </summary>
        public Brush DayOfWeekForeground
        {
            get { return (Brush)GetValue(DayOfWeekForegroundProperty); }
            set { SetValue(DayOfWeekForegroundProperty, value); }
        }

        private void OnDayOfWeekForegroundChanged()
        {
            _actualDayOfWeekStyle.Invalidate();
            _elementDaysOfWeekPanel?.Refresh();
        }
        #endregion

        #region HeaderBackground
        /// <summary>
        /// Identifies the <see cref="HeaderBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
            nameof(HeaderBackground),
            null,
            null,
            (c, o, n) => { c.OnHeaderBackgroundChanged(); },
            false);

        /// <summary>
        /// Gets or sets a Brush value, which determines the background of header slot.
        /// </summary>
        public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        private void OnHeaderBackgroundChanged()
        {
            _actualHeaderStyle.Invalidate();
            Refresh(false);
            UpdateHeaderColors();
        }
        #endregion

        #region HeaderForeground
        /// <summary>
        /// Identifies the <see cref="HeaderForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
            nameof(HeaderForeground),
            null,
            null,
            (c, o, n) => { c.OnHeaderForegroundChanged(); },
            false);

        /// <summary>
        /// Gets or sets a Brush value, which determines the foreground color for header slot.
        /// </summary>
        public Brush HeaderForeground
        {
            get { return (Brush)GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }

        private void OnHeaderForegroundChanged()
        {
            _actualHeaderStyle.Invalidate();
            Refresh(false);
            UpdateHeaderColors();
        }
        #endregion

        #region SelectionBackground
        /// <summary>
        /// Identifies the <see cref="SelectionBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionBackgroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
            nameof(SelectionBackground),
            null,
            null,
            (c, o, n) => { c.OnSelectionBackgroundChanged(); },
            false);

        /// <summary>
        /// Gets or sets a Brush value, which determines the background of selected day slot.
        /// </summary>
        public Brush SelectionBackground
        {
            get { return (Brush)GetValue(SelectionBackgroundProperty); }
            set { SetValue(SelectionBackgroundProperty, value); }
        }

        private void OnSelectionBackgroundChanged()
        {
            _actualSelectionStyle.Invalidate();
            RefreshDaysPanel();
        }
        #endregion

        #region SelectionForeground
        /// <summary>
        /// Identifies the <see cref="SelectionForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionForegroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
            nameof(SelectionForeground),
            null,
            null,
            (c, o, n) => { c.OnSelectionForegroundChanged(); },
            false);

        /// <summary>
        /// Gets or sets a Brush value, which determines the foreground of selected day slot.
        /// </summary>
        public Brush SelectionForeground
        {
            get { return (Brush)GetValue(SelectionForegroundProperty); }
            set { SetValue(SelectionForegroundProperty, value); }
        }

        private void OnSelectionForegroundChanged()
        {
            _actualSelectionStyle.Invalidate();
            RefreshDaysPanel();
        }
        #endregion

        #region TodayBackground
        /// <summary>
        /// Identifies the <see cref="TodayBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayBackgroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
            nameof(TodayBackground),
            null,
            null,
            (c, o, n) => { c.OnTodayBackgroundChanged(); },
            false);

        /// <summary>
        /// Gets or sets a Brush value, which determines the background of today's day slot.
        /// </summary>
        public Brush TodayBackground
        {
            get { return (Brush)GetValue(TodayBackgroundProperty); }
            set { SetValue(TodayBackgroundProperty, value); }
        }

        private void OnTodayBackgroundChanged()
        {
            _actualTodayStyle.Invalidate();
            RefreshDaysPanel();
        }
        #endregion

        #region TodayForeground
        /// <summary>
        /// Identifies the <see cref="TodayForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayForegroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
            nameof(TodayForeground),
            null,
            null,
            (c, o, n) => { c.OnTodayForegroundChanged(); },
            false);

        /// <summary>
        /// Gets or sets a Brush value, which determines the foreground of today's day slot.
        /// </summary>
        public Brush TodayForeground
        {
            get { return (Brush)GetValue(TodayForegroundProperty); }
            set { SetValue(TodayForegroundProperty, value); }
        }

        private void OnTodayForegroundChanged()
        {
            _actualTodayStyle.Invalidate();
            RefreshDaysPanel();
        }
        #endregion

        #region DisabledForeground
        /// <summary>
        /// Identifies the <see cref="DisabledForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledForegroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
            nameof(DisabledForeground),
            null,
            null,
            (c, o, n) => { c.OnDisabledForegroundChanged(); },
            false);

        /// <summary>
        /// Gets or sets a Brush value, which determines the foreground of disabled day slot.
        /// </summary>
        public Brush DisabledForeground
        {
            get { return (Brush)GetValue(DisabledForegroundProperty); }
            set { SetValue(DisabledForegroundProperty, value); }
        }

        private void OnDisabledForegroundChanged()
        {
            _actualDisabledStyle.Invalidate();
            RefreshDaysPanel();
        }
        #endregion


        #region AdjacentDayForeground
        /// <summary>
        /// Identifies the <see cref="AdjacentDayForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AdjacentDayForegroundProperty =
            DependencyPropertyEx.Register<C1Calendar, Brush>(
            nameof(AdjacentDayForeground),
            null,
            null,
            (c, o, n) => { c.OnAdjacentDayForegroundChanged(); },
            false);

        /// <summary>
        /// Gets or sets a Brush value, which determines the foreground of adjacent day slot.
        /// </summary>
        public Brush AdjacentDayForeground
        {
            get { return (Brush)GetValue(AdjacentDayForegroundProperty); }
            set { SetValue(AdjacentDayForegroundProperty, value); }
        }

        private void OnAdjacentDayForegroundChanged()
        {
            _actualAdjacentStyle.Invalidate();
            _actualAdjacentYearStyle.Invalidate();
            Refresh();
        }
        #endregion

        #region IsAnimated
        /// <summary>
        /// Identifies the <see cref="IsAnimated"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsAnimatedProperty =
            DependencyPropertyEx.Register<C1Calendar, bool>(
            nameof(IsAnimated),
            true,
            null,
            (c, o, n) => { },
            false);

        /// <summary>
        /// Gets or sets whether the panel with animation when click the navigation up and down.
        /// </summary>
        public bool IsAnimated
        {
            get { return (bool)GetValue(IsAnimatedProperty); }
            set { SetValue(IsAnimatedProperty, value); }
        }
        #endregion

        internal C1Font GetHeaderFont()
        {
            return _headerFont;
        }

        internal void SetHeaderFont(C1Font font)
        {
            HeaderFontSize = font.FontSize;
            HeaderFontFamily = font.NativeFontFamily;
            HeaderFontWeight = font.FontWeight;
            HeaderFontStyle = font.FontStyle;
        }

        internal C1Font GetDayOfWeekFont()
        {
            return _dayOfWeekFont;
        }

        internal void SetDayOfWeekFont(C1Font font)
        {
            DayOfWeekFontSize = font.FontSize;
            DayOfWeekFontFamily = font.NativeFontFamily;
            DayOfWeekFontWeight = font.FontWeight;
            DayOfWeekFontStyle = font.FontStyle;
        }

        internal C1Font GetTodayFont()
        {
            return _todayFont;
        }

        internal void SetTodayFont(C1Font font)
        {
            TodayFontSize = font.FontSize;
            TodayFontFamily = font.NativeFontFamily;
            TodayFontWeight = font.FontWeight;
            TodayFontStyle = font.FontStyle;
        }
        #endregion
    }
}
