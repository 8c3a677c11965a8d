/*
 * Creates an empty generic List of a given element type via reflection.
 */
using System;
using System.Collections.Generic;

internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        return Activator.CreateInstance(typeof (List<>).MakeGenericType(new Type[] {type}));
    }
}
