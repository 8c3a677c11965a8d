/*
 * Supplies the masked text box view. It reuses the shared text box view and swaps in an editor
 * element whose hosted TextBox is an InputMaskedEditor.
 */
using System.Windows.Forms;

using C1.Framework;
using C1.Win.Input.Editors;
using C1.Win.Input.Styles;
using C1.Win.Input.Resources;

using C1.Win.Input.Base.Views;
using C1.Win.Themes;

namespace C1.Win.Input.Views
{
    internal class InputMaskedTextBoxElement : InputTextBoxElement
    {
        public InputMaskedTextBoxElement(ITextBoxBaseView owner) : base(owner )
        {
        }

        protected override System.Windows.Forms.TextBox CreateTextBoxControl()
        {
            return new InputMaskedEditor();

        }
    }

    internal class MaskedTextBoxView : TextBoxViewBase
    {
        InputMaskedTextBoxElement _textElement;
        public MaskedTextBoxView() : base(new ButtonsSettings(false, false, false, false))
        {
        }

        /// <summary>
        /// The base calls this to get the editor, and the created element is also kept in
        /// _textElement.
        /// </summary>
        protected override IInputEditorElement GetEditorElement()
        {
            _textElement = new InputMaskedTextBoxElement(this);
            return _textElement;
        }
    }
}
