using System.Drawing;

namespace C1.ElbeLio.Objects
{
    /// <summary>The drawing canvas taking GDI+ points, as the WinForms edition's callers give them (095's RtfFilter).</summary>
    internal static class RtfDrawingCanvasExtensions
    {
        /// <summary>A polygon through the points (in points, inside the canvas).</summary>
        public static RtfShape GetPolygon(this RtfDrawingCanvas canvas, PointF[] points)
        {
            var pts = new C1.Win.Interop.Point[points.Length];
            for (int i = 0; i < points.Length; i++)
                pts[i] = points[i];
            return canvas.GetPolygon(pts);
        }
    }
}
