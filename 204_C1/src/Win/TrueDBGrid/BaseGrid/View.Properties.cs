/*
 * Holds the View's layout queries, property accessors and in-cell editing logic for one split of
 * the grid. Left/right column and top/bottom row are computed from the scroll offsets and
 * m_dataRect, then cached in fields where -1 means "not yet computed". Style and column change
 * handlers turn each kind of change into the narrowest repaint they can. Key presses from the
 * editor flow through EditKeyPress, which fires BeforeColEdit through MaybeFireBeforeEditEvents,
 * searches or autocompletes the dropdown through _searchCombo, and commits a choice through
 * DropDownChanged. BeginComboEdit starts editing if needed, seeds the dropdown with the current
 * value and shows the popup.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.TrueDBGrid;
using C1.Win.TrueDBGrid.Util;
using C1.Win.TrueDBGrid.Styles;
using C1.Win.TrueDBGrid.Localization;
using System.Collections.Generic;		
		
namespace C1.Win.TrueDBGrid.BaseGrid
{
	// View represents a single view of data.
	// The main data list is held by the GridBase object, but
	// each view may have its own sort and scroll and lock position etc.
	// Very often there is only one view.
	// A view may not have a active DataList if there is not enough space.
	public partial class View : IDisposable, IDropDownConsumer, IGridBase
	{
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
			// ClientRect is the area used by the view for drawing, including the scroll bars
		protected internal virtual Rectangle ClientRect
		{
			get 
			{
				return m_clientRect;
			}
			// SpringColumns runs before the field is assigned, so it receives the old rectangle in
			// m_clientRect and the incoming one in value; it is skipped while serializing or when
			// spring mode is off.
			set
			{
				// only try to adjust zero width columns
				if (!m_serializing && m_springMode) 
					SpringColumns(m_clientRect, value);
				m_clientRect = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		protected internal virtual Border3DSide BorderSide
		{
			get
			{
				return m_borderSide;
			}
			set
			{
				m_borderSide = value;
			}
		}

		// group indexes used by grid layout copied from dataview
		internal virtual int[] internalGroups
		{
			get
			{
				// Returns the stored array reference itself, so changes made by a caller to its
				// elements are seen by this view.
				return m_groupIndex;
			}
			set
			{
				m_groupIndex = value;
			}
		}
		
		
		/// <summary>
		/// A caption style change calls OnSize to recompute the layout before repainting the whole
		/// view. Normal style changes below only repaint the client rect, and record selector
		/// changes repaint only while selectors are shown.
		/// </summary>
		internal void OnCaptionStyleChanged(object sender, GridStyleEventArgs e)
                  {
                   OnSize(false);
                   Invalidate();
                  }
                  
            private void OnNormalStyleChanged(object sender, GridStyleEventArgs e)
                 {
                  Invalidate(m_clientRect);
                 }
  
            private void OnRecordSelectorStyleChanged(object sender, GridStyleEventArgs e)
                 {
                  if (m_recordSelectorVisible) InvalidateRecordSelectors();
                 }
            
            /// <summary>
            /// Returns without action when dc is not one of this view's columns; otherwise each
            /// kind of change picks the smallest region to invalidate.
            /// </summary>
            protected internal virtual void OnDisplayColumnChanged(C1DisplayColumn.ColumnChangedEnum what, C1DisplayColumn dc) 
		{
			int c = m_columns.IndexOf(dc);
			if (c < 0) return;

			switch (what) 
			{
				case C1DisplayColumn.ColumnChangedEnum.CaptionStyle:
					InvalidateColHeader(c);
					break;
				case C1DisplayColumn.ColumnChangedEnum.All:
				case C1DisplayColumn.ColumnChangedEnum.ColumnStyle:
					InvalidateColumn(c);
					break;
				case C1DisplayColumn.ColumnChangedEnum.FooterStyle:
					InvalidateColFooter(c);
					break;
				case C1DisplayColumn.ColumnChangedEnum.ColumnDivider:
					// A divider change only affects layout when the column is between the cached
					// left and right displayed columns; otherwise nothing is recomputed.
					if (c >= GetLeftCol(false) && c <= GetRightCol(false))
					{
						ComputeColumnPositions();
						// no need to invalidate the editor here. 
						// it is handled by InvalidateEditor
						Invalidate(ClientRect);
					}
					break;
				// A caption divider sits between two headers, so both this header and the header
				// of the column nextColumn finds from c+1 are repainted.
				case C1DisplayColumn.ColumnChangedEnum.CaptionDivider:
					InvalidateColHeader(c);
					c = nextColumn(c + 1);
					InvalidateColHeader(c);
                    break;
				case C1DisplayColumn.ColumnChangedEnum.FooterDivider:
					InvalidateColFooter(c);
					c = nextColumn(c + 1);
					InvalidateColFooter(c);
					break;
				// Freezing changes which columns scroll, so it is handled by FreezeColumn rather
				// than by invalidation.
				case C1DisplayColumn.ColumnChangedEnum.Frozen:
					FreezeColumn();
					break;
				default:
					InvalidateColumn(c);
					break;
			}
		}

// during printing, the parameter offset will be different from m_offset
		internal virtual int GetLeftCol(int offset, bool ignoreFrozen = false) 
		{
			int col = 0;
			if (ignoreFrozen) 
			{
				col = nextColumn(0);
			}
			else {
				col = nextColumn(FrozenIndex + 1);
			}
			int result = col;
			for (int c = col; c < MaxCols; c ++) 
			{
				C1DisplayColumn dc1 = m_columns[c];
				if (dc1 != null && dc1.Visible) 
				{
					int width = GetColumnWidth(c);
					int left = dc1.Left - offset + m_dataRect.Left;
					int right = left + width;
					if ((c == col && left > m_dataRect.Left) ||
							(m_dataRect.Left >= left && m_dataRect.Left < right))  
					{
						result = c;
						break;
					}
				}
			}
			return result;
		}

		internal int GetLeftCol(bool ignoreFrozen = false) 
		{
			// m_leftColumn of -1 means not computed; the first call fills it from the current
			// m_colOffset.
			if (m_leftColumn != -1) return m_leftColumn;
			m_leftColumn = GetLeftCol(m_colOffset, ignoreFrozen);
			return m_leftColumn;
		}

		internal virtual int GetRightCol(bool ignoreFrozen = false)
		{
			// Only non-negative values count as cached, so the -2 "nothing displayed" result is
			// computed again on every call.
			if (m_rightColumn >= 0) return m_rightColumn;
			if (MaxCols == 0) 
			{
				m_rightColumn = -2;
			}
			else 
			{
				m_rightColumn = MaxCols - 1;
			}
			bool setOne = false;
			// The loop does not stop at the first hit, so it keeps the last visible column whose
			// left edge is before dataRect.Right. Example: dataRect.Right 300 and screen lefts 0,
			// 120, 240, 360 give column 2. Frozen columns are shifted left by _frozenTotalWidth
			// when ignoreFrozen is set.
			for (int c = GetLeftCol(0, ignoreFrozen); c < MaxCols; c++) 
			{
				C1DisplayColumn dc1 = m_columns[c];
				if (dc1 != null && dc1.Visible) 
				{
					int left = dc1.Left - m_colOffset + m_dataRect.Left;
					if (ignoreFrozen && dc1.Frozen) 
					{
						left -= _frozenTotalWidth;
					}
					if (left < m_dataRect.Right) 
					{
						m_rightColumn = c;
						setOne = true;
					}
				}
			}
			if (!setOne) 
			{
				m_rightColumn = -2;
			}
			return m_rightColumn;
		}

		/// <summary>
		/// Returns the column PrevColumn finds from the last index, or null when it yields a
		/// negative index.
		/// </summary>
		internal C1DisplayColumn GetLastCol() 
		{
			int last = PrevColumn(MaxCols - 1);
			return last >= 0 ? m_columns[last] : null;
		}

		/// <summary>
		/// Binary search that expects row tops to grow with the row index. Example: if GetRowTop
		/// gives -45, -25, -5, 15 for rows 0 to 3 with height 20 and dataRect.Top 0, mid 1 (top
		/// -25) does not contain 0, so the upper half is searched. Mid 2 (top -5) contains 0, so
		/// NextVisibleRow(2) is returned. An empty range falls back to NextVisibleRow(0).
		/// </summary>
		internal virtual int FindTopRow(int low, int high, int offset) 
		{
			if (low > high) return NextVisibleRow(0);
			int mid = (high + low) / 2;
			int top = GetRowTop(mid, offset);

			if ((m_dataRect.Top >= top) &&
				(m_dataRect.Top < top + GetRowHeight(mid)))
				return NextVisibleRow(mid);
			else if (top > m_dataRect.Top)
				return FindTopRow(low, mid - 1, offset);
			else
				return FindTopRow(mid + 1, high, offset);
		}

		internal virtual int GetTopRow() 
		{
			// -1 in m_topRow means not computed; with no rows, -1 is returned and nothing is
			// cached.
			if (m_topRow != -1) return m_topRow;
			if (MaxRows == 0) return -1;
			
			m_topRow = FindTopRow(0, MaxRows - 1, m_rowOffset);
			return m_topRow;
		}

		internal virtual int GetBottomRow() 
		{
			int maxRow = MaxRows;
			// The cached bottom row is reused only while it is still below MaxRows, since the row
			// count can shrink between calls.
			if (m_bottomRow != -1 && m_bottomRow < maxRow) return m_bottomRow;
			m_bottomRow = maxRow - 1;
			// Defaults to the last row, then takes the first row from the top whose span covers
			// dataRect.Bottom. The r >= 0 test stops the loop at once when GetTopRow returns -1.
			for (int r = GetTopRow(); r < maxRow && r >= 0; r++) 
			{
				int top = GetRowTop(r);
				if (top <= m_dataRect.Bottom && top + GetRowHeight(r) >= m_dataRect.Bottom)
				{
					m_bottomRow = r;
					break;
				}
			}
			return m_bottomRow;
		}

		internal int GetVertSplitGroup() 
		{
			return m_vertScrollGroup;
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal int TopRow
		{
			get
			{
				return GetTopRow();
			}
			set
			{
				SetTopRow(value);
			}
		}

		internal int VisibleCols 
		{
			get 
			{
				int visCol = 0;
				for (int i = 0; i < MaxCols; i++) 
				{
					C1DisplayColumn dc1 = m_columns[i];
					if (dc1 != null && dc1.Visible) 
						visCol ++;
				}
				return visCol;
			}
		}
		
		/// <summary>
		/// Counts the displayed columns inclusively. Example: left 2 and right 5 give 4.
		/// </summary>
		internal int DisplayedColumnsCount
		{
			get
			{
				if (m_columns.Count == 0)
					return 0;
				return GetRightCol(false) - GetLeftCol(false) + 1;
			}
		}

		internal int Level 
		{
			get 
			{
				return m_level;
			}
			set 
			{
				m_level = value;
			}
		}

		internal virtual int MaxCols 
		{
			get 
			{
				if (m_columns == null) 
					return 0;
				return m_columns.Count;
			}
		}

		/// <summary>
		/// Adds one row for the add-new row when AllowAddNew is set, so the last index then refers
		/// to that row.
		/// </summary>
		internal virtual int MaxRows 
		{
			get 
			{
				if (m_owner == null) 
					return 0;
				return m_owner.getMaxRows() + (AllowAddNew ? 1 : 0);
			}
		}

		internal int StatusWidth 
		{
			get
			{
				if (m_recordSelectorVisible)
					return m_recordSelectorWidth;
				else
					return 0;
			}
		}
		
		/// <summary>
		/// Includes the row divider width; DefaultRowHeight below returns the owner's height
		/// without it.
		/// </summary>
		internal virtual int RowHeight
		{
			get
			{
				return m_owner._rowHeight + RowDivider.Width;
			}
		}

		internal virtual int RowWidth
		{
			get 
			{
				return m_dataRect.Width;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal int DefaultRowHeight
		{
			get 
			{
				return m_owner._rowHeight;
			}
			// The height is stored on the owner, so m_views.OnSizeChanged resizes every view of
			// the grid, not just this one.
			set 
			{
				m_owner._rowHeight = value;
				m_owner.m_views.OnSizeChanged();
				Invalidate();
			}
		}

		internal System.Windows.Forms.Cursor Cursor
		{
			get { return m_owner.Cursor; }
		}
		
		/// <summary>
		/// Falls back to 1 when the view has no owner.
		/// </summary>
		internal int BorderWidth 
		{
			get
			{
				if (m_owner == null)
					return 1;
				else
			 	   return m_owner.SplitDividerSize.Width; 
			}
		}

		internal Rectangle DataRect
		{
			get
			{
				return m_dataRect;
			}
		}

		void IDropDownConsumer.OnDropDownChanged()
		{
			DropDownChanged();
		}
		
		void IDropDownConsumer.OnValueChanged()
		{
		}

		bool IDropDownConsumer.EditorModified()
		{
			return EditorModified;
		}

		/// <summary>
		/// Expects an array of C1FilterVal whose entry 0 acts as a special entry: when it is
		/// selected, the result is empty. Otherwise the selected entries from index 1 are joined
		/// with the separator, and each separator inside a value is replaced by the escaper.
		/// Example: "a" and "b;c" selected, separator ";" and escaper "#" give "a;b#c". When every
		/// entry is selected and the editor is empty, the result is also empty.
		/// </summary>
		private string GetFilterMultiSelectText(object o, string separator, string escaper)
		{
			C1FilterVal[] values = (C1FilterVal[])o;
			if (values[0].Selected) return "";
			string val = "";
			bool allSelected = true;
			for (int i = 1; i < values.Length; i++)
			{
				if (values[i].Selected) 
				{
					if (val != "") val += separator;
					val += values[i].Value.Replace(separator, escaper);
				}
				else 
					allSelected = false;
			}
			if (allSelected && m_editor.Text == "") return "";
			return val;
		}
		
		private void DropDownChanged() 
		{
			// When the cell cannot be edited, focus goes back to the grid and the selection is not
			// applied.
			if (!CanEdit()) 
				m_owner.Focus();
			else 
			{
				if (m_editActive)
					m_editor.Focus();
				C1TrueDBDropdown drop = getDropDown();
				if (drop != null && (drop.GetCurrentSelIndex() != -1 || drop.FilterMultiSelect)) 
				{
					// Typing into the floating editor on the add-new row must create the record
					// first; if AddNewRec fails, nothing is applied.
					if (m_marquee == MarqueeEnum.FloatingEditor && OnAddNewRow()) 
						if (!m_owner.AddNewRec()) return;
					if (!MaybeFireBeforeEditEvents((char) 0)) return;
					string old = m_editor.Text;
					string val = drop.GetCurrentSelection();
					
					// change only if different than current in editor or in case of underyling value requiring changing the editor value too
					if (drop.FilterMultiSelect || (!drop.FilterMultiSelect && old != val || _ddUnderlyingValue != drop.getUnderlyingValue() && !string.IsNullOrEmpty(drop.DisplayMember)))
					{
						// _comboSelectInProgress is true only while the editor value is being
						// written from the dropdown.
						_comboSelectInProgress = true;
						if (IsFilterActive() && drop.FilterMultiSelect)
                        {
							// The escaped text is stored on the data column, and the editor shows
							// it with the escaper turned back into the separator. Example: "a;b#c"
							// becomes "a;b;c" in the editor.
							string sep = m_columns[m_currentColumn].DataColumn.FilterSeparator.ToString();									
							string escaped = m_columns[m_currentColumn].DataColumn.FilterSeparatorEscaping;
							m_columns[m_currentColumn].DataColumn.FilterMultiTextEscaped = GetFilterMultiSelectText(drop.DataSource, sep, escaped);
                            m_editor.C1EditorSetValue(m_columns[m_currentColumn].DataColumn.FilterMultiTextEscaped.Replace(escaped, sep));
                        }
                        else
                            m_editor.C1EditorSetValue(drop.GetCurrentSelection());
                        _comboSelectInProgress = false;
                        // If the values are the same, the text changed event won't fire. So, we need to manually call OnEditChange().
                        // e.g. current value is 3, select from the drap down, 03, then the text changed event fires. OnEditChange().
						// However, selecting 3 from the drap down won't trigger OnEditChange since the value in the editor is the same 
						// (the selecting doesn't modify the value).
						// Note that the value in the editor is combined.
						if (old == val)
							OnEditChanged();
						EditorModified = true;
						m_editor.SelectAll();
					}
					// A hidden dropdown means the choice is final: the combo is closed, the
					// underlying value is recorded, and ComboSelect then ComboSelected are raised.
					if (!drop.Visible) 
					{
						m_comboVisible = false;
						m_comboJustHidden = true;
						// The mouse position is stored in grid client coordinates.
						m_pointClick = m_owner.PointToClient(Control.MousePosition);
						CloseDropDown(false);
						_ddUnderlyingValue = drop.getUnderlyingValue();

						ColEventArgs cet = new ColEventArgs(m_currentColumn, m_columns[m_currentColumn]);
						// combo events are fired in order.
						m_owner.NotifyComboSelect(cet);
			
						// provide user with a way to modify the underlying value.
						// gets one after the user has done selecting from drop down:
						ComboEventArgs ce = new ComboEventArgs(m_currentColumn, 
							drop.GetCurrentSelIndex(), m_columns[m_currentColumn]);
						m_owner.NotifyComboSelected(ce);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Divider settings come from the owner, so every view shares them.
		/// </summary>
		internal C1.Win.TrueDBGrid.Util.GridLines RowDivider 
		{
			get { return m_owner.getRowDivider(); }
		}
		
		private bool ScrollTrack 
		{
			get { return m_owner.ScrollTrack; }
		}

		internal virtual Rectangle RectVertSplitSizer
		{
			get 
			{ 
				// A strip as wide as the vertical scroll bar and BorderWidth high, at the top
				// right of the header area.
				Rectangle r = m_clientRect;
				r.Location = new Point(m_headerRect.Right - m_vertSB.Width, m_headerRect.Top);
				r.Height = BorderWidth;
				r.Width = m_vertSB.Width; return r;
			}
		}
		
		/// <summary>
		/// A sizer exists only when vertical splitting is allowed and the vertical scroll bar is
		/// visible.
		/// </summary>
		internal bool HasVertSplitSizer 
		{
			get 
			{
				return AllowVerticalSplit && m_vertSB.Visible;
			}
		}

		internal Rectangle RectHorzSplitSizer
		{
			get
			{
				// A strip as high as the horizontal scroll bar and BorderWidth wide, at the bottom
				// left of the client area.
				Rectangle r = m_clientRect;
				r.Location = new Point(m_clientRect.Left , m_clientRect.Bottom - m_horzSB.Height);
				r.Height = m_horzSB.Height; r.Width = BorderWidth;
				return r;
			}
		}
		
		internal bool hasHorzSplitSizer
		{
			get 
			{
				return AllowHorizontalSplit && m_horzSB.Visible;
			}
		}
		
		[System.ComponentModel.DefaultValue(Border3DStyle.Flat)]
		[C1Description("View.BorderStyle", "Determines how the borders of a split is rendered.")]
		public Border3DStyle BorderStyle
		{
			get 
			{
				return m_borderStyle;
			}
			set 
			{
				// Repaints only when the style actually changes.
				if (m_borderStyle != value) 
				{
					m_borderStyle = value;
					Invalidate();
				}
			}
		}

		internal bool AllowHorizontalSplit 
		{
			get 
			{
				return m_allowHorzSplit;
			}
			set 
			{
				// Scroll bars are rearranged only on a real change, since the sizers live on the
				// scroll bars.
				if (m_allowHorzSplit != value) 
				{
					m_allowHorzSplit = value; 
					DisplayScrollBars();
				}
			}
		}

		internal bool AllowVerticalSplit 
		{
			get 
			{
				return m_allowVertSplit;
			}
			set 
			{
				if (m_allowVertSplit != value) 
				{
					m_allowVertSplit = value;
					DisplayScrollBars();
				}
			}
		}

		internal virtual bool AllowAddNew 
		{
			get 
			{
				return m_owner.m_allowAddnew;
			}
		}

		internal bool DesignMode 
		{
			get 
			{
				return m_owner != null && m_owner.isDesignMode();
			}
		}

		protected internal virtual bool OnAddNewRow() 
		{
			return OnAddNewRow(m_currentRow);
		}
		/// <summary>
		/// True only for the extra add-new row, which MaxRows places at index MaxRows - 1.
		/// </summary>
		internal bool OnAddNewRow(int row) 
		{
			if (AllowAddNew && row == MaxRows - 1) return true;
			return false;
		}
		
		/// <summary>
		/// With addnew true, a ViewRow is appended. When that is the first row and columns exist,
		/// BeforeRowColChange is raised before the add and a row/col change is simulated after it.
		/// With addnew false, the last row is removed. In both cases the layout is resized, and the
		/// bottom row is adjusted when the change touches it.
		/// </summary>
		internal virtual void adjustAddNew(bool addnew) 
		{

			bool recalcBottom = false;
			if (addnew) 
			{
				bool firstRow = (m_rows.Count == 0);
				if (firstRow && m_columns.Count > 0) 
                {
                    CancelEventArgs cea = new CancelEventArgs();
                    m_owner.NotifyBeforeRowColChange(cea);					
                }

				ViewRow vr = new ViewRow();
				m_rows.Add(vr);
				if (firstRow && m_columns.Count > 0) 
				{
					// mock first row added, versus SetRowCollection can call us a bunch of times
					NotifyRowColChange(-1, -1);
				}
			}
			else 
			{
				int oldMaxRow = m_rows.Count;
				// Moves the current row up before removal when it is the removed last row.
				// Example: 5 rows with current row 4 become 4 rows with current row 3.
				recalcBottom = (m_currentRow == oldMaxRow - 1);
				if (recalcBottom) SetCurrentRow(m_currentRow - 1, false);
				m_rows.RemoveAt(oldMaxRow - 1);
			}
			OnSize(false);
			if (recalcBottom || ((m_rows.Count > 0) && (m_rows.Count - 1 == GetBottomRow()))) AdjustBottomRow();
		}

		/// <summary>
		/// Records the editor text and editor value as the modified cell data. When the column has
		/// no edit mask and the value comes back empty, the text is used for both. setDirty false
		/// records the change without marking the column dirty.
		/// </summary>
		internal virtual void OnEditChanged(bool setDirty = true) 
		{
			if (m_editActive) 
			{
				int col = m_editPos.X;
				C1DataColumn c = m_columns[col].m_dataCol;
			string previous = m_editor.Text;			
				string cur = m_editor.C1EditorGetValue().ToString();
				// support only entering some special chars like wildcard * and leaving it as is, in which case the current text is the same as in editor
				// in this case the real value has to be obtained too
				if (string.IsNullOrEmpty(c.EditMask) && cur.Length < 1)
				    cur = previous;

				m_owner.m_curCellModified = new ModifiedCellData(c, previous, cur);
				if (setDirty) m_owner.SetDirty(c);
			}
		}

		internal virtual void OnEditKey(KeyEventArgs e) 
		{
			bool handle = true;
			Keys key = e.KeyCode;
			if (key == Keys.Escape) 
			{
				// Read before CancelEdit, so AfterColEdit fires for the floating editor only when
				// there were changes to discard.
				bool wasChanged = EditorModified;
				CancelEdit();
				if (m_marquee == MarqueeEnum.FloatingEditor && wasChanged) 
					m_owner.NotifyAfterColEdit(new ColEventArgs(m_currentColumn, m_columns[m_currentColumn]));
				MaybeShowEditor(false);	
			}
			else if (key == Keys.Enter) 
			{
				if (m_comboVisible) HideCombo(false);
			}
			// handle is never cleared, so every key still reaches OnKeyDown after the Escape and
			// Enter handling.
			if (handle) OnKeyDown(e);
		}

		internal bool FireBeforeEditEvents(char key) 
		{
			// In floating-editor mode, BeforeColEdit is raised once per edit: after a successful
			// fire, _imeFired makes later calls return true at once.
			if (m_marquee == MarqueeEnum.FloatingEditor && _imeFired)
				return true;
			C1DisplayColumn dc = m_columns[m_currentColumn];
			BeforeColEditEventArgs e = new BeforeColEditEventArgs(m_currentColumn, key, dc);
			m_owner.NotifyBeforeColEdit(e);
			if (e.Cancel) 
			{
				return false;
			}
			_imeFired = true;
			return true;
		}

		/// <summary>
		/// Fires BeforeColEdit only in floating-editor mode, for an unmodified editor and a key
		/// other than Escape (27). Key 0 and backspace always fire. Other control characters return
		/// true without firing, except 22 and 24 (paste and cut); 3 (copy) returns early. Example:
		/// key 3 gives true with no event, and key 22 raises the event. After a successful fire, an
		/// auto-dropdown combo is opened if its form is hidden.
		/// </summary>
		private bool MaybeFireBeforeEditEvents(char key) 
		{
			bool retVal = true;
			if (key != (char)27 && m_marquee == MarqueeEnum.FloatingEditor && !EditorModified) 
			{
				switch (key) 
				{
					case (char) 0:
					case '\b': // enable backspace - BeforeColEdit
						break;
					default:
						if (char.IsControl(key)) 
						{
							// enable cut, paste - BeforeColEdit
							if (key == 3 || (key != 22 && key != 24)) 
							{
								return retVal;
							}
						}
						break;
				}
				retVal = FireBeforeEditEvents(key);
				if (retVal && key != 0 && HasCombo() && m_columns[m_currentColumn].AutoDropDown && !((System.Windows.Forms.Control)m_owner.DropDownForm).Visible) ShowCombo(true);
			}
			return retVal;
		}

		/// <summary>
		/// With a zero timeout, each key is searched alone. Otherwise keys typed within the timeout
		/// build up one string. Example: timeout 1000, 'a' then 'b' 300 ms later gives "ab"; 'c'
		/// 1500 ms later restarts with "c".
		/// </summary>
		private string GetSearchString(char k) 
		{
			string retVal = k.ToString(CultureInfo.InvariantCulture);
			if (m_owner._matchEntryTimeOut == 0) return retVal; // traditional mode
			DateTime now = System.DateTime.Now;
			TimeSpan ts = now - _comboSearchTime;
			long timeElapsed = (long) ts.TotalMilliseconds;
			if (_comboSearchStr.Trim() == "" || timeElapsed > m_owner._matchEntryTimeOut) 
			{
				_comboSearchStr = retVal; 
			}
			else
			{
				_comboSearchStr += retVal;
			}
			_comboSearchTime = now;
			return _comboSearchStr;
		}

		private bool LocateRow(string searchString) 
		{
			// A zero timeout selects incremental location; any other value uses LocateRecord on
			// the whole accumulated string.
			if (m_owner._matchEntryTimeOut == 0) return getDropDown().IncrementalLocateRecord(searchString, true); // traditiona search mode
			return getDropDown().LocateRecord(searchString, true, false); // intelligent search mode 
		}

		private void ResetSearchString(string newValue) 
		{
			// if the timer elapsed an no match was found, replace the search search string with the single character pressed
			_comboSearchStr = newValue;
		}

		private void LocateDropdownRow(char key) 
		{
			string s = string.Empty;
			// Key 0 means "locate the editor's current text" rather than a typed character.
			if (key == 0) 
			{
				s = m_editor.Text;
				getDropDown().LocateRecord(s, true, false);
				_ddUnderlyingValue = getDropDown().getUnderlyingValue();
				return;
			}
			s = GetSearchString(key);
			// When the accumulated string matches nothing, the single key is tried alone and
			// becomes the new buffer if it matches. Example: "ab" fails, "b" matches, so the
			// buffer becomes "b".
			if (!LocateRow(s))
			{
				string c = Convert.ToString(key);
				if (LocateRow(c)) 
				{
					ResetSearchString(c);
				}
			}
			_ddUnderlyingValue = getDropDown().getUnderlyingValue();
		}

		/// <summary>
		/// Autocompletion wins when the column allows it and it was not suppressed, for example by
		/// backspace. Otherwise the row is located unless m_ignoreMod is set. A hidden combo has
		/// its internal dropdown built first for autocompletion.
		/// </summary>
		internal virtual void _searchCombo(char key) 
		{
			C1DisplayColumn dc = m_columns[m_currentColumn];
			if (m_comboVisible) 
			{
				if (dc.AutoComplete && !m_ignoreAutoComplete && !dc.DropDownList) 
				{
					getDropDown().ProcessAutoCompletion(m_editor);
					OnEditChanged();
				} else if (!m_ignoreMod) 
					{
						LocateDropdownRow(key);
					}
			} 
			else if (HasCombo()) 
			{
				if (dc.AutoComplete && !m_ignoreAutoComplete && !dc.DropDownList) 
				{
					CreateInternalDropdown();
					getDropDown().ProcessAutoCompletion(m_editor);
					OnEditChanged();
					_ddUnderlyingValue = getDropDown().getUnderlyingValue();
				} 
				else 
					if (!m_ignoreMod) 
					{
						LocateDropdownRow(key);
					}
			}
			// Each call ends with autocompletion re-enabled and locating suppressed, so a caller
			// must clear m_ignoreMod again before the next search, as EditKeyPress does.
			m_ignoreAutoComplete = false;
			m_ignoreMod = true;
		}
		
		internal virtual void EditKeyPress(KeyPressEventArgs e) 
		{
			// Re-entry guard: a nested call marks the key handled and returns. Every exit below
			// resets IsKeyPressHandled to false.
			if (IsKeyPressHandled)
			{
				e.Handled = true;
				return;
			}
			IsKeyPressHandled = true;
			if (e.Handled == false) 
			{
				if (e.KeyChar == '\t') 
				{
					// Tab closes the combo, applies its selection if it was open, then moves to
					// the next cell.
					bool changed = m_comboVisible;
					HideCombo(false); // no reason to be shown
					if (changed) DropDownChanged();
					e.Handled = true;
					HandleTabKey(new KeyPressEventArgs(e.KeyChar));
					IsKeyPressHandled = false;
					return;
				}
				if (e.KeyChar == '\b') 
				{
					if (m_marquee == MarqueeEnum.FloatingEditor && !EditorModified) 
					{
						e.Handled = !MaybeFireBeforeEditEvents(e.KeyChar);
					}
					if (e.Handled) 
					{
						IsKeyPressHandled = false;
						return; // user cancelled event	
					}
					_comboSearchStr = string.Empty; // reset search if any
					m_ignoreAutoComplete = true; // gives priority to IntelliSense over backspace
				}
				if (e.KeyChar == '\r') 
				{
					e.Handled = true;
					if (m_comboVisible) 
					{
						HideCombo(true);
					} 
					else 
					{
						// In filter mode or with MoveNext, the edit is committed first, and a
						// failed ExitEdit stops here. Other directions are then turned into an
						// arrow key; any direction other than left, right or up becomes Down.
						if (m_owner.IsFilterActive() || m_owner.m_enterDirection == DirectionAfterEnterEnum.MoveNext) 
						{
							if (!ExitEdit()) 
							{
								IsKeyPressHandled = false;
								return;
							}
						}
						if (m_owner.m_enterDirection != DirectionAfterEnterEnum.MoveNext) 
						{
							Keys dir = Keys.Down;
							switch (m_owner.m_enterDirection) 
							{
								case DirectionAfterEnterEnum.MoveLeft:
									dir = Keys.Left;
									break;
								case DirectionAfterEnterEnum.MoveRight:
									dir = Keys.Right;
									break;
								case DirectionAfterEnterEnum.MoveUp:
									dir = Keys.Up;
									break;
							}
							KeyEventArgs ke = new KeyEventArgs(dir);
							OnEditKey(ke);
						}
					}
					IsKeyPressHandled = false;
					return;
				}

				if (m_editor.Text.Length == 0) m_ignoreAutoComplete = false;
				_ignoreFirstTextChangedIfTextIs = string.Empty;
				// Stores the text with the selection removed, which is what remains once a typed
				// key replaces the selection, apart from that key. Example: "hello" with selection
				// start 1 and length 3 gives "ho".
				if (m_editor.SelectionLength > 0)
				    _ignoreFirstTextChangedIfTextIs = m_editor.Text.Remove(m_editor.SelectionStart, Math.Min(m_editor.SelectionLength, m_editor.Text.Length));
				_editInit = false;
			}

			// the editor must have changed if the line above, so let it fire first:
			C1DisplayColumn dc = m_columns[m_currentColumn];
			// Dropdown-list columns force the combo open, search it with the key, then apply the
			// found row to the editor.
			if (dc.DropDownList && e.KeyChar != 27) 
			{
				if (!m_comboVisible) 
				{
					ShowCombo(dc.AutoDropDown);
				}
				m_ignoreMod = false; // allow _searchCombo from KeyDown's actions
				_searchCombo(e.KeyChar);
				DropDownChanged();
			}
			// A key typed into the floating editor on the add-new row creates the record;
			// _floatingAddnew is true only during AddNewRec, and a refused add swallows the key.
			if (this.m_marquee == MarqueeEnum.FloatingEditor && OnAddNewRow() && e.KeyChar != 27) 
			{
				// let it fire if it hasn't been fired already
				_floatingAddnew = true;
				bool adding = m_owner.AddNewRec();
				_floatingAddnew = false;
				if (!adding) 
				{
					e.Handled = true; 
					IsKeyPressHandled = false;
					return;
				}
				m_editor.Focus();
			}

			// BeforeColEdit is tried only when no earlier step handled the key; a cancel marks the
			// key handled.
			if (!e.Handled)
				e.Handled = !MaybeFireBeforeEditEvents(e.KeyChar);
			IsKeyPressHandled = false;
		}

		protected internal virtual bool HasInternalCombo() 
		{
			C1DataColumn dc = m_columns[m_currentColumn].m_dataCol;
			return dc.ValueItems.Presentation == PresentationEnum.ComboBox ||
				(dc.ValueItems.Presentation == PresentationEnum.SortedComboBox);
 		}

		/// <summary>
		/// True for an external dropdown or for value items shown as a combo.
		/// </summary>
		protected internal virtual bool HasCombo() 
		{
			C1DataColumn dc = m_columns[m_currentColumn].m_dataCol;
			return dc.DropDown != null || dc.ValueItems.hasCombo();
		}
		
		internal virtual Rectangle GetComboRect() 
		{
			// The cell rectangle is converted to screen coordinates and clipped to the frozen area
			// or the scrolling data area, so a partly scrolled cell gets only its visible part.
			Rectangle rect = CellRect(m_currentRow, m_currentColumn);
			Rectangle rt = RectangleToScreen(rect);
			Rectangle clip = m_dataRect;
			if (IsFrozen(m_currentColumn)) { clip = _frozenRect; }
			clip = RectangleToScreen(clip);
			rt = Rectangle.Intersect(clip, rt);
			return rt;
		}
		
		protected internal virtual C1TrueDBDropdown getDropDown() 
		{
			C1DataColumn dc = m_columns[m_currentColumn].m_dataCol;
			// An internal value-item combo takes precedence over an attached DropDown.
			if (HasInternalCombo()) 
			{
				return dc.m_internalDropDown;
			}
			return dc.DropDown;
		}
		
		/// <summary>
		/// Returns false unless the presentation is ComboBox or SortedComboBox and value items
		/// exist. It builds a one-column string source: display text when translation is on, the
		/// raw value otherwise. Image display values use the raw value as text and are copied into
		/// the dropdown column with Translate on, so the images are shown there. The sorted
		/// presentation orders the strings with Array.Sort's default comparer.
		/// </summary>
		protected internal virtual bool CreateInternalDropdown() 
		{
			bool retVal = false;
			C1DataColumn dc = m_columns[m_currentColumn].m_dataCol;
			if (dc.ValueItems.Presentation == PresentationEnum.ComboBox ||
				(dc.ValueItems.Presentation == PresentationEnum.SortedComboBox)) 
			{
				if (dc.ValueItems.Values.Count < 1) 
					return false;
				retVal = true;
				if (dc.m_internalDropDown == null) // don't trash the sorting!
					dc.setCombo(true);
				C1TrueDBDropdown drop = dc.m_internalDropDown;
				m_owner.Controls.Add(dc.m_internalDropDown);
				C1StringDS ds = new C1StringDS();
				string[] args = new string[dc.ValueItems.Values.Count]; // records the value to be sorted, or not
				int ct = 0;
				bool imagesUsed = false;
				foreach (ValueItem vi in dc.ValueItems.Values) 
				{
					string s1 = string.Empty;
					if (dc.ValueItems.Translate && vi.DisplayValue != null)
					{
						if (vi.DisplayValue is Image) 
						{
							s1 = vi.Value.ToString();
							imagesUsed = true;
						}
						else 
							s1 = vi.DisplayValue.ToString();
					}
					else 
						s1 = vi.Value.ToString();
					args[ct++] = s1;
				}
				if (dc.ValueItems.Presentation == PresentationEnum.SortedComboBox) 
					Array.Sort(args); // sort the 1-column ds
				foreach (string arg in args) 
				{
					C1StringVal sVal = new C1StringVal(arg);
					ds.Add(sVal);
				}
				drop.DataSource = ds;
				if (imagesUsed)
				{
					C1DataColumn dcDrop = drop.Columns[0];
					// Just set this property - it won't be serialized.
					dcDrop.ValueItems.Translate = true;
					drop.DisplayColumns[0].Style.HorizontalAlignment = m_columns[m_currentColumn].Style.HorizontalAlignment;
					drop.DisplayColumns[0].Style.VerticalAlignment = m_columns[m_currentColumn].Style.VerticalAlignment;
					foreach (ValueItem vi in dc.ValueItems.Values) 
						dcDrop.ValueItems.Values.Add(new ValueItem(vi.Value, vi.DisplayValue));
				}
				drop.m_DisplayRows = dc.ValueItems.GetComboBoxDisplayRows(args.Length);
			}
			return retVal;
		}
		/// <summary>
		/// Base implementation always reports a match; its result is passed to PrepareSize.
		/// </summary>
		internal virtual bool FindComboEntry()
		{
			return true;
		}

		/// <summary>
		/// Without an active edit, editing starts first, and a failure stops here. The seed is the
		/// stored value for translated dropdowns, or the edit data otherwise. With an active edit,
		/// the editor text is used, replaced by the stored value while unmodified, or by the
		/// dropdown's non-empty underlying value once modified.
		/// </summary>
		internal void BeginComboEdit(C1TrueDBDropdown drop, bool openDropDown) {
			string curData;
			if (!m_editActive)
			{
				if (!BeginEdit((char) 0, true, true)) 
				{
					return;
				}

				if (drop.ValueTranslate)
				{
					// get the real value just for translated data to replace any random value a user might have 
					// entered into the editor, no need to do the work for unmapped data				
					curData = GetData(m_currentRow, m_columns[m_currentColumn], -1).ToString(); 
				}
				else
				{
					// for plain data, dropdown list or combobox, the editor contains the underlying value
					// which cannot be changed and is the same as the displayed text, because it's not mapped
					curData = GetEditData(m_currentRow, m_columns[m_currentColumn]).ToString(); 
			}
			}
			else
			{
				// prefer the editor's value to the underlying one when opening the dropdown list the second time!
				// important for multiple mapped column dropdown lists:
				curData = m_editor.Text; // only valid when a user clicked the combo button for dl with MatchRowsAgainstVisibleColumns set to multiple columns			 
			if (drop.ValueTranslate && !EditorModified)
				{
					// get the real value just for translated data to replace any random value a user might have 
					// entered into the editor, no need to do the work for unmapped data				
					curData = GetData(m_currentRow, m_columns[m_currentColumn], -1).ToString(); 
				}
				if (drop.ValueTranslate && EditorModified)
				{
					string underlying = drop.getUnderlyingValue();
					if (!string.IsNullOrEmpty(underlying)) curData = underlying; // dc.DataColumn.DataField can change like in a master/detail
				}
			}
			Style s = GetCellStyle(m_currentRow, m_columns[m_currentColumn], false, false);
			// Locked cells or columns stop the dropdown, except in the filter bar; a missing
			// editor also stops it.
			if (m_locked || m_editor==null || ((s.Locked || m_columns[m_currentColumn].Locked) && !IsFilterActive()))
			{
				return;
			}
			CancelEventArgs c = new CancelEventArgs();
			// Subscribers can cancel opening through the CancelEventArgs.
			drop.RaiseDropDownOpening(c);
			if (c.Cancel) 
			{
				return;
			}
			_ddUnderlyingValue = curData;
			Point p = drop.PrepareSize(GetComboRect(), curData, this, FindComboEntry());
			// m_comboVisible is set even when openDropDown is false and no popup is shown.
			m_comboVisible = true;
			Form form = m_owner.FindForm();
			
			if (openDropDown) m_owner.DropDownForm.ShowPopup(drop, form, p, IsFilterActive() && drop.FilterMultiSelect);
			if (CanEdit()) {
				m_editor.Focus();
			}
			else {
				m_owner.Focus();
			}
		}
		
		/// <summary>
		/// A single-column dropdown is made visible and as wide as the control. Otherwise columns
		/// named Selected, Key and Value are expected. Multi-select shows a frozen 16-pixel
		/// Selected column without dividers; otherwise Selected is hidden. Key is always the
		/// dropdown width plus 100, and Value is always hidden.
		/// </summary>
		private void InitDropDisplayColumns(C1TrueDBDropdown drop, bool filterMultiSelect)
		{
			if (drop.m_splits[0].DisplayColumns.Count == 1)
			{
				drop.m_splits[0].DisplayColumns[0].Visible = true;
				drop.m_splits[0].DisplayColumns[0].Width = drop.Width;
				return;
			}
			if (filterMultiSelect)
			{
				drop.m_splits[0].DisplayColumns["Selected"].Style.HorizontalAlignment = C1.Win.TrueDBGrid.AlignHorzEnum.Near;
				drop.m_splits[0].DisplayColumns["Selected"].Width = 16;
				drop.m_splits[0].DisplayColumns["Selected"].Frozen = true;
				drop.m_splits[0].DisplayColumns["Key"].Width = drop.Width + 100;
				drop.m_splits[0].DisplayColumns["Selected"].ColumnDivider.Style = C1.Win.TrueDBGrid.LineStyleEnum.None;
				drop.m_splits[0].DisplayColumns["Key"].ColumnDivider.Style = C1.Win.TrueDBGrid.LineStyleEnum.None;
			}
			else
			{
				drop.m_splits[0].DisplayColumns["Selected"].Visible = false;
				drop.m_splits[0].DisplayColumns["Key"].Width = drop.Width + 100;
			}
			drop.m_splits[0].DisplayColumns["Value"].Visible = false;
		}
	}
}
