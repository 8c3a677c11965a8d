/*
 * Text box element for combo box editors, hosting an InputComboBoxEditor as its TextBox control.
 */
using System.Windows.Forms;
using C1.Win.Input.Base.Views;
using C1.Win.Input.Editors;

namespace C1.Win.Input.Views
{
  internal class ComboBoxEditorElement : InputTextBoxElement
  {
    internal ComboBoxEditorElement(IDropDownEditorViewBase owner) : base(owner)
    {
    }

    protected override TextBox CreateTextBoxControl()
    {
      return new InputComboBoxEditor();
    }
  }
}
