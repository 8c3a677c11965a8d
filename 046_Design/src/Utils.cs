/*
 * Builds an empty List<T> at run time for a Type that is known only when the code runs.
 */
using System;

static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        Type listType = typeof(System.Collections.Generic.List<>);
        // For example, typeof(int) closes the generic definition to List<int>.
        Type genericList = listType.MakeGenericType(new Type[] { type });
        object list = Activator.CreateInstance(genericList);
        return list;
    }
}
