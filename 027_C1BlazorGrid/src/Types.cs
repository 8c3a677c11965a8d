using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace C1.Blazor.Grid
{
    // Represents a zoom scale change mode.
    public enum GridZoomMode
    {
        // Zoom scale changes are disallowed.
        Disabled,

        // Zoom scale changes are allowed.
        Enabled,
    }

    // Represents the grid control auto size mode.
    public enum GridScaleMode
    {
        // No scaling is performed.
        ActualSize,

        // Grid is scaled to fit whole width.
        PageWidth,

        // Grid is scaled to fit entire content.
        SinglePage,

        // Does not scale, but automatically horizontally scrolls active selected cell to center of visible area.
        Selection,
    }

    // Represents the cell mouse over mode.
    public enum GridMouseOverMode
    {
        // Nothing is highlighted when hovering mouse over grid cells.
        None,

        // Selected cell range is highlighted on mouse hover.
        Selection,

        // Cell is highlighted on mouse hover.
        Cell,

        // Cell's row is highlighted on mouse hover.
        Row,

        // Cell's column is highlighted on mouse hover.
        Column,
    }

    // Represents grid cells selection mode.
    public enum GridSelectionMode
    {
        // No appearance or allow selection.
        None,

        // Single cell selection. No selection range.
        Cell,

        // Selected cells range allowed.
        CellRange,

        // Single row selection allowed.
        Row,

        // Multiple contiguous rows selection allowed.
        RowRange,

        // Single column selection allowed.
        Column,

        // Multiple contiguous columns selection allowed.
        ColumnRange,

        // Names of the newer FlexGrid layer (216): ListBox selects rows as RowRange, MultiRange cells as CellRange.
        ListBox = RowRange,
        MultiRange = CellRange,
    }

    // Represents grid lines visibility.
    [Flags]
    public enum GridLinesVisibility
    {
        // Grid lines are not visible.
        None = 0,

        // Horizontal grid lines are visible.
        Horizontal = 1,

        // Vertical grid lines are visible.
        Vertical = 2,

        // Grid lines are all visible.
        All = Horizontal | Vertical,

        // The name the newer FlexGrid layer (216) uses for All.
        Both = All
    }

    // Represents rows or columns size mode.
    public enum GridUnitType
    {
        // Size is specified as a value in absolute units in CSS pixels.
        Absolute,

        // Size is specified in relative units.
        // The available space is proportionally distributed between rows or columns.
        Star,

        // Size is not set (see GridLengthEx.IsDefault).
        Auto
    }

    // Determines whether the column allows resizing.
    public enum GridAllowResizing
    {
        // Columns resizing is not allowed.
        None = 0,

        // Allows columns resize.
        Columns = 1,

        // Allows rows resize.
        Rows = 2,

        // Allows rows and columns resize.
        Both = Columns | Rows
    }

    // Determines whether the column allows dragging.
    public enum GridAllowDragging
    {
        // Columns cannot be dragged.
        None = 0,

        // Columns can be dragged.
        Columns = 1,

        // Rows can be dragged.
        Rows = 2,

        // Both columns and rows can be dragged.
        Both = Columns | Rows
    }

    // Represents the logical action performed when Enter key is pressed.
    public enum GridEnterAction
    {
        // Nothing is performed.
        None,

        // Focuses on a cell directly below.
        MoveDown
    }
    // Represents the logical action performed when Tab key is pressed.
    public enum GridTabAction
    {
        // Nothing is performed.
        None,

        // Focuses consequently on every cell within the current selection range.
        Cycle
    }

    // Represents cell selection state.
    public enum GridSelectedState
    {
        // Not selected.
        None,

        // Selected.
        Selected
    }

    // Describes the notification that a grid control adapter change has occurred.
    public enum GridControlAdapterNotifyChangeAction
    {
        // An item is added.
        Add,

        // An item is removed.
        Remove,

        // An item is replaced.
        Replace,

        // An item is moved within the collection.
        Move,

        // A rows or columns sizes collection cleared.
        Reset,

        // A visibility of item is changed.
        Visibility,

        // A dimension of item is changed.
        Dimension
    }
}
