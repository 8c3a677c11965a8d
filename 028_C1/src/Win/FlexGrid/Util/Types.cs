/*
 * Conversion helpers for cell values. Strings are tested and parsed as numbers in the current
 * culture after dropping one trailing percent sign and any currency symbol. Coerce runs a fixed
 * chain of strategies to bring a value to a target type and returns null when all fail. Compare
 * orders values with null and DBNull first, FromString and ToString round-trip values as invariant
 * strings, and the last group reads and writes a name:value; string whose values are quoted with
 * inner quotes doubled.
 */
using System;
using System.Globalization;
using C1.Win.FlexGrid.Util;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;
namespace C1.Win.FlexGrid.Util
{
	[System.Reflection.Obfuscation(Exclude=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	class Types
	{
		private static readonly decimal _dec100 = new decimal(100);

		/// <summary>
		/// NumberStyles.Number is tried first and NumberStyles.Any, which also accepts exponents,
		/// second. Example with $ as currency symbol: "$1,234.5%" becomes "1,234.5" and counts as
		/// numeric.
		/// </summary>
		internal static bool IsNumeric(string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				return false;
			}

			NumberFormatInfo nfi = CultureInfo.CurrentCulture.NumberFormat;

			if (s.EndsWith("%"))
			{
				s = s.Substring(0, s.Length - 1);
			}
			var css = nfi.CurrencySymbol;
			if (!string.IsNullOrEmpty(css))
			{
				s = s.Replace(css, string.Empty);
			}
			return double.TryParse(s, NumberStyles.Number, nfi, out _) || double.TryParse(s, NumberStyles.Any, nfi, out _);
		}

		/// <summary>
		/// Nullable&lt;T&gt; is judged by T; char and bool do not count as numeric.
		/// </summary>
		internal static bool IsNumeric(Type type)
		{
			if (IsNullable(type))
			{
				type = type.GetGenericArguments()[0];
			}
			return type == typeof(Double) || type == typeof(Single) || type == typeof(Int32) || type == typeof(UInt32) ||
					type == typeof(Int64) || type == typeof(UInt64) || type == typeof(Int16) || type == typeof(UInt16) ||
					type == typeof(SByte) || type == typeof(Byte) || type == typeof(Decimal);
		}

		internal static bool IsNullable(Type type)
		{
			return type != null && type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Nullable<>));
		}

		/// <summary>
		/// s must not be null. It strips and parses in the same order as IsNumeric(string), so it
		/// does not throw for a string IsNumeric accepted; a percent value is divided by 100, e.g.
		/// "50%" gives 0.5.
		/// </summary>
		internal static double ParseDouble(string s)
		{
			bool isPercent = s.EndsWith("%");
			if (isPercent)
			{
				s = s.Substring(0, s.Length - 1);
			}
			var nfi = CultureInfo.CurrentCulture.NumberFormat;
			var css = nfi.CurrencySymbol;
			if (!string.IsNullOrEmpty(css))
			{
				s = s.Replace(css, string.Empty);
			}
			double d;
			if (!double.TryParse(s, NumberStyles.Number, nfi, out d) && !double.TryParse(s, NumberStyles.Any, nfi, out d))
			{
				throw new InvalidCastException("Not a number.");
			}

			if (isPercent)
			{
				d /= 100.0;
			}
			return d;
		}

		/// <summary>
		/// When parsing fails and throwInvalidCastException is false, parsed becomes false and 0 is
		/// returned, since a failed TryParse leaves d at zero.
		/// </summary>
		internal static decimal ParseDecimal(string s, out bool parsed, bool throwInvalidCastException = true)
		{
			bool isPercent = s.EndsWith("%");
			if (isPercent)
			{
				s = s.Substring(0, s.Length - 1);
			}
			var css = CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
			if (!string.IsNullOrEmpty(css))
			{
				s = s.Replace(css, string.Empty);
			}

			decimal d;
			parsed = true;

			if (!decimal.TryParse(s, NumberStyles.Number, CultureInfo.CurrentCulture, out d) && !decimal.TryParse(s, NumberStyles.Any, null, out d))
			{
				if (throwInvalidCastException)
				{
					throw new InvalidCastException("Not a number.");
				}
				else
				{
					parsed = false;
				}
			}

			if (isPercent)
			{
				d /= _dec100;
			}
			return d;
		}

