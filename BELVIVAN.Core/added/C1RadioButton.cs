// Written from its callers (the WPF Gantt view's dialogs, 219, name it in XAML beside the core's C1CheckBox): the
// core's radio button. No part holds it in WPF or WinUI; WPF's RadioButton gives what the dialogs use (IsChecked,
// GroupName, Checked).
using System.Windows.Controls;

namespace BELVIVAN.Core
{
    /// <summary>
    /// A button of a group of which only one is checked.
    /// </summary>
    public class C1RadioButton : RadioButton
    {
    }
}
