/*
 * Lets the designer serializer save a test operator as a reference to a public static property of
 * TestOperators, rather than as a newly built object. CanConvertTo reports that InstanceDescriptor
 * is supported. ConvertTo then maps the value's runtime type to a property name through a chain of
 * type checks.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace C1.Win.GanttView
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	internal class BaseTestOperatorConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// Reporting InstanceDescriptor support is what leads code serialization to call
			// ConvertTo below. Every other target type goes to the base converter.
			if (destinationType == typeof(InstanceDescriptor))
			{
				return true;
			}

			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor) && value != null)
			{
				// Stays empty when the value matches none of the operator types, and such a value
				// goes to the base conversion at the end.
				string propertyName = string.Empty;

				// The checks use 'is', so a subclass of an operator type matches its base type's
				// entry, and the first match in this order wins.
				if (value is EqualOperator)
				{
					propertyName = "Equal";
				}
				else if (value is DoesNotEqualOperator)
				{
					propertyName = "DoesNotEqual";
				}
				else if (value is IsGreaterThanOperator)
				{
					propertyName = "IsGreaterThan";
				}
				else if (value is IsGreaterThanOrEqualToOperator)
				{
					propertyName = "IsGreaterThanOrEqualTo";
				}
				else if (value is IsLessThanOperator)
				{
					propertyName = "IsLessThan";
				}
				else if (value is IsLessThanOrEqualToOperator)
				{
					propertyName = "IsLessThanOrEqualTo";
				}
				else if (value is ContainOperator)
				{
					propertyName = "Contain";
				}
				else if (value is ContainExactlyOperator)
				{
					propertyName = "ContainExactly";
				}
				else if (value is DoesNotContainOperator)
				{
					propertyName = "DoesNotContain";
				}
				else if (value is IsWithinOperator)
				{
					propertyName = "IsWithin";
				}
				else if (value is IsNotWithinOperator)
				{
					propertyName = "IsNotWithin";
				}

				if (value != null && !string.IsNullOrEmpty(propertyName))
				{
					// The name must exist as a public static property on TestOperators. For
					// example, an IsWithinOperator becomes a descriptor for TestOperators.IsWithin
					// with no arguments.
					return new InstanceDescriptor(typeof(TestOperators).GetProperty(propertyName,
						BindingFlags.Static | BindingFlags.Public), null);
				}
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
