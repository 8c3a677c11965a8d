/*
 * Converts between text and a DateTime that carries a time of day, so a property grid can edit the
 * time as a short string. Strings are the only source type added beyond the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SR = C1.Win.GanttView.Localization.Strings.Calendars;

namespace C1.Win.GanttView
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class TimePortionConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
        {
            if (type.Equals(typeof(string)))
            {
                return true;
            }

            return base.CanConvertFrom(context, type);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string str = value as string;

            if (str != null)
            {
                DateTime dt;

                if (str.Length > 0)
                {
                    // NoCurrentDateDefault makes a time-only string such as "9:30 AM" parse to
                    // that time on 1/1/0001 rather than on today's date. Extra whitespace is
                    // accepted, and text that cannot be parsed throws a FormatException.
                    dt = DateTime.Parse(str, culture,
                        DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite |
                        DateTimeStyles.AllowInnerWhite | DateTimeStyles.NoCurrentDateDefault);
                }
                else
                {
                    // An empty string becomes tick 0, the same value as DateTime.MinValue, which
                    // is midnight.
                    dt = new DateTime(0);
                }

                return dt;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            if ((destinationType == typeof(string)) && (value is DateTime))
            {
                // The "t" format is the culture's short time pattern, so the date part is dropped;
                // for example, 9:30 in en-US shows as "9:30 AM".
                return ((DateTime)value).ToString("t", culture);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
