/*
 * Describes a color picker model with change notification: the current color, whether transparent
 * or empty colors are allowed, the empty caption and text format, conversion from text to a
 * nullable Color and back, and stepping to the next or previous color.
 */
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.Input.Pickers.ColorPicker {
  internal interface IColorPickerModel : INotifyPropertyChanged {
    bool AllowTransparent { get; set; }
    bool AllowEmpty { get; set; }
    Color Color { get; set; }
    string EmptyColorCaption { get; set; }
    ColorFormatType Format { get; set; }
    Color? TextToColor(string text);
    string ColorToText(Color color);
    void SelectNextColor();
    void SelectPrevColor();
  }
}
