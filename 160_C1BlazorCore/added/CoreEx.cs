// Written for the build: the core members the grid (216) calls and no part holds: type tests, the property-path
// setter and getter builders, colour tests as extensions, the Register overload named with onChanged and the local
// SetValue named with setLocal.
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Type tests of the Blazor controls.
    /// </summary>
    internal static class TypeEx
    {
        public static bool IsNullableType(this Type type) => C1.Core.TypeEx.IsNullableType(type);

        public static Type GetNonNullableType(this Type type) => C1.Core.TypeEx.GetNonNullableType(type);

        public static bool IsNumeric(this Type type) => C1.Core.TypeEx.IsNumeric(type);

        public static bool IsNumericIntegral(this Type type) => C1.Core.TypeEx.IsNumericIntegral(type);

        public static bool IsNumericNonIntegral(this Type type) => C1.Core.TypeEx.IsNumericNonIntegral(type);

        /// <summary>
        /// The least value of a numeric type (nullable or not), from its MinValue field; null for other types.
        /// </summary>
        public static object GetMinValue(this Type type) => GetLimit(type, "MinValue");

        /// <summary>
        /// The greatest value of a numeric type (nullable or not), from its MaxValue field; null for other types.
        /// </summary>
        public static object GetMaxValue(this Type type) => GetLimit(type, "MaxValue");

        private static object GetLimit(Type type, string name)
        {
            type = type.GetNonNullableType();
            if (!type.IsNumeric())
                return null;
            return type.GetField(name, BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
        }
    }

    internal static partial class ExpressionEx
    {
        /// <summary>
        /// The member access of a dotted property path from <paramref name="expression"/>, as an extension.
        /// </summary>
        public static Expression GetPropertyPathExpression(this UnaryExpression expression, string path, bool safe) =>
            C1.Core.ExpressionEx.GetPropertyPathExpression(expression, path, safe);

        /// <summary>
        /// An assignment of <paramref name="value"/> (converted to the property's type) to the property at the end of
        /// the dotted path; null when that property cannot be written.
        /// </summary>
        public static Expression GetPropertyPathSetterExpression(Expression expression, string path, ParameterExpression value)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            var names = path.Split('.');
            for (int i = 0; i < names.Length - 1; i++)
                expression = Expression.Property(expression, names[i]);
            var property = expression.Type.GetProperty(names[names.Length - 1], BindingFlags.Public | BindingFlags.Instance);
            if (property == null || !property.CanWrite || property.SetMethod == null || !property.SetMethod.IsPublic)
                return null;
            var converted = Expression.Call(typeof(C1.Core.ObjectEx).GetMethod(nameof(C1.Core.ObjectEx.Convert)), value, Expression.Constant(property.PropertyType, typeof(Type)));
            return Expression.Assign(Expression.Property(expression, property), Expression.Convert(converted, property.PropertyType));
        }

        /// <summary>
        /// A function that reads the value at the dotted path from an item of <paramref name="itemType"/>; null steps
        /// and failures give null.
        /// </summary>
        public static Func<object, object> CreateBindingFunction(this Type itemType, string bindingPath)
        {
            if (itemType == null || string.IsNullOrEmpty(bindingPath))
                return null;
            var param = Expression.Parameter(typeof(object), "item");
            var path = C1.Core.ExpressionEx.GetPropertyPathExpression(Expression.Convert(param, itemType), bindingPath, true);
            var body = Expression.TryCatch(Expression.Convert(path, typeof(object)), Expression.Catch(typeof(Exception), Expression.Constant(null)));
            return Expression.Lambda<Func<object, object>>(body, param).Compile();
        }
    }

    /// <summary>
    /// Tests of unset colours (null stands for "no colour set") as extensions.
    /// </summary>
    internal static class C1ColorDefaultEx
    {
        public static bool IsDefaultColor(this C1Color color) => ColorEx.IsDefaultColor(color);

        public static bool IsDefaultBrush(this C1Color brush) => BrushEx.IsDefaultBrush(brush);

        public static void GetArgb(this C1Color color, out byte a, out byte r, out byte g, out byte b) =>
            ColorEx.GetArgb(color, out a, out r, out g, out b);
    }

    internal static partial class DependencyPropertyEx
    {
        /// <summary>
        /// Registers a property with an untyped changed callback (<paramref name="onChanged"/>, called with the owner,
        /// the old and the new value) besides the typed one; both run after each change.
        /// </summary>
        public static DependencyProperty Register<C, P>(string propertyName, P defaultValue,
            Delegate onChanged, Action<C, P, P> propertyChanged, bool effectsLayout = false)
            where C : IDependencyObject =>
            new DependencyProperty(defaultValue,
                null,
                (b, o, n) =>
                {
                    onChanged?.DynamicInvoke(b, o, n);
                    propertyChanged?.Invoke((C)b, (P)o, (P)n);
                });
    }

    internal static class DependencyPropertySetLocalEx
    {
        /// <summary>
        /// Sets a value on the owner; a local set (<paramref name="setLocal"/>) is also written back to a two-way
        /// binding's source and ends a one-way binding, a set from the source is not.
        /// </summary>
        public static void SetValue(this DependencyProperty property, IDependencyObject owner, object value, bool setLocal) =>
            property.SetValue(owner, value, updateBindingSource: setLocal);
    }
}
