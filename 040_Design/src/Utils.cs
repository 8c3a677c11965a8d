/*
 * Creates an empty List<T> for a runtime Type, returned as an object.
 */
using System;
using System.Collections.Generic;

internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        return Activator.CreateInstance(typeof(List<>).MakeGenericType(new Type[] { type }));
    }
}
