/*
 * Converts, compares and parses loosely typed grid values. ChangeType and Coerce turn an object
 * into a target type, and Coerce falls back from type converters to a numeric parse. CoerceDouble
 * reduces any value to a double and uses NaN for failure. IsNumeric and ParseDouble share one
 * current-culture parse that accepts a trailing percent sign, and Coerce and CoerceDouble route
 * strings through them. Compare orders values with DBNull treated as null. The CSS helpers write
 * and read quoted values in name:value; text, using IndexOfUnquoted to skip matches that fall
 * inside double quotes.
 */
using System;
using System.Globalization;
using System.ComponentModel;

namespace C1.Win.TrueDBGrid.Util
{
	/// <summary>
	/// This class provides conversion of type object to every other type.
	/// </summary>
	internal class Types
	{
        /// <summary>
        /// A literal double quote is escaped by doubling it, as QUOTEQUOTE, inside quoted CSS
        /// values.
        /// </summary>
        internal const string QUOTE = "\"";
        internal const string QUOTEQUOTE = "\"\"";


        internal static object ChangeType(object value, Type conversionType, IFormatProvider provider)
        {
            if (conversionType == null)
            {
                throw new ArgumentNullException("conversionType");
            }
            
            // Nullable
            if (conversionType.IsGenericType && conversionType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
            {
                // For a Nullable target, null and the empty string both become null. Any other
                // value is converted to the underlying type, so ("42", typeof(int?)) returns a
                // boxed int 42.
                if (value == null)
                    return null;

                if (value is string && String.IsNullOrEmpty((string)value))
                    return null;

                // It's a nullable type, and not Nothing.
                // Use the underlying type.
                NullableConverter nullableConverter = new NullableConverter(conversionType);
                conversionType = nullableConverter.UnderlyingType;
            }

            // TimeSpan
            if (conversionType == typeof(TimeSpan))
            {
                // The cast assumes value is a string when the target is TimeSpan; any other type
                // throws InvalidCastException. A string with no '.', such as "14:30", is parsed as
                // a DateTime and only its time of day is kept. A string with a '.' is parsed
                // as a TimeSpan.
                if (!((string)value).Contains("."))
                {
                    var dateTime = (DateTime)Convert.ChangeType(value, typeof(DateTime), provider);
                    return dateTime.TimeOfDay;
                }
                return TimeSpan.Parse((string)value);
            }

            // Every other target goes straight to Convert.ChangeType, which throws when the value
            // cannot be converted.
            return Convert.ChangeType(value, conversionType, provider);
        }
        
        #region OldVersion

        internal static bool IsNumeric(string s)
        {
            if (s == null || s.Length == 0)
                return false;

            // Only one trailing percent sign is stripped, so "12.5%" tests as 12.5;
            // NumberStyles.Any also accepts currency symbols, group separators, parentheses and
            // exponents.
            if (s.EndsWith("%"))
                s = s.Substring(0, s.Length - 1);

            double d;
            return double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out d);
        }

        internal static bool IsNumeric(Type type)
        {
            // handle nullable instance.
            if (IsNullable(type))
                type = type.GetGenericArguments()[0];

            return
                type == typeof(Double) ||
                type == typeof(Single) ||
                type == typeof(Int32) ||
                type == typeof(UInt32) ||
                type == typeof(Int64) ||
                type == typeof(UInt64) ||
                type == typeof(Int16) ||
                type == typeof(UInt16) ||
                type == typeof(SByte) ||
                type == typeof(Byte) ||
                type == typeof(Decimal);
        }

        internal static bool IsNullable(Type type)
        {
            return type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        internal static double ParseDouble(string s)
        {
            // s must not be null. A trailing percent sign divides the result by 100, so "50%"
            // returns 0.5, and an unparsable string throws InvalidCastException.
            bool percent = s.EndsWith("%");
            if (percent)
                s = s.Substring(0, s.Length - 1);

            double d;
            if (!double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out d))
                throw new InvalidCastException(C1.Win.TrueDBGrid.Localization.Strings.NotANumber);

            if (percent)
                d /= 100;

            return d;
        }

