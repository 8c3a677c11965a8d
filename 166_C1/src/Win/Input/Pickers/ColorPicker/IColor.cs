/*
 * Exposes a readable and writable System.Drawing.Color value.
 */
using System.Drawing;

namespace C1.Win.Input.Pickers.ColorPicker {
  internal interface IColor {
    Color Color { get; set; }
  }
}
