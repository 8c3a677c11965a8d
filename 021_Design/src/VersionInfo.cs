/*
 * Holds a version string as a compile-time constant, so it can be used in attribute arguments.
 */
using System;
using System.Resources;

using Microsoft.VisualStudio.DesignTools.Extensibility.Attributes;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

internal class VersionInfo
{
    internal const string Version = "20223.777";
}
