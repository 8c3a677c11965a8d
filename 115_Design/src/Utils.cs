/*
 * Offers a reflection extension that builds an empty generic list for a type known only at run
 * time.
 */
using System;
using System.Collections.Generic;

static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        Type listType = typeof(List<>);
        Type genericType = listType.MakeGenericType(new Type[] { type });
        // For example, typeof(int) yields a new List<int> returned as object.
        var instance = Activator.CreateInstance(genericType);
        return instance;
    }
}
