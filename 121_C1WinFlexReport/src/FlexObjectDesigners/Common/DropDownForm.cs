/*
 * Provides a borderless pop-up form that paints its own caption strip with a title, an optional
 * icon and a close box, plus a helper that places a form just below a control. Subclasses set
 * IconVisible or CloserVisible, then call SetCaption and AdjustDropDownControls. The paint and
 * mouse handlers share the close-box hover flag, and releasing the mouse over the close box raises
 * OnDeactivate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexReport.FlexObjectDesigners.Common
{
    internal class DropDownForm : Form
    {
        private bool _closeButtonHasMouse;
        private bool _withCloser;
        private const int CaptionHeight = 17;
        private bool _withIcon;

        /// <summary>
        /// Places the form at the owner's bottom-left corner in screen coordinates, then keeps it
        /// inside the owner's working area: it is shifted right or left to fit, and moved above the
        /// owner if it overruns the bottom. For example, an owner whose top is at Y 700 and a form
        /// 150 px high give Y 550.
        /// </summary>
        internal static void PlaceForm(Control owner, Form form)
        {
            if (owner == null)
            {
                return;
            }
            form.Location = owner.PointToScreen(new Point(0, owner.Height));
            Rectangle workingArea = Screen.GetWorkingArea(owner);
            if (form.Location.X < workingArea.Left)
            {
                form.Location = new Point(workingArea.Left, form.Location.Y);
            }
            if ((form.Location.X + form.Size.Width) > workingArea.Right)
            {
                form.Location = new Point(workingArea.Right - form.Size.Width, form.Location.Y);
            }
            if ((form.Location.Y + form.Size.Height) > workingArea.Bottom)
            {
                Point point = owner.PointToScreen(new Point(0, 0));
                form.Location = new Point(form.Location.X, point.Y - form.Size.Height);
            }
        }

        protected bool CloserVisible
        {
            get { return _withCloser; }
            set { _withCloser = value; }
        }

        protected bool IconVisible
        {
            get { return _withIcon; }
            set { _withIcon = value; }
        }

        #region Drop down forms header

        /// <summary>
        /// With neither flag set, the close box is forced on, so the header always paints. The form
        /// grows 19 px (the 17 px caption plus 2), and each child moves down 18 px, plus 1 px right
        /// when it sits at X 0. Each call repeats the shift, so call it once, after the controls
        /// are added.
        /// </summary>
        protected void AdjustDropDownControls()
        {
            if (!_withIcon && !_withCloser)
                _withCloser = true;

            FormBorderStyle = FormBorderStyle.None;
            Size = new Size(Width, Height + CaptionHeight + 2);

            foreach (Control c in Controls)
            {
                int corrX = c.Location.X != 0 ? 0 : 1;
                c.Location = new Point(c.Location.X + corrX, c.Location.Y + CaptionHeight + 1);
            }
        }

        protected void SetCaption(string caption)
        {
            if (caption == null)
                return;
            // Strips '&' mnemonic markers and cuts at the first colon, so "&Font:" becomes "Font";
            // a colon at index 0 is kept because the test is > 0.
            string capWithoutMn = caption.Replace("&", "");
            Text = capWithoutMn.IndexOf(':') > 0 ? capWithoutMn.Substring(0, capWithoutMn.IndexOf(':')) : capWithoutMn;
        }

        private readonly Size _headerSize = new Size(14, 14);

        /// <summary>
        /// The close box is 14x14 at the caption's right end: with Width 200 it sits at X 184, Y
        /// (17-14)/2 = 1.
        /// </summary>
        private Rectangle HeaderRect
        {
            get { return new Rectangle(new Point(Width - _headerSize.Width - 2, (CaptionHeight - _headerSize.Height) / 2), _headerSize); }
        }

        private Color HiliteColor(Color color, float percent)
        {
            // Adds the same offset to each channel, clamped to 0..255, and keeps alpha: 40 percent
            // gives 102, so a channel of 200 becomes 255 and a channel of 100 becomes 202.
            int dc = (int)((255 * percent) / 100);
            int r = Math.Min(255, Math.Max(0, color.R + dc));
            int g = Math.Min(255, Math.Max(0, color.G + dc));
            int b = Math.Min(255, Math.Max(0, color.B + dc));
            return Color.FromArgb(color.A, r, g, b);
        }

        private void DrawCross(Graphics graphics, int x, int y, Brush brush)
        {
            // Draws two crossing 7-step diagonals of 2x1 px, starting 4 px inside the close box,
            // which form an X within the 14x14 box.
            x += 4;
            y += 4;
            for (int i = 0; i < 7; i++)
            {
                graphics.FillRectangle(brush, new Rectangle(x + i, y + i, 2, 1));
                graphics.FillRectangle(brush, new Rectangle((x + 6) - i, y + i, 2, 1));
            }
        }

        private void DrawCloseNormal(Graphics g)
        {
            Rectangle rect = HeaderRect;
            g.FillRectangle(SystemBrushes.ActiveCaption, rect);
            g.DrawRectangle(SystemPens.ActiveCaption, rect);
            DrawCross(g, rect.X, rect.Y, SystemBrushes.ActiveCaptionText);
        }

        private void DrawCloseOver(Graphics g)
        {
            Rectangle rect = HeaderRect;
            using (var brush = new SolidBrush(HiliteColor(SystemColors.ActiveCaption, 40)))
                g.FillRectangle(brush, rect);
            g.DrawRectangle(SystemPens.ButtonFace, rect);
            DrawCross(g, rect.X, rect.Y, SystemBrushes.ControlText);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!_withCloser && !_withIcon)
                return;
            Graphics g = e.Graphics;
            // With the pointer outside the close box, the border, caption strip, icon, title and
            // plain close box are drawn. With the pointer inside, only the highlighted close box
            // is drawn, because OnMouseMove invalidates just that box.
            if (!_closeButtonHasMouse)
            {
                g.DrawRectangle(Pens.Black, new Rectangle(new Point(0), new Size(Width - 1, Height - 1)));
                g.FillRectangle(SystemBrushes.ActiveCaption, new Rectangle(new Point(0), new Size(Width, CaptionHeight)));

                if (_withIcon)
                    g.DrawIcon(Icon, new Rectangle(new Point(1, 1), new Size(20, 20)));

                if (!string.IsNullOrEmpty(Text))
                {
                    Font captionFont = SystemFonts.CaptionFont;
                    SizeF sz = g.MeasureString(Text, captionFont);
                    PointF pos = new PointF(_withIcon ? 24 : 2, (CaptionHeight - sz.Height) / 2);
                    g.DrawString(Text, captionFont, SystemBrushes.ActiveCaptionText, pos);
                }

                DrawCloseNormal(g);
            }

            if (_closeButtonHasMouse)
                DrawCloseOver(g);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!_withCloser && !_withIcon)
                return;
            Rectangle r = HeaderRect;
            if (r.Contains(new Point(e.X, e.Y)) != _closeButtonHasMouse)
            {
                _closeButtonHasMouse = !_closeButtonHasMouse;
                // One pixel is added to the width and height because DrawRectangle's outline
                // reaches the rectangle's right and bottom edges.
                r = new Rectangle(r.Location, new Size(r.Width + 1, r.Height + 1));
                Invalidate(r);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!_withCloser && !_withIcon)
                return;
            if (e.Clicks > 0)
            {
                // Refreshes the hover flag from the release point before testing it, so only a
                // release over the close box raises OnDeactivate.
                OnMouseMove(e);
                if (_closeButtonHasMouse)
                {
                    OnDeactivate(new EventArgs());
                }
            }
        }

        #endregion Drop down forms header
    }
}
