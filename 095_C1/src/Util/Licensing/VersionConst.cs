/*
 * Builds one version string from a major-minor part and a build part.
 */
namespace C1.Util.Licensing
{
	internal static class VersionConst
	{
		/// <summary>
		/// The leading dot supplies the separator when the parts are joined.
		/// </summary>
		private const string _build = ".20223.584";
		private const string _majorMinor = "6.0";
		internal const string VerString = _majorMinor + _build;
		/// <summary>
		/// Holds the same value as VerString.
		/// </summary>
		internal const string VersionStr = _majorMinor + _build;
	}
}
