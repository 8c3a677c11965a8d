// The type converters of the Gantt view's model properties (no part holds them), written from
// their callers: a resource, a calendar or a referenced task shows as its name.
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.GanttView
{
    /// <summary>
    /// Shows a resource as its name.
    /// </summary>
    internal class ResourceConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            Resource resource = value as Resource;
            if (destinationType == typeof(string) && resource != null)
                return resource.Name;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Shows a custom calendar as its name.
    /// </summary>
    internal class CustomCalendarConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            CustomCalendar calendar = value as CustomCalendar;
            if (destinationType == typeof(string) && calendar != null)
                return calendar.Name;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Shows the referenced task as its name; an empty text clears the reference.
    /// </summary>
    internal class PredecessorTaskConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s != null && s.Trim().Length == 0)
                return null;
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                Task task = value as Task;
                return task != null ? task.Name : string.Empty;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Shows the referenced resource as its name; an empty text clears the reference.
    /// </summary>
    internal class ResourcePropertyConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s != null && s.Trim().Length == 0)
                return null;
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                Resource resource = value as Resource;
                return resource != null ? resource.Name : string.Empty;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
