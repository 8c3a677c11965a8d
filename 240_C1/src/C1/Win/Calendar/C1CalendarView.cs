#nullable disable
#pragma warning disable 1591 // Missing XML comment for publicly visible type or member 'Type_or_Member'
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.CalendarView;
using C1.Framework;
using C1.Win.Calendar.UI;
using System.Drawing.Design;
using System.Globalization;
using C1.Util.Licensing;
using C1.Win.Calendar.Localization;
using System.Linq;

namespace C1.Win.Calendar
{
	using Calendar = System.Globalization.Calendar;
	using Day = System.Windows.Forms.Day;

	/// <summary>
	/// <para>The <see cref="C1CalendarView"/> provides a user interface to select date (or dates) interactively and provides
	/// quick navigation through months and years.</para>
	///
	/// <para>You can customize the appearance of the <see cref="C1CalendarView"/> control including the font, color,
	/// calendar dimensions, minimum and maximum dates, date formatting, fading edge dates, and weekends.</para>
	/// </summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(C1CalendarView), "C1CalendarView.png")]
	[Designer("C1.Win.Calendar.Design.C1CalendarViewDesigner")]
	[C1Description("C1CalendarView", "Provides a user interface to select date (or dates) interactively and provides quick navigation through months and years.")]
	public class C1CalendarView : Control, ISupportInitialize, C1.Win.Themes.Shared.IC1ThemeControl
	{
		#region Fields

		private CalendarModel _calendarModel;
		private CalendarViewModel _calendarViewModel;
		private XView _xView;
		private CalendarElement _calendarElement;
		private CalendarController _calendarController;
		private DayViewModel _dayViewModel;
		private static Size DEFAULT_SIZE = new Size(200, 180);
		private CalendarThemeProvider _themeProvider;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1CalendarView"/> class.
		/// </summary>
		public C1CalendarView()
			: this(true)
		{
		}

		/// <summary>
		/// The validating flag controls whether ProviderInfo.Validate runs. The public constructor
		/// always passes true. An optional theme provider lets a host share its provider; when
		/// null, the control creates its own.
		/// </summary>
		internal C1CalendarView(bool validating, CalendarThemeProvider provider = null)
		{
			InitializeComponent(provider);
			if (validating)
			{
				ProviderInfo.Validate(typeof(C1CalendarView), this);
			}
		}

		/// <summary>
		/// Construction order matters: the model comes first, then the theme provider, the view
		/// models, the element and the controller that wraps it, and finally the view that hosts
		/// the element. Each piece takes the earlier ones in its constructor. Only model,
		/// view-model and theme changes are hooked here; input and formatting events wait for
		/// PostInitialize.
		/// </summary>
		private void InitializeComponent(CalendarThemeProvider provider = null)
		{
			#region Model

			_calendarModel = new CalendarModel()
			{
				MaxDate = CultureInfo.CurrentCulture.Calendar.MaxSupportedDateTime,
				MinDate = CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime,
				FirstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek,
				CalendarWeekRule = CultureInfo.CurrentCulture.DateTimeFormat.CalendarWeekRule,
				CurrentCulture = CultureInfo.CurrentCulture,
				SelectedDates = new [] { DateTime.Now }
			};

			#endregion

			#region Styles
			_themeProvider = provider == null ? new CalendarThemeProvider(this) : provider;

			#endregion

			#region ViewModels

			_calendarViewModel = new CalendarViewModel(_calendarModel)
			{
				CurrentMonth = DateTime.Now
			};
			_dayViewModel = new DayViewModel(_calendarViewModel, _calendarModel, _themeProvider);
			#endregion

			#region XView

			_calendarElement = new CalendarElement(_calendarViewModel, _dayViewModel, _themeProvider);

			#endregion

			#region Controller

			_calendarController = new CalendarController(_calendarElement);
			#endregion

			#region Design view

			// instantiate view and set common control properties
			_xView = new InternalXView()
			{
				Dock = DockStyle.Fill,
				BorderStyle = BorderStyle.None,
				AutoSizeElement = AutoSizeElement.MinimumSize,
				ScrollBars = ScrollBars.None
			};
			Controls.Add(_xView); // view as child, so we could have control scrollbars
			_xView.Element = _calendarElement; // view displays the element.
			#endregion

			#region Subscribe

			// Subscribe CalendarModel events
			_calendarModel.PropertyChanged += _calendarModel_PropertyChanged;

			// Subscribe CalendarViewModel events
			_calendarViewModel.PropertyChanged += _calendarViewModel_PropertyChanged;

			// Subscribe theme changed event
			_themeProvider.PropertyChanged += _themeProvider_PropertyChanged;

			#endregion
		}

		/// <summary>
		/// Runs at most once per initialization cycle. It sets Initialized before subscribing, so
		/// re-entry from OnVisibleChanged, DefaultSize or GetPreferredSize during layout returns
		/// early. ISupportInitialize.BeginInit clears the flag so that EndInit can subscribe again.
		/// </summary>
		internal void PostInitialize()
		{
			if (Initialized)
				return;
			Initialized = true;
			// Subscribe events, mouse, keyboard etc.
			Subscribe();
			// Post initialize element for calculations.
			_calendarElement.PostInitialize();
		}

		#endregion

		#region Events

		/// <summary>
		/// <para>Occurs as day renders.</para>
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1CalendarView.DayFormatting", "Occurs before applying styles to a day.")]
		public event EventHandler<DayFormattingEventArgs> DayFormatting;

		/// <summary>
		/// <para>Fires DayFormatting event.</para>
		/// </summary>
		/// <param name="e">A <see cref="C1.Win.Calendar.DayFormattingEventArgs"/> object that contains event data.</param>
		protected void OnDayFormatting(DayFormattingEventArgs e)
		{
			if (DayFormatting != null)
				DayFormatting(this, e);
		}

		/// <summary>
		/// <para>Occurs as tooltip shows.</para>
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1CalendarView.BeforeDayTooltipShow", "Occurs before the day tooltip is shown.")]
		public event EventHandler<BeforeDayTooltipShowEventArgs> BeforeDayTooltipShow;

		/// <summary>
		/// <para>Fires BeforeDayToolTipShow event.</para>
		/// </summary>
		/// <param name="e">A <see cref="C1.Win.Calendar.BeforeDayTooltipShowEventArgs"/> object that contains event data.</param>
		protected void OnBeforeDayTooltipShow(BeforeDayTooltipShowEventArgs e)
		{
			if (BeforeDayTooltipShow != null)
				BeforeDayTooltipShow(this, e);
		}

