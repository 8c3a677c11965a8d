/*
 * Builds the version string "6.0.20223.584" at compile time by joining two constant parts.
 */
namespace C1.Util.Licensing
{
	static class VersionConst
	{
		const string _build = ".20223.584";
		const string _majorMinor = "6.0";
		internal const string VerString = _majorMinor + _build;

		/// <summary>
		/// Alias of VerString with the same value.
		/// </summary>
		internal const string VersionStr = VerString;
	}
}
