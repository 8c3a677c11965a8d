/*
 * Creates an empty List<T> at runtime for a Type known only through reflection.
 */
using System.Collections.Generic;
using System;

static class Utils
{
	internal static object CreateListOfType(this Type type)
	{
		var listType = typeof(List<>);
		// For example, typeof(int) yields List<int>.
		var constructedListType = listType.MakeGenericType(type);
		var theList = Activator.CreateInstance(constructedListType);
		return theList;
	}
}
