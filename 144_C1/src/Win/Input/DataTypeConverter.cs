namespace C1.Win.Input
{
	using System;
	using System.Globalization;
	using System.Reflection;
	using System.ComponentModel;

	/// <summary>
	/// Custom converter class for the data types.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class DataTypeConverter : TypeConverter
	{
		private StandardValuesCollection? _values;
		/// <summary>
		/// Rows of pairs: column 0 is a Type and column 1 is its short display name.
		/// </summary>
		private object[,] _names;

		/// <summary>
		/// Override of primary class constructor.
		/// </summary>
		public DataTypeConverter()
		{
			// These short names show in the grid; a name not in the table must be a name that
			// Type.GetType can resolve.
			_names = new object[,]
			{
				{ typeof(bool), "Boolean" },
				{ typeof(byte), "Byte" },
				{ typeof(char), "Char" },
				{ typeof(DateTime), "DateTime" },
				{ typeof(decimal), "Decimal" },
				{ typeof(double), "Double" },
				{ typeof(Guid), "Guid" },
				{ typeof(short), "Int16" },
				{ typeof(int), "Int32" },
				{ typeof(long), "Int64" },
				{ typeof(object), "Object" },
				{ typeof(float), "Single" },
				{ typeof(string), "String" },
				{ typeof(TimeSpan), "TimeSpan" },
				{ typeof(Uri), "Uri" }
			};
		}

		/// <summary>
		/// Override of primary class constructor.
		/// </summary>
		public DataTypeConverter(object[,] names)
		{
			_names = names;
		}

		internal string TypeToString(Type type)
		{
			// Length counts both columns, so halving it gives the row count, e.g. 15 pairs give 30
			// elements and 15 rows.
			int theCount = _names.Length >> 1;
			for (int i = 0; i < theCount; i++)
			{
				if (_names[i, 0].Equals(type))
					return (string)_names[i, 1];
			}
			// A type not in the table is shown by its full name, which StringToType can turn back
			// through Type.GetType.
			return type.ToString();
		}

		internal Type StringToType(string typeName)
		{
			int theCount = _names.Length >> 1;
			for (int i = 0; i < theCount; i++)
			{
				if (_names[i, 1].Equals(typeName))
					return (Type)_names[i, 0];
			}
			// Throws when the name cannot be resolved instead of returning null.
			return Type.GetType(typeName, true)!;
		}

		/// <summary>
		/// Gets a value indicating whether this converter can convert an object in the given source type to the native type of the converter using the specified context.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public override bool CanConvertFrom(ITypeDescriptorContext? context, Type type)
		{
			if (type.Equals(typeof(string)))
			{
				return true;
			}
			return base.CanConvertFrom(context, type);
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
			if (value is string s)
				return StringToType(s);
			return base.ConvertFrom(context, culture, value);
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
			if (destinationType == typeof(string) && value is Type type)
			{
				return TypeToString(type);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Gets a value indicating whether this object supports a standard set of values that can be picked from a list.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext? context)
		{
			return true;
		}

		/// <summary>
		/// Gets a value indicating whether the collection of standard values returned from GetStandardValues is an exclusive list.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext? context)
		{
			// Not exclusive, so a type outside the table can be typed in by name.
			return false;
		}

		/// <summary>
		/// Gets a collection of standard values for the data type for which this validator is designed.
		/// Returns null if the data type does not support a standard set of values.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override StandardValuesCollection? GetStandardValues(ITypeDescriptorContext? context)
		{
			// Built once per converter instance and reused on later calls.
			if (_values == null)
			{
				var count = _names.Length >> 1;
				Type[] types = new Type[count];
				for (int i = 0; i < count; i++)
				{
					types[i] = (Type)_names[i, 0];
				}

				_values = new StandardValuesCollection(types);
			}
			return _values;
		}
	}
}
