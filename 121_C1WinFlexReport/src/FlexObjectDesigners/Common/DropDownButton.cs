/*
 * Paints a combo-box style drop-down arrow over the right end of a standard button, after the
 * button's own painting; subclasses set IsDialog while their drop-down is open.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.FlexReport.FlexObjectDesigners.Common
{
    internal class DropDownButton : Button
    {
        public bool IsDialog { get; protected set; }

        public DropDownButton()
        {
            IsDialog = false;
            FlatStyle = FlatStyle.Standard;
            Paint += DropDownButton_Paint;
        }

        private void DropDownButton_Paint(object sender, PaintEventArgs e)
        {
            // The arrow box sits 20 px in from the right edge, is 15 px wide and is inset 3 px top
            // and bottom, so a 100x23 button gets X 80, Y 3, 15x17.
            Rectangle r = new Rectangle(ClientRectangle.Right - 20, ClientRectangle.Top + 3, 15, ClientRectangle.Height - 6);
            if (FlatStyle == FlatStyle.Flat)
                ControlPaint.DrawComboButton(e.Graphics, r, ButtonState.Flat);
            else if (Application.RenderWithVisualStyles)
            {
                ComboBoxState State = Enabled ? ComboBoxState.Normal : ComboBoxState.Disabled;
                ComboBoxRenderer.DrawDropDownButton(e.Graphics, r, State);
            }
            else
                ControlPaint.DrawComboButton(e.Graphics, r, ButtonState.Flat);
        }
    }
}
