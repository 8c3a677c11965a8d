using C1.WinUI.Core;
using Microsoft.UI.Xaml;
using System;
using System.Reflection;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Provides data for the <see cref="C1GridControl.AutoGeneratingColumn"/> event.
    /// </summary>
    public class GridAutoGeneratingColumnEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridAutoGeneratingColumnEventArgs"/> class.
        /// </summary>
        /// <param name="property">
        /// The property the column is being generated for.
        /// </param>
        /// <param name="column">
        /// The column being generated.
        /// </param>
        public GridAutoGeneratingColumnEventArgs(PropertyInfo property, GridColumn column) : base(true)
        {
            Property = property;
            Column = column;
        }

        /// <summary>
        /// Gets the <see cref="PropertyInfo"/> object that represents the property of the collection class that the column is being generate for.
        /// </summary>
        public PropertyInfo Property { get; private set; }

        /// <summary>
        /// Gets or sets the column being generated.
        /// </summary>
        public GridColumn Column { get; set; }
    }

    /// <summary>
    /// Provides data for the <see cref="C1GridControl.CellEditEnding"/> or <see cref="C1GridControl.CellEditEnded"/> events.
    /// </summary>
    public class GridCellEditEventArgs : GridCellRangeEventArgs
    {
        /// <summary>
        /// Editor and CancelEdits default to no editor and keeping the edits, so callers that pass
        /// neither report a committed edit with no editing element.
        /// </summary>
        internal GridCellEditEventArgs(bool cancellable, GridCellType cellType, GridCellRange range, FrameworkElement editor = null, bool cancelEdits = false) : base(cancellable, cellType, range)
        {
            Editor = editor;
            CancelEdits = cancelEdits;
        }

        /// <summary>
        /// Gets a value indicating whether the cell's edits are being canceled.
        /// </summary>
        public bool CancelEdits { get; private set; }

        /// <summary>
        /// Gets or sets the editing element of the cell, if any.
        /// </summary>
        public FrameworkElement Editor { get; internal set; }
    }

    /// <summary>
    /// Provides data for the events that occur when a cell's range changes.
    /// </summary>
    public class GridCellRangeEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Whether the event can be cancelled is fixed when it is raised and passed to the base
        /// class.
        /// </summary>
        internal GridCellRangeEventArgs(bool cancellable, GridCellType cellType, GridCellRange range) : base(cancellable)
        {
            CellType = cellType;
            CellRange = range;
        }

        /// <summary>
        /// Gets the type of cell.
        /// </summary>
        public GridCellType CellType { get; private set; }

        /// <summary>
        /// Gets the cell range that changes.
        /// </summary>
        public GridCellRange CellRange { get; private set; }
    }

    /// <summary>
    /// Provides data for events that occur in the <see cref="C1GridControl"/> input module.
    /// </summary>
    public class GridInputEventArgs: GridCellRangeEventArgs
    {
        /// <summary>
        /// The original tap event is kept so handlers can inspect the gesture behind the cell
        /// range.
        /// </summary>
        internal GridInputEventArgs(bool cancelable, GridCellType cellType, GridCellRange range, C1TappedEventArgs e) : base(cancelable, cellType, range)
        {
            Event = e;
        }

        /// <summary>
        /// Gets the tap gesture event.
        /// </summary>
        public C1TappedEventArgs Event { get; private set; }
    }

    /// <summary>
    /// Provides data for the events that occur when the grid outline level changes.
    /// </summary>
    public class GridOutlineEventArgs : EventArgs
    {
        /// <summary>
        /// Level is the outline level at the time of the change.
        /// </summary>
        internal GridOutlineEventArgs(int level)
        {
            Level = level;
        }

        /// <summary>
        /// Gets the current outline level.
        /// </summary>
        public int Level { get; private set; }
    }

    /// <summary>
    /// Provides data for the <see cref="C1GridControl.GridOpeningMenu"/> event.
    /// </summary>
    public class GridSelectionMenuEventArgs : GridCellRangeEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridSelectionMenuEventArgs"/> class.
        /// </summary>
        /// <param name="menu">
        /// The <see cref="GridSelectionMenu"/> to populate.
        /// </param>
        /// <param name="cellType">
        /// The <see cref="GridCellType"/> that will display the menu.
        /// </param>
        /// <param name="range">
        /// The <see cref="GridCellRange"/> that will display the menu.
        /// </param>
        public GridSelectionMenuEventArgs(GridSelectionMenu menu, GridCellType cellType, GridCellRange range) : base(false, cellType, range)
        {
            Menu = menu;
        }

        /// <summary>
        /// The menu that will be displayed.
        /// </summary>
        public GridSelectionMenu Menu { get; private set; }
    }
}
