/*
 * Provides a reflection helper that creates an empty List<T> for a runtime Type and returns it as
 * object.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// Utility class
/// </summary>
internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        Type genericListType = typeof(List<>);
        // For example, typeof(int) yields a new, empty List<int>.
        Type typedListType = genericListType.MakeGenericType(type);
        object listInstance = Activator.CreateInstance(typedListType);
        return listInstance;
    }
}
