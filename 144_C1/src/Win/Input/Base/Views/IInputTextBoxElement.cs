/*
 * An editor element that hosts a WinForms TextBox and adds ReadOnly, a separate get-only
 * IsReadOnlyStyle flag, and a placeholder color.
 */
namespace C1.Win.Input.Base.Views
{
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;
    using C1.Framework.Accessibility;

    internal interface IInputTextBoxElement : IInputEditorElement
    {
        TextBox TextBox { get; }
        bool ReadOnly { get; set; }
        bool IsReadOnlyStyle { get; }
        Color PlaceHolderForeColor { get; set; }
    }
}
