/*
 * Holds three helpers for the drop-down pickers: a comparer that orders colors by alpha, hue,
 * saturation and brightness, and a borderless form base that draws its own caption strip and close
 * box. It also holds a button base that paints a combo-style arrow at its right edge. A derived
 * form calls PlaceForm to sit under its owner, AdjustDropDownControls to make room for the
 * caption, and SetCaption for the title. The form tracks whether the pointer is over the close box
 * in _closeButtonHasMouse and repaints only that box when this changes. A click released on the
 * box raises Deactivate, so a derived form's handler can close it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.FlexReport.FlexObjectDesigners.Common
{
    /// <summary>
    /// Compares two colors.
    /// </summary>
    internal class ColorComparer : IComparer<Color>
    {
        /// <summary>
        /// Compare two colors: first by alpha, then by hue, then by saturation, then by brightness.
        /// </summary>
        /// <param name="color1">first Color to compare.</param>
        /// <param name="color2">second Color to compare.</param>
        /// <returns></returns>
        public int Compare(Color color1, Color color2)
        {
            byte A1 = color1.A;
            byte A2 = color2.A;
            float h1 = color1.GetHue();
            float h2 = color2.GetHue();
            float s1 = color1.GetSaturation();
            float s2 = color2.GetSaturation();
            float b1 = color1.GetBrightness();
            float b2 = color2.GetBrightness();

            // rounding... just in case...
            h1 = (float)Math.Round((double)h1, 6);
            // Rounding to six decimals makes values that differ only by float noise compare equal,
            // so the next key decides.
            h2 = (float)Math.Round((double)h2, 6);
            s1 = (float)Math.Round((double)s1, 6);
            s2 = (float)Math.Round((double)s2, 6);
            b1 = (float)Math.Round((double)b1, 6);
            b2 = (float)Math.Round((double)b2, 6);

            // comparing
            int result = 0;
            // Alpha comes first, so Transparent (A = 0) sorts before every opaque color. Among
            // opaque colors, grays have hue 0 and saturation 0, so Black and then White
            // (brightness 0 and 1) come before Red (hue 0, saturation 1).
            if (A1 < A2) result = -1;
            else if (A1 > A2) result = +1;
            else if (h1 < h2) result = -1;
            else if (h1 > h2) result = +1;
            else if (s1 < s2) result = -1;
            else if (s1 > s2) result = +1;
            else if (b1 < b2) result = -1;
            else if (b1 > b2) result = +1;

            // done
            return result;
        }
    }

    /// <summary>
    /// An auxiliary form for drop down list box and drondown date picker controls.
    /// </summary>
    internal class DropDownForm
        : System.Windows.Forms.Form
    {

        #region ** fields

        /// <summary>
        /// Size of the close box drawn at the right end of the caption strip.
        /// </summary>
        private System.Drawing.Size _headerSize = new System.Drawing.Size(14, 14);
        /// <summary>
        /// Height of the self-drawn caption strip; AdjustDropDownControls adds this plus 2 to the
        /// form height.
        /// </summary>
        private const int CaptionHeight = 17;
        /// <summary>
        /// True while the pointer is inside HeaderRect; flipped by OnMouseMove and read by OnPaint
        /// and OnMouseUp.
        /// </summary>
        private bool _closeButtonHasMouse;
        private bool _withCloser;
        private bool _withIcon;
        #endregion
        #region initialize

        /// <summary>
        /// Places the form's top-left corner at the owner's bottom-left, then clamps it
        /// horizontally into the owner's screen working area. If the form would still overflow the
        /// bottom, it moves above the owner. With the owner at screen Y 700 and height 23, a form
        /// 270 high and a working-area bottom of 800, 723 + 270 = 993 &gt; 800, so Y becomes 700 -
        /// 270 = 430.
        /// </summary>
        internal static void PlaceForm(Control owner, Form form)
        {
            // no owner? bail
            if (owner == null)
                return;

            // show it right under the owner (ideally)
            form.Location = owner.PointToScreen(new Point(0, owner.Height));

            // adjust location so the form is on the screen
            Rectangle wa = Screen.GetWorkingArea(owner);
            if (form.Location.X < wa.Left)
                form.Location = new Point(wa.Left, form.Location.Y);
            if (form.Location.X + form.Size.Width > wa.Right)
                form.Location = new Point(wa.Right - form.Size.Width, form.Location.Y);
            if (form.Location.Y + form.Size.Height > wa.Bottom)
            {
                Point pt = owner.PointToScreen(new Point(0, 0));
                form.Location = new Point(form.Location.X, pt.Y - form.Size.Height);
            }
        }
        #endregion

        #region protected control interface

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
 

        
        /// <summary>
        /// Forces the close box on when neither it nor the icon is requested. The remaining steps
        /// run on every call: the border is removed and the form grows by CaptionHeight + 2 = 19
        /// pixels. Each direct child then moves down 18 pixels, and right 1 pixel if it sat at X =
        /// 0, clearing the caption strip and the 1-pixel frame drawn in OnPaint. A second call
        /// shifts everything again.
        /// </summary>
        protected void AdjustDropDownControls()
        {
            if(!_withIcon && !_withCloser)
                _withCloser = true;
				FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
				Size = new System.Drawing.Size(Width, Height + CaptionHeight + 2);	
				foreach (Control control in Controls)
				{
					control.Location = new System.Drawing.Point(
						control.Location.X + ((control.Location.X == 0) ? 1 : 0), 
						control.Location.Y + CaptionHeight + 1);						
				}
        }
        /// <summary>
        /// Strips ampersands and cuts at the first colon when it is past index 0, so "&amp;Back
        /// Color:" becomes "Back Color"; a null caption leaves Text unchanged.
        /// </summary>
        protected void SetCaption(string caption)
        {
            // remove ampersand (e.g. "&start date:" --> "start date") and colon
            if (caption != null)
            {
                string text = caption.Replace("&", "");
                Text = (text.IndexOf(':') > 0) ? text.Substring(0, text.IndexOf(':')) : text;
            }
        }
        
        
        #endregion

        #region ** drawing

        /// <summary>
        /// A 14 by 14 box 2 pixels from the right edge, vertically centred in the strip at y = (17
        /// - 14) / 2 = 1.
        /// </summary>
        private Rectangle HeaderRect
        {
            get
            {
                return new Rectangle(
                    new System.Drawing.Point(Width - _headerSize.Width - 2, (CaptionHeight - _headerSize.Height) / 2),
                    _headerSize);
            }
        }

        /// <summary>
        /// Adds the same amount to each RGB channel, clamped to 0..255 and keeping alpha; percent
        /// 40 gives (int)(255 * 40 / 100) = 102, so R 10 becomes 112, and a negative percent
        /// darkens.
        /// </summary>
        private Color HiliteColor(Color color, float percent)
        {
            int amount = (int)(255 * percent / 100);

            int r = Math.Min(255, Math.Max(0, color.R + amount));
            int g = Math.Min(255, Math.Max(0, color.G + amount));
            int b = Math.Min(255, Math.Max(0, color.B + amount));

            return Color.FromArgb(color.A, r, g, b);
        }

        /// <summary>
        /// Draws an X as two diagonals of 2-by-1 strips over seven rows, offset 4 pixels into the
        /// box, covering columns x+4 to x+11 and rows y+4 to y+10.
        /// </summary>
        private void DrawCross(Graphics graphics, int x, int y, Brush brush)
        {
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
            Rectangle rc = HeaderRect;

            g.FillRectangle(SystemBrushes.ActiveCaption, rc);
            g.DrawRectangle(SystemPens.ActiveCaption, rc);

            DrawCross(g, rc.X, rc.Y, SystemBrushes.ActiveCaptionText);
        }

        /// <summary>
        /// Hover look: the caption color lightened by 40 percent, a button-face outline and a
        /// control-text cross.
        /// </summary>
        private void DrawCloseOver(Graphics g)
        {
            Rectangle rc = HeaderRect;

            using (SolidBrush b = new SolidBrush(HiliteColor(SystemColors.ActiveCaption, 40)))
            {
                g.FillRectangle(b, rc);
            }
            g.DrawRectangle(SystemPens.ButtonFace, rc);

            DrawCross(g, rc.X, rc.Y, SystemBrushes.ControlText);
        }

        /// <summary>
        /// With the pointer away from the close box, the full chrome is drawn: a 1-pixel black
        /// border, the caption strip and the optional 20 by 20 icon. Then come the title, starting
        /// at x 24 beside the icon or 2 without it and vertically centred in the strip, and the
        /// normal close box. With the pointer over the box, only the hot close box is drawn,
        /// matching the region OnMouseMove invalidates.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_withCloser || _withIcon)
            {
                Graphics g = e.Graphics;

                if (!_closeButtonHasMouse)
                {
                    g.DrawRectangle(Pens.Black,
                        new Rectangle(new Point(0), new Size(Width - 1, Height - 1)));

                    g.FillRectangle(SystemBrushes.ActiveCaption, new Rectangle(new Point(0), new Size(Width, CaptionHeight)));
                    
                    if(_withIcon)
                        g.DrawIcon(Icon, new Rectangle(new Point(1,1), new Size(20, 20)));
                    if (Text != null && Text != "")
                    {
                        var font = SystemFonts.CaptionFont;
                        SizeF sz = g.MeasureString(Text, font);
                        PointF pt = new PointF(_withIcon ? 24 : 2, (CaptionHeight - sz.Height) / 2);
                        g.DrawString(Text, font, SystemBrushes.ActiveCaptionText, pt);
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
            if (_withCloser || _withIcon)
            {
                Rectangle rc = HeaderRect;
                // Repaints only when the pointer crosses the box edge, not on every move.
                if (rc.Contains(new Point(e.X, e.Y)) != _closeButtonHasMouse)
                {
                    _closeButtonHasMouse = !_closeButtonHasMouse;

                    // A rectangle outline reaches one pixel past its Width and Height, so the
                    // invalidated area is widened by one to include it.
                    rc = new Rectangle(rc.Location, new Size(rc.Width + 1, rc.Height + 1));
                    Invalidate(rc);
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_withCloser || _withIcon)
            {
                if (e.Clicks > 0)
                {
                    // Redoes the hit test at the release point, so a press that is dragged off the
                    // box does not close the form.
                    OnMouseMove(e);
                    // OnDeactivate raises Deactivate, which ColorPickerForm handles by closing.
                    if (_closeButtonHasMouse)
                        OnDeactivate(new System.EventArgs());
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// An auxiliary button control to provide dropdown functionality for the color picker button.
    /// </summary>
    internal class DropDownButton : System.Windows.Forms.Button
    {
        #region ** fields
        #endregion

        #region ** object model
        /// <summary>
        /// Gets a value indicating whether DropDown Form is displayed.
        /// </summary>
        public bool IsDialog { get; protected set; }
        #endregion

        #region ** constructor

        public DropDownButton()
        {
            // Derived buttons set this while their drop-down is open; ColorPickerButton sets it
            // for the duration of its picker.
            IsDialog = false;
            FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            // The arrow is drawn from the Paint event, which the base OnPaint raises.
            // ColorPickerButton's swatch, drawn after base.OnPaint, ends at Right - 23, just left
            // of this arrow at Right - 20.
            Paint += new PaintEventHandler(DropDownButton_Paint);
        }
        #endregion

        #region ** button drawing
        
        /// <summary>
        /// The arrow strip is 15 pixels wide, starts 20 pixels in from the right and is inset 3
        /// pixels at top and bottom; the flat combo button is also the fallback when visual styles
        /// are off.
        /// </summary>
        private void DropDownButton_Paint(object sender, PaintEventArgs e)
        {
            // get drop-down bounds
            Rectangle rc = new Rectangle(ClientRectangle.Right - 20, ClientRectangle.Top + 3, 15, ClientRectangle.Height - 6);
            // draw drop-down
            if (FlatStyle == FlatStyle.Flat)
            {
                ControlPaint.DrawComboButton(e.Graphics, rc, ButtonState.Flat);
            }
            else if(Application.RenderWithVisualStyles)
            {
                // The disabled look follows Enabled.
                ComboBoxState cs = Enabled ? ComboBoxState.Normal : ComboBoxState.Disabled;
                ComboBoxRenderer.DrawDropDownButton(e.Graphics, rc, cs);
            }
            else
                ControlPaint.DrawComboButton(e.Graphics, rc, ButtonState.Flat);
        }

        #endregion
    }
}
