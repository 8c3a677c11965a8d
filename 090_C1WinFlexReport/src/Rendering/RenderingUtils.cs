using System.Drawing.Drawing2D;
using C1.Win.FlexReport.Rendering;

namespace C1.Win.FlexReport.Rendering
{
	#region  BreakType, ColumnLayout
	/// <summary>
	/// The kind of break placed during layout. None is 0, so a default value means no break.
	/// </summary>
	internal enum BreakType
	{
		None,

		Column,

		Page
	}
	/// <summary>
	/// The order in which multi-column output is filled. None is 0, so a default value means no
	/// column layout.
	/// </summary>
	internal enum ColumnLayout
	{
		None,

		Down,

		Across
	}
	#endregion
}
