/*
 * A Windows Forms month calendar control that hosts a CalendarElement and passes its display
 * settings through to it. It can also be linked to a C1Schedule so that selections and bolded
 * dates flow both ways. Calendar selections reach the schedule through UpdateScheduleSelection,
 * which is put off until mouse-up while the left button is held on the focused control. Schedule
 * selection and bolded-date changes come back through handlers attached in Subscribe. Subscribe
 * and Unsubscribe bracket every change of Schedule, and the _initialized flag, cleared by
 * BeginInit and set by Initialize or EndInit, gates Refresh and size coercion. Dropping an
 * appointment on a day moves it within the linked schedule.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using C1.Win.Schedule.Localization;
using C1.Win.Schedule.UI;
using C1.Framework;
using C1.Schedule;
using C1.Win.Themes.Shared;
using C1.Util.Licensing;

using Microsoft.Win32;

namespace C1.Win.Schedule
{
	/// <summary>
	/// Represents a fully-functional Outlook-style calendar for displaying appointments.
	/// </summary>
	[LicenseProvider(typeof(LicenseProvider))]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(C1Calendar), "C1Calendar.png")]
	[C1Description("C1Calendar", "Represents a fully-functional Outlook-style calendar.")]
	[Designer("C1.Win.Schedule.Design.C1CalendarDesigner, C1.Win.Schedule.6.Design, Version=6.0.20223.584")]
    public class C1Calendar : XView, ISupportInitialize, IC1ThemeControl
	{
		#region ** Fields
		/// <summary>
		/// Upper limit applied to MaxSelectionCount whenever a schedule is linked; also the
		/// starting value of each instance's _maxSelectionCount.
		/// </summary>
		internal static int MaxScheduleSelectionCount = 70;
        /// <summary>
        /// Size returned by DefaultSize until the calendar element has measured its content
        /// (_maxWidth still 0).
        /// </summary>
        private static Size DEFAULT_SIZE = new Size(200, 180);
		/// <summary>
		/// Font in effect before the latest FontChanged; OnFontChanged passes its size as the old
		/// size when rescaling the theme base font.
		/// </summary>
		private Font _curFont;

		/// <summary>
		/// False while between BeginInit and EndInit or before Initialize finishes; Refresh does
		/// nothing then, and size coercion applies the DefaultSize minimum only when this is true
		/// or the requested size is 0.
		/// </summary>
		internal bool _initialized;

		private C1Schedule	_schedule;

		private CalendarElement _calendar;
		/// <summary>
		/// Visual style last applied; the VisualStyle setter compares against it to skip reapplying
		/// the same style.
		/// </summary>
		private VisualStyle _themeStyle;
		/// <summary>
		/// Static, so the result of license validation is shared by every instance of the control.
		/// </summary>
		private static object _licInfo;

		/// <summary>
		/// Set when a selection change arrives while the focused control has the left button down;
		/// OnMouseUp then raises SelectionChanged once and clears it.
		/// </summary>
		private bool _needSelectionChangedEvent;
		/// <summary>
		/// Reentrancy guard for SystemEvents_TimeChanged.
		/// </summary>
		private bool _isInChange = false;

		private int _maxSelectionCount = MaxScheduleSelectionCount;

		/// <summary>
		/// Kept between 1 and 12 by the DropDownMonthCount setter.
		/// </summary>
		private int _DropDownMonthCount = 9;
		/// <summary>
		/// True when the current custom theme was built by ThemeChanged(object) from a theme
		/// controller; ShouldSerializeTheme then skips persisting it.
		/// </summary>
		private bool _themeControllerTheme;
		#endregion

		#region ** Events
		/// <summary>
		/// Fired when the range of selected days is changed.
		/// </summary>
		[C1Description("SelectionChanged", "Fired when the range of selected days is changed.")]
		[C1Category("Selection")]
		public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
		/// <summary>
		/// Fired before the day tooltip is shown.
		/// </summary>
		[C1Description("BeforeDayTooltipShow", "Fired before the day tooltip is shown.")]
		[C1Category("UI")]
		public event EventHandler<BeforeDayTooltipShowEventArgs> BeforeDayTooltipShow;

		/// <summary>
		/// Raises BeforeDayTooltipShow with the given args only if a handler is attached; otherwise
		/// does nothing.
		/// </summary>
		internal void OnBeforeDayTooltipShow(BeforeDayTooltipShowEventArgs args)
		{
			if (BeforeDayTooltipShow != null)
			{
				BeforeDayTooltipShow(this, args);
			}
		}
		/// <summary>
		/// Fired before the day is formatted.
		/// </summary>
		[C1Description("BeforeDayFormat", "Fired before the day is formatted.")]
		[C1Category("UI")]
		public event EventHandler<BeforeDayFormatEventArgs> BeforeDayFormat;

		/// <summary>
		/// Raises BeforeDayFormat with the given args only if a handler is attached; otherwise does
		/// nothing.
		/// </summary>
		internal void OnBeforeDayFormat(BeforeDayFormatEventArgs args)
		{
			if (BeforeDayFormat != null)
			{
				BeforeDayFormat(this, args);
			}
		}

		#endregion 

		#region ** Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="C1Calendar"/> class.
		/// </summary>
		public C1Calendar()
		{
			// Validation runs only while the shared _licInfo is still null, so later instances
			// skip it; the lock serializes concurrent validation calls.
			if (_licInfo == null)
			{
				lock (typeof(C1Calendar))
				{
					_licInfo = ProviderInfo.Validate(typeof(C1Calendar), this);
				}
			}
			Initialize();
		}
		#endregion 

		#region ** Initialization Functions

		/// <summary>
		/// Default initialization of the control. Member fields are initialized in here.
		/// </summary>
		private void Initialize()
		{
            BorderStyle = BorderStyle.None;
			AutoSizeElement = AutoSizeElement.Both;
			ShowToolTips = true;

			_themeStyle = C1.Win.Schedule.UI.VisualStyle.System;

			// The element must exist before RefreshVisualStyle, which reads _calendar.Theme and
			// replaces it with the theme for _themeStyle, attaching Theme_ThemeChanged to the new
			// theme.
			_calendar = new CalendarElement(UI.CalendarTheme.System, this);

			RefreshVisualStyle(_themeStyle);

			// Selection changes inside the element go through _calendar_SelectionChanged, which
			// syncs the linked schedule and raises this control's SelectionChanged.
			_calendar.SelectionChanged += _calendar_SelectionChanged;

			Element = _calendar;
			Element.SetDirty(true);

			// disable the scrollbars
			ScrollBars = ScrollBars.None;

			// SystemEvents.TimeChanged is a static event, so Dispose must remove this handler or
			// the static event keeps the control reachable.
			Microsoft.Win32.SystemEvents.TimeChanged += SystemEvents_TimeChanged;
			
			// Schedule is still null here, so this only attaches CalendarInfo_PropertyChanged.
			Subscribe();

			_curFont = Font;

			// Set last; until now Refresh was a no-op and GetPreferredWidth/Height skipped the
			// DefaultSize minimum unless the size was 0.
			_initialized = true;
		}

		/// <summary>
		/// Reacts to changes in the current theme object. A locked theme is first swapped for a
		/// Custom clone through RefreshVisualStyle. _themeStyle is then aligned with the theme's
		/// own VisualStyle, the tooltip look is refreshed and the control repaints.
		/// </summary>
		private void Theme_ThemeChanged(object sender, PropertyChangedEventArgs e)
		{
			if (Theme.Locked)
			{
				RefreshVisualStyle(UI.VisualStyle.Custom);
			}
			if (VisualStyle != _calendar.Theme.VisualStyle)
			{
				_themeStyle = _calendar.Theme.VisualStyle;
			}
			UpdateToolTipStyle();
			Refresh();
		}

		/// <summary>
		/// Copies the theme's tooltip gradient and rounded-corner settings onto the inner tooltip,
		/// which draws day tooltips.
		/// </summary>
		private void UpdateToolTipStyle()
		{
			InnerTooltip.BackgroundGradient = _calendar.Theme.ToolTipBackgroundGradient;
			InnerTooltip.RoundedCorners = _calendar.Theme.ToolTipRoundedCorners;
		}
		#endregion 

		#region ** properties
		#region ** Behavior
		/// <summary>
		/// Gets or sets the C1Schedule control which the control is associated with.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("Calendar.Schedule", "The reference to the C1Schedule control associated with the C1Calendar control.")]
		[DefaultValue(null)]
		public C1Schedule Schedule
		{
			get { return _schedule; }
			set
			{
				// Assigning the same schedule again does nothing, so handlers are not detached and
				// reattached needlessly.
				if (_schedule == value)
					return;

				// Detaches from the old schedule and from the current CalendarInfo before either
				// is replaced; Subscribe at the end reattaches to the new ones.
				Unsubscribe();

				if (_schedule != null)
				{
					_calendar.CalendarInfo = null;
				}

				// Cleared for both a new schedule and null, so bolded days from the old schedule
				// never linger.
				_calendar._boldedDates.Clear();
				_schedule = value;

				if (_schedule != null)
				{
					// The element shares the schedule's CalendarInfo and bolded list, and takes
					// over its current selection.
					_calendar.CalendarInfo = _schedule.CalendarInfo;
					_calendar.BoldedDates = _schedule.BoldedDates.Items;
					this.SelectedDates = _schedule.SelectedDates;

					Refresh();
				}
				// Runs after _schedule is assigned so the handlers attach to the new schedule, or
				// only to CalendarInfo when it is null.
				Subscribe();
			}
		}

		[Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		protected internal bool ShouldSerializeCalendarInfo()
		{
			// CalendarInfo is persisted only when no schedule is linked; otherwise the element
			// uses the schedule's CalendarInfo.
			return this.Schedule == null;
		}

		/// <summary>
		/// Gets the CalendarInfo object which used by component to display days, weeks and weekend days.
		/// </summary>
		[C1Category("Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("CalendarInfo", "The CalendarInfo object.")]
		public CalendarInfo CalendarInfo
		{
			get
			{
				return _calendar.CalendarInfo;
			}
		}
		
		/// <summary>
        /// Indicates whether control displays navigation buttons in the month header.
		/// </summary>
		[C1Category("Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("Calendar.ShowNavigationButtons", "Indicates whether control displays navigation buttons in the month header.")]
		[DefaultValue(true)]
		public bool ShowNavigationButtons
		{
			get
			{
				return _calendar.ShowButtons;
			}
			set
			{
                _calendar.ShowButtons = value;
			}
		}
		/// <summary>
		/// Indicates whether control displays week numbers to the left 
		/// of each row of days.
		/// </summary>
		[C1Category("Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("Calendar.ShowWeekNumbers", "Indicates whether control displays week numbers to the left of each row of days.")]
		[DefaultValue(true)]
		public bool ShowWeekNumbers
		{
			get
			{
				return _calendar.ShowWeekNumbers;
			}
			set
			{
				_calendar.ShowWeekNumbers = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of days that can be selected in the control.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("Calendar.MaxSelectionCount", "Gets or sets the maximum number of days that can be selected in the control.")]
		[DefaultValue(42)]
		public int MaxSelectionCount
		{
			get
			{
				// With a schedule linked, the result is capped: a stored 100 reads back as 70,
				// while without a schedule it reads back as 100. The setter always stores the raw
				// value.
				if (_schedule != null)
				{
					return Math.Min(_maxSelectionCount, MaxScheduleSelectionCount);
				}
				else
				{
					return _maxSelectionCount;
				}
			}
			set
			{
				// Values below 1 throw; assigning the current value skips the refresh.
				if (value < 1)
					throw new ArgumentException(Strings.C1Schedule.Exceptions.ValueLessThan1);

				if (_maxSelectionCount != value)
				{
					_maxSelectionCount = value;

					Refresh();
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of items in dropdown month/year selectors.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("Calendar.DropDownMonthCount", "Gets or sets the number of items in dropdown month/year selectors.")]
		[DefaultValue(9)]
		public int DropDownMonthCount
		{
			get
			{
				return _DropDownMonthCount;
			}
			set
			{
				// Out-of-range values are clamped rather than rejected: 0 becomes 1 and 20 becomes
				// 12.
				if (value < 1)
				{
					value = 1;
				}
				if (value > 12)
				{
					value = 12;
				}
				if (_DropDownMonthCount != value)
				{
					_DropDownMonthCount = value;

					Refresh();
				}
			}
		}

		#endregion 

		#region ** Appearance
		/// <summary>
		/// Gets or sets the maximum number of months to display in control.
		/// </summary>
		[C1Category("Appearance")]
		[DefaultValue(1)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("Calendar.CalendarDimensions", "Gets or sets the maximum number of months to display in control.")]
		public int CalendarDimensions
		{
			get
			{
				return _calendar.Dimensions;
			}
			set
			{
				_calendar.Dimensions = value;
			}
		}

		/// <summary>
		/// Gets or sets the current month display offset.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Calendar.CurrentMonthDisplayOffset", "Gets or sets the current month display offset.")]
		[DefaultValue(0)]
		public int CurrentMonthDisplayOffset
		{
			get
			{
				return _calendar.CurrentMonthDisplayOffset;
			}
			set
			{
				_calendar.CurrentMonthDisplayOffset = value;
			}
		}

		/// <summary>
		/// The Theme object determining the control appearance.
		/// </summary>
		[C1Category("Appearance")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[ParenthesizePropertyName(true)]
		[C1Description("Theme", "The Theme object determining the control appearance.")]
		public UI.CalendarTheme Theme
		{
			get
			{
				return _calendar.Theme;
			}
			set
			{
				// Assigning the current theme object does nothing.
				if (_calendar.Theme != value)
				{
					// Detaches from the outgoing theme so it no longer repaints this control.
					_calendar.Theme.ThemeChanged -= Theme_ThemeChanged;
					if (value != null)
					{
						// The new theme's VisualStyle becomes _themeStyle, and the handler is
						// attached so later edits to the theme repaint the control.
						_calendar.Theme = value;
						UpdateToolTip();
						_themeStyle = Theme.VisualStyle;
						_calendar.Theme.ThemeChanged += Theme_ThemeChanged;
					}
					else
					{
						// A null theme falls back to the System style; ResetVisualStyle attaches
						// the handler to that theme itself.
						ResetVisualStyle();
					}
				}
			}
		}
	
		#endregion

		#region ** misc
		/// <summary>
		/// Gets or sets the array of selected dates.
		/// </summary>
		[C1Category("Misc")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Calendar.SelectedDates", "An array of selected dates.")]
		public DateTime[] SelectedDates
		{
			get
			{
				// Returns a new array, so changing it does not affect the element's selection.
				return _calendar.SelectedDates.ToArray();
			}
			set
			{				
				// Copies the given array into a new list, so later edits to the caller's array are
				// not seen; a null array makes the List constructor throw.
				_calendar.SelectedDates = new List<DateTime>(value);
			}
		}

		/// <summary>
		/// Gets or sets bolded dates in calendar (displayed in bold).
		/// </summary>
		[C1Category("Misc")]
		[Browsable(false)]
		[C1Description("Calendar.BoldedDates", "An array of bolded dates.")]
		public DateTime[] BoldedDates
		{
			get
			{
				return _calendar.BoldedDates.ToArray();
			}
			set
			{
				// Copies the given dates into a new list for the element, as SelectedDates does.
				_calendar.BoldedDates = new List<DateTime>(value);
			}
		}
		#endregion

		#region ** internal

		/// <summary>
		/// Occurs when display range changed.
		/// </summary>
		[C1Description("DisplayRangeChanged", "Occurs when display range changed.")]
		[C1Category("UI")]
		public new event DateRangeEventHandler DisplayRangeChanged;

		/// <summary>
		/// Raises this class's DisplayRangeChanged; because the event is declared with new,
		/// handlers attached through a base-type reference go to the inherited event instead.
		/// </summary>
		internal void OnDisplayRangeChanged(DateRangeEventArgs e)
		{
			if (DisplayRangeChanged != null)
				DisplayRangeChanged(this, e);
		}
		#endregion ** internal

		/// <summary>
		/// Don't support BackColor property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			// Forwards to the base control; the override exists only to hide the property from the
			// property grid and from designer serialization, like the next four.
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		/// <summary>
		/// Don't support BackgroundImage property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image BackgroundImage
		{
			get { return base.BackgroundImage; }
			set { base.BackgroundImage = value; }
		}

		/// <summary>
		/// Don't support BackgroundImageLayout property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ImageLayout BackgroundImageLayout
		{
			get { return base.BackgroundImageLayout; }
			set { base.BackgroundImageLayout = value; }
		}

		/// <summary>
		/// Don't support Font property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Font Font
		{
			get { return base.Font; }
			set { base.Font = value; }
		}

		/// <summary>
		/// Don't support ForeColor property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}

		/// <summary>
		/// Don't support ScrollBars property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[C1Category("Layout")]
		[C1Description("ScrollBars", "Gets or sets which scroll bars should appear on the control.")]
		[DefaultValue(ScrollBars.None)]
		public override ScrollBars ScrollBars
		{
			// Always reports None and ignores assignments, including the one in Initialize.
			get { return ScrollBars.None; }
			set { }
		}

        #endregion

        #region ** Theme
        internal UI.VisualStyle VisualStyle
        {
            get
            {
                return _themeStyle;
            }
            // Applies the style through RefreshVisualStyle, then reads back the style the
            // resulting theme reports.
            set
            {
                if (_themeStyle != value)
                {
					RefreshVisualStyle(value);
                    _themeStyle = _calendar.Theme.VisualStyle;
                }
            }
        }
        /// <summary>
        /// Public read access to the same value as the internal VisualStyle property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UI.VisualStyle GetVisualStyle()
        {
            return _themeStyle;
        }
        #endregion

		/// <summary>
		/// Gets or sets a value indicating whether the control can be laid out from right to left.
		/// </summary>
		[C1Description("Calendar.RightToLeftLayout", "Gets or sets a value indicating whether the control can be laid out from right to left.")]
		[C1Category("Appearance")]
		[DefaultValue(false)]
		public virtual bool RightToLeftLayout
		{
			get { return _calendar.RightToLeftLayout; }
			set { _calendar.RightToLeftLayout = value; }
		}

		#region ** Theme
		public void ResetVisualStyle()
		{
			// Restores the System style and its theme.
			_themeStyle = VisualStyle.System;
			RefreshVisualStyle(_themeStyle);
		}

		public void ResetTheme()
		{
			ResetVisualStyle();
		}

		[Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		protected internal bool ShouldSerializeTheme()
		{
			// Only custom themes are persisted, and not when a theme controller supplied them;
			// built-in styles are re-created from the style alone.
			return VisualStyle == VisualStyle.Custom && !_themeControllerTheme;
		}

		/// <summary>
		/// Moves the ThemeChanged handler from the old theme to the new one. Custom makes a private
		/// clone of the current theme so its settings are kept but can be edited; any other style
		/// loads that style's theme through GetTheme.
		/// </summary>
		private void RefreshVisualStyle(VisualStyle value)
		{
			var oldTheme = _calendar.Theme;
			if (oldTheme != null)
			{
				oldTheme.ThemeChanged -= Theme_ThemeChanged;
			}
			if (value == VisualStyle.Custom)
			{
				_calendar.Theme = _calendar.Theme.Clone();
			}
			else
			{
				_calendar.Theme = UI.CalendarTheme.GetTheme(value);
			}
			_calendar.Theme.ThemeChanged += Theme_ThemeChanged;
		}
		#endregion

		#region ** Public
		/// <summary>
		/// Gets the SelectionRange object that starts on the start date and ends on the end 
		/// of visible/hidden calendar page.
		/// </summary>
		/// <param name="visible">Indicates whether displayed (not hidden) part of calendar page is used.</param>
		/// <returns>A date object that represents end of visible/hidden calendar page.</returns>
		public SelectionRange GetDisplayRange(bool visible)
		{
			return _calendar.GetDisplayRange(visible);
		}
		#endregion

		#region ** OnSizeChanged

		/// <summary>
		/// Only a dimension that actually changed is coerced. It is clamped to the system's maximum
		/// window track size, then passed through GetPreferredWidth or GetPreferredHeight; an
		/// unchanged dimension passes through as given.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			Rectangle oldBounds = this.Bounds;
			Size maxSize = SystemInformation.MaxWindowTrackSize;

			if (width != oldBounds.Width)
			{
				if (width > maxSize.Width)
					width = maxSize.Width;
				width = GetPreferredWidth(width);
			}

			if (height != oldBounds.Height)
			{
				if (height > maxSize.Height)
					height = maxSize.Height;
				height = GetPreferredHeight(height);
			}

			base.SetBoundsCore(x, y, width, height, specified);
		}

		/// <summary>
		/// Applies MinimumSize, then the content-based DefaultSize, then MaximumSize last so the
		/// maximum wins. Example: 100 with no minimum, initialized, DefaultSize height 180 and
		/// MaximumSize height 150 gives 100 → 180 → 150.
		/// </summary>
		private int GetPreferredHeight(int height)
		{
			if (MinimumSize.Height > 0)
				height = Math.Max(height, MinimumSize.Height);

			if ((_initialized) || (height == 0))
				height = Math.Max(height, DefaultSize.Height);

			if (MaximumSize.Height > 0)
				if (height > MaximumSize.Height)
					height = MaximumSize.Height;

			return height;
		}

		/// <summary>
		/// Same rules as GetPreferredHeight along the width: minimum, then DefaultSize when
		/// initialized or 0, then maximum last.
		/// </summary>
		private int GetPreferredWidth(int width)
		{
			if (MinimumSize.Width > 0)
				width = Math.Max(width, MinimumSize.Width);

			if ((_initialized) || (width == 0))
				width = Math.Max(width, DefaultSize.Width);

			if (MaximumSize.Width > 0)
				if (width > MaximumSize.Width)
					width = MaximumSize.Width;

			return width;
		}
		#endregion ** OnSizeChanged

		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged(e);
			// Passes the new RightToLeft value to the element so its layout follows the control.
			_calendar.UpdateRightToLeft(this.RightToLeft);
		}

		/// <summary>
		/// Handles FontChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnFontChanged(EventArgs e)
		{
			// Must run before _curFont is overwritten, since the old font size is the scaling
			// baseline for the theme's base font.
			if (_curFont != null && Font != null)
				Theme.ScaleBaseFont(_curFont.Size, Font.Size);
			_curFont = Font;

			base.OnFontChanged(e);
			this.Refresh();
		}

		/// <summary>
		/// Reading this invalidates the element; once the element has measured itself (_maxWidth
		/// &gt; 0), the result is that measured content size plus the theme's common border.
		/// _calendar can be null when the property is read before Initialize runs.
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				if (_calendar != null)
				{
					_calendar.Invalidate();
					if (_calendar._maxWidth > 0)
					{
						var border = Theme.Common.Border;
						return new Size(_calendar._maxWidth + border.Width, _calendar._maxHeight + border.Height);
					}
				}
				return DEFAULT_SIZE;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override BorderStyle BorderStyle
		{
			get
			{
				return base.BorderStyle;
			}
			// Assignments are ignored, so the control always keeps the base BorderStyle.
			set
			{
				// Calendar does not support border
			}
		}

		/// <summary>
		/// Releases the unmanaged resources used by the control and its child controls 
		/// and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Detaches from the theme and from the schedule and CalendarInfo events, then removes
			// the static TimeChanged handler so the control can be collected.
			if (_calendar != null)
			{
				if (_calendar.Theme != null)
				{
					_calendar.Theme.ThemeChanged -= Theme_ThemeChanged;
					_calendar.Theme = null;
				}
				Unsubscribe();
			}
			Microsoft.Win32.SystemEvents.TimeChanged -= SystemEvents_TimeChanged;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Causes the control to redisplay itself.
		/// </summary>
		public override void Refresh()
		{
			// Does nothing until initialization completes; the element refreshes first so the base
			// repaint uses its updated layout.
			if (_initialized)
			{
				_calendar.Refresh();
				base.Refresh();
			}
		}

		/// <summary>
		/// Raises the MouseWheel event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			// Skips wheel events that a handler already marked as handled, and forwards only those
			// whose pointer lies inside the client area.
			if (!(e is HandledMouseEventArgs) || !((HandledMouseEventArgs)e).Handled)
			{
				if (ClientRectangle.Contains(e.Location))
				{
					_calendar.HandleMouseWheel(e);
				}
			}
		}

		/// <summary>
		/// Raises the ParentChanged event.
		/// </summary>
		/// <param name="e">An EventArgs containing event information.</param>
		protected override void OnParentChanged(EventArgs e)
		{
			// In the designer, an element that has not measured yet (_maxHeight 0) is refreshed
			// when the control gets a parent, so it takes on its real size.
			if (DesignMode && _calendar != null && _calendar._maxHeight == 0)
			{
				Refresh();
			}

			base.OnParentChanged(e);
		}

		/// <summary>
		/// Raises the <see cref="DragDrop"/> event.
		/// </summary>
		/// <param name="drgevent">A <see cref="DragEventArgs"/> that contains the event data.</param>
		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			// Drop is handled only for a valid appointment with a linked schedule and a Copy or
			// Move effect; other drops raise no DragDrop event.
			if (Schedule != null && Schedule.IsValidAppointment(drgevent.Data))
			{
				if (drgevent.Effect == DragDropEffects.Copy || drgevent.Effect == DragDropEffects.Move)
				{
					Appointment src = (Appointment)drgevent.Data.GetData(typeof(Appointment));
					Element el = _calendar.HitTest(_calendar.PointToClient(new Point(drgevent.X, drgevent.Y)));
					if (el != null)
					{
						// The hit element may be a child of a day cell, so the parent chain is
						// searched for the day.
						CalendarDayElement de = el as CalendarDayElement
							?? el.GetParentOfType(typeof(CalendarDayElement)) as CalendarDayElement;
						// Only days within CalendarInfo's FirstDate..LastDate range accept drops.
						if (de != null && de.Day >= CalendarInfo.FirstDate && de.Day <= CalendarInfo.LastDate)
						{
							AppointmentCollection coll = ((C1ScheduleStorage)Schedule.DataStorage).AppointmentStorage.Appointments;

							// collChanged is true when the appointment does not belong to the
							// schedule's storage collection, so it has to be moved into it.
							bool collChanged = src.ParentCollection != coll;
							var srcParent = src.ParentCollection;
							if (collChanged && src.ParentCollection != null)
							{
								src.ParentCollection.Remove(src);
							}
							// Keeps the time of day and changes only the date: an appointment
							// starting at 10:30 dropped on another day starts at 10:30 on that
							// day.
							src.Start = de.Day.Add(src.Start.TimeOfDay);
							CancelAppointmentEventArgs e = new CancelAppointmentEventArgs(src);
							// Handlers may cancel the drop through e.Cancel.
							Schedule.OnBeforeAppointmentDrop(this, e, null, true, false);
							if (e.Cancel)
							{
								// On cancel, edits are rolled back, the appointment is returned to
								// its original collection, listeners are notified and the effect
								// becomes None.
								src.CancelEdit();
								if (collChanged && srcParent != null)
								{
									srcParent.Add(src);
								}
                                Schedule.InternalOnAppointmentChanged(this, new AppointmentEventArgs(src));
								drgevent.Effect = DragDropEffects.None;
								return;
							}
							else
							{
								// On acceptance, an appointment from another collection is added
								// to the storage collection, and EndEdit commits the new start.
								if (collChanged)
								{
									src.InvalidateProperties();
									coll.Add(src);
								}
								src.EndEdit();
							}
							// After a successful drop the schedule navigates to the drop day.
							Schedule.GoToDate(de.Day);
							drgevent.Effect = DragDropEffects.Move;
						}
					}
					base.OnDragDrop(drgevent);
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="DragOver"/> event.
		/// </summary>
		/// <param name="drgevent">A <see cref="DragEventArgs"/> that contains the event data.</param>
		protected override void OnDragOver(DragEventArgs drgevent)
		{
			// The base DragOver event is raised only when GetDrgEvent finds a valid appointment
			// for the linked schedule.
			if (GetDrgEvent(drgevent))
			{
				base.OnDragOver(drgevent);
			}
		}

		/// <summary>
		/// Raises the <see cref="DragEnter"/> event.
		/// </summary>
		/// <param name="drgevent">A <see cref="DragEventArgs"/> that contains the event data.</param>
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			// The base DragEnter event is raised under the same condition as DragOver.
			if (GetDrgEvent(drgevent))
			{
				base.OnDragEnter(drgevent);
			}
		}

		/// <summary>
		/// Starts from None and offers Copy in preference to Move, only over a day within the
		/// CalendarInfo range. It returns true for any valid appointment even when the pointer is
		/// not over such a day, in which case the effect stays None.
		/// </summary>
		private bool GetDrgEvent(DragEventArgs drgevent)
		{
			// Initial state
			drgevent.Effect = DragDropEffects.None;

			if (Schedule != null && Schedule.IsValidAppointment(drgevent.Data))
			{
				Element el = _calendar.HitTest(_calendar.PointToClient(new Point(drgevent.X, drgevent.Y)));
				if (el != null)
				{
					CalendarDayElement de = el as CalendarDayElement
						?? el.GetParentOfType(typeof(CalendarDayElement)) as CalendarDayElement;
					if (de != null && de.Day >= CalendarInfo.FirstDate && de.Day <= CalendarInfo.LastDate)
					{
						if ((drgevent.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
						{
							drgevent.Effect = DragDropEffects.Copy;
						}
						else if ((drgevent.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
						{
							drgevent.Effect = DragDropEffects.Move;
						}
					}
				}
				return true;
			}

			return false;
		}

		private void _calendar_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// While the focused control has the left button down, the selection is still being
			// dragged, so syncing and the event are put off until OnMouseUp.
			if (!Focused || (MouseButtons & MouseButtons.Left)==0)
			{
				UpdateScheduleSelection();
				if (SelectionChanged != null)
				{
					SelectionChanged(this, e);
				}
			}
			else
			{
				_needSelectionChangedEvent = true;
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// Runs on every mouse-up, so a selection finished by dragging always reaches the
			// schedule.
			UpdateScheduleSelection();

			if (_needSelectionChangedEvent && SelectionChanged != null)
			{
				// A deferred event carries the current SelectedDates, not the args of the change
				// that set the flag.
				SelectionChangedEventArgs scargs = new SelectionChangedEventArgs(SelectedDates);
				SelectionChanged(this, scargs);
			}
			_needSelectionChangedEvent = false;
		}

		/// <summary>
		/// Pushes the calendar selection to the linked schedule only if it differs element by
		/// element; with no schedule or an empty selection nothing happens.
		/// </summary>
		private void UpdateScheduleSelection()
		{
			DateTime[] curSelection = SelectedDates;

			if (_schedule != null && curSelection.Length != 0)
			{
				bool selectionChanged = false;

				if (curSelection.Length != _schedule.SelectedDates.Length)
					selectionChanged = true;
				else
				{
					for (int i = curSelection.Length - 1; i >= 0; i--)
						if (curSelection[i] != _schedule.SelectedDates[i])
						{
							selectionChanged = true;
							break;
						}
				}

				if (selectionChanged)
				{
					// A single day in work-week view, or in week view with the Office2007 style,
					// is shown with GoToDate; any other single day, and every multi-day selection,
					// goes through ShowDates.
					if (curSelection.Length == 1)
						if (_schedule.ViewType == ScheduleViewEnum.WorkWeekView ||
							_schedule.ViewType == ScheduleViewEnum.WeekView &&
							_schedule.WeekViewStyle == WeekViewStyleEnum.Office2007)
						{
							_schedule.GoToDate(curSelection[0]);
						}
						else
						{
							_schedule.ShowDates(curSelection);
						}
					else
						_schedule.ShowDates(curSelection);

					// Takes the schedule's resulting selection back, since the schedule decides
					// which dates end up shown.
					SelectedDates = _schedule.SelectedDates;
				}
			}
		}

		/// <summary>
		/// At run time the control follows the schedule's selection and bolded dates; in the
		/// designer it only watches Disposed so a deleted schedule clears the reference.
		/// CalendarInfo is watched in both cases.
		/// </summary>
		private void Subscribe()
		{
			if (Schedule != null)
			{
				if (!DesignMode)
				{
					Schedule.SelectionChanged += _schedule_SelectionChanged;
					Schedule.BoldedDatesChanged += _schedule_BoldedDatesChanged;
				}
				else
				{
					Schedule.Disposed += _schedule_Disposed;
				}
			}
			CalendarInfo.PropertyChanged += CalendarInfo_PropertyChanged;
		}

		private void _schedule_Disposed(object sender, EventArgs e)
		{
			Schedule = null;
		}

		private void CalendarInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only these property changes cause a resync and refresh; other CalendarInfo changes
			// are ignored here.
			if (e.PropertyName == "WeekStart" || // need to recalculate days order
				e.PropertyName == "WorkDays" || // need to recalculate days order
				e.PropertyName == "CultureInfo" || // need to recalculate calendar sizes
				e.PropertyName == "FirstDate" || 
				e.PropertyName == "LastDate")
			{
				if (_schedule != null)
				{
					SelectedDates = _schedule.SelectedDates;
				}
				Refresh();
			}
		}

		private void _schedule_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Mirrors the schedule's new selection in the calendar.
			SelectedDates = e.Selection;
		}

		private void _schedule_BoldedDatesChanged(object sender, EventArgs e)
		{
			// Re-reads the schedule's bolded dates into the element.
			_calendar.BoldedDates = _schedule.BoldedDates.Items;
		}

		private void SystemEvents_TimeChanged(object sender, EventArgs e)
		{
			// Guards against reentry while the refresh below is running.
			if (_isInChange) return;

			_isInChange = true;

			// Clears cached culture data, both the shared culture and this CalendarInfo's culture,
			// so dates are computed afresh after a system time change.
			C1.Schedule.CalendarInfo.Culture.ClearCachedData();
			CalendarInfo.CultureInfo.ClearCachedData();
			Refresh();

			_isInChange = false;
		}

		/// <summary>
		/// Mirror of Subscribe. The run-time handlers are removed even in design mode, which is
		/// harmless because removing a handler that was never added does nothing.
		/// </summary>
		private void Unsubscribe()
		{
			CalendarInfo.PropertyChanged -= CalendarInfo_PropertyChanged;
			if (Schedule != null)
			{
				if (DesignMode)
				{
					Schedule.Disposed -= _schedule_Disposed;
				}
				Schedule.SelectionChanged -= _schedule_SelectionChanged;
				Schedule.BoldedDatesChanged -= _schedule_BoldedDatesChanged;
			}
		}

		#region ISupportInitialize Members

		public void BeginInit()
		{
			// Turns off refreshing and the DefaultSize minimum in size coercion until EndInit.
			_initialized = false;
		}

		public void EndInit()
		{
			// Re-enables refreshing and repaints once with every deferred property applied.
			_initialized = true;
			Refresh();
		}

		#endregion

		#region IC1ThemeControl Members
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object newTheme)
		{
			// Cleared first; it is set again only when a custom theme is built below.
			_themeControllerTheme = false;
			if (newTheme == null)
			{
				// A null theme restores the System style.
				VisualStyle = VisualStyle.System;
				return;
			}

			var theme = new C1ThemeProxy(newTheme);
			if (theme.HasValue("C1Schedule\\C1Calendar\\VisualStyle"))
			{
				var style = theme.GetEnum("C1Schedule\\C1Calendar\\VisualStyle", VisualStyle.Custom);
				// A theme that names a non-Custom style simply switches to that built-in style.
				if (style != VisualStyle.Custom)
				{
					VisualStyle = style;
					return;
				}
			}

			_themeControllerTheme = true;
			BeginUpdate();
			// Setting Default and then Custom makes the Custom clone start from the Default theme
			// rather than from whatever was active.
			VisualStyle = VisualStyle.Default;
			VisualStyle = VisualStyle.Custom;

			CalendarTheme css = Theme;

			// The theme's base font is used if present; otherwise the control font is reset and
			// used as the base font.
			if (theme.HasValue("C1Schedule\\C1Calendar\\Common\\BaseFont"))
			{
				css.BaseFont = theme.GetFont("C1Schedule\\C1Calendar\\Common\\BaseFont");
			}
			else
			{
				ResetFont();
				css.BaseFont = Font;
			}

			css.ToolTipBackgroundGradient = theme.GetEnum("C1Schedule\\C1Calendar\\Common\\ToolTipBackgroundGradient", C1.Win.SuperTooltip.BackgroundGradient.Ellipsoid);
			css.ToolTipRoundedCorners = theme.GetBool("C1Schedule\\C1Calendar\\Common\\ToolTipRoundedCorners", false);

			C1FrameworkHelper.ApplyStyle(theme, css.Common, "C1Schedule\\C1Calendar\\Common\\Common\\");
			css.ImagePrevious = theme.GetImage("C1Schedule\\C1Calendar\\NavButtons\\ImagePrevious", null);
			css.ImageNext = theme.GetImage("C1Schedule\\C1Calendar\\NavButtons\\ImageNext", null);
			// Navigation symbols change only when the theme string yields a character; otherwise
			// the clone's symbols are kept.
			char? symbol = Utils.GetCharFromString(theme.GetString("C1Schedule\\C1Calendar\\NavButtons\\SymbolPrevious", ""));
			if (symbol.HasValue)
			{
				css.SymbolPrevious = symbol.Value;
			}
			symbol = Utils.GetCharFromString(theme.GetString("C1Schedule\\C1Calendar\\NavButtons\\SymbolNext", ""));
			if (symbol.HasValue)
			{
				css.SymbolNext = symbol.Value;
			}
			C1FrameworkHelper.ApplyStyle(theme, css.Button, "C1Schedule\\C1Calendar\\NavButtons\\Button\\");
			C1FrameworkHelper.ApplyHotStyle(theme, css.Button, "C1Schedule\\C1Calendar\\NavButtons\\Button\\Hot\\");

			C1FrameworkHelper.ApplyStyle(theme, css.Header, "C1Schedule\\C1Calendar\\MonthHeader\\");
			C1FrameworkHelper.ApplyStyle(theme, css.DayHeader, "C1Schedule\\C1Calendar\\DayHeader\\");
			
			C1FrameworkHelper.ApplyStyle(theme, css.Day, "C1Schedule\\C1Calendar\\DayStyles\\Day\\");
			C1FrameworkHelper.ApplyStyle(theme, css.DaySelected, "C1Schedule\\C1Calendar\\DayStyles\\DaySelected\\");
			C1FrameworkHelper.ApplyStyle(theme, css.DaySelectedBold, "C1Schedule\\C1Calendar\\DayStyles\\DaySelectedBold\\");
			C1FrameworkHelper.ApplyStyle(theme, css.DayWeekend, "C1Schedule\\C1Calendar\\DayStyles\\DayWeekend\\");			
			C1FrameworkHelper.ApplyStyle(theme, css.DayToday, "C1Schedule\\C1Calendar\\DayStyles\\DayToday\\");
			C1FrameworkHelper.ApplyStyle(theme, css.DayBold, "C1Schedule\\C1Calendar\\DayStyles\\DayBold\\");
			C1FrameworkHelper.ApplyStyle(theme, css.DayTrail, "C1Schedule\\C1Calendar\\DayStyles\\DayTrail\\");

			// Ends the batch started by BeginUpdate, then repaints with the fully built theme.
			EndUpdate();
			Refresh();
		}
		#endregion
	}
}
