/*
 * Creates an empty List<T> for a runtime Type by closing the open List<> type through reflection.
 */
using System;
using System.Collections.Generic;


static class Utils
{
    static internal object CreateListOfType(this Type type)
    {
        return Activator.CreateInstance(typeof(List<>).MakeGenericType(new Type[] { type }));
    }
}
