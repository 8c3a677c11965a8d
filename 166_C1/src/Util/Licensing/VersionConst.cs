using System;
using GrapeCity.Common;
using SmartAssembly.Attributes;

namespace C1.Util.Licensing 
{
	/// <summary>
	/// Version constants. VerString and VersionStr must equal _majorMinor followed by _build.
	/// </summary>
	internal static class VersionConst 
	{
		private const String _build = ".20223.584";

		private const String _majorMinor = "6.0";

		internal const String VerString = "6.0.20223.584";

		/// <summary>
		/// Version string of the product (as version for manifest/Version Footprint).
		/// </summary>
		internal const String VersionStr = "6.0.20223.584";
	}
}
