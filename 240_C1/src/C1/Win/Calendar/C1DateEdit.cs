using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Reflection;
using C1.Win.Calendar.DateEdit;
using C1.Framework;
using C1.Win.Calendar.Localization;
using C1.Util.Localization;
using C1.Win.Calendar.UI;
using C1.Win.Calendar.Accessibility;
using C1.Util.Licensing;
using System.Runtime.CompilerServices;
using SmartAssembly.Attributes;
using C1.Win.Input;
using C1.Win.Themes.Shared;
using C1.Win.Themes;
using C1.Win.Input.Base;
using C1.Win.Input.Base.Views;
using C1.Win.Input.Styles;

#if !MOBILE
using C1DescriptionAttribute = C1.Util.Localization.C1DescriptionAttribute;
using C1CategoryAttribute = C1.Util.Localization.C1CategoryAttribute;
using BaseStyle = C1.Win.Themes.BaseStyle;
using DropDownStyle = C1.Win.Input.DropDownStyle;
namespace C1.Win.Calendar
{
    #region Declarations

    #region Event arguments
    public class BeforeDayTooltipShowEventArgs : CancelEventArgs
    {
        internal BeforeDayTooltipShowEventArgs(DateTime day)
            : base()
        {
            this.Day = day;
        }


        public DateTime Day
        {
            get;
            private set;
        }

        public string Text
        {
            get;
            set;
        } = string.Empty;
    }

    public class DayFormattingEventArgs : EventArgs
    {
        public DayFormattingEventArgs(DateTime day, DayStyle dayStyle)
        {
            this.Day = day;
            this.DayStyle = dayStyle;
        }


        public DateTime Day
        {
            get;
            private set;
        }


        public DayStyle DayStyle
        {
            get;
            private set;
        }
    }

    #endregion

    #endregion

    #region DateEdit

    /// <summary>
    ///   Represents an editor with a drop-down calendar that enables to display and edit dates and/or times.
    ///   It provides DateEdit specific properties and methods for handling date and time data.
    /// </summary>
    [ToolboxItem(true), ToolboxBitmap(typeof(C1.Win.Calendar.C1DateEdit), "C1DateEdit.png")]
    [C1Description("C1DateEdit")]
    [Designer("C1.Win.Design.C1ControlDesigner")]
    [DefaultEvent("ValueChanged")]
    public class C1DateEdit : C1DropDownEditorBase, IDateEdit, IDateEditModel, IInputEditor, IEmbeddedEditor, C1.Win.Themes.Shared.IC1ThemeControl
    {
        #region Events

        /// <summary>
        /// Occurs when Clear button in drop-down calendar is clicked.
        /// </summary>
        [C1Description("C1DateEdit.ClearButtonClick")]
        [C1Category(Categories.Calendar)]
        public event EventHandler ClearButtonClick;
        /// <summary>
        /// Raises the <see cref="ClearButtonClick"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnClearButtonClick(EventArgs e)
        {
            if (ClearButtonClick != null)
            {
                ClearButtonClick(this, e);
            }
        }

        internal void OnClearButtonClick(object sender, EventArgs e)
        {
            OnClearButtonClick(e);
        }
        /// <summary>
        /// Occurs before the day tooltip is shown.
        /// </summary>
        [C1Description("C1CalendarView.BeforeDayTooltipShow")]
        [C1Category(Categories.Calendar)]
        public event EventHandler<BeforeDayTooltipShowEventArgs> BeforeDayTooltipShow;

        /// <summary>
        /// Raises the <see cref="BeforeDayTooltipShow"/> event.
        /// </summary>
        /// <param name="e">A <see cref="BeforeDayTooltipShowEventArgs"/> that contains the event data.</param>
        protected void OnBeforeDayTooltipShow(BeforeDayTooltipShowEventArgs e)
        {
            if (BeforeDayTooltipShow != null)
            {
                BeforeDayTooltipShow(this, e);
            }
        }

