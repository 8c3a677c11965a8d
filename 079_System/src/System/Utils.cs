/*
 * Creates an empty generic List whose element type is known only at runtime.
 */
using System;

namespace System
{
    static class Utils
    {
        internal static object CreateListOfType(this Type type)
        {
            return  Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(type));
        }
    }
}
