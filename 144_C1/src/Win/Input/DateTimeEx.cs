using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using static C1.Win.Input.Localization.Strings;
using C1.Framework;
using C1.Win.Input.Utils;

namespace C1.Win.Input
{
    internal static class DateTimeEx
    {
        internal static object FromLocalTime(this DateTime value, bool currentTimeZone, TimeSpan gmtOffset, DaylightTimeAdjustment daylightTimeAdjustment, Calendar calendar)
        {
            // 1728000000000 ticks equals two days after DateTime.MinValue, so converting to UTC
            // cannot underflow. Values earlier than that, or in the current time zone, are
            // returned unchanged.
            if (!currentTimeZone && value.Ticks >= 1728000000000L)
            {
                return value.ToUniversalTime().Add(AdjustOffsetForDaylightTime(value, gmtOffset, daylightTimeAdjustment, calendar));
            }
            else
            {
                return value;
            }
        }

        internal static TimeSpan AdjustOffsetForDaylightTime(DateTime value, TimeSpan gmtOffset, DaylightTimeAdjustment daylightTimeAdjustment, Calendar calendar)
        {
            if (daylightTimeAdjustment != DaylightTimeAdjustment.None)
            {
                // find matching rule for value.Year
                var year = DateTimeCultureHelper.GetYear(value, calendar);
                // The rule is picked by year, with a start year and an end year that are both
                // inclusive, using the calendar's year for the value.
                var rule = TimeZoneInfo.Local.GetAdjustmentRules().FirstOrDefault(x => year >= x.DateStart.Year && year <= x.DateEnd.Year);

                // Inside the rule's date range the offset is only advanced; outside the range with
                // a rule present it is only set back. Any other combination returns gmtOffset as
                // given.
                if ((rule != null) && (value > rule.DateStart && value <= rule.DateEnd))
                {
                    // advanced the local time by DaylightDelta for daylight saving time
                    if (daylightTimeAdjustment == DaylightTimeAdjustment.AdvanceGMTOffsetForTheDaylightSavingTime)
                    {
                        return gmtOffset.Add(rule.DaylightDelta);
                    }
                }
                else if ((rule != null) && (daylightTimeAdjustment == DaylightTimeAdjustment.SetGMTOffsetBackForTheStandardTime))
                {
                    // Subtract the local time by DaylightDelta for regular time
                    return gmtOffset.Subtract(rule.DaylightDelta);
                }
            }
            return gmtOffset;
        }
    }
}
