/*
 * Gives numeric formatting code read access to a control's culture, text, selection and maximum
 * length. It lets that code select text and set text with a raiseTextChanged flag chosen by the
 * caller.
 */
namespace C1.Win.Input.Formating
{
    using System;
    using System.Globalization;

    internal interface INumericControl
    {
        CultureInfo CultureInfo { get; }
        int GetMaxLength();
        string Text { get; }
        void SetText(String s, bool raiseTextChanged);
        int SelectionStart { get; }
        void SelectAll();
        void Select(int start, int length);
        int SelectionLength { get; }
        bool GetCopyWithLiterals();
    }
}
