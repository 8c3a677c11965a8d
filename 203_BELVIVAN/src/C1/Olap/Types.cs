/*
 * Type tests used when ordering and comparing field values.
 */
using System;

namespace C1.Olap
{
    internal static class Types
    {
        public static bool IsFormattable(Type type)
        {
            return typeof(IFormattable).IsAssignableFrom(type);
        }

        public static bool IsComparable(Type type)
        {
            return typeof(IComparable).IsAssignableFrom(type);
        }

        /// <summary>
        /// Nullable types are unwrapped first, so int? counts as numeric. A null type gives
        /// TypeCode.Empty and returns false, and char, bool and DateTime are not counted as
        /// numbers.
        /// </summary>
        public static bool IsNumeric(Type type)
        {
            if (type != null)
            {
                var underlyingType = Nullable.GetUnderlyingType(type);
                if (underlyingType != null)
                {
                    type = underlyingType;
                }
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }
    }
}
