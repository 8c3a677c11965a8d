using System;
using System.Windows.Forms;
using C1.Util;
using System.ComponentModel;
using C1.Util.Win;

namespace C1.Win.FlexGrid
{
	// Handles keyboard events.
	internal class GridKbdHandler : IDisposable
	{
		private bool _disposed;
		internal C1FlexGridBase _view; // C1FlexGridBase reference
		internal GridModel _grid; // GridModel reference

		// Auto search variables
		internal AutoSearchEnum _autoSearch;
		internal double _autoSearchDelay;

		internal Timer _autoSearchTimer;

		// Actions set
		internal KeyActionEnum _actionEnter;	// enabled action of [Enter] key
		internal KeyActionEnum _actionTab;		// enabled action of [Tab] key

		// The current search buffer
		internal string _searchBuffer;

		// Default value for the delay associated with the auto search MSHFlexGrid property.
		internal const double AUTOSEARCHDELAY_DEFAULT = 1;

		private bool _sendingKeys = false;

		#region constructor and disposing

		internal GridKbdHandler(C1FlexGridBase view)
		{
			_view = view;
			_grid = view.GridModel;

			// The timer must exist before AutoSearchDelay is set below, because that setter writes
			// its Interval.
			_autoSearchTimer = new Timer();
			_autoSearchTimer.Tick += new EventHandler(TimerTick);

			_actionEnter = KeyActionEnum.MoveDown;
			_actionTab = KeyActionEnum.None;
			_searchBuffer = String.Empty;
			AutoSearchDelay = AUTOSEARCHDELAY_DEFAULT;
			ResetSearch();
		}


		/// <summary>
		/// The finalizer only marks the object disposed; the timer is released only through
		/// Dispose().
		/// </summary>
		~GridKbdHandler ()
		{
			this.Dispose(false);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if(this._disposed) 
				return; 
			if(disposing) 
			{
				if(_autoSearchTimer != null)
					_autoSearchTimer.Dispose();
			} 
			this._disposed = true; 
		} 
		#endregion

		#region Auto search

		// AutoSearch
		internal AutoSearchEnum AutoSearch
		{
			get { return _autoSearch; }
			set
			{
				// Changing the mode discards any pending search.
				if (value != _autoSearch)
				{
					_autoSearch = value;
					ResetSearch();
				}
			}
		}

		// AutoSearchDelay
		internal double AutoSearchDelay
		{
			get { return _autoSearchDelay; }
			set
			{
				// Zero and negative delays are rejected; seconds are converted to milliseconds,
				// e.g. 1.5 gives 1500.
				if (value <= 0) { throw new ArgumentOutOfRangeException(RuntimeStrings.Errors.AutoSearchDelayMustBePositive); }
				_autoSearchDelay = Math.Max(0, value);
				_autoSearchTimer.Interval = (int)(_autoSearchDelay * 1000);
			}
		}
		#endregion

		#region keyboard-related methods

		internal bool IsInputKey(Keys keyData)
		{
			// get modifiers
			bool fAlt     = ((keyData & Keys.Alt)     != 0);
			bool fControl = ((keyData & Keys.Control) != 0);
			bool fShift   = ((keyData & Keys.Shift)   != 0);
			keyData &= ~(Keys.Alt | Keys.Control | Keys.Shift);

			switch (keyData)
			{
				case Keys.Tab:
					// Alt+Tab and Ctrl+Tab are left to the form.
					if (fAlt || fControl) return false;
					// With MoveAcrossOut, Tab on the last cell (Shift+Tab on the first) is not an
					// input key, so the form moves focus out of the grid.
					if (_actionTab == KeyActionEnum.MoveAcrossOut)
					{
						// don't move out of grid
						if (_view.Row < _view.Rows.Fixed || _view.Col < _view.Cols.Fixed) return false;
						if (fShift)
						{
							// on first
							if (_view.Row == _view.Rows.GetFirst() && _view.Col == _view.Cols.GetFirst()) return false;
						}
						else
						{
							// on last
							if (_view.Row == _view.Rows.GetLast() && _view.Col == _view.Cols.GetLast()) return false;
						}
					}
					return (_actionTab != KeyActionEnum.None);

				case Keys.Enter:
					return (_actionEnter != KeyActionEnum.None);

				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
				case Keys.F2:
				case Keys.F4:
					return true;
			}
			// Keys not listed stay dialog keys and are processed by the form.
			return false;
		}