        /// <summary>
        /// Compare two object and returns -2 if not the same type.
        /// </summary>
        /// <param name="o1">The first object to compare.</param>
        /// <param name="o2">The second object to compare.</param>
        /// <returns>0 if the two objects are equal, 1 if o1 is greater than o2 and -1 otherwise.</returns>
        internal static int Compare(object o1, object o2)
        {
            // DBNull is folded into null, so null and DBNull compare equal and both sort before
            // any other value.
            if (o1 == DBNull.Value) o1 = null;
            if (o2 == DBNull.Value) o2 = null;

            if (o1 == null && o2 != null)
                return -1;
            if (o1 != null && o2 == null)
                return 1;
            if (o1 == null && o2 == null)
                return 0;
            if (o1.Equals(o2))
                return 0;

            if (o1 == null) o1 = "";
            if (o2 == null) o2 = "";

            try
            {
                // CompareTo's result is normalized to -1, 0 or 1. A mismatched pair such as
                // Compare(3, 3L) fails Equals and throws inside Int32.CompareTo, and the exception
                // is swallowed, so the pair falls through to -2 just like a non-IComparable value.
                if (o1 is IComparable)
                {
                    int result = ((IComparable)o1).CompareTo(o2);
                    return result < 0 ? -1 : result > 0 ? 1 : 0;
                }
            }
            catch { }

            return -2;
        }

        internal static object Coerce(object data, Type type)
        {
            // Data is returned unchanged when it is null, already of the exact type, or the target
            // is null or object.
            if (data == null || type == null || type == typeof(object) || data.GetType() == type)
                return data;

            // check type converters
            TypeConverter converter = TypeDescriptor.GetConverter(data.GetType());
            // The source type's converter is tried first, then the target type's converter. A
            // converter exception is swallowed so the next strategy can run.
            if (converter.CanConvertTo(type)) try
                                              {
                                                  return converter.ConvertTo(data, type);
                                              }
                                              catch { }

            converter = TypeDescriptor.GetConverter(type);
            if (converter.CanConvertFrom(data.GetType()))
                try
                {
                    return converter.ConvertFrom(data);
                }
                catch { }

            // try a simple string conversion
            string s = data.ToString();
            // The last resort parses the text as a number. For Int32, "7.9" fails Int32Converter,
            // then parses to 7.9 and is cast to 7. Boolean becomes true for any non-zero value.
            // Target types with no case below yield null.
            if (!IsNumeric(s)) return null;
            double d = ParseDouble(s);

            try
            {
                switch (Type.GetTypeCode(type))
                {
                    case TypeCode.Boolean:
                        return (d == 0 ? 0 : 1) == 1;
                    case TypeCode.Byte:
                        return (byte)d;
                    case TypeCode.Decimal:
                        return (decimal)d;
                    case TypeCode.Double:
                        return (double)d;
                    case TypeCode.Int16:
                        return (Int16)d;
                    case TypeCode.Int32:
                        return (Int32)d;
                    case TypeCode.Int64:
                        return (Int64)d;
                    case TypeCode.SByte:
                        return (sbyte)d;
                    case TypeCode.Single:
                        return (float)d;
                    case TypeCode.UInt16:
                        return (UInt16)d;
                    case TypeCode.UInt32:
                        return (UInt32)d;
                    case TypeCode.UInt64:
                        return (UInt64)d;
                }
            }
            catch { }
            return null;
        }

