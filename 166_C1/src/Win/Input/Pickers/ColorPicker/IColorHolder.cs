/*
 * Extends IColor with a ColorChanged event for change notification.
 */
using System;

namespace C1.Win.Input.Pickers.ColorPicker {
  internal interface IColorHolder : IColor {
    event EventHandler ColorChanged;
  }
}
