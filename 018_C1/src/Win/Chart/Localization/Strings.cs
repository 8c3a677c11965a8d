/*
 * Localizable message text for the chart, exposed as static properties that each call
 * StringsManager.GetString with the calling getter's MethodBase and an English message.
 * ResourceManager is a settable static slot and UICulture reports the calling thread's current UI
 * culture. The nested MathUtilsExceptions class groups messages for line intersections, curve fits
 * and matrix sizes.
 */
using System.Globalization;
using System.Reflection;

namespace C1.Win.Chart.Localization
{
    /// <summary>
    /// Represents a class to support control's localization.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// One process-wide slot; no member here assigns it, so it stays null until code sets
        /// ResourceManager.
        /// </summary>
        private static System.Resources.ResourceManager s_ResourceManager;
        /// <summary>
        /// <para>Gets or sets the <see cref = "System.Resources.ResourceManager"/> to support control's localization.</para>
        /// </summary>
        public static System.Resources.ResourceManager ResourceManager
        {
            get { return s_ResourceManager; }
            set { s_ResourceManager = value; }
        }

        /// <summary>
        /// <para>Gets the <see cref = "System.Globalization.CultureInfo"/> to support control's localization.</para>
        /// </summary>
        public static System.Globalization.CultureInfo UICulture
        {
            get
            {
                // Read on every access, so the value follows later changes to the thread's current
                // UI culture.
                return CultureInfo.CurrentUICulture;
            }
        }

        public static string ChartNull
        {
            get
            {
                // GetCurrentMethod yields this getter, get_ChartNull, together with its declaring
                // type, so each property identifies its own entry without a separate key string.
                return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Chart cannot be null.");
            }
        }

        /// <summary>
        /// Same pattern as ChartNull. The declaring type in each MethodBase keeps these entries
        /// apart from any same-named property outside this nested class.
        /// </summary>
        public static class MathUtilsExceptions
        {
            public static string AmbiguousVerticalIntersection
            {
                get
                {
                    // For two segments that overlap along the vertical, where no single
                    // intersection point exists.
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Both lines overlap vertically, ambiguous intersection points.");
                }
            }

            public static string AmbiguousHorizontalIntersection
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Both lines overlap horizontally, ambiguous intersection points.");
                }
            }

            public static string XNegative
            {
                get
                {
                    // For data with x values that are not positive.
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Incompatible data: x values should be positive.");
                }
            }
            public static string YMultipleSigns
            {
                get
                {
                    // For y values that mix signs.
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Incompatible data: y values must all have the same sign.");
                }
            }

            public static string ExpoYMultipleSigns
            {
                get
                {
                    // Exponential fit variant of the mixed-sign check on Y values.
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Incompatible data: for expo fit all Y values must have the same sign.");
                }
            }

            public static string LogYMultipleSigns
            {
                get
                {
                    // Logarithmic fit variant of the mixed-sign check on Y values.
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Incompatible data: for log fit all Y values must have the same sign.");
                }
            }

            public static string TooFewPoints
            {
                get
                {
                    // For fewer than two data points.
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Incompatible data: Less than 2 data points.");
                }
            }
            public static string TooFewCoefficients
            {
                get
                {
                    // For a fit with no coefficients.
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Incompatible data: Less than 1 coefficient in the fit.");
                }
            }

            public static string FewerPointsThanTerms
            {
                get
                {
                    // For a fit where the number of data points is smaller than the number of
                    // terms.
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Incompatible data: Number of data points less than number of terms");
                }
            }
            public static string MatrixDimension
            {
                get
                {
                    // For a matrix whose dimensions do not fit the operation.
                    return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Dimension of matrix is not correct.");
                }
            }
        }
    }
}
