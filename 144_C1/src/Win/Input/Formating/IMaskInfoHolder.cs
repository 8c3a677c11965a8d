/*
 * What a mask object needs from its owner. It reads case and empty settings, culture, and the
 * current text and selection. It also calls back to set text, select a range, move focus, report
 * invalid input or a stored value change, and refresh. Text and the selection values are get-only
 * here, so changes go through InternalSetText, SetText and Select.
 */
namespace C1.Win.Input.Formating
{
    using System.Globalization;

    internal interface IMaskInfoHolder
    {
        bool CaseSensitive { get; }
        CultureInfo CultureInfo { get; }
        bool EmptyAsNull { get; }
        int SelectionLength { get; }
        int SelectionStart { get; }
        string Text { get; }

        string GetErrorMessage();

        void InternalSetText(string text);

        bool IsEditMaskSerialized();

        void RaiseInvalidInput();
        void Select(int start, int length);
        void SetText(string text);
        void StoredValueChanged();
        void TabToNextControl(bool forward, bool postpone);
        void Update();
    }
}
