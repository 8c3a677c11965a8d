/*
 * Picker view, built with the second of four button flags set, that creates a
 * FontPickerEditorElement as its editor and exposes base focus through IPickerView.
 */
using C1.Win.Input.Base;
using C1.Win.Input.Base.Views;
using C1.Framework;

namespace C1.Win.Input.Pickers.FontPicker
{
    internal class FontPickerView : PickerView, IPickerView
    {
        public FontPickerView()
            : base(new ButtonsSettings(false, true, false, false))
        {}

        protected override IInputEditorElement GetEditorElement()
        {
            return new FontPickerEditorElement(this);
        }

        bool IPickerView.Focused => base.Focused;
    }
}
