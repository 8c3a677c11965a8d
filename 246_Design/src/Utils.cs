/*
 * Adds an extension on Type that builds an empty generic list at runtime and returns it typed only
 * as object.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using System.Windows;
using System.Windows.Controls;

static class Utils
{
    static internal object CreateListOfType(this Type type)
    {
        var listType = typeof(List<>);
        // For example, typeof(string) yields List<string>.
        var genericListType = listType.MakeGenericType(type);
        var list = Activator.CreateInstance(genericListType);
        return list;
    }
}