        internal void OnBeforeDayTooltipShow(object sender, BeforeDayTooltipShowEventArgs e)
        {
            OnBeforeDayTooltipShow(e);
        }
        /// <summary>
        /// Occurs when display range in drop-down calendar is changed.
        /// </summary>
        [C1Description("C1CalendarView.DisplayRangeChanged")]
        [C1Category(Categories.Calendar)]
        public event DateRangeEventHandler DisplayRangeChanged;
        /// <summary>
        /// Raises the <see cref="DisplayRangeChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="DateRangeEventArgs"/> that contains the event data.</param>
        protected void OnDisplayRangeChanged(DateRangeEventArgs e)
        {
            if (DisplayRangeChanged != null)
            {
                DisplayRangeChanged(this, e);
            }
        }

        internal void OnDisplayRangeChanged(object sender, DateRangeEventArgs e)
        {
            OnDisplayRangeChanged(e);
        }
        /// <summary>
        /// Occurs before applying styles to a day.
        /// </summary>
        [C1Description("C1CalendarView.DayFormatting")]
        [C1Category(Categories.Calendar)]
        public event EventHandler<DayFormattingEventArgs> DayFormatting;
        /// <summary>
        /// Raises the <see cref="DayFormatting"/> event.
        /// </summary>
        /// <param name="e">A <see cref="DayFormattingEventArgs"/> that contains the event data.</param>
        protected void OnDayFormatting(DayFormattingEventArgs e)
        {
            if (DayFormatting != null)
            {
                DayFormatting(this, e);
            }
        }

        internal void OnDayFormatting(object sender, DayFormattingEventArgs e)
        {
            OnDayFormatting(e);
        }        
        /// <summary>
        /// Occurs when Date in drop-down calendar is selected.
        /// </summary>
        [C1Description("C1DateEdit.DateValueSelected")]
        [C1Category(Categories.Calendar)]
        public event NullableDateTimeEventHandler DateValueSelected;
        /// <summary>
        /// Raises the <see cref="DateValueSelected"/> event.
        /// </summary>
        /// <param name="e">A <see cref="NullableDateTimeEventArgs"/> that contains the event data.</param>
        protected virtual void OnDateValueSelected(NullableDateTimeEventArgs e)
        {
            if (DateValueSelected != null)
            {
                DateValueSelected(this, e);
            }
        }

        internal void OnDateValueSelected(object sender, EventArgs e)
        {
            DateTime[] selectedValues = _calendar.SelectedDates;
            if (selectedValues != null && selectedValues.Length != 0)
            {
                OnDateValueSelected(new NullableDateTimeEventArgs(selectedValues[0], false));
            }
            else
            {
                OnDateValueSelected(new NullableDateTimeEventArgs(DateTime.Now, true));
            }
        }

        #endregion
        /// <summary>
        /// Initializes a new instance of the C1DateEdit class.
        /// </summary>
        public C1DateEdit()
            : base(new DateEditThemeProvider())
        {
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1DateEdit), this);
            Calendar = new CalendarSettings();
            _model = this;
            InitilizeView(_editorView = new DateEditorView());
            ApplyStyle();
            _editor = _editorView.GetTextBox() as IDateEditor;
            _editor.SetOwner(this);
            this.DataType = typeof(DateTime);
            this.RetainTimeOnDateChange = true;
            ((DateEditThemeProvider)this.ThemeProvider).CalendarStyleChanged += new PropertyChangedEventHandler(OnCalendarStyleChanged);

