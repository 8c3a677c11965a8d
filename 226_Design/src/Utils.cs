/*
 * Extension that creates an empty generic List for a runtime element type.
 */
using System;

static class Utils 
{
#pragma warning disable CS8603
    /// <summary>
    /// For typeof(int), this returns a new empty List&lt;int&gt; typed as object.
    /// </summary>
    internal static object CreateListOfType(this Type type)
    {
        return Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(type));
    }
#pragma warning restore CS8603
}
