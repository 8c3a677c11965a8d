/*
 * Color picker contract that adds to the shared picker base the color, the transparent and empty
 * allowances, the empty caption, styles and the text format.
 */
using System.Drawing;
using C1.Win.Input.Pickers.ColorPicker;
using C1.Win.Input.Pickers.ColorPicker.Styles;

namespace C1.Win.Input.Pickers {
  internal interface IColorPicker : IPickerBase {
    bool AllowTransparent { get; set; }
    bool AllowEmpty { get; set; }
    Color Color { get; set; }
    string EmptyColorCaption { get; set; }
    ColorPickerStyles Styles { get; set; }
    ColorFormatType Format { get; set; }
  }
}
