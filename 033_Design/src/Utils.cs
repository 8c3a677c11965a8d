/*
 * Builds an empty List<T> at runtime for a Type held only as a value, and returns it as object.
 */
using System;

internal static class Utils {

	internal static object CreateListOfType(this Type type) {
		return Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(new[] { type }));
	}
}
