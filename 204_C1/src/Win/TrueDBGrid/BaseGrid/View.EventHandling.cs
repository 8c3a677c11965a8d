/*
 * Handles mouse and keyboard input for one grid split view and forwards painting, capture, cursor
 * and coordinate work to the owning grid. OnMouseDown records the press point and cell, then picks
 * an action from the cursor that ChooseCursor set during the last move: resizing, header press or
 * column move, footer press, or an in-cell button. OnMouseMove advances whichever mode
 * m_resizeType holds, OnMouseUp ends it, and OnClick compares the release cell with the press cell
 * before moving the current cell, editing, sorting, filtering or changing row selection. The
 * hot-tracking fields (_rowHitCell, _colHitCell, _rowHit, _colHitHeader, _colHitFooter) use -1 for
 * none and are cleared together by RedrawHitTheme. Keystrokes become navigation, combo, edit or
 * clipboard actions.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.TrueDBGrid.Styles;
using C1.Win.TrueDBGrid.Util;
using C1.Win.TrueDBGrid.Design;

namespace C1.Win.TrueDBGrid.BaseGrid
{
	/// <summary>
	/// The View class provides a virtualized view of a data object.
	/// </summary>
	public partial class View : IDisposable, IDropDownConsumer, IGridBase
	{
		#region Event Handling
		/// <summary>
		/// Runs on mouse release and routes the click to cell navigation and editing, in-cell
		/// buttons and value items, header sort or filter, footer click, or row-selector selection;
		/// most steps return early once one of them claims the click.
		/// </summary>
		internal virtual void OnClick(Point p)
		{
			if (DesignMode)
				return;

			if (!m_allowFocus)
			{
				return;
			}

			if (MaxCols == 0)
			{
				return;
			}

			// A drag selection that was still in progress is finished here and the click does
			// nothing more.
			if (m_resizeType == ResizeType.Selecting)
			{
				EndCellSelection();
				return;
			}

			// An in-cell button pressed on mouse down is released and redrawn; m_buttonLoc holds
			// the row in X and the column in Y.
			if (m_buttonState != ButtonState.Normal)
			{
				ReleaseCapture();
				m_buttonState = ButtonState.Normal;
				InvalidateCell(m_buttonLoc.X, m_buttonLoc.Y);
			}


			int row;
			int col;

			bool scanClickArea = ClickedCell(p, out row, out col);

			// After click event, fire MouseUp event. MouseUp must then end all pending header click states. 
			// To end header pressed, we must check if mouse position conditions are valid.
			if (p.X != m_pointClick.X || p.Y != m_pointClick.Y)
				EndHeaderPressed();

			// When the release lands on a different cell than the press recorded in
			// m_cellMouseDown, the gesture was a drag, so no cell click is processed.
			if (scanClickArea)
			{
				if (m_cellMouseDown.Y != row || m_cellMouseDown.X != col)
					return;
			}

			bool haveFocus = (this == m_owner.m_views.CurrentView);
			bool clickedOnVItem = false;

			// Leaving the current cell, or entering this view from another split, first raises
			// BeforeRowColChange with the target split, row and column in m_destProps; a handler
			// that sets Cancel stops the click here.
			if (scanClickArea && (row != m_currentRow || col != m_currentColumn || !haveFocus))
			{
				// Value-item hit testing runs only when the row changes, and its result later lets
				// a value-item click go through HandleVItems in the same click.
				if (row != m_currentRow)
					clickedOnVItem = HitTestVItem(p, row, col);

				m_owner.m_destProps.Reset();
				m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this), row, col);

				CancelEventArgs ce = new CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(ce);
				if (ce.Cancel) 
					return;
			}


			// Make sure we get the focus
			if (!(m_owner.m_views.SetCurrentView(this)))
				return;


			// if the user is clicking on the current cell, then start editing
			if (haveFocus && ClickCurrent(p))
			{
				DeselectAll();

				// When OnClickCurrent returns true, the click time is stored in m_whenClicked and
				// nothing else runs.
				if (OnClickCurrent(p))
				{
					m_whenClicked = DateTime.Now;
					return;
				}
				else
				{
					InvalidateCell(m_currentRow, m_currentColumn);
				}
			}

			if (ClickedCell(p, out row, out col))
			{
				bool ok = true;
				// An active edit must be committed first; if ExitEdit fails, the current cell does
				// not move but the editor may still be shown below.
				if (m_editActive)
					ok = ExitEdit();
				else if (m_comboVisible)
					HideCombo(false);
				
				if (ok)
				{
					PosChanged(row, col);

					// Clicking the already current cell while the view lacked focus does not
					// change position, so the notification is raised explicitly.
					if (row == m_currentRow && col == m_currentColumn && !haveFocus)
					{
						// When clicking on a control, sometimes we just get the focus, 
						// but don't go through all the motions of moving to a new cell.
						// So force the change notification...
						NotifyRowColChange(row, col);
					}
					else
					{
						// If the change notification was already raised for this click, it is
						// suspended around SetCurrentRowAndCol; the finally block resumes it even
						// if the move throws.
						bool raisedResumed = m_owner.RowColChangeRaised;
						if (raisedResumed) m_owner.SuspendRowColChange();
						try 
						{
							SetCurrentRowAndCol(row, col);
						}
						finally
						{
							if (raisedResumed) m_owner.ResumeRowColChange();
						}
					}

					// Other splits are aligned only when the move actually reached the clicked
					// row.
					if (m_currentRow == row)
					{
						m_owner.SyncRowPositionInViews(row, false, false);
					}
				}

				DeselectAll();

				if (CanMoveTo(col))
				{
					// We don't want to bring up the editor if we
					// are moving to the top position of another view...
					MaybeShowEditor(false);
				}
			}

			// Buttons and value items react only to a click on the current cell (or a value item
			// hit above) in the current column of a view that already had focus.
			if (haveFocus && (ClickCurrent(p) | clickedOnVItem) && m_currentColumn == col)
			{
				if (!clickedOnVItem)
				{
					if (HandleButton(p))
						return;
				}

				if (HandleVItems(p, clickedOnVItem))
				{
					return;
				}
			}


			bool headerClicked = ClickedColumnHeader(p, out col);
			int footerCol = PointInColFooter(p);

			// A click on a header or footer ends any pressed header state before the click is
			// dispatched.
			if (headerClicked || footerCol != -1)
				EndHeaderPressed();

			bool headerHandled = false;
			if (headerClicked)
			{
				// A header click counts only with the default or column-select cursor, so a
				// release after a resize gesture does not sort.
				if (Cursor == Cursors.Default || Cursor == ColSelectCursor())
				{
					headerHandled = true;
					C1DisplayColumn c = m_columns[col];
					// Send the click event before ColMove and ColResize events...
					m_owner.NotifyHeadClick(new ColEventArgs(col, c));

					// A dirty add-new row is committed before the header action; if that fails,
					// the sort or filter is not started.
					if (m_owner.m_inAddnew && m_owner.IsDirty())
					{
						if (!m_owner.SetCurrentRow(m_currentRow))
							return;
					}

					// The filter glyph is tested before the expression glyph, and either one takes
					// priority over sorting; in the designer both glyphs are ignored.
					if (c.HitTestFilterGlyph(p) == true)
					{
						if (!m_owner.m_bDesigner)
							_filterHandler.HandleClick(row, col);
					}
					else if (c.HitTestExpressionGlyph(p) == true)
					{
						if (!m_owner.m_bDesigner)
							m_owner.OpenExpressionEditorForm(c.DataColumn);
					}
					else if (m_owner.m_allowSort 
						&& c.DataColumn.DataField.Length > 0
						&& m_resizeType != ResizeType.Horizontal)
					{
						SortOn(col);
					}
				}
			}
			
			// A footer click is reported only when a header action has not already handled the
			// click.
			if (!headerHandled && footerCol != -1)
			{
				C1DisplayColumn c = m_columns[footerCol];
				m_owner.NotifyFootClick(new ColEventArgs(footerCol, c));
			}


			
			// Find it the user selected row header while we were doing
			// other things.
			if (ClickedRowSelector(p, out row))
			{
				// Row-selector handling needs the row-select cursor, and it does not run when the
				// same click was also taken as a column-select header click.
				if (Cursor == RowSelectCursor())
				{
					if (!(headerClicked && (Cursor == ColSelectCursor())))
					{
						// Starting the cell selection process on Row Selector by holding down LButton causes
						// row position changing to the row where LButton is hold. So ExitEdit() must be called to check dirty
						// cell and cancel selection if dirty validation fail.
						if (ExitEdit() == false)
							return;

						Keys modifier = Control.ModifierKeys;
						// _startSelectedRow was set on mouse down; for example a press and release
						// on row 4's selector gives false, while a press elsewhere and a release
						// on row 4 gives true.
						bool firstTimeShiftClick = _startSelectedRow != row; // Shift + First click condition check
						_startSelectedRow = -1; // Reset the reference row index after mouse up or not select

						// In this mode only the selection changes and the current row stays where
						// it is; it needs multi-select to be enabled.
						bool onlyUpdateSelection = ((modifier & Keys.Shift) == Keys.Shift || firstTimeShiftClick) && (m_owner.m_multiSelect != MultiSelectEnum.None);

						// When clicking on a row selector, Ensure our RowColChange notification.
						if (!onlyUpdateSelection)
						{
							m_owner.m_destProps.Reset();
							m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this), row, m_currentColumn);

							CancelEventArgs ceRowSelectClick = new CancelEventArgs();
							m_owner.NotifyBeforeRowColChange(ceRowSelectClick);
							if (ceRowSelectClick.Cancel)
								return;
						}


						// Selection is rebuilt unless exactly this row is the only selection with
						// no columns selected, so clicking an already single-selected row changes
						// nothing.
						if (m_owner.m_selCols.Count != 0 || m_owner.m_selRows.Count != 1 || m_owner.m_selRows[0] != row)
						{
							SaveSelectionState(false);

							m_colSelectionHandler._deSelectCols();
							m_owner.m_rangeSelectionHandler.reset();

							// Normally, we deselect rows, but we need to handle Ctrl+click...
							// and when multiselect=none, we need to not deselect rows.
							if (m_owner.m_multiSelect == MultiSelectEnum.None)
								m_rowSelectionHandler.deSelectRows();

							m_rowSelectionHandler.handleSelection(row, firstTimeShiftClick);


							MaybeRestoreSelectionState();
						}

						if (onlyUpdateSelection)
							return;


						// Set the row to current and force row redraw to display the new highlighted/current cell.
						SetCurrentRow(row, false);
						// The result is ignored here; ExitEdit already succeeded above before the
						// row changed.
						ExitEdit();	// Make sure any changed data is exited properly.

						if (m_currentRow == row)
						{
							m_owner.SyncRowPositionInViews(row, false, false);
						}
					}
				}
			}
			return;
		}
		
		// Static, temporary mouse point and highlights
		protected internal virtual void CheckMousePoint(Point p) 
		{
			// In popup flat mode the popup object does all hover tracking and the hot-cell and
			// header logic below is skipped.
			if (m_owner.m_flatMode == FlatModeEnum.Popup)
			{
				m_popup.check(p);
				return;
			}

			int row = -1;
			int col = -1;

			// Cell hot tracking runs only under the XP theme; the previous hot cell is repainted
			// when the pointer moves to a new cell.
			if (RowAt(p, out row, false) && ColumnAt(p, out col) && XpTheme)
			{
				if (_rowHitCell != row || _colHitCell != col)
				{
					if (_rowHitCell != -1 && _colHitCell != -1)
						RedrawCell(_rowHitCell, _colHitCell);

					_rowHitCell = row;
					_colHitCell = col;
				}

				// Nothing to paint, so reset the rows and columns
				if (!RedrawCell(row, col, true))
				{
					_rowHitCell = _colHitCell = -1;
				}
			}

			// Header hot tracking repaints both the new and the old header; InvalidateColHeader is
			// called with -1 when no header was hot before.
			if ((col = PointInColHeader(p)) >= 0)
			{
				if (_colHitHeader != col)
				{
					InvalidateColHeader(col);
					InvalidateColHeader(_colHitHeader);
					_colHitHeader = col;
				}
				return;
			}
			else if (_colHitHeader != -1)
			{
				InvalidateColHeader(_colHitHeader);
				_colHitHeader = -1;
			}
		}

        /// <summary>
        /// Returns false when the view is in design mode or an in-cell button is held, so no cursor
        /// or hover update happens then.
        /// </summary>
        internal virtual bool OnMouseMove(MouseEventArgs e)
        {
            _mouseOverGrid = true;
            if (DesignMode)
                return false;

            if (m_buttonState != ButtonState.Normal)
                return false;

            Point p = new Point(e.X, e.Y);

            // A left-button drag of more than 2 pixels on either axis from the press point starts
            // cell selection, for example from (10,10) to (13,10); this does not happen while
            // editing unless the editor floats, or while another mode is active.
            if (!m_editActive || m_owner.IsFloatingEditorMode)
                if (m_resizeType == ResizeType.None)
                    if ((Control.MouseButtons == MouseButtons.Left))
                        if (Math.Abs(p.X - m_pointClick.X) > 2 || Math.Abs(p.Y - m_pointClick.Y) > 2)
                            _beginCellSelection(m_pointClick, m_cellMouseDown.Y, m_cellMouseDown.X);

            // Only one mode advances per move; with no mode active the cursor is re-chosen, and
            // that choice decides what the next mouse down will do.
            if (m_resizeType == ResizeType.PreHorizontal || m_resizeType == ResizeType.Horizontal)
            {
                _continueHorizontalResizing(p);
            }
            else if (m_resizeType == ResizeType.Vertical)
            {
                ContinueVerticalResizing(p);
            }
            else if (m_resizeType == ResizeType.ColMove)
            {
                ContinueMoveColumn(p);
            }
            else if (m_resizeType == ResizeType.PreSelecting || m_resizeType == ResizeType.Selecting)
            {
                _continueCellSelection(p);
            }
            else
            {
                ChooseCursor(p);
            }

            // If this is a mouse move, and popups are mousemove-sensitive...
            CheckMousePoint(p);

            return true;
        }


		internal virtual void OnMouseHover(Point p) {}

        internal void MWheelScroll(MouseEventArgs e)
        {
            MWheelScroll(e, false);
        }

        /// <summary>
        /// With force set, scrolling happens even when this view's vertical scroll bar is hidden;
        /// the sign of Delta picks the direction.
        /// </summary>
        internal void MWheelScroll(MouseEventArgs e, bool force)
        {
            if (m_vertSB.Visible | force)
            {
                // _scrollLines holds the system wheel setting only while ScrollVertical runs and
                // is set back to 1 afterward, so other scroll paths see 1.
                _scrollLines = SystemInformation.MouseWheelScrollLines;

                ScrollEventArgs se = new ScrollEventArgs(e.Delta < 0 ? ScrollEventType.SmallIncrement : ScrollEventType.SmallDecrement,
                    m_rowOffset + _scrollLines);

                ScrollVertical(se);
                _scrollLines = 1;
            }
        }

		internal virtual void OnMouseWheel(MouseEventArgs e)
		{
			// The wheel scrolls the view that controls this view's vertical scroll group, with
			// force set; if there is none, the wheel is ignored.
			View view = m_owner.m_views.getMinVertScrollGroupController(this);
			if (view != null)
				view.MWheelScroll(e, true);
		}
        
        /// <summary>
        /// Records the press point and cell that OnClick and OnMouseMove later compare against,
        /// then starts resizing, header or footer pressing, column move, in-cell button press, or
        /// column selection.
        /// </summary>
        internal virtual void OnMouseDown(MouseEventArgs e)
		{
			if (DesignMode)
				return;

			if (MaxCols == 0)
			{
				return;
			}

			m_pointClick = new Point(e.X, e.Y);

            int col = -1, row = -1;
            bool scannedClickedCell = ClickedCell(m_pointClick, out row, out col);

            // Store the mousedown cell informaion to determine single click or double click
            m_cellMouseDown = scannedClickedCell ? new Point(col, row) : Point.Empty;

            // storing the clicked column index, since col is reused below.
            int previousRow = col;

			// A hot cell that is pressed is repainted at once.
			if (scannedClickedCell && _rowHitCell == row && _colHitCell == col)
				RedrawCell(row, col);

			// The loop leaves _startSelectedRow at the row whose record selector holds the point,
			// or at the bottom visible row when none does; OnClick compares it with the release
			// row.
			for (int r = GetTopRow(); r <= GetBottomRow(); r++) 
			{
				_startSelectedRow = r;

				if (GetRecordSelectorRect(r).Contains(m_pointClick)) 
				{
					InvalidateRecordSelectors(r);
					_rowHit = r;
					break;
				}
			}

			bool handled = false;
			
			// The cursor chosen during the last move decides the gesture: a horizontal size cursor
			// starts a column resize and a vertical one a row resize, but only when no mode is
			// already active.
			if (Cursor == Cursors.SizeWE || Cursor == (Cursor)Frame._cursors[CursorType.ColSizeCursor])
			{
				if (m_resizeType == ResizeType.None)
				{
					beginHorizontalResizing(m_pointClick);
					handled = true;
				}
			}

			if (!handled && (Cursor == Cursors.SizeNS || Cursor == (Cursor)Frame._cursors[CursorType.ColSizeDownCursor]))
			{
				if (m_resizeType == ResizeType.None)
				{
					BeginVerticalResizing(m_pointClick);
					handled = true;
				}
			}

			// Don't do any of this if resizing...
			if (!handled && m_resizeType == ResizeType.None)
			{
				if ((col = PointInColHeader(m_pointClick)) >= 0)
				{
					// Button headers capture the mouse and are drawn pressed, unless Ctrl is held.
					if (m_columns[col].ButtonHeader)
					{
						// Only if CTRL is not held down..
						if ((Control.ModifierKeys & Keys.Control) != Keys.Control)
						{
							m_colClicked = col;
							m_buttonPressed = HeaderButtonEnum.Header;
							SetCapture();
							InvalidateColHeader(col);
						}
					}

					if (C1XpTheme.Available)
					{
						InvalidateColHeader(col);
						_colHitHeader = col;
					}

					// hit test for column moving.
					beginMoveColumn(m_pointClick, col);
					handled = true;
				}	
			}

			if (!handled)
			{
				if ((col = PointInColFooter(m_pointClick)) != -1)
				{
					if (m_columns[col].ButtonFooter)
					{
						m_colClicked = col;
						m_buttonPressed = HeaderButtonEnum.Footer;
						SetCapture();
						InvalidateColFooter(col);
					}

					if (XpTheme)
					{
						InvalidateColFooter(col);
						_colHitFooter = col;
					}
				}
				else if (scannedClickedCell && ClickButton(m_pointClick, row, previousRow))
				{
					m_buttonLoc = new Point(row, previousRow);
					m_buttonState = ButtonState.Flat;
					InvalidateCell(row, previousRow);
					SetCapture();
				}
			}

			// With the column-select cursor over a header, row and range selection are cleared and
			// the column is selected, unless it is already the only selection.
			if (ClickedColumnHeader(m_pointClick, out col))
			{
				if (Cursor == ColSelectCursor())
				{
					ExitEdit();
					if (m_owner.m_selRows.Count != 0 || m_owner.m_selCols.Count != 1 || m_owner.m_selCols[0] != m_columns[col].DataColumn)
					{
						SaveSelectionState(false);

						m_rowSelectionHandler.deSelectRows();
						m_owner.m_rangeSelectionHandler.reset();

						m_colSelectionHandler.handleSelection(col);

						MaybeRestoreSelectionState();
					}
				}
			}
		}
		#endregion

		#region Resizings
		/// <summary>
		/// Ends any resize or drag mode and releases mouse capture.
		/// </summary>
		internal virtual void ResetResize()
		{
			m_resizeType = ResizeType.None;
			ReleaseCapture();
		}

        internal virtual void OnMouseUp(MouseEventArgs e)
		{
            // Hot-tracking highlights are always cleared on release, before the active mode is
            // finished.
            RedrawHitTheme();
			
			// A finished horizontal resize, vertical resize or selection returns at once, so
			// button state is not reset on that path.
			if (m_resizeType == ResizeType.Horizontal)
			{
				endHorizontalResizing();
                return;
			}
			else if (m_resizeType == ResizeType.Vertical)
			{
				EndVerticalResizing();
                return;
			}
			else if (m_resizeType == ResizeType.Selecting)
			{
				EndCellSelection();
                return;
			}

			// Resetting the resize necessarily cancels any pending resize action...
			ResetResize();

			if (m_buttonState != ButtonState.Normal)
			{
				m_buttonState = ButtonState.Normal;
				InvalidateCell(m_buttonLoc.X, m_buttonLoc.Y);
				m_buttonLoc = Point.Empty;
				ReleaseCapture();
			}
		}

        // Remove the Popup Editor
		internal virtual void RemovePopup()
		{
			if (m_popup != null)
				m_popup.remove();
		}
		#endregion

		#region Theme Handling
		/// <summary>
		/// Repaints every hot-tracked cell, record selector, header and footer and sets each field
		/// back to -1.
		/// </summary>
		internal void RedrawHitTheme()
		{
			if (_rowHitCell != -1 && _colHitCell != -1)
				RedrawCell(_rowHitCell, _colHitCell);

			_rowHitCell = -1;
			_colHitCell = -1;

			if (_rowHit != -1)
			{
				InvalidateRecordSelectors(_rowHit);
				_rowHit = -1;
			}

			if (_colHitHeader != -1)
			{
				InvalidateColHeader(_colHitHeader);
				_colHitHeader = -1;
			}

			if (_colHitFooter != -1)
			{
				InvalidateColFooter(_colHitFooter);
				_colHitFooter = -1;
			}
		}
		
		internal bool RedrawCell(int row, int col)
		{
			return RedrawCell(row, col, false);
		}

		/// <summary>
		/// When onlyOn3D is set, a cell is repainted unless its column shows pictures and has no
		/// visible button; a button counts when ButtonText or Button is set and it is shown always
		/// or the cell is active. The result tells CheckMousePoint whether a hot cell exists.
		/// </summary>
		internal bool RedrawCell(int row, int col, bool onlyOn3D)
		{
			bool ret = true;

			if (onlyOn3D)
			{
				C1DisplayColumn c = m_columns[col];
				ret = (c.DataColumn.ValueItems.Presentation != PresentationEnum.Picture);
				ret = ret || ((c.ButtonText || c.Button) && (c.ButtonAlways || ActiveCell(row, col)));
			}

			if (ret)
				InvalidateCell(row, col);

			return ret;
		}

		internal virtual void OnMouseLeave()
		{
			_mouseOverGrid = false;

			if (m_owner.m_flatMode == FlatModeEnum.Popup)
				RemovePopup();

			RedrawHitTheme();
		}

		internal virtual void OnMouseEnter()
		{
			_mouseOverGrid = true;
		}

		/// <summary>
		/// A double click releases capture, and a header press ended here consumes it; otherwise a
		/// pending horizontal resize auto-sizes column m_colSize, or an open combo is closed.
		/// </summary>
		internal virtual void OnDoubleClick(Point p)
		{
			ReleaseCapture();

			if (EndHeaderPressed())
			{
				return;
			}
			else if (m_resizeType == ResizeType.PreHorizontal)
			{
				C1DisplayColumn ocol = m_columns[m_colSize];
				AutoSizeCol(ocol);
			}
			else if (m_comboVisible)
			{
				HideCombo(false);
			}

			// A double click on the current cell behaves like a click on it and records the time
			// when OnClickCurrent returns true.
			if (ClickCurrent(p))
			{
				if (OnClickCurrent(p))
				{
					m_whenClicked = DateTime.Now;
				}
			}
		}
		#endregion

		// Process an F2 key stroke (either Edit or hilite edit text)
		void HandleF2()
		{
			// F2 Does not make editing in special vitems

			if (HasSpecialVItems())
				return;

			// F2 begins editing a cell...
			if (m_editActive == false)
			{
				BeginEdit('\0', false, true);
				return;
			}

			// If we are already editing, hilite the entire cell
			if (m_editor.SelectionLength == 0)
			{
				m_editor.SelectAll();
			}
			else
			{
				m_editor.SelectionLength = 0;
				m_editor.SelectionStart = m_editor.Text.Length;
			}
		}

		#region Keyboard Handling
		internal virtual void OnKeyDown(KeyEventArgs e)
		{
			if (e.Modifiers == Keys.Control)
			{
				if (e.KeyCode == Keys.I || e.KeyCode == Keys.M)
				{
                    // Inside control, Combo Shotcurt
					e.SuppressKeyPress = true;
				}
			}
			// RowColChangeAction is set for the length of the key handling and RowColChangeRaised
			// is cleared at its start.
			m_owner.RowColChangeAction = true;
			m_owner.RowColChangeRaised = false;

			Keys key = e.KeyData;

			// Shift, Ctrl and Alt are removed, so for example Shift+Down reaches the Down case;
			// the handlers read e.Alt or the modifier state themselves where needed.
			key = key & ~(Keys.Shift | Keys.Control | Keys.Alt);

			switch (key)
			{
				case Keys.F4:
				{
					// F4 toggles the drop-down, except when the column has none or a filter is
					// active and this column does not allow filtering.
					if ((HasCombo() == false) || ((IsFilterActive()) && (m_columns[m_currentColumn].DataColumn.IsFilterAllowed == false)))
						break;

					if (m_comboVisible)
					{
						HideCombo(false);
					}
					else
					{
						ShowCombo(true);
					}
					break;
				}
				case Keys.F2:
				{
                    HandleF2();
					break;
				}
				case Keys.ProcessKey:
				{
					BeginEdit('\0', false, true);
					break;
				}
				case Keys.Down:
				{
					// Alt+Down opens a closed combo under the same filter rule as F4; in every
					// other case Down moves the current cell.
					if (e.Alt && HasCombo() && m_comboVisible == false)
						// prevent drop down of combo if datasource is of type IBindingListView with properly set filter...
						if (IsFilterActive() == false || m_columns[m_currentColumn].DataColumn.IsFilterAllowed == true)
						{
							ShowCombo(true);
							break;
						}

					KeyDown();
					break;
				}
				
				case Keys.PageDown:
					keyPgDown();
					break;
				case Keys.Up:
				{
					if (e.Alt && HasCombo() && m_comboVisible)
					{
						HideCombo(false);
						break;
					}

					keyUp();
					break;
				}

				case Keys.PageUp:
					keyPgUp();
					break;
				case Keys.Right:
					MaybeHideCombo();
					// With right-to-left layout the arrow keys are swapped so that Right moves
					// visually right.
					if (RightToLeft == RightToLeft.Yes)
						keyLeft();
					else
						keyRight();
					break;
				case Keys.Left:
					MaybeHideCombo();
					if (RightToLeft == RightToLeft.Yes)
						keyRight();
					else
						keyLeft();
					break;
				case Keys.Home:
					MaybeHideCombo();
					keyHome();
					break;
				case Keys.End:
					MaybeHideCombo();
					keyEnd();
					break;
				case Keys.Delete:
					DeleteRows();
					break;
				case Keys.ControlKey:
				{
					// Pressing or releasing Ctrl over a button header re-chooses the cursor at the
					// current mouse position.
					Point hitPoint = PointToClient(Control.MousePosition);
					int col = PointInColHeader(hitPoint);

					if (col >= 0 && m_columns[col].ButtonHeader)
						ChooseCursor(PointToClient(Control.MousePosition));
					break;
				}
				case Keys.Space:
				{
					// Space only shows a ButtonText cell's button as pressed; the ButtonClick
					// event is raised on key up. An exception while reading the current column is
					// swallowed.
					try
					{
						C1DisplayColumn c = m_columns[m_currentColumn];
						if (c.ButtonText)
						{
							m_buttonState = ButtonState.Flat;
							m_buttonLoc.X = m_currentRow;
							m_buttonLoc.Y = m_currentColumn;
							InvalidateCurrentCell();
						}
					}
					catch
					{
					}
					break;
				}
			}

			m_owner.RowColChangeAction = false;
		}

		internal virtual void OnKeyUp(KeyEventArgs e)
		{
			// Modifiers are removed the same way as in OnKeyDown.
			Keys key = e.KeyData;
			key = key & ~Keys.Shift;
			key = key & ~Keys.Control;
			key = key & ~Keys.Alt;

			switch (key)
			{
				case Keys.ControlKey:
					Point hitPoint = PointToClient(Control.MousePosition);
					int col = PointInColHeader(hitPoint);

					if (col >= 0 && m_columns[col].ButtonHeader)
						ChooseCursor(PointToClient(Control.MousePosition));
					break;
				case Keys.Space:
				{
					try
					{
						C1DisplayColumn c = m_columns[m_currentColumn];
						// The click is raised only when a Space press set the button state, so a
						// key up without that press does nothing.
						if (c.ButtonText && m_buttonState != ButtonState.Normal)
						{
							m_buttonState = ButtonState.Normal;
							InvalidateCurrentCell();
							m_owner.NotifyButtonClick(new ColEventArgs(m_currentColumn, c));
						}
					}
					catch
					{
					}

					break;
				}
			}
		}

        internal void HandleTabKey(KeyPressEventArgs e)
        {
            // Shift+Tab moves left and passes the key character along; plain Tab moves right.
            if ((Control.ModifierKeys & Keys.Shift) != 0)
                keyLeft(e.KeyChar);
            else
                keyRight();
            return;
        }

        internal void DoClipBoard(char cmd)
		{
			// Clipboard keys are ignored while an editor is open, since the editor handles them
			// itself, and when the view has no columns.
			if (m_editActive || m_columns.Count == 0)
				return;

			C1DisplayColumn c = m_columns[m_currentColumn];

			switch (cmd)
			{
				case (char)3: // CTRL-C
				{
					// Copy uses the current cell's edit value converted to text.
					Clipboard.SetDataObject(GetEditData(m_currentRow, c).ToString());
					break;
				}

                case (char)22: // CTRL-V
					// Paste and cut first open the editor; paste replaces the editor text only
					// when the clipboard holds text and the column is not a drop-down-list combo.
					if (CanEdit())
					{
						if (BeginEdit('\0', false, true))
						{
							if (!(HasCombo() && c.DropDownList))
							{
								IDataObject dataObj = Clipboard.GetDataObject();
								
								if (dataObj.GetDataPresent(DataFormats.Text))
								{
									m_editor.Text = dataObj.GetData(DataFormats.Text).ToString();
								}
							}
						}
					}
					break;

                case (char)24: // CTRL-X
					if (CanEdit())
					{
						if (BeginEdit('\0', false, true))
						{
							Clipboard.SetDataObject(m_editor.Text);
							m_editor.Text = "";
						}
					}
					break;
			}
		}
		
		internal virtual void OnKeyPress(KeyPressEventArgs e)
		{
			// Clipboard failures are reported through the grid's error notification instead of
			// escaping from the key handler.
			if (e.KeyChar == (char)3 || e.KeyChar == (char)22 || e.KeyChar == (char)24)
			{
				try
				{
					DoClipBoard(e.KeyChar);
				}
				catch (Exception ex)
				{
					ErrorEventArgs eea = new ErrorEventArgs(ex);
					m_owner.NotifyError(eea);
				}
			}
			else if (e.KeyChar == (char)27) // Esc
			{
				// Esc closes an open combo first; only when none is open does it reset the data of
				// the current column.
				if (m_comboVisible)
				{
					HideCombo(false);
				}
				else if (m_columns.Count > 0)
				{
					m_owner.ResetData(m_columns[m_currentColumn].m_dataCol);
				}
			}
			else if (e.KeyChar == '\t')
			{
				HandleTabKey(e);
			}
			else if (e.KeyChar == '\r')
			{
				// Enter is turned into a synthetic arrow key with no modifiers; Down is the
				// default, so any direction other than left, right and up moves down.
				if (m_owner.m_enterDirection != DirectionAfterEnterEnum.MoveNone)
				{
					Keys k = Keys.Down;

					switch (m_owner.m_enterDirection)
					{
						case DirectionAfterEnterEnum.MoveLeft:
							k = Keys.Left;
							break;
						case DirectionAfterEnterEnum.MoveRight:
							k = Keys.Right;
							break;
						case DirectionAfterEnterEnum.MoveUp:
							k = Keys.Up;
							break;
					}
					
					KeyEventArgs keys = new KeyEventArgs(k);
					OnKeyDown(keys);
				}
			}
			else if (!char.IsControl(e.KeyChar))
			{
				// On an editable cell, Space first goes to a cycle button, then a check box, then
				// a radio button, and the first one that handles it stops the key.
				if (CanEdit() && e.KeyChar == ' ')
				{
					// The cycle button should trap the space keystroke.
					if (HandleCycleOnClick() || HandleCheckBox(Point.Empty, true) || HandleRadio(Point.Empty, true))
						return;
				}

				// When special vitems are present, cannot start editing.  No need to clear out previous text.
				if (CanEdit() && HasSpecialVItems() && e.KeyChar != ' ')
					return;

				// In button column do not start editing!  But still need to react to F2 to start...
				try
				{
					// A ButtonText column never starts editing from a typed character, and a
					// failed column lookup also drops the key.
					if (m_columns[m_currentColumn].ButtonText == true)
						return;
				}
				catch
				{
                    return;
				}

                // The first typed character opens the editor with that character; later characters
                // go to the open editor.
                if (ShouldShowEditor)
                {
                    // Handle editor keypress
                    if (m_editActive == false)
                    {
                        BeginEdit(e.KeyChar, false, true);
                    }
                    else
                    {
                        m_editor.KeyPress(e.KeyChar);
                    }
                }
			}
		}
		#endregion

        #region VIEW Property and Methods
        /// <summary>
        /// Counts as focused when the owner had focus or this view shows a combo or an active
        /// editor.
        /// </summary>
        internal bool hasFocus()
        {
            return m_owner.HadFocus || m_comboVisible || m_editActive;
        }

        internal virtual void OnEnter()
        {
            // A negative current column is moved to 0 and then to the next column that can take
            // focus, if nextFocusColumn finds one.
            if (m_columns.Count != 0)
            {
                if (m_currentColumn < 0)
                    m_currentColumn = 0;

                int next = nextFocusColumn(m_currentColumn);
                if (next != -1)
                    m_currentColumn = next;
            }

            // With the floating-editor marquee, entering the view shows the editor instead of only
            // repainting the cell.
            if (m_marquee == MarqueeEnum.FloatingEditor)
            {
                MaybeShowEditor(false);
                return;
            }

            RefreshCell();
        }

        /// <summary>
        /// Unlike LeaveView, the result of ExitEdit is ignored, so the combo is closed and the
        /// marquee repainted even when the edit did not commit.
        /// </summary>
        internal virtual void OnLeave()
        {
            if (m_editActive)
                ExitEdit();

            if (m_comboVisible)
                HideCombo(false);

            if (MaxCols != 0)
            {
                if (m_marquee == MarqueeEnum.DottedRowBorder)
                    RefreshRow(m_currentRow);
                else
                    InvalidateCell(m_currentRow, m_currentColumn);
            }
        }

		/// <summary>
		/// Returns false when the active edit cannot be committed; the combo and cell are then left
		/// as they are so the user stays in this view.
		/// </summary>
		internal virtual bool LeaveView()
		{
			bool ok = true;

			if (m_editActive)
				ok = ExitEdit();

			if (ok)
			{
				if (m_comboVisible)
					HideCombo(false);

				if (MaxCols != 0)
				{
					RefreshCell();
				}
			}
			return ok;
		}

		internal void PushCursor(Cursor c)
		{
			m_owner.PushCursor(c);
		}
		
		/// <summary>
		/// Values that are not Cursor objects are ignored, so nothing is pushed.
		/// </summary>
		internal void PushCursor(object c)
		{
			if (c is Cursor)
			{
				m_owner.PushCursor((Cursor)c);
			}
		}

		internal void PopCursor()
		{
			m_owner.PopCursor();
		}

		internal Point PointToScreen(Point p)
		{
			return m_owner.PointToScreen(p);
		}

		internal Point PointToClient(Point p)
		{
			return m_owner.PointToClient(p);
		}

		internal Rectangle RectangleToScreen(Rectangle r)
		{
			return m_owner.RectangleToScreen(r);
		}

		internal Rectangle RectangleToClient(Rectangle r)
		{
			return m_owner.RectangleToClient(r);
		}

		
		
		/// <summary>
		/// These invalidation helpers do nothing when the view has no owner.
		/// </summary>
		internal void Invalidate()
		{
			if (m_owner != null)
				m_owner.Invalidate();
		}
		
		internal void InvalidateClientRect()
        {
            if (m_owner != null)
            {
                m_owner.Invalidate(m_clientRect);
            }
        }

        internal void Invalidate(Rectangle r)
		{
			if (m_owner != null)
				m_owner.Invalidate(r);
		}

		internal void Invalidate(Region rgn)
		{
            if (m_owner != null)
            {
                m_owner.Invalidate(rgn);
            }
        }
        
        internal void Update()
        {
            if (m_owner != null)
                m_owner.Update();
        }
        
        internal void SetCapture()
        {
            m_owner.SetViewCapture(this);
        }

		internal void ReleaseCapture()
		{
			m_owner.ReleaseViewCapture();
		}

		internal bool HasFocus
		{
			get
			{
				return m_owner.m_hasFocus;
			}
		}
		
		internal C1DataColumn GridColumn(int ordinal)
		{
			return m_owner.getGridColumn(ordinal);
		}
		#endregion



        /// <summary>
        /// Only a view with non-empty caption text has a caption band, m_captionHeight tall at the
        /// top of the client area.
        /// </summary>
        internal bool PointInSplitCaption(Point p)
		{
			if (m_caption.Length > 0)
			{
				Rectangle r = m_clientRect;
				r.Height = m_captionHeight;
				if (r.Contains(p))
				{
					return true;
				}
			}

			return false;
		}
		
		/// <summary>
		/// Tests run in a fixed order, so earlier areas take priority: caption, split sizers,
		/// record selectors, headers, footers, then the data area. The current cursor tells a
		/// resize spot from a select spot.
		/// </summary>
		internal virtual PointAtEnum PointAt(int x, int y)
		{

			Point p = new Point(x, y);

			if (PointInSplitCaption(p))
			{
				return PointAtEnum.AtSplitHeader;
			}

			if ((AllowVerticalSplit) && (m_vertSB.Visible))
			{
				if (RectVertSplitSizer.Contains(p))
					return PointAtEnum.AtSplitSizeBox;
			}

			if ((AllowHorizontalSplit) && (m_horzSB.Visible))
			{
				if (RectHorzSplitSizer.Contains(p))
					return PointAtEnum.AtSplitSizeBox;
			}

			// StatusWidth is the width of the record-selector strip on the left of the client
			// area.
			if (StatusWidth != 0)
			{
				Rectangle r = ClientRect;
				r.Width = StatusWidth;

				if (r.Contains(p))
				{
					if (Cursor == Cursors.SizeNS)
						return PointAtEnum.AtRowSize;

					return PointAtEnum.AtRowSelect;
				}
			}

			if (PointInColHeader(p) != -1)
			{
				if (Cursor == Cursors.SizeWE)
					return PointAtEnum.AtColumnSize;

				return PointAtEnum.AtColumnHeader;
			}

			if (PointInColFooter(p) != -1)
			{
				return PointAtEnum.AtColumnFooter;
			}
			
			int row = 0;
			int col = 0;
			RowAt(p, out row);
			ColumnAt(p, out col);

			// Inside a data cell, only the add-new row gets its own result; other cells fall
			// through to AtDataArea.
			if (row != -1 && col != -1)
			{
				if (OnAddNewRow(row))
				{
					return PointAtEnum.AtAddNewRow;
				}
			}

			if (row != -1 && col == -1)
			{
				return PointAtEnum.AtEmptyColumn;
			}

			// Below the last row, the corner where the two scroll bars meet is reported as outside
			// the grid.
			if (row == -1 && col != -1)
			{
				// don't tell if we are in the scroll-button area.
				if (m_horzSB.Visible && m_vertSB.Visible)
				{
					Rectangle r = m_clientRect;
					r.Width = m_vertSB.Width;
					r.Height = m_horzSB.Height;
					r.Y = m_clientRect.Bottom - r.Height;
					r.X = m_clientRect.Right - r.Width;
					if (r.Contains(p))
					{
						return PointAtEnum.NotInGrid;
					}
				}

				return PointAtEnum.AtEmptyRow;
			}

			return PointAtEnum.AtDataArea;
		}

		// Handle style change message..
		internal void OnHeadingStyleChanged(object sender, GridStyleEventArgs e)
		{
			// A font change resizes the column header and the caption from the caption style and
			// re-lays out the view; any other change is only repainted.
			if (e.prop == AttributeFlags.Font)
			{
				m_colHeaderHeight = m_owner.GetRowHeight(m_styleCaption);
				m_captionHeight = m_owner.GetRowHeight(m_styleCaption);
				OnSize(false);
			}
			Invalidate();
		}

		// Update the heading height when the heading style changes
		internal void UpdateHeadingHeight()
		{
            // The caption style sets the column header height, the caption height and each
            // column's Height, so they stay equal.
            int htHead = m_owner.GetRowHeight(m_styleCaption);
            m_colHeaderHeight = htHead;
            m_captionHeight = htHead;

			// Keep the column heights in sync with the heading height.
			foreach (C1DisplayColumn c in m_columns)
				c.Height = htHead;
			OnSize(false);
		}

		internal void UpdateFooterHeight()
		{
            // The footer height comes from the footer style and the view is laid out again.
            int htFoot = m_owner.GetRowHeight(m_styleFooter);
            m_colFooterHeight = htFoot;
			OnSize(false);
		}
    }
}
