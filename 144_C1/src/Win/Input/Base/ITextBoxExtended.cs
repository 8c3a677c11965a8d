/*
 * Combines the text box contract with the features of an input control: buttons, placeholder,
 * image, data binding, typed value conversion with culture and format settings, character
 * categories and the validation objects. It shares most members with IDropDownEditorBase, but it
 * adds MaxLineCount and CharCategories and has no drop-down open state. ITextBoxBase is listed
 * again although ITextBox already derives from it; an interface appears only once in the inherited
 * set, so this changes nothing.
 */
namespace C1.Win.Input.Base
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;
    using C1.Framework;
    using C1.Win.Input.Formating;
    using C1.Win.Input.Validation;

    internal interface ITextBoxExtended : ITextBox, ITextBoxBase
    {
        /// <summary>
        /// Read-only, so the button settings object itself cannot be swapped through this
        /// interface.
        /// </summary>
        ButtonsSettings ButtonsSettings { get; }
        string Placeholder { get; set; }
        string DataMember { get; set; }
        object DataSource { get; set; }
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
        int MaxLineCount { get; set; }
        bool CaseSensitive { get; set; }
        PreValidation PreValidation { get; }
        ParseInfo ParseInfo { get; }
        PostValidation PostValidation { get; }
        ErrorInfo ErrorInfo { get; }
        string CustomFormat { get; set; }
        FormatInfo DisplayFormat { get; }
        FormatInfo EditFormat { get; }
        /// <summary>
        /// CharCategories also appears on IInputTextEditor with getter and setter, so the setting
        /// can be passed on to an editor of that type.
        /// </summary>
        CharCategories CharCategories { get; set; }
        FormatType FormatType { get; set; }
        string NullText { get; set; }
        bool EmptyAsNull { get; set; }
        C1Icon Icon { get; set; }
        Image Image { get; set; }
        int ImageIndex { get; set; }
        string ImageKey { get; set; }
        ImageList ImageList { get; set; }

        /// <summary>
        /// These three operations match the IInputTextEditor signatures, including the by-ref
        /// parsedValue in CheckValidationResult.
        /// </summary>
        void ValidateText();
        bool UpdateValueWithCurrentText();
        bool CheckValidationResult(ErrorReason reason, ref object parsedValue, ErrorInfo errorInfo);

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
        /// <summary>
        /// There are four button events: up-down, drop-down, modal and custom, and only the up-down
        /// one has its own argument type.
        /// </summary>
        event EventHandler<UpDownButtonClickEventArgs> UpDownButtonClick;
        event EventHandler DropDownButtonClick;
        event EventHandler ModalButtonClick;
        event EventHandler CustomButtonClick;
        event EventHandler<FormatErrorEventArgs> FormatError;
        event EventHandler<FormatEventArgs> Formatting;
    }
}
