/*
 * Builds empty generic lists for element types known only at runtime.
 */
using System;
using System.Collections.Generic;

internal static class Utils
{
    /// <summary>
    /// For example, typeof(int) returns a new List&lt;int&gt;, typed as object.
    /// </summary>
    internal static object CreateListOfType(this Type type)
    {
        Type listType = typeof(List<>).MakeGenericType(type);
        return Activator.CreateInstance(listType);
    }
}
