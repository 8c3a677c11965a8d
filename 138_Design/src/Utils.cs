using System;
using System.Collections.Generic;

using Microsoft.VisualStudio.DesignTools.Extensibility.Properties;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility;

internal static class Utils
{
    /// <summary>
    /// Helper method that create instance of generic list for specified type.
    /// </summary>
    /// <param name="type">Type</param>
    /// <returns>Value.</returns>
    internal static object CreateListOfType(this Type type)
    {
        // For example, passing typeof(int) returns an empty List<int> typed as object, which
        // callers must cast.
        return Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
    }
}
