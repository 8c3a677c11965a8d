#pragma warning disable 1591 // Missing XML comment for publicly visible type

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Specifies the type of aggregate to calculate.
	/// </summary>
	public enum AggregateEnum
	{
		/// <summary>
		/// No aggregate.
		/// </summary>
		None = 0,
		/// <summary>
		/// Clear existing aggregates.
		/// </summary>
		Clear = 1,
		/// <summary>
		/// Sum of the values.
		/// </summary>
		Sum = 2,
		/// <summary>
		/// Percentage of the total.
		/// </summary>
		Percent = 3,
		/// <summary>
		/// Number of values.
		/// </summary>
		Count = 4,
		/// <summary>
		/// Number of distinct values.
		/// </summary>
		CountDistinct = 5,
		/// <summary>
		/// Average of the values.
		/// </summary>
		Average = 6,
		/// <summary>
		/// Maximum value.
		/// </summary>
		Max = 7,
		/// <summary>
		/// Minimum value.
		/// </summary>
		Min = 8,
		/// <summary>
		/// Sample standard deviation.
		/// </summary>
		Std = 9,
		/// <summary>
		/// Sample variance.
		/// </summary>
		Var = 10,
		/// <summary>
		/// Population standard deviation.
		/// </summary>
		StdPop = 11,
		/// <summary>
		/// Population variance.
		/// </summary>
		VarPop = 12,
	}

	/// <summary>
	/// Flags that determine which cells are included when calculating aggregates.
	/// </summary>
	[Flags]
	public enum AggregateFlags
	{
		/// <summary>
		/// No flags.
		/// </summary>
		None                  = 0x0000,
		/// <summary>
		/// Exclude node rows.
		/// </summary>
		ExcludeNodes          = 0x0001,
		/// <summary>
		/// Aggregate date values.
		/// </summary>
		AggregateDates        = 0x0002,
		/// <summary>
		/// Aggregate boolean values.
		/// </summary>
		AggregateBooleans     = 0x0004,
		/// <summary>
		/// Exclude hidden cells.
		/// </summary>
		ExcludeHiddenCells    = 0x0008,
		/// <summary>
		/// Exclude collapsed cells.
		/// </summary>
		ExcludeCollapsedCells = 0x0010,
		/// <summary>
		/// Exclude hidden rows.
		/// </summary>
		ExcludeHiddenRows     = 0x0020,
	}
  
	/// <summary>
	/// Determines whether a column can be dragged.
	/// </summary>	
	public enum AllowDraggingEnum
	{
		/// <summary>
		/// Not allow dragging of either, columns or rows.
		/// </summary>
		None = 0,
		/// <summary>
		/// Allow column dragging.
		/// </summary>
		Columns = 1,
		/// <summary>
		/// Allow row dragging.
		/// </summary>
		Rows = 2,
		/// <summary>
		/// Allow both, columns and rows, dragging.
		/// </summary>
		Both = 3,
	}

	/// <summary>
	/// Defines the type of filtering available to users through the UI for a particular column.
	/// </summary>
	public enum AllowFiltering
	{
		/// <summary>
		/// Enables filtering per the grid's <see cref="C1FlexGrid.DefaultAllowFiltering"/> property.
		/// </summary>
		Default = 0,
		/// <summary>
		/// Filtering by value.
		/// </summary>
		ByValue = 1,
		/// <summary>
		/// Filtering by user-defined conditions.
		/// </summary>
		ByCondition = 2,
		/// <summary>
		/// Filtering by user-defined filters.
		/// </summary>
		Custom = 3,
		/// <summary>
		/// Filtering is disabled.
		/// </summary>
		None = 4,
	}

    /// <summary>
    /// Determines the behavior when user drags columns next to frozen columns.
    /// </summary>
    public enum AllowFreezingEnum 
	{
		/// <summary>
		/// Do not allow freezing of rows and/or columns.
		/// </summary>
		None = 0,
		/// <summary>
		/// Allow/disallow freezing of columns.
		/// </summary>
		Columns = 1,
		/// <summary>
		/// Allow/disallow freezing of rows.
		/// </summary>
		Rows = 2,
		/// <summary>
		/// Allow/disallow freezing of rows and columns.
		/// </summary>
		Both = 3,
	}

    /// <summary>
    /// Determines what cells (if any) can merge.
    /// </summary>
    public enum AllowMergingEnum
    {	// note: these are special cases, not flags!
        /// <summary>
        /// Do not merge cells.
        /// </summary>
        None = 0,
        /// <summary>
        /// All cells, including scrollable ones, can merge.
        /// </summary>
        Free = 1,
        /// <summary>
        /// Scrollable cells cannot be merged across rows.
        /// </summary>
        RestrictRows = 2,
        /// <summary>
        /// Scrollable cells cannot be merged across columns.
        /// </summary>
        RestrictCols = 3,
        /// <summary>
        /// Scrollable cells cannot be merged across rows or columns.
        /// </summary>
        RestrictAll = 4,
        /// <summary>
        /// Only fixed cells can be merged, and only by columns.
        /// </summary>
        FixedOnly = 5,
        /// <summary>
        /// Only scrollable cells can be merged across columns, merged values can span multiple columns.
        /// </summary>
        Spill = 6,
        /// <summary>
        /// The grid behaves as if the outline tree were a separate column, with the data displayed in adjacent columns.
        /// </summary>
        Nodes = 7,
        /// <summary>
        /// All cells can merge, and each cell will raise an event to find the merged range.
        /// </summary>
        Custom = 8,
        /// <summary>
        /// Not allow cells merging.
        /// </summary>
        Default = 9,
    }

	/// <summary>
	/// Determines if a column can be pinned.
	/// </summary>
	public enum AllowPinning
    {
		/// <summary>
		/// Columns cannot be pinned.
		/// </summary>
		None = 0,
		/// <summary>
		/// Single columns can be pinned.
		/// </summary>
		SingleColumn = 1,
		/// <summary>
		/// A range of columns can be pinned.
		/// </summary>
		ColumnRange = 2,
	}

	/// <summary>
	/// Determines if users can resize columns.
	/// </summary>	
	public enum AllowResizingEnum
	{
		/// <summary>
		/// Do not allow resizing of columns or rows.
		/// </summary>
		None = 0,
		/// <summary>
		/// Allow/disallow resizing of columns.
		/// </summary>
		Columns = 1,
		/// <summary>
		/// Allow/disallow resizing of rows.
		/// </summary>
		Rows = 2,
		/// <summary>
		/// Allow/disallow resizing of columns and rows.
		/// </summary>
		Both = 3,
		/// <summary>
		/// Once a column's size is changed, resize all in same manner.
		/// </summary>
		ColumnsUniform = 4,
		/// <summary>
		/// Once a row's size is changed, resize all in same manner.
		/// </summary>
		RowsUniform = 5,
		/// <summary>
		/// Allow/disallow resizing of columns and rows, resize all in same manner.
		/// </summary>
		BothUniform = 6,
	}

	/// <summary>
	/// Determines the behavior when the user clicks on the column header.
	/// </summary>	
	public enum AllowSortingEnum
	{
		/// <summary>
		/// No sorting.
		/// </summary>
		None = 0,
		/// <summary>
		/// Sort one column.
		/// </summary>
		SingleColumn = 1,
		/// <summary>
		/// Allow sorting by multiple columns, hold the SHIFT key to add a column to the sort.
		/// </summary>
		MultiColumn = 2,
		/// <summary>
		/// Sort by a range of columns, hold the CTRL key to add a range to sort.
		/// </summary>
		ColumnRange = 3,
		/// <summary>
		/// Same as <see cref="MultiColumn"/>, but appends new sort info to the list
		/// rather than replacing the existing list if the user is not holding the shift key.
        /// </summary>
		Auto = 4
	}

	/// <summary>
	/// Determines how to locate matching entries while displaying an auto-search box.
	/// </summary>	
	public enum AutoSearchEnum
	{
		/// <summary>
		/// Ignore keys.
		/// </summary>
		None = 0,
		/// <summary>
		/// Always searches from the top.
		/// </summary>
		FromTop = 1,
		/// <summary>
		/// Search from the current cell first, skip to the next if there is no match.
		/// </summary>
		FromCursor = 2,
	}

	/// <summary>
	/// Determines how to size columns/rows using <see cref="C1FlexGridBase.AutoSizeCols(int, int, bool, AutoSizeFlags)"/> etc. methods.
	/// </summary>
	[Flags]
	public enum AutoSizeFlags
	{
		/// <summary>
		/// Simply measure the text of all cells in the range.
		/// </summary>
		None          = 0x0000,
		/// <summary>
		/// Make all cells in the range the same size.
		/// </summary>
		SameSize      = 0x0001,
		/// <summary>
		/// Ignore hidden rows and columns.
		/// </summary>
		IgnoreHidden  = 0x0002,
		/// <summary>
		/// Ignore merged cells when there is no range defined, so that we don't resize anything based on them.
		/// </summary>
		IgnoreMerged  = 0x0004,
	}

    /// <summary>
    /// Represents method that will handle the <see cref="C1FlexGridBase.BeforeMouseDown"/> event.
    /// </summary>
    public delegate void BeforeMouseDownEventHandler(object sender, BeforeMouseDownEventArgs e);

	/// <summary>
	/// Determines how the borders hide when the grid is scrolled.
	/// </summary>	
	public enum BorderDirEnum
	{
		/// <summary>
		/// Show borders in all directions.
		/// </summary>
		Both = 0,
		/// <summary>
		/// Show horizontal borders only.
		/// </summary>
		Horizontal = 1,
		/// <summary>
		/// Show vertical borders only.
		/// </summary>
		Vertical = 2,
	}

    /// <summary>
    /// Determines the style of the borders around the grid.
    /// </summary>
    public enum BorderStyleEnum
    {
        /// <summary>
        /// No borders.
        /// </summary>
        None = 0,
        /// <summary>
        /// Use flat border style.
        /// </summary>
        Flat = 1,
        /// <summary>
        /// Use double-line border style like in Windows Explorer.
        /// </summary>
        Double = 2,
        /// <summary>
        /// Use raised border style like in Internet Explorer.
        /// </summary>
        Raised = 3,
        /// <summary>
        /// Use inset border style.
        /// </summary>
        Inset = 4,
        /// <summary>
        /// Use grooved border style.
        /// </summary>
        Groove = 5,
        /// <summary>
        /// Use 3D fillet border style.
        /// </summary>
        Fillet = 6,
        /// <summary>
        /// Use dotted border style.
        /// </summary>
        Dotted = 7,
    }

	/// <summary>
	/// Represents method that will handle item check events.
	/// </summary>
	internal delegate void C1ItemCheckEventHandler(object sender, C1ItemCheckEventArgs e);

	/// <summary>
	/// Specifies the built-in cell styles.
	/// </summary>
	public enum CellStyleEnum
	{
		/// <summary>
		/// Style for normal cells.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// Style for alternate rows.
		/// </summary>
		Alternate = 1,
		/// <summary>
		/// Style for fixed cells.
		/// </summary>
		Fixed = 2,
		/// <summary>
		/// Style for highlighted cells.
		/// </summary>
		Highlight = 3,
		/// <summary>
		/// Style for the cell that has the focus.
		/// </summary>
		Focus = 4,
		/// <summary>
		/// Style for the cell being edited.
		/// </summary>
		Editor = 5,
		/// <summary>
		/// Style for cells selected by auto-search.
		/// </summary>
		Search = 6,
		/// <summary>
		/// Style for frozen cells.
		/// </summary>
		Frozen = 7,
		/// <summary>
		/// Style for frozen alternate rows.
		/// </summary>
		FrozenAlternate = 8,
		/// <summary>
		/// Style for the new row.
		/// </summary>
		NewRow = 9,
		/// <summary>
		/// Style for the area outside the cells.
		/// </summary>
		EmptyArea = 10,
		/// <summary>
		/// Style for headers of selected columns.
		/// </summary>
		SelectedColumnHeader = 11,
		/// <summary>
		/// Style for headers of selected rows.
		/// </summary>
		SelectedRowHeader = 12,
		/// <summary>
		/// Style for grand total rows.
		/// </summary>
		GrandTotal = 13,
		/// <summary>
		/// Style for subtotal rows of level 0.
		/// </summary>
		Subtotal0 = 14,
		/// <summary>
		/// Style for subtotal rows of level 1.
		/// </summary>
		Subtotal1 = 15,
		/// <summary>
		/// Style for subtotal rows of level 2.
		/// </summary>
		Subtotal2 = 16,
		/// <summary>
		/// Style for subtotal rows of level 3.
		/// </summary>
		Subtotal3 = 17,
		/// <summary>
		/// Style for subtotal rows of level 4.
		/// </summary>
		Subtotal4 = 18,
		/// <summary>
		/// Style for subtotal rows of level 5.
		/// </summary>
		Subtotal5 = 19,
		/// <summary>
		/// Style for the filter editor.
		/// </summary>
		FilterEditor = 20,
		/// <summary>
		/// Style for footer cells.
		/// </summary>
		Footer = 21,
		/// <summary>
		/// First index available for custom styles.
		/// </summary>
		FirstCustomStyle = 22,
	}

    /// <summary>
    /// Determines how the grid displays checkboxes.
    /// </summary>	
    public enum CheckEnum
    {
		/// <summary>
		/// No checkbox.
		/// </summary>
		None = 0,
        /// <summary>
        /// Square checkbox with a check mark.
        /// </summary>
        Checked = 1,
        /// <summary>
        /// Unchecked square checkbox.
        /// </summary>
        Unchecked = 2,
        /// <summary>
        /// Gray checked square checkbox.
        /// </summary>
        Grayed = 3,
        /// <summary>
        /// Modern raised checkbox.
        /// </summary>
        TSChecked = 4,
        /// <summary>
        /// Modern unchecked checkbox.
        /// </summary>
        TSUnchecked = 5,
        /// <summary>
        /// Modern grey checkbox.
        /// </summary>
        TSGrayed = 6
    }

	/// <summary>
	/// Flags that determine which parts of the grid to clear when calling the Clear method.
	/// </summary>	
	[Flags]
	public enum ClearFlags
	{
		/// <summary>
		/// Clear content of all cells.
		/// </summary>
		Content	        = 0x0001,
		/// <summary>
		/// Clear applied styles of all cells.
		/// </summary>
		Style			= 0x0002,
		/// <summary>
		/// Clear user data in all cells.
		/// </summary>
		UserData		= 0x0004,
		/// <summary>
		/// Clear the filter information (but not the filter itself).
		/// </summary>
		Filter			= 0x0008,
		/// <summary>
		/// Clear everything.
		/// </summary>
		All				= 0xFFFF,
	};

	/// <summary>
	/// Determines how to copy data to the clipboard using the methods <see cref="C1FlexGridBase.Copy(ClipboardFormatEnum)"/>, <see cref="C1FlexGridBase.Copy(Range,bool)"/>,
	/// and <see cref="C1FlexGridBase.Copy(Range)"/>.
	/// </summary>
	public enum ClipboardCopyModeEnum
	{
		/// <summary>
		/// Copies only the data values in each cell without any column headers. This is the default value.
		/// </summary>
		DataOnly = 0,
		/// <summary>
		/// Copies the column header values.
		/// </summary>
		DataAndColumnHeaders = 1,
		/// <summary>
		/// Copies the row header values.
		/// </summary>
		DataAndRowHeaders = 2,
		/// <summary>
		/// Copies both the column and the row headers.
		/// </summary>
		DataAndAllHeaders = 3,
		/// <summary>
		/// Disables the Copy using the <see cref="C1FlexGridBase.Copy(ClipboardFormatEnum)"/>, <see cref="C1FlexGridBase.Copy(Range,bool)"/>,
        /// and <see cref="C1FlexGridBase.Copy(Range)"/> methods.
		/// </summary>
		Disabled = 4
	}

	/// <summary>
	/// Specifies how the column picker handles search.
	/// </summary>
	public enum ColumnPickerSearchMode
	{
		/// <summary>
		/// No search.
		/// </summary>
		None = 0,
		/// <summary>
		/// Highlight matching items.
		/// </summary>
		Highlight = 1,
	}

	/// <summary>
	/// Specifies the operator used in a filter condition.
	/// </summary>
	public enum ConditionOperator
	{
		/// <summary>
		/// No operator.
		/// </summary>
		None = 0,
		/// <summary>
		/// Equal to.
		/// </summary>
		Equals = 1,
		/// <summary>
		/// Not equal to.
		/// </summary>
		NotEquals = 2,
		/// <summary>
		/// Greater than.
		/// </summary>
		GreaterThan = 3,
		/// <summary>
		/// Less than.
		/// </summary>
		LessThan = 4,
		/// <summary>
		/// Greater than or equal to.
		/// </summary>
		GreaterThanOrEqualTo = 5,
		/// <summary>
		/// Less than or equal to.
		/// </summary>
		LessThanOrEqualTo = 6,
		/// <summary>
		/// Contains.
		/// </summary>
		Contains = 7,
		/// <summary>
		/// Does not contain.
		/// </summary>
		DoesNotContain = 8,
		/// <summary>
		/// Begins with.
		/// </summary>
		BeginsWith = 9,
		/// <summary>
		/// Ends with.
		/// </summary>
		EndsWith = 10,
	}

	/// <summary>
	/// Represents method that will handle the filter editor customization event.
	/// </summary>
	public delegate void CustomizeFilterEditorEventHandler(object sender, CustomizeFilterEditorEventArgs e);

	/// <summary>
	/// Determines how text and images are displayed in a cell.
	/// </summary>
	public enum DisplayEnum
	{
		/// <summary>
		/// Display text only.
		/// </summary>
		TextOnly = 0,
		/// <summary>
		/// Display image only.
		/// </summary>
		ImageOnly = 1,
		/// <summary>
		/// Display image over the text.
		/// </summary>
		Overlay = 2,
		/// <summary>
		/// Display image and text next to each other.
		/// </summary>
		Stack = 3,
		/// <summary>
		/// Display nothing.
		/// </summary>
		None = 4,
		ImageAndText = 5,
	}

	/// <summary>
	/// Determines how the grid handles drag operations.
	/// </summary>
	public enum DragModeEnum
	{
		/// <summary>
		/// Handle drag operations manually.
		/// </summary>
		Manual = 0,
		/// <summary>
		/// Handle drag operations automatically.
		/// </summary>
		Automatic = 1,
		/// <summary>
		/// Handle drag operations automatically, copying the data.
		/// </summary>
		AutomaticCopy = 2,
		/// <summary>
		/// Handle drag operations automatically, moving the data.
		/// </summary>
		AutomaticMove = 3,
	}

	/// <summary>
	/// Represents method that will handle row and column drag events.
	/// </summary>
	public delegate void DragRowColEventHandler(object sender, DragRowColEventArgs e);

	/// <summary>
	/// Specifies which parts of a cell to draw.
	/// </summary>
	[Flags]
	public enum DrawCellFlags
	{
		/// <summary>
		/// Draw the background.
		/// </summary>
		Background = 0x0001,
		/// <summary>
		/// Draw the border.
		/// </summary>
		Border     = 0x0002,
		/// <summary>
		/// Draw the content.
		/// </summary>
		Content    = 0x0004,
		/// <summary>
		/// Draw all parts.
		/// </summary>
		All        = 0x00FF,
	}
	
	/// <summary>
	/// Constants describing the outcome of the <see cref="C1.Win.FlexGrid.C1FlexGrid.OwnerDraw"/> event handler.
	/// </summary>	
	public enum DrawModeEnum
	{
		/// <summary>
		/// Tells the grid to perform its default painting.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// Indicates that all painting operations have been done by the <see cref="C1.Win.FlexGrid.C1FlexGrid.OwnerDraw"/> handler.
        /// The grid will not repaint the corresponding cell.
        /// </summary>
		OwnerDraw = 1,
	}

	/// <summary>
	/// Determines how the grid handles drop operations.
	/// </summary>	
	public enum DropModeEnum
	{
		/// <summary>
		/// Do not allow drop
		/// </summary>
		None = 0,
		/// <summary>
		/// Handle drag and drop events manually.
		/// </summary>
		Manual = 1,
		/// <summary>
		/// Handle drag and drop events automatically by moving data from drag position to drop position.
		/// </summary>
		Automatic = 2,
	}

	/// <summary>
	/// Determines how the grid behaves while editing.
	/// </summary>
	[Flags]
	public enum EditFlags
    {
		/// <summary>
		/// Disable all flags.
		/// </summary>
		None                 = 0x0000,

		/// <summary>
		/// Continue editing typing characters, activate auto-search mode.
		/// </summary>
		AutoSearch           = 0x0001,

		/// <summary>
		/// Turn circular editing on/off on double click.
		/// </summary>
		CycleOnDoubleClick   = 0x0002,

		/// <summary>
		/// Turn on/off multi-select checkboxes.
		/// </summary>
		MultiCheck           = 0x0004,

		/// <summary>
		/// Use empty NumericUpDown instead of TextBox for an editor.
		/// </summary>
		UseNumericEditor     = 0x0008,

		/// <summary>
		/// Don't update the value until we exit and call coerce value.
		/// </summary>
		DelayedCommit        = 0x0010,

		/// <summary>
		/// Allow cell editors to handle keys and use them for caret movement; left/right keys exit editing.
		/// </summary>
		ExitOnLeftRightKeys  = 0x0020,

		/// <summary>
		/// The user can activate the editor by pressing the Space (with focus rect showing) or F2, clicking the cell (if it's already selected) or double-clicking the cell (if it is unselected).
		/// </summary>
		EditOnRequest        = 0x0040,

        /// <summary>
        /// All flags.
        /// </summary>
        All                  = AutoSearch|CycleOnDoubleClick|MultiCheck|UseNumericEditor|DelayedCommit|ExitOnLeftRightKeys|EditOnRequest,
	}

	/// <summary>
	/// Specifies an editor type for a cell.
	/// </summary>	
	internal enum EditorTypeEnum
	{
		/// <summary>
		/// Default value.
		/// </summary>
		None = 0,
		/// <summary>
		/// Text field.
		/// </summary>
		TextBox = 1,
		/// <summary>
		/// NumericUpDown control.
		/// </summary>
		NumericTextBox = 2,
		/// <summary>
		/// NumericUpDownNullable control.
		/// </summary>
		NumericTextBoxNullable = 3,
		/// <summary>
		/// ComboBox control.
		/// </summary>
		DropDown = 4,
		/// <summary>
		/// PairComboBox control.
		/// </summary>
		PopUp = 5,
		/// <summary>
		/// PairTextBox control.
		/// </summary>
		PopEdit = 6,
		/// <summary>
		/// CheckBox control.
		/// </summary>
		Checkbox = 7,
		/// <summary>
		/// DateTimePicker.
		/// </summary>
		DatePicker = 8,
		/// <summary>
		/// DateTimePickerNullable control.
		/// </summary>
		DatePickerNullable = 9,
		/// <summary>
		/// ToggleText control.
		/// </summary>
		ToggleText = 10,
		ComboBox = 11,
		ComboList = 12,
		Calendar = 13,
		Calculator = 14,
		TimeSpan = 15,
		MaskedEdit = 16,
		AbstractControl = 17,
		CommandButton = 18,
		CommandLink = 19,
		ToggleSwitch = 20,
		ToggleLink = 21,
	}

    /// <summary>
	/// Specifies the type of validation failure when coercing an enum value from an editor. 
    /// </summary>
    public enum EditorValidationFailedReason
    {
		/// <summary>
		/// No error.
		/// </summary>
		None = 0,
		/// <summary>
		/// The desired value was not specified and the value was required.
		/// </summary>
		Required = 1,
		/// <summary>
		/// The value does not match required string length.
		/// </summary>
		StringLength = 2,
		/// <summary>
		/// The value is outside a specified range.
		/// </summary>
		Range = 3,
		/// <summary>
		/// The value is different from the desired type.
		/// </summary>
		Compare = 4,
		/// <summary>
		/// The value is invalid from custom perspective.
		/// </summary>
		Custom = 5,
		Unknown = 6,
	}

	///<summary>
	///Defines when is the the filter icon displayed in the column header
	///</summary>
	public enum FilterIconVisibility
	{
		///<summary>
		///Displays the filter icon in case of display active filter.
        ///</summary>
		Default = 0,
		///<summary>
		///Always displays filter icon.
        ///</summary>
		Always = 1,
		OnHover = 2
	}

	/// <summary>
	/// Defines the type of focus rectangle to draw around the current cell.
	/// </summary>	
	public enum FocusRectEnum
	{
		/// <summary>
		/// Do not draw a focus rectangle.
		/// </summary>
		None = 0,
		/// <summary>
		/// 1-pixel Dotted line.
		/// </summary>
		Light = 1,
		/// <summary>
		/// 2-pixel Dotted line.
		/// </summary>
		Heavy = 2,
		/// <summary>
		/// 3-pixel solid (thick) line.
		/// </summary>
		Solid = 3,
		/// <summary>
		/// 4-pixel 3D raised line.
		/// </summary>
		Raised = 4,
		/// <summary>
		/// 4-pixel 3D lowered (inset) line.
		/// </summary>
		Inset = 5,
	}

	/// <summary>
	/// Represents method that will handle the <see cref="C1FlexGridBase.GetErrorInfo"/> event.
	/// </summary>
	public delegate void GetErrorInfoEventHandler(object sender, GetErrorInfoEventArgs e);

    /// <summary>
    /// Represents method that will handle the <see cref="C1FlexGridBase.GetLocalizedString"/> event.
    /// </summary>
    public delegate void GetLocalizedStringEventHandler(object sender, GetLocalizedStringEventArgs e);

	/// <summary>
	/// Defines a built-in glyph that can be used to indicate sort order, a checkbox state, and so on.
	/// </summary>	
	public enum GlyphEnum
    {
		/// <summary>
		/// A carat.
		/// </summary>
		Ascending,
		/// <summary>
		/// A reversed carat.
		/// </summary>
		Descending,
		/// <summary>
		/// Square checkbox with a check mark.
		/// </summary>
		Checked,
		/// <summary>
		/// Unchecked square checkbox.
		/// </summary>
		Unchecked,
		/// <summary>
		/// Gray checked square checkbox.
		/// </summary>
		Grayed,
		/// <summary>
		/// One line when a grouped row collapsed.
		/// </summary>
		Collapsed,
		/// <summary>
		/// One lower line when a grouped row is expanded.
		/// </summary>
		Expanded,
		/// <summary>
		/// Database cursor.
		/// </summary>
		DBCursor,
		/// <summary>
		/// Plus sign.
		/// </summary>
		DBAdd,
		/// <summary>
		/// An exclamation point over a red background.
		/// </summary>
		ErrorInfo,
		/// <summary>
		/// Square with three bars.
		/// </summary>
		FilterEditor,
		/// <summary>
		/// Filtered column.
		/// </summary>
		FilteredColumn,
		/// <summary>
		/// Drop down button in a cell to open an expression editor.
		/// </summary>
		ExpressionEditor,
		/// <summary>
		/// Detail row is expanded.
		/// </summary>
		DetailExpanded,
		/// <summary>
		/// Detail row is collapsed.
		/// </summary>
		DetailCollapsed,
		/// <summary>
		/// Pinned row or column.
		/// </summary>
		Pin,
		/// <summary>
		/// Unpinned row or column.
		/// </summary>
		Unpin
	}

    /// <summary>
    /// Represents method that will handle the <see cref="C1FlexGridBase.GridChanged"/> event.
    /// </summary>
    public delegate void GridChangedEventHandler(object sender, GridChangedEventArgs e);

	/// <summary>
	/// Enumerates the different types of GridChanged events.
	/// </summary>
	public enum GridChangedTypeEnum
	{
		/// <summary>
		/// Empty value.
		/// </summary>
		None,
		/// <summary>
		/// Some structural change to grid, probably not visible.
		/// </summary>
		GridChanged,
		/// <summary>
		/// Scrollable area changed, extents/scrollbars must be updated.
		/// </summary>
		LayoutChanged,
		/// <summary>
		/// Style was either changed in place or a new style replacing old one.
		/// </summary>
		StyleChanged,
		/// <summary>
		/// Styles were applied to part of the grid.
		/// </summary>
		StyleApplied,
		/// <summary>
		/// Full repaint of the grid.
		/// </summary>
		RepaintGrid,
		/// <summary>
		/// Cell changed, but size remained fixed.
		/// </summary>
		CellChanged,
		/// <summary>
		/// Full repaint of the range.
		/// </summary>
		RepaintRange,
		/// <summary>
		/// Paint all changes since last BeginUpdateing/EndUpdating.
		/// </summary>
		Update,
		/// <summary>
		/// Row before collapsing.
		/// </summary>
		BeforeCollapse,
		/// <summary>
		/// Row after collapsing.
		/// </summary>
		AfterCollapse,
		/// <summary>
		/// Ensure visible.
		/// </summary>
		EnsureVisible,
		/// <summary>
		/// Select event.
		/// </summary>
		Select,
		/// <summary>
		/// Row moved.
		/// </summary>
		RowMoved,
		/// <summary>
		/// Row added.
		/// </summary>
		RowAdded,
		/// <summary>
		/// Row removed.
		/// </summary>
		RowRemoved,
		/// <summary>
		/// Row selected.
		/// </summary>
		RowSelected,
		/// <summary>
		/// Column moved.
		/// </summary>
		ColMoved,
		/// <summary>
		/// Column added.
		/// </summary>
		ColAdded,
		/// <summary>
		/// Column removed.
		/// </summary>
		ColRemoved,
		/// <summary>
		/// Column selected.
		/// </summary>
		ColSelected,
		/// <summary>
		/// Selection before change.
		/// </summary>
		BeforeSelChange,
		/// <summary>
		/// Selection after change.
		/// </summary>
		AfterSelChange,
		/// <summary>
		/// Expression allowed.
		/// </summary>
		ExpressionsAllowed,
		/// <summary>
		/// Expression changed.
		/// </summary>
		ExpressionChanged,
		/// <summary>
		/// Group expression changed.
		/// </summary>
		GroupExpressionChanged
	}

	/// <summary>
	/// Cursors used by the grid.
	/// </summary>
	internal enum GridCursors
	{
		/// <summary>
		/// Default cursor.
		/// </summary>
		Default = 0,
		/// <summary>
		/// Horizontal sizing cursor.
		/// </summary>
		SizeWE = 1,
		/// <summary>
		/// Vertical sizing cursor.
		/// </summary>
		SizeNS = 2,
		/// <summary>
		/// OLE drag cursor.
		/// </summary>
		OleDrag = 3,
		/// <summary>
		/// Row freezing cursor.
		/// </summary>
		FreezeRow = 4,
		/// <summary>
		/// Column freezing cursor.
		/// </summary>
		FreezeCol = 5,
		/// <summary>
		/// Row resizing cursor.
		/// </summary>
		ResizeRow = 6,
		/// <summary>
		/// Column resizing cursor.
		/// </summary>
		ResizeCol = 7,
	}

	/// <summary>
	/// Represents method that will handle the <see cref="C1FlexGridBase.Error"/> event.
	/// </summary>
	public delegate void GridErrorEventHandler(object sender, GridErrorEventArgs e);

    /// <summary>
    /// Determines when the selected cells should be highlighted.
    /// </summary>
    public enum HighLightEnum
    {
		/// <summary>
		/// Never highlight.
		/// </summary>
		Never = 0,
		/// <summary>
		/// Always highlight.
		/// </summary>
		Always = 1,
		/// <summary>
		/// Only when when grid has focus.
		/// </summary>
		WithFocus = 2,
    }

	/// <summary>
	/// specifies what we compute on hit test - we always compute stage position (0) first, then 
	/// if common is requested, we compute row/col/edge for all cases. below we compute specific stuff.
	/// </summary>
	internal enum HitTestStage
	{
		/// <summary>
		/// Position.
		/// </summary>
		Position = 0,
		/// <summary>
		/// Common.
		/// </summary>
		Common = 1,
		/// <summary>
		/// Full.
		/// </summary>
		Full = 2
	}

	/// <summary>
	/// Indicates what is located at a given coordinate, as returned by the <see cref="C1FlexGridBase.HitTest(int, int)"/> method.
	/// </summary>	
	public enum HitTestTypeEnum
	{
        /// <summary>
        /// Nowhere in particular.
        /// </summary>
		None	=	0,
		/// <summary>
		/// In a grid cell.
		/// </summary>
		Cell	=	1,
		/// <summary>
		/// Over a column header.
		/// </summary>
		ColumnHeader	=	2,
		/// <summary>
		/// Over a resize divider on the column header.
		/// </summary>
		ColumnResize	=	3,
		/// <summary>
		/// Over the middle of a column (reserved; not used).
		/// </summary>
		ColumnFreeze	=	4,
		/// <summary>
		/// Over a row header.
		/// </summary>
		RowHeader		=	5,
		/// <summary>
		/// Over a resize divider on a row header.
		/// </summary>
		RowResize		=	6,
		/// <summary>
		/// Over the middle of a row header (reserved; not used).
		/// </summary>
		RowFreeze		=	7,
		/// <summary>
		/// Over a checkbox in a column header.
		/// </summary>
		Checkbox		=	8,
		/// <summary>
		/// Over an editor within a cell.
		/// </summary>
		EditButton      =	9,
		/// <summary>
		/// Over a node in an outline tree.
		/// </summary>
		OutlineBar		=	10,
		/// <summary>
		/// Over a node expansion tree.
		/// </summary>	
		OutlineTree		=	11,
		/// <summary>
		/// Over a filter icon.
		/// </summary>
		FilterIcon		=	12,
		/// <summary>
		/// Over a expression icon.
		/// </summary>
		ExpressionIcon	=	13,
        /// <summary>
        /// Over the column or row pin icon
        /// </summary>
        PinIcon         = 14,
        /// <summary>
        /// Over the column picker icon
        /// </summary>
        ColumnPickerIcon = 15
    }

	/// <summary>
	/// Interface implemented by column filters.
	/// </summary>
	public interface IC1ColumnFilter
	{
		/// <summary>
		/// Gets whether the filter is active.
		/// </summary>
		bool IsActive { get; }

		/// <summary>
		/// Resets the filter.
		/// </summary>
		void Reset();

		/// <summary>
		/// Applies the filter to a value.
		/// </summary>
		bool Apply(object value);

		/// <summary>
		/// Gets an editor for the filter.
		/// </summary>
		IC1ColumnFilterEditor GetEditor();
	}

	/// <summary>
	/// Column filter that can be saved to and loaded from XML.
	/// </summary>
	public interface IC1ColumnFilter2 : IC1ColumnFilter
	{
		/// <summary>
		/// Writes the filter definition to XML.
		/// </summary>
		void WriteXmlDefinition(XmlWriter xw);

		/// <summary>
		/// Reads the filter definition from XML.
		/// </summary>
		void ReadXmlDefinition(XmlReader xr);
	}

	/// <summary>
	/// Interface implemented by column filter editors.
	/// </summary>
	public interface IC1ColumnFilterEditor
	{
		/// <summary>
		/// Initializes the editor.
		/// </summary>
		void Initialize(C1FlexGridBase grid, int columnIndex, IC1ColumnFilter filter);

		/// <summary>
		/// Applies the changes made in the editor to the filter.
		/// </summary>
		void ApplyChanges();

		/// <summary>
		/// Gets whether the editor form should stay open.
		/// </summary>
		bool KeepFormOpen { get; }
	}

	/// <summary>
	/// Interface implemented by controls used as embedded grid editors.
	/// </summary>
	[Obsolete("Use C1.Win.IEmbeddedEditor instead.")]
	public interface IC1EmbeddedEditor
	{
		/// <summary>
		/// Initializes the editor.
		/// </summary>
		void C1EditorInitialize(object value, IDictionary editorAttributes);

		/// <summary>
		/// Gets the current value of the editor.
		/// </summary>
		object C1EditorGetValue();

		/// <summary>
		/// Gets whether the editor value is valid.
		/// </summary>
		bool C1EditorValueIsValid();

		/// <summary>
		/// Updates the bounds of the editor.
		/// </summary>
		void C1EditorUpdateBounds(Rectangle rc);

		/// <summary>
		/// Gets whether a key finishes editing.
		/// </summary>
		bool C1EditorKeyDownFinishEdit(KeyEventArgs e);

		/// <summary>
		/// Formats a value using a mask.
		/// </summary>
		string C1EditorFormat(object value, string mask);

		/// <summary>
		/// Gets the editor style.
		/// </summary>
		UITypeEditorEditStyle C1EditorGetStyle();
	}

	/// <summary>
	/// Interface implemented by row detail controls.
	/// </summary>
	public interface IC1FlexGridRowDetail
	{
		/// <summary>
		/// Sets up the detail for a row.
		/// </summary>
		void Setup(C1FlexGrid parentGrid, int rowIndex);

		/// <summary>
		/// Updates the size of the detail.
		/// </summary>
		void UpdateSize(C1FlexGrid parentGrid, int rowIndex, Size proposedSize);

		/// <summary>
		/// Called when the detail is being removed.
		/// </summary>
		void Removing(C1FlexGrid parentGrid, int rowIndex);
	}

	/// <summary>
	/// Dictionary with multiple columns.
	/// </summary>
	public interface IC1MultiColumnDictionary : IDictionary
	{
		/// <summary>
		/// Gets the value displayed for a key.
		/// </summary>
		string GetDisplayValue(object key);
	}

	/// <summary>
	/// Dictionary with multiple columns that gives access to each column value.
	/// </summary>
	public interface IC1MultiColumnDictionary2 : IC1MultiColumnDictionary
	{
		/// <summary>
		/// Gets the value of a column for a key.
		/// </summary>
		string GetColumnValue(object key, int columnIndex);
	}

	/// <summary>
	/// Interface implemented by editors of condition values.
	/// </summary>
	public interface IConditionValueEditor
	{
		/// <summary>
		/// Sets the value.
		/// </summary>
		void SetValue(object value);

		/// <summary>
		/// Gets the value.
		/// </summary>
		object GetValue();

		/// <summary>
		/// Gets whether the editor is dropped down.
		/// </summary>
		bool IsDroppedDown { get; }
	}

	/// <summary>
	/// Provides field information for data grids.
	/// </summary>
	public interface IFlexDataGrid
	{
		/// <summary>
		/// Gets the field name at a position.
		/// </summary>
		string GetFieldNameByPos(int row, int col);

		/// <summary>
		/// Gets the caption of a field.
		/// </summary>
		string GetFieldCaption(string name);
	}

	/// <summary>
	/// Determines how images are aligned in a cell.
	/// </summary>
	public enum ImageAlignEnum
	{
		/// <summary>
		/// Left top.
		/// </summary>
		LeftTop = 0,
		/// <summary>
		/// Left center.
		/// </summary>
		LeftCenter = 1,
		/// <summary>
		/// Left bottom.
		/// </summary>
		LeftBottom = 2,
		/// <summary>
		/// Center top.
		/// </summary>
		CenterTop = 3,
		/// <summary>
		/// Center center.
		/// </summary>
		CenterCenter = 4,
		/// <summary>
		/// Center bottom.
		/// </summary>
		CenterBottom = 5,
		/// <summary>
		/// Right top.
		/// </summary>
		RightTop = 6,
		/// <summary>
		/// Right center.
		/// </summary>
		RightCenter = 7,
		/// <summary>
		/// Right bottom.
		/// </summary>
		RightBottom = 8,
		/// <summary>
		/// Scale the image keeping its aspect ratio.
		/// </summary>
		Scale = 9,
		/// <summary>
		/// Stretch the image to fill the cell.
		/// </summary>
		Stretch = 10,
		/// <summary>
		/// Tile the image.
		/// </summary>
		Tile = 11,
		/// <summary>
		/// Hide the image.
		/// </summary>
		Hide = 12,
		/// <summary>
		/// Tile and stretch the image.
		/// </summary>
		TileStretch = 13,
	}

	/// <summary>
	/// Determines the action performed by a key.
	/// </summary>
	public enum KeyActionEnum
	{
		/// <summary>
		/// No action.
		/// </summary>
		None = 0,
		/// <summary>
		/// Move down.
		/// </summary>
		MoveDown = 1,
		/// <summary>
		/// Move across.
		/// </summary>
		MoveAcross = 2,
		/// <summary>
		/// Move across and out of the grid.
		/// </summary>
		MoveAcrossOut = 3,
	}

	/// <summary>
	/// Represents method that will handle key events of the editor.
	/// </summary>
	public delegate void KeyEditEventHandler(object sender, KeyEditEventArgs e);

	/// <summary>
	/// Represents method that will handle key press events of the editor.
	/// </summary>
	public delegate void KeyPressEditEventHandler(object sender, KeyPressEditEventArgs e);

	/// <summary>
	/// Defines mouse reactions.
	/// </summary>
	internal enum MouseStateEnum
	{
		/// <summary>
		/// Do nothing
		/// </summary>
		None = 0,
		/// <summary>
		/// Began to drag within a cell
		/// </summary>
		PreOLEDrag = 1,
		/// <summary>
		/// When starts resizing, about to resize
		/// </summary>
		PreResizing = 2,
		/// <summary>
		/// Resizing activity begins
		/// </summary>
		Resizing = 3,
		/// <summary>
		/// About to move the frozen lines
		/// </summary>
		PreFreezing = 4,
		/// <summary>
		/// Moving the frozen lines
		/// </summary>
		Freezing = 5,
		/// <summary>
		/// Began to drag a column or row header
		/// </summary>
		PreDragging = 6,
		/// <summary>
		/// Dragging a column or row header; not OLE
		/// </summary>
		Dragging = 7,
		/// <summary>
		/// Updating the current cell
		/// </summary>
		Selecting = 8,
		/// <summary>
		/// Updating the current row
		/// </summary>
		SelectingRows = 9,
		/// <summary>
		/// Updating the current column
		/// </summary>
		SelectingCols = 10,
		/// <summary>
		/// Selection from dropdown list
		/// </summary>
		SelectingList = 11,
	}

    /// <summary>
	/// Enumerates the different kinds of cursor motion.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum MoveCursorEnum
	{
		/// <summary>
		/// No movement.
		/// </summary>
		None = 0,
		/// <summary>
		/// Move to the previous cell.
		/// </summary>
		CellPrev = 1,
		/// <summary>
		/// Move to the next cell.
		/// </summary>
		CellNext = 2,
		/// <summary>
		/// Move to one cell up.
		/// </summary>
		CellUp = 3,
		/// <summary>
		/// Move to one cell down.
		/// </summary>
		CellDown = 4,
		/// <summary>
		/// Move to one cell to the left.
		/// </summary>
		CellLeft = 5,
		/// <summary>
		/// Move to one cell to the right.
		/// </summary>
		CellRight = 6,
		/// <summary>
		/// Move up a page
		/// </summary>
		PageUp = 7,
		/// <summary>
		/// Move down a page
		/// </summary>
		PageDown = 8,
		/// <summary>
		/// Move left a page
		/// </summary>
		PageLeft = 9,
		/// <summary>
		/// Move right a page
		/// </summary>
		PageRight = 10,
		/// <summary>
		/// Move above the header
		/// </summary>
		HomeUp = 11,
		/// <summary>
		/// Move below the footer
		/// </summary>
		EndDown = 12,
		/// <summary>
		/// Move to the column header
		/// </summary>
		HomeLeft = 13,
		/// <summary>
		/// Move past the last column
		/// </summary>
		EndRight = 14,
		// Other names of the moves above (keyboard handler).
		CellPrevious = CellPrev,
		CellTop = HomeUp,
		CellBottom = EndDown,
		CellHome = HomeLeft,
		CellEnd = EndRight,
	};

	/// <summary>
	/// Determines how a node is moved.
	/// </summary>	
	public enum NodeMoveEnum
	{
		/// <summary>
		/// Turns a row into a node by making it a child of the previous row and indent it.
		/// </summary>
		In			=	0,
		/// <summary>
		/// Turns a node into a normal row and tries to select the parent node's children.
		/// </summary>
		Out			=	1,
		/// <summary>
		/// Moves the node up with all children, and tries to select them.
		/// </summary>
		Up			=	2,
		/// <summary>
		/// Moves the node down with all of its children.
		/// </summary>
		Down		=	3,
		/// <summary>
		/// Moves the node to the top (within the same parents) with all children.
		/// </summary>
		First		=	4,
		/// <summary>
		/// Moves the node to the bottom (within the same parents) with all children.
		/// </summary>
		Last		=	5,
		/// <summary>
		/// Moves the node to the target node with all children.
		/// </summary>
		ChildOf		=	6
	}

	/// <summary>
	/// Specifies the relationship between a node and the start index.
	/// </summary>	
	public enum NodeTypeEnum
	{
		/// <summary>
		/// The root node; a node that contains a level of other nodes.
		/// </summary>
		Root				=	0,
		/// <summary>
		/// An immediate parent.
		/// </summary>
		Parent				=	1,
		/// <summary>
		/// First node in the level to which the target belongs.
		/// </summary>
		FirstChild			=	2,
		/// <summary>
		/// Last node in the level to which the target belongs.
		/// </summary>
		LastChild			=	3,
		/// <summary>
		/// First node in the level that immediately follows the target.
		/// </summary>
		FirstSibling		=	4,
		/// <summary>
		/// Last node in the level that immediately follows the target.
		/// </summary>
		LastSibling			=	5,
		/// <summary>
		/// Node that immediately follows the target node in the level to which the target belongs.
		/// </summary>
		NextSibling			=	6,
		/// <summary>
		/// Node that immediately precedes the target node in the level to which the target belongs.
		/// </summary>
		PreviousSibling		=	7,
		/// <summary>
		/// First visible node in a level that immediately follows the target, not including hidden nodes.
		/// </summary>
		FirstVisibleSibling	=	8,
		/// <summary>
		/// Last visible node in a level that immediately follows the target, not including hidden nodes.
		/// </summary>
		LastVisibleSibling	=	9,
		/// <summary>
		/// Next visible node in a level that immediately follows the target, not including hidden nodes.
		/// </summary>
		NextVisibleSibling	=	10,
		/// <summary>
		/// Previous visible node in a level that immediately follows the target, not including hidden nodes.
		/// </summary>
		PreviousVisibleSibling	=	11,
		/// <summary>
		/// First visible child node in the level to which the target belongs.
		/// </summary>
		FirstVisibleChild	=	12,
	}

	/// <summary>
	/// Represents method that will handle the <see cref="C1FlexGridBase.OwnerDrawCell"/> event.
	/// </summary>
	public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);

	/// <summary>
	/// Constants determining how to output the FlexGrid printings when they are multiple pages.
	/// </summary>	
	public enum PageOrder
	{
		/// <summary>
		/// Print pages from the top down, then move to the next column.
		/// </summary>
		DownThenOver		=	0,
		/// <summary>
		/// Print pages left to right, then back again on the top.
		/// </summary>
		OverThenDown		=	1
	}

	/// <summary>
	/// Define how the C1FlexGrid will be printed and scaled, and whether the print dialog boxes can appear.
	/// </summary>
	[Flags()]
	public enum PrintGridFlags
	{
		/// <summary>
		/// Print the file as if the FlexGrid is the full size, with clipping, if the grid is bigger than the size.
		/// </summary>
		ActualSize  	    = 0,
		/// <summary>
		/// Shrink there rows and columns, if necessary, to fit the grid on the page, width-wise only.
		/// </summary>
		FitToPageWidth   =	0x0001,
		/// <summary>
		/// Shrink the rows and columns, if necessary, to fit the grid on the page, both width and height.
		/// </summary>
		FitToPage       =	0x0002,
		/// <summary>
		/// Display the Page Setup dialog box before printing the grid.
		/// </summary>
		ShowPageSetupDialog =	0x0004,
		/// <summary>
		/// Display the Print dialog box before printing the grid.
		/// </summary>
		ShowPrintDialog =	0x0008,
		/// <summary>
		/// Display the Print Preview dialog box instead of printing directly.
		/// </summary>
		ShowPreviewDialog =	0x0010,
		/// <summary>
		/// Use highlight colors and styles for current cell, selected cells, etc.
		/// </summary>
		ShowHighlight		= 0x0020,
		/// <summary>
		/// Extend last column to fit the page width.
		/// </summary>
		ExtendLastCol   	= 0x0040,
	}

	/// <summary>
	/// Represents method that will handle the <see cref="C1FlexGridBase.ValidateEdit"/>, <see cref="C1FlexGridBase.BeforeEdit"/> and <see cref="C1FlexGridBase.AfterEdit"/>  events.
	/// </summary>
	public delegate void RangeEventHandler(object sender, RangeEventArgs e);

	/// <summary>
	/// Represents method that will handle row and column events such as <see cref="C1FlexGridBase.RowColChange"/> and <see cref="C1FlexGridBase.CellChanged"/>.
	/// </summary>
	public delegate void RowColEventHandler(object sender, RowColEventArgs e);

    /// <summary>
    /// These are bit flags kept in a short, so values must stay within 16 bits and each flag must
    /// be its own bit. A row or column can combine several flags, for example Node | Collapsed.
    /// </summary>
    [Flags]
	internal enum RowColFlags : short
	{
		/// <summary>
		/// Zero means no flags, so test a flag with a mask rather than by equality.
		/// </summary>
		None       = 0,     // plain row
		/// <summary>
		/// Set when the row or column itself is hidden. IsCollapsed marks rows hidden by a
		/// collapsed parent.
		/// </summary>
		Invisible  = 1,     // row is not visible
		Selected   = 2,     // row is selected (for MultiSelect lists)
		NoDrag     = 4,     // can't drag column or row
		NoSort     = 8,     // can't sort with this column/row
		NoResize   = 0x10,  // can't resize this column/row
		NoEdit     = 0x20,  // can't edit this column/row
		Merge      = 0x40,  // turn on merging for this row/col
		Node       = 0x80,  // this row has children
		/// <summary>
		/// Set on the node row whose children are hidden, not on the children.
		/// </summary>
		Collapsed  = 0x100, // this row's children are hidden
		/// <summary>
		/// Set on rows hidden because a parent node is collapsed. It is kept apart from Invisible
		/// so that expanding the parent does not show rows that were hidden on purpose.
		/// </summary>
		IsCollapsed = 0x200,// the row is hidden because it is an invisible node.
		New        = 0x400, // this is a new row or column
		Footer     = 0x800, // this is a footer row or column.
        /// <summary>
        /// 0x1000 is the highest flag used. Later flags can go up to 0x4000, because 0x8000 is the
        /// sign bit of a short.
        /// </summary>
        GroupHeader= 0x1000,// for subtotal column header
        Subtotal = 0x2000, // subtotal row
        WasAdded = 0x4000, // row added through the new-row template
    }
}
