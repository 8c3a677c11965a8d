/*
 * Implements a borderless drop-down form that paints its own caption strip, with an optional icon,
 * title text and a close button in the top-right corner. Subclasses set CloserVisible or
 * IconVisible, then call AdjustDropDownControls once to drop the system border and push the child
 * controls below the strip, and SetCaption to set the title. OnPaint draws the strip from the
 * shared _closeButtonHasMouse flag, and OnMouseMove keeps that flag in step with the pointer.
 * OnMouseUp over the button calls OnDeactivate, which a subclass can use to close the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;


namespace C1.Win.C1Chart.Designer
{
    internal class DropDownFormBase : Form
    {
        public DropDownFormBase()
            : base()
        { }
        
        private bool _closeButtonHasMouse = false;
        private bool _withCloser = false;
        private bool _withIcon = false;
        /// <summary>
        /// Height of the painted caption strip in pixels; layout, text centring and the button
        /// position all derive from it.
        /// </summary>
        private int _captionHeight = 17;
        /// <summary>
        /// Size of the close button square.
        /// </summary>
        private Size _bsz = new Size(14, 14);
        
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

        protected void AdjustDropDownControls()
        {
            // Turning the closer on when neither part is chosen means painting and mouse handling,
            // which test either flag, always run after this call.
            if (!_withIcon && !_withCloser)
            {
                _withCloser = true;
            }
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            // The form grows by the caption height plus 2 (19 px with the default 17), so each
            // call adds that height again; call it once.
            this.Size = new Size(this.Width, this.Height + _captionHeight + 2);
            foreach (Control c in this.Controls)
            {
                // Controls at X = 0 move right 1 px to clear the 1 px border drawn in OnPaint, and
                // every control moves down by 18 px (caption 17 + 1).
                int dx = c.Location.X == 0 ? 1 : 0;
                c.Location = new Point(c.Location.X + dx, c.Location.Y + _captionHeight + 1);
            }
        }

        protected void SetCaption(string caption)
        {
            if (caption != null)
            {
                // Mnemonic '&' markers are removed and only the text before the first colon is
                // kept, e.g. "&Labels:" gives "Labels"; a colon at index 0 is kept because the
                // test is > 0.
                string c = caption.Replace("&", "");
                if (c.IndexOf(':') > 0)
                {
                    this.Text = c.Substring(0, c.IndexOf(':'));
                }
                else
                {
                    this.Text = c;
                }
            }
        }

        private Rectangle _headerRect
        {
            get
            {
                // Right-aligned 2 px from the edge and centred in the caption: with Width 200 this
                // gives x = 200 - 14 - 2 = 184 and y = (17 - 14) / 2 = 1 by integer division.
                return new Rectangle(new Point(Width - _bsz.Width - 2, (_captionHeight - _bsz.Height) / 2), _bsz);
            }
        }

        private Color HiliteColor(Color color, float percent)
        {
            // The same offset is added to each RGB channel and clamped to 0..255, keeping alpha:
            // 40 percent gives delta 102, so a channel of 200 becomes 255 and 100 becomes 202; a
            // negative percent darkens.
            int delta = (int)(255.0f * percent / 100.0f);
            int r = Math.Min(255, Math.Max(0, color.R + delta));
            int g = Math.Min(255, Math.Max(0, color.G + delta));
            int b = Math.Min(255, Math.Max(0, color.B + delta));

            return Color.FromArgb(color.A, r, g, b);
        }

        private void DrawCross(Graphics graphics, int x, int y, Brush brush)
        {
            // Starting 4 px inside the button, seven 2x1 strips along each diagonal form an X
            // about 8 px wide and 7 px tall.
            x += 4;
            y += 4;

            for (int i = 0; i < 7; i++)
            {
                graphics.FillRectangle(brush, new Rectangle(x + i, y + i, 2, 1));
                graphics.FillRectangle(brush, new Rectangle(x + 6 - i, y + i, 2, 1));
            }
        }
        
        private void DrawCloseNormal(Graphics g)
        {
            Rectangle rect = _headerRect;

            g.FillRectangle(SystemBrushes.ActiveCaption, rect);
            g.DrawRectangle(SystemPens.ActiveCaption, rect);
            DrawCross(g, rect.X, rect.Y, SystemBrushes.ActiveCaptionText);
        }

        private void DrawCloseOver(Graphics g)
        {
            Rectangle rect = _headerRect;
            using (SolidBrush brush = new SolidBrush(HiliteColor(SystemColors.ActiveCaption, 40.0f)))
            {
                g.FillRectangle(brush, rect);
            }
            g.DrawRectangle(SystemPens.ButtonFace, rect);
            DrawCross(g, rect.X, rect.Y, SystemBrushes.ControlText);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if ((_withCloser) || (_withIcon))
            {
                Graphics g = e.Graphics;
                // With the pointer off the button the whole caption is painted; when hovered only
                // the button is redrawn, since OnMouseMove invalidates just the button rectangle
                // and the caption around it stays as painted.
                if (!_closeButtonHasMouse)
                {
                    // Width - 1 and Height - 1 keep the right and bottom border lines inside the
                    // form.
                    g.DrawRectangle(Pens.Black, new Rectangle(new Point(0, 0), new Size(this.Width - 1, this.Height - 1)));

                    g.FillRectangle(SystemBrushes.ActiveCaption, new Rectangle(new Point(0, 0), new Size(this.Width, _captionHeight)));
                    if (_withIcon)
                    {
                        g.DrawIcon(this.Icon, new Rectangle(new Point(1, 1), new Size(20, 20)));
                    }

                    if ((this.Text != null) && (this.Text.Length > 0))
                    {
                        Font fnt = null;
                        fnt = SystemFonts.CaptionFont;
                        SizeF size = g.MeasureString(this.Text, fnt);
                        // Text starts at x = 24 to clear the icon, or at 2 without one, and is
                        // centred vertically in the caption from its measured height.
                        PointF pt = new PointF(_withIcon ? 24 : 2, (_captionHeight - size.Height) / 2);
                        g.DrawString(this.Text, fnt, SystemBrushes.ActiveCaptionText, pt);
                    }
                    
                    DrawCloseNormal(g);
                }
                if (_closeButtonHasMouse)
                {
                    DrawCloseOver(g);
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if ((_withCloser) || (_withIcon))
            {
                Rectangle rect = _headerRect;
                // The flag flips only when containment differs from it, so repaints happen on
                // entering or leaving the button, not on every move.
                if (rect.Contains(new Point(e.X, e.Y)) != _closeButtonHasMouse)
                {
                    _closeButtonHasMouse = !_closeButtonHasMouse;
                    
                    // The rectangle is widened by 1 px because DrawRectangle's outline reaches one
                    // pixel past the rectangle on the right and bottom.
                    rect = new Rectangle(rect.Location, new Size(rect.Width + 1, rect.Height + 1));
                    Invalidate(rect);
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if ((_withCloser) || (_withIcon))
            {
                if (e.Clicks > 0)
                {
                    // The hover test is re-run at the release point, so a press that ends off the
                    // button does not count; over the button OnDeactivate is invoked, which
                    // PanelForm turns into closing the form.
                    this.OnMouseMove(e);

                    if (_closeButtonHasMouse)
                    {
                        OnDeactivate(new EventArgs());
                    }
                }
            }
        }
    }
}
