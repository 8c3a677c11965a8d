using System;
using System.Collections.Generic;

/// @file 
/// @brief General utility function for the associated project.

///
static class Utils
{
	// Creates a List of the specified Type.
	internal static object CreateListOfType( this Type type )
	{
		// The element type is known only at runtime, so the closed List type is built by
		// reflection and returned as object.
		return Activator.CreateInstance( typeof( List<> ).MakeGenericType( new Type[] { type } ) );
	}
}
