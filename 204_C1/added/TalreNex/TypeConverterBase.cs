// The base of the engine's string type converters (C1FormatVersion.TypeConverter, ...), which no part holds,
// written from its subclasses: they turn an object into its string and back through ObjFromString/StringFromObj.
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.TalreNex
{
	internal abstract class TypeConverterBase : System.ComponentModel.TypeConverter
	{
		protected abstract object ObjFromString(ITypeDescriptorContext context, string str);

		protected abstract string StringFromObj(ITypeDescriptorContext context, object o);

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string s = value as string;
			if (s != null)
				return ObjFromString(context, s);
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
				return value == null ? string.Empty : StringFromObj(context, value);
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
