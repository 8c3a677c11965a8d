/*
 * Builds empty generic lists for types known only at runtime.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        // For example, typeof(int) yields a new empty List<int>, returned as object.
        return Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
    }
}
