/*
 * NaN marks an unset double, and a double counts as set only when it is finite.
 */
namespace BELVIVAN.Schedule
{
  internal static class NumberUtils
  {
    public const double NotSpecifiedDouble = double.NaN;

    public static bool IsSpecifiedDouble(double d)
    {
      return (!double.IsNaN(d) && !double.IsInfinity(d));
    }
  }
}
