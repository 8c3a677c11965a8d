// 037's (the WPF edition's) copies of these enums, compiled here with the names this edition (090) gives the same
// values; the build step leaves 037's declarations out (Omit metadata in the project file).
using System;

namespace C1.Win.FlexReport
{
	public enum ColumnLayoutEnum
	{
		Down = 0,
		Across = 1,
		Labels = 2,
		// This edition's names.
		Vertical = Down,
		Horizontal = Across,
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
		// This edition's name: the provider is picked from the connection string.
		Default = Auto,
	}

	public enum FilterExpressionSyntax
	{
		DataView = 0,
		VBScript = 1,
		/// <summary>
		/// The data view's syntax with field names in square brackets as ADO writes them (the data handler
		/// reads the brackets itself).
		/// </summary>
		ADOSquareBracket = 2,
	}

	public enum GrowShrinkModeEnum
	{
		C1Report = 0,
		Access = 1,
		// This edition's names: a growing field moves every field below it (Normal), or only those it overlaps
		// across (Disabled: the sections' own spreading is off).
		Normal = C1Report,
		Disabled = Access,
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
		// This edition's names of the value that leaves out no page.
		Always = AllPages,
		None = AllPages,
	}

	public enum SectionTypeEnum
	{
		/// <summary>
		/// Undefined is -1, so default(SectionTypeEnum) is Detail, not Undefined.
		/// </summary>
		Undefined = -1,
		Detail = 0,
		Header,
		Footer,
		PageHeader,
		PageFooter,
		/// <summary>
		/// Group headers and footers alternate. GroupHeaderN = 5 + 2*(N-1) and its footer is one
		/// more; for example GroupHeader3 = 9 and GroupFooter3 = 10.
		/// </summary>
		GroupHeader1,
		GroupFooter1,
		GroupHeader2,
		GroupFooter2,
		GroupHeader3,
		GroupFooter3,
		GroupHeader4,
		GroupFooter4,
		// This edition's names: no section; the last of the fixed sections (group sections come after it); the
		// footer of the first group (group N's footer is this plus 2 * N).
		None = Undefined,
		Invalid = Undefined,
		FixedBottom = PageFooter,
		GroupFooterAlways = GroupFooter1,
	}

	public enum SortEnum
	{
		/// <summary>
		/// NoSort takes value 0, which moves Ascending and Descending up by one compared with
		/// SortDirection.
		/// </summary>
		NoSort,
		Ascending,
		Descending,
		// This edition's name.
		None = NoSort,
	}

	/// <summary>
	/// KeepNothing is value 0, so a defaulted field does not keep anything together.
	/// </summary>
	public enum KeepTogetherEnum
	{
		KeepNothing,
		KeepWholeGroup,
		KeepFirstDetail,
		// This edition's name.
		KeepNone = KeepNothing,
	}

	public enum WatermarkVisibility
	{
		/// <summary>
		/// Hidden is pinned to 0, so an unset watermark is not shown.
		/// </summary>
		Hidden = 0,
		AllPages,
		FirstPage,
		AllButFirstPage,
		// This edition's name.
		None = Hidden,
	}

	public enum AnchorEnum
	{
		Top = 0,
		Bottom = 1,
		TopAndBottom = 2,
		// This edition's name for a field that is not anchored beyond the default (it keeps its top position).
		None = Top,
	}
}
