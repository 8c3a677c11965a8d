/*
 * Describes a custom field group for code serialization as a call to its (string, bool)
 * constructor, built from its FieldName and IsAscending values. All other conversions go to
 * GroupConverter.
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
    internal class CustomFieldGroupConverter : GroupConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor) && value != null)
            {
                object isAscending = GetPropertyValue(value, "IsAscending");
                object fieldName = GetPropertyValue(value, "FieldName");
                
                // The value's runtime type needs a public (string, bool) constructor. The
                // arguments follow that signature, with the field name first and the ascending
                // flag second.
                ConstructorInfo ci = value.GetType().GetConstructor(new Type[] { typeof(string), typeof(bool) });
                ICollection arguments = new object[] { fieldName, isAscending };

                // Marked complete, so the serializer writes only the constructor call and no
                // further property assignments.
                return new InstanceDescriptor(ci, arguments, true);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
