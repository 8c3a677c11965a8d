using System.Resources;
using System.Runtime.CompilerServices;
// ReSharper disable once CheckNamespace
internal class VersionInfo
{
  /// <summary>
  /// Version string kept as a compile-time constant for the design assembly.
  /// </summary>
  internal const string Version = "20223.777";
}
