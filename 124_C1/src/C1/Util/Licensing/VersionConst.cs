/*
 * Supplies the version text as compile-time constants.
 */
#pragma warning disable 1591

namespace C1.Util.Licensing
{
	static class VersionConst
	{
		private const string _majorMinor = "6.0";
		private const string _build = ".20223.584";
		/// <summary>
		/// Joins to "6.0.20223.584", the same text as VersionStr.
		/// </summary>
		internal const string VerString = _majorMinor + _build;
		internal const string VersionStr = "6.0.20223.584";		
	}
}
