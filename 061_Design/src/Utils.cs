/*
 * Extends Type with a reflection helper that creates an empty List<T> of that type, returned as
 * object.
 */
using System;
using System.Collections.Generic;

internal static class Utils
{
	internal static object CreateListOfType( this Type type )
	{
		return Activator.CreateInstance( typeof( List<> ).MakeGenericType( new[] { type } ) );
	}
}
