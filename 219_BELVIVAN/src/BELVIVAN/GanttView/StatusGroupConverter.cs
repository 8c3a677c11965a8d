/*
 * Describes a status group for designer serialization as its (DateTime, bool) constructor, called
 * with StatusDate and IsAscending. Other cases fall back to GroupConverter.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using C1.GanttView;


namespace BELVIVAN.GanttView
{
  /// <summary>
  /// Converter class that knows how to convert StatusGroup instances to displayable form.
  /// </summary>
	internal class StatusGroupConverter : GroupConverter
	{
    public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && value != null)
      {
        object IsAscending = GetPropertyValue(value, "IsAscending");
        object StatusDate = GetPropertyValue(value, "StatusDate");
        // Unlike the custom-field group, the date comes first and the ascending flag second,
        // matching this constructor's parameter order.
        return new System.ComponentModel.Design.Serialization.InstanceDescriptor(
          value.GetType().GetConstructor(new Type[] { typeof(DateTime), typeof(bool) }), new object[] { StatusDate, IsAscending });
      }

      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
