/*
 * Base for drop-down list buttons that draw each item as a sample line beside its text. Subclasses
 * supply CreatePen. An index of -1 asks for the pen of the current value, which is painted on the
 * button face. A list index asks for that item's pen, which is painted in the owner-drawn list. A
 * null pen means no line is drawn.
 */
using System;
using System.Drawing;
using SmartAssembly.Attributes;
using ChartLp = C1.Win.FlexReport.Chart.ChartLinePattern;
using C1.Win.FlexReport.FlexObjectDesigners.Common;
using System.Windows.Forms;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    internal abstract class LineButton : ListButton
    {
        /// <summary>
        /// Pixels kept free so a thick pen stays inside the button's client height.
        /// </summary>
        private const int ButtonPenClipping = 6;

        protected abstract Pen CreatePen(Color clr, int index);
        protected LineButton()
        {
            // Defaults the items to every line pattern; subclasses may replace them.
            Items = Enum.GetValues(typeof(ChartLp));
            ListBox.DrawMode = DrawMode.OwnerDrawFixed;
            ListBox.DrawItem += new DrawItemEventHandler(_lb_DrawItem);
        }

        /// <summary>
        /// Caps a pen width at the client height minus 6. On a 25-pixel-high button a width of 10
        /// stays 10; on a 14-pixel-high button it becomes 8.
        /// </summary>
        protected int LimitPen(int width)
        {
            int value = ClientRectangle.Height - ButtonPenClipping;
            if (width > value) width = value;
            return width;
        }

        private void _lb_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();

            SolidBrush sb = new SolidBrush(e.ForeColor);
            Pen pen = CreatePen(e.ForeColor, e.Index);
            if (pen != null)
            {
                // The line runs at mid-height from the item's left edge to x 30, and the text
                // starts at x 34 so the two don't overlap.
                int y = e.Bounds.Y + e.Bounds.Height / 2;
                e.Graphics.DrawLine(pen, e.Bounds.X + 2, y, 30, y);
                pen.Dispose();
            }

            e.Graphics.DrawString(this.ListBox.Items[e.Index].ToString(),
                e.Font, sb, e.Bounds.X + 34, e.Bounds.Y);
            sb.Dispose();
            if (e.State == DrawItemState.Selected)
            {
                e.DrawFocusRectangle();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Pen pen = CreatePen(ForeColor, -1);
            if (pen == null) return;
            int y = ClientRectangle.Y + ClientRectangle.Height / 2;

            // The face sample is 30 pixels long and ends 21 pixels from the right edge.
            e.Graphics.DrawLine(pen, ClientRectangle.Right - 51, y,
                ClientRectangle.Right - 21, y);
            pen.Dispose();
        }
    }
}
