namespace BELVIVAN.Chart.Resources
{
    /// <summary>
    /// The chart's messages (the engine's math failures), used as exception texts.
    /// </summary>
    internal static class BELVIVAN_FlexChart
    {
        public static class MathUtilsExceptions
        {
            public static string AmbiguousVerticalIntersection => "Both lines overlap vertically, ambiguous intersection points.";

            public static string AmbiguousHorizontalIntersection => "Both lines overlap horizontally, ambiguous intersection points.";

            public static string XNegative => "Incompatible data: x values should be positive.";

            public static string YMultipleSigns => "Incompatible data: y values must all have the same sign.";

            public static string ExpoYMultipleSigns => "Incompatible data: for expo fit all Y values must have the same sign.";

            public static string LogYMultipleSigns => "Incompatible data: for log fit all Y values must have the same sign.";

            public static string TooFewPoints => "Incompatible data: Less than 2 data points.";

            public static string TooFewCoefficients => "Incompatible data: Less than 1 coefficient in the fit.";

            public static string FewerPointsThanTerms => "Incompatible data: Number of data points less than number of terms";

            public static string MatrixDimension => "Dimension of matrix is not correct.";
        }
    }
}
