/*
 * Shows a TimeInterval as a single line of text in a property grid, while
 * ExpandableObjectConverter keeps it expandable.
 */
using System;
using System.ComponentModel;
using C1.Win.GanttView.Localization;
using SR = C1.Win.GanttView.Localization.Strings.WorkTime;
using DSR = C1.Win.GanttView.Localization.DesignStrings;
using System.Globalization;

namespace C1.Win.GanttView
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class TimeIntervalConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A null target type is rejected at the start, before any conversion is attempted.
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            if (destinationType.Equals(typeof(string)) && (value is TimeInterval))
            {
                TimeInterval ti = (TimeInterval)value;

                // An empty interval shows the localized empty-interval text instead of formatted
                // bounds.
                if (ti.Empty)
                {
                    return DSR.EmptyTimeInterval;
                }
                else
                {
                    // From and To fill the localized format's placeholders, formatted with the
                    // given culture.
                    return string.Format(culture, SR.TimeIntervalFormat, ti.From, ti.To);
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
