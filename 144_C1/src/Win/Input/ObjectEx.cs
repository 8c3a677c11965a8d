/*
 * Extension helpers for value conversion and data access used by the editors. ChangeType converts
 * a non-null value by formatting it with its own type converter and then parsing that text with
 * the target type's converter. It has shortcuts for string, Uri and Guid targets, and for
 * boolean-to-integer targets. GetValueByMemberName reads a named column or property and falls back
 * to the item itself. IncrementValue and DecrementValue step a boxed number by a boxed amount of
 * the given type.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using static C1.Win.Input.Localization.Strings;
using C1.Framework;
using C1.Win.Input;
using C1.Win.Input.Utils;
using System.Reflection;

namespace C1.Win.Input
{
    internal static class ObjectEx
    {
        internal static object ChangeType(this object value, Type dataType, CultureInfo cultureInfo)
        {
            if (value == null) throw new NotSupportedException(ExceptionMessages.TryToConvertNull);
            // A value already of the target type is returned as it is, without using converters.
            if (value.GetType().Equals(dataType)) return value;

            // get type converter for the value
            TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
            // is there any type converters?
            if (converter == null) throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, ExceptionMessages.NoTypeConverter, value.GetType()));

            // Convert to string first!
            string strValue = converter.ConvertToString(null, cultureInfo, value);
            // is destination type string?
            if (dataType.Equals(typeof(string))) return strValue;
            // is destination type URI?
            if (dataType.Equals(typeof(Uri))) return new Uri(strValue);
            // is destination type Guid?
            if (dataType.Equals(typeof(Guid))) return new Guid(strValue);
            // is destination type a number?
            if (dataType.Equals(typeof(short)) || dataType.Equals(typeof(int)) || dataType.Equals(typeof(long)))
            {
                // For Int16, Int32 and Int64 targets, a bool, or a string parsing as true or
                // false, becomes 1 or 0. The boxed result is an Int32 in every case.
                if (value.GetType().Equals(typeof(bool)))
                {
                    return ((bool)value) ? 1 : 0;
                }
                else if (value.GetType().Equals(typeof(string)) && bool.TryParse(((string)value), out var boolValue))
                {
                    return boolValue ? 1 : 0;
                }
            }

            // Any other target parses the text with its own converter, using the caller's culture.
            converter = TypeDescriptor.GetConverter(dataType);
            // is there any type converters?
            if (converter == null) throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, ExceptionMessages.NoTypeConverter, dataType));

            // Convert back to destination type
            object res = DBNull.Value;
            try
            {
                // Parse failures are swallowed and DBNull.Value is returned instead. Example: the
                // Double 3.5 formats as text such as "3.5", which the Int32 converter rejects. Uri
                // and Guid failures above are not caught.
                res = converter.ConvertFromString(null, cultureInfo, strValue);
            }
            catch
            { }
            return res;
        }

        internal static bool IsSerialized(this object component)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(component);
            foreach (PropertyDescriptor property in properties)
            {
                // Hidden properties are ignored, and a single property needing serialization is
                // enough to return true.
                if (property.SerializationVisibility != DesignerSerializationVisibility.Hidden &&
                    property.ShouldSerializeValue(component))
                    return true;
            }
            return false;
        }

        internal static object GetValueByMemberName(this object item, string memberName)
        {
            if (!string.IsNullOrEmpty(memberName))
            {
                // DataRow and DataRowView items are matched by column name first. Any other item
                // goes through its TypeDescriptor properties.
                if (item is DataRow && ((DataRow)item).Table.Columns.Contains(memberName))
                {
                    return ((DataRow)item)[memberName];
                }
                else if (item is DataRowView && ((DataRowView)item).DataView.Table.Columns.Contains(memberName))
                {
                    return ((DataRowView)item)[memberName];
                }
                else
                {
                    var pd = TypeDescriptor.GetProperties(item)[memberName];
                    if (pd != null)
                    {
                        return pd.GetValue(item);
                    }
                }
            }

            // An empty name, or one that matches no column or property, returns the item itself.
            return item;
        }

        /// <summary>
        /// Increment value by increment object
        /// </summary>
        /// <param name="value">Current value that will increment</param>
        /// <param name="numericDataType">Result data type</param>
        /// <param name="increment">Value to add</param>
        /// <returns>Increment value</returns>
        internal static object IncrementValue(this object value, Type numericDataType, Object increment)
        {
            object result = null;

            // Both arguments are unboxed directly to numericDataType, so each must be boxed as
            // exactly that type or the cast throws. Types not listed here give null.
            if (numericDataType == typeof(Byte))
            {
                // Byte, Int16 and UInt16 sums are computed and boxed as Int32, so they don't wrap.
                // Example: Byte 250 plus 10 gives Int32 260.
                result = ((Byte)value) + ((Byte)increment);
            }
            else if (numericDataType == typeof(Decimal))
            {
                result = ((Decimal)value) + ((Decimal)increment);
            }
            else if (numericDataType == typeof(Double))
            {
                result = ((Double)value) + ((Double)increment);
            }
            else if (numericDataType == typeof(Int16))
            {
                result = ((Int16)value) + ((Int16)increment);
            }
            else if (numericDataType == typeof(Int32))
            {
                result = ((Int32)value) + ((Int32)increment);
            }
            else if (numericDataType == typeof(Int64))
            {
                result = ((Int64)value) + ((Int64)increment);
            }
            else if (numericDataType == typeof(UInt16))
            {
                result = ((UInt16)value) + ((UInt16)increment);
            }
            else if (numericDataType == typeof(UInt32))
            {
                result = ((UInt32)value) + ((UInt32)increment);
            }
            else if (numericDataType == typeof(UInt64))
            {
                result = ((UInt64)value) + ((UInt64)increment);
            }
            else if (numericDataType == typeof(float))
            {
                result = ((float)value) + ((float)increment);
            }

            return result;
        }

        /// <summary>
        /// Decrement value by increment object
        /// </summary>
        /// <param name="value">Current value that will decrement</param>
        /// <param name="numericDataType">Result data type</param>
        /// <param name="increment">Value to subtract</param>
        internal static object DecrementValue(this object value, Type numericDataType, Object increment)
        {
            object result = null;

            if (numericDataType == typeof(Byte))
            {
                // As in IncrementValue, the small types come back as Int32. Example: Byte 5 minus
                // 10 gives Int32 -5.
                result = ((Byte)value) - ((Byte)increment);
            }
            else if (numericDataType == typeof(Decimal))
            {
                result = ((Decimal)value) - ((Decimal)increment);
            }
            else if (numericDataType == typeof(Double))
            {
                result = ((Double)value) - ((Double)increment);
            }
            else if (numericDataType == typeof(Int16))
            {
                result = ((Int16)value) - ((Int16)increment);
            }
            else if (numericDataType == typeof(Int32))
            {
                result = ((Int32)value) - ((Int32)increment);
            }
            else if (numericDataType == typeof(Int64))
            {
                result = ((Int64)value) - ((Int64)increment);
            }
            else if (numericDataType == typeof(UInt16))
            {
                result = ((UInt16)value) - ((UInt16)increment);
            }
            else if (numericDataType == typeof(UInt32))
            {
                result = ((UInt32)value) - ((UInt32)increment);
            }
            else if (numericDataType == typeof(UInt64))
            {
                result = ((UInt64)value) - ((UInt64)increment);
            }
            else if (numericDataType == typeof(float))
            {
                result = ((float)value) - ((float)increment);
            }

            return result;
        }
    }
}
