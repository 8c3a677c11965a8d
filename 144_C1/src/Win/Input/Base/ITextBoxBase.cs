/*
 * Mirrors the members of the WinForms TextBoxBase class: text and lines, selection, modification
 * and read-only state, clipboard and undo operations. It also covers conversions between character
 * indices, lines and client coordinates, so code can work with any implementing control without
 * depending on a concrete class.
 */
namespace C1.Win.Input.Base
{
    using System;
    using System.Drawing;

    public interface ITextBoxBase
    {
        string Text { get; set; }
        bool ShortcutsEnabled { get; set; }
        bool AcceptsTab { get; set; }
        bool CanUndo { get; }
        bool HideSelection { get; set; }
        /// <summary>
        /// As in TextBoxBase, Lines and Text describe the same content, with Lines holding the text
        /// split at line breaks.
        /// </summary>
        string[] Lines { get; set; }
        int MaxLength { get; set; }
        bool Modified { get; set; }
        bool Multiline { get; set; }
        bool ReadOnly { get; set; }
        string SelectedText { get; set; }
        int PreferredHeight { get; }
        int SelectionStart { get; set; }
        int SelectionLength { get; set; }
        bool WordWrap { get; set; }
        /// <summary>
        /// TextLength is read-only because it follows from Text.
        /// </summary>
        int TextLength { get; }

        event EventHandler HideSelectionChanged;
        event EventHandler ModifiedChanged;
        event EventHandler MultilineChanged;
        event EventHandler Click;

        event EventHandler AcceptsTabChanged;
        event EventHandler ReadOnlyChanged;

        void AppendText(string text);
        void Clear();
        void ClearUndo();
        void Copy();
        void Cut();
        void DeselectAll();
        /// <summary>
        /// These methods map between a client-area Point, a zero-based character index and a
        /// zero-based line number, as TextBoxBase does.
        /// </summary>
        char GetCharFromPosition(Point pt);
        int GetCharIndexFromPosition(Point pt);
        int GetFirstCharIndexFromLine(int lineNumber);
        int GetFirstCharIndexOfCurrentLine();
        int GetLineFromCharIndex(int index);
        Point GetPositionFromCharIndex(int index);
        void Paste();
        void ScrollToCaret();
        void Select(int start, int length);
        void SelectAll();
        void Undo();

    }
}