		/// <summary>
		/// Returns -1, 0 or +1, with DBNull treated as null and null sorting before any value;
		/// strings compare ordinally and IComparable results are clamped to their sign. -2 means
		/// the pair cannot be compared, e.g. Compare(1, "a"), where Int32.CompareTo throws for a
		/// non-int argument.
		/// </summary>
		internal static int Compare(object o1, object o2)
		{
			if (o1 == DBNull.Value) o1 = null;
			if (o2 == DBNull.Value) o2 = null;
			if (o1 == null && o2 != null) return -1;
			if (o1 != null && o2 == null) return +1;
			if (o1 == null && o2 == null) return 0;
			if (o1.Equals(o2)) return 0;
			if (o1 == null) o1 = string.Empty;
			if (o2 == null) o2 = string.Empty;
			try
			{
				if (o1 is string && o2 is string)
				{
					return string.Compare(o1.ToString(), o2.ToString(), StringComparison.Ordinal);
				}
				if (o1 is IComparable)
				{
					int res = ((IComparable)o1).CompareTo(o2);
					return res < 0 ? -1 : res > 0 ? +1 : 0;
				}
			}
			catch
			{
			}
			return -2; // Invalid compare;
		}

		/// <summary>
		/// Each strategy falls through to the next on failure: pass-through checks, numeric string
		/// parsing, Convert.ChangeType, the source type's converter, the target type's converter,
		/// then a numeric parse of ToString. Example: "1e3" to int fails NumberStyles.Number,
		/// parses as 1000.0 under Any, and ChangeType yields 1000.
		/// </summary>
		internal static object Coerce(object value, Type targetType, bool throwInvalidCastException = true)
		{
			// DBNull becomes null only for string targets; for other targets CheckNull returns
			// DBNull unchanged.
			if ((value == DBNull.Value) && targetType == typeof(string))
			{
				return null;
			}
			if (CheckNull(value, targetType))
			{
				return value;
			}
			if (IsNullable(targetType))
			{
				if (value == null)
				{
					return null;
				}
				targetType = targetType.GetGenericArguments()[0];
			}

			Type t = value.GetType();
			if (t == targetType || t.IsSubclassOf(targetType))
			{
				return value;
			}

			var s = value as string;

			if (s != null && s.Length == 0 && IsNumeric(targetType))
				return null;

			if (s != null && IsNumeric(s))
			{
				if (IsNumeric(targetType))
				{
					// decimal, long and ulong parse through decimal, so large 64-bit integers are
					// not rounded by passing through a double.
					if (targetType == typeof(decimal) || targetType == typeof(long) || targetType == typeof(ulong))
					{
						bool parsed = false;
						value = ParseDecimal(s, out parsed, throwInvalidCastException);
						if (!parsed)
							return null;
					}
					else
					{
						value = ParseDouble(s);
					}
				}
				else if (targetType == typeof(bool))
				{
					value = (ParseDouble(s) != 0.0);
				}
			}
			if (value is IConvertible)
			{
				try
				{
					return Convert.ChangeType(value, targetType, CultureInfo.CurrentCulture);
				}
				catch
				{
				}
			}
			var c = TypeDescriptor.GetConverter(t);
			if (c.CanConvertTo(targetType) && c.IsValid(value))
			{
				try
				{
					return c.ConvertTo(value, targetType);
				}
				catch
				{
				}
			}
			c = TypeDescriptor.GetConverter(targetType);
			if (c.CanConvertFrom(t))
			{
				try
				{
					return c.ConvertFrom(value);
				}
				catch
				{
				}
			}
			s = value.ToString();
			if (IsNumeric(s))
			{
				try
				{
					var d = ParseDouble(s);
					return (targetType == typeof(bool)) ? (object)(d != 0.0) : Convert.ChangeType(ParseDouble(s), targetType);
				}
				catch
				{
				}
			}
			return null;
		}

		internal static object Coerce(object value, PropertyDescriptor pd)
		{
			return Coerce(value, null, pd);
		}

		/// <summary>
		/// instance becomes the converter context only if it implements ITypeDescriptorContext.
		/// Numeric properties try the type-based Coerce first, then the property's converter, and
		/// finally the type-based Coerce again with exceptions enabled.
		/// </summary>
		internal static object Coerce(object value, object instance, PropertyDescriptor pd)
		{
			if (CheckNull(value, pd.PropertyType))
			{
				return value;
			}
			Type t = value.GetType();
			if (t == pd.PropertyType || t.IsSubclassOf(pd.PropertyType))
			{
				return value;
			}
			if (IsNumeric(pd.PropertyType))
			{
				try
				{
					object r = Coerce(value, pd.PropertyType, true);
					if (r != null)
					{
						return r;
					}
				}
				catch
				{
				}
			}
			try
			{
				return pd.Converter.ConvertFrom(instance as ITypeDescriptorContext, CultureInfo.CurrentCulture, value);
			}
			catch
			{
			}
			return Coerce(value, pd.PropertyType, true);
		}

		static bool CheckNull(object value, Type type)
		{
			return value == null || value == DBNull.Value || type == null || type == typeof(object);
		}

