using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace BELVIVAN.Schedule.Design
{
    /// <summary>
    /// Converts work days (a collection of DayOfWeek) to and from the comma-separated day names
    /// written as one markup attribute; each name goes through DayOfWeekConverter.
    /// </summary>
    class WorkDaysConverter : TypeConverter
    {
        static readonly DayOfWeekConverter _dayConverter = new DayOfWeekConverter();

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s == null)
                return base.ConvertFrom(context, culture, value);
            // The days go into a new instance of the property's own collection type when it has one.
            Type type = context != null && context.PropertyDescriptor != null ? context.PropertyDescriptor.PropertyType : null;
            IList days = type != null && typeof(IList).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
                ? (IList)Activator.CreateInstance(type) : new List<DayOfWeek>();
            foreach (string name in s.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (name.Trim().Length > 0)
                    days.Add(_dayConverter.ConvertFrom(context, culture ?? CultureInfo.InvariantCulture, name));
            }
            return days;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            IEnumerable days = value as IEnumerable;
            if (destinationType == typeof(string) && days != null && !(value is string))
            {
                return string.Join(",", days.Cast<object>().Select(d => (string)_dayConverter.ConvertTo(context, culture ?? CultureInfo.InvariantCulture, d, typeof(string))));
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