		// This method handles all OnKeyDown logic.
		// If true is returned, the call to base's implementation
		// OnKeyDown(e) is skipped and key is not processed any further.
		internal bool OnKeyDown(KeyEventArgs e)
		{
			// handle new row template
			if (_grid._addNewHandler.OnKeyDown(_view, e))
			{
				return true;
			}

			// Without a cursor cell nothing here applies, so returning false leaves the key to the
			// base control.
			if (!_view.HasCursor())
			{
				return false;
			}

			// get the key and modifiers
			var controlKeyPressed = (Control.ModifierKeys & Keys.Control) != 0;
			var shiftKeyPressed = (Control.ModifierKeys & Keys.Shift) != 0;
			var altKeyPressed = (Control.ModifierKeys & Keys.Alt) != 0;

			// process clipboard commands
			if (HandleClipboard(e.KeyCode, controlKeyPressed, shiftKeyPressed))
			{
				return true;
			}

			// process starting editing via keyboard
			if (HandleStartEditing(e.KeyCode, altKeyPressed, out var startingEditing))
			{
				return startingEditing;
			}

			// process autosearch
			if (HandleAutoSearch(e.KeyCode))
			{
				return true;
			}

			if (HandleCancelEdit(e.KeyCode))
			{
				return true;
			}

			// process cursor movement
			// get the desired move
			var mct = GetMovementCursorType(e.KeyCode, controlKeyPressed, shiftKeyPressed, altKeyPressed);
			if (mct != MoveCursorEnum.None)
			{
				ResetSearch();

				var extendSelecting =
					// shift is down and we can extend the selection
					shiftKeyPressed && _view.SelHandler.CanExtend() &&
					// and it's not the tab key or the grid will enter add new row mode
					!(e.KeyCode == Keys.Tab);

				// In MultiRange mode a plain move drops the extra ranges; Shift-extend and Control
				// keep them.
				if ((_view.SelectionMode == SelectionModeEnum.MultiRange) && !(extendSelecting || controlKeyPressed))
				{
					_view.SelHandler.ClearRanges();
				}

				// move the cursor
				_view.MoveSelection(mct, extendSelecting);
				// The move counts as handled unless PreserveEditMode and the pending start-edit
				// flag are both set; then the result is whether editing restarts on the new cell.
				return !_view.PreserveEditMode || !_view.EditHandler._startEditAfterMovingSelection || StartEditing('\r');
			}
			else
			{
				HandleSearchCriterion(e.KeyCode, e.Shift);
			}

			// if not handled
			return false;
		}


