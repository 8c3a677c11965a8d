/*
 * Supplies WPF-specific parts to SvgRenderEngineBase. It stores the current font, turns brushes
 * into ARGB ints, measures text with an off-screen TextBlock and encodes bitmaps as PNG bytes. It
 * also turns ARGB values into SVG hex colors and separate opacity values. Zero ARGB is a special
 * case: it becomes "none" with full opacity, which is how a null brush ends up in the output.
 */
using C1.Chart;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BELVIVAN.Chart
{
    internal class SvgRenderEngine : SvgRenderEngineBase
    {
        private XamlFont _font;
        /// <summary>
        /// One TextBlock is reused for all measuring. UpdateFont resets its font before each
        /// measure.
        /// </summary>
        private TextBlock _tb = new TextBlock();

        public SvgRenderEngine(double w, double h) : base(w, h)
        {
        }

        /// <summary>
        /// Anything other than an XamlFont clears _font but leaves the inherited family and size
        /// fields as they were. A missing family falls back to Segoe UI, and a zero size falls back
        /// to 12.
        /// </summary>
        public override void SetFont(object font)
        {
            _font = font as XamlFont;
            if (_font != null)
            {
                _fontFamily = _font.FontFamily != null ? _font.FontFamily.Source : "Segoe UI";
                _fontSize = _font.FontSize == 0 ? 12 : _font.FontSize;
            }
        }

        /// <summary>
        /// Only ints (taken as ARGB), SolidColorBrush and null are handled. Null becomes 0, which
        /// ArgbToHex writes as "none". Any other brush type, such as a gradient, leaves the fill
        /// unchanged.
        /// </summary>
        public override void SetFill(object brush)
        {
            if (brush is int)
            {
                SetFill((int)brush);
                return;
            }
            if (brush is SolidColorBrush solidBrush)
            {
                SetFill(solidBrush.Color.ToArgb());
                return;
            }
            if (brush == null)
            {
                SetFill(0);
            }
        }

        /// <summary>
        /// Same rules as SetFill: a null stroke becomes 0, and other brush types are ignored.
        /// </summary>
        public override void SetStroke(object brush)
        {
            if (brush is int)
            {
                SetStroke((int)brush);
                return;
            }
            if (brush is SolidColorBrush solidBrush)
            {
                SetStroke(solidBrush.Color.ToArgb());
                return;
            }
            if (brush == null)
            {
                SetStroke(0);
            }
        }

        public override C1.Chart._Size MeasureString(string s)
        {
            UpdateFont(_tb);

            // measure the text
            _tb.Text = s;
            // An infinite width means no line breaks happen, even if the wrapping overload has
            // already set TextWrapping to Wrap on the shared TextBlock.
            _tb.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            var w = _tb.DesiredSize.Width;
            var h = _tb.DesiredSize.Height;
            return new C1.Chart._Size(w, h);
        }

        public override C1.Chart._Size MeasureString(string s, C1.Chart._Size layoutSize)
        {
            UpdateFont(_tb);

            // measure the text
            _tb.TextWrapping = System.Windows.TextWrapping.Wrap;
            _tb.Text = s;
            _tb.Measure(new System.Windows.Size(layoutSize.Width, layoutSize.Height));
            var w = _tb.DesiredSize.Width;
            var h = _tb.DesiredSize.Height;
            return new C1.Chart._Size(w, h);
        }

        /// <summary>
        /// Returns PNG-encoded file bytes, not raw pixels. Sources that are not a BitmapSource
        /// return null.
        /// </summary>
        protected override byte[] GetPixels(object source)
        {
            byte[] p = null;

            if (source is BitmapSource bmp)
            {
                using (var stream = new MemoryStream())
                {
                    // encode as png
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(bmp));
                    encoder.Save(stream);

                    // return image bytes
                    stream.Seek(0, System.IO.SeekOrigin.Begin);
                    p = new byte[stream.Length];
                    stream.Read(p, 0, p.Length);
                }
            }

            return p;
        }

        /// <summary>
        /// Alpha is dropped here and reported by GetOpacity. For example, 0x80FF0000 gives
        /// "#FF0000" with opacity 128/255 ≈ 0.5. Only an exact 0 gives "none", so 0x00FF0000 gives
        /// "#FF0000" with opacity 0.
        /// </summary>
        protected override string ArgbToHex(int argb)
        {
            if (argb != 0)
            {
                var c = Extensions.FromArgb(argb);
                return string.Format("#{0:X2}{1:X2}{2:X2}", c.R, c.G, c.B);
            }
            return "none";
        }

        protected override double GetOpacity(int argb)
        {
            // Zero returns 1 to go with the "none" from ArgbToHex.
            return argb != 0 ? Extensions.FromArgb(argb).A / 255.0 : 1;
        }

        /// <summary>
        /// ClearValue brings back the TextBlock defaults, so no family or size from an earlier font
        /// carries over. Style, weight and stretch are copied only when a font is set.
        /// </summary>
        void UpdateFont(TextBlock tb)
        {
            if (_font != null)
            {
                if (_font.FontFamily != null)
                {
                    tb.FontFamily = _font.FontFamily;
                }
                else
                {
                    tb.ClearValue(TextBlock.FontFamilyProperty);
                }

                if (_font.FontSize != 0)
                {
                    tb.FontSize = _font.FontSize;
                }
                else
                {
                    tb.ClearValue(TextBlock.FontSizeProperty);
                }

                tb.FontStyle = _font.FontStyle;
                tb.FontWeight = _font.FontWeight;
                tb.FontStretch = _font.FontStretch;
            }
            else
            {
                tb.ClearValue(TextBlock.FontFamilyProperty);
                tb.ClearValue(TextBlock.FontSizeProperty);
                tb.ClearValue(TextBlock.FontStyleProperty);
                tb.ClearValue(TextBlock.FontWeightProperty);
                tb.ClearValue(TextBlock.FontStretchProperty);
            }
        }
    }
}
