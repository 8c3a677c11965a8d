/*
 * Helpers for GridLength: summing lengths, comparing them by unit and value, and a Default
 * sentinel, a pixel length of double.MaxValue meaning "not set", which Cascade skips while picking
 * a value.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.UI.Xaml;

namespace C1.WinUI.Grid
{
    internal static class GridLengthEx
    {
        /// <summary>
        /// Star wins over auto and auto over pixels. A star result is always 1*, so factors are
        /// lost; for example, 2* + 3* gives 1*.
        /// </summary>
        public static GridLength Sum(GridLength l1, GridLength l2)
        {
            if (l1.IsStar || l2.IsStar) return Star;
            if (l1.IsAuto || l2.IsAuto) return GridLength.Auto;
            return new GridLength(l1.Value + l2.Value);
        }

        public static bool IsSame(this GridLength length1, GridLength length2)
        {
            // Two lengths are the same only if both unit and value match, so 1* and 1 pixel
            // differ.
            return length1.GridUnitType == length2.GridUnitType && length1.Value == length2.Value;
        }

        public static bool IsSame(this GridLength? length1, GridLength? length2)
        {
            if (length1 == null && length2 == null) return true;
            if (length1 == null || length2 == null) return false;
            return IsSame(length1.Value, length2.Value);
        }

        public static GridLength Star => new GridLength(1, GridUnitType.Star);

        public static bool IsDefault(this GridLength length)
            => length.GridUnitType == GridUnitType.Pixel && length.Value == double.MaxValue;

        public static GridLength Default => new GridLength(double.MaxValue);

        /// <summary>
        /// Calls the getters in order and stops at the first result that is not Default, so later
        /// getters are never invoked; if all return Default, Default is returned.
        /// </summary>
        internal static GridLength Cascade(params Func<GridLength>[] lenghts)
        {
            foreach (var lengthGetter in lenghts)
            {
                var length = lengthGetter();
                if (!length.IsDefault())
                    return length;
            }
            return Default;
        }
    }
}
