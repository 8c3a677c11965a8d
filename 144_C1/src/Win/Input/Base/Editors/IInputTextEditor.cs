/*
 * Declares the contract for a text editor that turns typed text into a typed value. It holds
 * settings for culture, data type, trimming, formatting, placeholder and data binding, plus
 * parsing and validation operations. The editor is attached to its host through SetHolder, which
 * takes an ITextBoxHolder.
 */
namespace C1.Win.Input.Base.Editors
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using C1.Win.Input.Validation;

    internal interface IInputTextEditor
    {
        bool AcceptsEscape { get; set; }

        InitialSelection InitialSelection { get; set; }

        /// <summary>
        /// Unlike InitialSelection, this has no setter, so callers can read the default but cannot
        /// change it through this interface.
        /// </summary>
        InitialSelection DefaultInitialSelection { get; }

        CultureInfo CultureInfo { get; set; }

        Type DataType { get; set; }

        bool EmptyAsNull { get; set; }

        bool ErrorState { get; }

        string DataMember { get; set; }

        object DataSource { get; set; }

        object Value { get; set; }

        bool DisableOnNoData { get; set; }

        string NullText { get; set; }

        bool TrimStart { get; set; }

        bool TrimEnd { get; set; }

        LengthUnit MaxLengthUnit { get; set; }

        int MaxLineCount { get; set; }

        bool CaseSensitive { get; set; }

        FormatType FormatType { get; set; }

        string CustomFormat { get; set; }

        string PlaceHolder { get; set; }

        bool InternalModified { get; set; }

        ExitOnLeftRightKey ExitOnLeftRightKey { get; set; }

        object Tag { get; set; }

        bool TabStop { get; set; }
        Color PlaceHolderForeColor { get; set; }
        bool IsImeCharComposition { get; }
        CharCategories CharCategories { get; set; }

        void SetHolder(ITextBoxHolder holder);
        /// <summary>
        /// The outcome comes back as an ErrorReason, and the value comes back through the out
        /// parameter, so one call yields both.
        /// </summary>
        ErrorReason ParseContent(out object parsedValue, ErrorInfo errorInfo);
        void ValidateText();
        bool UpdateValueWithCurrentText();
        /// <summary>
        /// parsedValue is passed by ref, so an implementation can replace the value the caller ends
        /// up with.
        /// </summary>
        bool CheckValidationResult(ErrorReason reason, ref object parsedValue, ErrorInfo errorInfo);
        void UpdateDataBinding(CollectionChangeEventArgs e);
        void UpdateText();
        void VisibleStateUpdated();
        void UpdateSelection();
        void BeginInit();
        void EndInit();
        void Initialize(object value, IDictionary attrs);
        bool HandleFinishEdit(KeyEventArgs e);
        /// <summary>
        /// The Message is taken by ref, as in the WinForms WndProc pattern, where a handler may set
        /// the message result.
        /// </summary>
        void RaiseWndProc(ref Message m);
    }
}
