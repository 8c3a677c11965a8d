/*
 * Base for script contexts that converts script values between numbers, booleans, dates, strings
 * and arbitrary types under a culture. Static helpers take the culture explicitly, while the
 * instance overloads pass the subclass's Culture, so a subclass supplies Culture and
 * GetObjectByName. Numeric conversions go through Document.Utils.TryCastNumber, and the throwing
 * ToDbl and ToDateTime wrap the Try methods with a formatted error message.
 */
using System;
using System.Globalization;

using BELVIVAN.Document;

namespace BELVIVAN.Report.ScriptEngine
{
    internal abstract class ScriptEngineContext
    {
        /// <summary>
        /// Null and DBNull become an empty string and strings pass through untouched, ignoring
        /// format; each listed numeric type and DateTime is formatted with format and culture, e.g.
        /// 1234.5 with "N1" under the invariant culture gives "1,234.5".
        /// </summary>
        public static string ValueToString(object o, CultureInfo culture, string format)
        {
            if (o == null || o == DBNull.Value)
                return string.Empty;
            else if (o is string)
                return (string)o;
            else if (o is byte)
                return ((byte)o).ToString(format, culture);
            else if (o is int)
                return ((int)o).ToString(format, culture);
            else if (o is short)
                return ((short)o).ToString(format, culture);
            else if (o is long)
                return ((long)o).ToString(format, culture);
            else if (o is uint)
                return ((uint)o).ToString(format, culture);
            else if (o is ushort)
                return ((ushort)o).ToString(format, culture);
            else if (o is ulong)
                return ((ulong)o).ToString(format, culture);
            else if (o is decimal)
                return ((decimal)o).ToString(format, culture);
            else if (o is float)
                return ((float)o).ToString(format, culture);
            else if (o is double)
                return ((double)o).ToString(format, culture);
            else if (o is DateTime)
                return ((DateTime)o).ToString(format, culture);
            // Any other type, including bool, char and sbyte, falls back to ToString() with no
            // culture or format.
            return o.ToString();
        }

        /// <summary>
        /// Same dispatch as the formatted overload, but each type uses its default format under
        /// culture.
        /// </summary>
        public static string ValueToString(object o, CultureInfo culture)
        {
            if (o == null || o == DBNull.Value)
                return string.Empty;
            else if (o is string)
                return (string)o;
            else if (o is byte)
                return ((byte)o).ToString(culture);
            else if (o is int)
                return ((int)o).ToString(culture);
            else if (o is short)
                return ((short)o).ToString(culture);
            else if (o is long)
                return ((long)o).ToString(culture);
            else if (o is uint)
                return ((uint)o).ToString(culture);
            else if (o is ushort)
                return ((ushort)o).ToString(culture);
            else if (o is ulong)
                return ((ulong)o).ToString(culture);
            else if (o is decimal)
                return ((decimal)o).ToString(culture);
            else if (o is float)
                return ((float)o).ToString(culture);
            else if (o is double)
                return ((double)o).ToString(culture);
            else if (o is DateTime)
                return ((DateTime)o).ToString(culture);
            return o.ToString();
        }

        /// <summary>
        /// Unlike ValueToString, a value that Document.Utils.IsNull reports as null yields
        /// Document.Strings.Null instead of an empty string.
        /// </summary>
        public static string ValueToStringCheckNull(object o, CultureInfo culture)
        {
            if (!Document.Utils.IsNull(o))
                return ValueToString(o, culture);

            return Document.Strings.Null;
        }

        /// <summary>
        /// Instance shortcut that reads the subclass's Culture on each call.
        /// </summary>
        public string ValueToString(object o)
        {
            return ValueToString(o, Culture);
        }

        public string ValueToStringCheckNull(object o)
        {
            if (!Document.Utils.IsNull(o))
                return ValueToString(o);

            return Document.Strings.Null;
        }

        /// <summary>
        /// A bool passes through; anything IsNumber accepts maps to true when non-zero, so 0 gives
        /// false and 2.5 gives true; every other value fails with boolValue false.
        /// </summary>
        public static bool TryAsBool(object value, out bool boolValue)
        {
            if (value is bool)
            {
                boolValue = (bool)value;
                return true;
            }

            if (Document.Utils.IsNumber(value))
            {
                boolValue = (Document.Utils.AsNumber(value) != 0);
                return true;
            }

            boolValue = false;
            return false;
        }

        /// <summary>
        /// The nullAsZero flag is handed on unchanged; how nulls and strings convert is decided by
        /// Document.Utils.TryCastNumber.
        /// </summary>
        public static bool TryToDbl(object o, CultureInfo culture, bool nullAsZero, out double value)
        {
            return Document.Utils.TryCastNumber(o, culture, nullAsZero, out value);
        }

        public bool TryToDbl(object o, bool nullAsZero, out double value)
        {
            return Document.Utils.TryCastNumber(o, Culture, nullAsZero, out value);
        }

        /// <summary>
        /// The cast truncates toward zero, so 3.9 gives 3 and -3.9 gives -3; on failure value is 0.
        /// </summary>
        public bool TryToInt(object o, bool nullAsZero, out int value)
        {
            double d;
            if (TryToDbl(o, nullAsZero, out d))
            {
                value = (int)d;
                return true;
            }

            value = 0;
            return false;
        }

