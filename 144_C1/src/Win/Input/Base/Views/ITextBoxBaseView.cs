/*
 * Describes the view shared by text-box based controls: empty marking, horizontal and vertical
 * alignment, read-only, enabled and focus state, and access to the embedded TextBox. The four On
 * methods take the same EventArgs as the WinForms focus and mouse enter and leave events, so those
 * notifications can be handed to the view.
 */
namespace C1.Win.Input.Base.Views
{
    using System;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;
    using C1.Framework.Accessibility;

    /// <summary>
    /// Describes common properties and methods of the <see cref="C1BaseDropDown"/> and <see cref="C1TextBox"/> views.
    /// </summary>
    public interface ITextBoxBaseView : IInputEditorViewBase, IAccessibleElementsHolder
    {
        bool MarkEmpty { get; set; }

        HorizontalAlignment HorizontalAlignment { get; set; }

        VerticalAlignment VerticalAlignment { get; set; }

        TextBox GetTextBox();

        bool ReadOnly { get; set; }

        bool IsEnabled { get; }

        bool Focused { get; }

        void OnGotFocus(EventArgs e);
        void OnMouseEnter(EventArgs e);
        void OnMouseLeave(EventArgs e);
        void OnLostFocus(EventArgs e);
    }
}
