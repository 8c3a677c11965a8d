using System;
using System.Collections.Generic;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Factory, arithmetic and parsing helpers for C1Thickness.
    /// </summary>
    internal static class ThicknessEx
    {
        /// <summary>
        /// Creates a new instance of C1Thickness structure which will have the same value for
        /// Left, Top, Right and Bottom edges.
        /// </summary>
        /// <param name="uniformLength">
        /// A System.Double that specifies the length of all four
        /// sides of the created C1Thickness.
        /// </param>
        /// <returns>
        /// A C1Thickness structure.
        /// </returns>
        public static C1Thickness Create(double uniformLength)
        {
            return Create(uniformLength, uniformLength, uniformLength, uniformLength);
        }
        /// <summary>
        /// Creates a new instance of C1Thickness structure with horizontal
        /// and vertical edges set correspondingly with specified values.
        /// Horizontal edges are Left and Right, vertical edges are Top and Bottom.
        /// </summary>
        /// <param name="horizontal">
        /// A System.Double that specifies the length of the left and right edges
        /// of a new C1Thickness.
        /// </param>
        /// <param name="vertical">
        /// A System.Double that specifies the length of the top and bottom edges
        /// of a new C1Thickness.
        /// </param>
        /// <returns>
        /// A C1Thickness structure.
        /// </returns>
        public static C1Thickness Create(double horizontal, double vertical)
        {
            // Left and right take the first value, top and bottom the second: Create(4, 2) gives
            // (4,2,4,2).
            return Create(horizontal, vertical, horizontal, vertical);
        }
        /// <summary>
        /// Creates a new instance of C1Thickness structure with all four edges
        /// set correspondingly to specified values.
        /// </summary>
        /// <param name="left">
        /// A System.Double that specifies the length of the left
        /// edge of a new C1Thickness.
        /// </param>
        /// <param name="top">
        /// A System.Double that specifies the length of the top
        /// edge of a new C1Thickness.
        /// </param>
        /// <param name="right">
        /// A System.Double that specifies the length of the right
        /// edge of a new C1Thickness.
        /// </param>
        /// <param name="bottom">
        /// A System.Double that specifies the length of the bottom
        /// edge of a new C1Thickness.
        /// </param>
        /// <returns>
        /// A C1Thickness structure.
        /// </returns>
        public static C1Thickness Create(double left, double top, double right, double bottom)
        {
            return new C1Thickness(left, top, right, bottom);
        }
        /// <summary>
        /// Gets opposite thickness.
        /// </summary>
        /// <param name="thickness">
        /// The C1Thickness structure to get opposite value of.
        /// </param>
        /// <returns>
        /// A C1Thickness structure with opposite value.
        /// </returns>
        public static C1Thickness Opposite(this C1Thickness thickness)
        {
            // Negates every edge, so Inflate with the opposite thickness gives the same rect as
            // Deflate with the original.
            return Create(-thickness.Left, -thickness.Top, -thickness.Right, -thickness.Bottom);
        }
        /// <summary>
        /// Creates a new instance of C1Thickness structure which is a result of
        /// multiplying corresponding edge values of specified thicknesses.
        /// </summary>
        /// <param name="thickness1">
        /// The first C1Thickness to compose new structure from.
        /// </param>
        /// <param name="thickness2">
        /// The second C1Thickness to compose new structure from.
        /// </param>
        /// <returns>
        /// A C1Thickness structure.
        /// </returns>
        public static C1Thickness Multiply(this C1Thickness thickness1, C1Thickness thickness2)
        {
            // Per-edge product, not a scalar scale: (1,2,3,4) times (2,2,2,2) gives (2,4,6,8). To
            // scale uniformly, pass Create(s) as the second argument.
            return Create(thickness1.Left * thickness2.Left, thickness1.Top * thickness2.Top, thickness1.Right * thickness2.Right, thickness1.Bottom * thickness2.Bottom);
        }
        /// <summary>
        /// Creates a new instance of C1Thickness structure which is a result of
        /// adding corresponding edge values of specified thicknesses.
        /// </summary>
        /// <param name="thickness1">
        /// The first C1Thickness to compose new structure from.
        /// </param>
        /// <param name="thickness2">
        /// The second C1Thickness to compose new structure from.
        /// </param>
        /// <returns>
        /// A C1Thickness structure.
        /// </returns>
        public static C1Thickness Sum(this C1Thickness thickness1, C1Thickness thickness2)
        {
            return Create(thickness1.Left + thickness2.Left, thickness1.Top + thickness2.Top, thickness1.Right + thickness2.Right, thickness1.Bottom + thickness2.Bottom);
        }
        /// <summary>
        /// Compares two C1Thickness structures.
        /// </summary>
        /// <param name="thickness1">
        /// The first C1Thickness to compare.
        /// </param>
        /// <param name="thickness2">
        /// The second C1Thickness to compare.
        /// </param>
        /// <returns>
        /// Returns true
        /// if corresponding edges of value a and b are equal; otherwise, false.
        /// </returns>
        public static bool Equals(C1Thickness thickness1, C1Thickness thickness2)
        {
            // Relies on the C1Thickness equality operator, so edges are compared exactly with no
            // tolerance.
            return thickness1 == thickness2;
        }

        internal static bool TryParse(string text, out C1Thickness thickness) 
        {
            // Empty entries are kept by the split. They fail to parse and are dropped, so "1, 2"
            // yields two values. Null text skips straight to the zero result.
            var split = text?.Split(new[] { ',', ' ' });
            if(split != null)
            {
                var values = new List<double>();
                foreach (var t in split) 
                {
                    // Uses the current culture, unlike RectEx.Parse. Any token that does not parse
                    // is skipped silently, so "1 x 2" counts as two values.
                    if(double.TryParse(t, out var dt))
                    {
                        values.Add(dt);                    
                    }
                }
                // Only one, two or four values are accepted. One means uniform; two means
                // horizontal then vertical; four means left, top, right, bottom. Three or five
                // values fail.
                if (values.Count == 1)
                {
                    thickness = ThicknessEx.Create(values[0]);
                    return true;
                }
                else if (values.Count == 2)
                {
                    thickness = ThicknessEx.Create(values[0], values[1]);
                    return true;
                }
                else if (values.Count == 4)
                {
                    thickness = ThicknessEx.Create(values[0], values[1], values[2], values[3]);
                    return true;
                }
            }
            // On failure the out value is a zero thickness, never left unassigned.
            thickness = ThicknessEx.Create(0);
            return false;

        }

        public static bool IsUniform(this C1Thickness thickness)
        {
            // Exact comparison, so an edge that is NaN makes the result false.
            return thickness.Top == thickness.Right && thickness.Top == thickness.Bottom && thickness.Top == thickness.Left;
        }

        public static bool IsZero(this C1Thickness thickness)
        {
            // Negative zero compares equal to 0, so it counts as zero here.
            return thickness.Left == 0 && thickness.Top == 0 && thickness.Right == 0 && thickness.Bottom == 0;
        }
    }
}
