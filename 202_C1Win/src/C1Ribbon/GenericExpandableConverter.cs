/*
 * Lets the property grid expand an object into its own properties, refuses text input for it, and
 * shows any non-null value as its runtime type name without the namespace.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.C1Ribbon
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class GenericExpandableConverter : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
				return false;
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");

			// Null values and other target types go to the base converter.
			if (destinationType.Equals(typeof(string)) && value != null)
			{
				string s = value.GetType().ToString();
				// The name is cut after its last dot, so a value of type A.B.Foo shows as Foo; a
				// name with no dot is returned unchanged.
				int i = s.LastIndexOf('.');
				return (i != -1) ? s.Substring(i + 1) : s;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
