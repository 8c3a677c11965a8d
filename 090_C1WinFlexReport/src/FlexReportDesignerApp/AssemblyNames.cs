using System.ComponentModel;
using System.Security.Permissions;
using GrapeCity.Common;
using GrapeCity.Common.Resources;

namespace FlexReportDesignerApp
{
	/// <summary>
	/// Constants containing information about this assembly.
	/// </summary>
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public static class AssemblyNames
	{
		/// <summary>
		/// Title for this assembly.
		/// </summary>
		public const string Title = "FlexReportDesigner App";
		/// <summary>
		/// Description for this assembly.
		/// </summary>
		public const string Desc = "FlexReport Designer Application for .NET";
	}
}