            this.DropDownWidth = -1;
        }

        private IDateEditModel _model;
        private DateEditorView _editorView;
        private IDateEditor _editor;
        private IDropDownView _dropDownView;
        private C1CalendarView _calendar;

        internal DateEditorView View
        {
            get
            {
                return _editorView;
            }
        }

        /// <summary>
        /// Minimum year that can be entered without leading zeros.
        /// </summary>
        [DefaultValue(300)]
        [C1Description("C1DateEdit.MinShortYear")]
        [C1Category(Categories.Behavior)]
        public int MinShortYear
        {
            get
            {
                return _editor.MinShortYear;
            }
            set
            {
                _editor.MinShortYear = value;
            }
        }
        /// <summary>
        /// If this property is False the month will be automatically incremented when the user spins
        /// the date past the end of the month. The same about other parts of the date/time value.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("C1DateEdit.WrapDateTimeFields")]
        [C1Category(Categories.Behavior)]
        public bool WrapDateTimeFields
        {
            get
            {
                return _editor.WrapDateTimeFields;
            }
            set
            {
                _editor.WrapDateTimeFields = value;
            }
        }
        /// <summary>
        /// If this property is False the user has to press the right arrow key or
        /// the next literal character to move to the next date part.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("C1DateEdit.AutoChangePosition")]
        [C1Category(Categories.Behavior)]
        public bool AutoChangePosition
        {
            get
            {
                return _editor.AutoChangePosition;
            }
            set
            {
                _editor.AutoChangePosition = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the position of the caret is automatically moved to the first field
        /// when the last field is filled.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("C1DateEdit.LoopPosition")]
        [C1Category(Categories.Behavior)]
        public bool LoopPosition
        {
            get
            {
                return _editor.LoopPosition;
            }
            set
            {
                _editor.LoopPosition = value;
            }
        }

        /// <summary>
        /// Current culture for the calendar.
        /// </summary>
        [C1Description("C1CalendarView.CurrentCulture")]
        [C1Category(Categories.Calendar)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public override CultureInfo CultureInfo
        {
            get { return base.CultureInfo; }
            set { base.CultureInfo = value; }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeCultureInfo()
        {
            return !object.Equals(this.CultureInfo, CultureInfo.CurrentCulture);
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetCultureInfo()
        {
            this.CultureInfo = CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// Date-time field position when a control receives input focus.
        /// </summary>
        [DefaultValue(DateTimeField.Default)]
        [C1Description("C1DateEdit.InitialField")]
        [C1Category(Categories.Behavior)]
        [Localizable(true)]
        public DateTimeField InitialField
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether the spinner moves to the minimum value
        /// when it reaches the maximum, or to the maximum when it reaches the minimum.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("C1DateEdit.AllowSpinLoop")]
        [C1Category(Categories.Behavior)]
        public bool AllowSpinLoop
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates whether to retain the current time value when 
        /// the date is changed via the drop down calendar.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("C1DateEdit.RetainTimeOnDateChange")]
        [C1Category(Categories.Behavior)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool RetainTimeOnDateChange
        {
            get;
            set;
        } = true;
        /// <summary>
        /// Settings of drop down calendar.
        /// </summary>
        [C1Description("C1DateEdit.Calendar")]
        [C1Category(Categories.Calendar)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Localizable(true)]
        public CalendarSettings Calendar
        {
            get
            {
                return _settings;
            }
            set
            {
                if (_settings != value)
                {
                    if (_settings != null)
                    {
                        _settings.LayoutPropertyChanged -= new PropertyChangedEventHandler(OnLayoutPropertyChanged);
                    }
                    _settings = value != null ? value : new CalendarSettings();
                    _settings.LayoutPropertyChanged += new PropertyChangedEventHandler(OnLayoutPropertyChanged);
                }
            }
        }

        [DefaultValue(FormatType.Standard)]
        [C1Description("C1TextBox.FormatType")]
        [C1Category(Categories.Format)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Localizable(true)]
        public override FormatType FormatType
        {
            get
            {
                return base.FormatType;
            }
            set
            {                
                base.FormatType = value;
            }
        }

        /// <summary>
        /// The C1DateEdit styles.
        /// </summary>
        [C1Description("C1DateEdit.Styles")]
        [C1Category(Categories.Appearance)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DateEditStyles Styles
        {
            get => ThemeProvider.CurrentTheme as DateEditStyles;
            set
            {
                if (ThemeProvider.CurrentTheme != value)
                    ThemeProvider.CurrentTheme.Copy(value);
            }
        }

        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// </summary>		
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
                var styles = ThemeProvider.CurrentTheme as DateEditStyles;
                if (styles != null)
                {
                    styles.Editor.Default.ForeColor = value;
                }
            }
        }

        #region Spinning

        /// <summary>
        /// Moves up the selected or next part of the date or time value by one unit or other increment
        /// depending of the current field position and RetainTimeOnDateChange property value.
        /// </summary>
        /// <!--
        /// This operation simulates clicking on up spinner.
        ///-->
        public virtual void SpinUp()
        {
            UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(1);

            if (this.Focused)
            {
                this.OnUpDownButtonClick(e);
                return;
            }

            base.OnUpDownButtonClick(e);
            if(e.Handled)
                return;

            var value = this.GetIncrementedValue(this.Value, true, TimeSpan.FromDays(1));
            if (value != null)
            {
                this.Value = value;
            }
        }

        /// <summary>
        /// Moves up the selected or next part of the date or time value by 
        /// the specified increment depending of the current field position and 
        /// RetainTimeOnDateChange property value.
        /// </summary>
        /// <param name="increment">Time span to increment the current value if it is a DateTime value.</param>
        /// <!--
        /// This operation simulates clicking on up spinner.
        ///-->
        public void SpinUp(TimeSpan increment)
        {
            UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(1);

            if (this.Focused)
            {
                this.OnUpDownButtonClick(e);
                return;
            }

            base.OnUpDownButtonClick(e);
            if(e.Handled)
                return;

            var value = this.GetIncrementedValue(this.Value, true, increment);
            if (value != null)
            {
                this.Value = value;
            }
        }

        /// <summary>
        /// Moves down the selected or next part of the date or time value by one unit or other increment
        /// depending of the current field position and RetainTimeOnDateChange property value.
        /// </summary>
        /// <!--
        /// This operation simulates clicking on down spinner.
        ///-->
        public virtual void SpinDown()
        {
            UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(-1);

            if (this.Focused)
            {
                this.OnUpDownButtonClick(e);
                return;
            }

            base.OnUpDownButtonClick(e);
            if(e.Handled)
                return;

            var value = this.GetIncrementedValue(this.Value, false, TimeSpan.FromDays(1));
            if (value != null)
            {
                this.Value = value;
            }
        }

        /// <summary>
        /// Moves down the selected or next part of the date or time value by 
        /// the specified increment depending of the current field position and 
        /// RetainTimeOnDateChange property value.
        /// </summary>
        /// <param name="decrement">Time span to increment the current value if it is a DateTime value.</param>
        /// <!--
        /// This operation simulates clicking on down spinner.
        ///-->
        public void SpinDown(TimeSpan decrement)
        {
            UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(-1);

            if (this.Focused)
            {
                this.OnUpDownButtonClick(e);
                return;
            }

            base.OnUpDownButtonClick(e);
            if(e.Handled)
                return;

            var value = this.GetIncrementedValue(this.Value, false, decrement);
            if (value != null)
            {
                this.Value = value;
            }
        }

        #endregion

        internal void SetProposedValue(object value)
        {
            _editor.SetProposedValue(value);
        }

        IDropDownView DropDownView
        {
            get
            {
                if (_dropDownView == null)
                {
                    _dropDownView = new DropDownView(this);
                    _dropDownView.CalendarElement.ClearButtonClick += new EventHandler(OnClearButtonClick);
                    _calendar = _dropDownView.CalendarElement.Calendar;
                    _calendar.BeforeDayTooltipShow += new EventHandler<BeforeDayTooltipShowEventArgs>(OnBeforeDayTooltipShow);
                    _calendar.DisplayRangeChanged += new DateRangeEventHandler(OnDisplayRangeChanged);
                    _calendar.DayFormatting += new EventHandler<DayFormattingEventArgs>(OnDayFormatting);
                    _calendar.SelectionChanged += new EventHandler(OnDateValueSelected);
                }
                return _dropDownView;
            }
        }

        private bool _calendarStyleChanged = true;
        private bool _calendarSettingsChanged = true;
        private CalendarSettings _settings;
        private void CheckCalendarSettings()
        {
            if (_calendarSettingsChanged)
            {
                DropDownView.Update(Calendar, null, false);
                _calendarSettingsChanged = false;
            }
        }
        CultureInfo IDateEditModel.GetCulture()
        {
            CheckCalendarSettings();
            return DropDownView.CalendarElement.Calendar.GetCulture();
        }
        System.Globalization.Calendar IDateEditModel.GetCalendar()
        {
            CheckCalendarSettings();
            return DropDownView.CalendarElement.Calendar.Calendar;
        }
        private object GetIncrementedValue(object value, bool increment, TimeSpan incValue)
        {
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                if (increment)
                    date = date.Add(incValue);
                else
                {
                    date = date.AddDays(-1 * incValue.Days);
                    date = date.AddHours(-1 * incValue.Hours);
                    date = date.AddMinutes(-1 * incValue.Minutes);
                    date = date.AddSeconds(-1 * incValue.Seconds);
                    date = date.AddMilliseconds(-1 * incValue.Milliseconds);
                }

                if (AllowSpinLoop)
                {
                    if (increment && date > Calendar.MaxDate)
                        date = Calendar.MinDate;
                    else if (!increment && date < Calendar.MinDate)
                        date = Calendar.MaxDate;
                }
                return date;
            }
            return null;
        }

        internal DropDownCalendarThemeProvider CalendarThemeProvider
        {
            get => ((DateEditThemeProvider)ThemeProvider).Calendar;
        }

        private void OnLayoutPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _calendarSettingsChanged = true;
        }

        private void OnCalendarStyleChanged(object sender, PropertyChangedEventArgs e)
        {
            _calendarStyleChanged = true;
        }

        private DateTime? GetActualDate()
        {
            if (string.IsNullOrEmpty(Text))
            {
                return null;
            }
            if (!IsValueValid())
            {
                return null;
            }
            return Value as DateTime?;
        }

        internal void UpdateDropDownCalendar()
        {
            bool ignoreDefaultDate = Calendar.ShowDefaultDate && Calendar.DefaultSelectedDate != null;
            bool ignoreDisplayDate = !ignoreDefaultDate && _calendar.IsSelected(GetActualDate());
            CalendarSettings settings = (_calendarSettingsChanged || !ignoreDefaultDate && !ignoreDisplayDate) ? Calendar : null;
            DropDownCalendarStyle style = _calendarStyleChanged ? Styles.Calendar : null;
            DropDownView.Update(settings, style, true);

            _calendarStyleChanged = false;
            _calendarSettingsChanged = false;
        }

        protected override bool ShouldSerializeDropDownWidth()
        {
            return !this.DropDownWidth.Equals(-1);
        }

        protected override void ResetDropDownWidth()
        {
            this.DropDownWidth = -1;
        }

        /// <summary>
        /// Modifies Date and/or Time value according to the requested Delta property value.
        /// </summary>
        /// <param name="e"><see cref="C1.Win.Input.UpDownButtonClickEventArgs"/> instance containing the event data.</param>
        protected override void OnUpDownButtonClick(UpDownButtonClickEventArgs e)
        {
            base.OnUpDownButtonClick(e);
            if (e.Handled)
                return;

            if (DropDownStyle != DropDownStyle.DropDownList)
            {
                if (e.Delta > 0)
                {
                    for (int n = 0; n < e.Delta; n++)
                        _editor.SpinUp(DateTimeField.Default); 
                }
                else
                {
                    for (int n = 0; n < -e.Delta; n++)
                        _editor.SpinDown(DateTimeField.Default);
                }
                _editor.UpdateValueWithCurrentText(false);
                return;
            }

            // if style is DropDownList
            object v = this.Value;
            DateTime dateValue;
            if (v is DateTime)
            {
                dateValue = (DateTime)v;
                this.Value = dateValue.AddDays(e.Delta);
            }
        }

        /// <summary>
        /// Raises the <see cref="C1DropDownEditorBase.DropDownOpening"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.ComponentModel.CancelEventArgs"/> that contains the event data.</param>
        protected override void OnDropDownOpening(System.ComponentModel.CancelEventArgs e)
        {
            base.OnDropDownOpening(e);

            // update calendat with current edit value
            this.UpdateDropDownCalendar();
        }

        protected override C1.Framework.IDropDownForm CreateDropDownForm()
        {
            DropDownCalendar calendar = new DropDownCalendar(this);
            calendar.Control = (Control)DropDownView;
            return calendar;
        }

        protected override void ApplyStyle()
        {
            base.ApplyStyle();
            var margin = Styles.Editor.Margins;
            this.Margin = new Padding(margin.Left, margin.Top, margin.Right, margin.Bottom);
        }

        /// <summary>
        /// Initializes C1DateEdit class.
        /// </summary>
        /// <param name="value">A value used to set <see cref="DateEdit"/>.</param>
        /// <param name="attrs">The design-time attributes.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Initialize(object value, System.Collections.IDictionary attrs)
        {
            Styles.Editor.Border = Thickness.Empty;
            if (attrs.Contains("BackColor"))
            {
                Styles.Editor.Default.BackColor = (Color)attrs["BackColor"];
            }
            if (attrs.Contains("ForeColor"))
            {
                Styles.Editor.Default.ForeColor = (Color)attrs["ForeColor"];
            }
            if (attrs.Contains("Font"))
            {
                Styles.Editor.Font = (Font)attrs["Font"];
            }
            base.Initialize(value, attrs);
        }

        /// <summary>
        /// Returns the object for C1DateEdit.
        /// </summary>
        /// <returns>The AccessibleObject for C1DateEdit.</returns>
        protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
        {
            return new DateEditAccessibleObject(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="C1DateEdit"/> control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_settings != null)
                {
                    _settings.LayoutPropertyChanged -= new PropertyChangedEventHandler(OnLayoutPropertyChanged);
                }
                if (_dropDownView?.CalendarElement != null)
                {
                    _dropDownView.CalendarElement.ClearButtonClick -= new EventHandler(OnClearButtonClick);
                }
                if (_calendar != null)
                {
                    _calendar.BeforeDayTooltipShow -= new EventHandler<BeforeDayTooltipShowEventArgs>(OnBeforeDayTooltipShow);
                    _calendar.DisplayRangeChanged -= new DateRangeEventHandler(OnDisplayRangeChanged);
                    _calendar.DayFormatting -= new EventHandler<DayFormattingEventArgs>(OnDayFormatting);
                    _calendar.SelectionChanged -= new EventHandler(OnDateValueSelected);
                }
                if (ThemeProvider != null)
                {
                    (ThemeProvider as DateEditThemeProvider).CalendarStyleChanged -= new PropertyChangedEventHandler(OnCalendarStyleChanged);
                }
            }
            base.Dispose(disposing);
        }

        internal C1CalendarView CalendarView
        {
            get
            {
                return DropDownView.CalendarElement.Calendar;
            }
        }

        /// <summary>
        /// It does not have any meaning, it is here for supporting the ICalculableControl interface.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override Type DataType
        {
            get
            {
                return base.DataType;
            }
            set
            {
            }

        }

        /// <summary>
        /// Gets or sets the text associated with this control.
        /// </summary>		
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [Bindable(false)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether an event causes data validation.
        /// </summary>		
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool CausesValidation
        {
            get
            {
                return base.CausesValidation;
            }
            set
            {
                base.CausesValidation = value;
            }
        }

        /// <summary>
        /// Occurs when the value of the DataType property changes.
        /// </summary>		
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler DataTypeChanged;

        /// <summary>
        /// Raises the System.Windows.Forms.Control.DataTypeChanged event.
        /// </summary>
        /// <!--
        /// You can use this method to detect when the <see cref="DataType" /> property has changed.            
        /// </para>
        ///-->
        /// <param name="e">A <see cref="EventArgs" /> that contains the event data.</param>
        protected override void OnDataTypeChanged(EventArgs e)
        {
            //do nothing, because DataType property of C1DateEdit can't be changed.            
        }

        #region IInputEditor member
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        BaseStyle IInputEditor.GetStyles() => this.Styles;
        #endregion

        /// <summary>
        /// Notifies the control that the theme was changed.
        /// </summary>
        /// <param name="newTheme">New theme assigned to the control.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ThemeChanged(object newTheme)
        {            
            ((DateEditThemeProvider)ThemeProvider).ApplyCalendarTheme(newTheme);
            base.ThemeChanged(newTheme);
        }
    }
    #endregion
}
#endif
