/*
 * Lets callers assign the base text of a combo box editor.
 */
namespace C1.Win.Input.Editors
{
    internal interface IInputComboBoxEditor
    {
        void SetBaseText(string text);
    }
}
