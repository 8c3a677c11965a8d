/*
 * Extends the drop-down contract with what an editable drop-down exposes. This covers text-box
 * style editing (text, selection, password, casing, auto-complete and undo) and value conversion
 * settings (DataType, Value, CultureInfo, format and null handling, trimming and length unit). It
 * also exposes the validation objects, with events declared in before and after pairs for
 * pre-validation, parsing and post-validation. ValidateText, UpdateValueWithCurrentText,
 * CheckValidationResult and ParseContent have the same signatures as on IInputTextEditor, so an
 * implementation can pass them straight to an editor of that type.
 */
namespace C1.Win.Input.Base
{
    using System;
    using System.Globalization;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;
    using C1.Framework;
    using C1.Win.Input.Formating;
    using C1.Win.Input.Validation;

    public interface IDropDownEditorBase : IDropDownControlBase
    {
        DropDownStyle DropDownStyle { get; set; }
        String Placeholder { get; set; }
        /// <summary>
        /// These four objects have no setter, so they cannot be replaced through this interface,
        /// only read.
        /// </summary>
        PreValidation PreValidation { get; }
        ParseInfo ParseInfo { get; }
        PostValidation PostValidation { get; }
        ErrorInfo ErrorInfo { get; }
        Type DataType { get; set; }
        object Value { get; set; }
        CultureInfo CultureInfo { get; set; }
        bool MarkEmpty { get; set; }
        bool AcceptsEscape { get; set; }
        InitialSelection InitialSelection { get; set; }
        bool DisableOnNoData { get; set; }
        VerticalAlignment VerticalAlign { get; set; }
        ExitOnLeftRightKey ExitOnLeftRightKey { get; set; }
        bool TrimEnd { get; set; }
        bool TrimStart { get; set; }
        LengthUnit MaxLengthUnit { get; set; }
        bool CaseSensitive { get; set; }
        /// <summary>
        /// Display and editing use two separate FormatInfo objects, and neither can be replaced
        /// through this interface.
        /// </summary>
        FormatInfo DisplayFormat { get; }
        FormatInfo EditFormat { get; }
        string CustomFormat { get; set; }
        FormatType FormatType { get; set; }
        string NullText { get; set; }
        bool EmptyAsNull { get; set; }
        HorizontalAlignment TextAlign { get; set; }
        char PasswordChar { get; set; }
        CharacterCasing CharacterCasing { get; set; }
        AutoCompleteStringCollection AutoCompleteCustomSource { get; set; }
        AutoCompleteSource AutoCompleteSource { get; set; }
        AutoCompleteMode AutoCompleteMode { get; set; }
        bool UseSystemPasswordChar { get; set; }
        string Text { get; set; }
        bool ShortcutsEnabled { get; set; }
        bool CanUndo { get; }
        bool HideSelection { get; set; }
        int MaxLength { get; set; }
        int SelectionStart { get; set; }
        int SelectionLength { get; set; }
        string SelectedText { get; set; }
        int TextLength { get; }

        event EventHandler HideSelectionChanged;
        event EventHandler TextAlignChanged;
        event EventHandler VerticalAlignChanged;
        event EventHandler DataTypeChanged;
        event EventHandler ValueChanged;
        event EventHandler<PreValidationEventArgs> PreValidating;
        event EventHandler<PreValidationEventArgs> PreValidated;
        event EventHandler<PostValidationEventArgs> PostValidating;
        event EventHandler<PostValidationEventArgs> PostValidated;
        event EventHandler<ValidationErrorEventArgs> ValidationError;
        event EventHandler<ParseEventArgs> Parsing;
        event EventHandler<ParseEventArgs> Parsed;
        event EventHandler<C1.Win.Input.Formating.FormatErrorEventArgs> FormatError;
        event EventHandler<C1.Win.Input.Formating.FormatEventArgs> Formatting;

        void ValidateText();
        bool UpdateValueWithCurrentText();
        /// <summary>
        /// parsedValue is passed by ref, so the check may hand a different value back to the
        /// caller.
        /// </summary>
        bool CheckValidationResult(ErrorReason reason, ref object parsedValue, ErrorInfo errorInfo);
        ErrorReason ParseContent(out object parsedValue, ErrorInfo errorInfo);
        /// <summary>
        /// Works with SelectionStart and SelectionLength: start is the index of the first selected
        /// character and length is how many follow.
        /// </summary>
        void Select(int start, int length);
        void SelectAll();
    }
}
