// The type, object and list helpers that the Core files compiled from 180 (Converters) and the WPF controls
// (the property grid, 141) call in the core's namespace, as 180's added/CoreEx.cs and CoreEx.Grid.cs write
// them for WinUI: the conversion work is the data-collection core's (C1.Core in C1.DataCollection).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace BELVIVAN.Core
{
    internal static class TypeEx
    {
        public static Type GetNonNullableType(this Type type) => C1.Core.TypeEx.GetNonNullableType(type);

        public static bool IsNullableType(this Type type) => C1.Core.TypeEx.IsNullableType(type);

        /// <summary>
        /// Creates an instance of the type with its parameterless constructor.
        /// </summary>
        public static object New(this Type type) => C1.Core.TypeEx.New(type);

        /// <summary>
        /// Creates an instance of the type, as a <typeparamref name="T"/>; null when it is not one.
        /// </summary>
        public static T New<T>(Type type) where T : class => New(type) as T;

        /// <summary>
        /// The values of an enum type, in the order of their declaration.
        /// </summary>
        public static IEnumerable<T> GetEnumValues<T>(this Type type) => Enum.GetValues(type).Cast<T>();

        /// <summary>
        /// Whether the type (or the type a nullable wraps) is an integral number type.
        /// </summary>
        public static bool IsNumericIntegral(this Type type) => C1.Core.TypeEx.IsNumericIntegral(type);

        /// <summary>
        /// Whether the type (or the type a nullable wraps) is an unsigned integral number type.
        /// </summary>
        public static bool IsNumericIntegralUnsigned(this Type type) => C1.Core.TypeEx.IsNumericIntegralUnsigned(type);

        /// <summary>
        /// Whether the type (or the type a nullable wraps) is a floating-point or decimal number type.
        /// </summary>
        public static bool IsNumericNonIntegral(this Type type) => C1.Core.TypeEx.IsNumericNonIntegral(type);

        public static bool IsNumeric(this Type type) => C1.Core.TypeEx.IsNumeric(type);
    }

    internal static class ObjectEx
    {
        public static object Convert(object value, Type type) => C1.Core.ObjectEx.Convert(value, type);

        /// <summary>
        /// Gets the value at a dotted property path, passed through the converter when one is given.
        /// </summary>
        public static T GetPropertyValue<T>(this object item, string path, IValueConverter converter, object converterParameter = null, CultureInfo culture = null)
        {
            if (converter == null)
                return C1.Core.ObjectEx.GetPropertyValue<T>(item, path);
            var value = converter.Convert(C1.Core.ObjectEx.GetPropertyValue<object>(item, path), typeof(T), converterParameter, culture ?? CultureInfo.CurrentCulture);
            return value == null ? default(T) : (T)C1.Core.ObjectEx.Convert(value, typeof(T));
        }
    }

    internal static class ListEx
    {
        /// <summary>
        /// Whether items cannot be added to or removed from the list.
        /// </summary>
        public static bool IsReadOnlyCollection(this IList list) => list.IsReadOnly || list.IsFixedSize;

        /// <summary>
        /// The type of the list's items: the element type it declares, else the type of its first item.
        /// </summary>
        public static Type GetItemType(this IList list) => C1.DataCollection.IDataCollectionEx.GetItemType(list);
    }

    internal static class Extensions
    {
        /// <summary>
        /// The URI a string names; a relative one is read against the application's pack URI.
        /// </summary>
        public static Uri GetAbsoluteUri(string uriString)
        {
            var uri = new Uri(uriString, UriKind.RelativeOrAbsolute);
            return uri.IsAbsoluteUri ? uri : new Uri(new Uri("pack://application:,,,/"), uri);
        }
    }
}