		/// <summary>
		/// Never throws: null, DBNull, non-numeric strings, DateTime and failed conversions all
		/// give NaN; numeric types are unboxed by their exact TypeCode and other IConvertible
		/// values use invariant culture.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
		internal static double CoerceDouble(object data)
		{
			if (data == null || data == System.DBNull.Value)
				return double.NaN;
			if (data is String)
			{
				var s = (string)data;
				if (!IsNumeric(s))
					return double.NaN;
				else
					return ParseDouble(s);
			}

			try
			{
				switch (Type.GetTypeCode(data.GetType()))
				{
					case TypeCode.Byte: return (byte)data;
					case TypeCode.Decimal: return (double)(decimal)data;
					case TypeCode.Double: return (double)data;
					case TypeCode.Int16: return (short)data;
					case TypeCode.Int32: return (int)data;
					case TypeCode.Int64: return (long)data;
					case TypeCode.SByte: return (sbyte)data;
					case TypeCode.Single: return (float)data;
					case TypeCode.UInt16: return (ushort)data;
					case TypeCode.UInt32: return (uint)data;
					case TypeCode.UInt64: return (ulong)data;
					case TypeCode.DateTime: return double.NaN;
					default:
						{
							var iconv = data as System.IConvertible;
							if (iconv != null)
							{
								return iconv.ToDouble(System.Globalization.CultureInfo.InvariantCulture);
							}
						}
						break;
				}
			}
			catch { }
			return double.NaN;
		}

		/// <summary>
		/// Type names are looked up with Type.GetType and then in the entry assembly, images are
		/// read from base64, and other types use their converter with invariant culture; any
		/// failure returns null.
		/// </summary>
		internal static object FromString(string data, Type type)
		{
			try
			{
				if (type == typeof(Type))
				{
					var ptype = Type.GetType(data);
					if (ptype == null)
					{
						var asm = System.Reflection.Assembly.GetEntryAssembly();
						if (asm != null)
							ptype = asm.GetType(data);
					}
					return ptype;
				}
				else if (type == typeof(Image))
				{
					return C1.Win.Util.BinarySerializer.ImageFromBase64String(data);
				}
				else
				{
					var tconv = TypeDescriptor.GetConverter(type);
					return tconv.ConvertFromInvariantString(data);
				}
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// data must not be null; a converter failure returns null.
		/// </summary>
		internal static string ToString(object data)
		{
			if (data is Image)
			{
				return C1.Win.Util.BinarySerializer.ImageToBase64String((Image)data);
			}

			var conv = TypeDescriptor.GetConverter(data.GetType());
			try
			{
				return conv.ConvertToInvariantString(data);
			}
			catch { }
			return null;
		}


		internal const string QUOTE = @"""";
		internal const string QUOTEQUOTE = @"""""";
		/// <summary>
		/// Tabs become spaces, one surrounding pair of quotes is removed, inner quotes are doubled
		/// and the result is quoted; e.g. ab"c becomes "ab""c".
		/// </summary>
		internal static string EncodeCSSValue(string value)
		{
			value = value.Replace('\t', ' ');
			if (value.Length > 1 && value.StartsWith(@"""") && value.EndsWith(@""""))
			{
				value = value.Substring(1, value.Length - 2);
			}
			return @"""" + value.Replace(@"""", QUOTEQUOTE) + @"""";
		}

		/// <summary>
		/// The name must start the string or directly follow a ';', and the value must end at a ';'
		/// outside quotes, else null. Example: in a:1;b:"x;y"; the name b matches at 4, the ';' at
		/// 8 is inside quotes and skipped, the value ends at 11, and "x;y" is unquoted to x;y.
		/// </summary>
		internal static string GetCSSValue(string str, string propName)
		{
			int pos = IndexOfUnquoted(str, propName + ":");
			if (pos < 0 || pos > 0 && str[pos - 1] != ';')
			{
				return null;
			}
			// pos now points at the ':' so the value starts one character later.
			pos += propName.Length;
			int end = IndexOfUnquoted(str, ";", pos);
			if (end < 0)
			{
				return null;
			}
			str = str.Substring(pos + 1, end - pos - 1);
			if (str.Length > 1 && str.StartsWith(QUOTE) && str.EndsWith(QUOTE))
			{
				str = str.Substring(1, str.Length - 2);
				str = str.Replace(QUOTEQUOTE, QUOTE);
			}
			return str;
		}

		internal static int IndexOfUnquoted(string str, string strFind)
		{
			return IndexOfUnquoted(str, strFind, 0);
		}

		/// <summary>
		/// A match is inside quotes when an odd number of quote characters precede it; doubled
		/// quotes toggle twice and leave the state unchanged. Returns -1 when every match is
		/// quoted.
		/// </summary>
		internal static int IndexOfUnquoted(string str, string strFind, int start)
		{
			int pos = str.IndexOf(strFind, start);
			for (; pos > -1; pos = str.IndexOf(strFind, pos + 1))
			{
				bool quoted = false;
				for (int i = 0; i < pos; i++)
				{
					if (str[i] == QUOTE[0])
					{
						quoted = !quoted;
					}
				}
				if (!quoted)
					break;
			}
			return pos;
		}
	}
}
