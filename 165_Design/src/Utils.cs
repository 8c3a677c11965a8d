using System;
using System.Collections.Generic;

/// <summary>
/// Contains BELVIVAN-level utility methods.
/// </summary>
internal static class Utils
{
    /// <summary>
    /// Creates a generic List{T} of the given type.
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    internal static object CreateListOfType(this Type type)
    {
        // Builds List<type> at run time, for when the element type is known only as a Type value.
        return Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
    }
}
