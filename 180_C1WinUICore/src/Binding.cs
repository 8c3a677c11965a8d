using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

namespace C1.WinUI.Core
{
    internal static class BindingEx
    {
        #region Execute
        /// <summary>
        /// Executes this binding given the source object.
        /// 
        /// This method executes the following logic:
        ///      If the source object is data-bound, look up its binding by the full name and using that information to find the value.
        ///      If the source object is not data-bound, use reflection to find the value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062")]
        public static object Execute<T>(this Binding binding, object source) where T : class
        {
            string language = binding.ConverterLanguage;
            string fullPropertyName = binding.Path.Path;

            // The whole path string, including any dots, is passed along with the binding's
            // converter, parameter and ConverterLanguage.
            return source.GetPropertyValue<T>(fullPropertyName, binding.Converter, binding.ConverterParameter, language);
        }
        #endregion Execute

        #region From
        /// <summary>
        /// Sets the source object and property name of this binding.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source">Source object.</param>
        /// <param name="expr">Expression of the source property name.</param>
        [SuppressMessage("Microsoft.Design", "CA1062")]
        public static Binding From<T>(this Binding binding, T source, Expression<Func<T, object>> expr, IValueConverter converter = null)
        {
            binding.Source = source;
            binding.Path = new PropertyPath(expr.GetPropertyPath());

            // A null converter leaves any converter already on the binding in place.
            if (converter != null)
            {
                binding.Converter = converter;
            }

            return binding;
        }
        [SuppressMessage("Microsoft.Design", "CA1062")]
        public static Binding From<T>(this Binding binding, Expression<Func<T, object>> expr)
        {
            binding.Path = new PropertyPath(expr.GetPropertyPath());
            return binding;
        }
        #endregion From

        #region Attached DataContext
        internal static void Bind(this FrameworkElement source, DependencyProperty sourceDProperty, FrameworkElement target, string targetPropertyPath)
        {
            // The source element's property is bound two-way to a path on the target element, with
            // the target as the binding source.
            source.SetBinding(sourceDProperty, new Binding()
            {
                Path = new PropertyPath(targetPropertyPath),
                Mode = BindingMode.TwoWay,
                Source = target
            });
        }

        // Sets a binding (if not already set) and marks it with bindingMarker to indicate that
        // this element needs its binding update, when switching styles.
        // Allows control of how "greedy" {Binding something} is in a Style.
        public static void SetBinding(this FrameworkElement target, DependencyProperty dp, object source, string sourcePropertyName, BindingMode BindingMode = BindingModeEx.Default, IValueConverter converter = null, bool overwriteIfAlreadySet = true)
        {
            if (!overwriteIfAlreadySet)
            {
                // check existing binding
                var prev = target.ReadLocalValue(dp);
                if (prev != DependencyProperty.UnsetValue)
                {
                    if (!(prev is BindingExpression prevbe) || prevbe.ParentBinding.ConverterParameter != _bindingMarker)
                        // there is an existing property value that we don't want to overwrite
                        return;

                }
            }

            target.SetBinding(dp, new Binding()
            {
                Path = new PropertyPath(sourcePropertyName),
                Mode = BindingMode,
                Source = source,
                Converter = converter,
                ConverterParameter = _bindingMarker
            });

            // The binding just set is removed again, so a Setter for dp anywhere in the Style or
            // its BasedOn chain supplies the value.
            if (!overwriteIfAlreadySet && StyleContainsDP(target.Style, dp))
            {
                // now, if we have a style and we want to keep values sourced from Style setters (converted to local value), 
                // add this Style's value for the dp to overwrite the default value we just set
                target.ClearValue(dp);
            }
        }

        private static bool StyleContainsDP(Style style, DependencyProperty dp)
        {
            if (style == null)
                return false;

            // Checks the BasedOn chain recursively and ends at a null style.
            return style.Contains(dp) || StyleContainsDP(style.BasedOn, dp);
        }

        // mark bindings that need updating when style changes with this
        private static object _bindingMarker = new Object();

        public static void SetDataContext(this FrameworkElement elem, object dataContext)
        {
            elem.DataContext = dataContext;
        }
        #endregion

    }
    internal class BindingModeEx
    {
        /// <summary>
        /// Used as SetBinding's default mode when none is given.
        /// </summary>
        public const BindingMode Default = BindingMode.OneWay;
    }
}
