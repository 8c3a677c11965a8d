/*
 * Builds an empty List<T> for a Type known only at runtime, returned as object.
 */
using System;
using System.Collections.Generic;

internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        var list = typeof(List<>).MakeGenericType(new Type[] { type });
        return Activator.CreateInstance(list);
    }
}
