using System;
using System.Collections.Generic;

namespace C1.Blazor.Core
{
    internal static class CornerRadiusEx
    {
        public static C1CornerRadius Create(double uniformRadius)
        {
            return Create(uniformRadius, uniformRadius, uniformRadius, uniformRadius);
        }

        /// <summary>
        /// Arguments go clockwise, starting at the top left.
        /// </summary>
        public static C1CornerRadius Create(double topLeft, double topRight, double bottomRight, double bottomLeft)
        {
            return new C1CornerRadius(topLeft, topRight, bottomRight, bottomLeft);
        }

        public static bool IsUniform(this C1CornerRadius cornerRadius)
        {
            return cornerRadius.TopLeft == cornerRadius.TopRight &&
                cornerRadius.TopLeft == cornerRadius.BottomRight &&
                cornerRadius.TopLeft == cornerRadius.BottomLeft;
        }

        /// <summary>
        /// Splits on commas and spaces, parses with the invariant culture and skips tokens that are
        /// not numbers. Exactly one value sets all four corners, and exactly four set them
        /// clockwise from the top left. For example, "1,2 3 4" gives top left 1, top right 2,
        /// bottom right 3, bottom left 4. Any other count, or null, returns false with a zero
        /// radius.
        /// </summary>
        internal static bool TryParse(string text, out C1CornerRadius cornerRadius)
        {
            var tokens = text?.Split(new char[] { ',', ' ' });
            if (tokens != null)
            {
                var values = new System.Collections.Generic.List<double>();
                double value;
                foreach (var token in tokens)
                {
                    if (double.TryParse(token, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
                    {
                        values.Add(value);
                    }
                }
                if (values.Count == 1)
                {
                    cornerRadius = C1.Blazor.Core.CornerRadiusEx.Create(values[0]);
                    return true;
                }
                if (values.Count == 4)
                {
                    cornerRadius = C1.Blazor.Core.CornerRadiusEx.Create(values[0], values[1], values[2], values[3]);
                    return true;
                }
            }
            cornerRadius = C1.Blazor.Core.CornerRadiusEx.Create(0);
            return false;
        }
    }
}
