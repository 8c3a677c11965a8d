using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.Win.FlexGrid;
using C1.Win.GanttView.Printing;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
	public partial class RenvaLin : System.Windows.Forms.UserControl, ISupportInitialize, System.ComponentModel.ISite, IServiceProvider, C1.Win.Themes.Shared.IC1ThemeControl
	{
		#region Properties

        /// <summary>
        /// Gets timescale definition for the chart view.
        /// </summary>
        [C1Category("Appearance")]
		[C1Description("RenvaLin.Timescale", "Specifies the timescale settings.")]
		[TypeConverter(typeof(TimescaleConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Timescale Timescale
		{
			get 
            { 
                return _timescale; 
            }
        }

		/// <summary>
		/// The designer finds ShouldSerializeXxx methods by name through reflection, so renaming
		/// either the method or its property stops this check from being used.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeTimescale()
		{
			return Util.ShouldSerializeObject(_timescale);
		}

		/// <summary>
		/// Gets progress line parameters of the RenvaLin control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RenvaLin.ProgressLine", "Specifies the progress line settings.")]
		[TypeConverter(typeof(ProgressLineConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ProgressLine ProgressLine
		{
			get 
            { 
                return _progressLine; 
            }
        }

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeProgressLine()
		{
			return Util.ShouldSerializeObject(_progressLine);
		}

		/// <summary>
		/// Indicates whether the RenvaLin control highlights project start and finish dates.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RenvaLin.ShowStartFinish", "Indicates whether the Gantt chart highlights project start and finish dates.")]
		[DefaultValue(true)]
        public bool ShowStartFinish
		{
            // This setter and the ones below redraw only when the value actually changes.
            get { return _showStartFinish; }
			set
			{
				if (_showStartFinish != value)
				{
					_showStartFinish = value;
					UpdateView();
				}
			}
		}

		/// <summary>
		/// Indicates whether the RenvaLin control highlights today's date.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RenvaLin.ShowToday", "Indicates whether the Gantt chart highlights today's date.")]
		[DefaultValue(true)]
        public bool ShowToday
        {
            get { return _showToday; }
			set
			{
				if (_showToday != value)
				{
					_showToday = value;
					UpdateView();
				}
			}
		}

		/// <summary>
		/// Indicates whether the RenvaLin control highlights non-working time.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RenvaLin.ShowNonworkingTime", "Indicates whether the Gantt chart highlights non-working time.")]
		[DefaultValue(true)]
        public bool ShowNonworkingTime
        {
            get { return _showNonworkingTime; }
			set
			{
				if (_showNonworkingTime != value)
				{
					_showNonworkingTime = value;
					UpdateView();
				}
			}
		}

		/// <summary>
		/// Indicates whether the RenvaLin control draws link lines.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RenvaLin.ShowLinks", "Indicates whether the Gantt chart draws link lines.")]
		[DefaultValue(true)]
		public bool ShowLinks
		{
			get { return _showLinks; }
			set
			{
				if (_showLinks != value)
				{
					_showLinks = value;
					UpdateView();
				}
			}
		}

		/// <summary>
		/// Indicates whether the project's summary task is shown
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RenvaLin.ShowProjectSummary", "Indicates whether the project's summary task is shown.")]
		[DefaultValue(false)]
		public bool ShowProjectSummary
		{
			get { return _showProjectSummary; }
			set 
			{
                if (_showProjectSummary != value)
                {
                    // Suppresses the chart scroll adjustment while the hierarchy is rebuilt,
                    // because the summary row is being added or removed.
                    IgnoreChartScrollingAdjust();
                    // The current row is saved before the change because rebuilding the hierarchy
                    // can reset it. It is put back only if the index still exists once the summary
                    // row is gone.
                    int oldrow = _grid.Row;
                    _showProjectSummary = value;
                    this.tsbShowProjectSummary.Checked = value;
                    // force reapplying hierarchy
                    _project.TaskModel.UpdateHierarchy();
                    // A collapsed, hidden summary would otherwise leave its child rows collapsed
                    // and out of view, so it is expanded when hidden.
                    if (!value)
                        ProjectSummary.IsCollapsed = false;
                    // Runs after the hierarchy update so the collapse state is applied to the
                    // rebuilt rows.
                    UpdateCollapseStatus();
                    if (oldrow < _grid.Rows.Count)
                        _grid.Row = oldrow;
                }
            }
		}

        /// <summary>
        /// Information related to printing the ganttview.
        /// </summary>
        [C1Category("Printing")]
		[C1Description("RenvaLin.PrintInfo", "Information related to printing the ganttview.")]
		[TypeConverter(typeof(PrintInfoConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PrintInfo PrintInfo
		{
			get 
            { 
                return _printInfo; 
            }
        }

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializePrintInfo()
		{
			// Print settings are written out only while printing is enabled, even if they differ
			// from their defaults.
			return _enablePrinting && Util.ShouldSerializeObject(_printInfo);
		}

		/// <summary>
		/// Indicates whether printing feature is enabled by user.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[C1Category("Printing")]
		[C1Description("RenvaLin.EnablePrinting", "Indicates whether printing feature is enabled by user.")]
		[DefaultValue(false)]
		public bool EnablePrinting
		{
			get { return _enablePrinting;}
			set
			{
				if (_enablePrinting != value)
				{
					_enablePrinting = value;
					// Reads IsPrintingEnabled only after the field is set, so the toolbar button
					// reflects the new value.
					this.tsbPrint.Enabled = _printInfo.IsPrintingEnabled;
				}
			}
		}

		/// <summary>
		/// Specifies the font used in row/column headers.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RenvaLin.FixedFont", "Specifies the font used in row/column headers.")]
		[DefaultValue(null)]
		public Font FixedFont
		{
			get
			{
				return _fixedFont;
			}

			set
			{
				// A null current font always counts as a change, so assigning null again still
				// reapplies the styles and redraws.
				if (_fixedFont == null || !_fixedFont.Equals(value))
				{
					_fixedFont = value;
					// The same header font is given to both the grid and the chart so their header
					// rows stay aligned.
					_grid.Styles.Fixed.Font = _fixedFont;
					_chart.Styles.Fixed.Font = _fixedFont;
					UpdateView();
				}
			}
		}

		/// <summary>
		/// Specifies the font used for bar text on the chart view.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RenvaLin.BarTextFont", "Specifies the font used for bar text on the chart view.")]
		[DefaultValue(null)]
		public Font BarTextFont
		{
			get { return _barTextFont;}
			set
			{
				if (_barTextFont != value)
				{
					_barTextFont = value;
					UpdateView();
				}
			}
		}

		/// <summary>
		/// Specifies the font use for display group task on the grid view.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RenvaLin.GroupFont", "Specifies the font use for display group task on the grid view.")]
		public Font GroupFont
        {
            get { return _groupFont; }
            set 
            {
                if (_groupFont != value)
                {
                    _groupFont = value;
					// The group style is rebuilt before the combined grid styles that use it. The
					// chart headers are then re-initialised, since their layout depends on the
					// group font.
					_grid.UpdateGroupStyle();
					_grid.UpdateGridStyles();
					_chart.InitHeaderInfo();
				}
			}
		}

		/// <summary>
		/// Specifies the group column name where the group caption is drawn besides TaskName column.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RenvaLin.GroupColumn", "Specifies the group column name where the group caption is drawn besides TaskName column.")]
		public string GroupColumn { get; set; }

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeGroupFont()
		{
			// GroupFont has no DefaultValue, so this decides serialization. Any non-null font is
			// written out.
			return (_groupFont != null);
		}

		/// <summary>
		/// Specifies the font use for display summary task on the grid.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RenvaLin.SummaryFont", "Specifies the font use for display summary task on the grid.")]
		public Font SummaryFont
		{
			get 
            { 
                return _summaryFont;
            }
            set 
            {
                if (_summaryFont != value)
                {
                    _summaryFont = value;
					// The summary style is rebuilt first because UpdateGridStyles uses it.
					_grid.UpdateSummaryStyle();
					_grid.UpdateGridStyles();
                }    
			}
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeSummaryFont()
		{
			return (_summaryFont != null);
		}

		/// <summary>
		/// Indicates whether the gantt view is in read only mode.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RenvaLin.ReadOnly", "Indicates whether the gantt view is in read only mode.")]
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get{return _readOnly;}
			set
			{
				if (_readOnly != value)
				{
					_readOnly = value;

					// Editing is turned off in both the grid and the chart views, and the toolbar
					// items are refreshed to match.
					_grid.AllowEditing = !value;
					_chart.AllowEditing = !value;

					this.UpdateToolStripItemState();
				}
			}
		}

		/// <summary>
		/// The height of the Gantt bar adaptively (in pixels).
		/// </summary>
		[C1Category("Layout")]
		[C1Description("RenvaLin.BarHeightAdaptive", "Gets or sets whether all bar heights will be adapted according to C1GantView Font.")]
		[DefaultValue(11)]
		public int BarHeight
		{
			get
			{
				// When AdaptiveBarHeight is on, the getter never returns the stored value, so a
				// value set here only shows once adaptive mode is turned off.
				if (AdaptiveBarHeight)
				{
					var height = this.Font.Height;

					// take into account BarTextFont height
					if (this.BarTextFont != null && this.BarTextFont.Height > height)
						height = this.BarTextFont.Height;

					// Scales the default bar height of 11 by the ratio of the taller of Font and
					// BarTextFont to the system default font. For example, a height of 16 against
					// a default of 13 gives 16 / 13 * 11 = 13.54, which rounds to 14. In this mode
					// the stored _barHeight is ignored.
					return (int)Math.Round((float)height /
						Control.DefaultFont.Height * 11);
				}

				return _barHeight;
			}

			set
			{
				if (_barHeight != value)
				{
					// The chart's scroll adjustment is suppressed before RebindGrid rebuilds the
					// rows, so the changed row heights do not shift the chart scroll position.
					IgnoreChartScrollingAdjust();
					// Stored values are clamped to the range 6 to 50. For example, 3 becomes 6 and
					// 80 becomes 50.
					_barHeight = value < 6 ?
						6 :
						value > 50 ?
						50 : value;

					// Row heights come from the bar height, so the grid is rebound with the new
					// value.
					RebindGrid(true);
				}
			}
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeBarHeight()
		{
			// Compares the stored field, not the getter, so adaptive mode does not affect whether
			// a custom height is written out.
			return !this._barHeight.Equals(11);
		}

		/// <summary>
		/// Gets or sets whether all bar heights will be adapted according to C1GantView Font
		/// </summary>
		[C1Category("Layout")]
		[C1Description("RenvaLin.BarHeightAdaptive", "Gets or sets whether all bar heights will be adapted according to C1GantView Font.")]
		[DefaultValue(false)]
		public bool AdaptiveBarHeight
		{
			get { return _adaptiveBarHeight; }
			set
			{
				if (this._adaptiveBarHeight != value)
				{
					IgnoreChartScrollingAdjust();
					this._adaptiveBarHeight = value;
					RebindGrid(true);
				}
			}
		}

		/// <summary>
		/// Specifies the width of the grid portion of the control.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("RenvaLin.GridWidth", "Specifies the width of the grid portion of the control.")]
		[DefaultValue(300)]
		public int GridWidth
		{
			get{return this._gridWidth;}
			set 
			{
				// Widths below 80 pixels are raised to 80.
				if (value < 80)
					value = 80;

				if (_gridWidth != value)
				{
					_gridWidth = value;
					// While the chart is hidden the width is only stored and the grid keeps its
					// current size.
					if (_chartVisible)
						_grid.Width = value;
				}
            }
		}

		/// <summary>
		/// The collection of tasks.
		/// </summary>
		[C1Category("Project")]
		[C1Description("RenvaLin.Tasks", "The collection of tasks.")]
		[Editor("C1.Win.GanttView.Design.TaskCollectionEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TaskCollection Tasks
		{
			// Tasks are held by the project object, so this property always reflects the project's
			// current collection.
			get { return _project.Tasks; }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeTasks()
		{
			// An empty task collection is not written out.
			return this.Tasks.Count > 0;
		}

		/// <summary>
		/// The project summary.
		/// </summary>
		[C1Category("Project")]
		[C1Description("RenvaLin.ProjectSummary", "The project summary.")]
		public Task ProjectSummary
		{
			get { return _project.ProjectSummary; }
			set { _project.ProjectSummary = value; }
		}

		/// <summary>
		/// The collection of resources.
		/// </summary>
		[C1Category("Project")]
		[C1Description("RenvaLin.Resources", "The collection of resources.")]
		[Editor("C1.Win.GanttView.Design.ResourceCollectionEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ResourceCollection Resources
		{
			get{return _project.Resources;}
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeResources()
		{
			// An empty resource collection is not written out.
			return this.Resources.Count > 0;
		}

		/// <summary>
		/// Indicates whether the project is scheduled from its start date or from its finish date.
		/// </summary>
		[C1Category("Project")]
		[C1Description("RenvaLin.ScheduleFrom", "Indicates whether the project is scheduled from its start date or from its finish date.")]
		[DefaultValue(ScheduleFrom.ProjectStartDate)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ScheduleFrom ScheduleFrom
		{
			get{return _project.ScheduleFrom;}
			set{_project.ScheduleFrom = value;}
		}

		/// <summary>
		/// Defines whether the project will be rescheduled with Duration or Start/Finish priority
		/// </summary>
		[C1Category("Project")]
		[C1Description("RenvaLin.SchedulePriority", "Defines whether the project will be rescheduled with Duration or Start/Finish priority.")]
		[DefaultValue(SchedulePriority.StartOrFinish)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public SchedulePriority SchedulePriority
		{
			get{return _project.SchedulePriority;}
			set{_project.SchedulePriority = value;}
		}

		/// <summary>
		/// Specifies the start date of the project.
		/// </summary>
		[C1Category("Project")]
		[C1Description("RenvaLin.StartDate", "Specifies the start date of the project.")]
		public DateTime StartDate
		{
            get { return _project.StartDate; }
			set{_project.StartDate = value;}
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeStartDate()
		{
            // The project decides whether its start date is worth writing out.
            return _project.ShouldSerializeStartDate();
		}

        /// <summary>
        /// Specifies the finish date of the project.
        /// </summary>
        [C1Category("Project")]
		[C1Description("RenvaLin.FinishDate", "Specifies the finish date of the project.")]
		public DateTime FinishDate
		{
			get{ return _project.FinishDate;}
			set{_project.FinishDate = value;}
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeFinishDate()
		{
            // The project decides whether its finish date is worth writing out.
            return _project.ShouldSerializeFinishDate();
		}

		/// <summary>
		/// Specifies the culture ID used by the component.
		/// </summary>
		[C1Category("Schedule")]
		[C1Description("RenvaLin.Culture", "Specifies the culture ID used by the component.")]
		[DefaultValue((int)0)]
		[TypeConverter(typeof(CultureConverter))]
		[Localizable(true)]
		public int Culture
		{
			// Culture and the date settings below are stored on the schedule object, not on the
			// control.
			get{ return _schedule.CultureCode;}
			set{_schedule.CultureCode = value;}
		}

		/// <summary>
		/// If true, current user regional settings override the selected culture.
		/// </summary>
		[C1Category("Schedule")]
		[C1Description("RenvaLin.UserCultureOverride", "If true, current user regional settings override the selected culture.")]
		[DefaultValue(true)]
		[Localizable(true)]
		public bool UserCultureOverride
		{
			get{ return _schedule.UserCultureOverride;}
			set{_schedule.UserCultureOverride = value;}
		}

		/// <summary>
		/// Gets the culture info representing the control's culture.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Globalization.CultureInfo CultureInfo
		{
			get
			{
				return _schedule.CultureInfo;
			}
		}

		/// <summary>
		/// Specifies the format string for date values on the grid view.
		/// </summary>
		[C1Category("Schedule")]
		[C1Description("RenvaLin.GridDateFormat", "Specifies the format string for date values on the grid view.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string GridDateFormat
		{
			get{ return _schedule.GridDateFormat;}
			set{_schedule.GridDateFormat = value;}
		}

		/// <summary>
		/// Specifies the format string for date values on the chart view.
		/// </summary>
		[C1Category("Schedule")]
		[C1Description("RenvaLin.ChartDateFormat", "Specifies the format string for date values on the chart view.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string ChartDateFormat
		{
			get{ return _schedule.ChartDateFormat;}
			set{_schedule.ChartDateFormat = value;}
		}

        /// <summary>
        /// The first month of the fiscal year.
        /// </summary>
        [C1Category("Schedule")]
		[C1Description("RenvaLin.FirstMonthOfFY", "The first month of the fiscal year.")]
		[DefaultValue(FirstMonthOfFY.January)]
		[Localizable(true)]
		public FirstMonthOfFY FirstMonthOfFY
		{
			get{ return _schedule.FirstMonthOfFY;}
			set{_schedule.FirstMonthOfFY = value;}
		}

		/// <summary>
		/// Indicates if the fiscal year starts in the same calendar year.
		/// </summary>
		[C1Category("Schedule")]
		[C1Description("RenvaLin.UseStartingYearForFY", "Indicates if the fiscal year starts in the same calendar year.")]
		[DefaultValue(false)]
		[Localizable(true)]
		public bool UseStartingYearForFY
		{
			get{ return _schedule.UseStartingYearForFY;}
			set{_schedule.UseStartingYearForFY = value;}
		}

		/// <summary>
		/// The first working day of the week.
		/// </summary>
		[C1Category("Schedule")]
		[C1Description("RenvaLin.FirstDayOfWeek", "The first working day of the week.")]
		[DefaultValue(Day.Default)]
		[Localizable(true)]
        public Day FirstDayOfWeek
		{
			get{ return _schedule.FirstDayOfWeek;}
			set{_schedule.FirstDayOfWeek = value;}
		}

		/// <summary>
		/// Specifies the number of work hours per day.
		/// </summary>
		[C1Category("Schedule")]
		[C1Description("RenvaLin.HoursPerDay", "Specifies the number of work hours per day.")]
		[DefaultValue(8.0)]
		public double HoursPerDay
		{
			get{return _schedule.HoursPerDay; }
			set{_schedule.HoursPerDay = value;}
		}

		/// <summary>
		/// Specifies the number of work hours per week.
		/// </summary>
		[C1Category("Schedule")]
		[C1Description("RenvaLin.HoursPerWeek", "Specifies the number of work hours per week.")]
		[DefaultValue(40.0)]
		public double HoursPerWeek
		{
			get{return _schedule.HoursPerWeek;}
			set{_schedule.HoursPerWeek = value;}
		}

		/// <summary>
		/// Specifies the number of working days in a month.
		/// </summary>
		[C1Category("Schedule")]
		[C1Description("RenvaLin.DaysPerMonth", "Specifies the number of working days in a month.")]
		[DefaultValue(20)]
		public int DaysPerMonth
		{
			get{ return _schedule.DaysPerMonth;}
			set{_schedule.DaysPerMonth = value;}
		}

		/// <summary>
		/// The collection of calendars that identify working times.
		/// </summary>
		[C1Category("Schedule")]
		[C1Description("RenvaLin.CustomCalendars", "The collection of calendars that identify working times.")]
		[Editor("C1.Win.GanttView.Design.CustomCalendarCollectionEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CustomCalendarCollection CustomCalendars
		{
			get{ return _schedule.CustomCalendars;}
		}

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeCustomCalendars()
        {
            // An empty calendar collection is not written out.
            return this.CustomCalendars.Count > 0;
        }

		/// <summary>
		/// Specifies the default day working times.
		/// </summary>
		[C1Category("Schedule")]
		[C1Description("RenvaLin.DefaultWorkingTimes", "Specifies the default day working times.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public WorkingTimes DefaultWorkingTimes
		{
			get{ return _schedule.DefaultWorkingTimes;}
        }

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeDefaultWorkingTimes()
		{
			return Util.ShouldSerializeObject(DefaultWorkingTimes);
		}

		/// <summary>
		/// Specifies the default days off work.
		/// </summary>
		[C1Category("Schedule")]
		[C1Description("RenvaLin.DefaultDaysOff", "Specifies the default days off work.")]
		[DefaultValue(WeekDays.Weekends)]
		public WeekDays DefaultDaysOff
		{
			get{ return _schedule.DefaultDaysOff;}
			set{_schedule.DefaultDaysOff = value;}
		}

		/// <summary>
		/// Specifies the default work week.
		/// </summary>
		[C1Category("Schedule")]
		[C1Description("RenvaLin.DefaultWorkWeek", "Specifies the default work week.")]
		[TypeConverter(typeof(BaseWorkWeekConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseWorkWeek DefaultWorkWeek
		{
			get{return _schedule.DefaultWorkWeek;}
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeDefaultWorkWeek()
		{
			return Util.ShouldSerializeObject(DefaultWorkWeek);
		}

		/// <summary>
		/// The collection of default calendar exceptions.
		/// </summary>
		[C1Category("Schedule")]
		[C1Description("RenvaLin.CalendarExceptions", "The collection of default calendar exceptions.")]
		[Editor("C1.Win.GanttView.Design.CalendarExceptionCollectionEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CalendarExceptionCollection CalendarExceptions
		{
			get { return _schedule.CalendarExceptions;}
		}

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeCalendarExceptions()
        {
            // An empty exception collection is not written out.
            return this.CalendarExceptions.Count > 0;
        }

        /// <summary>
        /// The group definition.
        /// </summary>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GroupDefinition GroupDefinition
		{
			get
			{ 
                // Created on first access, so the handlers are attached exactly once per instance.
                if (_groupDefinition == null)
                {
                    _groupDefinition = new GroupDefinition();
					_groupDefinition.MaintainHierarchyChanged += new EventHandler(GroupDefinition_MaintainHierarchyChanged);
					_groupDefinition.Items.ListChanged += new EventHandler(GroupDefinition_ListChanged);
                }
                return _groupDefinition;
            }
        }

        /// <summary>
        /// The filtering definition.
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FilterDefinition FilterDefinition
		{
			get
			{
				// Created on first access and bound to this control. The change handler is
				// attached only at creation.
				if (_filterDefinition == null)
				{
					_filterDefinition = new FilterDefinition(this);
					_filterDefinition.ShowRelatedSummaryRowsChanged += new EventHandler(FilterDefinition_ShowRelatedSummaryRowsChanged);
				}
				return _filterDefinition;
			}
		}

		/// <summary>
		/// Gets the RenvaLin control options.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RenvaLin.Options", "Gets RenvaLin options.")]
		[TypeConverter(typeof(Options.OptionsTypeConverter))]
		[XmlElement("options")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Options Options
		{
			get { return _options; }
		}

		/// <summary>
		/// Writes out Options only when some property with a non-null DefaultValue differs from
		/// that default. Properties with no DefaultValue, or a null one, never cause serialization.
		/// </summary>
		private bool ShouldSerializeOptions()
		{
			PropertyDescriptorCollection propDesc = TypeDescriptor.GetProperties(this.Options);

			foreach (PropertyDescriptor dp in propDesc)
			{
				DefaultValueAttribute attr = (DefaultValueAttribute)dp.Attributes[typeof(DefaultValueAttribute)];
				if (attr != null)
				{
					if (attr.Value != null && !attr.Value.Equals(dp.GetValue(_options)))
					{
						return true;
					}
				}
			}

			return false;
		}

		#endregion

		#region Control overrides
		/// <summary>
		/// Gets or sets the font for the control
		/// </summary>
		public override Font Font
		{
			// A null _font falls back to the inherited font, so clearing it restores the ambient
			// or theme font.
			get { return _font ?? base.Font; }
			set
			{
				// OnFontChanged is raised only on a real change, using Equals so that two equal
				// fonts count as the same.
				if (!Equals(_font, value))
				{
					_font = value;
					this.OnFontChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Overrides the ResetFont. Resets the font to the theme default font
		/// </summary>
		public override void ResetFont()
		{
			base.ResetFont();
			// With a theme applied, a reset restores the theme's font, not the inherited one.
			this.Font = ThemeApplied ? _themedFont : null;
		}

		/// <summary>
		/// Indicates whether the font should be serialized
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeFont()
		{
			// With a theme applied, only a font that differs from the theme font is written out.
			// Without a theme, any explicit font is written out.
			if (ThemeApplied)
			{
				return !Equals(_font, _themedFont);
			}
			return _font != null;
		}

		#region Hidden inherited properties

		/// <summary>
		/// Hides the inherited AllowDrop property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AllowDrop
		{
			get { return base.AllowDrop; }
			set { base.AllowDrop = value; }
		}

		/// <summary>
		/// Hides the inherited AutoValidate property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override AutoValidate AutoValidate
		{
			get { return base.AutoValidate; }
			set { base.AutoValidate = value; }
		}

		/// <summary>
		/// Hides the inherited RightToLeft property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override RightToLeft RightToLeft
		{
			get { return base.RightToLeft; }
			// The setter ignores assignments, so right-to-left layout cannot be changed through
			// this control.
			set { }
		}

		/// <summary>
		/// Hides the inherited ContextMenuStrip property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override ContextMenuStrip ContextMenuStrip
		{
			get { return base.ContextMenuStrip; }
			// Assignments are ignored, so no context menu strip can be attached through this
			// property.
			set { }
		}

		/// <summary>
		/// Hides the inherited AutoSize property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AutoSize
		{
			get { return base.AutoSize; }
			// Assignments are ignored, so auto-sizing stays at the inherited value.
			set { }
		}

		/// <summary>
		/// Hides the inherited AutoSizeMode property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new AutoSizeMode AutoSizeMode
		{
			get { return base.AutoSizeMode; }
			// This hides the base member with new rather than overriding it, and assignments are
			// ignored.
			set { }
		}

		/// <summary>
		/// Hides the inherited AutoScroll property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AutoScroll
		{
            // Always reports false and ignores assignments. Scrolling is left to the inner grid
            // and chart.
            get { return false; }
			set { }
		}
		#endregion
		#endregion
	}
}
