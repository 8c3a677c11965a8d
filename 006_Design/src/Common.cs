/*
 * Shared helpers: an extension that builds an empty list for a runtime element type, and a version
 * string.
 */
using Microsoft.Windows.Design;
using System;
using System.Collections.Generic;
using System.Windows;
// utils
internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        // The list comes back as object because its element type is only known at run time.
        return Activator.CreateInstance(typeof(List<>).MakeGenericType(new Type[] { type }));
    }
}

// adding version info
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
