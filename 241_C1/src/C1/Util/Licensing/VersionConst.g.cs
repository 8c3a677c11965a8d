namespace C1.Util.Licensing {
  static class VersionConst {
    internal const string VersionStr = "4.8.20223.584";
    internal const string VerString = "4.8.20223.584";
    private const string _majorMinor = "4.8";
    private const string _build = ".20223.584";
  }
}
