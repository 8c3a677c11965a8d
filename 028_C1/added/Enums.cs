// Enums the grid's files use and no part holds; members are the ones the files name.
using System;

namespace C1.Win.FlexGrid
{
	/// <summary>Options for sorting.</summary>
	[Flags]
	public enum SortFlags
	{
		None = 0,
		Ascending = 1,
		Descending = 2,
		AsDisplayed = 4,
		IgnoreCase = 8,
		UseColSort = 16,
	}

	/// <summary>Text alignment within a cell (horizontal and vertical).</summary>
	public enum TextAlignEnum
	{
		LeftTop, LeftCenter, LeftBottom,
		CenterTop, CenterCenter, CenterBottom,
		RightTop, RightCenter, RightBottom,
		GeneralTop, GeneralCenter, GeneralBottom,
	}

	/// <summary>Direction of the text in a cell.</summary>
	public enum TextDirectionEnum
	{
		Normal = 0, Up = 1, Down = 2, Auto = 3, Horizontal = 4,
	}

	/// <summary>3D effect used to paint text.</summary>
	public enum TextEffectEnum
	{
		Flat = 0, Raised = 1, Inset = 2,
	}

	/// <summary>When to show combo and ellipsis buttons in cells.</summary>
	public enum ShowButtonsEnum
	{
		WithFocus = 0, Always = 1, WhenEditing = 2, Never = 3, Inherit = 4,
	}

	/// <summary>Tree appearance.</summary>
	[Flags]
	public enum TreeStyleFlags
	{
		None = 0,
		Lines = 1,
		Symbols = 2,
		ButtonBar = 4,
		Leaf = 8,
		Simple = Lines | Symbols,
	}

	/// <summary>Where subtotal rows go relative to their data.</summary>
	public enum SubtotalPositionEnum
	{
		AboveData = 0, BelowData = 1,
	}

	/// <summary>Selection modes.</summary>
	public enum SelectionModeEnum
	{
		Default, Cell, CellRange, Row, RowRange, Column, ColumnRange, ListBox, MultiRange,
	}

	/// <summary>Style elements defined in a CellStyle.</summary>
	[Flags]
	public enum StyleElementFlags
	{
		None = 0,
		Font = 1 << 0,
		BackColor = 1 << 1,
		ForeColor = 1 << 2,
		Margins = 1 << 3,
		Border = 1 << 4,
		TextAlign = 1 << 5,
		TextEffect = 1 << 6,
		ImageAlign = 1 << 7,
		ImageSpacing = 1 << 8,
		Trimming = 1 << 9,
		WordWrap = 1 << 10,
		Display = 1 << 11,
		Format = 1 << 12,
		EditMask = 1 << 13,
		ComboList = 1 << 14,
		ImageMap = 1 << 15,
		DataType = 1 << 16,
		DataMap = 1 << 17,
		TextDirection = 1 << 18,
		Editor = 1 << 19,
		UserData = 1 << 20,
		BackgroundImage = 1 << 21,
		BackgroundImageLayout = 1 << 22,
		SearchBackColor = 1 << 23,
		All = (1 << 24) - 1,
	}

	/// <summary>Which headers are painted with the visual-style theme.</summary>
	public enum ShowThemedHeadersEnum
	{
		Auto, None, Rows, Columns, Both, SelectedOnly,
	}

	/// <summary>Where the sort position number is shown in column headers.</summary>
	public enum ShowSortPositionEnum
	{
		Auto, None, Top, Both,
	}

	/// <summary>Scrolling options.</summary>
	[Flags]
	public enum ScrollFlags
	{
		None = 0,
		AlwaysVisible = 1,
		DelayedScroll = 2,
		ShowScrollTips = 4,
		ScrollByRowColumn = 8,
		KeepMergedRangePosition = 16,
	}

	/// <summary>Direction in which a cell's text spills into empty neighbours.</summary>
	public enum SpillType
	{
		None, ToLeft, ToRight,
	}

	/// <summary>When row details are shown.</summary>
	public enum RowDetailsVisibilityMode
	{
		Collapsed, VisibleWhenSelected, SelectedRowOnlyAndReview,
	}

	/// <summary>Kinds of sparkline.</summary>
	public enum SparklineType
	{
		Line, Column, WinLoss,
	}
}

namespace C1.Win.FlexGrid.Util.Styles
{
	/// <summary>Horizontal alignment stored in a style.</summary>
	public enum AlignHorzEnum { Near, Center, Far, General, Justify }

	/// <summary>Vertical alignment stored in a style.</summary>
	public enum AlignVertEnum { Top, Center, Bottom }

	/// <summary>Image layout stored in a style; same values as ImageAlignEnum.</summary>
	public enum AlignImageEnum
	{
		LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom,
		RightTop, RightCenter, RightBottom, Scale, Stretch, Tile, Hide, TileStretch,
	}

	/// <summary>Text effect stored in a style; same values as the public TextEffectEnum.</summary>
	public enum TextEffectEnum { Flat = 0, Raised = 1, Inset = 2 }

	/// <summary>Text direction stored in a style; same values as TextDirectionEnum.</summary>
	public enum TextDirEnum { Normal = 0, Up = 1, Down = 2, Auto = 3, Horizontal = 4 }

	/// <summary>Parts of a cell a style renders.</summary>
	[Flags]
	public enum RenderFlags
	{
		Background = 1, Border = 2, Content = 4, All = Background | Border | Content,
	}
}

namespace C1.Win.FlexGrid
{
	public delegate void SortColEventHandler(object sender, SortColEventArgs e);
	public delegate void ValidateEditEventHandler(object sender, ValidateEditEventArgs e);
	public delegate void UnboundValueEventHandler(object sender, UnboundValueEventArgs e);
	public delegate void SubtotalEventHandler(object sender, SubtotalEventArgs e);
	public delegate void RowColToolTipEventHandler(object sender, ToolTipEventArgs e);
}

namespace C1.Win.FlexGrid
{
	/// <summary>Creates the detail control of a data row (null: the row has no detail).</summary>
	public delegate IC1FlexGridRowDetail RowDetailProvider(C1FlexGrid grid, int rowIndex);
}
