/*
 * Text box view joining the input, text-box, editor and accessibility contracts, with hot state
 * and Invalidate.
 */
using C1.Win.Input.Base.Views;
using C1.Framework.Accessibility;

namespace C1.Win.Input.Views
{
    internal interface ITextBoxView : IInputView, ITextBoxBaseView, IInputEditorViewBase, IAccessibleElementsHolder
    {
        bool IsHot { get; set; }
        void Invalidate();
    }
}