		/// <summary>
		/// <para>Occurs as styles change.</para>
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1CalendarView.StylesChanged", "Occurs when calendar theme changed.")]
		public event EventHandler StylesChanged;

		/// <summary>
		/// <para>Fires StylesChanged event.</para>
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> object that contains event data.</param>
		protected void OnThemeChanged(EventArgs e)
		{
			if (StylesChanged != null)
				StylesChanged(this, e);
		}

		internal void RaiseThemeChanged()
		{
			OnThemeChanged(EventArgs.Empty);
		}

		/// <summary>
		/// <para>Occurs when selection changed.</para>
		/// </summary>
		[C1Category("Selection")]
		[C1Description("C1CalendarView.SelectionChanged", "Fired when the range of selected days is changed.")]
		public event EventHandler SelectionChanged;

		/// <summary>
		/// <para>Fires SelectionChanged event.</para>
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> object that contains event data.</param>
		protected void OnSelectionChanged(EventArgs e)
		{
			if (SelectionChanged != null)
				SelectionChanged(this, e);
		}

		internal void RiseSelectionChanged()
		{
			OnSelectionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when RightToLeftLayout property changed.
		/// </summary>
		[C1Category("Misc")]
		[C1Description("C1CalendarView.RightToLeftLayoutChanged", "Fired when the RightToLeftLayout property is changed.")]
		public event EventHandler RightToLeftLayoutChanged;

		/// <summary>	
		/// <para>Fires RightToLeftLayoutChanged event.</para>
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> object that contains event data.</param>
		protected void OnRightToLeftLayoutChanged(EventArgs e)
		{
			if (RightToLeftLayoutChanged != null)
				RightToLeftLayoutChanged(this, e);
		}

		internal void RiseRightToLeftLayoutChanged()
		{
			OnRightToLeftLayoutChanged(EventArgs.Empty);
		}

		internal event EventHandler RealDimensionsChanged;

		internal void OnRealDimensionsChanged(EventArgs e)
		{
			if (RealDimensionsChanged != null)
				RealDimensionsChanged(this, e);
		}

		internal void RiseRealDimensionsChanged()
		{
			OnRealDimensionsChanged(EventArgs.Empty);
		}

		internal event EventHandler DayElementSelected;

		private void OnDayElementSelected()
		{
			if (DayElementSelected != null)
				DayElementSelected(this, EventArgs.Empty);
		}

		internal event EventHandler TodayElementClick;

		private void OnTodayElementClick()
		{
			if (TodayElementClick != null)
				TodayElementClick(this, EventArgs.Empty);
		}

		/// <summary>
		/// <para>Occurs as the dropdown is opening.</para>
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1CalendarView.DropDownOpening", "Occurs as a dropdown component is opening.")]
		public event EventHandler DropDownOpening;

		/// <summary>
		/// <para>Fires DropDownOpening event.</para>
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> object that contains event data.</param>
		protected void OnDropDownOpening(EventArgs e)
		{
			if (DropDownOpening != null)
				DropDownOpening(this, e);
		}

		internal void RiseDropDownOpening()
		{
			OnDropDownOpening(EventArgs.Empty);
		}

		/// <summary>
		/// <para>Occurs after the dropdown is opened.</para>
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1CalendarView.DropDownOpened", "Occurs after a dropdown component is opened.")]
		public event EventHandler DropDownOpened;

		/// <summary>
		/// <para>Fires DropDownOpened event.</para>
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> object that contains event data.</param>
		protected void OnDropDownOpened(EventArgs e)
		{
			if (DropDownOpened != null)
				DropDownOpened(this, e);
		}

		internal void RiseDropDownOpened()
		{
			OnDropDownOpened(EventArgs.Empty);
		}

		/// <summary>
		/// <para>Occurs as the dropdown is closing.</para>
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1CalendarView.DropDownClosing", "Occurs as a dropdown component is closing.")]
		public event EventHandler DropDownClosing;

		/// <summary>
		/// <para>Fires DropDownClosing event.</para>
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> object that contains event data.</param>
		protected void OnDropDownClosing(EventArgs e)
		{
			if (DropDownClosing != null)
				DropDownClosing(this, e);
		}

		internal void RiseDropDownClosing()
		{
			OnDropDownClosing(EventArgs.Empty);
		}

		/// <summary>
		/// <para>Occurs after the dropdown is closed.</para>
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1CalendarView.DropDownClosed", "Occurs after a dropdown component is closed.")]
		public event EventHandler DropDownClosed;

		/// <summary>
		/// <para>Fires DropDownClosed event.</para>
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> object that contains event data.</param>
		protected void OnDropDownClosed(EventArgs e)
		{
			if (DropDownClosed != null)
				DropDownClosed(this, e);
		}

		internal void RiseDropDownClosed()
		{
			OnDropDownClosed(EventArgs.Empty);
		}

		/// <summary>
		/// <para>Occurs when display range changed.</para>
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1CalendarView.DisplayRangeChanged", "Occurs when display range changed.")]
		public event DateRangeEventHandler DisplayRangeChanged;

		/// <summary>
		/// <para>Fires DisplayRangeChanged event.</para>
		/// </summary>
		/// <param name="e">Associated <see cref="System.Windows.Forms.DateRangeEventArgs"/> object.</param>
		protected void OnDisplayRangeChanged(DateRangeEventArgs e)
		{
			if (DisplayRangeChanged != null)
				DisplayRangeChanged(this, e);
		}

		#endregion

		#region Properties

		internal bool Initialized { get; private set; }

		/// <summary>
		/// <para>Gets or sets a value of selection behavior during month navigation.</para>
		/// </summary>
		[C1Description("C1CalendarView.SelectionRule", "Gets or sets a value of selection behavior during month navigation.")]
		[DefaultValue(SelectionRule.EnumerationNone)]
		public SelectionRule SelectionRule
		{
			get { return _calendarViewModel.SelectionRule; }
			set { _calendarViewModel.SelectionRule = value; }
		}



		internal bool ShowSelectedDate
		{
			get { return _calendarViewModel.ShowSelectedDate; }
			set { _calendarViewModel.ShowSelectedDate = value; }
		}

		/// <summary>
		/// <para>Get or sets value of today button text.</para>
		/// </summary>
		[C1Description("C1CalendarView.TodayFormat", "Gets or sets the text format of the Today button.")]
		public string TodayFormat
		{
			get { return _calendarViewModel.TodayFormat; }
			set { _calendarViewModel.TodayFormat = value; }
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[global::System.Reflection.Obfuscation(Exclude = true)]
		private bool ShouldSerializeTodayFormat()
		{
			// The default format is the localized "Today" caption followed by ": {}". Changing
			// that expression requires the same change in ResetTodayFormat.
			return _calendarViewModel.TodayFormat != Localization.Strings.CalendarUIStrings.Today + ": {}";
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[global::System.Reflection.Obfuscation(Exclude = true)]
		private void ResetTodayFormat()
		{
			_calendarViewModel.TodayFormat = Localization.Strings.CalendarUIStrings.Today + ": {}";
		}

		/// <summary>
		/// <para>Get or sets day name maximum length.</para>
		/// </summary>
		[C1Description("C1CalendarView.DayNameLength", "Gets or sets the maximum length of day names.")]
		[DefaultValue(2)]
		public int DayNameLength
		{
			get { return _calendarViewModel.DayNameLength; }
			set { _calendarViewModel.DayNameLength = value; }
		}

		/// <summary>
		/// <para>Get or sets month title format.</para>
		/// </summary>
		[C1Description("C1CalendarView.CaptionFormat", "Gets or sets the format to use for the calendar caption.")]
		[DefaultValue("")]
		public string CaptionFormat
		{
			get { return _calendarViewModel.CaptionFormat; }
			set { _calendarViewModel.CaptionFormat = value; }
		}

		/// <summary>
		/// <para>Gets or sets WorkDays object.</para>
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		 Editor("C1.Win.Calendar.Design.WorkDaysEditor", typeof(UITypeEditor))]
		[C1Category("Calendar")]
		[C1Description("C1CalendarView.WorkDays", "Gets or sets the C1.CalendarView.WorkDays object which specifies weekends for the single week.")]
		public WorkDays WorkDays
		{
			get { return _calendarModel.WorkDays; }
			set { _calendarModel.WorkDays = value; }
		}
		/// <summary>
		/// Indicates whether the <see cref="WorkDays"/> property should be persisted.
		/// </summary>
		/// <returns><strong>true</strong> if the property value has been changed from its default, otherwise <strong>false</strong>.</returns>
		protected bool ShouldSerializeWorkDays()
		{
			// Monday through Friday as work days and the weekend off is the default. Any other
			// combination is persisted.
			WorkDays days = _calendarModel.WorkDays;
			return days.Saturday || days.Sunday ||
				   !days.Monday || !days.Thursday || !days.Tuesday || !days.Wednesday || !days.Friday;
		}

		/// <summary>
		/// Resets the <see cref="WorkDays"/> to its default value.
		/// </summary>
		protected void ResetWorkDays()
		{
			_calendarModel.WorkDays = new WorkDays();
		}

		/// <summary>
		/// <para>Gets or sets whether the C1CalendarView should display tooltips.</para>
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1Description("C1CalendarView.ShowToolTips", "Gets or sets whether the C1CalendarView should display tooltips.")]
		public bool ShowToolTips
		{
			get { return _xView.ShowToolTips; }
			set { _xView.ShowToolTips = value; }
		}

		/// <summary>
		/// <para>Gets or sets the maximum columns for the <see cref="CalendarDimensions"/> 
		/// property.</para>
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(0)]
		[C1Description(@"C1CalendarView.MaxColumns", @"Gets or sets the maximum columns for the CalendarDimensions property.")]
		public int MaxColumns
		{
			get { return _calendarElement.MaxColumns; }
			set { _calendarElement.MaxColumns = value; }
		}

