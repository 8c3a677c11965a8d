// Stand-in additions for the report designer's host control and its drawing (236/121, C1.Win.FlexReport.FlexDesigner):
// colours from GDI+ colours and two named colours, rectangle conversions and rounding, scaling a point, an infinite
// rectangle, a brush's opacity, a rectangle outlined with a one-unit stroke, and a text layout's maximal height; the
// base factory read back as the Factory1 it views, calls with the default interpolation, decoding, bitmap properties
// and locale, equality of points and whole-unit rectangles, and the union of two rectangles.
using System;
using SD = System.Drawing;

namespace C1.Util.DX
{
    public partial struct ColorF
    {
        public static readonly ColorF PowderBlue = new ColorF(0xffb0e0e6);
        public static readonly ColorF DimGray = new ColorF(0xff696969);

        public static explicit operator ColorF(SD.Color color)
        {
            return new ColorF((uint)color.ToArgb());
        }
    }

    public partial struct Point2F
    {
        public static bool operator ==(Point2F a, Point2F b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Point2F a, Point2F b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Point2F && this == (Point2F)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 31); }

        /// <summary>Multiplies both coordinates by factor.</summary>
        public void Scale(float factor)
        {
            X *= factor;
            Y *= factor;
        }
    }

    public partial struct RectF
    {
        /// <summary>A rectangle containing every point.</summary>
        public static readonly RectF Infinite = new RectF(float.MinValue / 2, float.MinValue / 2, float.MaxValue, float.MaxValue);

        /// <summary>The rectangle with its edges rounded to the nearest whole units.</summary>
        public RectL Round()
        {
            int left = (int)Math.Round(Left), top = (int)Math.Round(Top);
            return new RectL { Left = left, Top = top, Right = (int)Math.Round(Right), Bottom = (int)Math.Round(Bottom) };
        }

        /// <summary>The smallest rectangle holding both; a rectangle with no area adds nothing.</summary>
        public static RectF Union(RectF a, RectF b)
        {
            if (!(a.Width > 0 && a.Height > 0))
                return b;
            if (!(b.Width > 0 && b.Height > 0))
                return a;
            float left = Math.Min(a.Left, b.Left), top = Math.Min(a.Top, b.Top);
            return new RectF(left, top, Math.Max(a.Right, b.Right) - left, Math.Max(a.Bottom, b.Bottom) - top);
        }

        /// <summary>True when the two rectangles have a common area.</summary>
        public bool IntersectsWith(RectF rect)
        {
            return rect.Left < Right && Left < rect.Right && rect.Top < Bottom && Top < rect.Bottom;
        }
    }

    public partial struct RectL
    {
        public static bool operator ==(RectL a, RectL b) { return a.Left == b.Left && a.Top == b.Top && a.Right == b.Right && a.Bottom == b.Bottom; }
        public static bool operator !=(RectL a, RectL b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is RectL && this == (RectL)obj; }
        public override int GetHashCode() { return Left ^ (Top << 8) ^ (Right << 16) ^ (Bottom << 24); }

        public RectF ToRectF()
        {
            return new RectF(Left, Top, Right - Left, Bottom - Top);
        }

        /// <summary>True when the point lies inside (the right and bottom edges are outside).</summary>
        public bool Contains(int x, int y)
        {
            return x >= Left && x < Right && y >= Top && y < Bottom;
        }

        public SD.Rectangle ToRectangle()
        {
            return SD.Rectangle.FromLTRB(Left, Top, Right, Bottom);
        }
    }
}

namespace C1.Util.DX.Direct2D
{
    public partial class SolidColorBrush
    {
        float? _opaqueAlpha;

        /// <summary>Paints with the brush colour's alpha times opacity (0..1); opacity 1 restores the colour's own alpha.</summary>
        public void SetOpacity(float opacity)
        {
            if (_opaqueAlpha == null)
                _opaqueAlpha = _color.A;
            _color.A = _opaqueAlpha.Value * Math.Max(0f, Math.Min(1f, opacity));
        }
    }

    public partial class Factory
    {
        public static explicit operator Factory1(Factory factory)
        {
            return factory == null ? null : factory._factory;
        }
    }

    public partial class StrokeStyle
    {
        public static StrokeStyle Create(Factory factory, ref StrokeStyleProperties properties, float[] dashes)
        {
            return ((Factory1)factory).CreateStrokeStyle(ref properties, dashes);
        }
    }

    public partial class DeviceContext
    {
        public void DrawBitmap(Bitmap bitmap, RectF destinationRectangle)
        {
            DrawBitmap(bitmap, destinationRectangle, 1f, BitmapInterpolationMode.Linear);
        }

        public void DrawBitmap(Bitmap bitmap, RectF destinationRectangle, float opacity)
        {
            DrawBitmap(bitmap, destinationRectangle, opacity, BitmapInterpolationMode.Linear);
        }

    }

    public partial class RenderTarget
    {
        /// <summary>A bitmap with a copy of the WIC bitmap's pixels, in their own format.</summary>
        public Bitmap CreateBitmapFromWicBitmap(WIC.BitmapSource source)
        {
            return CreateBitmapFromWicBitmap(source, new BitmapProperties());
        }

        /// <summary>Outlines rect with a stroke one unit wide.</summary>
        public void DrawRectangle(RectF rect, Brush brush)
        {
            DrawRectangle(rect, brush, 1f, null);
        }
    }
}

namespace C1.Util.DX.WIC
{
    public partial class BitmapDecoder
    {
        public static BitmapDecoder Create(ImagingFactory factory, System.IO.Stream stream, Guid containerFormat)
        {
            return Create(factory, stream, containerFormat, DecodeOptions.CacheOnDemand);
        }
    }
}

namespace C1.Util.DX.DirectWrite
{
    public partial class TextFormat
    {
        /// <summary>A format of the system font collection and the user's locale.</summary>
        public static TextFormat Create(Factory factory, string fontFamilyName, FontWeight fontWeight, FontStyle fontStyle, FontStretch fontStretch, float fontSize)
        {
            return Create(factory, fontFamilyName, null, fontWeight, fontStyle, fontStretch, fontSize, string.Empty);
        }
    }

    public partial class TextLayout
    {
        /// <summary>The height the text is laid out in.</summary>
        public void SetMaxHeight(float maxHeight)
        {
            MaxHeight = maxHeight;
        }
    }
}
