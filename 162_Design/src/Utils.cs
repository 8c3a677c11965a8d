/*
 * Builds an empty List of a type known only at run time, using reflection, and returns it as
 * object.
 */
using System;
using System.Collections.Generic;

internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        Type listType = typeof(List<>).MakeGenericType(type);
        return Activator.CreateInstance(listType);
    }
}
