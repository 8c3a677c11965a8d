/*
 * Extends the Rect struct with in-place inflation, a finiteness check, union, parsing from text,
 * and value-returning scale, translate and round operations. Because Rect is copied by value,
 * Inflate takes it by ref to change the caller's rectangle, while the other methods return new
 * values.
 */
using Windows.Foundation;

namespace C1.WinUI.Core
{
    internal static class RectEx
    {
        public static Rect Empty { get { return Rect.Empty; } }

        internal static void Inflate(ref Rect rect, double width, double height)
        {
            // Each edge moves outward by the given amount, so the size grows by twice it: (10, 10,
            // 20, 20) inflated by 5 and 5 becomes (5, 5, 30, 30).
            rect.X -= width;
            rect.Y -= height;
            rect.Width += 2 * width;
            rect.Height += 2 * height;
        }

        internal static bool IsFinite(this Rect rect)
        {
            return DoubleEx.IsFinite(rect.Top) &&
                DoubleEx.IsFinite(rect.Left) &&
                DoubleEx.IsFinite(rect.Width) &&
                DoubleEx.IsFinite(rect.Height);
        }

        internal static Rect Union(Rect rect1, Rect rect2)
        {
            // Union changes only the local copy rect1, which is returned, so the caller's
            // rectangles are unchanged.
            rect1.Union(rect2);
            return rect1;
        }

        public static Rect Parse(string text)
        {
            // Spaces and commas both separate values and empty entries are dropped, so "0, 0, 100,
            // 50" gives four elements. Any other count returns Rect.Empty.
            string[] elements = text.Split(new char[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (elements.Length != 4) return Empty;
            double x, y, width, height;
            // The TryParse results are not checked, so a token that fails to parse leaves that
            // value at 0.
            double.TryParse(elements[0], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out x);
            double.TryParse(elements[1], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out y);
            double.TryParse(elements[2], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out width);
            double.TryParse(elements[3], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out height);
            return new Rect(x, y, width, height);
        }

        internal static Rect Scale(this Rect rect, double scale)
        {
            // Position is scaled along with size, so the scaling is about the origin: (10, 20, 30,
            // 40) by 2 gives (20, 40, 60, 80).
            return new Rect(rect.X * scale, rect.Y * scale, rect.Width * scale, rect.Height * scale);
        }

        internal static Rect Translate(this Rect rect, double translateX, double translateY)
        {
            return new Rect(rect.X + translateX, rect.Y + translateY, rect.Width, rect.Height);
        }

        internal static Rect Translate(this Rect rect, Point point)
        {
            return Translate(rect, point.X, point.Y);
        }

        internal static Rect Round(this Rect rect)
        {
            // Math.Round defaults to rounding halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
            return new Rect(System.Math.Round(rect.X), System.Math.Round(rect.Y), System.Math.Round(rect.Width), System.Math.Round(rect.Height));
        }
    }
}
