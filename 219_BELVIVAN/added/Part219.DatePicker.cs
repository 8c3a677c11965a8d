// Written from the callers in this part: the date editor of the Gantt view's dialogs and filter row. No WPF part
// holds a date picker (BELVIVAN.Input and BELVIVAN.Calendar have none); WPF's DatePicker gives what the view calls
// (SelectedDate, SelectedDateProperty, IsDropDownOpen).
using System.Windows.Controls;

namespace BELVIVAN.DateTimeEditors
{
    /// <summary>
    /// An editor of a date with a drop-down calendar.
    /// </summary>
    public class C1DatePicker : DatePicker
    {
    }
}
