/*
 * Lets a date-range filter be recreated through its (DateTime, DateTime) constructor, passing the
 * StartRange and EndRange values in that order. Null values and other target types go to
 * CustomConverter.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using C1.GanttView;


namespace BELVIVAN.GanttView
{
  /// <summary>
  /// Converter class that knows how to convert DateRangeFilter instances to displayable form.
  /// </summary>
	internal class DateRangeFilterConverter : CustomConverter
	{
    public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (value != null && destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
      {
        object StartRange = GetPropertyValue(value, "StartRange");
        object EndRange = GetPropertyValue(value, "EndRange");
        // The constructor is looked up on the runtime type of value, so a derived filter needs the
        // same two-DateTime constructor.
        return new System.ComponentModel.Design.Serialization.InstanceDescriptor(
          value.GetType().GetConstructor(new Type[] { typeof(DateTime), typeof(DateTime) }), new object[] { StartRange, EndRange });
      }

      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
