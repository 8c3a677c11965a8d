using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace C1.Win.Input
{
	/// <summary>
	/// Custom converter class for the input classes with sub-properties.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=true)]
	internal class GenericExpandableConverter: ExpandableObjectConverter
	{
		#region impl	

		/// <summary>
		/// Gets a value indicating whether this converter can convert an object in the given source type to the native type of the converter.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="sourceType"></param>
		/// <returns></returns>
		public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType)
		{
			// Refuses strings so the expanded object cannot be replaced with typed text.
			return (sourceType != typeof(string) && base.CanConvertFrom(context, sourceType));
		}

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
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			if (destinationType.Equals(typeof(string)) && value != null)
			{
				// Shows only the short type name, e.g. "Namespace.Outer+Inner" becomes
				// "Outer+Inner", because only the last dot is cut.
				string s = value.GetType().ToString();
				int i = s.LastIndexOf('.');
				return (i != -1) ? s.Substring(i + 1) : s;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		#endregion
	}
}
