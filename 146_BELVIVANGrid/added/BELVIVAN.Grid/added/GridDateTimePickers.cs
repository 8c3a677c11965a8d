// Written for the build: the WPF editors of the date-time column (163's GridDateTimeColumn edits with WinUI's
// DatePicker, whose Date is a DateTimeOffset, and TimePicker, which WPF lacks; the reading step in
// BELVIVAN.Grid.csproj names them as these). The date editor is WPF's DatePicker; the time editor is a text box
// that shows the time of day and reads it back as it is typed.
using System;
using System.Globalization;
using System.Windows.Controls;

namespace BELVIVAN.Grid
{
    /// <summary>
    /// A date picker whose Date is the selected date as a DateTimeOffset (today when none is selected).
    /// </summary>
    public class GridDatePicker : DatePicker
    {
        public DateTimeOffset Date
        {
            get { return new DateTimeOffset(SelectedDate ?? DateTime.Today); }
            set { SelectedDate = value.DateTime; }
        }
    }

    /// <summary>
    /// A text box for a time of day: Time is shown in the culture's short time pattern, and reading Time parses the
    /// text (null when it is empty or is no time of day).
    /// </summary>
    public class GridTimePicker : TextBox
    {
        public TimeSpan? Time
        {
            get
            {
                if (DateTime.TryParse(Text, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out DateTime time))
                    return time.TimeOfDay;
                return null;
            }
            set
            {
                Text = value.HasValue ? DateTime.Today.Add(value.Value).ToString("t", CultureInfo.CurrentCulture) : string.Empty;
            }
        }
    }
}
