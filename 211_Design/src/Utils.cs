using System;

/// <summary>
/// Extension helpers used by the designer code; CreateListOfType builds a List&lt;T&gt; when T is
/// only known at run time.
/// </summary>
internal static class Utils {
	/// <summary>
	/// Gets a List of specific type.
	/// </summary>
	/// <param name="type">Type of the instance of list.</param>
	/// <returns>A list of type.</returns>
	internal static object CreateListOfType(this Type type) {
		// Get the List type
		Type genericListType = typeof(System.Collections.Generic.List<>);

		// make the generic type with the given element type
		Type constructed = genericListType.MakeGenericType(type);

		// Create an instance of the constructed list type
		object constructedListOfType = Activator.CreateInstance(constructed);
		return constructedListOfType;
	}
}
