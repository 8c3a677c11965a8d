// The older report engine's enumerations, written from the values the older report definitions hold (see 037's
// legacy import: sections by number, field alignment, borders, group sort).
namespace C1.C1Report
{
	/// <summary>Section types; group headers and footers alternate from 5 on (GroupHeaderN = 5 + 2*(N-1)).</summary>
	public enum SectionTypeEnum
	{
		Undefined = -1,
		Detail = 0,
		Header,
		Footer,
		PageHeader,
		PageFooter,
		GroupHeader1,
		GroupFooter1,
		GroupHeader2,
		GroupFooter2,
		GroupHeader3,
		GroupFooter3,
		GroupHeader4,
		GroupFooter4,
	}

	/// <summary>Horizontal and vertical alignment of a field's text.</summary>
	public enum FieldAlignEnum
	{
		LeftTop, LeftMiddle, LeftBottom,
		CenterTop, CenterMiddle, CenterBottom,
		RightTop, RightMiddle, RightBottom,
		GeneralTop, GeneralMiddle, GeneralBottom,
		JustTop, JustMiddle, JustBottom,
	}

	/// <summary>Style of a field's border.</summary>
	public enum BorderStyleEnum
	{
		Transparent, Solid, Dash, Dot, DashDot, DashDotDot,
	}

	/// <summary>Sort order of a group.</summary>
	public enum SortEnum
	{
		NoSort, Ascending, Descending,
	}

	/// <summary>How a group is kept on one page.</summary>
	public enum KeepTogetherEnum
	{
		KeepNothing, KeepWholeGroup, KeepFirstDetail,
	}

	/// <summary>Page orientation.</summary>
	public enum OrientationEnum
	{
		Auto, Portrait, Landscape,
	}

	/// <summary>Order of multi-column layouts: down each column first, across each row first, or labels.</summary>
	public enum ColumnLayoutEnum
	{
		Down, LeftThenDown, Labels,
	}

	/// <summary>On which pages the page header or footer is printed.</summary>
	public enum HdrFtrEnum
	{
		AllPages, NotWithReportHdr, NotWithReportFtr, NotWithReportHdrFtr,
	}

	/// <summary>Slant of a field drawn as a line.</summary>
	public enum LineSlantEnum
	{
		NoSlant, Up, Down, NoLine,
	}

	/// <summary>Page breaks forced around a field or section.</summary>
	public enum ForcePageBreakEnum
	{
		None, Before, After, BeforeAndAfter,
	}

	/// <summary>Anchoring of a field within a growing section (Right: the designer's table rows, kept to the right).</summary>
	public enum AnchorEnum
	{
		Top, Bottom, TopAndBottom, Right,
	}

	/// <summary>Kind of content a rendered page item shows.</summary>
	public enum PageItemKind
	{
		Text, Rectangle, Line, Image,
	}
}
