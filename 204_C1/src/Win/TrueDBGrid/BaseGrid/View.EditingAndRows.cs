using System;
using System.Linq;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Data;
using System.Runtime.InteropServices;
using C1.Util;
using C1.Win.TrueDBGrid.Util;
using System.Diagnostics.CodeAnalysis;
using Util = C1.Win.TrueDBGrid.Util;

namespace C1.Win.TrueDBGrid.BaseGrid
{
	/// <summary>
	/// Defines a Grid View
	/// </summary>
	public partial class View : IDisposable, IDropDownConsumer, IGridBase
	{
        #region Private and Internal Methods

        /// <summary>
        /// Builds the editor attribute set from the merged cell and editor style, picks the
        /// column's own editor or an internal one, places and shows it, then feeds the key that
        /// started the edit. Attributes set later in the method override earlier ones, so ReadOnly
        /// ends as the readOnly argument unless a drop-down list forces true.
        /// </summary>
        internal void InitEditorSession(Style style, Rectangle r, object data, char key, bool isMouse, string mask, C1DisplayColumn dc, bool readOnly)
		{
			_editInitialData = data;
			_editAttr.Clear();

			m_editActive = false;
			EditorModified = false;

			RemoveMarquee();
		
			// The column's EditorStyle is merged into style before any attribute is read, so
			// editor colours and font win over the cell style.
			style._mergeSpecialized(dc.EditorStyle, false);

			_editAttr["BackColor"] = style.BackColor;
			// The font is cloned so the editor never shares the style's Font object.
			_editAttr["Font"] = style.Font.Clone();
			_editAttr["ForeColor"] = style.ForeColor;
			_editAttr["ContentAlignment"] = style.contentAlignment;
			_editAttr["ReadOnly"] = false;
			_editAttr["MaxLength"] = dc.m_dataCol.DataWidth;
			_editAttr["WordWrap"] = (0 != (int)style.Wrap);
			_editAttr["Dropdown"] = false;
			_editAttr["EditMask"] = mask;
			_editAttr["EndOnArrowsWhenAllSelected"] = (m_marquee == MarqueeEnum.FloatingEditor);
			_editAttr["DataType"] = dc.DataColumn.DataType;
			_editAttr["AcceptReturn"] = false;
			_editAttr["AcceptEscape"] = false;
			_editAttr["ReadOnly"] = readOnly;
			_editAttr["OnAddNewRow"] = m_owner.m_inAddnew;

			// The sentinel text "FormatText Event" is not a format string and must not reach
			// MapFormat.
			if (dc.DataColumn.NumberFormat.Length > 0 && (dc.DataColumn.NumberFormat != "FormatText Event"))
			{
				_editAttr["Format"] = NumberFormat.MapFormat(dc.DataColumn.NumberFormat);
			}

			_editAttr["HighLightBackColor"] = m_styleHighLightRow.BackColor;
			_editAttr["HighLightForeColor"] = m_styleHighLightRow.ForeColor;

			if (m_marquee == MarqueeEnum.FloatingEditor)
			{
				// always start processing with an empty flag
				_imeFired = false;
			}
			else
			{
				_editAttr["Dropdown"] = m_owner.m_editDropDown;
			}

			if (HasCombo())
			{
				if (dc.DropDownList)
				{
					_editAttr["BackColor"] = m_styleSelected.BackColor;
					_editAttr["ForeColor"] = m_styleSelected.ForeColor;
					_editAttr["ReadOnly"] = true;
				}

				_editAttr["Dropdown"] = false;
			}

			bool isFilterMulti = (IsFilterActive() && dc.DataColumn.FilterMultiSelect);

			// A multi-select filter cell always uses the internal editor, even when the column has
			// a custom one.
			if (dc.DataColumn.Editor != null && !isFilterMulti)
			{
				m_editor = dc.DataColumn._editor;
			}
			else
			{
				m_editor = GetInternalEditor(readOnly);
			}

			// Attributes left over from an earlier session on a shared editor are cleared before
			// this session's set is applied.
			ClearEditorAttributes(m_editor);

			m_editor.Hide();
			m_editor.control.Parent = m_owner;

			m_editor.C1EditorInitialize(data, _editAttr);

			// track the editor position based on exposed location
			m_editPos.X = m_currentColumn;
			m_editPos.Y = m_currentRow;

			_hookEditorEvents(m_editor);

			SetEditorAttributes(m_editor);

			// The session must be active before ColEdit fires so handlers see an editor with its
			// final bounds.
			m_editActive = true;

			m_editor.C1EditorUpdateBounds(r);
			// Now that the size of the editor is known, fire the ColEdit.
			m_owner.NotifyColEdit(new ColEventArgs(m_currentColumn, dc));

			m_editor.Show();
			m_editor.Focus();
			m_editor.SelectAll();

			if (key != '\0')
			{
				// The typed key is handed to the editor directly; _ignoreEcho keeps that one
				// keystroke from being processed a second time.
				_ignoreEcho = true;
				m_editor.KeyPress(key);

				if (Frame.IsEmptyValue(data))
				{
					// A DateTimePicker shows a date even for an empty value, so text change is
					// raised by hand to mark the cell as edited.
					if (m_editor.control is DateTimePicker)
						Editor_TextChanged(m_editor, EventArgs.Empty);
				}
			}
			else
			{
				m_editor.SelectAll();
				if (Frame.IsEmptyValue(data))
				{
					if (m_editor.control is DateTimePicker)
						Editor_TextChanged(m_editor, EventArgs.Empty);
				}
			}
			m_shouldDrawMarquee = false;
		}

