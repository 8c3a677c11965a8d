// Enums the grid's files use and no part of the tree holds; members are the ones the files name.
using System;

namespace C1.Win.TrueDBGrid
{
	public enum DataViewEnum { Normal, Inverted, Form, GroupBy, MultipleLines, MultipleLinesFixed, Hierarchical, Horizontal }
	public enum DirectionAfterEnterEnum { MoveNone, MoveRight, MoveLeft, MoveUp, MoveNext }
	[Flags]
	public enum DropDownFormOptionsFlags
	{
		None = 0, FixedWidth = 1, FixedHeight = 2, FixedSize = FixedWidth | FixedHeight,
		Focusable = 4, AlwaysPostChanges = 8
	}
	public enum DropdownWidthEnum { Default, Column }
	public enum ExposeCellModeEnum { ScrollOnSelect, ScrollOnEdit, Partial }
	internal enum FileOpenResult { Success, CanNotFindFile, CanNotOpenFile }
	public enum FilterSortType { Default, DataType }
	public enum FlatModeEnum { Standard, Flat, Popup, System }
	public enum ForeGroundPicturePositionEnum { LeftOfText, RightOfText, BeforeCaption, AfterCaption, Far, TextOnly }
	public enum GlyphType
	{
		AddNewRow, CheckBoxChecked, CheckBoxIndeterminate, CheckBoxUnchecked, ColInsertLeft, ColInsertUp,
		Collapsed, CurrentRow, Expanded, ExpressionEditor, FilterBar, FilterEditor, FilteredColumn, FooterRow,
		HeaderRow, ModifiedRow, SortAscending, SortDescending, StandardRow
	}
	public enum GradientModeEnum { None, Horizontal, Vertical, ForwardDiagonal, BackwardDiagonal }
	public enum GroupIntervalEnum { Default, Alphabetical, Date, DateSpan, Month, Year, Custom }
	public enum GroupPositionEnum { Header, Footer, HeaderAndFooter }
	public enum HeaderButtonEnum { None, Header, Footer }
	/// <summary>How the grid's columns were made: None (= Dynamic) derives them from each data source bound; a
	/// Modified layout (designer-edited) is kept; Regular rebuilds them on rebind; AutoLayout derives them once bound.</summary>
	public enum LayoutEnum { None = 0, Dynamic = 0, AutoLayout, Regular, Modified }
	public enum LineStyleEnum { None, Single, Double, Raised, Inset }
	public enum MarqueeEnum
	{
		DottedCellBorder, SolidCellBorder, HighlightCell, HighlightRow, HighlightRowRaiseCell,
		DottedRowBorder, FloatingEditor
	}
	public enum MultiSelectEnum { None, Simple, Extended }
	public enum OutlineModeEnum { StartCollapsed, StartExpanded }
	public enum PointAtEnum
	{
		NotInGrid, AtCaption, AtSplitHeader, AtSplitSizeBox, AtRowSelect, AtRowSize, AtColumnHeader,
		AtColumnFooter, AtColumnSize, AtDataArea, AtGroupArea, AtGroupHeader, AtEmptyColumn, AtEmptyRow, AtAddNewRow
	}
	public enum PopupEnum { None, Cell, ColHeader, ColFooter, RecSel }
	public enum PresentationEnum { Normal, RadioButton, ComboBox, SortedComboBox, CheckBox, Picture }
	public enum RelationState { Parent, Child }
	public enum RowSelectorEnum { CurrentRow, SelectedRows, AllRows }
	public enum RowSizingEnum { None, AllRows, IndividualRows }
	public enum RowTypeEnum { DataRow, CollapsedGroupRow, ExpandedGroupRow, FooterRow }
	public enum ScrollBarEnum { Horizontal, Vertical }
	public enum ScrollBarStyleEnum { None, Always, Automatic }
	public enum SizeModeEnum { Scalable, Exact, NumberOfColumns, Custom }
	/// <summary>Sort direction of a column; Unsorted is another name of None.</summary>
	public enum SortDirEnum { None = 0, Unsorted = 0, Ascending, Descending }
	public enum TabActionEnum { ControlNavigation, ColumnNavigation }
	public enum TextWrapping { NoWrap, WrapWord, WrapWithOverflow }
	/// <summary>The grid's mouse cursors (Frame._cursors).</summary>
	internal enum CursorType { ColMovingCursor, ColSelectCursor, RowSelectCursor, ColSizeCursor, ColSizeDownCursor }
	/// <summary>What a mouse drag in the grid is doing (sizing, moving or selecting).</summary>
	public enum ResizeType { None, Horizontal, Vertical, PreHorizontal, ColMove, ColMoving, PreSelecting, Selecting }
	/// <summary>Operator of a filter condition (ConditionFilter).</summary>
	public enum ConditionOperator
	{
		None = 0, Equals = 1, NotEquals = 2, GreaterThan = 3, LessThan = 4, GreaterThanOrEqualTo = 5,
		LessThanOrEqualTo = 6, Contains = 7, DoesNotContain = 8, BeginsWith = 9, EndsWith = 10
	}
	/// <summary>Type of a value BaseIOFile reads.</summary>
	internal enum ValueType { vBool, vInt, vLong, vShort, vSingle, vDouble, vByte, vChar, vBytes, vChars }
}

namespace C1.Win.TrueDBGrid.BaseGrid
{
	public enum ExpressionType { Grid, Footer }

}

namespace C1.Win.TrueDBGrid.Styles
{
	/// <summary>Style attributes set on a style itself (not inherited from its parent).</summary>
	[Flags]
	public enum AttributeFlags
	{
		None = 0,
		AlignHorz = 1 << 0, AlignVert = 1 << 1, AlignImage = 1 << 2, Alpha = 1 << 3,
		BackColor = 1 << 4, BackColor2 = 1 << 5, BackgroundImage = 1 << 6, Border = 1 << 7,
		CellCondition = 1 << 8, Font = 1 << 9, ForeColor = 1 << 10, ForegroundImage = 1 << 11,
		ForegroundImagePos = 1 << 12, GammaCorrection = 1 << 13, GradientMode = 1 << 14, Locked = 1 << 15,
		Margins = 1 << 16, MarqueeBorderColor = 1 << 17, Opaque = 1 << 18, Padding = 1 << 19,
		RTL = 1 << 20, Spacing = 1 << 21, Trimming = 1 << 22, Wrap = 1 << 23, WrapText = 1 << 24
	}

	/// <summary>How a style draws its background image (the values of BackgroundPictureDrawModeEnum, and Left).</summary>
	public enum AlignImageEnum { Left = 0, Center = 5, Stretch = 7, Tile = 8, Fill = 9 }

	/// <summary>Parts of a cell a style draws.</summary>
	[Flags]
	public enum DrawCellFlags
	{
		None = 0, BackColor = 1, BackImage = 2, Background = BackColor | BackImage,
		Border = 4, Content = 8, All = Background | Border | Content
	}
}
