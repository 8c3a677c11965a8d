/*
 * Serializes a custom-field group as a call to its (string, bool) constructor, fed with the values
 * read for FieldName and IsAscending. A null value or any other target type goes to
 * GroupConverter.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using C1.GanttView;


namespace BELVIVAN.GanttView
{
  /// <summary>
  /// Converter class that knows how to convert CustomFieldGroup instances to displayable form.
  /// </summary>
	internal class CustomFieldGroupConverter : GroupConverter
	{
    public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && value != null)
      {
        object IsAscending = GetPropertyValue(value, "IsAscending");
        object FieldName = GetPropertyValue(value, "FieldName");
        // The argument array must follow the signature: field name first, then the ascending flag,
        // e.g. ("Cost", true).
        return new System.ComponentModel.Design.Serialization.InstanceDescriptor(
          value.GetType().GetConstructor(new Type[] { typeof(string), typeof(bool) }), new object[] { FieldName, IsAscending });
      }

      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
