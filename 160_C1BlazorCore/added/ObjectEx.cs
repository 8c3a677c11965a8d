// Written for the build: the property-path helper with a converter that the Blazor controls call on Core's
// ObjectEx and no part holds; the path lookup and conversion are the data-collection core's (C1.Core.ObjectEx).
using System;
using System.Globalization;

namespace C1.Blazor.Core
{
    internal static class ObjectEx
    {
        public static object Convert(object value, Type type) => C1.Core.ObjectEx.Convert(value, type);

        /// <summary>
        /// Gets the value at a dotted property path, passed through the converter when one is given.
        /// </summary>
        public static T GetPropertyValue<T>(this object item, string path, IValueConverter converter = null, object converterParameter = null, CultureInfo language = null)
        {
            if (converter == null)
                return C1.Core.ObjectEx.GetPropertyValue<T>(item, path);
            var value = converter.Convert(C1.Core.ObjectEx.GetPropertyValue<object>(item, path), typeof(T), converterParameter, language);
            return value == null ? default(T) : (T)C1.Core.ObjectEx.Convert(value, typeof(T));
        }
    }
}
