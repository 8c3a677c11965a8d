/*
 * Holds shared constants and an extension that builds an empty List<T> for a run-time type, e.g.
 * typeof(int) yields a List<int> returned as object.
 */
using System;
using System.Collections.Generic;

internal class VersionInfo
{
    internal const string Version = "20223.777";
}

internal enum HostType
{
    Expression,
    VisualStudio,
}

internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        return Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
    }
}
