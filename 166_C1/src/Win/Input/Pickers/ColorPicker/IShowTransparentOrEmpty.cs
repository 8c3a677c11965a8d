/*
 * Lets a caller toggle display of the empty and the transparent choice independently.
 */
namespace C1.Win.Input.Pickers.ColorPicker {
  internal interface IShowTransparentOrEmpty {
    void ShowEmpty(bool show);
    void ShowTransparent(bool show);
  }
}
