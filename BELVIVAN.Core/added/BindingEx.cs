// WPF edition of the core's binding helpers that the WPF controls call (180's Binding.cs reads WinUI's
// ConverterLanguage and Style.Contains, which WPF has not: WPF's binding has a ConverterCulture and its
// style keeps its setters in a list).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;

namespace BELVIVAN.Core
{
    internal static class BindingEx
    {
        /// <summary>
        /// Sets the source object and property path of this binding; a null converter keeps the binding's own.
        /// </summary>
        public static Binding From<T>(this Binding binding, T source, Expression<Func<T, object>> expr, IValueConverter converter = null)
        {
            binding.Source = source;
            binding.Path = new PropertyPath(expr.GetPropertyPath());
            if (converter != null)
            {
                binding.Converter = converter;
            }
            return binding;
        }

        public static Binding From<T>(this Binding binding, Expression<Func<T, object>> expr)
        {
            binding.Path = new PropertyPath(expr.GetPropertyPath());
            return binding;
        }

        /// <summary>
        /// Binds a property of the target to a property of the source, marking the binding as set by the control.
        /// With overwriteIfAlreadySet false, a value the user set is kept, and a setter of the element's style wins.
        /// </summary>
        public static void SetBinding(this FrameworkElement target, DependencyProperty dp, object source, string sourcePropertyName, BindingMode bindingMode = BindingMode.OneWay, IValueConverter converter = null, bool overwriteIfAlreadySet = true)
        {
            if (!overwriteIfAlreadySet)
            {
                var prev = target.ReadLocalValue(dp);
                if (prev != DependencyProperty.UnsetValue)
                {
                    var prevExpression = prev as BindingExpression;
                    if (prevExpression == null || prevExpression.ParentBinding.ConverterParameter != _bindingMarker)
                    {
                        return;
                    }
                }
            }

            target.SetBinding(dp, new Binding()
            {
                Path = new PropertyPath(sourcePropertyName),
                Mode = bindingMode,
                Source = source,
                Converter = converter,
                ConverterParameter = _bindingMarker
            });

            if (!overwriteIfAlreadySet && StyleContainsDP(target.Style, dp))
            {
                target.ClearValue(dp);
            }
        }

        public static void SetDataContext(this FrameworkElement elem, object dataContext)
        {
            elem.DataContext = dataContext;
        }

        private static bool StyleContainsDP(Style style, DependencyProperty dp)
        {
            if (style == null)
                return false;
            return style.Setters.OfType<Setter>().Any(s => s.Property == dp) || StyleContainsDP(style.BasedOn, dp);
        }

        // marks the bindings set by SetBinding
        private static object _bindingMarker = new object();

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
}
