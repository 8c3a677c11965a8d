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

		Page,

		// The names of the forced breaks (Breaks.AddForcePageBreak): a page break, and the break to a new
		// column (a new page without columns).
		SimplePage = Page,

		KeepTogether = Column
	}
	/// <summary>
	/// The order in which multi-column output is filled. None is 0, so a default value means no
	/// column layout.
	/// </summary>
	internal enum ColumnLayout
	{
		None,

		Down,

		Across,

		// The report's and sections' names: no column layout, columns filled top to bottom, left to right.
		NotSet = None,

		Vertical = Down,

		Horizontal = Across
	}
	#endregion
}