		/// <summary>
		/// Processes the clipboard keys (copy, cut, paste and delete).
		/// </summary>
		/// <param name="keyCode">Key to process.</param>
		/// <param name="controlKeyPressed">Whether the Control key is pressed.</param>
		/// <param name="shiftKeyPressed">Whether the Shift key is pressed.</param>
		/// <returns>True if key is processed.</returns>
		private bool HandleClipboard(Keys keyCode, bool controlKeyPressed, bool shiftKeyPressed)
		{
			if (_view.AutoClipboard)
			{
				// copy
				if (controlKeyPressed && (keyCode == Keys.C || keyCode == Keys.Insert))
				{
					_view.Copy();
					return true;
				}

				// cut
				if ((controlKeyPressed && keyCode == Keys.X) ||
					(shiftKeyPressed && keyCode == Keys.Delete))
				{
					_view.Cut();
					return true;
				}

				// paste
				if ((controlKeyPressed && keyCode == Keys.V) ||
					(shiftKeyPressed && keyCode == Keys.Insert))
				{
					// Paste is consumed even when editing is off, so Ctrl+V never reaches the base
					// control.
					if (_view.AllowEditing)
					{
						_view.Paste();
					}
					return true;
				}

				// delete
				if (!controlKeyPressed && !shiftKeyPressed && keyCode == Keys.Delete)
				{
					CellRange sr = _view.Selection;
					// Delete clears only when the selection's top-left cell has no check box.
					if (_view.AllowEditing && sr.IsValid &&
						_view.GetCellCheck(sr.TopRow, sr.LeftCol) == CheckEnum.None)
					{
						_view.Selection.ClearDataContent();
					}
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Processes the 'F2' key, 'F4' key, Alt+Down and the IME process key.
		/// </summary>
		/// <param name="keyCode">The keycode pressed.</param>
		/// <param name="altKeyPressed">Whether the Alt key is pressed.</param>
		/// <param name="startedEditing">Whether editing was started.</param>
		/// <returns>True if key is processed.</returns>
		private bool HandleStartEditing(Keys keyCode, bool altKeyPressed, out bool startedEditing)
		{
			if (keyCode == Keys.F2)
			{
				startedEditing = StartEditing('\n');
				return true;
			}

			// && binds tighter than ||: this is (no modifiers and F4) or (Alt and Down), and only
			// drop-down, calculator and calendar editors open.
			if (Control.ModifierKeys == Keys.None && keyCode == Keys.F4 || altKeyPressed && keyCode == Keys.Down)
			{
				int r = _view.Row;
				int c = _view.Col;

				EditorTypeEnum et = _view._editHandler.GetEditorType(r, c);
				if (et == EditorTypeEnum.DropDown || et == EditorTypeEnum.Calculator || et == EditorTypeEnum.Calendar)
				{
					startedEditing = StartEditing('\n');
					return true;
				}
			}

			// special case for combobox editor (Asian languages)
			if ((int)keyCode == 229)
			{
				// start editing
				if (_view.Editor == null)
				{
					// A negative GetKeyState result means the high bit is set, so Space is held
					// down and editing starts with a space.
					bool space = Win32.GetKeyState((int)Keys.Space) < 0;
					StartEditing(space ? ' ' : '\r');
				}
				startedEditing = true;
				return true;
			}

			startedEditing = false;
			return false;
		}

		/// <summary>
		/// Processes the down arrow key while auto-searching.
		/// </summary>
		/// <param name="keyCode">The keycode pressed.</param>
		/// <returns>True if key is processed.</returns>
		private bool HandleAutoSearch(Keys keyCode)
		{
			if (keyCode == Keys.Down)
			{
				if (IsSearching())
				{
					// Search next item
					if (SearchCharacter('\0'))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Processes the Escape key, aiming to cancel the edited data item in DataViews.
		/// </summary>
		/// <param name="keyCode">The keycode pressed.</param>
		private bool HandleCancelEdit(Keys keyCode)
		{
			// An IEditableObject row cancels its pending changes; the whole row is repaint (column
			// -1).
			if (keyCode == Keys.Escape && _view.DataSource != null && _view.Row > -1)
			{
				var obj = _view.Rows[_view.Row].DataSource as IEditableObject;
				if (obj != null)
				{
					obj.CancelEdit();
					_view.Invalidate(_view.Row, -1);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Determines the cursor's direction based on the pressed key.
		/// </summary>
		/// <param name="keyCode">The key pressed.</param>
		/// <param name="controlKeyPressed">Whether the Control key is pressed.</param>
		/// <param name="shiftKeyPressed">Whether the Shift key is pressed.</param>
		/// <param name="altKeyPressed">Whether the Alt key is pressed.</param>
		/// <returns>The cursor movement.</returns>
		private MoveCursorEnum GetMovementCursorType(Keys keyCode, bool controlKeyPressed, bool shiftKeyPressed, bool altKeyPressed)
		{
			var mct = MoveCursorEnum.None;

			switch (keyCode)
			{
				case Keys.Tab:
					mct = GetTabMovementCursorType(controlKeyPressed, shiftKeyPressed, altKeyPressed);
					break;
				case Keys.Down:
					mct = controlKeyPressed ? MoveCursorEnum.CellBottom : MoveCursorEnum.CellDown;
					break;
				case Keys.PageDown:
					mct = MoveCursorEnum.PageDown;
					break;
				case Keys.Up:
					mct = controlKeyPressed ? MoveCursorEnum.CellTop : MoveCursorEnum.CellUp;
					break;
				case Keys.PageUp:
					mct = MoveCursorEnum.PageUp;
					break;
				case Keys.Right:
					if ((_view.Rtl))
						mct = controlKeyPressed ? MoveCursorEnum.CellHome : MoveCursorEnum.CellLeft;
					else
						mct = controlKeyPressed ? MoveCursorEnum.CellEnd : MoveCursorEnum.CellRight;
					break;
				case Keys.Left:
					if ((_view.Rtl))
						mct = controlKeyPressed ? MoveCursorEnum.CellEnd : MoveCursorEnum.CellRight;
					else
						mct = controlKeyPressed ? MoveCursorEnum.CellHome : MoveCursorEnum.CellLeft;
					break;
				case Keys.Home:
					mct = controlKeyPressed ? MoveCursorEnum.CellTop : MoveCursorEnum.CellHome;
					break;
				case Keys.End:
					mct = controlKeyPressed ? MoveCursorEnum.CellBottom : MoveCursorEnum.CellEnd;
					break;
				case Keys.Back:
					break;
			}

			return mct;
		}

		/// <summary>
		/// Handles tab key pressing and determines its direction.
		/// </summary>
		/// <param name="controlKeyPressed">Whether the Control key is pressed.</param>
		/// <param name="shiftKeyPressed">Whether the Shift key is pressed.</param>
		/// <param name="altKeyPressed">Whether the Alt key is pressed.</param>
		/// <returns>The cursor movement.</returns>
		private MoveCursorEnum GetTabMovementCursorType(bool controlKeyPressed, bool shiftKeyPressed, bool altKeyPressed)
		{
			var mct = MoveCursorEnum.None;

			switch (_actionTab)
			{
				case KeyActionEnum.None:
					SendTabToForm(controlKeyPressed, altKeyPressed);
					break;
				case KeyActionEnum.MoveDown:
					mct = shiftKeyPressed ? MoveCursorEnum.CellUp : MoveCursorEnum.CellDown;
					break;
				case KeyActionEnum.MoveAcross:
					mct = shiftKeyPressed ? MoveCursorEnum.CellPrevious : MoveCursorEnum.CellNext;
					break;
				case KeyActionEnum.MoveAcrossOut:
					// On the first cell going back, or the last going forward, Tab leaves the grid
					// instead of moving.
					bool handled = (shiftKeyPressed ? _view.Row == _view.Rows.GetFirst() && _view.Col == _view.Cols.GetFirst() : _view.Row == _view.Rows.GetLast() && _view.Col == _view.Cols.GetLast());
					if (handled)
						SendTabToForm(controlKeyPressed, altKeyPressed);
					else
						mct = shiftKeyPressed ? MoveCursorEnum.CellPrevious : MoveCursorEnum.CellNext;
					break;
			}

			return mct;
		}

		// Send the tab key to the form, if running.
		private void SendTabToForm(bool controlKeyPressed, bool altKeyPressed)
		{
			// SendWait pumps messages, so the Tab can come back here; _sendingKeys stops that from
			// sending again recursively.
			if (_view.Focused && Application.MessageLoop && !controlKeyPressed && !altKeyPressed && !_sendingKeys)
			{
				_sendingKeys = true;
				SendKeys.SendWait("{tab}");
				_sendingKeys = false;
			}
		}

		/// <summary>
		/// Handles starting find process.
		/// </summary>
		private void HandleSearchCriterion(Keys keyCode, bool shiftKeyPressed)
		{
			if (keyCode == Keys.F3 && _view.SearchCriterion != null)
			{
				int r = _view.Row;
				int c = _view.Col;
				int row = r;
				int col = c;
				// F3 scans one cell past the cursor in row-major order, wrapping from the last
				// cell to (Rows.Fixed, Cols.Fixed) and back; Shift reverses. The cursor cell
				// itself is never tested.
				if (!shiftKeyPressed)
				{ //Go forward
					if (col == _view.Cols.Count - 1 && row == _view.Rows.Count - 1)
					{
						row = _view.Rows.Fixed;
						col = _view.Cols.Fixed;
					}
					else if (col == _view.Cols.Count - 1)
					{
						row++;
						col = _view.Cols.Fixed;
					}
					else
					{
						col++;
					}
				}
				else
				{  //Go back
					if (col == _view.Cols.Fixed && row == _view.Rows.Fixed)
					{
						row = _view.Rows.Count - 1;
						col = _view.Cols.Count - 1;
					}
					else if (col == _view.Cols.Fixed)
					{
						row--;
						col = _view.Cols.Count - 1;
					}
					else
					{
						col--;
					}
				}

				// loop until found or returns to the initial cell.
				while (row != r || col != c)
				{
					string dd = _view.GetDataDisplay(row, col);
					int foundPos = -1;
					string found = _view.GetSearchDisplay(dd, row, col, out foundPos);
					if (!String.IsNullOrEmpty(found))
					{
						_view.Row = row;
						_view.Col = col;
						_view.ShowCell(row, col);
						return;
					}// not found or null search, try next cell
					if (!shiftKeyPressed)
					{// forward
						if (col == _view.Cols.Count - 1 && row == _view.Rows.Count - 1)
						{
							row = _view.Rows.Fixed;
							col = _view.Cols.Fixed;
						}
						else if (col == _view.Cols.Count - 1)
						{
							row++;
							col = _view.Cols.Fixed;
						}
						else
						{
							col++;
						}
					}
					else
					{// backward
						if (col == _view.Cols.Fixed && row == _view.Rows.Fixed)
						{
							row = _view.Rows.Count - 1;
							col = _view.Cols.Count - 1;
						}
						else if (col == _view.Cols.Fixed)
						{
							row--;
							col = _view.Cols.Count - 1;
						}
						else
						{
							col--;
						}
					}
				}
			}
		}

		internal bool OnKeyPress(KeyPressEventArgs e)
		{
			if (!_view.HasCursor())
			{
				return false;
			}

			// do auto-search and start editing
			if (e.KeyChar == '\x1b')
			{
				ResetSearch();
				return true;
			}
			if (SearchCharacter(e.KeyChar))
			{
				return true;
			}
			if (StartEditing(e.KeyChar))
			{
				return true;
			}
			// append Enter function
			if (e.KeyChar == '\x0d')
			{
				KeyActionEnum action = _actionEnter;

				if (action == KeyActionEnum.MoveDown)
				{
					_view.MoveSelection(MoveCursorEnum.CellDown, false);
					return true;
				}

				if (action == KeyActionEnum.MoveAcross || action == KeyActionEnum.MoveAcrossOut)
				{
					_view.MoveSelection(MoveCursorEnum.CellNext, false);
					return true;
				}
			}

			return false;
		}

		// start editing a cell given the first character to store in editor.
		// The cell must be editable, must be have the cursor, be visible, must have AllowEditing set to true, etc.
		internal bool StartEditing(char key)
		{
			// Control characters start nothing except CR and LF, which callers pass for Enter, F2
			// and F4.
			if (key < 32 && key != 13 && key != 10) return false;
			// Check for Asian languages fullwidth space (Share-740).
			if (key == (char)0x3000) return false;

			// if we're already editing on this keystroke, let the editor handle it.
			// (this usually happens when editing with ComboBox editor)
			Control editor = _view.Editor;
			if (editor != null)
			{
				// A key of zero only reports the open editor; nothing is forwarded.
				if (key != 0)
				{
					var tb = editor as GridEditorTextBox;
					if (tb != null)
					{
						tb.SendMessage(Win32.WM_CHAR, (int)key);
					}
					var cb = editor as GridEditorComboBox;
					if (cb != null)
					{
						cb.SendMessage(Win32.WM_CHAR, key);
					}
					// Other editor types get the character appended to Text; exceptions from the
					// setter are ignored.
					if (tb == null && cb == null)
					{
						try
						{
							editor.Text = editor.Text + key.ToString();
						}
						catch
						{
						}
					}
				}
				return true;
			}

			if (!_view.AllowEditing || !_view.HasCursor()) return false;

			var c = _view.SelHandler.GetCursor();
			// A negative cursor coordinate means no cell is current.
			if (c.X < 0 || c.Y < 0) return false;
			if (!_view.Cols[c.X].AllowEditing || !_view.Rows[c.Y].AllowEditing) return false;
			if (!_view.Cols[c.X].IsVisible || !_view.Rows[c.Y].IsVisible) return false;

			// if searching, remember to reset the search buffer
			ResetSearch();

			// start editing
			_view.StartEditing(c.Y, c.X, key, false);
			return true;
		}

		//if called from editor's OnKeyDown, then call keyPress as well
		internal void HandleEditorKey(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				// move according to enter direction
				switch (_actionEnter)
				{
					case KeyActionEnum.MoveDown:
						_view.MoveSelection(e.Shift ? MoveCursorEnum.CellUp : MoveCursorEnum.CellDown, false);
						return;
					case KeyActionEnum.MoveAcross:
					case KeyActionEnum.MoveAcrossOut:
						_view.MoveSelection(e.Shift ? MoveCursorEnum.CellPrevious : MoveCursorEnum.CellNext, false);
						return;
				}
			}
			else
				OnKeyDown(e);
		}

		#endregion

		#region auto search methods

		// return true if in the middle of an auto search operation
		internal bool IsSearching()
		{
			return (_searchBuffer.Length > 0);
		}

		// process a search character in an auto-search operation.
		internal bool SearchCharacter(char key)
		{
			// process search characters
			var cur = _view.SelHandler.GetCursor();
			// Control characters end the search; zero passes, since the Down key uses it to find
			// the next match.
			if (_autoSearch == AutoSearchEnum.None || (key > 0 && key < 32))
			{
				ResetSearch();
				return false;
			}
			//	space for check box is toggle on-off
			if (key == 32 && !IsSearching())
			{
				if (_view.AllowEditing && _view.EditHandler.GetEditorType(cur.Y, cur.X) == EditorTypeEnum.Checkbox)
				{
					return false;
				}
			}
			if (!IsSearching() && key > 32)
			{
				ResetSearch();
			}
			// make sure we'll reset after some idle time
			_autoSearchTimer.Stop();
			_autoSearchTimer.Start();
			// handle back-space
			if (key == (char)Keys.Back && _searchBuffer.Length > 0)
			{
				_searchBuffer = _searchBuffer.Substring(_searchBuffer.Length - 1);
			}
			// process regular keys (including space)
			if (key > 32 || (key == 32 && _searchBuffer.Length > 0))
			{
				_searchBuffer += key.ToString();
			}
			// Start at next row when searching through the column
			int row = cur.Y;
			// A fresh one-character search, or find-next, starts below the cursor so the current
			// row is not matched again.
			if (_searchBuffer.Length == 1 || key == 0)
			{
				row++;
			}
			// FromTop restarts each typed search at the first non-fixed row; find-next still
			// continues below the cursor.
			if (_autoSearch == AutoSearchEnum.FromTop && key != 0)
			{
				row = _view.Rows.Fixed;
			}
			row = _view.FindRow(_searchBuffer, row, cur.X, false, false, true, true);
			if (row >= 0)
			{
				_view.Select(row, cur.X, true);
				return true;
			}

			// handle failed search
			if (key == 32)
			{
				//invalid search will return immediately
				return false;
			}
			else if (key > 32 && _searchBuffer.Length > 1)
			{
				_searchBuffer = String.Empty;
				return SearchCharacter(key);
			}
			else
			{
				ResetSearch();
			}

			return true;
		}

		// Reset search buffer.
		internal void ResetSearch()
		{
			if (_autoSearchTimer.Enabled)
			{
				_autoSearchTimer.Enabled = false;
			}
			if (IsSearching())
			{
				// The buffer is cleared only once a selection handler exists.
				if (_view.SelHandler != null)
				{
					_searchBuffer = String.Empty;
					var p = _view.SelHandler.GetCursor();
					_view.Invalidate(p);
				}
			}
		}

		// monitors auto-search idle time and resets the buffer.
		internal void TimerTick(object sender, EventArgs e)
		{
			ResetSearch();
		}

		#endregion
	}
}
