using System;
using System.Drawing;

namespace C1.FenleVel
{
    /// <summary>
    /// Geometry helpers of the preview pane and thumbnails and of 217's PrintingUtil (in no part; written
    /// from their callers).
    /// </summary>
    internal static class DrawingUtil
    {
        /// <summary>A rectangle of a size centred in another rectangle.</summary>
        public static Rectangle CenterRect(Size size, Rectangle bounds)
        {
            return new Rectangle(bounds.X + (bounds.Width - size.Width) / 2, bounds.Y + (bounds.Height - size.Height) / 2,
                size.Width, size.Height);
        }

        /// <summary>A rectangle of a size centred in another rectangle.</summary>
        public static RectangleF CenterRect(SizeF size, RectangleF bounds)
        {
            return new RectangleF(bounds.X + (bounds.Width - size.Width) / 2, bounds.Y + (bounds.Height - size.Height) / 2,
                size.Width, size.Height);
        }

        /// <summary>The rectangle between two opposite corners, in any order.</summary>
        public static Rectangle RectFromCorners(Point p1, Point p2)
        {
            return Rectangle.FromLTRB(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y));
        }

        /// <summary>A size with width and height swapped (a page turned by 90 degrees).</summary>
        public static SizeF RotateSize(SizeF size)
        {
            return new SizeF(size.Height, size.Width);
        }

        /// <summary>A size scaled by a zoom factor.</summary>
        public static SizeF ZoomSize(SizeF size, double zoom)
        {
            return ZoomSize(size, zoom, zoom);
        }

        /// <summary>A size scaled by horizontal and vertical zoom factors.</summary>
        public static SizeF ZoomSize(SizeF size, double zoomX, double zoomY)
        {
            return new SizeF((float)(size.Width * zoomX), (float)(size.Height * zoomY));
        }

        /// <summary>A rectangle (position and size) scaled by a zoom factor.</summary>
        public static RectangleF ZoomRect(RectangleF rect, double zoom)
        {
            return ZoomRect(rect, zoom, zoom);
        }

        /// <summary>A rectangle (position and size) scaled by horizontal and vertical zoom factors.</summary>
        public static RectangleF ZoomRect(RectangleF rect, double zoomX, double zoomY)
        {
            return new RectangleF((float)(rect.X * zoomX), (float)(rect.Y * zoomY), (float)(rect.Width * zoomX),
                (float)(rect.Height * zoomY));
        }
    }
}
