using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;

namespace C1.Core
{
    /// <summary>
    /// Type helpers used by the data collections.
    /// </summary>
    public static class TypeEx
    {
        /// <summary>
        /// Creates an instance of the type with its parameterless constructor.
        /// </summary>
        public static object New(Type type)
        {
            return Activator.CreateInstance(type);
        }

        public static bool IsNullableType(this Type type)
        {
            return type.GetTypeInfo().IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        public static Type GetNonNullableType(this Type type)
        {
            return type.IsNullableType() ? Nullable.GetUnderlyingType(type) : type;
        }

        /// <summary>
        /// Whether the type (or the type a nullable wraps) is an integral number type.
        /// </summary>
        public static bool IsNumericIntegral(Type type)
        {
            switch (Type.GetTypeCode(type.GetNonNullableType()))
            {
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    return true;
                default:
                    return IsNumericIntegralUnsigned(type);
            }
        }

        /// <summary>
        /// Whether the type (or the type a nullable wraps) is an unsigned integral number type.
        /// </summary>
        public static bool IsNumericIntegralUnsigned(Type type)
        {
            switch (Type.GetTypeCode(type.GetNonNullableType()))
            {
                case TypeCode.Byte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Whether the type (or the type a nullable wraps) is a floating-point or decimal number type.
        /// </summary>
        public static bool IsNumericNonIntegral(Type type)
        {
            switch (Type.GetTypeCode(type.GetNonNullableType()))
            {
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Whether the type (or the type a nullable wraps) is a number type.
        /// </summary>
        public static bool IsNumeric(Type type) => IsNumericIntegral(type) || IsNumericNonIntegral(type);
    }

    /// <summary>
    /// Object helpers used by the data collections.
    /// </summary>
    public static class ObjectEx
    {
        /// <summary>
        /// Converts a value to the given type (nullable and enum types included), with the invariant culture.
        /// </summary>
        public static object Convert(this object value, Type type)
        {
            if (value == null || value == DBNull.Value)
                return null;
            if (type.IsInstanceOfType(value))
                return value;
            type = type.GetNonNullableType();
            if (type.GetTypeInfo().IsEnum)
                return value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, value);
            if (type == typeof(Guid))
                return value is Guid ? value : new Guid(value.ToString());
            if (type == typeof(DateTimeOffset) && value is DateTime dt)
                return new DateTimeOffset(dt);
            if (type == typeof(DateTime) && value is string ds)
                return DateTime.Parse(ds, CultureInfo.InvariantCulture);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the value at a dotted property path; null when a step is null or missing.
        /// </summary>
        public static T GetPropertyValue<T>(this object item, string path)
        {
            object value = item;
            if (!string.IsNullOrEmpty(path))
            {
                foreach (var name in path.Split('.'))
                {
                    if (value == null)
                        break;
                    var property = value.GetType().GetRuntimeProperty(name);
                    value = property?.GetValue(value);
                }
            }
            return value == null ? default(T) : (T)value.Convert(typeof(T));
        }
    }

    /// <summary>
    /// Expression helpers used by the data collections.
    /// </summary>
    public static class ExpressionEx
    {
        /// <summary>
        /// Builds the member access of a dotted property path from <paramref name="expression"/>.
        /// With <paramref name="safe"/>, a null step gives the default value of the path's type instead of throwing.
        /// </summary>
        public static Expression GetPropertyPathExpression(this Expression expression, string path, bool safe)
        {
            if (string.IsNullOrEmpty(path))
                return expression;
            foreach (var name in path.Split('.'))
            {
                var member = Expression.Property(expression, name);
                if (safe && !expression.Type.GetTypeInfo().IsValueType)
                {
                    var type = member.Type.GetTypeInfo().IsValueType && !member.Type.IsNullableType()
                        ? typeof(Nullable<>).MakeGenericType(member.Type)
                        : member.Type;
                    expression = Expression.Condition(
                        Expression.Equal(expression, Expression.Constant(null, expression.Type)),
                        Expression.Constant(null, type),
                        Expression.Convert(member, type));
                }
                else
                {
                    expression = member;
                }
            }
            return expression;
        }
    }
}
