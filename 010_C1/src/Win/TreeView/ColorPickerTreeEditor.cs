/*
 * Adapts C1ColorPicker as a tree cell editor that shows only the drop-down button. It accepts a
 * Color as its initial value and a format string as a custom format.
 */
using C1.Win.GaldaZo;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TreeView
{
    internal class ColorPickerTreeEditor : C1ColorPicker, IC1TreeEditor, C1.Win.C1Themes.Shared.IC1ThemeControl
    {
        public ColorPickerTreeEditor(string key)
            : base(key)
        {
            VisibleButtons = C1.Win.GaldaZo.DropDownControlButtonFlags.DropDown;
            ErrorInfo.ErrorAction = ErrorActionEnum.ResetValue;
        }
        public override void C1EditorInitialize(object value, System.Collections.IDictionary attrs)
        {
            Color color = Color.Empty;
            // Any value that is not a Color is replaced by Color.Empty before base initialization.
            // For example, the string "Red" starts the editor empty.
            if (value is Color)
                color = (Color)value;
            base.C1EditorInitialize(color, attrs);
        }
        /// <summary>
        /// The format type is switched to custom before the pattern is assigned, so the pattern is
        /// what governs the display.
        /// </summary>
        public void C1EditorSetFormat(string format)
        {
            FormatType = FormatTypeEnum.CustomFormat;
            CustomFormat = format;
        }
    }
}
