using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace C1.Util.Licensing
{
	internal static class VersionConst
	{
		private const string _build = ".20223.584";
		private const string _majorMinor = "4.8";
		internal const string VerString = _majorMinor + _build;
		internal const string VersionStr = _majorMinor + _build;
	}

	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal static class AssemblyNames
	{
		public const string Title = "C1.Win.FlexReport.C1FlexReportDesigner";
		public const string Desc = "C1FlexReportDesigner";
	}

	internal enum LicenseStatus
	{
		Valid,
		Expired,
		Unlicensed
	}
}
