/*
 * Builds internal version string constants by joining a major-minor prefix to a build suffix.
 */
using System.Diagnostics.CodeAnalysis;

#pragma warning disable 1591

namespace C1.Util.Licensing
{
	[SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors")]
	internal static class VersionConst
	{
		private const string _build = ".20223.584";
		private const string _majorMinor = "6.0";
		internal const string VerString = _majorMinor + _build;
		/// <summary>
		/// Equals VerString, because its literal matches _majorMinor.
		/// </summary>
		internal const string VersionStr = "6.0" + _build;
	}
}

#pragma warning restore 1591
