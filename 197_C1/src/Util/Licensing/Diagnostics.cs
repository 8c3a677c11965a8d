/*
 * Holds constant title, description and version strings; VerString and VersionStr carry the same
 * value, which equals _majorMinor followed by _build.
 */
#nullable disable
namespace C1.Util.Licensing
{
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [System.ComponentModel.Browsable(false)]
  internal static class AssemblyNames
  {
    public const string Title = "C1.Win.Map";
    public const string Desc = "Map for .NET";
  }

  internal static class VersionConst
  {
    private const string _majorMinor = "6.0";
    private const string _build = ".20223.584";
    internal const string VerString = "6.0.20223.584";
    internal const string VersionStr = "6.0.20223.584";
  }
}
