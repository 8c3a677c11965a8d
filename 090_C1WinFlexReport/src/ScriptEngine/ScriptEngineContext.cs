/*
 * Conversion rules the script engine applies to values: to strings, bools, doubles, ints,
 * DateTimes or any requested Type. Subclasses supply object lookup by name and a Culture; static
 * methods take the culture explicitly and the instance overloads forward with Culture. Try methods
 * report failure by returning false with a default out value, while the To methods throw an
 * Exception whose message comes from Strings.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using C1.Win.Document;

namespace C1.Win.FlexReport.ScriptEngine
{
    using Utils = C1.Win.Document.Utils;
    internal abstract class ScriptEngineContext
    {
        protected ScriptEngineContext()
        {
        }
        public abstract object GetObjectByName(string name);
        /// <summary>
        /// The culture every instance overload below uses for formatting and parsing.
        /// </summary>
        public abstract CultureInfo Culture { get; }

        // ========================================================
        #region Value converting

        public static string ValueToString(object o, CultureInfo culture, string format)
        {
            // null and DBNull both render as an empty string; strings pass through untouched and
            // ignore format.
            if (o == null || o == DBNull.Value) return String.Empty;
            if (o is string) return (string)o;
            // Each primitive is unboxed to its own type to reach its ToString(format, provider)
            // overload, e.g. int 1234 with "N0" under en-US gives "1,234".
            if (o is byte) return ((byte)o).ToString(format, culture);
            if (o is sbyte) return ((sbyte)o).ToString(format, culture);
            if (o is short) return ((short)o).ToString(format, culture);
            if (o is ushort) return ((ushort)o).ToString(format, culture);
            if (o is int) return ((int)o).ToString(format, culture);
            if (o is uint) return ((uint)o).ToString(format, culture);
            if (o is long) return ((long)o).ToString(format, culture);
            if (o is ulong) return ((ulong)o).ToString(format, culture);
            if (o is decimal) return ((decimal)o).ToString(format, culture);
            // The format string is applied to float values as well.
            if (o is float) return ((float)o).ToString(format, culture);
            if (o is double) return ((double)o).ToString(format, culture);
            if (o is DateTime) return ((DateTime)o).ToString(format, culture);
            // Any other type falls back to its parameterless ToString, so neither format nor
            // culture applies, e.g. to a bool or a TimeSpan.
            return o.ToString();
        }

        public static string ValueToString(object o, CultureInfo culture)
        {
            // Same dispatch as the formatted overload, but each value uses its type's general
            // format under the given culture.
            if (o == null || o == DBNull.Value) return String.Empty;
            if (o is string) return (string)o;
            if (o is byte) return ((byte)o).ToString(culture);
            if (o is sbyte) return ((sbyte)o).ToString(culture);
            if (o is short) return ((short)o).ToString(culture);
            if (o is ushort) return ((ushort)o).ToString(culture);
            if (o is int) return ((int)o).ToString(culture);
            if (o is uint) return ((uint)o).ToString(culture);
            if (o is long) return ((long)o).ToString(culture);
            if (o is ulong) return ((ulong)o).ToString(culture);
            if (o is decimal) return ((decimal)o).ToString(culture);
            if (o is float) return ((float)o).ToString(culture);
            if (o is double) return ((double)o).ToString(culture);
            if (o is DateTime) return ((DateTime)o).ToString(culture);
            return o.ToString();
        }

        public static string ValueToStringCheckNull(object o, CultureInfo culture)
        {
            // Values Utils.IsNull reports as null show as the Strings.Null text instead of going
            // through ValueToString.
            return Utils.IsNull(o) ? C1.Win.Document.Strings.Null : ValueToString(o, culture);
        }

        public string ValueToString(object o)
        {
            return ValueToString(o, Culture);
        }

        public string ValueToStringCheckNull(object o)
        {
            return Utils.IsNull(o) ? C1.Win.Document.Strings.Null : ValueToString(o);
        }

        public static bool TryAsBool(object value, out bool boolValue)
        {
            // Only bools and values Utils.IsNumber accepts qualify; numbers map to true when
            // non-zero, e.g. 0.5 gives true, and anything else returns false with boolValue false.
            if (value is bool)
            {
                boolValue = (bool)value;
                return true;
            }
            if (Utils.IsNumber(value))
            {
                boolValue = Utils.AsNumber(value) != 0;
                return true;
            }
            boolValue = false;
            return false;
        }        

        public static bool TryToDbl(object o, CultureInfo culture, bool nullAsZero, out double value)
        {
            // Both TryToDbl overloads delegate to Utils.TryCastNumber, the instance one with
            // Culture, so numeric parsing rules live in one place.
            return Utils.TryCastNumber(o, culture, nullAsZero, out value);
        }

        public bool TryToDbl(object o, bool nullAsZero, out double value)
        {
            return Utils.TryCastNumber(o, Culture, nullAsZero, out value);
        }

        public bool TryToInt(object o, bool nullAsZero, out int value)
        {
            double d;
            if (TryToDbl(o, nullAsZero, out d))
            {
                // The cast truncates toward zero, e.g. 3.7 gives 3 and -3.7 gives -3; a rejected
                // value leaves 0 and returns false.
                value = (int)d;
                return true;
            }
            value = 0;
            return false;
        }

        public static bool TryToDateTime(object o, CultureInfo culture, out DateTime value)
        {
            if (o is DateTime)
            {
                value = (DateTime) o;
                return true;
            }
            // Numbers are refused rather than read as dates, so 45000 fails; other values are
            // formatted with the culture and parsed as text with DateTimeStyles.None.
            if (o == null || o == DBNull.Value || Utils.IsNumber(o) || !DateTime.TryParse(ValueToString(o, culture), culture, DateTimeStyles.None, out value))
            {
                // On failure value is the default DateTime, which equals DateTime.MinValue.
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

        public bool TryAsType(object o, Type type, CultureInfo culture, out object value)
        {
            // Null values and values already of the exact requested type return unchanged with
            // true, so a null never fails here; a subclass of type does not pass this test.
            if (Utils.IsNull(o) || o.GetType() == type)
            {
                value = o;
                return true;
            }

            value = null;
            // Bool, DateTime and string targets come first; the string branch returns true for any
            // input.
            if (type == typeof(bool))
            {
                bool b;
                if (!TryAsBool(o, out b)) return false;
                value = b;
                return true;
            }
            if (type == typeof(DateTime))
            {                
                DateTime dt;
                if (!TryToDateTime(o, culture, out dt)) return false;
                value = dt;
                return true;
            }
            if (type == typeof(string))
            {
                value = ValueToString(o, culture);
                return true;
            }
            
            // Numeric targets go through a double with nullAsZero true and an explicit cast, so
            // fractions truncate, e.g. 3.9 to Int32 gives 3; the decimal cast throws
            // OverflowException for a double beyond decimal's range, and nothing here catches it.
            if (type == typeof(Byte))
            {
                double dbl;
                if (!Utils.TryCastNumber(o, culture, true, out dbl)) return false;
                value = (byte)dbl;
                return true;
            }
            if (type == typeof(SByte))
            {
                double dbl;
                if (!Utils.TryCastNumber(o, culture, true, out dbl)) return false;
                value = (sbyte)dbl;
                return true;
            }            
            if (type == typeof(Int16))
            {
                double dbl;
                if (!Utils.TryCastNumber(o, culture, true, out dbl)) return false;
                value = (short)dbl;
                return true;
            }
            if (type == typeof(UInt16))
            {
                double dbl;
                if (!Utils.TryCastNumber(o, culture, true, out dbl)) return false;
                value = (ushort)dbl;
                return true;
            }
            if (type == typeof(Int32))
            {
                double dbl;
                if (!Utils.TryCastNumber(o, culture, true, out dbl)) return false;
                value = (int)dbl;
                return true;
            }
            if (type == typeof(UInt32))
            {
                double dbl;
                if (!Utils.TryCastNumber(o, culture, true, out dbl)) return false;
                value = (uint)dbl;
                return true;
            }
            if (type == typeof(UInt64))
            {
                double dbl;
                if (!Utils.TryCastNumber(o, culture, true, out dbl)) return false;
                value = (ulong)dbl;
                return true;
            }
            if (type == typeof(Int64))
            {
                double dbl;
                if (!Utils.TryCastNumber(o, culture, true, out dbl)) return false;
                value = (long)dbl;
                return true;
            }
            if (type == typeof(decimal))
            {
                double dbl;
                if (!Utils.TryCastNumber(o, culture, true, out dbl)) return false;
                value = (decimal)dbl;
                return true;
            }
            if (type == typeof(float))
            {
                double dbl;
                if (!Utils.TryCastNumber(o, culture, true, out dbl)) return false;
                value = (float)dbl;
                return true;
            }
            if (type == typeof(double))
            {
                double dbl;
                if (!Utils.TryCastNumber(o, culture, true, out dbl)) return false;
                value = dbl;
                return true;
            }

            // Other types use their TypeDescriptor converter; ConvertFrom(o) gets no culture
            // argument, and any exception it throws becomes a false return with value still null.
            TypeConverter converter = TypeDescriptor.GetConverter(type);
            try
            {
                value = converter.ConvertFrom(o);
            }
            catch
            {
                return false;
            }
            return true;
        }

        public double ToDbl(object o, bool nullAsZero)
        {
            double value;
            if (TryToDbl(o, nullAsZero, out value)) return value;
            // The message names the rejected value through ScriptEngine.FormatValue.
            throw new Exception(
                string.Format(Strings.ScriptEngineInvalidValueNotNumber, ScriptEngine.FormatValue(o))
                );
        }

        public double ToDbl(object o)
        {
            return ToDbl(o, true);
        }

        public int ToInt(object o, bool nullAsZero)
        {
            // Goes through ToDbl, so a non-numeric value throws the same exception and a fraction
            // truncates toward zero, e.g. -2.5 gives -2.
            return (int)ToDbl(o, nullAsZero);
        }

        public int ToInt(object o)
        {
            return ToInt(o, true);
        }

        public DateTime ToDateTime(object o)
        {
            DateTime value;
            if (TryToDateTime(o, out value)) return value;
            // There is no null option here; null, DBNull and numbers all fail TryToDateTime and
            // throw.
            throw new Exception(
                string.Format(Strings.ScriptEngineInvalidValueNotDateTime, ScriptEngine.FormatValue(o))
                );
        }

        #endregion


    }
}
