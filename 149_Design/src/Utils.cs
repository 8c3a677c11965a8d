using System;
using System.Collections.Generic;

static class Utils
{
   /// <summary>
   /// Generate a new List of the same type as this item
   /// </summary>
   /// <returns>New List<></returns>
   internal static object CreateListOfType(this Type type)
   {
      // Create a list of the same type                        
      Type listType = typeof(List<>);
      // MakeGenericType throws if the type is null, or is a pointer, by-ref or void type that
      // cannot be a List element.
      Type constructedListType = listType.MakeGenericType(type);
      // The result is typed object, so callers must cast to the constructed List type to add
      // items.
      var list = Activator.CreateInstance(constructedListType);

      return list;
   }
}