		internal void MaybeHandleCombo(C1DisplayColumn dc, char inkey, char key)
        {
			if (HasCombo())
			{
				// VSWhidbeyTrD29604 - return if combo already visible.
				if (m_comboVisible)
					return;

				if (IsFilterActive() && !dc.DataColumn.IsFilterAllowed)
					return;

				// The list drops down when a key started the edit on an AutoDropDown column, or at
				// once for an AutoDropDown drop-down list outside the floating editor.
				if ((key != '\0' && dc.AutoDropDown) || (dc.DropDownList && dc.AutoDropDown && !m_editFloating))
				{
					ShowCombo(true);
				
					// We need to check for the combo's data change on 
					// a dropdown list, as this will most likely be a change
					// as well that we must act upon.
					if (dc.DropDownList && inkey != '\0')
					{
						DropDownChanged();
					}
				}
			}
        }

		internal virtual void ShowNewRow()
		{
			AdjustBottomRow(GetBottomRow() + 1);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		internal virtual bool BeginEdit(char key, bool isMouse, bool fire)
		{
			// VSWhidbeyTrD31150: Escape key breaks edit.
			if (key == (char)Keys.Escape)
				return false;

			bool AllowEdit = CanEdit();
			// In floating-editor mode the editor is shown read-only even on cells that cannot be
			// edited, provided there are visible columns and rows.
			bool allowFloatingCheck = (m_marquee == MarqueeEnum.FloatingEditor && VisibleCols > 0 && MaxRows > 0);
			
			if (AllowEdit || allowFloatingCheck)
			{
				char inkey = key;

				//add new rec when a new edit session is slated to begin and current editor has been edited.
				if (AllowEdit &&
					!m_owner.IsDirty() &&
					OnAddNewRow(m_currentRow) && m_marquee != MarqueeEnum.FloatingEditor)
				{
					if (!m_owner.AddNewRec())
						return false;

					ShowNewRow();
				}

				// A partly shown rightmost column is scrolled fully into view before the edit
				// rectangle is measured.
				if (m_currentColumn == GetRightCol(false) &&
					PartialColumn(m_currentColumn) &&
					m_owner.m_exposeCellMode == ExposeCellModeEnum.ScrollOnEdit)
				{
					AdjustRightCol(GetRightCol(false));
				}

				if (AllowEdit && !(m_marquee == MarqueeEnum.FloatingEditor) && fire && !FireBeforeEditEvents(key))
				{
					return false;
				}

				C1DisplayColumn dc = m_columns[m_currentColumn];

                object obj = null;

                //since the DatePicker parses raw value server should also
                //consider custom editors as being time aware. so that the editors Value
                //propert is set correctly.
                //
                //if custom editor exists, use the RawValue even for datetimepickers
                //
                if (dc.DataColumn.Editor != null)
                {
                    obj = GetRawEditData(m_currentRow, dc);
                }
                else if (dc.DataColumn.DataType == typeof(DateTime))
                {
                    obj = GetRawEditData(m_currentRow, dc);
                }
                else
                {
                    obj = GetEditData(m_currentRow, dc);
                }

                Style cellStyle;
				if (dc.DataColumn.DataType == typeof(DateTime))
				{
					cellStyle = this.GetCellStyle(m_currentRow, m_currentColumn, Convert.ToString(obj), false, false, true, false, true);
				}
				else
				{
					cellStyle = this.GetCellStyle(m_currentRow, m_currentColumn, Convert.ToString(obj), false, false, true, false, true);
				}
				
				Rectangle r = GetEditRect(cellStyle);

				// readOnly is true only when the cell is open through the floating-editor path
				// without edit rights.
				InitEditorSession(cellStyle, r, obj, key, isMouse, dc.m_dataCol.EditMask, dc, !AllowEdit);

				_editInit = true;
				m_ignoreAutoComplete = false;

				MaybeHandleCombo(dc, inkey, key);
			}
			return true;
		}

		internal bool validVItems(C1DisplayColumn dc, string s)
		{
			bool Retval = false;
			bool translate = dc.m_dataCol.ValueItems.Translate;
			
			foreach (ValueItem item in dc.m_dataCol.ValueItems.Values)
			{
				// With Translate set, the typed text is compared with the display text; otherwise
				// with the stored value as a string.
				if (((translate && item.DisplayValue != null ? item.DisplayValue.ToString() : item.Value)  == s))
				{
					Retval = true;
					break;
				}
			}
			return Retval;
		}

		/// <summary>
		/// UpdateCell
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		internal virtual bool UpdateCell()
		{
			bool Retval = true;

			if (EditorModified)
			{
                // Re-entrance guard: events raised below can call back into UpdateCell while a
                // write is running.
                if (m_updating)
					return true;

					m_updating = true;

                string strdata = m_editor.Text;
                string rawStrData = m_editor.C1EditorGetValue().ToString();
            		
				C1DisplayColumn dc = m_columns[m_currentColumn];

				BeforeColUpdateEventArgs e = new BeforeColUpdateEventArgs(m_currentColumn, GetData(m_currentRow, dc, -1), dc);

				//Hold onto value before UpdateCell
                object hodUpdCellValue = e.OldValue;
				//Validate value items if necassary before updating value to backend
				//this has to be done only not if BeforeColUpdate is not cancelled from outside
				if(dc.m_dataCol.ValueItems.Validate && 
				   dc.m_dataCol.ValueItems.Values.Count > 0 &&
				   !validVItems(dc, strdata))
				{
					ColEventArgs ce = new ColEventArgs(m_currentColumn, dc);
					m_owner.NotifyValueItemError(ce);
					//If value Item Missing event is handled by user and still not found in the Value Items list cancel the update
					if(!validVItems(dc, strdata))
					{
                        e.Cancel = true;
                        Retval = false;
	                }                
				}

				// allow the user to change value going to backend data source
                if (!e.Cancel)
                {
                    // From here Retval only becomes true if SetData succeeds.
                    Retval = false;
                    m_owner.NotifyBeforeColUpdate(e);
                }

				if (!e.Cancel)
				{
					// When non masked text is allowed in masked
					//column, we allow the user to enter the text and reset the oldvalue.
					if (e.OldValue != hodUpdCellValue)
					{
						hodUpdCellValue = e.OldValue;
					}
					// only when edited, will we use the editor's text
					// otherwise, the editor text may have lost its
					// default editor formatting
					else if (m_editActive && m_owner.m_curCellModified != null && m_owner.m_curCellModified.dc == (C1DataColumn)dc.m_dataCol)
					{
						if (dc.m_dataCol.EditMaskUpdate && dc.m_dataCol.EditMask.Length > 0)
						{
							// strip underscore for masked columns
							hodUpdCellValue = m_editor.Text.Replace("_", " ");
						}
						else
						{
							// Use the editor to Update the value.
							hodUpdCellValue = m_editor.C1EditorGetValue();
						}
					}

					// m_fireOnChange is turned off before SetData so the write does not trigger
					// change processing again.
					m_owner.m_fireOnChange = false;
					Retval = SetData(m_currentRow, dc, hodUpdCellValue);

					EditorModified = false;

					if (Retval)
					{
						// VSWhidbeyTrD30616
						m_owner.m_curCellModified = null;
						m_owner.NotifyAfterColUpdate(new ColEventArgs(m_currentColumn, dc));
					}
				}
				// A rejected or cancelled update keeps the editor open and focused so the user can
				// correct the value.
				if (!Retval)
				{
					// restore and reset focus	
					m_editor.Show();
					m_editor.Focus();
					m_editor.SelectAll();
				}

				m_updating = false;
            }

			return Retval;
		}

		protected internal virtual bool ShouldExit()
		{
			return true;
		}

		protected internal virtual bool ExitEdit()
		{
			return ExitEdit(true, false);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		internal bool ExitEdit(bool shouldFocus, bool force = false)
        {
			// this check is to disable exiting the editing of a cell while adding a new record.
			if (_floatingAddnew)
			{
				return true;
			}

            if (!ShouldExit() && !force)
                return true;

            bool success = true;
            bool tmpActive = m_editActive;
            bool wasModified = EditorModified;

			if (m_editActive)
			{
				if (wasModified)
				{
					// Moving focus to the grid makes the editor's own validation run before the
					// value is written; if the editor keeps focus, exit is refused and the session
					// stays active.
					if (shouldFocus && m_owner.ContainsFocus)
						m_owner.Focus();

					// VSWhidbeyTrD28709, clicking the view of a truedbcombo should not exit edit if
					// the combo has focus.
					if (shouldFocus && m_editor.Focused)
					{
						m_editActive = tmpActive;
						return false;
					}
				}

				success = UpdateCell();
                if (success)
                {
					// fire only if floating and edited or if not floating editor
					if ((m_marquee == MarqueeEnum.FloatingEditor && wasModified) ||
						m_marquee != MarqueeEnum.FloatingEditor)
					{
						// AfterColEdit is held back during a nested update and while filtering.
						if (!m_updating && !IsFilterActive() )
                            m_owner.NotifyAfterColEdit(new ColEventArgs(m_currentColumn, m_columns[m_currentColumn]));
                    }
					m_editActive = false;

                    if (m_marquee != MarqueeEnum.FloatingEditor)
                        InvalidateCurrentCell();
                }
            }
			if (m_comboVisible)
			{
				HideCombo(false);
			}
			if (success)
			{ 
				if (shouldFocus && m_owner.ContainsFocus)
				{ 
					m_owner.Focus();
				}
				// VSWhidbeyTrD28709, clicking the view of a truedbcombo should not exit edit if
				// the combo has focus.
				if (m_editor != null)
				{
					// An editor that still holds focus, such as an open combo, blocks the exit
					// outside floating mode.
					if (m_editor.Focused && m_marquee != MarqueeEnum.FloatingEditor)
					{
						m_editActive = tmpActive;
						return false;
					}

					m_editor.Hide();

					_unhookEditorEvents(m_editor);

					ClearFetchStyle(m_currentRow, m_currentColumn);
				}
            }
			return success;
		}

		protected internal virtual void RepositionEditor()
		{
			if (m_editActive)
			{
				Rectangle r = GetEditorRectangle();
				m_editor.C1EditorUpdateBounds(r);
			}
		}

        internal Rectangle GetEditorRectangle()
        {
            Rectangle r = Rectangle.Empty;

            // The editor cell counts as visible when it is frozen or within left to right columns
            // and top to bottom rows; otherwise the rectangle keeps zero width and only the row
            // height.
            if ((m_editPos.X <= FrozenIndex || m_editPos.X >= GetLeftCol(false)) &&
                m_editPos.X <= GetRightCol(false) && m_editPos.Y >= GetTopRow() && m_editPos.Y <= GetBottomRow())
            {
                // visible pos, get its rect
                r = GetEditRect();
            }
            else
            {
                // out of view, pin the height at the row's height
                // keep the width as it was
                r.Height = GetRowHeight(m_currentRow);
            }
            return r;
        }
        #endregion
        #region Public Methods

        internal bool HandleKeySelection(int row, int col)
		{
			Keys keys = Control.ModifierKeys;

			// Shift in Extended multi-select grows a range from the current cell to the target;
			// any other move clears the selection and returns false.
			if (m_owner.m_multiSelect == MultiSelectEnum.Extended &&
				(keys & Keys.Shift) != 0)
			{
				// save off the state so we can restore after range selection
				this.SaveSelectionState(false);

				// capture the first selection
				if(m_owner.m_rangeSelectionHandler.isEmpty)
				{
					m_owner.m_rangeSelectionHandler.extendSelection(this,
						m_currentRow,
						m_currentColumn); 
				}

				// now expand the range across split two
				m_owner.m_rangeSelectionHandler.extendSelection(this,
					row,
					col);

                // now restore the original selections (maintain selections
				//outside the range selection)
				MaybeRestoreSelectionState();
				return true;
			}
			
			// simple selection...
			DeselectAll();
			return false;
		}

		internal virtual bool ComboPassThru(Keys key)
		{
			if (m_comboVisible)
			{
				// While the drop-down is open, navigation keys go to it and do not count as edits
				// or start auto-complete.
				m_ignoreAutoComplete = m_ignoreMod = true;
				getDropDown().ProcessCtlKey(key);
				return true;
			}
			return false;
		}

		internal virtual void KeyDown()
		{
			m_owner.m_destProps.Reset();

			// Passing true fills m_destProps with the target split, row and column without moving
			// anything, so handlers of BeforeRowColChange can see where the cell would go.
			if (KeyDown(true))
			{
				CancelEventArgs tryit = new CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(tryit);

				if (tryit.Cancel)
				{
					return;
				}

				KeyDown(false);
			}
		}

		internal virtual bool KeyDown(bool eval)
		{
			if (ComboPassThru(Keys.Down))
			{
				return false;
			}

			// The last row is reached, so Down does nothing and no BeforeRowColChange is raised.
			if (m_currentRow >= (MaxRows - 1))
			{
				return false;
			}

			int nextVis = NextVisibleRow(m_currentRow + 1);

			if (nextVis < 0)
			{
				return false;
			}

			if (eval)
			{
				m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this),
					nextVis,
					m_currentColumn);
			}
			else
			{
				// A partly shown bottom row counts as off screen, so the view scrolls one row to
				// reveal it fully before it becomes current.
				if (nextVis == GetBottomRow() && PartialRow(nextVis))
				{
					SetTopRow(NextRow(GetTopRow(), 1));
				}
				else if (nextVis > GetBottomRow())
				{
					SetTopRow(NextRow(GetTopRow(), 1));

				}
				HandleKeySelection(nextVis, m_currentColumn);

				SetCurrentRow(nextVis, false);

				// SetCurrentRow can refuse the move, so the other splits are synced only when the
				// row really changed.
				if (m_currentRow == nextVis)
					m_owner.SyncRowPositionInViews(nextVis, false, false);
			}

			return true;
		}

