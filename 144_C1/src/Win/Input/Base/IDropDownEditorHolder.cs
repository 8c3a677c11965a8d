/*
 * A text-box holder that also reports whether its drop-down is open.
 */
namespace C1.Win.Input.Base
{
    internal interface IDropDownEditorHolder : ITextBoxHolder
    {
        bool DroppedDown { get; }
    }
}
