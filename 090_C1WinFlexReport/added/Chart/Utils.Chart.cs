// The value tests the FlexChart field's files call on the report's Utils: the document engine's.
namespace C1.Win.FlexReport
{
    static partial class Utils
    {
        /// <summary>Two doubles are the same when equal or both NaN.</summary>
        internal static bool AreDoublesSame(double v1, double v2)
        {
            return C1.Win.Document.Utils.AreDoublesSame(v1, v2);
        }

        /// <summary>Whether the value is of a numeric type.</summary>
        internal static bool IsNumber(object v)
        {
            return C1.Win.Document.Utils.IsNumber(v);
        }

        /// <summary>The value of a numeric type as a double.</summary>
        internal static double AsNumber(object v)
        {
            return C1.Win.Document.Utils.AsNumber(v);
        }
    }
}
