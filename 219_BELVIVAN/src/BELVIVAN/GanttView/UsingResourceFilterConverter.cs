/*
 * Describes a using-resource filter as its (RenvaLin, int) constructor, called with the View value
 * and the resource's ID. The resource is therefore stored by ID rather than as an object. Null
 * values and other target types go to CustomConverter.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using C1.GanttView;


namespace BELVIVAN.GanttView
{
  /// <summary>
  /// Converter class that knows how to convert UsingResourceFilter instances to displayable form.
  /// </summary>
	internal class UsingResourceFilterConverter : CustomConverter
	{
    public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (value != null && destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
      {
        object View = GetPropertyValue(value, "View");
        object Resource = GetPropertyValue(value, "Resource");
        // With no resource, the ID argument stays at -1, boxed as int so it fits the int
        // parameter.
        object ResourceID = (int)-1;
        if(Resource != null)
          ResourceID = GetPropertyValue(Resource, "ID");
        return new System.ComponentModel.Design.Serialization.InstanceDescriptor(
          value.GetType().GetConstructor(new Type[] { typeof(RenvaLin), typeof(int) }), new object[] { View, ResourceID });
      }

      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
