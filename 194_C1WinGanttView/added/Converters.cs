// The type converters the Gantt view's properties name, which no part holds, written from their
// callers: the expandable ones show an object's properties in a property grid, and the value ones
// convert a percentage, a duration, a date or a referenced task/resource to and from its text.
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace C1.Win.GanttView
{
    /// <summary>
    /// Shows an object's properties in a property grid; the object is not replaced from text.
    /// </summary>
    internal class GenericExpandableConverter : ExpandableObjectConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType != typeof(string) && base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null)
                return string.Empty;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// An expandable converter that also writes the object as a constructor call in designer
    /// code (the derived converters build the InstanceDescriptor).
    /// </summary>
    internal class CustomConverter : GenericExpandableConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Reads a property of an object by name, or null when it has no such property.
        /// </summary>
        protected static object GetPropertyValue(object value, string propertyName)
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(value)[propertyName];
            return pd != null ? pd.GetValue(value) : null;
        }
    }

    /// <summary>
    /// The converter of a grouping definition.
    /// </summary>
    internal class GroupConverter : CustomConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor) && value != null)
            {
                // A group is restored by its parameterless constructor and its properties.
                ConstructorInfo ci = value.GetType().GetConstructor(Type.EmptyTypes);
                if (ci != null)
                    return new InstanceDescriptor(ci, null, false);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    internal class ScaleTierConverter : GenericExpandableConverter { }
    internal class ProgressLineConverter : GenericExpandableConverter { }
    internal class DayWorkingTimesConverter : GenericExpandableConverter { }
    internal class RecurrencePatternConverter : GenericExpandableConverter { }
    internal class ResourceRefConverter : GenericExpandableConverter { }
    internal class PredecessorConverter : GenericExpandableConverter { }
    internal class CustomFieldColumnConverter : GenericExpandableConverter { }

    /// <summary>
    /// Converts a fraction (0.35) to and from a percentage text ("35%").
    /// </summary>
    internal class PercentConverter : DoubleConverter
    {
        /// <summary>The factor from the value to the percentage shown.</summary>
        protected virtual double Scale
        {
            get { return 100; }
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s != null)
            {
                s = s.Trim().TrimEnd('%').Trim();
                if (s.Length == 0)
                    return 0.0;
                return double.Parse(s, NumberStyles.Float, culture ?? CultureInfo.CurrentCulture) / Scale;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is double)
            {
                double percent = Math.Round((double)value * Scale, 2);
                return percent.ToString(culture ?? CultureInfo.CurrentCulture) + "%";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Converts a percentage the grid holds (35) to and from its text ("35%").
    /// </summary>
    internal class GridPercentConverter : PercentConverter
    {
        protected override double Scale
        {
            get { return 1; }
        }
    }

    /// <summary>
    /// Converts a duration to and from its text; an unset duration (NaN) is an empty text.
    /// </summary>
    internal class DurationConverter : DoubleConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s != null && s.Trim().Length == 0)
                return double.NaN;
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is double && double.IsNaN((double)value))
                return string.Empty;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Converts an optional date to and from its text; an empty text is no date.
    /// </summary>
    internal class NullableDateTimeConverter : NullableConverter
    {
        public NullableDateTimeConverter()
            : base(typeof(DateTime?))
        {
        }
    }

    /// <summary>
    /// Converts a culture to and from its name; the standard values are the specific cultures.
    /// </summary>
    internal class CultureConverter : CultureInfoConverter
    {
    }
}
