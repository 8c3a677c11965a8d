using System;
using System.Collections.Generic;

static class Utils
{
    /// <summary>
    /// Returns a List&lt;T&gt; typed as object, with T being the given type, so callers can fill it
    /// by reflection.
    /// </summary>
    internal static object CreateListOfType(
        this Type type)
    {
        var listType = typeof(List<>);

        // create a specific list type
        var specificListType = listType.MakeGenericType(type);

        // instantiate list object
        object retval = Activator.CreateInstance(specificListType);
        return retval;
    }
}
