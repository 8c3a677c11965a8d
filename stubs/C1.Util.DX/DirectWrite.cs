// Stand-in for the DirectWrite part of the maker's C1.Util.DX wrapper: text formats and text layouts that
// the chart's Direct2D render engine measures and draws, done with System.Drawing fonts.
using System;
using SD = System.Drawing;

namespace C1.Util.DX.DirectWrite
{
    public enum FactoryType { Shared, Isolated }

    public enum FontWeight { Thin = 100, ExtraLight = 200, Light = 300, SemiLight = 350, Normal = 400, Regular = 400, Medium = 500, SemiBold = 600, DemiBold = 600, Bold = 700, ExtraBold = 800, Black = 900, ExtraBlack = 950 }

    public enum FontStyle { Normal, Oblique, Italic }

    public enum FontStretch { Undefined, UltraCondensed, ExtraCondensed, Condensed, SemiCondensed, Normal, SemiExpanded, Expanded, ExtraExpanded, UltraExpanded }

    /// <summary>A set of fonts; none is given here, the installed fonts serve.</summary>
    public partial class FontCollection : ComObject
    {
    }

    public class Factory : ComObject
    {
        readonly SD.Bitmap _measureBitmap = new SD.Bitmap(1, 1);
        internal readonly SD.Graphics MeasureGraphics;

        protected Factory()
        {
            MeasureGraphics = SD.Graphics.FromImage(_measureBitmap);
        }

        public static Factory Create(FactoryType factoryType)
        {
            return new Factory();
        }

        protected override void Dispose(bool disposing)
        {
            MeasureGraphics.Dispose();
            _measureBitmap.Dispose();
        }
    }

    public partial class TextFormat : ComObject
    {
        TextFormat(SD.Font font) { Font = font; }

        // Disposing the format leaves its font: DirectWrite counts references, so the layouts made from the format
        // (which callers keep after disposing it) still draw and measure with it.
        internal SD.Font Font { get; private set; }

        /// <summary>A format of the family at fontSize device-independent pixels (1/96 inch).</summary>
        public static TextFormat Create(Factory factory, string fontFamilyName, FontCollection fontCollection, FontWeight fontWeight,
            FontStyle fontStyle, FontStretch fontStretch, float fontSize, string localeName)
        {
            var style = SD.FontStyle.Regular;
            if (fontWeight >= FontWeight.SemiBold)
                style |= SD.FontStyle.Bold;
            if (fontStyle != FontStyle.Normal)
                style |= SD.FontStyle.Italic;
            return new TextFormat(new SD.Font(fontFamilyName, Math.Max(fontSize, 0.1f), style, SD.GraphicsUnit.Pixel));
        }
    }

    public struct TextMetrics
    {
        public float Left, Top, Width, WidthIncludingTrailingWhitespace, Height, LayoutWidth, LayoutHeight;
        public int MaxBidiReorderingDepth, LineCount;
    }

    /// <summary>Text in a format, laid out (wrapped at words) in a box of the maximum width and height.</summary>
    public partial class TextLayout : ComObject
    {
        TextLayout(string text, TextFormat format, float maxWidth, float maxHeight)
        {
            Text = text ?? string.Empty;
            Format = format;
            MaxWidth = maxWidth;
            MaxHeight = maxHeight;
        }

        internal string Text { get; }
        internal TextFormat Format { get; }
        internal float MaxWidth { get; }
        internal float MaxHeight { get; private set; }

        public TextMetrics Metrics { get; private set; }

        public static TextLayout Create(Factory factory, string text, TextFormat textFormat, float maxWidth, float maxHeight)
        {
            var layout = new TextLayout(text, textFormat, maxWidth, maxHeight);
            using (var format = layout.CreateFormat(true))
            {
                int chars, lines;
                var size = factory.MeasureGraphics.MeasureString(layout.Text, textFormat.Font, new SD.SizeF(Math.Max(maxWidth, 0), Math.Max(maxHeight, 0)), format, out chars, out lines);
                layout.Metrics = new TextMetrics { Width = size.Width, WidthIncludingTrailingWhitespace = size.Width, Height = size.Height, LayoutWidth = maxWidth, LayoutHeight = maxHeight, LineCount = lines };
            }
            return layout;
        }

        internal SD.StringFormat CreateFormat(bool noClip)
        {
            var format = new SD.StringFormat();
            if (noClip)
                format.FormatFlags |= SD.StringFormatFlags.NoClip;
            ApplyLayoutOptions(format);
            return format;
        }
    }
}
