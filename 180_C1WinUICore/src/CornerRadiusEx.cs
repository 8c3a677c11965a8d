/*
 * Builds WinUI CornerRadius values and parses them from text containing one or four numbers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace C1.WinUI.Core
{
    using Microsoft.UI.Xaml;

    internal static class CornerRadiusEx
    {
        public static CornerRadius Create(double uniformRadius)
        {
            return Create(uniformRadius, uniformRadius, uniformRadius, uniformRadius);
        }

        public static CornerRadius Create(double topLeft, double topRight, double bottomRight, double bottomLeft)
        {
            return new CornerRadius(topLeft, topRight, bottomRight, bottomLeft);
        }

        /// <summary>
        /// Compares the other three corners with the top-left corner using exact equality.
        /// </summary>
        public static bool IsUniform(this CornerRadius cornerRadius)
        {
            return cornerRadius.TopLeft == cornerRadius.TopRight
                && cornerRadius.TopLeft == cornerRadius.BottomRight
                && cornerRadius.TopLeft == cornerRadius.BottomLeft;
        }

        internal static bool TryParse(string text, out CornerRadius cornerRadius)
        {
            // Splitting on both commas and spaces yields empty tokens for "4, 4". Those tokens,
            // and any other unparseable ones, are skipped, so "4, 4 0 0" gives four numbers.
            // Parsing is culture-invariant, so '.' is the decimal separator.
            var values = text?.Split(new char[] { ',', ' ' });
            if (values != null)
            {
                var numbers = new List<double>();
                foreach (var value in values)
                {
                    if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d))
                    {
                        numbers.Add(d);
                    }
                }
                // Only one value (uniform) or four values (top-left, top-right, bottom-right,
                // bottom-left) are accepted; two or three numbers fail.
                if (numbers.Count == 1)
                {
                    cornerRadius = CornerRadiusEx.Create(numbers[0]);
                    return true;
                }
                if (numbers.Count == 4)
                {
                    cornerRadius = CornerRadiusEx.Create(numbers[0], numbers[1], numbers[2], numbers[3]);
                    return true;
                }

            }
            // Null or rejected text sets a zero radius and returns false.
            cornerRadius = CornerRadiusEx.Create(0);
            return false;
        }
    }
}
