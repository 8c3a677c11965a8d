// Stand-in additions for the FlexViewer pane (065): the shorter drawing overloads it calls, named colours, a
// rectangle's centre, DirectWrite's alignment settings of a text layout (applied when the layout's text is drawn
// with GDI+), the text formats made by the DirectWrite factory, the effect property index and the print control's
// properties.
using System;
using SD = System.Drawing;

namespace C1.Util.DX
{
    public partial struct ColorF
    {
        public static readonly ColorF Red = new ColorF(0xffff0000);

        public static readonly ColorF LightBlue = new ColorF(0xffadd8e6);

        public static readonly ColorF SkyBlue = new ColorF(0xff87ceeb);
    }

    public partial struct Point2F
    {
        /// <summary>The square of the distance to <paramref name="point"/>.</summary>
        public float DistanceSquared(Point2F point)
        {
            float dx = point.X - X, dy = point.Y - Y;
            return dx * dx + dy * dy;
        }
    }

    public partial struct RectF
    {
        /// <summary>The point halfway across and down the rectangle.</summary>
        public Point2F Center
        {
            get { return new Point2F(X + Width / 2, Y + Height / 2); }
        }
    }
}

namespace C1.Util.DX.Direct2D
{
    public abstract partial class RenderTarget
    {
        public void DrawLine(Point2F point0, Point2F point1, Brush brush)
        {
            DrawingContext.DrawLine(point0, point1, brush, 1f, null);
        }

        public void DrawLine(Point2F point0, Point2F point1, Brush brush, float strokeWidth)
        {
            DrawingContext.DrawLine(point0, point1, brush, strokeWidth, null);
        }

        public void DrawEllipse(Ellipse ellipse, Brush brush, float strokeWidth)
        {
            DrawingContext.DrawEllipse(ellipse, brush, strokeWidth, null);
        }

        public void DrawImage(Image image, Point2F targetOffset)
        {
            DrawingContext.DrawImageAt(image, targetOffset, InterpolationMode.Linear, CompositeMode.SourceOver);
        }
    }

    public partial class DeviceContext
    {
        /// <summary>A brush of <paramref name="color"/>, made as transparent as the properties' opacity says.</summary>
        public SolidColorBrush CreateSolidColorBrush(ColorF color, BrushProperties? properties)
        {
            if (properties.HasValue)
                color.A *= properties.Value.Opacity;
            return CreateSolidColorBrush(color);
        }
    }

    public partial class Effect
    {
        /// <summary>The properties every effect has.</summary>
        public enum PropertyIndex
        {
            /// <summary>Whether the effect keeps its output rather than making it again on each draw.</summary>
            CachedOutput = -2,
            /// <summary>The precision of the effect's output buffer.</summary>
            Precision = -3,
        }

        public void SetValue(PropertyIndex index, bool value)
        {
            SetValue((int)index, value);
        }
    }

    public enum PrintFontSubsetMode { Default = 0, Eachpage = 1, None = 2 }

    public enum ColorSpace { Custom = 0, SRGB = 1, ScRGB = 2 }

    /// <summary>How a print control prints: font subsetting, the resolution of rasterised content, the colour space.</summary>
    public struct PrintControlProperties
    {
        public PrintFontSubsetMode FontSubset;
        public float RasterDPI;
        public ColorSpace ColorSpace;
    }

    public partial class PrintControl
    {
        /// <summary>A print control writing into a print document package target (its native pointer).</summary>
        public static PrintControl Create(Device device, WIC.ImagingFactory imagingFactory, IntPtr documentTarget, PrintControlProperties properties)
        {
            throw new NotSupportedException("Direct2D printing (a print control on the Windows print spooler) is not available here.");
        }
    }
}

namespace C1.Util.DX.DirectWrite
{
    public enum TextAlignment { Leading = 0, Trailing = 1, Center = 2, Justified = 3 }

    public enum ParagraphAlignment { Near = 0, Far = 1, Center = 2 }

    public partial class Factory1
    {
        public TextFormat CreateTextFormat(string fontFamilyName, FontCollection fontCollection, FontWeight fontWeight,
            FontStyle fontStyle, FontStretch fontStretch, float fontSize, string localeName)
        {
            return TextFormat.Create(this, fontFamilyName, fontCollection, fontWeight, fontStyle, fontStretch, fontSize, localeName);
        }
    }

    public partial class TextLayout
    {
        TextAlignment _textAlignment;
        ParagraphAlignment _paragraphAlignment;
        ReadingDirection _readingDirection;

        public void SetTextAlignment(TextAlignment textAlignment)
        {
            _textAlignment = textAlignment;
        }

        public void SetParagraphAlignment(ParagraphAlignment paragraphAlignment)
        {
            _paragraphAlignment = paragraphAlignment;
        }

        public void SetReadingDirection(ReadingDirection readingDirection)
        {
            _readingDirection = readingDirection;
        }

        /// <summary>Wraps the text at <paramref name="maxWidth"/> and measures it again.</summary>
        public void SetMaxWidth(float maxWidth)
        {
            using (var bitmap = new SD.Bitmap(1, 1))
            using (var graphics = SD.Graphics.FromImage(bitmap))
            using (var format = CreateFormat(true))
            {
                int chars, lines;
                var size = graphics.MeasureString(Text, Format.Font, new SD.SizeF(Math.Max(maxWidth, 0), Math.Max(MaxHeight, 0)), format, out chars, out lines);
                var metrics = Metrics;
                metrics.Width = metrics.WidthIncludingTrailingWhitespace = size.Width;
                metrics.Height = size.Height;
                metrics.LayoutWidth = maxWidth;
                metrics.LineCount = lines;
                Metrics = metrics;
            }
        }

        partial void ApplyLayoutOptions(SD.StringFormat format)
        {
            bool rtl = _readingDirection == ReadingDirection.RightToLeft;
            if (rtl)
                format.FormatFlags |= SD.StringFormatFlags.DirectionRightToLeft;
            switch (_textAlignment)
            {
                case TextAlignment.Center: format.Alignment = SD.StringAlignment.Center; break;
                case TextAlignment.Trailing: format.Alignment = SD.StringAlignment.Far; break;
                default: format.Alignment = SD.StringAlignment.Near; break;
            }
            switch (_paragraphAlignment)
            {
                case ParagraphAlignment.Center: format.LineAlignment = SD.StringAlignment.Center; break;
                case ParagraphAlignment.Far: format.LineAlignment = SD.StringAlignment.Far; break;
                default: format.LineAlignment = SD.StringAlignment.Near; break;
            }
        }

        partial void ApplyLayoutOptions(SD.StringFormat format);
    }
}
