/*
 * A text box for the font picker's editor that switches its autocomplete to append mode each time
 * it gets a new parent; FontPickerEditorElement creates it in place of the default text box.
 */
using System.Windows.Forms;

namespace C1.Win.Input.Pickers.FontPicker
{
    internal class FontPickerEditor : PickerEditor
    {
        protected override void OnParentChanged(System.EventArgs e)
        {
			base.OnParentChanged(e);

	        // The mode is set again after each parent change.
	        if (AutoCompleteMode != AutoCompleteMode.Append)
				AutoCompleteMode = AutoCompleteMode.Append;
        }
    }

    internal class FontPickerEditorElement : PickerEditorElement
    {
        public FontPickerEditorElement(IPickerView owner)
            : base(owner)
        {
        }

        protected override TextBox CreateTextBoxControl()
        {
            return new FontPickerEditor();
        }
    }
}
