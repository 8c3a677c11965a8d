/*
 * Creates an empty List<T> for a Type known only at runtime, returned as object.
 */
using System;

internal static class Utils
{
	internal static object CreateListOfType(this Type type)
	{
		return Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(type));
	}
}
