using System;

namespace C1.WinUI.Core
{
    // copied from .net core src:
    //   https://source.dot.net/#System.Private.CoreLib/src/libraries/System.Private.CoreLib/src/System/DateTime.cs,1416
    internal static class DateTimeEx
    {
        private const long millisPerDay = 86400000L;
        private const double OADateMaxAsDouble = 2958466.0;
        private const long MaxMillis = 315537897600000L;

        public static DateTime FromOADate(this double d)
        {
            return new DateTime(DoubleDateToTicks(d), DateTimeKind.Unspecified);
        }

        public static double ToOADate(this DateTime date)
        {
            return TicksToOADate(date.Ticks);
        }

        /// <summary>
        /// Zero ticks maps to OLE date 0; other values under a day are shifted so they read as time
        /// on the first day.
        /// </summary>
        private static double TicksToOADate(long value)
        {
            if (value == 0)
                return 0.0;     // Returns OleAut's zero'ed date value.

            if (value < TimeSpan.TicksPerDay) // This is a fix for VB. They want the default day to be 1/1/0001 rathar then 12/30/1899.
                value += 599264352000000000;  // if so, move it up to 1/1/0001.

            // Dates before the OLE minimum throw instead of returning a value.
            if (value < 31241376000000000L)
                throw new OverflowException("Arg_OleAutDateInvalid");

            long millis = (value - 599264352000000000) / TimeSpan.TicksPerMillisecond;
            if (millis < 0)
            {
                // OLE dates before the epoch keep the day part negative while the time part stays
                // positive, so the fraction is mirrored.
                long frac = millis % millisPerDay;
                if (frac != 0)
                    millis -= (millisPerDay + frac) * 2;
            }
            return millis / (double)millisPerDay;
        }

        internal static long DoubleDateToTicks(double value)
        {
            // validate value before arithmetic, since negative values throw away integer part
            if (value >= OADateMaxAsDouble || value <= -657435.0)
                throw new ArgumentException("Arg_OleAutDateInvalid");

            // Rounds to the nearest millisecond away from zero before truncating to long.
            long millis = (long)(value * millisPerDay + (value >= 0 ? 0.5 : -0.5));
            if (millis < 0)
                millis -= (millis % millisPerDay) * 2;

            millis += 59926435200000L;  // Add back the offset to make sure negative values are handled properly. 

            if (millis < 0 || millis >= MaxMillis)
                throw new ArgumentException("Arg_OleAutDateScale");

            return millis * TimeSpan.TicksPerMillisecond;
        }

        public static DateTime GetFirstDayOfMonth(this DateTime date) => new DateTime(date.Year, date.Month, 1);

        public static DateTime GetLastDayOfMonth(this DateTime date) => new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));

        public static DateTime GetFirstDayOfYear(this DateTime date) => new DateTime(date.Year, 1, 1);

        /// <summary>
        /// Years 1 to 9 map to year 1, since year 0 cannot be built.
        /// </summary>
        public static DateTime GetFirstDayOfDecade(this DateTime date) => new DateTime(Math.Max(1, date.Year / 10 * 10), 1, 1); // year 1 - double decade

        /// <summary>
        /// Positive when start is after end, e.g. March 2024 minus January 2024 gives 2.
        /// </summary>
        public static int GetMonthDiff(this DateTime start, DateTime end) => start.Year * 12 + start.Month - (end.Year * 12 + end.Month);
    }
}
