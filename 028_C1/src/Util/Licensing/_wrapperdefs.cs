using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Util.Licensing
{
	/// <summary>
	/// Contains assembly title and description.
	/// </summary>	
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal static class AssemblyNames
	{
		/// <summary>
		/// The simple assembly name.
		/// </summary>
		public const string Title = "C1.Win.FlexGrid";
		/// <summary>
		/// The assembly description.
		/// </summary>
		public const string Desc  = "FlexGrid for .NET";
	}

	/// <summary>
	/// Version constants.
	/// </summary>
	internal static class VersionConst
	{
		/// <summary>
		/// The two parts are joined into the version strings below. The major/minor part must start
		/// without a dot, and the build part must start with one.
		/// </summary>
		private const string _majorMinor = @"6.0";
		/// <summary>
		/// The build part begins with a dot so that concatenation gives "major.minor.build.number".
		/// </summary>
		private const string _build      = @".20223.584";
		
		/// <summary>
        /// Version string like "6.0.20233.121", excluding revision.
		/// </summary> 
		internal const string VerString  = _majorMinor + _build;
		
		/// <summary>
        /// Deprecated, use <see cref="VerString"/> instead. Version string like "6.0.20233.121", excluding revision.
		/// </summary> 
		internal const string VersionStr = _majorMinor + _build;
	}
}
