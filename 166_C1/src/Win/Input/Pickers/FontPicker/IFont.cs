/*
 * Exposes the selected font family name as a readable and writable string.
 */
namespace C1.Win.Input.Pickers.FontPicker {
  internal interface IFont {
    string SelectedFontFamily { get; set; }
  }
}
