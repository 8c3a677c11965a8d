/*
 * Handles the grid view's inline editor events, works out where every cell, heading, footer and
 * record selector sits in left-to-right and right-to-left layouts, and paints the record selector
 * strip, caption and borders. Editor key and mouse events are passed on to the owning grid, with
 * mouse points converted into the owner's client space first. Column and row geometry depends on
 * ComputeColumnPositions and ComputeRowPositions having already filled each column's Left and each
 * row's Top. GetColumnLeft, GetRowTop, GetRowHeight and GetColumnWidth then combine those values
 * with m_dataRect, m_clientRect, the frozen rectangles and the scroll offsets.
 * CalcSpringColumnRatio must run before SpringColumns so that the width ratios and the baseline
 * width are in place.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using C1Common=C1.Win.TrueDBGrid.Util;
using C1.Win.TrueDBGrid;
using C1.Win.TrueDBGrid.Styles;
using C1.Win.TrueDBGrid.Design;

namespace C1.Win.TrueDBGrid.BaseGrid
{
	#region View class
	/// <summary>
	/// View.
	/// </summary>
	public partial class View : IDisposable, IDropDownConsumer, IGridBase
	{
		#region Editing
			
		private void Editor_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// _inKeyEvent stays set while the key is handled so that Editor_Leave does not end the
			// edit partway through; the finally block clears it even when a handler throws.
			_inKeyEvent = true;
            try
            {
                // A pending _ignoreTab swallows exactly one tab character, and any other key
                // clears the flag, so the suppression never outlives the next keystroke.
                if (_ignoreTab && e.KeyChar == '\t')
                {
                    _ignoreTab = false;
                    e.Handled = true;
                    return;
                }
                _ignoreTab = false;
                // _ignoreEcho is also one-shot: it stops a single echo to the owner and is then
                // cleared for every key that reaches this point.
                if (!_ignoreEcho)
                    m_owner.echoKeyPress(e);
                _ignoreEcho = false;
                if (!e.Handled)
                {
                    // Show the combo if this is the first key pressed
                    if (e.KeyChar != (char)27 && e.KeyChar != '\r')
                    {
                        // The dropdown opens only for a column that has a combo which is not yet
                        // visible and whose AutoDropDown is set.
                        if (HasCombo() && !m_comboVisible && m_columns[m_currentColumn].AutoDropDown)
                        {
                            // While a filter is active, the combo is shown only for columns whose
                            // data column allows filtering.
                            if (!IsFilterActive() || m_columns[m_currentColumn].DataColumn.IsFilterAllowed)
                                ShowCombo(true);
                        }
                    }
                    // EditKeyPress should be after ShowCombo so that _comboInEdit will be correct.
                    EditKeyPress(e);
                    // m_ignoreMod is cleared only after a keystroke that nobody marked as handled
                    // has been passed to EditKeyPress.
                    m_ignoreMod = false;
                }
            }
            finally
            {
                _inKeyEvent = false;
            }
		}

		private void Editor_KeyUp(object sender, KeyEventArgs e)
		{
			m_owner.echoKeyUp(e);
		}

		/// <summary>
		/// True only while Editor_TextChanged is running, because that handler resets it in a
		/// finally block.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never)
		]
		protected internal bool EditorTextChanging { get; private set; }

		private void Editor_TextChanged(object sender, EventArgs e)
		{
		    EditorTextChanging = true;
            try
            {
                // On the add-new row with a floating editor, typing first creates the new record;
                // if AddNewRec fails, the change is not marked as modified and the ignore-text
                // value is left as it was.
                if (m_marquee == MarqueeEnum.FloatingEditor && OnAddNewRow())
                {
                    if (!m_owner.AddNewRec())
                    {
                        return;
                    }
                }
                EditorModified = true;
                OnEditChanged(true);

                // Don't allow autosearch type stuff when we're just manually sizing the combo:
                if (HasCombo() && !_comboSelectInProgress)
                {
                    // A text equal to _ignoreFirstTextChangedIfTextIs skips the combo search once,
                    // but empty text always goes through, so clearing the editor still resets the
                    // dropdown position.
                    if (m_editor.Text != _ignoreFirstTextChangedIfTextIs || m_editor.Text == "")
                    {

                        if (m_editor.Text.Length > 0)
                        {
                            // new char() is '\0', so the combo search runs on the editor text with
                            // no extra typed character.
                            _searchCombo(new char());
                        }
                        else
                        {
                            this.LocateDropdownRow((char)0);
                        }
                    }
                }
                // Clearing the value here means the skip above applies to only one text change.
                _ignoreFirstTextChangedIfTextIs = string.Empty;


            }
            finally
            {
                EditorTextChanging = false;
            }
		}
		
		internal void Editor_MouseWheel(object sender, MouseEventArgs e)
		{
			// With the combo open, wheel events scroll the dropdown instead of the grid. The
			// internal dropdown serves combo-box presentations and filtering on columns without
			// their own DropDown, and otherwise the column's DropDown is used.
			if (m_comboVisible)
			{
				C1TrueDBDropdown cmb = null;
				// Propagate wheel events to the dropdown explicitly
				C1DataColumn dataCol = m_columns[m_currentColumn].m_dataCol;
				
				if (dataCol.ValueItems.Presentation == PresentationEnum.ComboBox || 
					dataCol.ValueItems.Presentation == PresentationEnum.SortedComboBox || 
					(dataCol.DropDown == null && IsFilterActive() ) )
				{
					cmb = dataCol.m_internalDropDown;
				}
				else if ( dataCol.DropDown != null  )
				{
					cmb = dataCol.DropDown;
				}

				if ( cmb != null )
				{
					cmb.m_views.OnMouseWheel(e);
					// Marking the event handled keeps the editor from also acting on the wheel; if
					// no dropdown is found, the event goes to neither the dropdown nor the owner.
					if (e is HandledMouseEventArgs)
					{
						((HandledMouseEventArgs) e).Handled = true;
					}
					return;
				}
			}
			else
			{
				m_owner.raiseMouseWheel(e);
			}			
		}

		private void Editor_Leave(object sender, EventArgs e)
		{
			// Focus loss that the GridEditor reports as not yet fired is ignored here, and the
			// edit stays open.
			if (m_editor != null && m_editor.control is GridEditor && ((GridEditor) m_editor.control).NotFiredLostFocus)
				return;
			// Leaving during a key event or while the owner has the mouse down does not end the
			// edit, because those paths handle focus changes themselves.
			if (!_inKeyEvent && !m_owner.m_mouseIsDown)
			{
                // Both values are compared as strings, so a value of 5 and a text of "5" count as
                // unchanged; Convert.ToString turns null into an empty string, so null and "" also
                // count as equal.
                EditorModified = string.Compare(Convert.ToString(_editInitialData), Convert.ToString(m_editor.C1EditorGetValue())) != 0;
				ExitEdit(true, true);
			}
		}

		private bool IsFilterActive()
		{
			return m_owner.IsFilterActive();
		}

		private void Editor_Click(object sender, System.EventArgs e)
		{
			m_owner.echoClick();
		}

		private MouseEventArgs MouseEditorToParent(Control ctl, System.Windows.Forms.MouseEventArgs e)
		{
			Point _LocalPoint;
			_LocalPoint = new Point(e.X , e.Y );
			// The point goes from editor coordinates to screen and then to owner coordinates. With
			// the editor at screen (100,50) and the owner's client origin at screen (80,30), a
			// local (5,5) becomes screen (105,55) and then owner (25,25).
			_LocalPoint = ctl.PointToScreen(_LocalPoint);
			_LocalPoint = m_owner.PointToClient(_LocalPoint);
			return new MouseEventArgs(e.Button , e.Clicks , _LocalPoint.X , _LocalPoint.Y , e.Delta);
		}

        private void Editor_MouseDown(object sender, MouseEventArgs e)
		{
			// Mouse events are re-based into the owner's client space so that the owner's hit
			// testing works as if the click had landed on the grid itself.
			m_owner.echoMouseDown(MouseEditorToParent((Control) sender, e));
		}

        private void Editor_MouseUp(object sender, MouseEventArgs e)
		{
			m_owner.echoMouseUp(MouseEditorToParent((Control) sender, e));

		}

        private void Editor_MouseMove(object sender, MouseEventArgs e)
		{
			m_owner.echoMouseMove(MouseEditorToParent((Control) sender, e));
		}

		private void Editor_DoubleClick(object sender, System.EventArgs e)
		{
			m_owner.echoDoubleClick();
		}

		/// <summary>
		/// Gets column left
		/// </summary>
		internal int GetColumnLeft(int col)
		{
			C1DisplayColumn c = m_columns[col];
			// Column Left values from ComputeColumnPositions are relative to the view, so the
			// client rectangle's left edge is added to place them in the control.
			int left = m_clientRect.Left + c.Left;

			if (IsRTL)
			{
				if (col <= FrozenIndex)
				{
					// Frozen columns in right-to-left mode are mirrored from the frozen area's
					// right edge: with a right edge of 300, Left 0 and Width 80, the column starts
					// at 220.
					left = _frozenRect.Right - c.Left - c.Width;
				}
				else
				{
					// Scrolling columns are mirrored from the data area's right edge, and the
					// horizontal offset is added because scrolling moves them right in this mode:
					// 600 - 100 - 50 + 20 gives 470.
					left = m_dataRect.Right - c.Left - c.Width + m_colOffset;

                    // Make the spring-open column start at the left edge
                    if (m_extendRightCol && (m_colTotalWidth < m_dataRect.Width) && col == PrevColumn(this.MaxCols - 1))
					{
						// GetColumnWidth widens this column by the unused space, so pinning its
						// left edge to the data area's left side makes it fill that gap.
						left = m_dataRect.Left;
					}
				}
			}
			else
			{
				// In left-to-right mode the record selector strip comes before every column.
				left += this.StatusWidth;

				// Scrolling columns start after the frozen block and shift left by the scroll
				// offset: client left 0, StatusWidth 20, Left 100, frozen width 150 and offset 40
				// give 230.
				if (col > FrozenIndex)
					left += _frozenTotalWidth - m_colOffset;
			}

			return 	left;
		}

		/// <summary>
		/// Gets the record selector rect.
		/// </summary>
        internal virtual Rectangle GetRecordSelectorRect(int row)
		{
			// Starting from the header rectangle lets rows -1 and -2 keep the header's top edge;
			// only data rows and the footer change Y.
			Rectangle r = m_headerRect;

			if (row >= 0)
			{
				r = m_dataRect;
				r.Height = GetRowHeight(row);
				r.Y =  GetRowTop(row);
			}
			else if (row == -1)
			{
				r.Height = m_colHeaderHeight;
			}
			else if (row == -2)
			{
				// Get the number of lines on the Filterbar
                r.Height = m_owner.FilterHeight;
            }
			else
			{
				// Any row below -2, such as the -3 passed by DrawRecordSelectors, maps to the
				// column footer strip.
				r.Height = m_colFooterHeight;
				r.Y = m_footerRect.Top;
			}

			r.X = m_clientRect.X;
			// The selector strip is always StatusWidth wide, on the left, or against the client
			// rectangle's right edge in right-to-left mode.
			if (IsRTL)
			{
				r.X = m_clientRect.Right - this.StatusWidth;				
			}
			r.Width = StatusWidth;

			return r;
		}

        internal Rectangle GetRecordSelectorErrorRect(Rectangle r)
        {
            int w = m_owner._errorImage.Width;
            // Keeps the right-hand strip as wide as the error image: a selector at X 0 with Width
            // 20 and an 8-pixel image gives X 12 and Width 8.
            r.X = r.Right-w;
            r.Width = w;
            return r;
        }

		/// <summary>
		/// Gets the column heading rect.
		/// </summary>
		internal virtual Rectangle GetColumnHeadingRect(int col)
		{
			// With column headers switched off, or for a negative column, there is no heading, and
			// callers get Rectangle.Empty.
			if (m_colHeaders == false || col < 0)
			{
				return Rectangle.Empty;
			}

			Rectangle r = Rectangle.Empty;

			// Frozen columns take their top and height base from the frozen header area, and the
			// other columns from the scrolling header area.
			if (col <= FrozenIndex)
			{
				r = this._frozenHeaderRect;
			}
			else
			{
				r = m_headerRect;
			}

			r.Height = m_colHeaderHeight;			

			C1DisplayColumn c = m_columns[col];

			// The width includes the column divider and any spring extension given to the last
			// column.
			r.Width = GetColumnWidth(col);
			int offset = 0;
			if (col > FrozenIndex)
			{
				offset = m_colOffset;
			}
			r.X = m_clientRect.Left + c.Left;

			if (IsRTL == false)
			{
				r.X = m_clientRect.Left + this.StatusWidth + c.Left  - offset;
			}
			else
			{
                r.X = c.Left + offset;
			}

			// X comes from GetColumnLeft so that headings line up with the cells below them in
			// both reading directions.
			r.X = this.GetColumnLeft(col);
			
            return r;
		}

		/// <summary>
		/// Gets the column footer rect.
		/// </summary>
		/// <param name="col">The Col.</param>
		/// <returns></returns>
		internal virtual Rectangle GetColumnFooterRect(int col)
		{
			Rectangle r =  Rectangle.Empty;

            // With footers switched off, Rectangle.Empty is returned before the column is looked
            // up.
            if (!m_colFooters)
            {
                return r;
            }

			C1DisplayColumn c = m_columns[col];

			if (col <= FrozenIndex)
			{
				r = this._frozenFooterRect;
			}
			else
			{
				r = m_footerRect;
			}

			r.Height = m_colFooterHeight;
			r.Width = GetColumnWidth(col);

			// Like the heading, the footer shares the cell's left edge and width, so footers stay
			// aligned during scrolling and spring sizing.
			r.X = GetColumnLeft(col);

			return r;
		}

		/// <summary>
		/// Gets row left.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="offset">Offset.</param>
		/// <returns></returns>
		internal virtual int GetRowLeft(int row, int offset)
		{
			// The base view reports no horizontal row offset for any row.
			return 0;
		}

		/// <summary>
		/// Gets row left.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <returns></returns>
		internal int GetRowLeft(int row)
		{
			// Applies the view's current m_rowOffset.
			return GetRowLeft(row, m_rowOffset);
		}

		/// <summary>
		/// Gets row top.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="offset">Offset.</param>
        /// <returns></returns>
		internal int GetRowTop(int row, int offset)
        {
			// added RowIndex returned into range check: was a problem when row converting from (GetBottomRow + 1)
            if (row >= m_rows.Count || row < 0)
			{
				return 0;
			}

            // Row tops come from ComputeRowPositions and are relative to the data area; the
            // vertical scroll offset is subtracted. Data top 40, row Top 100 and offset 60 give
            // 80. Out-of-range rows get 0.
            return m_dataRect.Top + m_rows[row].Top - offset;
		}

		/// <summary>
		/// Gets row top.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <returns></returns>
		internal virtual int GetRowTop(int row)
		{
			// Uses the view's current vertical scroll offset.
			return GetRowTop(row, m_rowOffset);
		}
		
		/// <summary>
		/// Gets row height.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <returns></returns>
		internal virtual int GetRowHeight(int row)
		{
			// Rows above index 0 that are marked hidden take no space; row 0 is not tested here
			// and goes on to the checks below.
			if (row > 0 && m_rows.Count > row && m_rows[row].internalVisible == false)
			{
				return 0;
			}

			// Negative rows, rows past MaxRows or m_rows, and an empty row list all fall back to
			// the default RowHeight.
			if (row < 0 || row > this.MaxRows - 1 || m_rows.Count == 0 || row >= m_rows.Count)
			{
				return this.RowHeight;
			}

			int height = this.RowHeight;

			// A row's own Height is used only with IndividualRows sizing, and the row divider is
			// added to it: Height 18 with a 1-pixel divider gives 19. Under other sizing modes
			// every row uses RowHeight.
			if (m_allowRowSizing == RowSizingEnum.IndividualRows)
			{
				if (m_rows[row].Height > 0 && m_rows[row].internalVisible == true)
				{
					height = m_rows[row].Height + this.RowDivider.Width;
				}
			}
		
			return height;
		}

		/// <summary>
		/// Gets cell text rect. Note that this isn't the text rect!
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="col">The col.</param>
		/// <returns></returns>
		internal virtual Rectangle CellTextRect(int row, int col)
		{
			return GetCellTextRect(row, col);
		}

		/// <summary>
		/// Gets the edit rect.
		/// </summary>
		/// <returns></returns>
		internal virtual Rectangle GetEditRect(Style style)
		{
			// The edit box is the cell's text area, shrunk to the style's inner rectangle and
			// narrowed by any button width so the editor does not cover the button.
			C1DisplayColumn dc = m_columns[m_currentColumn];
			Rectangle r = CellTextRect(this.m_currentRow, this.m_currentColumn);
			r = style.innerRect(r);
            r.Width -= AdjustForButtons(this.m_currentRow, this.m_currentColumn, dc.Button, dc.ButtonAlways, true);
            
            // The rectangle is clipped to the frozen or scrolling area that holds the column, so a
            // partly scrolled-out cell never gets an editor over the other area.
            if ( m_currentColumn <= FrozenIndex )
            {
                r.Intersect(this._frozenRect);
            }
            else
            {
                r.Intersect(this.m_dataRect);
            }
            return r;
		}

        internal Rectangle GetEditRect()
        {
            // Looks up the current cell's value and style so that the editor gets the same inner
            // margins the painted cell uses.
            C1DisplayColumn dc = m_columns[m_currentColumn];
            object val = GetData(m_currentRow, dc, -1);
            Style style = GetCellStyle(m_currentRow, m_currentColumn, val.ToString(),false);

            return GetEditRect(style);
        }

		/// <summary>
		/// Gets cell text rect.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="col">The column.</param>
		/// <returns></returns>
		internal virtual Rectangle GetCellTextRect(int row, int col)
		{
			Rectangle r = GetCellRect(row, col);

			C1DisplayColumn dc = m_columns[col];
			// Removes the column divider from the width and the row divider from the height. In
			// right-to-left mode the divider sits on the left, so X also moves right by its width.
			r.Width -= dc.ColumnDivider.Width;

			if (IsRTL)
			{
				r.X += dc.ColumnDivider.Width;
			}

			r.Height -= this.RowDivider.Width;

			return r;
		}

		/// <summary>
		/// Gets cell rect.
		/// </summary>
		internal virtual Rectangle CellRect(int row, int col)
		{
			return GetCellRect(row, col);
		}

		/// <summary>
		/// Gets cell rect.
		/// </summary>
		internal virtual Rectangle GetEmptyCellRect(int row, int col)
		{
			return GetCellRect(row, col);
		}

		/// <summary>
		/// Gets cell rect.
		/// </summary>
		/// <param name="row">Row.</param>
		/// <param name="col">Column.</param>
		internal virtual Rectangle GetCellRect(int row, int col)
		{
			Rectangle r = Rectangle.Empty; 
			// Columns that are missing return Rectangle.Empty instead of a partly built rectangle.
			if (m_columns[col] == null)
			{
				return Rectangle.Empty;
			}

			// Each part comes from the shared geometry methods, so the cell rectangle includes
			// both dividers and the spring extension.
			r.Y = GetRowTop(row);
			r.Height = GetRowHeight(row);
			r.Width = GetColumnWidth(col);

			if (m_columns[col] == null)
			{
				return Rectangle.Empty;
			}

			r.X = GetColumnLeft(col);

			return r;
		}

		/// <summary>
		/// Gets cell top.
		/// </summary>
		/// <param name="dc">Header.</param>
		internal virtual int GetCellTop(C1.Win.TrueDBGrid.C1DisplayColumn dc)
		{
			return 0;
		}

		/// <summary>
		/// Gets cell rect within border with an offset to center the text.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="col">The column.</param>
		/// <returns></returns>
		internal Rectangle GetCellInternalRect(int row, int col)
		{
			// Narrows the text rectangle by the cell style's inner rectangle, leaving the area
			// where content is drawn.
			Rectangle r = this.CellTextRect(row, col);
			return this.GetCellStyle(row, m_columns[col], false, false).innerRect(r);
		}

		/// <summary>
		/// Gets width of all open close style open/close buttons
		/// </summary>
		/// <returns></returns>
		internal int GetOpenCloseOffset()
		{
			int w = 0;
			// Only a GroupByView has open/close buttons: one button width per grouped column, so 3
			// groups of 16 pixels give 48. Any other view gets 0.
			GroupByView gByParent = this as GroupByView;
			if (gByParent != null)
			{
				w = (gByParent.m_sizeOpenClose.Width * gByParent.GroupedColumns.Count);
			}

			return w;
		}

		/// <summary>
		/// Gets column width.
		/// </summary>
		/// <param name="col">Col index.</param>
		internal int GetColumnWidth(int col)
		{
			C1DisplayColumn c = m_columns[col];

			// A column's width includes its divider.
			int tw = c.Width + c.ColumnDivider.Width;
            
            // Extend the last column to fill the remaining space
            if (m_extendRightCol && (m_colTotalWidth < m_dataRect.Width) && col == PrevColumn(this.MaxCols - 1))
			{
				// The leftover width is added, and in left-to-right mode the open/close buttons
				// are subtracted. A 100-pixel column with a 1-pixel divider, a total of 400 and a
				// data width of 500 gives 201, or 153 after 48 pixels of buttons.
				tw += m_dataRect.Width - m_colTotalWidth;
				if (!IsRTL)
					tw -= this.GetOpenCloseOffset();
			}

			return tw;
		}

		
		/// <summary>
		/// Returns if key press was handled.
		/// </summary>
		/// <remarks>Note secondary grids of twinview will not have this set properly.</remarks>
		internal bool IsKeyPressHandled { get; private set; }

		/// <summary>
		/// Returns or sets FetchFilterStyles.		
		/// </summary>
		internal bool FetchFilterStyles {
			get; set;
		}

		/// <summary>
		/// Set by Editor_TextChanged and recomputed by Editor_Leave from the initial and current
		/// editor values.
		/// </summary>
		internal bool EditorModified { get; set; }

		
		#endregion

		#region Selection
		internal void CellSelection(int row, int col, int rowCount, int colCount)
		{
			// Any earlier selection is cleared and its state saved before the new block is built.
			DeselectAll();
			SaveSelectionState(false);			
			m_resizeType = ResizeType.Selecting;
			RangeSelectionHandler rangeHandler = m_owner.m_rangeSelectionHandler;
			// Every cell in the rowCount by colCount block is added column by column; a zero count
			// adds nothing.
			for (int j = col; j < col + colCount; j++)
			{
				for (int i = row; i < row + rowCount; i++)
				{
					rangeHandler.extendSelection(this, i, j);					
				}
			}
			// When the saved selection state is restored, resizing is reset and the mouse is not
			// captured; otherwise capture keeps the Selecting mode working for later mouse moves.
			if (MaybeRestoreSelectionState())
			{
				ResetResize();
				return;
			}
			SetCapture();
		}

		internal void OnClearSelectedRows()
		{
			m_rowSelectionHandler.OnClearSelectedRows();
		}

		#endregion

		#region Misc.

		internal RightToLeft RightToLeft
		{
			get
			{
				return m_owner.RightToLeft;
			}
		}

		internal virtual void DeactivateFilter()
		{

		}

        /// <summary>
        /// Gets left start pos.
        /// </summary>
        /// <returns></returns>
		internal virtual int GetLeftStartPos()
		{
			return 0;
		}

		/// <summary>
		/// Resets the header filters.
		/// </summary>
        internal void ResetHeaderFilters()
        {
            bool changed = false;

            // Only a C1TrueDBGrid owner with at least one display column has its column filters
            // cleared.
            if (m_columns.Count > 0 && m_owner is C1TrueDBGrid)
            {
                foreach (C1DataColumn col in ((C1TrueDBGrid)m_owner).Columns)
                {
                    if (col.Filter != null && col.Filter.IsActive)
                    {
                        col.Filter.Reset();
                        changed = true;
                    }
                    // Both the plain and the escaped multi-value filter text are cleared together,
                    // so neither keeps an old value.
                    if (!string.IsNullOrEmpty(col.FilterText))
                    {
                        col.FilterText = "";
                        col.FilterMultiTextEscaped = "";
                        changed = true;
                    }
                }
            }
            
            // OnFilterChanged runs at most once, and only when some filter or filter text was
            // actually cleared.
            if (changed)
                OnFilterChanged(false, false);
        }

		#endregion

		#region Calculation

		/// <summary>
		/// Gets total width.
		/// </summary>
		/// <returns></returns>
		internal int GetTotalColWidths()
		{
			int tw = 0;
			int maxCols = this.MaxCols;
			// get total width
			for (int col = 0; col < maxCols; col++)
			{
				C1DisplayColumn c = m_columns[col];
				// Missing and hidden columns add nothing; each visible column adds its width and
				// divider, so widths 100 and 80 with 1-pixel dividers give 183.
				if (c != null && c.Visible)
				{
					tw += c.Width + c.ColumnDivider.Width;
				}
			}

			return tw;
		}

		/// <summary>
		/// Computes display column positions.
		/// </summary>
		/// <remarks>
		/// Display column positions are relative to the view which contains the columns.
		/// They are not relative to the frame.
		/// </remarks>
		internal virtual void ComputeColumnPositions()
		{
		    int rtlLeft, endColIndex, i;
		    C1DisplayColumn c;
		    int ltrLeft = 0;
		    int startColIndex;
		    C1DisplayColumn c2;
            
			if (IsRTL)
			{
				rtlLeft = 0;
                // m_colTotalWidth covers only the scrolling columns; GetColumnWidth and
                // GetColumnLeft compare it with the data width to decide on spring extension.
                this.m_colTotalWidth = GetTotalColWidths() - _frozenTotalWidth;
				// position frozen columns first
				for (i = 0; i <= FrozenIndex; i++)
				{
					c = m_columns[i];
				
					if (c != null)
					{						
						// A hidden column still gets the current Left, but the position only
						// advances for visible columns.
						c.Left = rtlLeft;
					
						if (c.Visible)
						{
							rtlLeft += c.Width + c.ColumnDivider.Width;
						}
					}
				}

				// Scrolling columns are numbered again from 0, because GetColumnLeft measures them
				// from the data area instead of the frozen area.
				rtlLeft = 0;		

				for (endColIndex = this.MaxCols, startColIndex = FrozenIndex + 1; startColIndex < endColIndex; startColIndex++)
				{
					c2 = m_columns[startColIndex];
					// Columns after FrozenIndex that are still flagged Frozen get no new position
					// here.
					if (c2 != null && c2.Frozen == false)
					{
						c2.Left = rtlLeft;
						if (c2.Visible)
						{
							rtlLeft += c2.Width + c2.ColumnDivider.Width;
						}
					}
				}

				return;
			}
			

			// Left-to-right layout starts at GetLeftStartPos, which is 0 in the base view.
			ltrLeft = GetLeftStartPos();			

			// get total width
            this.m_colTotalWidth = GetTotalColWidths() - _frozenTotalWidth;
			int maxCols = this.MaxCols;
            // position frozen columns first
			for (int col = 0; col <= FrozenIndex; col++)
			{
				C1DisplayColumn c1 = m_columns[col];				
				
				if (c1 != null)
				{
					c1.Left = ltrLeft;
					
					if (c1.Visible)
					{
						ltrLeft += c1.Width + c1.ColumnDivider.Width;
                    }
				}
			}

            // When frozen columns added width, scrolling columns restart at 0 because
            // GetColumnLeft adds _frozenTotalWidth. Frozen widths 50 and 60 give Lefts 0 and 50,
            // ltrLeft becomes 110 and is then reset.
            if (ltrLeft != GetLeftStartPos())
            {
                ltrLeft = 0;
            }

		    for (int col = FrozenIndex + 1; col < maxCols; col++)
			{
				C1DisplayColumn c3 = m_columns[col];
                if (c3 != null && c3.Frozen == false)
				{
					c3.Left = ltrLeft;
					if (c3.Visible)
					{
						ltrLeft += c3.Width + c3.ColumnDivider.Width;
					}
				}
			}			
		}

        /// <summary>
        /// Computes display row positions.
        /// </summary>
        /// <remarks>
        /// Display row positions are relative to the view which contains the rows.
        /// They are not relative to the frame.
        /// </remarks>
        internal virtual void ComputeRowPositions()
        {
            int top = 0;
            // The total is reset first so that an empty row list leaves it at 0.
            m_rowTotalHeight = 0;
            if (m_rows.Count == 0)
                return;
			// Only rows below both MaxRows and the row count get a position.
			for (int r = 0; r < Math.Min(MaxRows, m_rows.Count); r++)
			{
				ViewRow vr = (ViewRow)m_rows[r];
                if (vr != null)
                {
                    vr.Top = top;
                    // Hidden rows share the top of the next row and add no height: heights 20,
                    // hidden and 25 give tops 0, 20 and 20, and a total of 45.
                    if (vr.internalVisible)
                    {
                        int h = GetRowHeight(r);
                        top += h;
                        m_rowTotalHeight += h;
                    }
                }
            }
        }

        internal void CalcSpringColumnRatio()
        {
            _springWidth = 0;
            // The current data width becomes the baseline that SpringColumns scales against.
            _originalClientWidth = m_dataRect.Width;
            for (int col = 0; col < MaxCols; col++)
            {
                C1DisplayColumn c = m_columns[col];
                // Only visible, sizable columns take part in springing.
                if (c != null && c.Visible && c.AllowSizing)
                {
                    _springWidth += c.Width;
                }
            }
            for (int col = 0; col < MaxCols; col++)
            {
                C1DisplayColumn c = m_columns[col];
                if (c != null && c.Visible && c.AllowSizing)
                {
                    // Each column's ratio is its share of the combined width: widths 100 and 300
                    // give 0.25 and 0.75.
                    c.SpringRatio = (float)c.Width / _springWidth;
                }
            }
        }

        /// <summary>
        /// Spring columns.
        /// </summary>
        internal virtual void SpringColumns(Rectangle oldrect, Rectangle newrect)
        {
            // Springing is skipped until the owner finishes initialization.
            if (!m_owner.m_initComplete)
            {
                return;
            }
            // The record selector strip is not scaled, so its width is taken off the new width
            // first.
            int newWidth = newrect.Width - this.StatusWidth;
            int total = newWidth;
            for (int col = 0; col < MaxCols; col++)
            {
                C1DisplayColumn c = m_columns[col];
                if (c != null && c.Visible && c.AllowSizing && _originalClientWidth != 0)
                {
                    // Each column is scaled by the ratio of the new width to the baseline:
                    // baseline 500, spring width 400, ratio 0.25 and new width 600 give 120. A
                    // zero baseline skips every column.
                    int width = (int)(((float)newWidth / _originalClientWidth) * _springWidth * c.SpringRatio);

                    // A computed width at or below a nonzero MinWidth is clamped to MinWidth;
                    // otherwise the scaled width is applied.
                    if ((c.MinWidth != 0 && width > c.MinWidth) || c.MinWidth == 0)
                    {
                        c.setWidth(width);
                        total -= width;
                    }
                    else if (c.MinWidth != 0 && width <= c.MinWidth)
                    {
                        c.setWidth(c.MinWidth);
                    }
                }
            }
            // Repaints once after all columns have been resized.
            Invalidate();
        }

		#endregion
		
		#region Painting

		internal virtual void ClipRecordSelectors(PaintEventArgs e)
		{
			// The clip covers the selector strip over the data area's height, on the right in
			// right-to-left mode, so row selectors cannot paint into the header or footer corners.
			Rectangle r = m_dataRect;
			r.X = m_clientRect.X;
			r.Width = this.StatusWidth;
			if (IsRTL)
			{
				r.X = m_clientRect.Right - this.StatusWidth;
			}
			e.Graphics.SetClip(r);
		}

		internal virtual void DrawEmptyRecSelectors(PaintEventArgs e)
		{
			Rectangle r;
			int lastrow;
			// Empty selectors begin just below the last shown row's selector, or at the top of the
			// data area when there are no rows.
			if (m_rows.Count > 0)
			{
				lastrow = GetBottomRow();
				r = GetRecordSelectorRect(lastrow);
				r.Y = r.Bottom;
			}
			else
			{
				r = ClientRect;
				r.Y = m_dataRect.Top;
				r.Width = this.StatusWidth;
			}
			r.Height = this.RowHeight;
			Image img;
			// Standard-row selectors are painted one RowHeight at a time until the data area's
			// bottom; when the first one already reaches that edge, it is still painted once and
			// the clip trims it.
			if (r.Bottom < m_dataRect.Bottom) // retrieve the image for painting in each iteration
			{
				while (r.Top < m_dataRect.Bottom)
				{
					img = m_owner.Glyphs[GlyphType.StandardRow];
					m_styleRecordSelector.Draw(e.Graphics, r, img);
					r.Offset(0, RowHeight);
				}
			}
			else
			{
				img = m_owner.Glyphs[GlyphType.StandardRow];
				m_styleRecordSelector.Draw(e.Graphics, r, img);
				r.Offset(0, RowHeight);
			}
		}

		internal void DrawFilterBarRecordSelector(System.Drawing.Graphics g, Rectangle r)
		{
			Image img = m_owner.Glyphs[GlyphType.FilterBar];
			// The shared style is cloned so that changing the border type and image does not
			// affect other selectors.
			Style s = m_styleRecordSelector.Clone();

			// In popup flat mode the selector is raised when m_popup.isRaised reports it for the
			// filter bar.
			if (m_owner.m_flatMode == FlatModeEnum.Popup && m_popup.isRaised(PopupEnum.RecSel, r, 0, -1))
			{
				s.Borders.BorderType = BorderTypeEnum.Raised;
			}
			s.ForegroundImage = img;
			if (m_owner.Renderer != null)
			{
				int index = m_owner.m_splits.IndexOf(this);
				GridRenderer.CellType cellType = C1.Win.TrueDBGrid.GridRenderer.CellType.RecordSelector;

				// RenderCell returns the parts the renderer drew, and the style paints only the
				// rest, so no part is drawn twice.
				DrawCellFlags rendering = m_owner.RenderCell(g, r, index, -1, -1, "", s, cellType);
				s.Draw(g, r, "", false, false, DrawCellFlags.All & ~rendering);
			}
			else
			{
				s.Draw(g, r, "", false, false);
			}
		}


        internal void DrawVisibleRecordSelector(System.Drawing.Graphics g, int row, Rectangle clip)
        {
            bool hasError;
            Rectangle rs = GetRecordSelectorRect(row);
            // Selectors outside the clip rectangle are skipped entirely.
            if (clip.IntersectsWith(rs))
            {
                hasError = HasRowError(row);

                Style s;
                // The current row uses the row selector style and other rows use the record
                // selector style; both are cloned because they are changed below.
                if (row == m_currentRow)
                    s = (Style)m_styleRowSelector.Clone();
                else
                    s = (Style)m_styleRecordSelector.Clone();

                // Left and right border widths are swapped so that the selector's borders mirror
                // in right-to-left mode.
                if (IsRTL)
                {
                    int tmp = s.Borders.Left;
                    s.Borders.Left = s.Borders.Right;
                    s.Borders.Right = tmp;
                }

                if (m_owner.m_flatMode == FlatModeEnum.Popup && m_popup.isRaised(PopupEnum.RecSel, rs, 0, row))
                {
                    s.Borders.BorderType = BorderTypeEnum.Raised;
                }
                // A left button held inside this selector draws it pressed, except while a column
                // is being moved.
                bool mouseCaptured = false;
                Point pt = new Point(Control.MousePosition.X, Control.MousePosition.Y);
                Point ptClient = m_owner.PointToClient(pt);
                /*
                 * if mouse label pushed down, record selector must be pushed down as well
                 * no inform is needed when column is moved, cause column selector is pushed down already
                 */
                if (rs.Contains(ptClient) && (Control.MouseButtons == MouseButtons.Left) && m_resizeType != ResizeType.ColMoving)
                {
                    mouseCaptured = true;
                }
                Image img = null;
                // Glyph order: the add-new row comes first, then the modified glyph for a dirty
                // current row, then the current-row glyph (far-aligned in right-to-left mode), and
                // otherwise the standard glyph.
                if (OnAddNewRow(row))
                {
                    img = GetAddNewImg();
                }
                else if (m_currentRow == row)
                {
                    if (m_owner.IsDirty())
                    {
                        img = GetModRowImg();
                    }
                    else
                    {
                        img = GetCurRowImg();
                        if (IsRTL)
                            s.getBaseStyle().SetAttribute(AttributeFlags.ForegroundImagePos, ForeGroundPicturePositionEnum.Far);
                    }
                }
                else
                {
                    img = m_owner.Glyphs[GlyphType.StandardRow];
                }

                // With a row error the glyph is aligned left, leaving the right strip free for the
                // error image drawn afterwards.
                if (hasError)
                {
                    s.getBaseStyle().SetAttribute(AttributeFlags.AlignImage, AlignImageEnum.Left);
                }

                s.ForegroundImage = img;

                if (m_owner.Renderer != null)
                {
                    // drawing with renderer
                    int index = m_owner.m_splits.IndexOf(this);
                    GridRenderer.CellType cellType = C1.Win.TrueDBGrid.GridRenderer.CellType.RecordSelector;
                    if (mouseCaptured)
                        cellType = C1.Win.TrueDBGrid.GridRenderer.CellType.RecordSelectorSelected;

                    // As with the filter bar, RenderCell reports what it painted, and the style
                    // fills in the remaining parts.
                    DrawCellFlags rendering = m_owner.RenderCell(g, rs, index, row, -1, "", s, cellType);
                    s.Draw(g, rs, "", false, mouseCaptured, DrawCellFlags.All & ~rendering);
                }
                else
                {
                    s.Draw(g, rs, "", false, mouseCaptured, ClientRect);
                }

                if (hasError)
                {
                    rs = GetRecordSelectorErrorRect(rs);
                    g.DrawImage(m_owner._errorImage, rs.Left, rs.Top);
                }

            }
        }

        internal virtual void DrawVisibleRecordSelectors(PaintEventArgs e)
        {
            try
            {
                if (MaxRows > 0 && VisibleCols > 0)
                {
                    // Rows from the top to the bottom visible row are painted, skipping hidden
                    // rows and any index beyond m_rows.
                    for (int row = GetTopRow(); row >= 0 && row <= GetBottomRow(); row++)
                    {
                        if (m_rows.Count > 0)
                        {
                            if (row < m_rows.Count && m_rows[row].internalVisible)
                            {
                                DrawVisibleRecordSelector(e.Graphics, row, e.ClipRectangle);
                            }
                        }
                    }
                }
            }
            catch (ArgumentOutOfRangeException) // fixed bug with rows changed asynchronously
            {
            }
        }    

		private void DrawCaption(PaintEventArgs e)
		{
			// No caption text means no caption strip is painted.
			if (m_caption.Length == 0)
			{
				return;
			}

			Rectangle r = this.ClientRect;
			r.Height= m_captionHeight;

			if (e.ClipRectangle.IntersectsWith(r))
			{
				Style s = m_styleCaption;
				// The inactive style replaces the caption style only when the owner lacks focus
				// and _allowInactiveStyle is set.
				if (!m_owner.ContainsFocus)
				{
                    if (m_owner._allowInactiveStyle)
						s = m_styleInactive;
				}

				s.Draw(e.Graphics,
					r,
					m_caption);
			}
		}

		private Image GetAddNewImg()
		{
			return m_owner.Glyphs[GlyphType.AddNewRow];
		}

		private Image GetModRowImg()
		{
			return m_owner.Glyphs[GlyphType.ModifiedRow];
		}

		private Image GetCurRowImg()
		{
			return m_owner.Glyphs[GlyphType.CurrentRow];
		}
		
		private void DrawRecordSelectors(PaintEventArgs e)
		{
			Rectangle r;
			int VisibleCols = this.VisibleCols;

			// The header corner uses row -1 and the footer corner uses row -3; both are drawn
			// before ClipRecordSelectors narrows the clip to the data area.
			if (m_colHeaders == true && VisibleCols > 0)
			{
				r = GetRecordSelectorRect(-1);
				if (e.ClipRectangle.IntersectsWith(r))
				{
					Image img = m_owner.Glyphs[GlyphType.HeaderRow];
					if (m_owner.Renderer != null)
					{
						int index = m_owner.m_splits.IndexOf(this);
						m_owner.RenderCell(e.Graphics, r, index, -1, -1, "", m_styleRecordSelector, C1.Win.TrueDBGrid.GridRenderer.CellType.TopLeft);
                        m_styleRecordSelector.Draw(e.Graphics, r, img, DrawCellFlags.Content);
                    }
					else
					{
						m_styleRecordSelector.Draw(e.Graphics, r, img);
					}
				}
			}

			if (m_colFooters == true && VisibleCols > 0)
			{
				r = GetRecordSelectorRect(-3);
				if (e.ClipRectangle.IntersectsWith(r))
				{
					Image img = m_owner.Glyphs[GlyphType.FooterRow];
					if (m_owner.Renderer != null)
					{
						int index = m_owner.m_splits.IndexOf(this);
						m_owner.RenderCell(e.Graphics, r, index, -2, -1, "", m_styleRecordSelector, C1.Win.TrueDBGrid.GridRenderer.CellType.BottomLeft);
						m_styleRecordSelector.Draw(e.Graphics, r, img, DrawCellFlags.Content);
					}
					else
					{
						// Without a renderer, the footer corner gets a dark line above and below,
						// and the style is drawn between them in a rectangle one pixel shorter.
						Pen p = new Pen(SystemColors.ControlDark);
						e.Graphics.DrawLine(p, r.Left, r.Top, r.Right, r.Top);
						r.Y++;
						r.Height--;
						m_styleRecordSelector.Draw(e.Graphics, r, img);
						e.Graphics.DrawLine(p, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
						p.Dispose();
					}
				}
			}

			// From here on, painting is limited to the selector strip beside the data rows.
			ClipRecordSelectors(e);

			DrawVisibleRecordSelectors(e);

			// Empty selectors are painted only when the owner shows empty rows and at least one
			// column is visible.
			if (m_owner.m_emptyRows && VisibleCols > 0)
			{
				DrawEmptyRecSelectors(e);
			}
		}

        private void DrawBorders(PaintEventArgs e)
        {
            // no need to draw borders if there are no border sides or owner is null
            if (m_borderSide == 0 || m_owner == null)
                return;

            Border3DStyle toDraw = BorderStyle;
            // Bump, etched, raised and sunken borders are 2 pixels wide, and every other style is
            // 1.
            int w = 1;
            if (toDraw == Border3DStyle.Bump || toDraw == Border3DStyle.Etched || toDraw == Border3DStyle.Raised || toDraw == Border3DStyle.Sunken)
                w = 2;

            Rectangle border = this.ClientRect;
            Border3DSide myBorderSide = m_borderSide;
            // In right-to-left mode a left side adds a right side and a right side adds a left
            // side, so either one ends up drawn on both edges.
            if (IsRTL)
            {
                if ((m_borderSide & Border3DSide.Left) != 0)
                {
                    myBorderSide |= Border3DSide.Right;
                }
                if ((m_borderSide & Border3DSide.Right) != 0)
                {
                    myBorderSide |= Border3DSide.Left;
                }
            }

            // The rectangle grows outward on each chosen side so that the border lies outside
            // ClientRect: X 10 and width 100 with 2-pixel left and right sides give X 8 and width
            // 104.
            if ((myBorderSide & Border3DSide.Left) != 0)
            {
                border.X -= w;
                border.Width += w;
            }
            if ((myBorderSide & Border3DSide.Right) != 0)
            {
                border.Width += w;
            }
            if ((myBorderSide & Border3DSide.Top) != 0)
            {
                border.Y -= w;
                border.Height += w;
            }
            if ((myBorderSide & Border3DSide.Bottom) != 0)
            {
                border.Height += w;
            }
            ControlPaint.DrawBorder3D(e.Graphics, border, toDraw, myBorderSide);
        }

		#endregion

		#region Scrolling
        
		private void VertSB_LocationChanged(object sender, EventArgs e)
		{
			if (m_owner != null)
			{
				// The scroll bar layout is redone when a moved vertical bar extends past the
				// owner's right edge.
				if (m_vertSB.Location.X + m_vertSB.Width > m_owner.Width)
					DisplayScrollBars();
			}
		}

		private void HorzSB_LocationChanged(object sender, EventArgs e)
		{
			if (m_owner != null)
			{
				// The scroll bar layout is redone when a moved horizontal bar extends past the
				// owner's bottom edge.
				if (m_horzSB.Location.Y + m_horzSB.Height > m_owner.Height)
					DisplayScrollBars();
			}
		}

		internal bool IsRTL
		{
			get
			{
				// With no owner, the view lays out left to right.
				return m_owner != null && m_owner.IsRTL;
			}
		}

        internal virtual Style GetColumnHeaderStyle(C1DisplayColumn dc)
        {
            // A clone is returned so that callers can change the style without altering the
            // column's heading style.
            return (Style) dc.HeadingStyle.Clone();
        }

        internal virtual Style GetColumnHeaderHotStyle(C1DisplayColumn dc)
        {
            // The hot style falls back to the normal heading style when it is default and its
            // grandparent has no attributes; a missing parent makes the comparison false, and the
            // hot style is cloned.
            if (dc.HeadingHotStyle.IsDefault && dc.HeadingHotStyle.Parent?.m_Parent?.GetAttributes().Count == 0)
            {
                return this.GetColumnHeaderStyle(dc);
            }
            return (Style) dc.HeadingHotStyle.Clone();
        }

		internal virtual Style GetColumnSelectorStyle(C1DisplayColumn dc)
		{
            // Uses the same fallback rule as the hot style, applied to the column selector style.
            if (dc.ColumnSelectorStyle.IsDefault && dc.ColumnSelectorStyle.Parent?.m_Parent?.GetAttributes().Count == 0)
			{
				return this.GetColumnHeaderStyle(dc);
			}

			return (Style) dc.ColumnSelectorStyle.Clone();
		}

		/// <summary>
		/// Gets the width added to a column header by its images
		/// </summary>
		/// <param name="c"></param>
		/// <returns></returns>
		private int GetColumnHeaderImagesIncrementalWidth(C1DisplayColumn c)
		{
			// The sort glyph width counts when sorting is allowed, and the filter glyph width
			// counts when the column can filter from its header.
			int imagesWidth = 0;
			if (m_owner.AllowSort)
			{
				//Sort image
				imagesWidth += ((Bitmap)m_owner.Glyphs[GlyphType.SortAscending]).Width;
			}
			
			if (((IColumn) c).CanFilterHeader)
			{
				//Filter image
				imagesWidth += ((Bitmap)m_owner.Glyphs[GlyphType.FilteredColumn]).Width;
			}

			return imagesWidth;
		}

		private AlignHorzEnum adjustHorzAlignmentForRTL(AlignHorzEnum currentAlignment, Type dataType, bool ignoreDataType)
		{
			AlignHorzEnum alignHorz = currentAlignment;

			// In right-to-left mode, Near and Far swap for non-string data, or for any data when
			// ignoreDataType is set, so a numeric Near becomes Far. String columns and other
			// alignments are left unchanged.
			if (m_owner.RightToLeft == RightToLeft.Yes)
			{
				if ((ignoreDataType == true) || (dataType != typeof(String)))
				{
					switch(alignHorz)
					{
						case AlignHorzEnum.Far:
							alignHorz = AlignHorzEnum.Near;
							break;
						case AlignHorzEnum.Near:
							alignHorz = AlignHorzEnum.Far;
							break;
						default:
							break;
					}
				}
			}

			return alignHorz;
		}

		#endregion
    }
	#endregion    
}
