/*
 * Builds an empty List<T> through reflection, where T is a Type known only at run time.
 */
#region Using directives
using System;
using System.Collections.Generic;
#endregion

static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        Type listType = typeof(List<>);
        Type constructedListType = listType.MakeGenericType(type);
        // The list comes back typed as object, so typeof(int) yields a List<int>.
        object instance = Activator.CreateInstance(constructedListType);
        return instance;
    }
}
