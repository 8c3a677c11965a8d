using System;
using System.ComponentModel;
using System.Resources;



namespace C1.Win.TrueDBGrid
{
	using System.Globalization;
	abstract class StringListConverter : StringConverter
	{
		/// <summary>
		/// _common stays null until SetList runs, and until then no standard values are offered.
		/// </summary>
		protected TypeConverter.StandardValuesCollection   _common;
		protected bool _exclusive;

		/// <summary>
		/// When exclusive is false, the values are suggestions and the user may still type any
		/// text.
		/// </summary>
		protected void SetList(bool exclusive, params string[] values)
		{
			_common = new TypeConverter.StandardValuesCollection(values);
			_exclusive = exclusive;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx)
		{
			return _common != null;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx)
		{
			return _exclusive;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx)
		{
			return _common;
		}
	}

	class GroupTextConverter : StringListConverter
	{
		public GroupTextConverter() : base()
		{
			// The value is not exclusive, so the localized "custom" entry sits next to free-form
			// format strings.
			SetList(false, "{0}", "{1}: {0}", C1.Win.TrueDBGrid.Localization.DesignStrings.Custom);
		}
	}

	class DataTypeConverter : TypeListConverter
	{
		/// <summary>
		/// The array order sets the order of the data types in the drop-down list.
		/// </summary>
		static Type[] _sysTypes = new Type[] { 
		typeof(string), 
		typeof(DateTime),
		typeof(decimal),
		typeof(int),
		typeof(double),
		typeof(bool),
		typeof(byte),
		typeof(char),
		typeof(short),
		typeof(long),
		typeof(float),
		typeof(ushort),
		typeof(uint),
		typeof(ulong)
		};

		public DataTypeConverter() : base(_sysTypes)
		{
		}

        /// <summary>
        /// Determines if a conversion is possible to the provided type.
        /// </summary>
        /// <param name="ctx">Reference to an ITypeDescriptorContext.</param>
        /// <param name="type">The type to be converted to.</param>
        /// <returns>Boolean representing if the conversion is possible.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext ctx, Type type)
		{
			if (type == typeof(string)) 
			{ 
				return true; 
			}

			return base.CanConvertTo (ctx, type);
		}

        /// <summary>
        /// Determines if a conversion is possible from the provided type.
        /// </summary>
        /// <param name="ctx">Reference to an ITypeDescriptorContext.</param>
        /// <param name="type">The type to be converted from.</param>
        /// <returns>Boolean representing if the conversion is possible.</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext ctx, Type type)
		{
			if (type == typeof(string)) 
			{ 
				return true; 
			}

			return base.CanConvertFrom (ctx, type);
		}

        public override object ConvertTo(ITypeDescriptorContext ctx, CultureInfo ci, object obj, Type type)
		{
			if (type == typeof(string))
			{
				// A null value is shown as the name of Object.
				if (obj == null)
				{ 
                    obj = typeof(Object); 
				}

				string s = obj.ToString();
				// Only the part after the first dot is kept, so "System.Int32" displays as
				// "Int32".
				int n = s.IndexOf('.');
				if (n > -1)
				{ 
					s = s.Substring(n + 1); 
				}
				return s;
			}

			return base.ConvertTo(ctx, ci, obj, type);
		}

        /// <summary>
        /// Converts a string to the appropriate data type.
        /// </summary>
        /// <param name="ctx">Reference to an ITypeDescriptorContext.</param>
        /// <param name="ci">Culture the conversion will take place in.</param>
        /// <param name="obj">String to convert.</param>
        /// <returns>The converted object.</returns>
        public override object ConvertFrom(ITypeDescriptorContext ctx, CultureInfo ci, object obj)
		{
			if (obj is string)
			{
				string str = (string)obj;
				// A short name such as "Int32" is qualified as "System.Int32"; Type.GetType
				// returns null when the name cannot be resolved.
				if (str.IndexOf('.') < 0)
				{ 
					str = "System." + str;
				}
 
				return Type.GetType(str);
			}

			return base.ConvertFrom(ctx, ci, obj);
		}
    }
}