        [C1Category("Behavior")]
        [C1Description("C1CalendarView.ScrollBars", "Specifies which scroll bars will be visible on a control.")]
        [DefaultValue(ScrollBars.Both)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public new ScrollBars ScrollBars
        {
            get { return _xView.ScrollBars; }
            set { _xView.ScrollBars = value; }
        }

		/// <summary>
		/// <para>Gets or sets the minimum allowable date.</para>
		/// </summary>
		[C1Category("Calendar")]
		[C1Description("C1CalendarView.MinDate", "Gets or sets the minimum allowable date.")]
		public DateTime MinDate
		{
			get
			{
				return _calendarModel.MinDate;
			}
			set
			{
				_calendarModel.MinDate = value;
			}
		}
		/// <summary>
		/// Indicates whether the <see cref="MinDate"/> property should be persisted.
		/// </summary>
		/// <returns><strong>true</strong> if the property value has been changed from its default, otherwise <strong>false</strong>.</returns>
		protected bool ShouldSerializeMinDate()
		{
			return ! _calendarModel.MinDate.Equals(Calendar.MinSupportedDateTime);
		}

		/// <summary>
		/// Resets the <see cref="MinDate"/> to its default value.
		/// </summary>
		protected void ResetMinDate()
		{
			_calendarModel.MinDate = Calendar.MinSupportedDateTime;
		}

		/// <summary>
		/// <para>Gets or sets the maximum allowable date.</para>
		/// </summary>
		[C1Category("Calendar")]
		[C1Description("C1CalendarView.MaxDate", "Gets or sets the maximum allowable date.")]
		public DateTime MaxDate
		{
			get
			{
				return _calendarModel.MaxDate;
			}
			set
			{
				_calendarModel.MaxDate = value;
			}
		}
		/// <summary>
		/// Indicates whether the <see cref="MaxDate"/> property should be persisted.
		/// </summary>
		/// <returns><strong>true</strong> if the property value has been changed from its default, otherwise <strong>false</strong>.</returns>
		protected bool ShouldSerializeMaxDate()
		{
			return ! _calendarModel.MaxDate.Equals(Calendar.MaxSupportedDateTime);
		}

		/// <summary>
		/// Resets the <see cref="MaxDate"/> to its default value.
		/// </summary>
		protected void ResetMaxDate()
		{
			_calendarModel.MaxDate = Calendar.MaxSupportedDateTime;
		}

		/// <summary>
		/// <para>Gets or sets the maximum number of days that  can be selected in
		/// the control.</para>
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1CalendarView.MaxSelectionCount", "Gets or sets the maximum number of days that can be selected in the control.")]
		[DefaultValue(1)]
		public int MaxSelectionCount
		{
			get { return _calendarModel.MaxSelectionCount; }
			set { _calendarModel.MaxSelectionCount = value; }
		}

		/// <summary>
		/// <para>Gets or sets an DateTime array of selected dates.</para>
		/// </summary>
		[C1Category("Misc")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1CalendarView.SelectedDates", "Gets or sets an DateTime array of selected dates.")]
		public DateTime[] SelectedDates
		{
			get { return _calendarModel.SelectedDates; }
			// After storing the selection, the current day and month are realigned so that the
			// view follows the new selection.
			set
			{
				_calendarModel.SelectedDates = value;
				_calendarViewModel.UpdateCurrentDay();
				_calendarViewModel.UpdateCurrentMonth();

			}
		}

		/// <summary>
		/// <para>Gets or sets an DateTime array of disabled dates.</para>
		/// </summary>
		[C1Category("Misc")]
		[C1Description("C1CalendarView.DisabledDates", "Gets or sets an DateTime  array of disabled dates.")]
		public DateTime[] DisabledDates
		{
			get { return _calendarModel.DisabledDates; }
			set
			{
				_calendarModel.DisabledDates = value;
			}

		}
		/// <summary>
		/// Indicates whether the <see cref="DisabledDates"/> property should be persisted.
		/// </summary>
		/// <returns><strong>true</strong> if the property value has been changed from its default, otherwise <strong>false</strong>.</returns>
		protected bool ShouldSerializeDisabledDates()
		{
			return _calendarModel.DisabledDates.Length != 0;
		}

		/// <summary>
		/// Resets the <see cref="DisabledDates"/> to its default value.
		/// </summary>
		protected void ResetDisabledDates()
		{
			_calendarModel.DisabledDates = null;
		}

		/// <summary>
		/// <para>Gets or sets an DateTime array of bolded dates.</para>
		/// </summary>
		[C1Category("Misc")]
		[C1Description("C1CalendarView.BoldedDates", "Gets or sets an DateTime array of bolded dates.")]
		public DateTime[] BoldedDates
		{
			get { return _calendarModel.BoldedDates; }
			set
			{
				_calendarModel.BoldedDates = value;
			}

		}
		/// <summary>
		/// Indicates whether the <see cref="BoldedDates"/> property should be persisted.
		/// </summary>
		/// <returns><strong>true</strong> if the property value has been changed from its default, otherwise <strong>false</strong>.</returns>
		protected bool ShouldSerializeBoldedDates()
		{
			return _calendarModel.BoldedDates.Length != 0;
		}

		/// <summary>
		/// Resets the <see cref="BoldedDates"/> to its default value.
		/// </summary>
		protected void ResetBoldedDates()
		{
			_calendarModel.BoldedDates = null;
		}

		/// <summary>
		/// <para>Gets or sets an array of annually bolded dates.</para>
		/// </summary>
		[C1Category("Misc")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("C1CalendarView.AnnuallyBoldedDates", "Gets or sets an array of annually bolded dates.")]
		public DateTime[] AnnuallyBoldedDates
		{
			get { return _calendarModel.AnnuallyBoldedDates; }
			set
			{
				_calendarModel.AnnuallyBoldedDates = value;
			}

		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[global::System.Reflection.Obfuscation(Exclude = true)]
		internal bool ShouldSerializeAnnuallyBoldedDates()
		{
			return _calendarModel.AnnuallyBoldedDates.Length != 0;
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[global::System.Reflection.Obfuscation(Exclude = true)]
		internal void ResetAnnuallyBoldedDates()
		{
			_calendarModel.AnnuallyBoldedDates = null;
		}

		/// <summary>
		/// <para>Gets or sets the first day of the week as displayed in the
		/// month calendar.</para>
		/// </summary>
		[C1Category("Calendar"),
		 C1Description(@"C1CalendarView.FirstDayOfWeek", "Gets or sets the first day of the week as displayed in the month calendar."),
		 Localizable(true),
		 DefaultValue(Day.Default)]
		public DayOfWeek FirstDayOfWeek
		{
			get
			{
				return _calendarModel.FirstDayOfWeek;
			}
			set
			{
				_calendarModel.FirstDayOfWeek = value;
			}
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[global::System.Reflection.Obfuscation(Exclude = true)]
		internal bool ShouldSerializeFirstDayOfWeek()
		{
			return ! FirstDayOfWeek.Equals(CurrentCulture.DateTimeFormat.FirstDayOfWeek);
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[global::System.Reflection.Obfuscation(Exclude = true)]
		internal void ResetFirstDayOfWeek()
		{
			FirstDayOfWeek = CurrentCulture.DateTimeFormat.FirstDayOfWeek;
		}

		/// <summary>
		/// Gets or sets the <see cref="Calendar"/> object used to represent time in divisions of control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Calendar")]
		[C1Description("C1CalendarView.Calendar", "Gets or set System.Globalization.Calendar object that represents time in divisions of control.")]
		public Calendar Calendar
		{
			get { return _calendarModel.Calendar; }
			set { _calendarModel.Calendar = value; }
		}

		/// <summary>
		/// <para>Specifies calendar.</para>
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1CalendarView.CalendarType", "Calendar that defines the date and time scale.")]
		[DefaultValue(CalendarType.Default)]
		[Editor("C1.Win.Calendar.Design.CalendarTypeEditor", typeof (UITypeEditor))]
		public CalendarType CalendarType
		{
			// Only a non-default calendar is mapped back. The name of the calendar's runtime type
			// is parsed as a CalendarType member, and Default is returned when the name does not
			// match.
			get
			{
				if (!_calendarModel.IsDefaultCalendar)
				{
					string calendarType = Calendar.GetType().Name;
					string culture = this.CurrentCulture.OptionalCalendars[0].GetType().Name;

					if (!string.IsNullOrEmpty(calendarType))
					{
						CalendarType calType;
						if (Enum.TryParse(calendarType, out calType))
							return calType;
					}
				}
				return CalendarType.Default;
			}
			set
			{
				switch (value)
				{
					// Setting the model calendar to null selects the default calendar; unknown
					// enum values are treated the same way.
					case CalendarType.Default:
						_calendarModel.Calendar = null;
						break;
					case CalendarType.ChineseLunisolarCalendar:
						_calendarModel.Calendar = new ChineseLunisolarCalendar();
						break;
					case CalendarType.GregorianCalendar:
						_calendarModel.Calendar = new GregorianCalendar();
						break;
					case CalendarType.HebrewCalendar:
						_calendarModel.Calendar = new HebrewCalendar();
						break;
					case CalendarType.HijriCalendar:
						_calendarModel.Calendar = new HijriCalendar();
						break;
					case CalendarType.JapaneseCalendar:
						_calendarModel.Calendar = new JapaneseCalendar();
						break;
					// EastAsianLunisolarCalendar is abstract, so this value is backed by a
					// JapaneseLunisolarCalendar. Reading the property back then returns
					// JapaneseLunisolarCalendar, not the value that was set.
					case CalendarType.EastAsianLunisolarCalendar:
					case CalendarType.JapaneseLunisolarCalendar:
						_calendarModel.Calendar = new JapaneseLunisolarCalendar();
						break;
					case CalendarType.JulianCalendar:
						_calendarModel.Calendar = new JulianCalendar();
						break;
					case CalendarType.KoreanCalendar:
						_calendarModel.Calendar = new KoreanCalendar();
						break;
					case CalendarType.KoreanLunisolarCalendar:
						_calendarModel.Calendar = new KoreanLunisolarCalendar();
						break;
					case CalendarType.TaiwanCalendar:
						_calendarModel.Calendar = new TaiwanCalendar();
						break;
					case CalendarType.TaiwanLunisolarCalendar:
						_calendarModel.Calendar = new TaiwanLunisolarCalendar();
						break;
					case CalendarType.ThaiBuddhistCalendar:
						_calendarModel.Calendar = new ThaiBuddhistCalendar();
						break;
					case CalendarType.UmAlQuraCalendar:
						_calendarModel.Calendar = new UmAlQuraCalendar();
						break;
					case CalendarType.PersianCalendar:
						_calendarModel.Calendar = new PersianCalendar();
						break;
					default:
						_calendarModel.Calendar = null;
						break;
				}
			}
		}

		/// <summary>
		/// <para>Gets or sets the <see cref="CultureInfo"/> object to use for the control.</para>
		/// </summary>
		[C1Category("Calendar")]
		[C1Description("C1CalendarView.CurrentCulture", "Get or sets current culture for the calendar.")]
		public CultureInfo CurrentCulture
		{
			get { return _calendarModel.CurrentCulture; }
			set { _calendarModel.CurrentCulture = value; }
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[global::System.Reflection.Obfuscation(Exclude = true)]
		internal bool ShouldSerializeCurrentCulture()
		{
			return ! CurrentCulture.Equals(CultureInfo.CurrentCulture);
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[global::System.Reflection.Obfuscation(Exclude = true)]
		internal void ResetCurrentCulture()
		{
			CurrentCulture = CultureInfo.CurrentCulture;
		}

		/// <summary>
		/// <para>Gets or sets the request consisting in the first week with days and
		/// week with any days.</para>
		/// </summary>
		[C1Category("Calendar")]
		[C1Description("C1CalendarView.CalendarWeekRule", "Get or sets current calendar week rule.")]
		[DefaultValue(CalendarWeekRule.FirstDay)]
		public CalendarWeekRule CalendarWeekRule
		{
			get { return _calendarModel.CalendarWeekRule; }
			set { _calendarModel.CalendarWeekRule = value; }
		}

		/// <summary>
		/// <para>Gets or sets a value that indicates how many months will be shown.</para>
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1CalendarView.CalendarDimensions", "Gets or sets a value that indicates how many months will be shown.")]
		[DefaultValue(1)]
		public int CalendarDimensions
		{
			get { return _calendarViewModel.CalendarDimensions; }
			set { _calendarViewModel.CalendarDimensions = value; }
		}

		/// <summary>
		/// <para>Get a value that specifies how to get a date period (<see cref="SelectionType.Field"/> or <see cref="SelectionType.Dialog"/>).</para>
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1CalendarView.PeriodSelectionType", "Gets or sets a value that specifies how to get a date period.")]
		[DefaultValue(SelectionType.Field)]
		public SelectionType PeriodSelectionType
		{
			get { return _calendarViewModel.PeriodSelectionType; }
			set { _calendarViewModel.PeriodSelectionType = value; }
		}

		/// <summary>
		/// <para>Get or sets value indicating whether the size of the C1CalendarView control is automatic.</para>
		/// </summary>
		[C1Description("C1CalendarView.AutoSize", "Gets or sets a value indicating whether the automatic size adjustment is enabled.")]
		[DefaultValue(false)]
		[Browsable(true)]
		[C1Category("Behavior")]
		public bool AutoSize
		{
			get { return _calendarViewModel.AutoSize; }
			set { _calendarViewModel.AutoSize = value; }
		}

		/// <summary>
		/// <para>Gets or sets a value that indicates whether to display today date.</para>
		/// </summary>
		[C1Description("C1CalendarView.ShowToday", "Gets or sets a value that indicates whether to display today date.")]
		[DefaultValue(true)]
		[C1Category("Appearance")]
		public bool ShowToday
		{
			get { return _calendarViewModel.ShowToday; }
			set { _calendarViewModel.ShowToday = value; }
		}

		/// <summary>
		/// <para>Gets or sets a value indicating whether the control can be laid out from right to left.</para>
		/// </summary>
		[C1Category("Layout")]
		[DefaultValue(false)]
		[C1Description("C1CalendarView.RightToLeftLayout", "Gets or sets a value indicating whether the control can be laid out from right to left.")]
		public bool RightToLeftLayout
		{
			get { return _calendarViewModel.RightToLeftLayout; }
			set { _calendarViewModel.RightToLeftLayout = value; }
		}
		/// <summary>
		/// <para>Gets or sets a value indicating whether the arrow buttons are shown.</para>
		/// </summary>
		[C1Category("Appearance")]
		[DefaultValue(true)]
		[C1Description("C1CalendarView.ShowArrowButtons", "Gets or sets a value indicating whether the arrow buttons are shown.")]
		public bool ShowArrowButtons
		{
			get { return _calendarViewModel.ShowArrowButtons; }
			set { _calendarViewModel.ShowArrowButtons = value; }
		}

		/// <summary>
		/// <para>Indicates whether control displays week numbers in the month
		/// calendar.</para>
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1CalendarView.ShowWeekNumbers", "Indicates whether control displays week numbers.")]
		[DefaultValue(true)]
		public bool ShowWeekNumbers
		{
			get { return _calendarViewModel.ShowWeekNumbers; }
			set { _calendarViewModel.ShowWeekNumbers = value; }
		}

		/// <summary>
		/// <para>Gets or sets the value indicating whether positioned vertically of the month.</para>
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1CalendarView.VerticalOrientationLayout", "Gets or sets the value indicating whether positioned vertically of the month.")]
		[DefaultValue(false)]
		public bool VerticalOrientationLayout
		{
			get { return _calendarViewModel.VerticalOrientationLayout; }
			set { _calendarViewModel.VerticalOrientationLayout = value; }
		}

		/// <summary>
		/// <para>Gets or sets the current month display offset.</para>
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1CalendarView.CurrentMonthDisplayOffset", "Gets or sets the current month display offset.")]
		[DefaultValue(0)]
		public int CurrentMonthDisplayOffset
		{
			get { return _calendarViewModel.CurrentMonthDisplayOffset; }
			set { _calendarViewModel.CurrentMonthDisplayOffset = value; }
		}

		/// <summary>
		/// <para>Gets or sets month title position.</para>
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1CalendarView.MonthTitlePosition", "Gets or sets value indicating where control displays the month title.")]
		[DefaultValue(Position.Top)]
		public Position MonthTitlePosition
		{
			get { return _calendarViewModel.MonthTitlePosition; }
			set { _calendarViewModel.MonthTitlePosition = value; }
		}

		/// <summary>
		/// <para>Gets or sets week day name position.</para>
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1CalendarView.DayTitlePosition", "Gets or sets value indicating where control displays the day title.")]
		[DefaultValue(Position.Top)]
		public Position DayTitlePosition
		{
			get { return _calendarViewModel.DayTitlePosition; }
			set { _calendarViewModel.DayTitlePosition = value; }
		}

		internal bool TitleNavigation
		{
			get { return _calendarElement.TitleNavigation; }
			set { _calendarElement.TitleNavigation = value; }
		}

		internal CalendarTheme Theme
		{
			get { return Styles; }
		}

		/// <summary>
		/// <para>Gets or sets calendar styles.</para>
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1CalendarView.Theme", "Gets or sets calendar styles.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public CalendarTheme Styles
		{
			get
			{
				return _themeProvider.CurrentTheme;
			}
			set
			{
				_themeProvider.CurrentTheme = value;
			}
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[global::System.Reflection.Obfuscation(Exclude = true)]
		internal bool ShouldSerializeStyles()
		{
			return !_themeProvider.CurrentTheme.IsDefault;
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[global::System.Reflection.Obfuscation(Exclude = true)]
		internal void ResetStyles()
		{
			// Reset copies the default theme into the current theme object instead of replacing
			// it, so holders of the Styles reference keep seeing changes.
			Styles.Copy(_themeProvider.DefaultTheme);
		}

		/// <summary>
		/// <para>Returns range of displayed or visible days.</para>
		/// </summary>
		/// <param name="visible"><strong>true</strong> to specify visible range (only visible days are takem into account),  otherwise <strong>false</strong>.</param>
		/// <returns>A <see cref="SelectionRange"/> object that defines range.</returns>
		public SelectionRange GetDisplayRange(bool visible)
		{
			return _calendarViewModel.GetDisplayRange(visible);
		}

		/// <summary>
		/// <para>Makes calendar exit edit mode.</para>
		/// </summary>
		public void FinishEdit()
		{
			_calendarElement.FinishEdit(true);
		}

		internal void FinishEdit(bool cancel)
		{
			_calendarElement.FinishEdit(cancel);
		}

		internal bool IsMnemonic(char ch)
		{
			return _calendarController.IsMnemonic(ch);
		}

		internal bool IsEditing
		{
			get { return _calendarElement.IsEditing; }
		}
		#endregion

		#region Public methods

		internal void PickDay(DateTime day)
		{
			_calendarController.PickDay(day);
		}

		internal void PickDay(IDay day)
		{
			_calendarController.PickDay(day);
		}

		internal void PickWeek(IWeek week)
		{
			_calendarController.PickWeek(week);
		}

		internal DateTime FirstDay
		{
			get { return _calendarController.FirstDay; }
		}

		internal DateTime LastDay
		{
			get { return _calendarController.LastDay; }
		}

		#endregion

		#region Internal methods

		internal void DoKeyDown(Keys key)
		{
			_calendarController.DoKeyDown(key);
		}

		internal void DoKeyUp(Keys key)
		{
			_calendarController.DoKeyUp(key);
		}

		internal bool DoProcessMnemonic(char charCode)
		{
			return ProcessMnemonic(charCode);
		}

		#endregion

		/// <summary>
		/// Shows dialog box with detailed information about this conrol and its license.
		/// </summary>
		public void ShowAboutBox()
		{
			ProviderInfo.ShowAboutBox(this);
		}

		/// <summary>
		/// Suspends updating calendar. It improves performance when a calendar should be updated multiple times.
		/// <see cref="EndUpdate"/>.
		/// </summary>
		public void BeginUpdate()
		{
			// The model and element are suspended and resumed together; every BeginUpdate call
			// needs a matching EndUpdate.
			_calendarModel.BeginUpdate();
			_calendarElement.BeginUpdate();
		}

		/// <summary>
		/// Resumes the layout logic after the calendar has been updated. 
		/// </summary>
		public void EndUpdate()
		{
			_calendarModel.EndUpdate();
			_calendarElement.EndUpdate();
		}

		internal CultureInfo GetCulture()
		{
			return _calendarModel.DateHelper.Culture;
		}

		/// <summary>
		/// A null date means today. Only the date part of the argument is compared, so a selected
		/// value that carries a time component never matches.
		/// </summary>
		internal bool IsSelected(DateTime? date)
		{
			// Comparison uses the local clock through DateTime.Now, not UTC.
			DateTime dt = (date ?? DateTime.Now).Date;
			return SelectedDates.Any(d => d == dt);
		}

		#region Event handers

		private void _calendarViewModel_DayFormatting(object sender, DayFormattingEventArgs e)
		{
			OnDayFormatting(e);
		}

		private void _calendarViewModel_BeforeDayTooltipShow(object sender, BeforeDayTooltipShowEventArgs e)
		{
			OnBeforeDayTooltipShow(e);
		}

		/// <summary>
		/// Changing MinDate, MaxDate or Calendar forces the view model to recalculate its layout
		/// and range. A SelectedDates change is surfaced as the public SelectionChanged event.
		/// </summary>
		private void _calendarModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "SelectedDates":
					RiseSelectionChanged();
					break;
				case "MinDate":
				case "MaxDate":
				case "Calendar":
					_calendarViewModel.Recalc();
					break;
			}
		}

		private void _calendarViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "RightToLeftLayout":
					RiseRightToLeftLayoutChanged();
					break;
				case "RealCalendarDimensions":
					RiseRealDimensionsChanged();
					break;
				// DisplayRangeChanged always reports the full displayed range (visible=false), not
				// just the visible days.
				case "DisplayRange":
					var range = _calendarViewModel.GetDisplayRange(false);
					OnDisplayRangeChanged(new DateRangeEventArgs(range.Start, range.End));
					break;
			}
		}

		private void _themeProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			RaiseThemeChanged();
		}

		private void _calendarController_DayElementSelected(object sender, EventArgs e)
		{
			OnDayElementSelected();
		}

		private void _calendarController_TodayElementClick(object sender, EventArgs e)
		{
			OnTodayElementClick();
		}

		private void _xView_MouseWheel(object sender, MouseEventArgs e)
		{
			_calendarController.OnMouseWheel(e);

		}

		/// <summary>
		/// The control's own mouse and key events fire before the controller handles the input, so
		/// user handlers see the state as it was before the controller changes it.
		/// </summary>
		private void _xView_OnMouseDown(object sender, MouseEventArgs e)
		{
			OnMouseDown(e);
			_calendarController.OnMouseDown(e);
		}

		private void _xView_MouseUp(object sender, MouseEventArgs e)
		{
			OnMouseUp(e);
			_calendarController.OnMouseUp(sender, e);
		}

		private void _xView_MouseMove(object sender, MouseEventArgs e)
		{
			_calendarController.OnMouseMove(sender, e);
		}

		private void _xView_MouseLeave(object sender, EventArgs e)
		{
			_calendarController.OnMouseLeave(sender, e);
		}

		private void _xView_MouseClick(object sender, MouseEventArgs e)
		{
			OnMouseClick(e);
		}

		private void _xView_KeyUp(object sender, KeyEventArgs e)
		{
			OnKeyUp(e);
			_calendarController.OnKeyUp(e);
		}

		private void _xView_KeyDown(object sender, KeyEventArgs e)
		{
			OnKeyDown(e);
			_calendarController.OnKeyDown(e);
		}
		#endregion

		#region overrided methods

		/// <summary>
		/// Raises the <see cref="Control.VisibleChanged"/> method.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> object that contains event data.</param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// The first time the control becomes visible it finishes initialization, which covers
			// controls created without ISupportInitialize.
			if (Visible)
				PostInitialize();
		}

		/// <summary>
		/// Processes a dialog character.
		/// </summary>
		/// <param name="charCode">A <see cref="char"/> value. The character to process.</param>
		/// <returns>Returns <strong>true</strong> if control processes the mnemonic; otherwise, <strong>false</strong>.</returns>
		protected override bool ProcessMnemonic(char charCode)
		{
			// The calendar gets the first chance at a mnemonic; base processing runs only when the
			// calendar declines it.
			return _calendarController.ProcessMnemonic(charCode) || base.ProcessMnemonic(charCode);
		}

		/// <summary>
		/// Initializes CalendarViewModel.RightToLeft property 
		/// on <see cref="Control.RightToLeftChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> object that contains event data.</param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			// The view model receives the flag before the base raises RightToLeftChanged, so
			// handlers observe the updated layout direction.
			_calendarViewModel.RightToLeft = (RightToLeft == RightToLeft.Yes) ? true : false;
			base.OnRightToLeftChanged(e);
		}

		/// <summary>
		/// Gets the preferred size of C1CalendarView instance.
		/// </summary>
		/// <param name="proposedSize">The custom-sized area for a control.</param>
		/// <returns>Returns a <see cref="Size"/> value that represents the dimensions of a rectangular area.</returns>
		///
		public override Size GetPreferredSize(Size proposedSize)
		{
			// With AutoSize on, the element is laid out and the control's current Size is
			// returned; proposedSize is ignored. When not docked, the element first receives an
			// unbounded size, so the layout is not limited by the current bounds.
			if (AutoSize)
			{
				PostInitialize();
				if (Dock == DockStyle.None)
					_calendarElement.Size = new Size(int.MaxValue, int.MaxValue);
				_calendarElement.ResetLayout();
				_calendarElement.Layout();
				return Size;
			}
			return base.GetPreferredSize(proposedSize);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="C1.Win.Calendar.C1CalendarView"/>, and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><strong>True</strong> to release both managed and unmanaged resources; <strong>false</strong> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{

			// Handlers are detached before the theme provider is disposed. The provider is
			// disposed even when it was supplied by the caller of the internal constructor.
			if (disposing)
			{
				Unsubscribe();

				_calendarModel.PropertyChanged -= _calendarModel_PropertyChanged;
				_calendarViewModel.PropertyChanged -= _calendarViewModel_PropertyChanged;
				if (_themeProvider != null)
				{
					_themeProvider.PropertyChanged -= _themeProvider_PropertyChanged;
					_themeProvider.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Gets default size of control.
		/// </summary>
		protected override Size DefaultSize
		{
			// Reading DefaultSize forces PostInitialize. The base Control constructor may read
			// DefaultSize before InitializeComponent has run, while _calendarElement is still
			// null, so that case falls back to DEFAULT_SIZE.
			get
			{
				if (this._calendarElement != null)
				{
					PostInitialize();
					_calendarElement.Invalidate();
					if (_calendarElement.MaxWidth > 0)
					{
						CommonStyle commonStyle = Styles.Common;
						// Horizontal chrome is border + margins + padding widths from the common
						// style. Example: border 1, margins 2 and padding 4 add 7 to MaxWidth.
						int num = commonStyle.Border.Width + commonStyle.Margins.Width + commonStyle.Padding.Width;
						int num2 = commonStyle.Border.Height + commonStyle.Margins.Height + commonStyle.Padding.Height;

						// The height also reserves room for the today area, so the default fits
						// the widest and tallest laid-out month plus the today row.
						Size defaultSize = new Size(_calendarElement.MaxWidth + num, _calendarElement.MaxHeight + _calendarElement.TodayHeight + num2);
						return defaultSize;
					}
				}
				return DEFAULT_SIZE;
			}
		}

		/// <summary>
		/// Сalculates size of control instance. Size depends size of <see cref="CalendarDimensions" />, first day of week, 
		/// visible and invisible <see cref="SelectedDates" />, min and max date , formatting and other features.
		/// </summary>
		/// <param name="x">A <see cref="int"/> value. The new Left property value of the C1CalendarView.</param>
		/// <param name="y">A <see cref="int"/> value. The new Top property value of the C1CalendarView.</param>
		/// <param name="width">A <see cref="int"/> value. The new Width property value of the C1CalendarView.</param>
		/// <param name="height">A <see cref="int"/> value. The new Height property value of the C1CalendarView.</param>
		/// <param name="specified">A bitwise combination of the <see cref="BoundsSpecified"/> values.</param>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			var old = Bounds;
			Size maxWindowTrackSize = SystemInformation.MaxWindowTrackSize;

			if (width != old.Width)
			{
				if (width > maxWindowTrackSize.Width)
					width = maxWindowTrackSize.Width;
				width = GetPreferredWidth(width);
			}

			if (height != old.Height)
			{
				if (height > maxWindowTrackSize.Height)
					height = maxWindowTrackSize.Height;
				height = GetPreferredHeight(height);
			}
			base.SetBoundsCore(x, y, width, height, specified);
		}

		/// <summary>
		/// Creates the accessibility object for this control.
		/// </summary>
		/// <returns><see cref="System.Windows.Forms.AccessibleObject"/> for this control.</returns>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new C1.Win.Calendar.Accessibility.CalendarViewAccessibleObject(this);
		}

		private class InternalXView : XView
		{
			protected override AccessibleObject CreateAccessibilityInstance()
			{
				return new C1.Win.Calendar.Accessibility.ViewAccessibleObject(this);
			}
		}
		#endregion

		#region hide Control public properties

		/// <summary>
		/// <para>Not supported.</para>
		/// </summary>
		///
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Padding Margin
		{
			get { return base.Margin; }
			set { }
		}

		/// <summary>
		/// <para>Not supported.</para>
		/// </summary>
		///
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Padding Padding
		{
			get { return base.Padding; }
			set { }
		}

		/// <summary>
		/// <para>Gets or sets the background color for this control.</para>
		/// </summary>
		///
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065")]
		public override Color BackColor
		{
			// BackColor maps to the common style. The change event is raised only when the value
			// actually changes.
			get { return Styles.Common.BackColor; }
			set
			{
				if (Styles.Common.BackColor != value)
				{
					Styles.Common.BackColor = value;
					OnBackColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// <para>Gets and sets the foreground color of the control.</para>
		/// </summary>
		///
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			get { return System.Drawing.Color.Empty; }
			set { }
		}

		/// <summary>
		/// <para>Gets or sets the image to be displayed as background of C1CalendarView.</para>
		/// </summary>
		///
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065")]
		public override Image BackgroundImage
		{
			get { return Styles.Common.BackImage; }
			set
			{
				Styles.Common.BackImage = value;
			}
		}

		/// <summary>
		/// <para>Gets or sets the layout of the background image.</para>
		/// </summary>
		///
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065")]
		public override ImageLayout BackgroundImageLayout
		{
			get { return ImageLayout.None; }
			set { }
		}

		#endregion hide Control public properties

		#region Private methods

		/// <summary>
		/// Clamps a requested height. A positive MinimumSize.Height acts as a floor here
		/// (Math.Max), not an upper cap. Once initialized, or when the request is zero, the result is
		/// raised to DefaultSize.Height. A positive MaximumSize.Height is applied last. Example: a
		/// request of 50 with MinimumSize.Height 0, a DefaultSize.Height of 180 and no maximum
		/// gives 180 once Initialized is true.
		/// </summary>
		private int GetPreferredHeight(int height)
		{
			if (this.MinimumSize.Height > 0)
				height = Math.Max(height, this.MinimumSize.Height);

			// Before PostInitialize has run, a nonzero height passes through unchanged, so
			// designer-serialized sizes are not inflated while the control is still loading.
			// Reading DefaultSize here can itself call PostInitialize.
			if (Initialized || height == 0)
				height = Math.Max(height, DefaultSize.Height);

			if (this.MaximumSize.Height > 0)
			{
				if (height > this.MaximumSize.Height)
					height = this.MaximumSize.Height;
			}

			return height;
		}

		/// <summary>
		/// Width counterpart of GetPreferredHeight, with the same order: a positive
		/// MinimumSize.Width floors the value, DefaultSize.Width is the floor once initialized or
		/// when the request is zero, and a positive MaximumSize.Width is applied last.
		/// </summary>
		private int GetPreferredWidth(int width)
		{
			if (this.MinimumSize.Width > 0)
				width = Math.Max(width, this.MinimumSize.Width);

			if (Initialized || 0 == width)
				width = Math.Max(width, DefaultSize.Width);

			if (this.MaximumSize.Width > 0)
			{
				if (width > this.MaximumSize.Width)
					width = this.MaximumSize.Width;
			}

			return width;
		}

		private void Subscribe()
		{
			_calendarViewModel.BeforeDayTooltipShow += _calendarViewModel_BeforeDayTooltipShow;
			_calendarViewModel.DayFormatting += _calendarViewModel_DayFormatting;
			_calendarController.DayElementSelected += _calendarController_DayElementSelected;
			_calendarController.TodayElementClick  += _calendarController_TodayElementClick;
			_xView.MouseDown += _xView_OnMouseDown;
			_xView.MouseUp += _xView_MouseUp;
			_xView.MouseMove += _xView_MouseMove;
			_xView.MouseLeave += _xView_MouseLeave;
			_xView.MouseWheel += _xView_MouseWheel;
			_xView.MouseClick += _xView_MouseClick;
			_xView.KeyDown += _xView_KeyDown;
			_xView.KeyUp += _xView_KeyUp;
		}

		private void Unsubscribe()
		{
			_calendarViewModel.BeforeDayTooltipShow -= _calendarViewModel_BeforeDayTooltipShow;
			_calendarViewModel.DayFormatting -= _calendarViewModel_DayFormatting;
			_calendarController.DayElementSelected -= _calendarController_DayElementSelected;
			_calendarController.TodayElementClick -= _calendarController_TodayElementClick;
			_xView.MouseDown -= _xView_OnMouseDown;
			_xView.MouseUp -= _xView_MouseUp;
			_xView.MouseMove -= _xView_MouseMove;
			_xView.MouseLeave -= _xView_MouseLeave;
			_xView.MouseWheel -= _xView_MouseWheel;
			_xView.MouseClick -= _xView_MouseClick;
			_xView.KeyUp -= _xView_KeyUp;
			_xView.KeyDown -= _xView_KeyDown;
		}
		#endregion
		#region Implementation of ISupportInitialize
		/// <summary>
		/// Clears Initialized and detaches input handlers while the designer sets properties. The
		/// matching BeginUpdate defers model and element updates until EndInit.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			Initialized = false;
			Unsubscribe();
			BeginUpdate();
		}

		/// <summary>
		/// PostInitialize runs before EndUpdate, so handlers are attached and the element is
		/// prepared before the deferred updates are flushed.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			PostInitialize();
			EndUpdate();
		}
		#endregion
		#region ThemableControl
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void ThemeChanged(object newTheme)
		{
			_themeProvider.ApplyTheme(newTheme);
		}
		#endregion
	}
}
