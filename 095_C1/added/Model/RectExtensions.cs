namespace C1.Win.Interop
{
    /// <summary>The four-sided inflate the export filters call on the shared geometry's Rect.</summary>
    internal static class RectExtensions
    {
        /// <summary>Moves each side of the rectangle outwards by its own amount (inwards for a negative one).</summary>
        public static void Inflate(this ref Rect rect, double left, double top, double right, double bottom)
        {
            rect.X -= left;
            rect.Y -= top;
            rect.Width += left + right;
            rect.Height += top + bottom;
        }
    }
}
