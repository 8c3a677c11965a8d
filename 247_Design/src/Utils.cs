/*
 * Extension that builds an empty List<T> for a runtime Type, e.g. typeof(int) gives a List<int>
 * returned as object.
 */
using System;

internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        return Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(type));
    }
}
