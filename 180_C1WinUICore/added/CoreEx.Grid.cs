// Written for the build: the core helpers the WinUI grid (163) calls and no part holds (type tests, property-path
// expressions, the default-brush test as an extension, the clipboard read that doesn't throw).
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Media;
using Windows.ApplicationModel.DataTransfer;

namespace C1.WinUI.Core
{
    internal static partial class TypeEx
    {
        public static bool IsNullableType(this Type type) => C1.Core.TypeEx.IsNullableType(type);

        /// <summary>
        /// Whether the type (or the type a nullable wraps) is an integral number type.
        /// </summary>
        public static bool IsNumericIntegral(this Type type) => C1.Core.TypeEx.IsNumericIntegral(type);

        /// <summary>
        /// Whether the type (or the type a nullable wraps) is a floating-point or decimal number type.
        /// </summary>
        public static bool IsNumericNonIntegral(this Type type) => C1.Core.TypeEx.IsNumericNonIntegral(type);

        public static bool IsNumeric(this Type type) => C1.Core.TypeEx.IsNumeric(type);
    }

    internal static partial class ExpressionEx
    {
        public static Expression GetPropertyPathExpression(this Expression expression, string path, bool safe)
        {
            return C1.Core.ExpressionEx.GetPropertyPathExpression(expression, path, safe);
        }

        /// <summary>
        /// The assignment of <paramref name="value"/> (converted to the property's type) to the last property of a
        /// dotted path; null when that property can't be written.
        /// </summary>
        public static Expression GetPropertyPathSetterExpression(Expression expression, string path, Expression value)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            var lastDot = path.LastIndexOf('.');
            var owner = lastDot < 0 ? expression : C1.Core.ExpressionEx.GetPropertyPathExpression(expression, path.Substring(0, lastDot), false);
            var property = owner.Type.GetRuntimeProperty(path.Substring(lastDot + 1));
            if (property == null || !property.CanWrite || property.SetMethod == null || !property.SetMethod.IsPublic)
                return null;
            var convert = typeof(C1.Core.ObjectEx).GetRuntimeMethod(nameof(C1.Core.ObjectEx.Convert), new[] { typeof(object), typeof(Type) });
            var converted = Expression.Convert(Expression.Call(convert, Expression.Convert(value, typeof(object)), Expression.Constant(property.PropertyType)), property.PropertyType);
            return Expression.Assign(Expression.Property(owner, property), converted);
        }

        /// <summary>
        /// A function reading a dotted path of an item of <paramref name="itemType"/>; null where a step is null.
        /// </summary>
        public static Func<object, object> CreateBindingFunction(Type itemType, string bindingPath)
        {
            var item = Expression.Parameter(typeof(object), "item");
            var path = GetPropertyPathExpression(Expression.Convert(item, itemType), bindingPath, true);
            return Expression.Lambda<Func<object, object>>(Expression.Convert(path, typeof(object)), item).Compile();
        }
    }

    internal static class BrushDefaultEx
    {
        /// <summary>
        /// Whether the brush is none or the default one, which a cell leaves to its style.
        /// </summary>
        public static bool IsDefaultBrush(this Brush brush) => BrushEx.IsDefaultBrush(brush);
    }

    internal static partial class ClipboardEx
    {
        /// <summary>
        /// The clipboard's text; null when it holds none or can't be read.
        /// </summary>
        public static async Task<string> TryGetTextAsync()
        {
            try
            {
                var content = Clipboard.GetContent();
                if (!content.Contains(StandardDataFormats.Text))
                    return null;
                return await content.GetTextAsync();
            }
            catch
            {
                return null;
            }
        }
    }
}
