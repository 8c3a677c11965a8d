/*
 * Builds an empty List<T> for a Type known only at run time and returns it as object; for example,
 * typeof(string) gives a new List<string>.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Attributes;

internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        return Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
    }
}
