/*
 * Drop-down editor view that passes its optional button settings to the base and uses a
 * ComboBoxEditorElement as its editor.
 */
using C1.Win.Input.Base.Views;

namespace C1.Win.Input.Views
{
  internal class ComboBoxEditorViewBase : DropDownEditorViewBase
  {
    public ComboBoxEditorViewBase(ButtonsSettings buttonSettings = null) : base(buttonSettings)
    {
    }

    protected override IInputEditorElement GetEditorElement()
    {
      return new ComboBoxEditorElement(this);
    }
  }
}
