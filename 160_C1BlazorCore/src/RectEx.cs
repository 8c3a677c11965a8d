/*
 * Static helpers for C1Rect geometry. The Inflate and Deflate overloads change a rectangle passed
 * by ref in place, while Inset, Scale, Translate and Round return a new rectangle and leave their
 * input alone. Parse builds a rectangle from text and IsFinite checks every component. Empty and
 * Union pass straight through to C1Rect.
 */
using System;

namespace C1.Blazor.Core
{
    internal static class RectEx
    {
        public static C1Rect Empty
        {
            get
            {
                return C1Rect.Empty;
            }
        }

        /// <summary>
        /// Passes both amounts to C1Rect.Inflate as float, so the values are narrowed from double
        /// before the rectangle's own inflate rules apply.
        /// </summary>
        internal static void Inflate(ref C1Rect rect, double width, double height)
        {
            rect.Inflate((float)width, (float)height);
        }

        /// <summary>
        /// Shrinks the rectangle by the thickness on each side: with X=0, Width=100, Left=10 and
        /// Right=5, the result is X=10, Width=85. Width and Height are not clamped, so a thickness
        /// wider than the rectangle leaves a negative size.
        /// </summary>
        internal static void Deflate(ref C1Rect rect, C1Thickness th)
        {
            rect.X += th.Left;
            rect.Y += th.Top;
            rect.Width -= th.Left + th.Right;
            rect.Height -= th.Top + th.Bottom;
        }

        /// <summary>
        /// This is the inverse of Deflate: it moves the origin up and left and grows the size by
        /// both opposite sides. Deflate followed by Inflate with the same thickness therefore
        /// restores the rectangle.
        /// </summary>
        internal static void Inflate(ref C1Rect rect, C1Thickness thickness)
        {
            rect.X -= thickness.Left;
            rect.Y -= thickness.Top;
            rect.Width += thickness.Left + thickness.Right;
            rect.Height += thickness.Top + thickness.Bottom;
        }

        /// <summary>
        /// Same arithmetic as the thickness overload, but with four loose values, so a caller can
        /// grow each side by a different amount without building a C1Thickness.
        /// </summary>
        internal static void Inflate(ref C1Rect rect, double left, double top, double right, double bottom)
        {
            rect.X -= left;
            rect.Y -= top;
            rect.Width += left + right;
            rect.Height += top + bottom;
        }

        /// <summary>
        /// Same arithmetic as Deflate, but it returns a new rectangle instead of writing through
        /// ref, so the caller's value stays as it was.
        /// </summary>
        internal static C1Rect Inset(this C1Rect rect, C1Thickness thickness)
        {
            return new C1Rect(rect.X + thickness.Left, rect.Y + thickness.Top, rect.Width - thickness.Left - thickness.Right, rect.Height - thickness.Top - thickness.Bottom);
        }

        internal static bool IsFinite(this C1Rect rect)
        {
            return DoubleEx.IsFinite(rect.Top) && DoubleEx.IsFinite(rect.Left) && DoubleEx.IsFinite(rect.Width) && DoubleEx.IsFinite(rect.Height);
        }

        internal static C1Rect Union(C1Rect rect1, C1Rect rect2)
        {
            return C1Rect.Union(rect1, rect2);
        }

        /// <summary>
        /// Accepts four numbers separated by spaces, commas or both. Empty pieces from repeated
        /// separators are dropped, so "0, 0, 10, 20" yields X=0, Y=0, Width=10, Height=20.
        /// </summary>
        public static C1Rect Parse(string text)
        {
            var parts = text.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Any other count of pieces gives Empty, including an empty string or "1 2 3".
            if (parts.Length != 4)
            {
                return Empty;
            }

            // A piece that does not parse sets its value to 0, so "1 2 x 4" gives Width 0.
            // InvariantCulture makes the dot the decimal separator whatever the user's culture.
            double.TryParse(parts[0], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double x);
            double.TryParse(parts[1], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double y);
            double.TryParse(parts[2], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double width);
            double.TryParse(parts[3], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double height);
            return new C1Rect(x, y, width, height);
        }

        /// <summary>
        /// Multiplies position and size alike, so the rectangle scales about the origin: (10, 20,
        /// 30, 40) by 2 gives (20, 40, 60, 80).
        /// </summary>
        internal static C1Rect Scale(this C1Rect rect, double scale)
        {
            return new C1Rect(rect.X * scale, rect.Y * scale, rect.Width * scale, rect.Height * scale);
        }

        internal static C1Rect Translate(this C1Rect rect, double translateX, double translateY)
        {
            return new C1Rect(rect.X + translateX, rect.Y + translateY, rect.Width, rect.Height);
        }

        internal static C1Rect Translate(this C1Rect rect, C1Point point)
        {
            return Translate(rect, point.X, point.Y);
        }

        /// <summary>
        /// Math.Round rounds halves to even by default, so 2.5 becomes 2 and 3.5 becomes 4. Each
        /// component is rounded on its own, so the rounded right edge can differ from rounding X +
        /// Width.
        /// </summary>
        internal static C1Rect Round(this C1Rect rect)
        {
            double x = Math.Round(rect.X);
            double y = Math.Round(rect.Y);
            double width = Math.Round(rect.Width);
            double height = Math.Round(rect.Height);
            return new C1Rect(x, y, width, height);
        }
    }
}
