/*
 * Draws a clickable round colour swatch whose Value is its fill colour. A click raises
 * ValueChanged, and while pressed the swatch draws a check mark in black or white depending on how
 * light the fill is. ApplyStyle only sets the border colours for the normal and hot states.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Framework;
using C1.Win.RulesManager.Styles;
using C1.Util;

namespace C1.Win.RulesManager.View
{
    internal class ColorElement : Element, IValuableElement<Color>, IStyledElement
    {
        public event EventHandler ValueChanged;
        /// <summary>
        /// The element is a square 2·radius wide. The corner radius is reduced by the 1-unit border
        /// so the rounded border fits inside; for example, radius 8 gives a 16×16 swatch with
        /// corners of 7.
        /// </summary>
        public ColorElement(Color color, int radius)
        {
            this.HitTestable = true;
            int diameter = radius * 2;
            this.Size = new Size(diameter, diameter);
            int border = 1;
            radius = radius - border;

            Style = new C1.Framework.Style()
            {
                Border = border,
                BackColor = color,
                Corners = new Corners(radius),
                BorderColor = Color.Transparent
            };
            // The hot style starts as a copy, so hovering changes only the border colour that
            // ApplyStyle sets.
            Style.Hot = Style.Clone();
        }

        public Color Value
        {
            get
            {
                return Style.BackColor;
            }
            // Assigns the incoming value as the swatch fill colour.
            set
            {
                // The fill is written to both the normal and hot styles so the swatch keeps its
                // colour while hovered.
                Style.BackColor = Style.Hot.BackColor = value;
            }
        }

        public void ApplyStyle(RulesManagerStyles theme)
        {
            Style.BorderColor = theme.Buttons.ImageButton.Default.ForeColor;
            Style.Hot.BorderColor = theme.Buttons.ImageButton.Pressed.ForeColor;
            SetDirty();
        }

        public override void Render(Graphics g, Rectangle r)
        {
            base.Render(g, r);
            if (IsPressed)
            {
                // Brightness above 0.5 counts as a light fill and gets a black check; darker fills
                // get a white one.
                using (Pen p = new Pen(Style.BackColor.GetBrightness() > 0.5 ? Color.Black : Color.White, 1.8f))
                {
                    // The check is sized from the height: for a 24-high rect, h = 8 and w = 4, so
                    // it runs from (X+W/4, Y+12) down to (+4, Y+16) and then up to (+8, Y+8).
                    float h = r.Height / 3f;
                    float w = h / 2f;
                    var p1 = new PointF(r.X + r.Width / 4f, r.Y + h + w);
                    var p2 = new PointF(p1.X + w, p1.Y + w);
                    var p3 = new PointF(p2.X + h, p2.Y - h);
                    g.DrawLines(p, new PointF[] { p1, p2, p3 });
                }
            }
        }

        public override void OnClick(EventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }

        public override void OnMouseEnter(EventArgs e)
        {
            this.Hot();
        }

        public override void OnMouseLeave(EventArgs e)
        {
            this.CheckHot();
        }

        public override void OnMouseLeaveHover(EventArgs e)
        {
        }
        public override void OnMouseLostCapture(System.Windows.Forms.MouseEventArgs e)
        {
        }
        public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
        }

        /// <summary>
        /// Losing focus drops the hover highlight.
        /// </summary>
        public override void OnLostFocus(EventArgs e)
        {
            this.IsHot = false;
        }

        /// <summary>
        /// The press is held on mouse release, so the swatch stays pressed after a click.
        /// </summary>
        public override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            this.HoldPress(e);
        }
    }
}
