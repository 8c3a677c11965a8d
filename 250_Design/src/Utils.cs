/*
 * Creates an empty generic List for a type known only at run time.
 */
using System;
using System.Collections.Generic;

internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        // For example, typeof(int) yields a List<int>, which is returned as object.
        Type listType = typeof(List<>).MakeGenericType(type);
        return Activator.CreateInstance(listType);
    }
}
