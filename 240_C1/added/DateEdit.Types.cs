using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.Input;
using C1.Win.Themes;

namespace C1.Win.Calendar
{
    /// <summary>The date/time part the date edit selects first or spins.</summary>
    public enum DateTimeField
    {
        Default, Automatic, DayOfMonth, Month, Year, Era, AMPM, Hour, Minute, Second
    }

    /// <summary>Handles the DateValueSelected event of the date edit.</summary>
    public delegate void NullableDateTimeEventHandler(object sender, NullableDateTimeEventArgs e);

    /// <summary>Property grid categories of the date edit.</summary>
    internal static class Categories
    {
        public const string Appearance = "Appearance";
        public const string Behavior = "Behavior";
        public const string Calendar = "Calendar";
        public const string Format = "Format";
    }
}

namespace C1.Win.Calendar.DateEdit
{
    /// <summary>The calendar and culture a date editor formats with.</summary>
    internal interface IDateEditModel
    {
        CalendarSettings Calendar { get; }
        DateTimeField InitialField { get; }
        CultureInfo GetCulture();
        System.Globalization.Calendar GetCalendar();
    }

    /// <summary>The control that owns a date editor.</summary>
    internal interface IDateEdit : IDateEditModel
    {
        FormatType FormatType { get; }
        string CustomFormat { get; }
        C1.Win.Input.Validation.ParseInfo ParseInfo { get; }
        C1.Win.Input.Validation.PreValidation PreValidation { get; }
    }

    /// <summary>The text box a date/time input helper edits.</summary>
    internal interface ITextBox
    {
        void UpdateValueWithCurrentText(bool forceEditMode);
        void Select(int start, int length);
    }

    /// <summary>The text box a date/time input helper edits.</summary>
    internal interface IDateEditor : IDateEditModel, ITextBox
    {
        int MinShortYear { get; set; }
        bool WrapDateTimeFields { get; set; }
        bool AutoChangePosition { get; set; }
        bool LoopPosition { get; set; }
        FormatType FormatType { get; }
        string CustomFormat { get; }
        string Text { get; }
        int SelectionLength { get; }
        void SetText(string text);
        void TabToNextControl(bool forward, bool postpone);
        void SpinUp(DateTimeField goToField);
        void SpinDown(DateTimeField goToField);
        void SetOwner(IDateEdit owner);
        void SetProposedValue(object value);
    }

    /// <summary>Field-wise editing of a date/time text.</summary>
    internal interface IDateTimeInput
    {
        int MinShortYear { get; set; }
        bool WrapDateTimeFields { get; set; }
        bool AutoChangePosition { get; set; }
        bool LoopPosition { get; set; }
        bool Active { get; set; }
        bool IsFieldSelected { get; }
        bool OnTextChanged();
        void SetData(DateTime value, bool empty);
        DateTime GetData();
        bool Clear();
        bool Cut();
        bool Copy();
        void OnKeyDown(KeyEventArgs e);
        void OnKeyPress(KeyPressEventArgs e);
        void SetFormat(FormatType formatType, string customFormat);
        bool CanGoLeft();
        bool CanGoRight();
        void AdjustSelection(int selStart);
        void Inc();
        void Dec();
        bool GoToField(DateTimeField field, bool updateText);
    }

    /// <summary>The calendar element shown in the drop-down.</summary>
    internal interface IDropDownCalendar
    {
        C1CalendarView Calendar { get; }
        event EventHandler ClearButtonClick;
        event EventHandler ValueChanges;
        void Update(CalendarSettings settings, BaseStyle style, bool layout);
    }

    /// <summary>The drop-down view holding the calendar element.</summary>
    internal interface IDropDownView
    {
        IDropDownCalendar CalendarElement { get; }
        void Update(CalendarSettings settings, BaseStyle style, bool layout);
    }

    /// <summary>A theme provider that also holds the drop-down calendar's theme.</summary>
    internal interface ICalendarHolder
    {
        DropDownCalendarThemeProvider Calendar { get; }
        event PropertyChangedEventHandler CalendarStyleChanged;
        void ApplyCalendarTheme(object theme);
    }
}

namespace C1.Win.Calendar.DateEdit
{
    /// <summary>The date edit's name for the parse styles it tests in ParseInfo.DateTimeStyle.</summary>
    internal static class DateTimeStyle
    {
        /// <summary>A value that can't be read gives the default date (no current date).</summary>
        public const System.Globalization.DateTimeStyles AllowDefault = System.Globalization.DateTimeStyles.NoCurrentDateDefault;
    }
}

namespace C1.Win.Calendar.DateEdit
{
    /// <summary>The clipboard window messages the date editor handles itself.</summary>
    internal static class NativeMethods
    {
        public const int WM_CUT = 0x0300;
        public const int WM_COPY = 0x0301;
        public const int WM_CLEAR = 0x0303;
    }
}
