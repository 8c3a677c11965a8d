/*
 * Describes a late-tasks filter for designer serialization as its single-DateTime constructor,
 * called with the StatusDate value. A null value or any other target type is handled by
 * CustomConverter.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using C1.GanttView;


namespace BELVIVAN.GanttView
{
  /// <summary>
  /// Converter class that knows how to convert LateFilter instances to displayable form.
  /// </summary>
	internal class LateTasksFilterConverter : CustomConverter
	{
    public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (value != null && destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
      {
        object StatusDate = GetPropertyValue(value, "StatusDate");
        // The one-element argument array lines up with the Type[] { DateTime } signature.
        return new System.ComponentModel.Design.Serialization.InstanceDescriptor(
          value.GetType().GetConstructor(new Type[] { typeof(DateTime) }), new object[] { StatusDate });
      }

      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
