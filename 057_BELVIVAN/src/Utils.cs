/*
 * Extension method that creates an empty List<T> at run time, for a Type known only as a value.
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
