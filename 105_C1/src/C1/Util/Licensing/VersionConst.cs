/*
 * Joins the major/minor and build constants into one version string, "6.0.20223.584".
 */
namespace C1.Util.Licensing
{
	internal static class VersionConst
	{
		internal const string VerString = VersionStr;
		internal const string VersionStr = _majorMinor+_build;
		const string _majorMinor = "6.0";
		const string _build = ".20223.584";
	}
}
