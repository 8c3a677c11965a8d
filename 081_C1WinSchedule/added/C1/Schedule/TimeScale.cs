// The time slot lengths the schedule's designer (208) offers for CalendarInfo.TimeInterval, and their converter
// to the context menu's "{0} Minutes" texts (no part holds them); the slot length itself is CalendarInfo.TimeScale.
using System;
using System.ComponentModel;
using System.Globalization;
using C1.Win.Schedule.Localization;

namespace C1.Schedule
{
    /// <summary>
    /// The lengths of a time slot of the day views; each value is its number of minutes.
    /// </summary>
    public enum TimeScaleEnum
    {
        FiveMinutes = 5,
        SixMinutes = 6,
        TenMinutes = 10,
        FifteenMinutes = 15,
        ThirtyMinutes = 30,
        OneHour = 60,
    }

    public partial class CalendarInfo
    {
        /// <summary>
        /// Gets or sets the length of a time slot as one of the offered lengths (<see cref="TimeScale"/> in minutes).
        /// </summary>
        [TypeConverter(typeof(TimeScaleEnumConverter))]
        public TimeScaleEnum TimeInterval
        {
            get { return (TimeScaleEnum)(int)TimeScale.TotalMinutes; }
            set { TimeScale = TimeSpan.FromMinutes((int)value); }
        }
    }

    /// <summary>
    /// Converts a time slot length to and from its text ("15 Minutes"); an enum name is read too.
    /// </summary>
    public class TimeScaleEnumConverter : EnumConverter
    {
        public TimeScaleEnumConverter()
            : base(typeof(TimeScaleEnum))
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text != null)
            {
                foreach (TimeScaleEnum scale in Enum.GetValues(typeof(TimeScaleEnum)))
                {
                    if (string.Equals(GetText(scale), text.Trim(), StringComparison.OrdinalIgnoreCase))
                        return scale;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is TimeScaleEnum)
                return GetText((TimeScaleEnum)value);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        private static string GetText(TimeScaleEnum scale)
        {
            return string.Format(Strings.ContextMenu.TimeScale, (int)scale);
        }
    }
}
