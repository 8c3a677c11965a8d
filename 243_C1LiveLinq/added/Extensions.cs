// Written for the build: small extensions the files call and no part holds.
using System;
using System.Collections.Generic;

namespace C1.LiveLinq
{
    internal static class SmallExtensions
    {
        /// <summary>A sequence of the one item.</summary>
        public static IEnumerable<T> Once<T>(this T item)
        {
            yield return item;
        }

        /// <summary>Throws ArgumentNullException (for the parameter name) when value is null.</summary>
        public static void NotNull<T>(this T value, string name) where T : class
        {
            Argument.NotNull(value, name);
        }
    }
}
