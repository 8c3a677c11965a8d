/*
 * Builds a square Size from one int, so 18 gives 18 by 18.
 */
using System.Drawing;

namespace C1.Win.Input.Pickers
{
    internal static class SizeEx
    {
        public static Size ToSize(this int size)
        {
            return new Size(size, size);
        }
    }
}
