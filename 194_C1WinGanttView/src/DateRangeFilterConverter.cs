/*
 * Turns a date range filter into an InstanceDescriptor that names its (DateTime, DateTime)
 * constructor. Designer code then recreates the filter from its StartRange and EndRange.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace C1.Win.GanttView
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	internal class DateRangeFilterConverter : CustomConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value != null && destinationType == typeof(InstanceDescriptor))
            {
                // Both bounds are read by property name through the inherited GetPropertyValue, so
                // these strings must match the filter's property names.
                object startRange = GetPropertyValue(value, "StartRange");
                object endRange = GetPropertyValue(value, "EndRange");

                // The lookup uses the value's runtime type, so each type converted here needs a
                // public (DateTime, DateTime) constructor that takes the start first.
                ConstructorInfo ci = value.GetType().GetConstructor(new Type[] { typeof(DateTime), typeof(DateTime) });
                ICollection arguments = new object[] { startRange, endRange };

                return new InstanceDescriptor(ci, arguments);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
