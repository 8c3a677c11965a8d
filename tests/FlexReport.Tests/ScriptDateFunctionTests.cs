using System;
using System.Globalization;
using C1.Win.FlexReport.ScriptEngine;
using Xunit;

namespace FlexReport.Tests
{
    // The report script's VB date functions (DateDiff, DatePart), as an expression such as
    // DateDiff("m", OrderDate, ShippedDate) calls them.
    public class ScriptDateFunctionTests
    {
        static readonly CultureInfo Culture = CultureInfo.InvariantCulture;

        [Fact]
        public void DateDiffCountsCalendarBoundariesForMonthsAndWeeks()
        {
            // Jan 31 to Mar 1: two month boundaries crossed, though only 30 days elapse.
            Assert.Equal(2L, VBDateAndTime.DateDiff("m", new DateTime(2024, 1, 31), new DateTime(2024, 3, 1), Culture));
            // Saturday to the next day: a Sunday week start is crossed ("ww"), but no whole 7 days elapse ("w").
            Assert.Equal(1L, VBDateAndTime.DateDiff("ww", new DateTime(2024, 1, 6), new DateTime(2024, 1, 7), Culture));
            Assert.Equal(0L, VBDateAndTime.DateDiff("w", new DateTime(2024, 1, 6), new DateTime(2024, 1, 7), Culture));
            // Days truncate toward zero and are negative when the second date is earlier.
            Assert.Equal(-1L, VBDateAndTime.DateDiff("d", new DateTime(2024, 1, 3, 12, 0, 0), new DateTime(2024, 1, 2), Culture));
        }

        [Fact]
        public void DatePartReadsQuarterAndWeekByTheGivenRules()
        {
            Assert.Equal(4, VBDateAndTime.DatePart("q", new DateTime(2024, 11, 5), Culture));
            // Jan 1 2021 is a Friday: week 1 when the first week holds Jan 1, week 52 (of 2020, whose first full week starts on Sunday Jan 5) under the
            // first-full-week rule.
            Assert.Equal(1, VBDateAndTime.DatePart("ww", new DateTime(2021, 1, 1), Culture));
            Assert.Equal(52, VBDateAndTime.DatePart("ww", new DateTime(2021, 1, 1), Culture, VBDateAndTime.FirstDayOfWeek.Sunday, VBDateAndTime.FirstWeekOfYear.FirstFullWeek));
        }

        [Fact]
        public void UnknownIntervalIsRejected()
        {
            Assert.Throws<ArgumentException>(() => VBDateAndTime.DateAdd("x", 1, new DateTime(2024, 1, 1), Culture));
        }
    }
}
