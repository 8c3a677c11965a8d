/*
 * Holds fixed English messages for exceptions raised by math routines: ambiguous line
 * intersections, regression data a fit cannot use, a wrong matrix dimension and an invalid
 * logarithmic base.
 */
namespace C1.Blazor.Chart
{
    internal static class Strings
    {
        /// <summary>
        /// Grouping the messages here makes call sites read as Strings.MathUtilsExceptions followed
        /// by the message name.
        /// </summary>
        public static class MathUtilsExceptions
        {
            // intersection 
            public static string AmbiguousVerticalIntersection
            {
                // The intersection messages use block getters and the regression ones use
                // expression bodies; both forms return the same literal on every read.
                get { return "Both lines overlap vertically, ambiguous intersection points."; }
            }

            public static string AmbiguousHorizontalIntersection
            {
                get { return "Both lines overlap horizontally, ambiguous intersection points."; }
            }

            // regression
            public static string XNegative => "Incompatible data: x values should be positive.";

            public static string YMultipleSigns => "Incompatible data: y values must all have the same sign.";

            public static string ExpoYMultipleSigns => "Incompatible data: for expo fit all Y values must have the same sign.";

            public static string LogYMultipleSigns => "Incompatible data: for log fit all Y values must have the same sign.";

            public static string TooFewPoints => "Incompatible data: Less than 2 data points.";

            public static string TooFewCoefficients => "Incompatible data: Less than 1 coefficient in the fit.";

            public static string FewerPointsThanTerms => "Incompatible data: Number of data points less than number of terms";

            public static string MatrixDimension => "Dimension of matrix is not correct.";

            public static string InvalidLogBase => "Invalid logarithmic base: The value must be greater than 1.";
        }
    }
}
