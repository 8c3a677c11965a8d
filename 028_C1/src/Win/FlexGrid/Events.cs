using System;
using System.Windows.Forms;
using C1.Win.FlexGrid.Util.Styles;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Provides data for the <see cref="C1FlexGridBase.BeforeMouseDown"/> event.
	/// </summary>
	public class BeforeMouseDownEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BeforeMouseDownEventArgs"/> class.
		/// </summary>
		/// <param name="e">The original event data.</param>
		public BeforeMouseDownEventArgs(MouseEventArgs e)
		{
			// Copies the fields, since MouseEventArgs is read-only and this event adds a settable
			// Cancel.
			this.Button = e.Button;
			this.Clicks = e.Clicks;
			this.X = e.X;
			this.Y = e.Y;
			this.Delta = e.Delta;
			this.Cancel = false;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BeforeMouseDownEventArgs"/> class.
		/// </summary>
		/// <param name="view">Grid control.</param>
		/// <param name="buttons">One of the System.Windows.Forms.MouseButtons values that indicates which mouse button was pressed.</param>
		/// <param name="clicks">The number of times a mouse button was pressed.</param>
		public BeforeMouseDownEventArgs(C1FlexGridBase view, MouseButtons buttons, int clicks)
		{
			this.Button = buttons;
			this.Clicks = clicks;
			// With no mouse event available, the position is read from the current cursor, and
			// Delta stays 0.
			var pt = view.PointToClient(Control.MousePosition);
			this.X = pt.X;
			this.Y = pt.Y;
			this.Delta = 0;
			this.Cancel = false;
		}

		/// <summary>
		/// Gets a value indicating which mouse button was pressed.
		/// </summary>
		public MouseButtons Button { get; private set; }

		/// <summary>
		/// Gets the number of times the mouse button was pressed and released.
		/// </summary>
		public int Clicks { get; private set; }

		/// <summary>
		/// Gets the x-coordinate of a mouse click, in pixels.
		/// </summary>
		public int X { get; private set; }

		/// <summary>
		/// Gets the y-coordinate of a mouse click, in pixels.
		/// </summary>
		public int Y { get; private set; }

		/// <summary>
		/// Gets a signed count of the number of detents the mouse wheel has rotated.
		/// </summary>
		public int Delta { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whther the MouseDown event should be cancelled.
		/// </summary>
		public bool Cancel { get; set; } 
	}

	/// <summary>
	/// Provides data the <see cref="C1FlexGridBase.DragRowCol"/> and <see cref="C1FlexGridBase.DropRowCol"/> events.
	/// </summary>
	public class DragRowColEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DragRowColEventArgs"/> class.
		/// </summary>
		/// <param name="row">Row that is currently being dragged.</param>
		/// <param name="col">Column that is currently being dragged.</param>
		/// <param name="position">Final position of the dragged row or column.</param>
		public DragRowColEventArgs(int row, int col, int position)
		{
			this.Row = row;
			this.Col = col;
			this.Position = position;
			this.Cancel = false;
		}

		/// <summary>
		/// Gets the index of the row that is currently being dragged.
		/// </summary>
		public int Row { get; private set; }

		/// <summary>
		/// Gets the index of the column that is currently being dragged.
		/// </summary>
		public int Col {get; private set;}

		/// <summary>
		/// Gets the index of the row or column position.
		/// </summary>
		public int Position { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether the user may drop the row or the column.
		/// </summary>
		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Provides data for the <see cref="C1FlexGridBase.AfterUserSort"/> and <see cref="C1FlexGridBase.BeforeUserSort"/> events.
	/// </summary>
	public class SortColEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SortColEventArgs"/> class.
		/// </summary>
		/// <param name="col">Column that is intended to be sorted</param>
		/// <param name="order">Sort order.</param>
		public SortColEventArgs(int col, SortFlags order)
		{
			Col = col;
			Order = order;
			// By default the grid sorts itself, and no custom sorting is assumed.
			Cancel = Handled = false;
		}

		/// <summary>
		/// Gets the index of the column to be sorted.
		/// </summary>
		public int Col { get; private set; }

		/// <summary>
		/// Gets or sets the sort order.
		/// </summary>
		public SortFlags Order { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whethere the default sort should be performed.
		/// </summary>
		/// <seealso cref="C1FlexGridBase.AllowSorting"/>
		public bool Cancel { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to use user-defined sorting.
		/// </summary>
		public bool Handled { get; set; }
	}

	/// <summary>
	/// Provides data for events that are raised after a change in the grid.
	/// </summary>
	public class RowColEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RowColEventArgs"/> class.
		/// </summary>
		/// <param name="row">Row index of the changed cell.</param>
		/// <param name="col">Column index of the changed cell.</param>
		public RowColEventArgs(int row, int col)
		{
			this.Row = row;
			this.Col = col;
			this.Cancel = false;
		}

		/// <summary>
		/// Gets the row index of the changed cell.
		/// </summary>
		public int Row { get; private set; }

		/// <summary>
		/// Gets the column index of the changed cell.
		/// </summary>
		public int Col { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether the changes should be cancelled.
		/// </summary>
		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Provides data for events that are raised when the selection is to be changed.
	/// </summary>
	public class RangeEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RangeEventArgs"/> class.
		/// </summary>
		/// <param name="rgOld">Old selection range.</param>
		/// <param name="rgNew">New selection range.</param>
		public RangeEventArgs(CellRange rgOld, CellRange rgNew)
		{
			OldRange = rgOld;
			NewRange = rgNew;
			Cancel = false;
		}

		/// <summary>
		/// Gets the old selection range.
		/// </summary>
		public CellRange OldRange { get; private set; }

		/// <summary>
		/// Gets the new selection range.
		/// </summary>
		public CellRange NewRange { get; private set; }
		
		/// <summary>
		/// Gets or sets a value indicating whether the change should be cancelled.
		/// </summary>
		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Provides data for the <see cref="C1FlexGridBase.ShowToolTip"/> event.
	/// </summary>
	public class ToolTipEventArgs : RowColEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ToolTipEventArgs"/> class.
		/// </summary>
		/// <param name="row">Row index of the cell.</param>
		/// <param name="col">Column index of the cell.</param>
		/// <param name="toolTipText">The tool tip text.</param>
		public ToolTipEventArgs(int row, int col, string toolTipText) : base(row, col)
		{
			ToolTipText = toolTipText;
		}

		/// <summary>
		/// Gets or sets the tool tip text.
		/// </summary>
		public string ToolTipText { get; set; }
	}

	/// <summary>
	/// Provides data for events raised for keyboard actions in edit window (see <see cref="C1FlexGridBase.InspectKeyDown"/>, 
	/// <see cref="C1FlexGridBase.InspectKeyPressEdit"/>, <see cref="C1FlexGridBase.InspectKeyUp"/> events).
	/// </summary>
	public class KeyEditEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="KeyEditEventArgs"/> class.
		/// </summary>
		/// <param name="row">Row index of the current cell.</param>
		/// <param name="col">Column index of the current cell.</param>
		/// <param name="e">Input key.</param>
		public KeyEditEventArgs(int row, int col, KeyEventArgs e)
		{
			this.Row = row;
			this.Col = col;
			this.Alt = e.Alt;
			this.Shift = e.Shift;
			this.Control = e.Control;
			this.KeyCode = e.KeyCode;
			this.KeyData = e.KeyData;
			this.KeyValue = e.KeyValue;
			this.Modifiers = e.Modifiers;
			this.Handled = false;
		}

		/// <summary>
		/// Gets the row index of the current cell.
		/// </summary>
		public int Row { get; private set; }
		/// <summary>
		/// Gets the column index of the current cell.
		/// </summary>
		public int Col { get; private set; }
		/// <summary>
		/// Gets an integer representation of the input key code.
		/// </summary>
		public int KeyValue { get; private set; }
		/// <summary>
		/// Gets a <see cref="Keys"/> representation of the input key code.
		/// </summary>
		public Keys KeyCode { get; private set; }
		/// <summary>
		/// Gets a <see cref="Keys"/> representation of the input key code as well as modifier keys.
		/// </summary>
		public Keys KeyData { get; private set; }
		/// <summary>
		/// Gets a <see cref="Keys"/> representation of any modifier keys that were pressed.
		/// </summary>
		public Keys Modifiers { get; private set; }
		/// <summary>
		/// Gets a value that indicates whether the ALT key was pressed.
		/// </summary>
		public bool Alt { get; private set; }
		/// <summary>
		/// Gets a value that indicates whether the CTRL key was pressed.
		/// </summary>
		public bool Control { get; private set; }
		/// <summary>
		/// Gets a value that indicates whether the SHIFT key was pressed.
		/// </summary>
		public bool Shift { get; private set; }
		/// <summary>
		/// Gets or sets a value that indicates whether an event handler handled the event.
		/// </summary>
		public bool Handled { get; set; }
	}

	/// <summary>
	/// Provides data for the <see cref="C1FlexGridBase.AfterInspectKeyPress"/> event.
	/// </summary>
	public class KeyPressEditEventArgs : EventArgs
	{
		/// <summary>
		/// Read-only fields; only Handled can be changed by handlers.
		/// </summary>
		private int _row, _col;
		private char _keyChar;

		/// <summary>
		/// Row of the cell where KeyPress occured.
		/// </summary>
		public int Row
		{
			get
			{
				return _row;
			}
		}

		/// <summary>
		/// Column of the cell where KeyPress occured.
		/// </summary>
		public int Col
		{
			get
			{
				return _col;
			}
		}

		/// <summary>
		/// Character corresponding to the key pressed.
		/// </summary>
		public char KeyChar
		{
			get
			{
				return _keyChar;
			}
		}

		/// <summary>
		/// Whether this event was handled.
		/// </summary>
		public bool Handled
		{
			get;
			set;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="KeyPressEditEventArgs"/> class.
		/// </summary>
		/// <param name="row">Row where keypress occured.</param>
		/// <param name="col">Column where keypress occured.</param>
		/// <param name="key">Last key pressed.</param>
        public KeyPressEditEventArgs(int row, int col, char key) 
        {
            _row = row;
            _col = col;
            _keyChar = key;
            Handled = false;
        }
	}

	/// <summary>
	/// Provides data for the <see cref="C1FlexGridBase.ValidateEdit"/> event.
	/// </summary>
	public class ValidateEditEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ValidateEditEventArgs"/> class.
		/// </summary>
		/// <param name="row">Row index of the current cell.</param>
		/// <param name="col">Column index of the current cell.</param>
		/// <param name="check">Value of the checkbox if the editor in the current cell is a checkbox, otherwise CheckEnum.None</param>
		public ValidateEditEventArgs(int row, int col, CheckEnum check)
		{
			this.Row = row;
			this.Col = col;
			this.Checkbox = check;
			this.Cancel = false;
		}

		/// <summary>
		/// Gets the row index of the current cell.
		/// </summary>
		public int Row { get; private set; }

		/// <summary>
		/// Gets the column index of the current cell.
		/// </summary>
		public int Col { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the editor in the current cell is a checkbox.
		/// </summary>
		public CheckEnum Checkbox { get; private set;}

		/// <summary>
		/// Gets or sets a value indicating whether the validating procedure should be cancelled.
		/// </summary>
		/// <remarks>
		/// Normally, when user hits Esc when editing a cell, the editor closes with no
		/// change to the grid, or the <see cref="C1FlexGridBase.ValidateEdit"/> event
		/// occurs and your event handler gets a change to accept the change or cancel it,
		/// setting cancel to true to refuse and forces the editor to stay open. When you
		/// handle this situation, you may want the Esc character to exit the editor without
		/// any event. Therefore when the user hits Esc while editing, the full editor value is compared 
		/// to the text that was already in the cell (that (string)comparison is case sensitive). If both 
		/// strings are identical <see cref="C1FlexGridBase.ValidateEdit"/> won't occur.
		/// </remarks>
		public bool Cancel { get; set; }

		/// <summary>
		/// Gets or sets a value indicating reason of validation failure.
		/// </summary>
		public EditorValidationFailedReason FailedReason { get; set; }
	}

	/// <summary>
	/// Provides data for the <see cref="C1FlexGridBase.Error"/> event.
	/// </summary>
	public class GridErrorEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GridErrorEventArgs"/> class.
		/// </summary>
		/// <param name="row">Row index of the cell where exception happened.</param>
		/// <param name="col">Column index of the cell where exception happened.</param>
		/// <param name="exception">Thrown exception.</param>
		/// <param name="handled">A value indicating whether the exception has been handled.</param>
		public GridErrorEventArgs(int row, int col, Exception exception, bool handled)
		{
			this.Row = row;
			this.Col = col;
			this.Exception = exception;
			this.Handled = handled;
		}

		/// <summary>
		/// Gets the row index of the cell where exception happened.
		/// </summary>
		public int Row { get; private set;}

		/// <summary>
		/// Gets the column index of the cell where exception happened.
		/// </summary>
		public int Col { get; private set; }

		/// <summary>
		/// Gets the thrown exception.
		/// </summary>
		public Exception Exception { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether the exception has been handled.
		/// </summary>
		public bool Handled { get; set; }
	}

	/// <summary>
	/// Provides data for the <see cref="C1FlexGridBase.GetErrorInfo"/> event.
	/// </summary>
	public class GetErrorInfoEventArgs : EventArgs 
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GetErrorInfoEventArgs"/> class.
		/// </summary>
		/// <param name="row">Row index of cell.</param>
		/// <param name="col">Column index of cell.</param>
		public GetErrorInfoEventArgs(int row, int col)
		{
			this.Row = row;
			this.Col = col;
			// Starts empty rather than null, so callers can test the length directly.
			this.ErrorText = string.Empty;
		}

		/// <summary>
		/// Gets the row index of the cell.
		/// </summary>
		public int Row { get; private set; }

		/// <summary>
		/// Gets the column index of the cell.
		/// </summary>
		public int Col { get; private set; }

		/// <summary>
		/// Gets or sets the error text.
		/// </summary>
		public string ErrorText { get; set; }
	}
}
