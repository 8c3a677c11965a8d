using System;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;

namespace C1.Win.Input
{
	/// <summary>
	/// String converter that offers boolean standard values when the instance's data type is boolean.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=true)]
	internal class MultitypeValueConverter : StringConverter
	{
		#region impl

		/// <summary>
		/// Gets a value indicating whether this object supports a standard set of values that can be picked from a list.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext? context)
		{
			// Standard values are offered only for one selected object with a DataType property;
			// multi-select passes an object array and gets none.
			if (context is not null)
			{
				object? instance = context.Instance;
				if ((instance is not null) & (instance is not object[]))
				{
					PropertyInfo? dataTypeProperty = instance.GetType().GetProperty("DataType");
					if (dataTypeProperty is not null)
					{
						// Read by reflection, so any class with a DataType property works, and a
						// DataType of typeof(bool) enables the true and false list.
						object? dataType = dataTypeProperty.GetValue(instance, BindingFlags.Default, null, null, CultureInfo.InvariantCulture);
						return (dataType is not null && dataType.Equals(typeof(bool)));
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Gets a value indicating whether the collection of standard values returned from GetStandardValues is an exclusive list.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext? context)
		{
			// When the boolean list is offered it is exclusive, so only true or false can be
			// picked.
			return GetStandardValuesSupported(context);
		}

		/// <summary>
		/// Gets a collection of standard values for the data type this validator is designed for.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override StandardValuesCollection? GetStandardValues(ITypeDescriptorContext? context)
		{
			// Gives the boolean converter's values; it is reached only when
			// GetStandardValuesSupported allowed it.
			return TypeDescriptor.GetConverter(typeof(bool)).GetStandardValues(context);
		}

		#endregion
	}
}
