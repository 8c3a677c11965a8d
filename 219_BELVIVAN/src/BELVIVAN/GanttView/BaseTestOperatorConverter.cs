/*
 * Lets the designer serializer recreate a test operator from a public static property of
 * TestOperators instead of from a constructor. CanConvertTo claims InstanceDescriptor support.
 * ConvertTo maps the runtime type of the value to a property name. A null value, an operator type
 * not in the list, or any other target type goes to the base TypeConverter.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using C1.GanttView;


namespace BELVIVAN.GanttView
{
  /// <summary>
  /// Converter class that knows how to convert BaseTestOperator instances to displayable form.
  /// </summary>
	internal class BaseTestOperatorConverter : System.ComponentModel.TypeConverter
	{
    public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
    {
      // InstanceDescriptor has to be claimed here, or serializers would not ask ConvertTo for it.
      if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
      {
        return true;
      }
      return base.CanConvertTo(context, destinationType);
    }

    public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && value != null)
      {
        string property = string.Empty;
        // The chain tests runtime types with 'is' and stops at the first match. For example, an
        // EqualOperator instance yields "Equal", which is then looked up as the static property
        // TestOperators.Equal.
        if (value is EqualOperator) property = "Equal";
        else if (value is DoesNotEqualOperator) property = "DoesNotEqual";
        else if (value is IsGreaterThanOperator) property = "IsGreaterThan";
        else if (value is IsGreaterThanOrEqualToOperator) property = "IsGreaterThanOrEqualTo";
        else if (value is IsLessThanOperator) property = "IsLessThan";
        else if (value is IsLessThanOrEqualToOperator) property = "IsLessThanOrEqualTo";
        else if (value is ContainOperator) property = "Contain";
        else if (value is ContainExactlyOperator) property = "ContainExactly";
        else if (value is DoesNotContainOperator) property = "DoesNotContain";
        else if (value is IsWithinOperator) property = "IsWithin";
        else if (value is IsNotWithinOperator) property = "IsNotWithin";

        // An operator type that matched no branch leaves property empty and drops through to the
        // base conversion.
        if (value != null && !string.IsNullOrEmpty(property))
        {
          // The arguments are null because a static property getter takes no parameters.
          return new System.ComponentModel.Design.Serialization.InstanceDescriptor(
            typeof(TestOperators).GetProperty(property, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static), null);
        }
      }

      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
