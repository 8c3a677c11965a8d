/*
 * Font picker contract: the picker base plus the selected font family and its styles.
 */
using C1.Win.Input.Pickers.FontPicker.Styles;

namespace C1.Win.Input.Pickers {
  internal interface IFontPicker : IPickerBase {
    string SelectedFontFamily { get; set; }
    FontPickerStyles Styles { get; set; }
  }
}
