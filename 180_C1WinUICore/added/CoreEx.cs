// Written for the build: the object, type and expression helpers that the Core files call in their own
// namespace and no part holds; the conversion work is the data-collection core's (C1.Core in C1.DataCollection).
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;

namespace C1.WinUI.Core
{
    internal static partial class TypeEx
    {
        public static Type GetNonNullableType(this Type type) => C1.Core.TypeEx.GetNonNullableType(type);
    }

    internal static partial class ObjectEx
    {
        public static object Convert(object value, Type type) => C1.Core.ObjectEx.Convert(value, type);

        /// <summary>
        /// Gets the value at a dotted property path, passed through the converter when one is given.
        /// </summary>
        public static T GetPropertyValue<T>(this object item, string path, IValueConverter converter, object converterParameter = null, string language = null)
        {
            if (converter == null)
                return C1.Core.ObjectEx.GetPropertyValue<T>(item, path);
            var value = converter.Convert(C1.Core.ObjectEx.GetPropertyValue<object>(item, path), typeof(T), converterParameter, language);
            return value == null ? default(T) : (T)C1.Core.ObjectEx.Convert(value, typeof(T));
        }
    }

    internal static partial class ExpressionEx
    {
        /// <summary>
        /// The dotted member path of a lambda such as o => o.A.B (conversions to object skipped).
        /// </summary>
        public static string GetPropertyPath<T, TResult>(this Expression<Func<T, TResult>> expression)
        {
            var names = new List<string>();
            var e = expression.Body;
            while (e is UnaryExpression u && (e.NodeType == ExpressionType.Convert || e.NodeType == ExpressionType.ConvertChecked))
                e = u.Operand;
            while (e is MemberExpression m)
            {
                names.Insert(0, m.Member.Name);
                e = m.Expression;
            }
            return string.Join(".", names);
        }
    }

    public static partial class ViewEx
    {
        /// <summary>
        /// The transform itself when it is a <typeparamref name="T"/>, else the first one of that type in a
        /// transform group (searched depth-first); null when there is none.
        /// </summary>
        private static T GetTransform<T>(Transform transform) where T : Transform
        {
            if (transform is T t)
                return t;
            if (transform is TransformGroup group)
            {
                foreach (var child in group.Children)
                {
                    var found = GetTransform<T>(child);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }
    }
}
