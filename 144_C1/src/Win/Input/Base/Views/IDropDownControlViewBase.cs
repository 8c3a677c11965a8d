/*
 * A view of an input editor that also tracks whether its drop-down is open.
 */
namespace C1.Win.Input.Base.Views
{
    using C1.Framework.Accessibility;

    public interface IDropDownControlViewBase : IInputEditorViewBase, IAccessibleElementsHolder
    {
        bool IsDroppedDown { get; set; }
    }
}
