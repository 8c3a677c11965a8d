// The converter the task converter gives custom field columns: a value of any type shows as its text, and a text
// entered stays a text.
using System;
using System.ComponentModel;
using System.Globalization;

namespace BELVIVAN.GanttView
{
    internal class ObjectConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
                return value;
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
                return value == null ? string.Empty : Convert.ToString(value, culture);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
