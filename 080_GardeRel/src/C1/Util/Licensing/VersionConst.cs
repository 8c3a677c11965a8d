/*
 * Holds the version as constant strings; VerString and VersionStr spell one identical value.
 */
namespace C1.Util.Licensing
{
	static class VersionConst
	{
		private const string _build = ".20223.584";
		private const string _majorMinor = "4.8";
		internal const string VerString = "4.8.20223.584";
		internal const string VersionStr = "4.8" + "." + "20223.584";
	}
}