        internal static double CoerceDouble(object data)
        {
            // Strings go through the percent-aware parse, so "25%" gives 0.25 and text that is not
            // a number gives NaN.
            if (data is string)
            {
                string s = data.ToString();
                return IsNumeric(s) ? ParseDouble(s) : double.NaN;
            }

            try
            {
                // Each case unboxes to its exact type before widening to double. Null data throws
                // inside the try and, like Boolean, Char or DateTime, ends as NaN.
                switch (Type.GetTypeCode(data.GetType()))
                {
                    case TypeCode.Byte:
                        return (byte)data;
                    case TypeCode.Decimal:
                        return (double)(decimal)data;
                    case TypeCode.Double:
                        return (double)data;
                    case TypeCode.Int16:
                        return (Int16)data;
                    case TypeCode.Int32:
                        return (Int32)data;
                    case TypeCode.Int64:
                        return (Int64)data;
                    case TypeCode.SByte:
                        return (sbyte)data;
                    case TypeCode.Single:
                        return (float)data;
                    case TypeCode.UInt16:
                        return (UInt16)data;
                    case TypeCode.UInt32:
                        return (UInt32)data;
                    case TypeCode.UInt64:
                        return (UInt64)data;
                }
            }
            catch { }
            return double.NaN;
        }

        internal static object FromString(string data, Type type)
        {
            try
            {
                if (type == typeof(Type))
                {
                    // For a Type target the string is resolved as a type name, and an unknown name
                    // yields null. Any converter failure also yields null.
                    return Type.GetType(data);
                }
                else
                {
                    return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(data);
                }
            } catch {}
            return null;
        }

        internal static string ToString(object data)
        {
            // data must not be null because GetType runs outside the try. Conversion uses the
            // invariant culture and returns null on failure.
            TypeConverter converter = TypeDescriptor.GetConverter(data.GetType());
            try
            {
                return converter.ConvertToInvariantString(data);
            } catch {}
            return null;
        }

        internal static string EncodeCSSValue(string value)
        {
            // Tabs become spaces. One surrounding pair of quotes is removed and the result is
            // re-quoted with its inner quotes doubled, so a"b becomes "a""b" and "ab" stays "ab".
            value = value.Replace('\t', ' ');
            if (value.Length > 1 && value.StartsWith(QUOTE) && value.EndsWith(QUOTE))
                value = value.Substring(1, value.Length - 2);
            return QUOTE + value.Replace(QUOTE, QUOTEQUOTE) + QUOTE;
        }

        internal static string GetCSSValue(string str, string propName)
        {
            // Matching is by plain substring outside quotes. The value runs from just after the
            // colon to the next unquoted semicolon, and it is not trimmed.
            int i = IndexOfUnquoted(str, propName + ":");
            if (i < 0)
                return null;

            i += propName.Length;
            int j = IndexOfUnquoted(str, ";", i);
            if (j < 0)
                return null;

            // With str = width:"10""x"; and propName width, i is 5 at the colon and j is 13, so
            // the slice "10""x" is unquoted and unescaped to 10"x.
            str = str.Substring(i + 1, j - i - 1);
            if (str.Length > 1 && str.StartsWith(QUOTE) && str.EndsWith(QUOTE))
            {
                str = str.Substring(1, str.Length - 2);
                str = str.Replace(QUOTEQUOTE, QUOTE);
            }
            return str;
        }

        static int IndexOfUnquoted(string str, string strFind)
        {
            return IndexOfUnquoted(str, strFind, 0);
        }
        static int IndexOfUnquoted(string str, string strFind, int start)
        {
            int i = str.IndexOf(strFind, start);
            // A match is inside quotes when an odd number of quote characters precede it. Doubled
            // quotes toggle twice and leave the state unchanged, and the search resumes one
            // character later, returning -1 when no unquoted match remains.
            while (i > -1)
            {
                bool isQuoted = false;
                for (int j = 0; i > j; j++)
                    if (str[j] == QUOTE[0])
                        isQuoted = !isQuoted;
                if (!isQuoted)
                    break;
                i = str.IndexOf(strFind, i + 1);
            }
            return i;
        }
        #endregion OldVersion

    }
}
