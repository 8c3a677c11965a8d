/*
 * Serializes a using-resource filter as a call to its (RenvaLin, int) constructor, passing the
 * filter's View and the ID of its Resource.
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
	internal class UsingResourceFilterConverter : CustomConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value != null && destinationType == typeof(InstanceDescriptor))
            {
                object view = GetPropertyValue(value, "View");
                object resource = GetPropertyValue(value, "Resource");
                // When the filter has no resource, -1 is passed as the ID. It is stored as a boxed
                // int so it matches the constructor's int parameter.
                object id = (int)-1;

                if (resource != null)
                {
                    // Only the resource's ID is persisted, so the resource object itself never
                    // appears in the generated code.
                    id = GetPropertyValue(resource, "ID");
                }

                ConstructorInfo ci = value.GetType().GetConstructor(new Type[] { typeof(RenvaLin), typeof(int) });
                ICollection arguments = new object[] { view, id };

                return new InstanceDescriptor(ci, arguments);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
