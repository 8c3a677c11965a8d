// Small engine helpers the engine and chart files call and no file holds: the title alignment codes of
// _Style.HAlign, the degree constant, the time-axis step/format helpers and the multi-pie accessor.
using System;

namespace C1.Chart
{
    internal static class HAlign
    {
        // ChartRendererBase reads 0 as left, 2 as right, anything else as centred.
        public const int Left = 0;
        public const int Center = 1;
        public const int Right = 2;
    }

    internal static class Constants
    {
        public const double DEG2RAD = Math.PI / 180;
    }

    internal static class TimeUtils
    {
        static readonly double[] Steps =
        {
            1.0 / 86400, 2.0 / 86400, 5.0 / 86400, 10.0 / 86400, 15.0 / 86400, 30.0 / 86400,
            1.0 / 1440, 2.0 / 1440, 5.0 / 1440, 10.0 / 1440, 15.0 / 1440, 30.0 / 1440,
            1.0 / 24, 2.0 / 24, 3.0 / 24, 6.0 / 24, 12.0 / 24,
            1, 2, 7, 14, 30, 61, 91, 182, 365
        };

        /// <summary>Default label format for a time axis spanning min..max (OLE automation dates).</summary>
        public static string GetTimeDefaultFormat(double max, double min)
        {
            double days = Math.Abs(max - min);
            if (days > 5 * 365) return "yyyy";
            if (days > 365) return "MMM yyyy";
            if (days > 30) return "MMM d";
            if (days > 1) return "d MMM";
            if (days > 1.0 / 24) return "HH:mm";
            return "HH:mm:ss";
        }

        /// <summary>The smallest round time step (second, minute, hour, day, month and year multiples) not below ts.</summary>
        public static TimeSpan NiceTimeSpan(TimeSpan ts, string fmt)
        {
            double days = ts.TotalDays;
            foreach (var s in Steps)
                if (s >= days)
                    return TimeSpan.FromDays(s);
            return TimeSpan.FromDays(365 * Math.Ceiling(days / 365));
        }

        /// <summary>Rounds a date down (or up) to a multiple of the step, NaN for an invalid step.</summary>
        public static double RoundTime(double value, double stepDays, bool up)
        {
            if (!(stepDays > 0) || double.IsNaN(value) || double.IsInfinity(value))
                return double.NaN;
            var n = value / stepDays;
            return (up ? Math.Ceiling(n) : Math.Floor(n)) * stepDays;
        }
    }

    internal static class ChartBaseExtensions
    {
        public static IMultiPieChart AsMultiPie(this IChartBase chart)
        {
            return RenderUtils.AsMultiPie(chart);
        }
    }
}
