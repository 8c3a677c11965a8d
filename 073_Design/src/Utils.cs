/*
 * Builds an empty List<T> at runtime when the element type is known only as a Type value.
 */
using System;
using System.Collections.Generic;

internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        return Activator.CreateInstance(typeof(List<>).MakeGenericType(new[] { type }));
    }
}
