/*
 * Builds rectangle paths with rounded corners and fills them. CreateRoundPath clamps the corner
 * radius to what the rectangle can hold and falls back to a plain rectangle when the radius is
 * small. FillRoundRectangle fills such a path and disposes of it.
 */
using System;
using System.Drawing.Drawing2D;
using System.IO;
using System.Drawing;

namespace C1.Util.VisualEffects
{
    /// <summary>
    /// Generic graphic methods.
    /// </summary>
    internal class GraphicsUtils
    {
        #region Path
        /// <summary>
        /// Traces the corners clockwise from the top-left, each as a quarter arc of a square whose
        /// side is twice the radius, joined by straight edges. The bottom edge and lower arcs sit
        /// one unit above rect.Bottom, while the right edge uses rect.Right itself. Example: a 100
        /// by 20 rectangle with rounding 15 is clamped to 10 by its height, giving arcs of diameter
        /// 20.
        /// </summary>
        public static GraphicsPath CreateRoundPath(RectangleF rect, float rounding)
        {
            GraphicsPath path = new GraphicsPath();
            // A radius of 0.5 or less gives a plain rectangle.
            if (rounding > 0.5)
            {
                // compute real rounding (rounding <= width and hegith)
                float radiusWidth = rect.Width / 2.0f;
                float radiusHeight = rect.Height / 2.0f;
                rounding = Math.Min(rounding, radiusWidth);
                rounding = Math.Min(rounding, radiusHeight);

                // create path
                float fullRounding = rounding * 2;
                // The diameter can still be small after clamping: a rectangle 0.4 high with
                // rounding 3 clamps to 0.2, so the diameter is 0.4 and the path falls back to a
                // rectangle.
                if (fullRounding > 0.5)
                {
                    path.AddArc(rect.Left, rect.Top, fullRounding, fullRounding, 180, 90);
                    path.AddLine(rect.Left + rounding, rect.Top, rect.Right - rounding, rect.Top);
                    path.AddArc(rect.Right - fullRounding, rect.Top, fullRounding, fullRounding, 270, 90);
                    path.AddLine(rect.Right, rect.Top + rounding, rect.Right, rect.Bottom - rounding - 1);
                    path.AddArc(rect.Right - fullRounding, rect.Bottom - fullRounding - 1, fullRounding, fullRounding, 0, 90);
                    path.AddLine(rect.Right - rounding, rect.Bottom - 1, rect.Left + rounding, rect.Bottom - 1);
                    path.AddArc(rect.Left, rect.Bottom - fullRounding - 1, fullRounding, fullRounding, 90, 90);
                    path.AddLine(rect.Left, rect.Bottom - rounding - 1, rect.Left, rect.Top + rounding);
                }
                else
                    path.AddRectangle(rect);
            }
            else
                path.AddRectangle(rect);
            return path;
        }

        /// <summary>
        /// Does nothing when brush is null. Otherwise the temporary path is disposed of after
        /// filling, and FillPath closes the open figure implicitly.
        /// </summary>
        public static void FillRoundRectangle(Graphics g, Brush brush, RectangleF rect, float rounding)
        {
            if (brush != null)
            {
                using (GraphicsPath path = CreateRoundPath(rect, rounding))
                {
                    g.FillPath(brush, path);
                }
            }
        }
        #endregion
    }
}
