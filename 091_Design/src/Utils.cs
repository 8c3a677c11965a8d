/*
 * Extension method that creates an empty List for an element type known only at runtime.
 */
using System;
using System.Collections.Generic;
using System.Windows;

internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        return Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
    }
}
