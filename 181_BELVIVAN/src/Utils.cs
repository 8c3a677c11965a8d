/*
 * Creates an empty List<T> whose element type is given at runtime.
 */
using System;
using System.Collections.Generic;

static internal class Utils
{
    internal static Object CreateListOfType(this Type type)
    {
        return Activator.CreateInstance(typeof(List<>).MakeGenericType(type)) as Object;
    }
}
