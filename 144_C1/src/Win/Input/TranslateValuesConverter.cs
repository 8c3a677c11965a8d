using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.Input
{
	/// <summary>
	/// Custom converter class for the input classes with sub-properties.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=true)]
	internal class TranslateValuesConverter: ExpandableObjectConverter
	{
		#region impl	

		/// <summary>
		/// Converts the specified value object to the specified type.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>
		public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type? destinationType)
		{
			if (destinationType == typeof(string))
			{
				// Shows empty text for the collapsed row so only the expanded sub-properties carry
				// content.
				return "";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Converts the given object to the converter's native type.
		/// Throws an exception if the conversion cannot be made.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object? value)
		{
			return base.ConvertFrom(context, culture, value);
		}
		#endregion
	}
}
