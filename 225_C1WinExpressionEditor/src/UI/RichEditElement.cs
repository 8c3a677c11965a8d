/*
 * Hosts a WinForms control as an element that supports both reading directions, takes focus and
 * acts as a tab stop. ApplyStyle copies text color, font, border, back color, border color,
 * margins and padding into the element's own style and mirrors the back color onto the hosted
 * control.
 */
using C1.Framework;
using System.Windows.Forms;

namespace C1.Win.ExpressionEditor.UI
{
    internal class RichEditElement : ControlHostElement
    {
        public RichEditElement()
        {
            SetFlags(ElementFlags.LeftToRight 
                   | ElementFlags.RightToLeft 
                   | ElementFlags.Focusable 
                   | ElementFlags.IsFocused 
                   | ElementFlags.TabStop, true);
        }            

        public void ApplyStyle(Style style)
        {
            if (Style == null)
            {
                Style = new Style();
            }
            Style.ForeColor = style.ForeColor;
            Style.Font = style.Font;
            Style.Border = style.Border;
            Style.BackColor = style.BackColor;
            Style.BorderColor = style.BorderColor;
            Style.Margins = style.Margins;
            Style.Padding = style.Padding;
            if (Control != null)
            {
                // An empty or transparent theme color resets the control to its default background
                // instead of being assigned.
                if (Style.BackColor.IsEmpty || Style.BackColor == System.Drawing.Color.Transparent)
                {
                    Control.ResetBackColor();
                }
                else
                {
                    Control.BackColor = Style.BackColor;
                }
            }
            SetDirty();
        }        
    }    
}
