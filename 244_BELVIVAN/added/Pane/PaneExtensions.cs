using BELVIVAN.Bitmap;
using C1.Util.DX.Direct2D;
using Color = System.Windows.Media.Color;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;

namespace BELVIVAN.Viewer
{
    /// <summary>Members the pane calls on the core's and the bitmap library's types, in the form the pane calls them.</summary>
    internal static class PaneExtensions
    {
        /// <summary>
        /// The colour of a solid brush (the core's GetSolidColor of any brush answers a nullable colour; a solid
        /// brush always has one).
        /// </summary>
        public static Color GetSolidColor(this SolidColorBrush brush)
        {
            return brush.Color;
        }

        /// <summary>A Direct2D bitmap of <paramref name="bitmap"/> for drawing with <paramref name="context"/> (not a render target).</summary>
        public static Bitmap1 ToD2DBitmap1(this C1Bitmap bitmap, DeviceContext context)
        {
            return bitmap.ToD2DBitmap1(context, BitmapOptions.None);
        }
    }
}
