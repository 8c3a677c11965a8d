/*
 * Holds shared numeric constants for the Gantt view: integer counts and shape values, and double
 * sizes, hour figures and a small delta.
 */
namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Common constants.
    /// </summary>
    internal static class Const
    {
        internal const int BarCount = 10;
        internal const int CurrentVersion = 1;
        internal const int DefaultDaysPerMonth = 20;
        internal const int DefaultPointShape = 4;
        internal const int FilledShapeCount = 26;
        internal const int ShapeCount = 26;
        /// <summary>
        /// BarHeight 11 lies inside the range set by MinBarHeight 6 and MaxBarHeight 50 below.
        /// </summary>
        internal const double BarHeight = 11d;
        internal const double MinBarHeight = 6d;
        internal const double MaxBarHeight = 50d;
        internal const double DefaultGridWidth = 300d;
        internal const double DefaultMinScaleWidth = 24d;
        internal const double DefaultRowHeight = 28d;
        internal const double MinGridWidth = 80d;
        internal const double PercentMarqueeHeight = 4d;
        /// <summary>
        /// DefaultHoursPerWeek 40 equals five days at DefaultHoursPerDay 8.
        /// </summary>
        internal const double DefaultHoursPerDay = 8d;
        internal const double DefaultHoursPerWeek = 40d;
        internal const double Delta = 0.0006;
    }
}
