/*
 * Provides two tree cell editors, one for dates and one for numbers. Each shows only the drop-down
 * button. Each treats a supplied format string as a custom format by switching FormatType before
 * assigning CustomFormat.
 */
using C1.Win.GaldaZo;
using System.Windows.Forms;

namespace C1.Win.TreeView
{
    internal class DatePickerTreeEditor : C1DateEdit, IC1TreeEditor, C1.Win.C1Themes.Shared.IC1ThemeControl
    {
        public DatePickerTreeEditor(string key)
            : base(key)
        {
            VisibleButtons = C1.Win.GaldaZo.DropDownControlButtonFlags.DropDown;
        }
        public void C1EditorSetFormat(string format)
        {
            FormatType = C1.Win.GaldaZo.FormatTypeEnum.CustomFormat;
            CustomFormat = format;
        }
    }

    internal class NumericEditTreeEditor : C1NumericEdit, IC1TreeEditor, C1.Win.C1Themes.Shared.IC1ThemeControl
    {
        public NumericEditTreeEditor(string key)
            : base(key)
        {
            VisibleButtons = C1.Win.GaldaZo.DropDownControlButtonFlags.DropDown;
        }

        public void C1EditorSetFormat(string format)
        {
            FormatType = FormatTypeEnum.CustomFormat;
            CustomFormat = format;
        }
    }
}
