/*
 * Runs in-cell editing for the grid. GetEditorType chooses an editor kind for a cell: a custom
 * control, checkbox, toggle text, popup, pop-edit, numeric box, combo, date picker or text box.
 * StartEditing either handles a click or key directly (checks, toggles, popup buttons) or creates
 * or reuses a control; ActivateEditor then wraps it in a C1EmbeddedEditor, initializes it from the
 * cell style, hooks its key and focus events, shows it and replays the key or click that started
 * editing. FinishEditing validates, reads the value, unhooks, hides the control and writes the
 * value back. A non-null _editor marks an open edit session, and both _editor and _ieditor are
 * cleared when it closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using C1.Util.Win;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Holds the editing state for one grid. Built-in editor controls are created lazily, reused
	/// for every later edit and disposed with the handler.
	/// </summary>
	internal class GridEditHandler : IDisposable
	{
		/// <summary>
		/// Guards against running Dispose more than once.
		/// </summary>
		private bool _disposed;
		internal C1FlexGridBase _view;
		/// <summary>
		/// Cell being edited. StartEditing sets it before any checks, and every later handler and
		/// event reads it.
		/// </summary>
		private int _row, _col;
		/// <summary>
		/// Event args for the edited cell. They are reused for OnStartEditInternal, OnSetupEditor,
		/// OnAfterEdit and OnLeaveEdit, and their Cancel flag is read after OnStartEditInternal.
		/// </summary>
		internal RowColEventArgs _args;
		/// <summary>
		/// Result of GetEditorType for the current cell. It selects the branch in HandleBuiltIn and
		/// CreateBuiltInEditor.
		/// </summary>
		internal EditorTypeEnum _editorType;
		/// <summary>
		/// FinishEditing clears this flag on entry and sets it only when OnValidateEdit rejects the
		/// value.
		/// </summary>
		internal bool _validateFailed; // when true - we tried to save bad data - losing focus from editor should restore it
		internal EditFlags _options;

		/// <summary>
		/// Cached built-in controls. CreateBuiltInEditor creates each on first use and reassigns it
		/// to _editor on later edits.
		/// </summary>
		internal GridEditorTextBox _textBox;
		internal GridEditorComboBox _comboBox;
		internal GridEditorDatePicker _datePicker;
		internal GridEditorNumericTextBox _numericTextBox;
		/// <summary>
		/// Active editor control. While it is non-null, StartEditing refuses to open another
		/// editor.
		/// </summary>
		internal Control _editor;
		/// <summary>
		/// Set when a KeyDown closed the editor, so the KeyPress that follows is swallowed.
		/// </summary>
		internal bool _editKeyHandled;
		/// <summary>
		/// When true, key-driven finishing runs on KeyUp instead of KeyDown.
		/// </summary>
		internal bool _escPassThrough;
		/// <summary>
		/// True only while FinishEditingByKeyEvent calls FinishEditing with an editor present;
		/// reset afterwards.
		/// </summary>
		internal bool _startEditAfterMovingSelection;

		// solution for task #80324
		private ImeMode _editorImeMode;

        //Embedded Editor
        internal IEmbeddedEditor _ieditor;

        internal GridEditHandler(C1FlexGridBase view)
		{
			_view = view;
			_options = EditFlags.All;
		}

		/// <summary>
		/// Finalizer path only marks the handler disposed; the cached controls are released only
		/// through Dispose().
		/// </summary>
		~GridEditHandler()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Standard dispose pattern: managed controls are disposed only when called from Dispose(),
		/// and _disposed makes repeat calls no-ops.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (_disposed)
				return;
			if (disposing)
			{
				// Release Managed Resources
				if (_textBox != null) _textBox.Dispose();
				if (_comboBox != null) _comboBox.Dispose();
				if (_datePicker != null) _datePicker.Dispose();
				if (_numericTextBox != null) _numericTextBox.Dispose();
			}
			_disposed = true;
		}

		internal Control Editor
		{
			get { return _editor; }
			set
			{
				if (value != _editor)
				{
					_editor = value;
				}
			}
		}

		internal int Row
		{
			get { return _row; }
		}

		internal int Col
		{
			get { return _col; }
		}

		#region Public Methods

		/// <summary>
		/// Opens an editor on a cell. Returns true if a control is active afterwards, or if a
		/// built-in handler (checkbox, toggle text, popup button) consumed the input without
		/// showing a control. key '\0' means a mouse start; force bypasses CanStartEdit. Returns
		/// false right away if an editor is already open.
		/// </summary>
		internal bool StartEditing(int row, int col, char key, bool force, Point ptMouse, bool dblClick)
		{
			_editKeyHandled = false;
			if (_editor != null)
				return false;
			_row = row;
			_col = col;
			_args = new RowColEventArgs(row, col);

			bool allow = _view.CanStartEdit(row, col);
			if (!force && !allow)
			{
				_editor = null;
                _ieditor = null;
                return false;
			}

			// built-in editors
			_editorType = GetEditorType(row, col);
			string cm, cmColumn, cmRow;
			// A single mouse click on a non-checkbox cell starts editing only on the drop-down
			// button area. For example, a content rect at X=10 that is 80 wide, with a 17-pixel
			// scroll bar, gives a button from X=73 to X=90; a click at X=50 returns false.
			if (key == '\0' && !dblClick && _editorType != EditorTypeEnum.Checkbox)
			{
				var rcEdit = _view.GetCellRectDisplay(row, col);
				rcEdit = GetButtonRect(rcEdit);
				if (!rcEdit.Contains(ptMouse))
					return false;
			}

			// Repaints the cell when its column never shows buttons.
			if (_view.Cols[col].GetShowButtons() == ShowButtonsEnum.Never)
				_view.Invalidate(row, col);

			// this is also done in OnStartEditing
			if (_editorType != EditorTypeEnum.Checkbox)
			{
				// select cell for editing
				CellRange sel = _view.Selection;
				// If the cell is outside the selection, it is selected. On a C1FlexGrid, a merged
				// range that already overlaps the selection keeps the selection unchanged.
				if (!sel.Contains(row, col))
				{
				    if (_view is C1FlexGrid flex)
				    {
				        var mr = flex.GetMergedRange(row, col);
                        if (!mr.Intersects(_view.Selection))
							_view.Select(row, col);
				    }
                    else
                        _view.Select(row, col);
				}
			}

			// Selecting can trigger leave-cell logic, so validity is checked again before going
			// on.
			if (!_view.IsCellValid(row, col))
				return false;

			// Popups are not scrolled into view; every other editor type makes its cell visible.
			if (_editorType != EditorTypeEnum.PopUp)
				_view.ShowCell(row, col);

			// create the editor instance
			if (_editor == null)
				_editor = GetCellEditor(row, col);
			// No custom control: AddNewHandler is activated, then the built-in handlers get the
			// input. If they consume it, the method returns true with _editor still null.
			if (_editor == null)
			{
				// start embedded editing
				if (!_view.AddNewHandler.ActivateEditor(row, col))
				{
					_editor = null;
					return false;
				}
				try
				{
					if (HandleBuiltIn(key, ptMouse, dblClick))
					{
						_view.AddNewHandler.SetDataEdit(row, col);
						return true;
					}
				}
				catch
				{
					// leave editing if validation fails in OnLeaveCell (178608)
					if (!_view.IsCellValid(row, col))
						return false;
					// Exceptions are swallowed only when the cell has become invalid; otherwise
					// they are rethrown.
					throw;
				}
			}
			if (_editor == null)
			{
				if (!CreateBuiltInEditor())
					return false;
			}
			// ComboList values are captured before OnStartEditInternal so that changes made by the
			// host can be detected below.
			cm = _view.ComboList;
			cmColumn = _view.Cols[col].ComboList;
			cmRow = _view.Rows[row].ComboList;
			_view.OnStartEditInternal(_args);

			// built-in start editing (for editing features)
			if (_args.Cancel || _editor == null)
			{
				_editor = null;
				return false;
			}

			// 73098: OnStartEditInternal might change the ComboList, which we cache in GetEditorType.
			// so we need to update _editorType (only ToggleText is compatible with ComboList)
			if (_editor is GridEditorTextBox)
				if (cm != _view.ComboList || cmColumn != _view.Cols[col].ComboList || cmRow != _view.Rows[row].ComboList)
				{
					_editorType = GetEditorType(row, col);
					CreateBuiltInEditor();
				}

			// ActivateEditor can clear _editor (host cancel in OnSetupEditor, or finishing on a
			// cycle double click), so the result is read afterwards.
			ActivateEditor(key, ptMouse, dblClick);
			return _editor != null;
		}

		/// <summary>
		/// Closes the editor and commits or discards its value. Returns false when validation fails
		/// or the editor keeps focus, so editing stays open. Returns true when nothing was open,
		/// the grid is gone, AddNewHandler asks to keep editing, or the edit was closed. Validation
		/// runs before the value is read, and the data is written only after the control is hidden.
		/// </summary>
		internal bool FinishEditing(bool cancel)
		{
			if (_view == null || _view.IsDisposed || _view.AddNewHandler == null || _view.GridModel == null)
				return true;
			// While AddNewHandler asks to keep editing, success is reported without closing
			// anything.
			if (_view.AddNewHandler._keepEditing) // 73639
				return true;
			_validateFailed = false;
			if (_editor == null)
				return true;

			// A cell that is no longer a valid row and column can only be canceled.
			if (_view.GridModel.IsBadRowCol(_row, _col))
				cancel = true;
            
            if (!cancel)
			{
                bool isValid = _ieditor != null ? _ieditor.IsValueValid() : true;
				// OnValidateEdit returning true means the value was rejected: the cell is shown,
				// _validateFailed is set and the editor stays open.
				if (_view.OnValidateEdit(_row, _col, isValid))
				{
					_view.ShowCell(_row, _col);
					_validateFailed = true;
					return false;
				}
			}

			if (_editor == null)
				return true; // canceled from handler

            object val = null;

            // Without an embedded-editor wrapper there is no value to save, so the edit is treated
            // as canceled.
            if (_ieditor == null)
				cancel = true;
			else
                val = _ieditor.GetValue();

            // Handlers are removed before focus moves to the grid so that Editor_Leave does not
            // call FinishEditing again.
            HookupEventHandlers(false);
			if (_editor != null)
			{
				_editor.Capture = false;
				if (_editor.ContainsFocus)
				{
					_view.Focus();
					// These two control types are read again after the focus change, so the saved
					// value is what the control holds once it has lost focus.
					if (_editor is DateTimePicker || _editor is NumericUpDown)
						val = _ieditor.GetValue();
				}
			}
			// If the control still has focus after focusing the grid, the handlers are restored
			// and the edit stays open.
			if (_editor != null && _editor.ContainsFocus)
			{
				HookupEventHandlers(true);
				return false; // editor still has the focus: abort
			}

			if (_editor != null)
			{
				_editor.Visible = false;
				// Restores the ImeMode saved in ActivateEditor.
				_editor.ImeMode = _editorImeMode;
			}
			_editor = null;
            _ieditor = null;

			// AfterEdit fires only when the edit was not canceled and SetDataEdit accepts the
			// value; otherwise LeaveEdit fires.
			if (!cancel && _view.SetDataEdit(_row, _col, val, true))
			{
				// fire AfterEdit *before* sending the data to to the underlying source (114913)
				_view.AddNewHandler.SetDataEdit(_row, _col);
				_view.OnAfterEdit(_args);
			}
			else
				_view.OnLeaveEdit(_args);
			if (_view.GridModel == null) // removed from the grid? bail now... (142536)
				return false;
			_view.AddNewHandler.FinishEditing(cancel);
			// When the grid itself no longer has focus, a data-bound source is told that focus was
			// lost.
			if (!_view.Focused)
			{
				if (_view.GridModel.IsDataBound())
					_view.GridModel.DataSource.OnLostFocus();
			}
			return true;
		}

		/// <summary>
		/// Opens an editor on the cursor cell without user input, unless editing is off, the grid
		/// lacks focus, the cell is fixed, a mouse operation is in progress, or the row is new or a
		/// node. Text-like editors start with '\r' and drop-down or date editors with ' '. Because
		/// the key is non-zero, the mouse-position check in StartEditing is skipped. Checkbox,
		/// popup and toggle-text cells return false.
		/// </summary>
		internal bool EnsureEditorActive()
		{
			if (!_view.AllowEditing || !_view.Focused ||
				!_view.Selection.IsValid || _view.IsCellFixed(_view.Row, _view.Col) ||
				_view.GetEditOption(EditFlags.EditOnRequest))
				return false;
			switch (_view.MouseState)
			{
				case MouseStateEnum.Resizing:
				case MouseStateEnum.Freezing:
				case MouseStateEnum.PreDragging:
				case MouseStateEnum.Dragging:
				case MouseStateEnum.SelectingRows:
					return false;
			}
			int row = _view.Row, col = _view.Col;
			if (!_view.CanStartEdit(row, col))
				return false;
			if (_view.Rows[row].IsNew) // don't start editing the new row, it is confusing (136128)
				return false;
			if (_view.Rows[row].IsNode)
				return false;

			switch (GetEditorType(row, col))
			{
				case EditorTypeEnum.TextBox:
				case EditorTypeEnum.NumericTextBox:
				case EditorTypeEnum.NumericTextBoxNullable:
				case EditorTypeEnum.PopEdit:
					return StartEditing(row, col, '\r', true, Point.Empty, false);
				case EditorTypeEnum.DropDown:
				case EditorTypeEnum.DatePicker:
				case EditorTypeEnum.DatePickerNullable:
					return StartEditing(row, col, ' ', true, Point.Empty, false);
				default:
					return false;
			}
		}

		#endregion

		#region Determining the editor

		internal Control GetCellEditor(int row, int col)
		{
			return _view.GridModel.GetCellEditor(row, col);
		}

		/// <summary>
		/// Picks the editor kind in order of precedence. A custom control maps its UITypeEditor
		/// style. After that come: a check value → Checkbox; combo list "..." → PopUp, "|..." →
		/// PopEdit, any other combo list → DropDown; a data map or enum type → DropDown; a numeric
		/// type with UseNumericEditor → a numeric box; DateTime without an edit mask → a date
		/// picker; bool with a format → ToggleText; anything else → TextBox.
		/// </summary>
		internal EditorTypeEnum GetEditorType(int row, int col)
		{
			Control ctl = GetCellEditor(row, col);
			if (ctl != null)
			{
				C1EmbeddedEditor ccie = new C1EmbeddedEditor(ctl);

				var style = ccie.C1EditorGetStyle();
				switch (style)
				{
					case UITypeEditorEditStyle.DropDown:
						return EditorTypeEnum.DropDown;
					case UITypeEditorEditStyle.Modal:
						return EditorTypeEnum.PopUp;
					default:
						return EditorTypeEnum.TextBox;
				}
			}

			// otherwise select a 'built-in' editor for the cell.
			// is it a checkbox?
			if (_view.GetCellCheck(row, col) != CheckEnum.None)
				return EditorTypeEnum.Checkbox;

			// does it have a combo list?
			string cb = _view.GridModel.GetCellComboList(row, col);
			if (cb != null && cb.Length > 0)
			{
				if (cb == "...")
					return EditorTypeEnum.PopUp;
				if (cb == "|...")
					return EditorTypeEnum.PopEdit;
				return EditorTypeEnum.DropDown;
			}

			// is there a data map?
			object map = _view.GridModel.GetCellDataMap(row, col);
			if (map != null)
				return EditorTypeEnum.DropDown;

			// if it's Enum, it has list of values from Enum members
			Type cdType = _view.GridModel.GetCellDataType(row, col); // we can get the edit mask from the grid itself (133841)
			if ( cdType != null && cdType.IsEnum)
				return EditorTypeEnum.DropDown;

			// if there's a format (as opposed to a style mask), use it for editing (56682)
			string mask = _view.GridModel.GetCellEditMask(row, col);
			// The cell mask falls back to the grid-wide EditMask. The numeric branch ignores the
			// mask, but the date branch is skipped when any mask is present.
			if (string.IsNullOrEmpty(mask))
				mask = _view.EditMask;
			if (C1.Win.FlexGrid.Util.Types.IsNumeric(cdType) && _view.GetEditOption(EditFlags.UseNumericEditor))
			{
				// A bound DataColumn decides nullability before Nullable<T> is checked. For
				// example, an int column whose DataColumn allows DBNull gets
				// NumericTextBoxNullable.
				var dc = _view.Cols[col].GetDataColumn();
				if (dc != null)
				{
					if (!dc.AllowDBNull)
						return EditorTypeEnum.NumericTextBox;
					return EditorTypeEnum.NumericTextBoxNullable;
				}
				if (Nullable.GetUnderlyingType(cdType) != null)
					return EditorTypeEnum.NumericTextBoxNullable;
				return EditorTypeEnum.NumericTextBox;
			}

			// for dates, try to use the widget, unless there's a custom edit mask.
			if (string.IsNullOrEmpty(mask))
			{
				if (cdType == typeof(DateTime))
				{
					var col2 = _view.Cols[col];
					var dc = col2.GetDataColumn();
					// A non-nullable picker is used when the grid is bound or the column forbids
					// null, and no bound DataColumn allows DBNull. An unbound column with
					// AllowNull true falls through to DatePickerNullable.
					if (_view.GridModel.IsDataBound() || !col2.AllowNull)
					{
						if (dc == null || !dc.AllowDBNull)
							return EditorTypeEnum.DatePicker;
					}
					return EditorTypeEnum.DatePickerNullable;
				}
				if (cdType == typeof(DateTime?))
					return EditorTypeEnum.DatePickerNullable;

			}

			// for booleans, is there a text-form?
			if (cdType == typeof(bool))
			{
				if (!string.IsNullOrEmpty(_view.GridModel.GetCellFormat(row, col)))
					return EditorTypeEnum.ToggleText;
			}

			// default textbox handle everything else
			return EditorTypeEnum.TextBox;
		}

		#endregion

		#region Editor size/position methods

		// return the rectangle of a drop-down button, whose right edge flushes with the
		// clipping rectangle and has the width of a standard scroll bar.
		internal Rectangle GetButtonRect(Rectangle rc, C1.Win.FlexGrid.Util.Styles.Style s)
		{
			// Returns a rectangle with the scroll-bar width, taken from the style's content area.
			// In left-to-right layout it sits at the right edge; in RTL it keeps the content's
			// left X. A content area narrower than the scroll bar, or under 5 pixels high, yields
			// Rectangle.Empty, so no point hits it.
			rc = s.GetContentRectangle(rc);

			int bw = SystemInformation.VerticalScrollBarWidth;
			if (rc.Width < bw || rc.Height < 5)
				return Rectangle.Empty;
			if (!_view.Rtl)
				rc.X = rc.Right - bw;
			rc.Width = bw;
			return rc;
		}
		internal Rectangle GetButtonRect(Rectangle rc)
		{
			return GetButtonRect(rc, _view.Styles.Normal._style);
		}
		private Rectangle GetButtonRect(int row, int col)
		{
			return GetButtonRect(_view.GetCellRectDisplay(row, col));
		}

		/// <summary>
		/// Moves the open editor to the cell's current editor rectangle. If the cell no longer
		/// exists (for example, rows were removed), the edit is canceled through the grid instead.
		/// </summary>
		internal void UpdatePosition()
		{
			if (_ieditor != null)
			{
                if (_view.GridModel.IsBadRowCol(_row, _col))
                {
                    _view.FinishEditing(true);
                    return;
                }
                Rectangle rcEditor = _view.GetCellRectEditor(_row, _col);
                _ieditor.UpdateBounds(rcEditor);
            }
		}
		#endregion

		#region Built-In Editors

		// returns true if the key was handled (the editor has been destroyed).
		private bool HandleBuiltIn(char key, Point ptMouse, bool dblClick)
		{
			// Only checkbox, toggle-text and popup cells are handled without a control; every
			// other type returns false so a control is created.
			switch (_editorType)
			{
				case EditorTypeEnum.Checkbox:
					return HandleCheckBox(key, ptMouse, dblClick);
				case EditorTypeEnum.ToggleText:
					return HandleToggleText(key, ptMouse, dblClick);
				case EditorTypeEnum.PopUp:
				case EditorTypeEnum.PopEdit:
					return HandlePopup(key, ptMouse, dblClick);
			}
			return false;
		}

		// Pop-up and pop edit editors must "return false" to edit text directly.
		private bool HandlePopup(char key, Point ptMouse, bool dblClick)
		{
			// if 'key' is not zero, we're dealing with a pop-up only. (poped-edit never receives a key).
			if (key != '\0')
			{
				// Key path. For PopUp, space or Enter raises CellButtonClick and then AfterEdit,
				// and returns true; other keys return false. For PopEdit, a text box is prepared
				// and false is returned, so StartEditing goes on with that control.
				if (_editorType == EditorTypeEnum.PopUp)
				{
					if (key == ' ' || key == '\r')
					{
						_view.Invalidate(_row, _col);
						_view.OnCellButtonClick(_args);
						_view.OnAfterEdit(_args);
						return true;
					}
					return false;
				}
				// else(PopEdit)
				CreateBuiltInEditor();
				return false;
			}

			// start editing after double-click anywhere but on the button
			Rectangle rcEdit = _view.GetCellRectDisplay(_row, _col);
			rcEdit = GetButtonRect(rcEdit);
			bool onButton = rcEdit.Contains(ptMouse);
			if (dblClick)
			{
				if (_editorType == EditorTypeEnum.PopEdit && !onButton)
				{
					CreateBuiltInEditor();
					return false;
				}
				return false;
			}

			// start editing with a single click on the button area
			if (!onButton)
				return false;
			if (!_view.Selection.Contains(_row, _col))
				_view.Select(_row, _col);
			_view.Invalidate(_row, _col);
			_view.OnCellButtonClick(_args);
			return true;
		}

		// boolean 'toggle checkboxes' - clipped editor is the checkbox itself.
		private bool HandleCheckBox(char key, Point ptMouse, bool dblClick)
		{
			// Space or Enter always toggles. A mouse start toggles only on a single click whose
			// hit test lands on the checkbox. Before toggling, the cell is selected unless it is
			// already in the selection, its row is selected, or the click falls inside the cursor
			// cell's rectangle.
			switch (key)
			{
				case ' ':
				case '\r':
					break; // go on
				case '\0':
					// toggle cell and start editing if user clicked the checkbox
					if (dblClick)
						return false;
					if (_view.HitTest(ptMouse.X, ptMouse.Y).Type != HitTestTypeEnum.Checkbox)
						return false;
					if (!_view.IsCellFixed(_row, _col))
					{
						// since we are clicking on checkbox, select the editing cell always
						if (!_view.Selection.Contains(_row, _col) && !_view.Rows[_row].Selected)
						{
							if (!_view.GetCellRectDisplay(_view.Row, _view.Col).Contains(ptMouse))
								_view.Select(_row, _col);
						}
					}
					return ToggleCheck(_row, _col);
				default:
					return false;
			}
			return ToggleCheck(_row, _col);
		}

		// data type must be boolean
		private bool HandleToggleText(char key, Point ptMouse, bool dblClick)
		{
			// Space or Enter toggles; a mouse start toggles only on double click; every other key
			// is ignored.
			switch (key)
			{
				case ' ':
				case '\r':
					break; // go on
				case '\0':
					if (!dblClick) return false;
					break;
				default:
					return false;
			}
			return ToggleText(_row, _col);
		}

		/// <summary>
		/// Sets the check value that GetNextCheckValue returns, either on one cell or, with
		/// MultiCheck, across the selection. Returns whether anything was consumed; a next value of
		/// zero returns false.
		/// </summary>
		private bool ToggleCheck(int row, int col)
		{
			CheckEnum value = _view.GetNextCheckValue(row, col);
			if (value == 0)	// this happens when the user clicks a cell that is not checkable (Grid.vb).
				return false;

			// if 'multi check' is enabled, handle it now
			RowColEventArgs args;
			if (_view.GetEditOption(EditFlags.MultiCheck))
			{
				bool anyChecked = false;
				bool rowSel = _view.SelectionMode == SelectionModeEnum.ListBox;

				// list-box selection: handle this outside the selection code.
				if (rowSel && _view.Rows[row].Selected)
				{
					// ListBox selection on a selected row applies the value, bottom to top, to
					// every selected editable row with a check in this column. Each row gets its
					// own start/validate, CellChecked and AfterEdit. The result is true if any row
					// changed.
					for (int r = _view.Rows.Count - 1; r >= _view.Rows.Fixed; r--)
					{
						if (_view.Cols[col].AllowEditing &&
							_view.Rows[r].AllowEditing &&
							_view.Rows[r].Selected && _view.GetCellCheck(r, col) != CheckEnum.None)
						{
							args = new RowColEventArgs(r, col);
							if (_view.OnStartAndValidateEdit(args))
							{
								anyChecked = true;
								_view.SetCellCheckEdit(r, col, value);
								_view.OnCellChecked(args);
								_view.OnAfterEdit(args);
							}
						}
					}
					return anyChecked;
				}

				CellRange sel = _view.Selection;
				// When the selection's last row is a new row or footer and is not the cursor row,
				// it is dropped. For example, rows 3..10 with row 10 new becomes rows 3..9.
				if (sel.r2 != _view.Row)
				{
					if (_view.Rows[sel.r2].IsNew || _view.Rows[sel.r2].IsFooter)
						sel.r2--; // -1 is OK: see below (178167)
				}

				// Outside ListBox mode, a click inside the selection updates every editable
				// checkable cell whose check differs from the target value. Cells already at the
				// target value raise no events. A click outside the selection falls through to the
				// single-cell path.
				if (!rowSel && sel.Contains(row, col))
				{
					for (int r = sel.r2; r >= sel.r1; r--)
					{ // start/end selection in two different columns
						for (int c = sel.c1; c <= sel.c2; c++)
						{
							if (_view.IsEditingAllowed(r, c))
							{
								var cellcheck = _view.GetCellCheck(r, c);
								if (cellcheck != CheckEnum.None && cellcheck != value) // (182697)
								{
									args = new RowColEventArgs(r, c);
									if (_view.OnStartAndValidateEdit(args, value))
									{
										anyChecked = true;
										if (_view.IsCellValid(r, c))
										{
											_view.SetCellCheckEdit(r, c, value);
											_view.OnCellChecked(args);
											_view.OnAfterEdit(args);
										}
									}
								}
							}
						}
					}
					return anyChecked;
				}
			}

			// normal mode (non 'multiselect' behavior)
			args = new RowColEventArgs(row, col);
			// Single-cell path: after a successful start/validate it returns true even when
			// IsCellValid fails and no value is written.
			if (!_view.OnStartAndValidateEdit(args))
				return false;
			if (_view.IsCellValid(row, col)) // (178608)
			{
				// update the grid.
				_view.SetCellCheckEdit(row, col, value); // set is... (113388)
				_view.OnCellChecked(args);
				_view.OnAfterEdit(args);
			}
			return true;
		}

		private bool ToggleText(int row, int col)
		{
			RowColEventArgs args = new RowColEventArgs(row, col);
			if (!_view.OnStartAndValidateEdit(args))
				return false;

			object value = _view.GetData(row, col);
			// Null or non-bool data counts as false, so the first toggle writes true.
			if (value == null || !(value is bool))
				value = false;
			_view.SetDataEdit(row, col, !(bool)value, true);

			_view.OnAfterEdit(args);
			return true;
		}

		// create a built-in editor matching the cell.
		private bool CreateBuiltInEditor()
		{
			// Only text, numeric, drop-down and date types assign a control. Other types leave
			// _editor as it was, which is null when called from StartEditing. The return value
			// reports whether a control is set.
			if (_editorType == EditorTypeEnum.None)
				return false;

			switch (_editorType)
			{
				case EditorTypeEnum.TextBox:
				case EditorTypeEnum.PopEdit:
					if (_textBox == null)
						_textBox = new GridEditorTextBox(_view);
					_editor = _textBox;
					break;
				case EditorTypeEnum.NumericTextBox:
				case EditorTypeEnum.NumericTextBoxNullable:
					if (_numericTextBox == null)
						_numericTextBox = new GridEditorNumericTextBox();
					// Nullability is reassigned on every use because the same control serves both
					// numeric types.
					_numericTextBox.AllowNulls = (_editorType == EditorTypeEnum.NumericTextBoxNullable);
					_editor = _numericTextBox;
					break;
				case EditorTypeEnum.DropDown:
					if (_comboBox == null)
						_comboBox = new GridEditorComboBox(_view);
					_editor = _comboBox;
					break;
				case EditorTypeEnum.DatePicker:
				case EditorTypeEnum.DatePickerNullable:
					if (_datePicker == null)
						_datePicker = new GridEditorDatePicker(_view);
					// Nullable pickers show their checkbox, and Checked is reset so a reused
					// picker starts with a value.
					_datePicker.ShowCheckBox = (_editorType == EditorTypeEnum.DatePickerNullable);
					_datePicker.Checked = true;
					_editor = _datePicker;
					break;
			}

			// The control stays hidden until ActivateEditor finishes setting it up.
			if (_editor != null)
				_editor.Visible = false;

			return _editor != null;
		}

		// data, ComboList, and DataMap are resolved by now.
		private void ActivateEditor(char key, Point ptMouse, bool dblClick)
		{
			// Wraps the control, positions and parents it, builds the attribute table from the
			// cell style, initializes the value, raises OnSetupEditor, hooks events, and shows and
			// focuses the control. It then replays the starting key, double click or mouse click.
			_ieditor = new C1EmbeddedEditor(_editor);

            Rectangle rcEdit = _view.GetCellRectEditor(_row, _col);
            // Bounds are set before Initialize and again after it, so the final position is
            // applied to the initialized control.
            _ieditor.UpdateBounds(rcEdit);

			_editor.Parent = _view;
			// The saved ImeMode is restored when FinishEditing hides the control.
			_editorImeMode = _editor.ImeMode;
			_editor.ImeMode = ImeMode.NoControl - 1; // -1 indicates not set 

			_view.AddNewHandler.ActivateEditor(_row, _col);

			// Initialize editor now.
			object value = _view[_row, _col];
			// _atts is static and shared by every handler. It is cleared and refilled on each
			// activation, so its contents belong to the most recent call only.
			_atts.Clear();
			CellStyle cellStyle = _view.GetCellStyleDisplay(_row, _col);
			AddAttribute(cellStyle, "DataType");
			AddAttribute(cellStyle, "Font");
			AddAttribute(cellStyle, "BackColor");
			AddAttribute(cellStyle, "ForeColor");
            AddAttribute(cellStyle, "Format");
            // Style attribute names are mapped to editor keys: Wrap becomes WordWrap and Padding
            // becomes Margins.
            AddAttribute(cellStyle, "Wrap", "WordWrap");
			AddAttribute(cellStyle, "Padding", "Margins");

			string mask = cellStyle.EditMask;
			if (mask == null || mask.Length == 0)
				mask = _view.EditMask;
			if (mask != null && mask.Length > 0)
				_atts["EditMask"] = mask;

			_atts["AcceptEscape"] = true;
			_atts["AcceptReturn"] = true;
			_atts["AcceptTab"] = true;
			_atts["AcceptShiftTab"] = true;

            string dataDisplay = _view.GetDataDisplay(_row, _col);
			_atts["ContentAlignment"] = cellStyle.GetEditorContentAlign(_view, dataDisplay);

			// get the raw value to initialize the editor (125754)
			if (_atts.Contains("EditMask"))
			{
				// A masked editor receives the display text instead of the raw value, unless the
				// value is numeric and UseNumericEditor is on. For example, 1234.5 under a mask
				// keeps its raw value only with the numeric editor enabled.
				if (value == null || !(C1.Win.FlexGrid.Util.Types.IsNumeric(value.GetType()) && _view.GetEditOption(EditFlags.UseNumericEditor)))
				{
					// format editor needs string as typed, not raw value: 87508, 167739
					value = dataDisplay;
				}
			} 

			_ieditor.Initialize(value, _atts);

            if (_ieditor == null)
            {
                return;
            }
            _ieditor.UpdateBounds(rcEdit);

			TextBoxBase tb = GetTextBoxFromEditor(_editor);
			if (tb != null)
			{
				var col = _view?.Cols?[_col];
				if (col != null)
				{
					int ml = col.MaxLength;
					// Only a non-negative column MaxLength is copied; -1 leaves the text box limit
					// unchanged.
					if (-1 < ml)
						tb.MaxLength = ml;
				}
			}

			_view.OnSetupEditor(_args);

			if (_editor == null)
				return; // host may have canceled built-in editing

			// start editing
			HookupEventHandlers(true);
			// The grid releases mouse capture and its pending mouse operation so the editor
			// receives the following input.
			if (_view.Capture)
				_view.Capture = false;
			_view.ResetMouseOperation();

			// refresh the look (of pop-up/edit editors) and show the editor.
			_editor.Visible = true;
			_editor.Focus();
			_view.Invalidate(_row, _col);

			// toggle selection
			if (dblClick && _view.GetEditOption(EditFlags.CycleOnDoubleClick))
			{
				ComboBox cb = _editor as ComboBox;
				if (cb != null && cb.Items.Count > 0)
				{
					int ind = cb.SelectedIndex;
					if (ind > -1 || cb.DropDownStyle == ComboBoxStyle.DropDownList)
					{
						cb.SelectedIndex = (ind + 1) % cb.Items.Count;
						if (_view.FinishEditing())
							return;
					}
				}
			}

			TextBoxBase tbEdit = GetTextBoxFromEditor(_editor);
			if (tbEdit != null)
			{
				// A space start or a double click puts the caret at the end; any other start
				// selects all so typing replaces the text.
				if (key == ' ' | dblClick)
					tbEdit.Select(tbEdit.Text.Length, 0);
				else
					tbEdit.SelectAll();
			}

			if (_editor != null && key != '\0' && _editor.ContainsFocus)
			{
				// A printable starting key is replayed into the editor. It is posted as WM_CHAR to
				// a control that accepts text. If no such control is found, it is synthesized as
				// keyboard input, with its case inverted while Caps Lock is on so the typed
				// character keeps its case.
				if (key > ' ')
				{
                    var ec = GetControlForPostMessageInput(_editor);
                    if (ec == null)
                    {
                        if (Win32.GetCapsLock())
                        {
                            if (char.IsUpper(key))
                                key = char.ToLower(key);
                            else
                                key = char.ToUpper(key);
                        }
                        Win32.SendKeyAsInput(key);
                    }
                    else
                        Win32.PostMessageW(ec, 0x0102 /*W_KEYCHAR*/, key);
				}
				// '\n' stands for F4: a ComboBox drops down directly, and other controls with a
				// DroppedDown property get Alt+Down.
				if (key == '\n' /*F4*/)
				{
					if (_editor is ComboBox)
						((ComboBox)_editor).DroppedDown = true;
					else if (_editor.GetType().GetProperty("DroppedDown") != null)
						SendKeys.SendWait("%{down}");
				}
			}

			// refresh calendar position (56682)
			if (_editor != null && key == '\0' && ptMouse != Point.Empty)
			{
				DateTimePicker dtp = _editor as DateTimePicker;
				if (dtp != null)
				{
					Rectangle rc = GetButtonRect(_row, _col);
					if (rc.Contains(ptMouse))
					{
						if (_editor.Location.Y + _editor.Height < ptMouse.Y)
							ptMouse.Y = _editor.Location.Y;
					}
				}
				Point ptMouseClient = _editor.PointToClient(_view.PointToScreen(ptMouse));
				// don't send mouse down on check: that would uncheck it... (135538)
				if (dtp == null || !dtp.ShowCheckBox || ptMouseClient.X > dtp.Height)
				{
					// 182071
					if (_editor.Bounds.Contains(ptMouse))
					{
						Win32.PostMessage(_editor.Handle, 0x0201 /* Win32.W_LMOUSEDOWN */, 0, ptMouseClient);
						Win32.PostMessage(_editor.Handle, 0x0202 /* Win32.W_LMOUSEUP */, 0, ptMouseClient);
					}
				}
			}
		}

        /// <summary>
        /// Walks the type hierarchy from the control's type up to, but not including, Control,
        /// comparing full type names.
        /// </summary>
        private bool IsControlGivenByClassName(Control ctl, string className)
        {
            for (Type t = ctl.GetType(); t != typeof(Control); t = t.BaseType)
            {
                if (t.ToString() == className)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Finds a text box that is either the control itself or the first child of an
        /// IEmbeddedEditor control; returns null otherwise.
        /// </summary>
        private TextBoxBase GetTextBoxFromEditor(Control control)
        {
            TextBoxBase t;
            t = control as TextBoxBase;
            if (t != null)
                return t;
            if (control is IEmbeddedEditor && control.Controls.Count > 0)
            {
                t = control.Controls[0] as TextBoxBase;
                if (t != null)
                    return t;
            }

            return null;
        }

        /// <summary>
        /// Finds the window that should receive a posted character. In order: the control itself if
        /// it is a text box or list control, an inner text box, the first matching child window, or
        /// the control when a given type name is in its hierarchy. The list is pinned with a
        /// GCHandle so the enumeration callback can reach it through lParam, and the handle is
        /// freed in finally.
        /// </summary>
        private Control GetControlForPostMessageInput(Control control)
        {
            if (control is TextBoxBase || control is ListControl)
                return control;

            TextBoxBase t = GetTextBoxFromEditor(control);
            if (t != null)
                return t;

            List<IntPtr> l = new List<IntPtr>();
            GCHandle gcListHandle = GCHandle.Alloc(l);
            IntPtr paramForPtr1 = GCHandle.ToIntPtr(gcListHandle);
            try
            {
                Win32.EnumWindowProc ewp = new Win32.EnumWindowProc(FindFirstChildControlForPostMessageInput);
                Win32.EnumChildWindows(_editor, ewp, paramForPtr1);
            }
            finally
            {
                gcListHandle.Free();
            }
            if (l.Count > 0)
                return Control.FromHandle(l[0]);

            if (IsControlGivenByClassName(control, "GrapeCity.Win.Editors.EditBase"))
            {
                return control;
            }
            return null;
        }

        /// <summary>
        /// EnumChildWindows callback. It records the first child that is or holds a text box, or is
        /// a list control, then returns false to stop enumerating.
        /// </summary>
        private bool FindFirstChildControlForPostMessageInput(IntPtr hWnd, IntPtr lParam)
        {
            GCHandle gcListHandle = GCHandle.FromIntPtr(lParam);
            if (gcListHandle.Target == null)
                return false;
            List<IntPtr> l = gcListHandle.Target as List<IntPtr>;

            Control c = Control.FromHandle(hWnd);
            if (GetTextBoxFromEditor(c) != null || c is ListControl)
            {
                l.Add(hWnd);
                return false;
            }
            return true;
        }

		private void AddAttribute(CellStyle cellStyle, string attName)
		{
			AddAttribute(cellStyle, attName, attName);
		}

		private void AddAttribute(CellStyle cellStyle, string attName, string keyName)
		{
			// Null attributes are left out of the table. A SolidBrush becomes an opaque Color; for
			// example, alpha 128 red becomes alpha 255 red.
			object value = cellStyle._style.GetAttribute(attName);
			if (value == null)
				return;
			if (value is System.Drawing.SolidBrush)
			{
				var color = ((System.Drawing.SolidBrush)value).Color;
				if (color.A != 255)
					color = System.Drawing.Color.FromArgb(255, color);
				value = color;
			}
			_atts[keyName] = value;
		}

		private static Hashtable _atts = new Hashtable();

		/// <summary>
		/// Calls must pair. ActivateEditor hooks once; FinishEditing unhooks, and hooks again if
		/// the editor keeps focus. Removing works with new delegate instances because delegates
		/// compare by target and method.
		/// </summary>
		private void HookupEventHandlers(bool hookUp)
		{
			if (_editor == null) return;
			if (hookUp)
			{
				_editor.Leave += new EventHandler(Editor_Leave);
				_editor.KeyDown += new KeyEventHandler(Editor_KeyDown);
				_editor.KeyUp += new KeyEventHandler(Editor_KeyUp);
				_editor.KeyPress += new KeyPressEventHandler(Editor_KeyPress);
				_editor.TextChanged += new EventHandler(Editor_OnChangeEdit);
			}
			else
			{
				_editor.Leave -= new EventHandler(Editor_Leave);
				_editor.KeyDown -= new KeyEventHandler(Editor_KeyDown);
				_editor.KeyUp -= new KeyEventHandler(Editor_KeyUp);
				_editor.KeyPress -= new KeyPressEventHandler(Editor_KeyPress);
				_editor.TextChanged -= new EventHandler(Editor_OnChangeEdit);
			}
		}

		/// <summary>
		/// Leaving the control commits, not cancels; a rejected value keeps the editor open.
		/// </summary>
		private void Editor_Leave(object sender, EventArgs e)
		{
			FinishEditing(false);
		}

		private void FinishEditingByKeyEvent(KeyEventArgs e)
		{
            if (_ieditor == null)
                return;
			// The editor decides whether the key ends editing, but Left and Right end it only with
			// ExitOnLeftRightKeys. Escape or an already-handled key cancels. After a successful
			// finish, an unhandled key is passed to the grid's keyboard handler, and
			// _editKeyHandled makes the following KeyPress be swallowed.
			bool isFinished = _ieditor.HandleFinishEdit(e);
			var key = e.KeyCode;
			if (key == Keys.Left || key == Keys.Right)
			{
				if (!_view.GetEditOption(EditFlags.ExitOnLeftRightKeys))
					isFinished = false;
			}
			if (isFinished)
			{
				bool cancel = e.Handled || e.KeyCode == Keys.Escape;

				_startEditAfterMovingSelection = (_editor != null);
				if (FinishEditing(cancel))
				{
					if (!e.Handled)
						_view._kbdHandler.HandleEditorKey(e); // send the event to the grid
					e.Handled = true;
					_editKeyHandled = true;
				}

				_startEditAfterMovingSelection = false;
			}
		}

		/// <summary>
		/// Order matters: the host's KeyDownEdit can consume the key first. F2 then switches
		/// between select-all and caret-at-end. Finishing by key comes next, and Home/End movement
		/// runs last.
		/// </summary>
		private void Editor_KeyDown(object sender, KeyEventArgs e)
		{
			_editKeyHandled = false;
			if (e.Handled) return;

			// notify host application that a key was processed
			KeyEditEventArgs ke = new KeyEditEventArgs(_row, _col, e);
			_view.OnKeyDownEdit(ke);
			e.Handled = ke.Handled;
			if (ke.Handled)
				return;

			if (e.KeyCode == Keys.F2)
			{
				TextBoxBase tb = GetTextBoxFromEditor(_editor);
				if (tb != null)
				{
					if (tb.SelectionStart == 0 && tb.SelectionLength == tb.TextLength)
						tb.Select(tb.TextLength, 0);
					else
						tb.SelectAll();
				}
			}

			// finish editing?
			if (!_escPassThrough)
				FinishEditingByKeyEvent(e);

            //move selection to the first/last column from an empty editing cell
            MoveSelectionOfEmptyEditedCellByKey(e.KeyCode, Keys.Home, _view.Cols.Fixed);
            MoveSelectionOfEmptyEditedCellByKey(e.KeyCode, Keys.End, _view.Cols.Count - 1);
		}

        /// <summary>
        /// Home or End in an empty editor leaves the cell. It cancels if the grid value is also
        /// empty, otherwise it commits the empty value; then it moves the cursor column. For
        /// example, Home at column 3 with one fixed column moves to column 1. If the key already
        /// closed the edit, _ieditor is null and nothing happens.
        /// </summary>
        private void MoveSelectionOfEmptyEditedCellByKey(Keys inputKey, Keys checkKey, int moveToCol)
        {
            if (inputKey == checkKey && _col != moveToCol)
            {
                //check if cell value (in grid) or editor value is empty
                if (_ieditor != null)
                {
                    object evalue = _ieditor.GetValue();
                    if (evalue == null || evalue is System.DBNull ||
                        (evalue is string && string.IsNullOrEmpty(evalue.ToString())))
                    {
                        object gvalue = _view[_row, _col];
                        if (gvalue == null || gvalue is System.DBNull ||
                            (gvalue is string && string.IsNullOrEmpty(gvalue.ToString())))
                        {
                            //value empty -> finish editing with cancel
                            FinishEditing(true);
                        }
                        else
                        {
                            //grid value not empty, but editor value is -> finish editing with setting grid cell value empty
                            FinishEditing(false);
                        }

                        //add new row handler to avoid issues with AddNewRow -> InvalidateRow fails on moving col
                        _view.AddNewHandler.SelectionChanged(_view.Rows.Count - 1, _view.Col);
                        _view.Col = moveToCol;
                    }
                }
            }
        }
		private void Editor_KeyUp(object sender, KeyEventArgs e)
		{
			if (!e.Handled)
			{
				// notify host application that a key was processed
				KeyEditEventArgs ke = new KeyEditEventArgs(_row, _col, e);
				_view.OnKeyUpEdit(ke);
				e.Handled = ke.Handled;
			}

			// With _escPassThrough, finishing by key happens here, after KeyDown has let the key
			// through.
			if (_escPassThrough)
				FinishEditingByKeyEvent(e);
		}

		private void Editor_KeyPress(object sender, KeyPressEventArgs e)
		{
			// This character code is always marked handled, so it never reaches the host.
			if (e.KeyChar == (char)9787)
			{
				// Kakutei (56585)
				e.Handled = true;
			}

			// Swallows the character whose KeyDown already closed the editor, so it is not
			// processed a second time.
			if (_editKeyHandled)
			{
				_editKeyHandled = false;
				e.Handled = true;
			}

			if (!e.Handled)
			{
				// notify host application that a key was processed
				KeyPressEditEventArgs kpe = new KeyPressEditEventArgs(_row, _col, e.KeyChar);
				_view.OnKeyPressEdit(kpe);
				e.Handled = kpe.Handled;
			}
		}

		private void Editor_OnChangeEdit(object sender, EventArgs e)
		{
			_view.OnChangeEdit(e);
		}

		#endregion
	}
}
