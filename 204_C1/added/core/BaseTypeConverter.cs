// Base of the grid's string converters (BitmapTypeConverter); no part of the tree holds it.
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.TrueDBGrid
{
	/// <summary>Converts a value to and from a string through ObjFromString/StringFromObj.</summary>
	public abstract class BaseTypeConverter : TypeConverter
	{
		protected abstract object ObjFromString(string str);
		protected abstract string StringFromObj(object o);

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return value is string ? ObjFromString((string)value) : base.ConvertFrom(context, culture, value);
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			return destinationType == typeof(string) ? StringFromObj(value) : base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
