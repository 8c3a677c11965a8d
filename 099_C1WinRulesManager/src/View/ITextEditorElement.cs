/*
 * Describes a styled text editor wrapping a WinForms text box, with a companion button, validity
 * flag and end-of-edit event.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.RulesManager.View
{
    internal interface ITextEditorElement : IStyledElement
    {        
        event EventHandler EndEdit;

        bool IsValid { get; set; }
        string Text { get; set; }
        TextBoxBase TextBox { get; }
        IStyledButtonElement Button { get; }
    }
}
