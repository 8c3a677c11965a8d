/*
 * Declares a two-value host enumeration and a reflection helper for building lists.
 */
using System;
using System.Collections.Generic;

using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Interaction;

enum HostType
{
    Expression,
    VisualStudio
}

static class Utils
{
    /// <summary>
    /// Returns object because the element type is known only at runtime; for example,
    /// typeof(string) yields an empty List&lt;string&gt;.
    /// </summary>
    internal static object CreateListOfType(this Type type)
    {
        return Activator.CreateInstance(typeof(List<>)
            .MakeGenericType(type));
    }
}
