// TEMPORARY: the two print-engine classes the grid core names, reduced to what the core uses, while their own
// files (src/Win/TrueDBGrid/PrintForm.2.cs and C1OwnerDrawPrint.cs) stay out of the build with the print
// document engine (src/TalreNex) they are written on. When the print engine joins, this file goes and
// those two files come in (see NOTES.md).
namespace C1.Win.TrueDBGrid
{
	/// <summary>The settings of the print preview window (see PrintForm.2.cs).</summary>
	public class PrintPreviewWinSettings
	{
		internal PrintPreviewWinSettings() { }

		public override string ToString() { return ""; }
	}

	/// <summary>The drawing surface of an owner-drawn page header or footer (see C1OwnerDrawPrint.cs).</summary>
	public class C1OwnerDrawPrint
	{
		internal C1OwnerDrawPrint() { }
	}
}
