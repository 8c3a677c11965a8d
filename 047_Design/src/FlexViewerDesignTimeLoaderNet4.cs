/*
 * Defines host kinds and an extension that creates an empty List<T> for a Type known only at
 * runtime.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using System;
using System.Windows;

internal enum HostType
{
  Expression,
  VisualStudio
}

internal static class Utils
{
  internal static object CreateListOfType(this Type type)
  {
    return Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(type));
  }
}
