using System;
using System.ComponentModel;

namespace BELVIVAN.Report
{
	public enum AnchorEnum
	{
		Top = 0,
		Bottom = 1,
		TopAndBottom = 2,
		// The name the sub-section brick writes for the plain anchor (Top): any other anchor holds a field in place.
		General = Top,
	}

	[Flags]
	public enum AutoSizeBehavior
	{
		/// <summary>
		/// Flags: GrowAndShrink is CanGrow combined with CanShrink (1 | 2 = 3).
		/// </summary>
		None = 0,
		CanGrow = 1,
		CanShrink = 2,
		GrowAndShrink = 3,
	}

	public enum BorderStyleEnum
	{
		None = 0,
		/// <summary>
		/// Transparent shares the value 0 with None, so the two cannot be told apart at runtime.
		/// </summary>
		[Browsable(false)]
		Transparent = 0,
		Solid = 1,
		Dash = 2,
		Dot = 3,
		DashDot = 4,
		DashDotDot = 5,
	}

	public enum CheckBoxEnum
	{
		NoCheckBox = 0,
		CheckBox = 1,
		CrossBox = 2,
		RadioButton = 3,
	}

	public enum CheckMarkStyle
	{
		Standard = 0,
		CheckBox = 1,
		CrossBox = 2,
		RadioButton = 3,
		CustomSymbol = 4,
		CustomImage = 5,
	}

	public enum ColumnLayoutEnum
	{
		Down = 0,
		Across = 1,
		Labels = 2,
		// The name Section.cs and FlexReport.ReportRendering.cs write for the report's default column order (columns filled down), as
		// 090 and 126 test Down at the same places.
		None = Down,
	}

	public enum DataProvider
	{
		Auto = 0,
		OLEDB = 1,
		ODBC = 2,
		SqlServerCe3_5 = 3,
		SqlServerCe4_0 = 4,
		XmlFile = 5,
		ExternalObject = 6,
		SQLite = 7,
		DbProviderFactory = 8,
		// The name the data links write for Auto: the provider is found from the connection string.
		Default = Auto,
	}

	public enum FieldAlignEnum
	{
		General = -1,
		LeftTop = 0,
		CenterTop = 1,
		RightTop = 2,
		LeftBottom = 3,
		CenterBottom = 4,
		RightBottom = 5,
		LeftMiddle = 6,
		CenterMiddle = 7,
		RightMiddle = 8,
		JustTop = 9,
		JustBottom = 10,
		JustMiddle = 11,
	}

	internal enum FieldContentType
	{
		Empty = 0,
		RTF = 1,
		BarCode = 2,
		CheckBox = 3,
		SubReport = 4,
		Shape = 5,
		Image = 6,
		Value = 7,
		HideDuplicate = 8,
	}

	public enum FilterExpressionSyntax
	{
		DataView = 0,
		VBScript = 1,
		// The names the data files write for DataView: an ADO.NET RowFilter, applied to the view as it is.
		ADONET = DataView,
		Simple = DataView,
	}

	public enum ForcePageBreakEnum
	{
		None = 0,
		Before = 1,
		After = 2,
		BeforeAndAfter = 3,
		/// <summary>
		/// The Page values are the plain values plus 256. For example, PageBefore is 257, which is
		/// 256 + Before.
		/// </summary>
		PageBefore = 257,
		PageAfter = 258,
		PageBeforeAndAfter = 259,
	}

	public enum GrowShrinkModeEnum
	{
		C1Report = 0,
		Access = 1,
		// The name the sub-section brick writes for Access: a growing field moves only the fields it overlaps across (as 090 reads it).
		None = Access,
		// The name the sub-section's grow/shrink test writes for C1Report: every field above a growing field's left
		// edge counts, not only those it overlaps across.
		ThreePassAlgorithm = C1Report,
	}

	public enum HdrFtrEnum
	{
		AllPages = 0,
		NotWithReportHdr = 1,
		NotWithReportFtr = 2,
		/// <summary>
		/// NotWithReportHdrFtr is 3, the combination of values 1 and 2.
		/// </summary>
		NotWithReportHdrFtr = 3,
	}
}
