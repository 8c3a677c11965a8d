// The Direct2D wrapper's values of this edition's (WPF's) colour and geometry, and the wrapper calls the Direct2D back
// end C1DXGraphics makes in the form of the wrapper it was written against (075's file; the stand-in in stubs/C1.Util.DX
// takes GDI+'s colour, the WinForms edition's geometry, ref parameters and full argument lists). The build step reads
// C1DXGraphics' "new ColorF", "new RectF", "new Point2F", "Matrix3x2.Multiply", "ToColor" and "ToRect" as the members
// below; the other calls bind to the extensions below.
using System.IO;
using C1.Util.DX;
using Direct2D = C1.Util.DX.Direct2D;
using WIC = C1.Util.DX.WIC;

namespace BELVIVAN.Document.Util
{
    internal static class WpfDirect2D
    {
        /// <summary>The colour's alpha, red, green and blue as a Direct2D colour.</summary>
        public static ColorF ToColorF(System.Windows.Media.Color color)
        {
            return new ColorF(((uint)color.A << 24) | ((uint)color.R << 16) | ((uint)color.G << 8) | color.B);
        }

        /// <summary>A packed ARGB value as a Direct2D colour.</summary>
        public static ColorF ToColorF(uint argb)
        {
            return new ColorF(argb);
        }

        public static RectF ToRectF(System.Windows.Rect rect)
        {
            return new RectF((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
        }

        public static RectF ToRectF(float x, float y, float width, float height)
        {
            return new RectF(x, y, width, height);
        }

        public static Point2F ToPoint2F(System.Windows.Point point)
        {
            return new Point2F((float)point.X, (float)point.Y);
        }

        public static Point2F ToPoint2F(float x, float y)
        {
            return new Point2F(x, y);
        }

        /// <summary>The product a * b (a applied first).</summary>
        public static Matrix3x2 Multiply(Matrix3x2 a, Matrix3x2 b)
        {
            return Matrix3x2.Multiply(ref a, ref b);
        }

        public static System.Windows.Media.Color ToWpfColor(this ColorF color)
        {
            var c = color.ToColor();
            return System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B);
        }

        public static System.Windows.Rect ToWpfRect(this RectF rect)
        {
            var r = rect.ToRect();
            return new System.Windows.Rect(r.X, r.Y, r.Width, r.Height);
        }

        /// <summary>The bitmap's resolution in dots per inch; none recorded is Direct2D's default, 96.</summary>
        public static void GetDpi(this Direct2D.Bitmap bitmap, out float dpiX, out float dpiY)
        {
            dpiX = 0;
            dpiY = 0;
            bitmap.GetDpi(ref dpiX, ref dpiY);
            if (dpiX <= 0)
                dpiX = 96f;
            if (dpiY <= 0)
                dpiY = 96f;
        }

        public static void GetResolution(this WIC.BitmapSource source, out double dpiX, out double dpiY)
        {
            dpiX = 0;
            dpiY = 0;
            source.GetResolution(ref dpiX, ref dpiY);
        }

        /// <summary>Releases the device context; the update rectangle (null: all of it) is not needed by the stand-in.</summary>
        public static void ReleaseDC(this Direct2D.GdiInteropRenderTarget target, object update)
        {
            target.ReleaseDC();
        }

        /// <summary>A gradient stop collection with Direct2D's defaults: gamma 2.2, clamped.</summary>
        public static Direct2D.GradientStopCollection CreateGradientStopCollection(this Direct2D.DeviceContext context, Direct2D.GradientStop[] stops, int count)
        {
            return context.CreateGradientStopCollection(stops, count, Direct2D.Gamma.Gamma2_2, Direct2D.ExtendMode.Clamp);
        }

        /// <summary>A new frame with the encoder's default options.</summary>
        public static WIC.BitmapFrameEncode CreateNewFrame(this WIC.BitmapEncoder encoder)
        {
            return encoder.CreateNewFrame(null);
        }
    }
}
