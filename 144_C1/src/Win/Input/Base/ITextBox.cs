/*
 * Adds to ITextBoxBase the TextBox settings for alignment, scroll bars, password masking, casing,
 * auto-complete and AcceptsReturn.
 */
namespace C1.Win.Input.Base
{
    using System;
    using System.Windows.Forms;

    internal interface ITextBox : ITextBoxBase
    { 
        HorizontalAlignment TextAlign { get; set; }
        ScrollBars ScrollBars { get; set; }
        char PasswordChar { get; set; }
        CharacterCasing CharacterCasing { get; set; }
        AutoCompleteStringCollection AutoCompleteCustomSource { get; set; }
        AutoCompleteSource AutoCompleteSource { get; set; }
        AutoCompleteMode AutoCompleteMode { get; set; }
        bool UseSystemPasswordChar { get; set; }
        bool AcceptsReturn { get; set; }

        event EventHandler TextAlignChanged;

        /// <summary>
        /// Overloads the parameterless Paste of ITextBoxBase by taking the text to insert, as
        /// WinForms TextBox.Paste(string) does.
        /// </summary>
        void Paste(string text);
    }
}
