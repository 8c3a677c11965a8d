/*
 * Serializes a late tasks filter as a call to its single-DateTime constructor, passing the
 * filter's StatusDate. Every other conversion is left to CustomConverter.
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
	internal class LateTasksFilterConverter : CustomConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value != null && destinationType == typeof(InstanceDescriptor))
            {
                object statusDate = GetPropertyValue(value, "StatusDate");

                // The value's runtime type needs a public constructor that takes one DateTime, and
                // the status date is its only argument.
                ConstructorInfo ci = value.GetType().GetConstructor(new Type[] { typeof(DateTime) });
                ICollection arguments = new object[] { statusDate };

                return new InstanceDescriptor(ci, arguments);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
