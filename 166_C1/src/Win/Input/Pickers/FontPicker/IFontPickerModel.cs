/*
 * Font picker model with change notification: the selected family, stepping through fonts, and
 * looking up a family name's index.
 */
using System.ComponentModel;

namespace C1.Win.Input.Pickers.FontPicker {
  internal interface IFontPickerModel : INotifyPropertyChanged {
    string SelectedFontFamily { get; set; }
    void SelectNextFont();
    void SelectPrevFont();
    int IndexOfFontFamilyName(string value);
  }
}
