/*
 * Creates an empty List<T> at runtime for an element type given only as a Type, returned as
 * object.
 */
using System;
using System.Collections.Generic;

internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        return Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
    }
}
