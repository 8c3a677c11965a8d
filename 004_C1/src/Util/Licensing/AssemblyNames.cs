using System.ComponentModel; // to prevent code-completion from seeing targets
using System.Diagnostics;    // to include attribute but bypass FxCop warning
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace C1.Util.Licensing
{
  /// <summary>
  /// Titles for C1 assemblies.
  /// Scripts search for xxxx = "literal" in this file.
  /// Also note that the rc files and Beta build script use these.
  /// </summary>
  [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
  static class AssemblyNames
  {
    /// <summary>
    /// Scripts search this file for name = "literal" pairs, so keep each title as a single string
    /// literal on its own line.
    /// </summary>
    public const string Title = "C1.Win.Sizer";
    public const string Desc = "Sizer for .NET";
  }
}
