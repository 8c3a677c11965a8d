using C1.Win.Sizer;

namespace C1.Util.Licensing
{
  /// <summary>
  /// Product version identification constants.
  /// </summary>
  static class VersionConst // per localization segment
  {
    const string _build = ".20223.584";
    const string _majorMinor = "6.0";
    /// <summary>
    /// Both strings join major.minor with the build, giving "6.0.20223.584".
    /// </summary>
    internal const string VerString = _majorMinor + _build;
    internal const string VersionStr = _majorMinor + _build;
  }
}
