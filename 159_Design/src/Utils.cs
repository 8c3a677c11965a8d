/*
 * Creates an empty List<T> for a runtime type; typeof(int) gives a new List<int> typed as object.
 */
using System;
using System.Collections.Generic;
using System.Windows;

internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        Type genericListType = typeof(List<>);
        return Activator.CreateInstance(genericListType.MakeGenericType(new[] { type }));
    }
}
