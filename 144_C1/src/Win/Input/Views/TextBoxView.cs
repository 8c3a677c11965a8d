/*
 * Text box view that creates an InputTextBoxElement as its editor element and keeps it in a field.
 * It exposes IsHot, Invalidate and Focused through explicit ITextBoxView and ITextBoxBaseView
 * implementations.
 */
using C1.Win.Input.Base.Views;

namespace C1.Win.Input.Views
{
    internal class TextBoxView : TextBoxViewBase, ITextBoxView
    {
        private InputTextBoxElement _textElement;

        protected override IInputEditorElement GetEditorElement()
        {
            _textElement = new InputTextBoxElement(this);
            return _textElement;
        }

        public TextBoxView() : base(null) { }

        bool ITextBoxView.IsHot { get => IsHot; set => IsHot = value; }

        void ITextBoxView.Invalidate() => Invalidate();

        bool ITextBoxBaseView.Focused => Focused;
    }
}
