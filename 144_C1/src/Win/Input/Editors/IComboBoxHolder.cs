/*
 * Supplies a combo box editor with its display text, a TranslateValue flag and its auto-suggest
 * service.
 */
namespace C1.Win.Input.Editors
{
    using C1.Win.Input.Utils;

    internal interface IComboBoxHolder
    {
        string GetDisplayText();

        bool TranslateValue { get; }
        AutoSuggestService AutoSuggestService { get; }
    }
}
