/*
 * Describes a status group for code serialization as a call to its (DateTime, bool) constructor,
 * using StatusDate and IsAscending. All other conversions fall through to GroupConverter.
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
    internal class StatusGroupConverter : GroupConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor) && value != null)
            {
                object isAscending = GetPropertyValue(value, "IsAscending");
                object statusDate = GetPropertyValue(value, "StatusDate");
                
                // The status date comes first to match the (DateTime, bool) signature, even though
                // IsAscending is read first.
                ConstructorInfo ci = value.GetType().GetConstructor(new Type[] { typeof(DateTime), typeof(bool) });
                ICollection arguments = new object[] { statusDate, isAscending };
                
                // Marked complete, so no property assignments are emitted after the constructor
                // call.
                return new InstanceDescriptor(ci, arguments, true);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
