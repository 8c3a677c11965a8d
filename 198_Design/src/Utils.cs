/*
 * Builds an empty List<T> for a runtime Type, returned as object because T isn't known at compile
 * time.
 */
using System;
using System.Collections.Generic;

internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        Type cGeneric = typeof(List<>);
        Type cSpecific = cGeneric.MakeGenericType(new Type[] { type });
        object listOfTypes = Activator.CreateInstance(cSpecific);
        return listOfTypes;
    }
}
