/*
 * View contract for pickers that combines the drop-down, input editor and accessible-element
 * holder interfaces. It adds horizontal alignment, read-only, enabled and focused state, access to
 * the TextBox, and handlers for focus gained or lost and mouse enter or leave.
 */
using System;
using System.Windows.Forms;
using C1.Framework.Accessibility;
using C1.Win.Input.Base.Views;

namespace C1.Win.Input.Pickers {
  internal interface IPickerView : IDropDownControlViewBase, IInputEditorViewBase, IAccessibleElementsHolder {
    HorizontalAlignment HorizontalAlignment { get; set; }
    bool ReadOnly { get; set; }
    bool IsEnabled { get; }
    bool Focused { get; }
    TextBox GetTextBox();
    void OnGotFocus(EventArgs e);
    void OnMouseEnter(EventArgs e);
    void OnMouseLeave(EventArgs e);
    void OnLostFocus(EventArgs e);
  }
}
