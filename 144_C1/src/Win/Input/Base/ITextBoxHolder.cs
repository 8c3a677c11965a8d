/*
 * Lets an editor reach the control that hosts it. The host exposes its design-mode, visibility,
 * enabled and disposed state, its bindings, and the validation, parse and format objects. It also
 * has Raise methods named for the events it exposes. An editor receives this holder through
 * IInputTextEditor.SetHolder. InternalWndProc takes the Message by ref, so window messages can be
 * passed on to the host with their result.
 */
namespace C1.Win.Input.Base
{
    using System;
    using System.Windows.Forms;
    using C1.Win.Input.Formating;
    using C1.Win.Input.Validation;

    internal interface ITextBoxHolder
    {
        bool IsDesignMode { get; }
        ControlBindingsCollection DataBindings { get; }
        bool Enabled { get; set; }

        ErrorInfo ErrorInfo { get; }
        PreValidation PreValidation { get; }
        PostValidation PostValidation { get; }
        ParseInfo ParseInfo { get; }

        FormatInfo EditFormat { get; }
        FormatInfo DisplayFormat { get; }

        bool Visible { get; }

        bool IsDisposed { get; }

        void RaiseDataTypeChanged(EventArgs e);
        void RaiseValueChanged(EventArgs e);
        void RaiseValidationError(ValidationErrorEventArgs e);
        void RaiseUpDownButtonClick(UpDownButtonClickEventArgs e);
        void RaiseCustomButtonClick(EventArgs e);
        void RaiseModalButtonClick(EventArgs e);
        void InternalWndProc(ref Message m);
    }
}
