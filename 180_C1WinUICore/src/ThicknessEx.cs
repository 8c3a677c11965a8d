/*
 * Builds and combines XAML Thickness values and parses them from text. The Create overloads all
 * funnel into the four-side overload, and the extension methods negate, multiply or add side by
 * side. TryParse accepts one, two or four numbers, matching the XAML shorthand for uniform,
 * horizontal/vertical and explicit sides.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using Microsoft.UI.Xaml;

#nullable enable

namespace C1.WinUI.Core
{
    /// <summary>
    /// Provides some utility methods for the Thickness struct.
    /// </summary>
    internal static class ThicknessEx
    {
        public static Thickness Create(double uniformLength)
        {
            return Create(uniformLength, uniformLength, uniformLength, uniformLength);
        }

        /// <summary>
        /// Horizontal goes to left and right, vertical to top and bottom: Create(4, 8) gives Left
        /// 4, Top 8, Right 4, Bottom 8.
        /// </summary>
        public static Thickness Create(double horizontal, double vertical)
        {
            return Create(horizontal, vertical, horizontal, vertical);
        }

        public static Thickness Create(double left, double top, double right, double bottom)
        {
            return new Thickness(left, top, right, bottom);
        }

        /// <summary>
        /// Negates each side, so thickness.Sum(thickness.Opposite()) is zero on every side.
        /// </summary>
        public static Thickness Opposite(this Thickness thickness)
        {
            return Create(-thickness.Left, -thickness.Top, -thickness.Right, -thickness.Bottom);
        }

        /// <summary>
        /// Multiplies side by side, for example scaling a margin by a per-side factor thickness.
        /// </summary>
        public static Thickness Multiply(this Thickness thickness1, Thickness thickness2)
        {
            return Create(
                thickness1.Left * thickness2.Left,
                thickness1.Top * thickness2.Top,
                thickness1.Right * thickness2.Right,
                thickness1.Bottom * thickness2.Bottom);
        }

        public static Thickness Sum(this Thickness thickness1, Thickness thickness2)
        {
            return Create(
                thickness1.Left + thickness2.Left,
                thickness1.Top + thickness2.Top,
                thickness1.Right + thickness2.Right,
                thickness1.Bottom + thickness2.Bottom);
        }

        /// <summary>
        /// Uses the Thickness equality operator, so all four sides must match exactly.
        /// </summary>
        public static bool Equals(Thickness thickness1, Thickness thickness2)
        {
            return thickness1 == thickness2;
        }

        /// <summary>
        /// Parses a string that represents a Thickness. 
        /// Returns false and the default Thickness (0, 0, 0, 0) if an invalid 
        /// string is passed in.
        /// </summary>
        internal static bool TryParse(string? text, out Thickness thickness)
        {
            // Splits on commas and spaces; a separator pair such as ", " leaves an empty part,
            // which fails to parse and is dropped below.
            var parts = text?.Split(new[] { ',', ' ' });

            if (parts != null)
            {
                List<double> values = new List<double>();

                foreach (var part in parts)
                {
                    // Any part that is not a number is skipped rather than failing the parse: "4,
                    // 8" yields parts "4", "" and "8", giving values 4 and 8.
                    if (double.TryParse(part, out double value))
                    {
                        values.Add(value);
                    }
                }

                if (values.Count == 1)
                {
                    thickness = Create(values[0]);
                    return true;
                }

                if (values.Count == 2)
                {
                    thickness = Create(values[0], values[1]);
                    return true;
                }

                // Three values, or more than four, match no branch and fall through to the failure
                // result.
                if (values.Count == 4)
                {
                    thickness = Create(values[0], values[1], values[2], values[3]);
                    return true;
                }
            }

            // Reached for null text or an unsupported count; the out value is then a zero
            // thickness.
            thickness = Create(0);
            return false;
        }

        public static bool IsUniform(this Thickness thickness)
        {
            // Exact double comparison, so sides differing by rounding error count as not uniform.
            return thickness.Top == thickness.Right &&
                   thickness.Top == thickness.Bottom &&
                   thickness.Top == thickness.Left;
        }

        public static bool IsZero(this Thickness thickness)
        {
            return thickness.Left == 0 && thickness.Top == 0 && thickness.Right == 0 && thickness.Bottom == 0;
        }
    }
}
