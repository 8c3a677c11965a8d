/*
 * Gives auto-suggest logic the editor state it reads and changes: text, selection, dropdown state
 * and style, autocomplete mode, source and custom list, items and highlighted index, and IME
 * composition status. It also provides calls to filter items, select text and set the base text.
 */
using System.Windows.Forms;

namespace C1.Win.Input.Utils
{
    internal interface IAutoSuggestHolder
    {
        string Text { get; set; }
        int SelectionLength { get; }
        int SelectionStart { get; }
        DropDownStyle DropDownStyle { get; }
        AutoSuggestMode AutoSuggestMode { get; }
        AutoCompleteSource AutoCompleteSource { get; }
        AutoCompleteStringCollection AutoCompleteCustomSource { get; }
        bool IsImeCharComposition { get; }
        bool DroppedDown { get; set; }
        AutoCompleteMode AutoCompleteMode { get; }
        int SelectedIndex { get; }
        int ItemsCount { get; }
        bool HideSelection { get; set; }
        int GetHighlightItemIndex();
        void SetFilter(AutoSuggestMode mode, string filter);
        void SelectAll();
        void Select(int selectionStart, int count);
        string GetItemText(int index);
        void SetBaseText(string text);
    }
}
