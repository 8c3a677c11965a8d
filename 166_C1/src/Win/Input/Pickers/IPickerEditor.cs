/*
 * Editor contract holding an arbitrary Tag object, a placeholder text and the placeholder's
 * foreground color.
 */
using System.Drawing;

namespace C1.Win.Input.Pickers {
  internal interface IPickerEditor {
    object Tag { get; set; }
    Color PlaceHolderForeColor { get; set; }
    string PlaceHolder { get; set; }
  }
}
