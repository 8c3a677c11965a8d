/*
 * Finds a Type by name across the assemblies of the current AppDomain and keeps hits in a static
 * cache. Dotted names are treated as full names and resolved with Assembly.GetType. Plain names
 * are matched against each type's simple Name by scanning assemblies, and the scan stops at the
 * first match. Misses are not cached, so a name that is not found is scanned for again on every
 * call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Resources;
using System.Xml.XPath;

namespace BELVIVAN.Themes
{
  internal static class TypeUtils
  {
    private static Dictionary<string, Type> _discoveredTypes = new Dictionary<string, Type>();

    public static Type FindTypeByName(string typeName)
    {
      if (string.IsNullOrEmpty(typeName))
        return (Type) null;
      typeName = typeName.Trim();
      bool withNameSpace = typeName.Contains(".");
      // Compares ordinally and case-sensitively, against FullName for dotted names and Name
      // otherwise, and sets cancel on the first match to end the scan.
      TypeUtils.MatchTypeEventHandler matchDelegate = (TypeUtils.MatchTypeEventHandler) ((Type type, out bool cancel) =>
      {
        bool flag = string.Compare(withNameSpace ? type.FullName : type.Name, typeName, CultureInfo.InvariantCulture, CompareOptions.Ordinal) == 0;
        cancel = flag;
        return flag;
      });
      return TypeUtils.FindTypeIterator(matchDelegate, typeName);
    }

    private static Type FindTypeIterator(TypeUtils.MatchTypeEventHandler matchDelegate, string typeName)
    {
      Type type = (Type) null;
      if (TypeUtils._discoveredTypes.TryGetValue(typeName, out type))
        return type;
      if (typeName.Contains("."))
      {
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
          try
          {
            type = assembly.GetType(typeName);
            if (type != (Type) null)
            {
              TypeUtils._discoveredTypes.Add(typeName, type);
              break;
            }
          }
          catch (Exception)
          {
          }
        }
      }
      else
      {
        List<Type> typeList = new List<Type>();
        bool cancel = false;
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
          // Since the first match wins, the result for a plain name depends on assembly and type
          // order; those two assembly families are never searched.
          if (!(assembly == (Assembly) null) && !assembly.FullName.Contains("Windows.Forms") && !assembly.FullName.Contains("System.Drawing"))
          {
            foreach (Type type1 in TypeUtils.GetTypesSafely(assembly))
            {
              if (matchDelegate(type1, out cancel))
                typeList.Add(type1);
              if (cancel)
                break;
            }
            if (cancel)
              break;
          }
        }
        if (typeList != null)
        {
          foreach (Type type1 in typeList)
          {
            if (type1 != (Type) null && !TypeUtils._discoveredTypes.ContainsKey(type1.FullName))
              TypeUtils._discoveredTypes.Add(type1.FullName, type1);
          }
          if (typeList.Count > 0)
          {
            type = typeList[0];
            // A hit is cached under both its full name and the plain name asked for, so looking up
            // 'Foo' and finding 'A.Foo' stores both keys.
            TypeUtils._discoveredTypes[typeName] = type;
          }
        }
      }
      return type;
    }

    /// <summary>
    /// Returns whatever can be read: on ReflectionTypeLoadException the types that did load,
    /// without the nulls; on any other failure, an empty list.
    /// </summary>
    private static IList<Type> GetTypesSafely(Assembly assembly)
    {
      IList<Type> typeList = (IList<Type>) null;
      try
      {
        typeList = (IList<Type>) assembly.GetTypes();
        return typeList;
      }
      catch (ReflectionTypeLoadException ex)
      {
        typeList = (IList<Type>) new List<Type>(ex.Types.Length);
        foreach (Type type in ex.Types)
        {
          if (type != (Type) null)
            typeList.Add(type);
        }
        return typeList;
      }
      catch
      {
        return (IList<Type>) Array.Empty<Type>();
      }
    }

    /// <summary>
    /// Returns whether the type matches; setting cancel to true ends the search.
    /// </summary>
    private delegate bool MatchTypeEventHandler(Type type, out bool cancel);
  }
}
