/*
 * Extends IFont with a SelectedFontFamilyChanged event for change notification.
 */
using System;

namespace C1.Win.Input.Pickers.FontPicker {
  internal interface IFontHolder : IFont {
    event EventHandler SelectedFontFamilyChanged;
  }
}