		internal virtual void keyUp()
		{
			m_owner.m_destProps.Reset();

			if (keyUp(true))
			{
				CancelEventArgs tryit = new CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(tryit);

				if (tryit.Cancel)
				{
					return;
				}

				keyUp(false);
			}
		}

		internal virtual bool keyUp(bool eval)
		{
			if (ComboPassThru(Keys.Up))
			{
				return false;
			}

			// A negative result means no visible row above, so Up stops at the first visible row.
			int prevRow = PrevVisibleRow(m_currentRow - 1);
			if (prevRow >= 0)
			{

				if (eval)
				{
					m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this),
						prevRow,
						m_currentColumn);
				}
				else
				{
					HandleKeySelection(prevRow, m_currentColumn);
					SetCurrentRow(prevRow, false);
					if (m_currentRow == prevRow)
						m_owner.SyncRowPositionInViews(prevRow, false, false);
				}

				return true;
			}

			return false;
		}

		internal virtual void keyLeft(Char key)
		{
			m_owner.m_destProps.Reset();

			if (keyLeft(key, true))
			{
				CancelEventArgs tryit = new CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(tryit);

				if (tryit.Cancel)
				{
					return;
				}

				keyLeft(key, false);
			}
		}

		internal virtual void keyLeft()
		{
			keyLeft('\0');
		}

		internal virtual bool keyLeft(Char key, bool eval)
		{
			// A negative result means no focusable column to the left in this split, so the move
			// goes to the previous split or wraps to the row above.
			int prevFocus = PrevFocusColumn(m_currentColumn - 1);

			if (prevFocus < 0)
			{

				if (eval)
				{
					m_owner.m_destProps.Row = m_currentRow;
				}

				View prevV = m_owner.m_views.tabPrevSplit(this);

				if (!eval && prevV != null)
				{
					// Keeps the add-new row aligned across splits: leaving it sends the target
					// split to its own add-new row, and leaving a split that sits on it brings
					// that split to this row.
					if (OnAddNewRow(m_currentRow))
						prevV.SetCurrentRow(prevV.MaxRows - 1, false);
					else if (prevV.OnAddNewRow(prevV.m_currentRow))
						prevV.SetCurrentRow(m_currentRow, false);

				}
				if (prevV == null)
				{
					// With no earlier split, wrapping needs the WrapCellPointer setting and a row
					// above; on row 0 Left stops.
					if (!m_owner.m_wrapCellPointer ||
						(m_currentRow == 0))
					{
						return false;
					}
				}

				// wrap stays -1 unless the move wraps to the last column of the row above; it is
				// only set in the real pass.
				int wrap = -1;

				if (prevV == null)
				{
					prevV = m_owner.m_views.tabLastSplit();

					if (prevV == null)
					{
						return false;
					}

					if (eval)
					{
						m_owner.m_destProps.Row = m_currentRow - 1;
					}
					else
					{
						wrap = m_currentRow - 1;
					}
				}

				if (prevV != null)
				{
					if (eval)
					{
						m_owner.m_destProps.Split = m_owner.m_splits.IndexOf(prevV);
						m_owner.m_destProps.Col =
							prevV.PrevFocusColumn(prevV.MaxCols - 1);
					}
					else
					{
						m_owner.m_views.SetCurrentView(prevV);
						InvalidateCurrentCell();

						if (wrap != -1)
						{
							prevV.SetCurrentRowAndCol(wrap, prevV.PrevFocusColumn(prevV.MaxCols - 1));
						}
						else
						{
							int max = prevV.MaxCols;
							
							// Setting the column it already has raises no change, so the row and
							// column change is raised here by hand.
							if (prevV.m_currentColumn == prevV.PrevFocusColumn(max - 1))
							{
								NotifyRowColChange(prevV.m_currentRow, prevV.m_currentColumn);
							}
							prevV.SetCurrentColumn(prevV.PrevFocusColumn(max - 1), true);
						}
						prevV.InvalidateCurrentCell();
						prevV.MaybeShowEditor(false);
					}

					return true;
				}
			}

			if (prevFocus >= 0)
			{
				if (eval)
				{
					m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this),
						m_currentRow,
						prevFocus);
				}
				else
				{
					// Tab moves across cells without extending a shift range selection.
					if (key != '\t')
					{
						HandleKeySelection(m_currentRow, prevFocus);
					}
					SetCurrentColumn(prevFocus, true);
				}

				return true;
			}

			return false;
		}

		internal virtual void keyRight()
		{
			m_owner.m_destProps.Reset();

			if (keyRight(true))
			{
				CancelEventArgs tryit = new CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(tryit);

				if (tryit.Cancel)
				{
					return;
				}

				keyRight(false);
			}
		}

		internal virtual bool keyRight(bool eval)
		{
			int nextFocus = nextFocusColumn(m_currentColumn + 1);

			// The next focusable column lies past the right edge, so this press only scrolls; the
			// current column stays and the method still returns true.
			if (nextFocus > GetRightCol(false))
			{
				if (!eval)
				{
					// When the rightmost column is already the last one, it is only partly shown
					// and is pulled fully into view instead of scrolling left by one column.
					if (GetRightCol(false) == PrevColumn(MaxCols - 1))
						AdjustRightCol(GetRightCol(false));
					else
						SetLeftColumn(nextColumn(GetLeftCol(false) + 1));
				}
			}
			else if (nextFocus < 0)
			{
				if (eval)
				{
					m_owner.m_destProps.Row = m_currentRow;
				}

				View nextV = m_owner.m_views.tabNextSplit(this);

				if (nextV == null)
				{
					// With no later split, wrapping needs WrapCellPointer and a row below; on the
					// last row Right stops.
					if (!m_owner.m_wrapCellPointer ||
						(m_currentRow == MaxRows - 1))
					{
						return false;
					}
				}

				if (!eval && nextV != null)
				{
					if (OnAddNewRow(m_currentRow))
						nextV.SetCurrentRow(nextV.MaxRows - 1, false);
					else if (nextV.OnAddNewRow(nextV.m_currentRow))
						nextV.SetCurrentRow(m_currentRow, false);
				}

				int wrap = -1;
				int newrow = m_currentRow + 1;

				if (nextV == null)
				{
					nextV = m_owner.m_views.tabFirstSplit();

					if (nextV == null)
					{
						return false;
					}

					if (eval)
					{
						m_owner.m_destProps.Row = m_currentRow + 1;
					}
					else
					{
						// Wrapping onto the add-new row must first commit the open edit; if that
						// fails the move is abandoned.
						if (m_owner != null && OnAddNewRow(m_currentRow + 1))
						{
							if (!ExitEdit())
								return false;

							m_owner.m_views.PositionAddNew();
						}
						else
						{
							wrap = m_currentRow + 1;
						}
					}
				}

				if (nextV != null)
				{
					if (eval)
					{
						m_owner.m_destProps.Split = m_owner.m_splits.IndexOf(nextV);
						m_owner.m_destProps.Col =
							nextV.nextFocusColumn(0);
					}
					else
					{
						if (!m_owner.m_views.SetCurrentView(nextV))
							return false;
						InvalidateCurrentCell();

						if (wrap != -1)
						{
							// The wrap target sits just under the bottom row, so the view scrolls
							// down one row to show it.
							if (wrap == nextV.GetBottomRow() + 1)
							{
								SetTopRow(nextV.GetTopRow() + 1);
							}
							HandleKeySelection(wrap, nextV.nextFocusColumn(0));
							// Dont use ProcessLocationSwitch, since
							// this can cause an infinite loop here,
							//since we are overriding processing.
							// VSWhidbeyTrDs28048
							nextV.SetCurrentRowAndCol(wrap, nextV.nextFocusColumn(0));
						}
						else
						{
							if (nextV.m_currentColumn == nextV.nextFocusColumn(0))
							{
								NotifyRowColChange(nextV.m_currentRow, nextV.m_currentColumn);
							}

							// Wrapping back into this same split on an ordinary row ends the edit
							// and reselects the current cell in place instead of moving the
							// column.
							if (nextV.OnAddNewRow(nextV.m_currentRow) || this != nextV)
								nextV.SetCurrentColumn(nextV.nextFocusColumn(0), true);
							else
							{
								// Exit the edit that was validated previously.
								nextV.ExitEdit();
								HandleKeySelection(wrap, nextV.nextFocusColumn(0));
								// Dont use ProcessLocationSwitch, since
								// this can cause an infinite loop here,
								//since we are overriding processing.
								// VSWhidbeyTrDs28048
								nextV.SetCurrentRowAndCol(nextV.m_currentRow, nextV.m_currentColumn);
							}
						}
						nextV.InvalidateCurrentCell();
						nextV.MaybeShowEditor(false);
					}

					return true;
				}
			}

			if (nextFocus >= 0)
			{
				if (eval)
				{
					m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this),
						m_currentRow,
						nextFocus);
				}
				else
				{
					HandleKeySelection(m_currentRow, nextFocus);
					SetCurrentColumn(nextFocus, true);
				}

				return true;
			}

			return false;
		}

		internal virtual void keyPgDown()
		{
			m_owner.m_destProps.Reset();

			if (keyPgDown(true))
			{
				CancelEventArgs tryit = new CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(tryit);

				if (tryit.Cancel)
				{
					return;
				}

				keyPgDown(false);
			}
		}

		internal virtual bool keyPgDown(bool eval)
		{
			if (ComboPassThru(Keys.PageDown))
			{
				return false;
			}

			if (m_currentRow >= (MaxRows - 1))
			{
				return false;
			}

			int curRow = m_currentRow;

			// Page Down goes to the last fully shown row; a partial bottom row steps back one.
			int newRow = GetBottomRow();

			if (PartialRow(newRow))
			{
				newRow = NextRow(newRow, -1);
			}

			// SetTopRow here does what we want to do when the bottom
			// row and the current row are the same...this is the default
			// behavior of the control, not what user's want at all!

			if (m_currentRow == newRow)
			{
				SetTopRow(newRow);
				newRow = GetBottomRow();

				if (PartialRow(newRow))
				{
					newRow = NextRow(newRow, -1);
				}
			}
			if (eval)
			{
				m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this),
					newRow,
					m_currentColumn);
			}
			else
			{
				HandleKeySelection(newRow, m_currentColumn);

				SetCurrentRow(newRow, false);
			}

			return true;
		}

		internal virtual void keyPgUp()
		{
			m_owner.m_destProps.Reset();

			if (keyPgUp(true))
			{
				CancelEventArgs tryit = new CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(tryit);

				if (tryit.Cancel)
				{
					return;
				}

				keyPgUp(false);
			}
		}

		internal virtual bool keyPgUp(bool eval)
		{
			if (ComboPassThru(Keys.PageUp))
			{
				return false;
			}

			if (m_currentRow <= 0)
			{
				return false;
			}

			int curRow = m_currentRow;
			int newRow = GetTopRow();

			// On the top row Page Up scrolls a page back by making it the bottom row, then targets
			// the new top row, bringing a partial top row fully into view unless it is row 0.
			if (m_currentRow == newRow)
			{
				AdjustBottomRow(newRow);
				newRow = GetTopRow();

				if (PartialRow(newRow) && newRow != 0)
				{
					MakeRowVisible(newRow, false);
				}
			}

			if (eval)
			{
				m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this),
					newRow,
					m_currentColumn);
			}
			else
			{
				HandleKeySelection(newRow, m_currentColumn);

				SetCurrentRow(newRow, false);
			}

			return true;
		}

		internal virtual void keyHome()
		{
			m_owner.m_destProps.Reset();

			if (keyHome(true))
			{
				CancelEventArgs tryit = new CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(tryit);

				if (tryit.Cancel)
				{
					return;
				}

				keyHome(false);
			}
		}

		internal virtual bool keyHome(bool eval)
		{
			// Home targets the first column from index 0 and End the last from the right; if
			// already there, nothing is raised.
			int col = nextColumn(0);

			if (col != m_currentColumn)
			{
				if (eval)
				{
					m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this),
						m_currentRow,
						col);
				}
				else
				{
					SetCurrentColumn(col, true);
				}
				return true;
			}
			return false;
		}

		internal virtual void keyEnd()
		{
			m_owner.m_destProps.Reset();

			if (keyEnd(true))
			{
				CancelEventArgs tryit = new CancelEventArgs();
				m_owner.NotifyBeforeRowColChange(tryit);

				if (tryit.Cancel)
				{
					return;
				}

				keyEnd(false);
			}
		}

		internal virtual bool keyEnd(bool eval)
		{
			int col = PrevColumn(MaxCols - 1);
			if (col != m_currentColumn)
			{
				if (eval)
				{
					m_owner.m_destProps.Set(m_owner.m_splits.IndexOf(this),
						m_currentRow,
						col);
				}
				else
				{
					SetCurrentColumn(col, true);
				}

				return true;
			}

			return false;
		}
		internal virtual C1DisplayColumn CreateDisplayColumn(C1DataColumn datcol)
		{
			return new C1DisplayColumn(this, datcol);
		}

		internal virtual void InitializeColumns(C1DataColumnCollection gridCols)
		{
			// m_initializing is set while columns are rebuilt so property setters can tell the
			// list is incomplete.
			m_initializing = true;

			// first, dispose
			foreach (C1DisplayColumn c in m_columns)
			{
				c.Dispose();
			}

			// next, clear out the old list
			m_columns.Clear();

			if (gridCols != null)
			{
				// next, create our display columns and init their column styles from the column's collection.
				for (int x = 0; x < gridCols.Count; x++)
				{
					C1DataColumn dcol = gridCols[x];

					// VSWhidbeyHyp62346 only create if level 0.
					if (dcol.Level == 0)
					{
						C1DisplayColumn dc = CreateDisplayColumn(dcol);

						// Set the default visibility here because we need this info for the upcoming 
						// foreach statements...
						if (dcol._colStyleInfo.HasVisible)
							dc.Visible = dcol._colStyleInfo.Visible;
						else
							dc.Visible = true;

						m_columns.Add(dc);
					}
				}
			}

			m_colOffset = 0;
			m_leftColumn = m_rightColumn = -1;
			m_currentColumn = 0;

			UpdateImeMode();
			m_initializing = false;
		}

		internal void UpdateImeMode()
		{
			if (m_columns.Count > m_currentColumn &&
				m_columns[m_currentColumn].DataColumn != null)
				m_owner.ImeMode = m_columns[m_currentColumn].DataColumn.ImeMode;
		}

		internal virtual void ChangeDataView()
		{
			_ignoreColCollectionUpdate = true;

			// Runs backward so RemoveAt does not shift indexes still to visit.
			for (int i = m_columns.Count - 1; i >= 0; i--)
			{
				C1DisplayColumn dc = m_columns[i];

				C1DataColumn col = dc.DataColumn;

				if (col.Level != 0)
				{
					if (m_owner.m_hashDisplayColumns == null)
					{
						m_owner.m_hashDisplayColumns = new Hashtable();
					}

					// The key is field name plus level, so the same field on different levels
					// keeps separate entries; a repeated key replaces the earlier column.
					string fieldName = col.DataField + col.Level.ToString();

					// Associate level + DisplayColumn.
					if (m_owner.m_hashDisplayColumns.ContainsKey(fieldName))
					{
						m_owner.m_hashDisplayColumns[fieldName] = dc;
					}
					else
					{
						m_owner.m_hashDisplayColumns.Add(fieldName, dc);
					}

					m_columns.RemoveAt(i);
				}
			}

			// nextColumn is asked from the last index and PrevColumn is the fallback, so the
			// current column ends on a valid column when one exists.
			m_currentColumn = nextColumn(m_columns.Count - 1);
			if (m_currentColumn < 0)
			{
				m_currentColumn = PrevColumn(m_columns.Count - 1);
			}

			_ignoreColCollectionUpdate = false;
		}

		protected internal virtual void RowVisibilityChanged(ViewRow vr)
		{
			// seek the next visible row
			if ((object)m_rows[m_currentRow] == (object)vr)
			{
				if (!vr.Visible)
				{
					int nextRow = NextVisibleRow(m_currentRow + 1);
					if (nextRow < 0)
					{
						nextRow = PrevVisibleRow(m_currentRow - 1);
					}
					
					ResetTopBottomRow();
					ComputeRowPositions();

					if (nextRow >= 0)
					{
						SetCurrentRow(nextRow, false);
					}
				}
			}


			OnSize(false);

			InvalidateClientRect();
		}

		protected internal virtual void AddRow(int newrow)
		{
			ViewRow vr = new ViewRow();

			int nRows = m_rows.Count;

			m_rows.Insert(newrow, vr);

			OnSize(false);
			Invalidate();
		}

		protected internal virtual void DeleteRows()
		{
			int row = m_currentRow;
			int maxRows = MaxRows;

			bool deleted = false;

			// VSWhidbeyTrD28001 should use selection collection rather than the highlight.
			int[] sortedSelRows = m_owner.m_selRows.Cast<int>().OrderByDescending(x => x).ToArray();
			for (int i = 0; i < sortedSelRows.Length; i++)
			{
				// starting at the highest row index...
				int[] selRows = new int[1] { sortedSelRows[i] };

				// remove the rows safely...all the way to the database, IF necessary
		         
				if (m_owner.RemoveRow(selRows, 0))
				{
					deleted = true;
				}
			}
			if (deleted)
			{
			// VSWhidbeyTrD27327
				if (m_marquee == MarqueeEnum.FloatingEditor)
				{
					MaybeShowEditor(false);
				}
			}
		}

		internal virtual void RemoveRow(int row)
		{
			// Clear out our fetch style info...we will refetch once we can.
			ClearRowStyle(row);

			int nRows = m_rows.Count;
			if (row < nRows)
			{
				m_rows.RemoveAt(row);
			}

			OnSize(false);

			// After a removal that leaves the last row at the bottom while scrolled, the view is
			// pulled back so no empty space shows below.
			if ((GetTopRow() != 0) &&
				(GetBottomRow() == (MaxRows - 1)))
			{
				AdjustBottomRow();
			}

			Invalidate();
		}

		protected internal virtual void MoveRow(int oldrow, int newrow)
		{
			// Clear out our fetch style info...we will refetch once we can.
			ClearCachedStyles();

			ViewRow orgvr = m_rows[oldrow];
			m_rows.RemoveAt(oldrow);
			m_rows.Insert(newrow, orgvr);

			OnSize(false);

			Invalidate();
		}

		internal virtual void ClearRowCaches()
		{
			m_rowStyles.Clear();
		}

		/// <summary>
		/// Returns the row in the data view corresponding to
		/// the view row kept in the views... the DataView may
		/// contain more rows than the View, since there is buffering
		/// done for performance and a single row added when AllowAddNew
		/// is set.
		/// </summary>
		/// <param name="viewRowIndex"></param>
		/// <returns></returns>
		internal int GetDataRowIndex(int viewRowIndex)
		{
			// VSWhidbeyTrD24355... when the data is changed, the view ends up with two indexes for a single
			// word...thus nRows in the Initialization step below doesn't expand to the right number, thus
			// this congingency plan, which says that we in this case, we don't know where the row is...or
			// we have a bug, and the value in GetDataRowIndex() is incorrect.
			if (m_owner.m_currencyManager != null &&
				m_owner.m_currencyManager.Count > viewRowIndex)
				return viewRowIndex;
			
			return -1;
		}

		internal virtual void InitializeRows(int nRows)
		{
			// first, dump the cached styles stored in ViewRow and Columns...these will be
			// recreated on an as-needed basis on the fly...later
			ClearRowCaches();

			if (m_columns != null)
			{
				for (int x = 0; x < m_columns.Count; x++)
				{
					m_columns[x]._fetchStyle.Clear();
				}
			}

			if (m_rows != null)
			{
				m_rows.Clear();
			}

			if (nRows > 0)
			{
				// reinitialize the row collection
				m_rows = new ViewRowList(this);

				for (int x = 0; x < nRows; x++)
				{
					ViewRow r = new ViewRow();
					m_rows.Add(r);
				}
			}

			// handle add new row
			if (AllowAddNew)
			{
				ViewRow r = new ViewRow();
				m_rows.Add(r);
			}

			m_rowOffset = 0;
			ResetTopBottomRow();
			m_currentRow = 0;

			if (m_vertSB != null)
			{
				m_vertSB.Value = m_vertSB.Minimum;
			}
		}

		internal void RefreshCol(C1DataColumn dc)
		{
			int c = m_columns.IndexOf(dc);

			InvalidateColHeader(c);
			InvalidateColumn(c);

			for (int r = 0; r < m_rows.Count; r++)
			{
				ClearFetchStyle(r, c);
			}
		}

		internal virtual void RefreshVisibleRow(int row)
		{
			RefreshRow(row);
		}

		internal void maybeRefreshRow(int row)
		{
			// A row past the end is new and is inserted rather than repainted.
			if (row >= m_rows.Count)
			{
				this.AddRow(row);
			}
			else
			{
				this.RefreshRow(row);
			}
		}

		internal virtual void RefreshRow(int row)
		{
			ClearRowStyle(row);

			if (row >= GetTopRow() && row <= GetBottomRow())
			{
				// Frozen columns always paint, so they are invalidated separately from the
				// scrolled range.
				if (FrozenIndex > -1)
				{
					for (int cx = 0; cx <= FrozenIndex; cx++)
					{
						C1DisplayColumn dc = (C1DisplayColumn)m_columns[cx];
						if (dc != null && dc.Visible)
						{
							Rectangle r = GetCellRect(row, cx);
							Invalidate(r);
						}
					}
				}

				for (int cx = GetLeftCol(false); cx <= GetRightCol(false); cx++)
				{
					C1DisplayColumn dc = m_columns[cx];
					if (dc != null && dc.Visible)
					{
						Rectangle r = GetCellRect(row, cx);
						Invalidate(r);
					}
				}

				RefreshRecordSelector(row);
			}
		}

		internal virtual void DirtyRecordSelector(int row)
		{
			RefreshRecordSelector(row);
		}

		internal void RefreshRecordSelector(int row)
		{
            if (m_recordSelectorVisible && row >= GetTopRow() && row <= GetBottomRow())
            {
				Rectangle r = GetRecordSelectorRect(row);
				Invalidate(r);
			}
		}

		internal void RefreshCell()
		{
			InvalidateCell(m_currentRow, m_currentColumn);
		}

		internal void RefreshCell(C1DataColumn dc)
		{
			RefreshCell(m_currentRow, dc);
		}

		// VSWhidbeyTrD29331... more granular refresh when only one changed
		internal void RefreshCell(int row, C1DataColumn dc)
		{
			if (row >= GetTopRow() && row <= GetBottomRow())
			{
				int col = m_columns.IndexOf(dc);
				if (col >= GetLeftCol(false) && col <= GetRightCol(false))
				{
					InvalidateCell(row, col);
				}
			}
		}

		internal void resetRowWidth()
		{
			for (int i = 0; i < m_rows.Count; i++)
			{
				((ViewRow)m_rows[i]).m_size.Width = -1;
			}
		}
        #endregion
    }
}
