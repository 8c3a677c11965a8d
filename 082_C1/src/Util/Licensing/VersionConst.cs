/*
 * Builds compile-time version strings by joining a major.minor prefix with a build suffix, for
 * assembly attributes.
 */
namespace C1.Util.Licensing
{
	internal static class VersionConst{
		
		#region The VERSION
		private const string _build = ".20232.620";
		private const string _majorMinor = "4.5";
		#endregion
		internal const string VerString = _majorMinor + _build;
		internal const string VersionStr = "4.5" + _build;

		internal const string VerAsmName = "4";
	}
}
