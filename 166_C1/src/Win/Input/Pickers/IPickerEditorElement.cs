/*
 * Editor element that extends IInputEditorElement with its WinForms TextBox, a read-only switch
 * and a placeholder color.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Input.Base.Views;

namespace C1.Win.Input.Pickers {
  internal interface IPickerEditorElement : IInputEditorElement {
    TextBox TextBox { get; }
    bool ReadOnly { get; set; }
    Color PlaceHolderForeColor { get; set; }
  }
}
