/*
 * A small box that previews a rule's style, drawing sample text with the rule's font style,
 * colors, border and alignment. UpdateWith copies the rule style into this element's Style, or
 * resets to defaults when there is no rule or style, then resizes and repaints. For a gradient
 * background it keeps five colors (first, blend, middle, blend, last), which RenderContent paints
 * as vertical strips before the text. Layout keeps the element at least as large as the size
 * computed from the sample text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.RulesManager.View
{
	internal class PreviewElement : BaseTextElement
    {
        /// <summary>
        /// Starts at 32 by 32 scaled pixels, with a one-pixel border and padding of 4 and 2 scaled
        /// pixels.
        /// </summary>
        public PreviewElement() : base(c_defaultText)
        {
            var defaultSize = Util.HighDpi.Scale(c_defaultSize, c_defaultSize);
            _scaledSize = base.Size = defaultSize;
            this.Style.Border = Util.HighDpi.Scale(1);
            this.Style.Padding = new Thickness(Util.HighDpi.Scale(4), Util.HighDpi.Scale(2));
        }

        public void UpdateWith(IRule rule)
        {
            IItemStyleEx style = rule != null ? rule.Style : null;
            if(style != null)
            {
                // The element owns the font it creates; the previous one is disposed before the
                // new one, built from the current font with the rule's FontStyle, replaces it.
                _font?.Dispose();
                this.Style.Font = _font = new Font(Element.GetFont(this), style.FontStyle);
                // Empty colors map to a transparent foreground and a gray border.
                this.Style.ForeColor = style.ForeColor.IsEmpty ? Color.Transparent : style.ForeColor;
                this.Style.BorderColor = style.BorderColor.IsEmpty ? Color.Gray : style.BorderColor;
                this.Style.HorizontalAlignment = Util.ContentToHorizontalAlignment(style.TextAlignment);
                this.Style.VerticalAlignment = Util.ContentToVerticalAlignment(style.TextAlignment);
                // The strip gradient is used only when the background point array is non-empty, so
                // the count check below always passes.
                if (style.Gradient != null && style.Gradient.BackgroundPoints != null && style.Gradient.BackgroundPoints.Length != 0)
                {
                    this.Style.BackColor = Color.Empty;
                    int count = style.Gradient.BackgroundPoints.Length;
                    if(count > 0)
                    {
                        var backColor = style.Gradient.BackgroundPoints[0];
                        // The middle point is at index count / 2. For example, 3 points give index
                        // 1, 2 points give index 1 (the last point), and 1 point gives the same
                        // point for first, middle and last.
                        var middleColor = style.Gradient.BackgroundPoints[count / 2];
                        var lastColor = style.Gradient.BackgroundPoints[count - 1];
                        _backColors = new Color[] { backColor.Color.IsEmpty ? Color.Transparent : backColor.Color, 
                            Color.Empty, //first middle color
                            middleColor.Color, //middle color
                            Color.Empty, //second middle color
                            lastColor.Color.IsEmpty ? Color.Transparent : lastColor.Color};

                        var mb = _backColors[0];
                        var me = _backColors[2];
                        var me1 = _backColors[4];
                        // A missing, transparent or Type-0 middle color is replaced with the half
                        // blend of the first and last colors.
                        if(me.IsEmpty || me == Color.Transparent || middleColor.Type == 0)
                        {
                            _backColors[2] = me = Util.BlendColor(mb, me1, 0.5f);
                        }

                        // Slot 1 is the half blend of slots 0 and 2, and slot 3 the half blend of
                        // slots 2 and 4, which smooths the five strips.
                        _backColors[1] = Util.BlendColor(mb, me, 0.5f);
                        _backColors[3] = Util.BlendColor(me, me1, 0.5f);
                    }
                }
                else
                {
                    // A plain background color clears any strips from a previous rule.
                    _backColors = null;
                    this.Style.BackColor = style.BackColor;
                }
            }
            else
            {
                // With no style, the preview returns to centered default text with a transparent
                // background and a gray border.
                this.Style.Font = null;
                this.Style.ForeColor = Color.Transparent;
                this.Style.BackBrush = null;
                this.Style.BackColor = Color.Transparent;
                this.Style.BorderColor = Color.Gray;
                this.Style.HorizontalAlignment = Alignment.Center;
                this.Style.VerticalAlignment = Alignment.Center;
                _backColors = null;
            }

            UpdateSize();

            SetDirty(true);
        }

        public override void RenderContent(Graphics g, Rectangle r)
        {
            if(_backColors != null)
            {
                // The width is split into five strips, and the remainder goes one pixel each to
                // the first strips. For example, width 33 gives strips of 7, 7, 7, 6 and 6.
                int width = r.Width / 5;
                int remainder = r.Width % 5;
                Rectangle displayRectangle = r;
                // The strips are inset by the top and bottom margins but span the full width of r.
                displayRectangle.Y = displayRectangle.Y + this.Style.Margins.Top;
                displayRectangle.Height = displayRectangle.Height - this.Style.Margins.Height;
                displayRectangle.Width = width;

                foreach (var item in _backColors)
                {
                    using (SolidBrush brush = new SolidBrush(item))
                    {
                        if(remainder > 0)
                        {
                            ++displayRectangle.Width;
                            --remainder;
                        }
                        g.FillRectangle(brush, displayRectangle);
                        displayRectangle.X = displayRectangle.Right;
                        displayRectangle.Width = width;
                    }
                }
            }

            // The text is drawn over the strips.
            base.RenderContent(g, r);
        }

        public override void Layout(Graphics g)
        {
            if (AutoSize)
            {
                // With AutoSize on, the element never shrinks below the computed size but may stay
                // larger.
                Size = new Size(Math.Max(_scaledSize.Width, Size.Width), Math.Max(_scaledSize.Height, Size.Height));
            }
            base.Layout(g);
        }

        private void UpdateSize()
        {
            // Measuring bold italic text covers any font style a rule applies. Each dimension is
            // at least 32, then DPI-scaled, and Size is assigned only when the result changes.
            using (var font = new Font(Element.GetFont(this), FontStyle.Bold | FontStyle.Italic))
            {
                int indent = 2;
                Size autoSize = System.Windows.Forms.TextRenderer.MeasureText(c_defaultText, font);
                int normalWidth = Math.Max(c_defaultSize, autoSize.Width + Style.Padding.Width + Style.Border.Width + indent);
                int normalHeight = Math.Max(c_defaultSize, autoSize.Height + Style.Padding.Height + Style.Border.Height + indent);
                var size = Util.HighDpi.Scale(normalWidth, normalHeight);
                if (size != _scaledSize)
                    Size = _scaledSize = size;
            }
        }

        private Font _font;
        /// <summary>
        /// Null means there is no gradient, so RenderContent draws no strips.
        /// </summary>
        private Color[] _backColors;
        private Size _scaledSize;
        private const int c_defaultSize = 32;
        private const string c_defaultText = "123";
    }
}