        /// <summary>
        /// A DateTime passes through; null, DBNull and numbers are refused outright rather than
        /// read as dates, and anything else is turned into text with the culture and parsed with
        /// DateTime.TryParse under that culture.
        /// </summary>
        public static bool TryToDateTime(object o, CultureInfo culture, out DateTime value)
        {
            if (o is DateTime)
            {
                value = (DateTime)o;
                return true;
            }

            if (o == null || o == DBNull.Value || Document.Utils.IsNumber(o) || !DateTime.TryParse(ValueToString(o, culture), culture, DateTimeStyles.None, out value))
            {
                // Resets value on every failure path, which also gives it a definite value when
                // the earlier checks short-circuit past TryParse.
                value = new DateTime();
                return false;
            }

            return true;
        }

        public bool TryToDateTime(object o, out DateTime value)
        {
            return TryToDateTime(o, Culture, out value);
        }

        public bool TryAsType(object o, Type type, out object value)
        {
            return TryAsType(o, type, Culture, out value);
        }

        /// <summary>
        /// Nulls per Document.Utils.IsNull and values already of exactly type come back as they
        /// are; an int asked for as long is not an exact match and goes through the long branch.
        /// </summary>
        public bool TryAsType(object o, Type type, CultureInfo culture, out object value)
        {
            if (Document.Utils.IsNull(o) || o.GetType() == type)
            {
                value = o;
                return true;
            }

            // Cleared up front so every failing branch leaves value null.
            value = null;

            if (type == typeof(bool))
            {
                bool boolValue;
                if (!TryAsBool(o, out boolValue))
                    return false;
                value = boolValue;
            }
            else if (type == typeof(DateTime))
            {
                DateTime dateTimeValue;
                if (!TryToDateTime(o, culture, out dateTimeValue))
                    return false;
                value = dateTimeValue;
            }
            else if (type == typeof(string))
            {
                // String conversion cannot fail; it reuses the culture-aware ValueToString.
                value = ValueToString(o, culture);
            }
            else if (type == typeof(byte))
            {
                // Each numeric branch converts through a double with nullAsZero true and then
                // casts, so 3.7 requested as int becomes 3 and the fraction is lost.
                double d;
                if (!Document.Utils.TryCastNumber(o, culture, true, out d))
                    return false;
                value = (byte)d;
            }
            else if (type == typeof(sbyte))
            {
                double d;
                if (!Document.Utils.TryCastNumber(o, culture, true, out d))
                    return false;
                value = (sbyte)d;
            }
            else if (type == typeof(short))
            {
                double d;
                if (!Document.Utils.TryCastNumber(o, culture, true, out d))
                    return false;
                value = (short)d;
            }
            else if (type == typeof(ushort))
            {
                double d;
                if (!Document.Utils.TryCastNumber(o, culture, true, out d))
                    return false;
                value = (ushort)d;
            }
            else if (type == typeof(int))
            {
                double d;
                if (!Document.Utils.TryCastNumber(o, culture, true, out d))
                    return false;
                value = (int)d;
            }
            else if (type == typeof(uint))
            {
                double d;
                if (!Document.Utils.TryCastNumber(o, culture, true, out d))
                    return false;
                value = (uint)d;
            }
            else if (type == typeof(ulong))
            {
                double d;
                if (!Document.Utils.TryCastNumber(o, culture, true, out d))
                    return false;
                value = (ulong)d;
            }
            else if (type == typeof(long))
            {
                double d;
                if (!Document.Utils.TryCastNumber(o, culture, true, out d))
                    return false;
                value = (long)d;
            }
            else if (type == typeof(decimal))
            {
                double d;
                if (!Document.Utils.TryCastNumber(o, culture, true, out d))
                    return false;
                value = (decimal)d;
            }
            else if (type == typeof(float))
            {
                double d;
                if (!Document.Utils.TryCastNumber(o, culture, true, out d))
                    return false;
                value = (float)d;
            }
            else if (type == typeof(double))
            {
                double d;
                if (!Document.Utils.TryCastNumber(o, culture, true, out d))
                    return false;
                value = d;
            }
            else // some other type...
            {
                // Other types go through the component-model converter for type, which is not
                // given culture; any exception from ConvertFrom turns into a false result.
                System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(type);
                try
                {
                    value = converter.ConvertFrom(o);
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// On failure throws a plain Exception whose message is
        /// Strings.ScriptEngineInvalidValueNotNumber filled with ScriptEngine.FormatValue(o).
        /// </summary>
        public double ToDbl(object o, bool nullAsZero)
        {
            double value;
            if (TryToDbl(o, nullAsZero, out value))
                return value;

            throw new Exception(string.Format(Strings.ScriptEngineInvalidValueNotNumber, ScriptEngine.FormatValue(o)));
        }

        /// <summary>
        /// Treats null as zero by default by passing nullAsZero true.
        /// </summary>
        public double ToDbl(object o)
        {
            return ToDbl(o, true);
        }

        /// <summary>
        /// Truncates the converted double toward zero and throws as ToDbl does when the value is
        /// not a number.
        /// </summary>
        public int ToInt(object o, bool nullAsZero)
        {
            return (int)ToDbl(o, nullAsZero);
        }

        public int ToInt(object o)
        {
            return ToInt(o, true);
        }

        /// <summary>
        /// Wraps TryToDateTime with the context's Culture and throws with
        /// Strings.ScriptEngineInvalidValueNotDateTime on failure.
        /// </summary>
        public DateTime ToDateTime(object o)
        {
            DateTime value;
            if (TryToDateTime(o, out value))
                return value;

            throw new Exception(string.Format(Strings.ScriptEngineInvalidValueNotDateTime, ScriptEngine.FormatValue(o)));
        }

        public abstract object GetObjectByName(string name);

        /// <summary>
        /// Every instance conversion reads this, so a subclass's culture decides parsing and
        /// formatting for its scripts.
        /// </summary>
        public abstract CultureInfo Culture { get; }
    }
}
