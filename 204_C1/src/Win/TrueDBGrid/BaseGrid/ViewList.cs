/*
 * Coordinates the grid's split views, which the owner frame holds in a SplitCollection laid out
 * row by row (the flat index of row r, column c is r times the column count plus c). Most calls
 * are passed on to every split. Keyboard input goes to the current view. Mouse input goes to the
 * captured view, or else to the view under the pointer. Inserting or removing a row or column of
 * splits updates the grid counts, then recomputes borders and internal names, then notifies the
 * owner. The layout methods share out the data rectangle among the splits and then position them
 * left to right and top to bottom.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using C1.Win.TrueDBGrid.Styles;
using C1.Win.TrueDBGrid.BaseGrid;


namespace C1.Win.TrueDBGrid.BaseGrid
{
	internal class ViewList  
	{
		internal Frame m_owner;
		/// <summary>
		/// This is the owner frame's own collection, so every insert or remove here also changes
		/// the frame's splits.
		/// </summary>
		internal SplitCollection m_splits;
		/// <summary>
		/// While this is set, hit testing ignores the point and returns this view, so mouse events
		/// keep going to it even outside its rectangle.
		/// </summary>
		View m_viewCapture;
		/// <summary>
		/// Receives keyboard input. Change it through SetCurrentView so that the old view can
		/// refuse to leave.
		/// </summary>
		View m_currentView;

		/// <summary>
		/// The first view is added to the frame's collection and becomes current, so the collection
		/// starts with at least one split.
		/// </summary>
		internal ViewList (View v, Frame f)
		{		
			m_owner = f;
			m_splits = m_owner.m_splits;
			m_splits.Add(v);	
			m_currentView = v;	
		}		

		/// <summary>
		/// A capture wins over the point. Otherwise this returns the first split in collection
		/// order whose ClientRect contains the point. It returns null over a divider or outside
		/// every split.
		/// </summary>
		private View _viewContaining (int x, int y)
		{
			if (m_viewCapture != null)			
				return m_viewCapture;

			foreach ( View v in m_splits ) 
				if ( v.ClientRect.Contains(x, y) )
					return v;
			return null;
		}

		internal View _viewContaining (Point p)
		{
			return _viewContaining (p.X, p.Y);
		}		

		// view capture
		internal void SetViewCapture(View v)
		{
			m_viewCapture = v;
		}

		internal void ReleaseViewCapture()
		{
			m_viewCapture = null;
		}

		internal void RefreshColumn (C1DataColumn dc)
		{
			foreach (View vv in m_splits)
				vv.RefreshCol (dc);
		}

		internal void RefreshCell (C1DataColumn dc)
		{
			foreach (View vv in m_splits)
				vv.RefreshCol (dc);
		}

		internal void RefreshCell (int row, C1DataColumn dc)
		{
			foreach (View vv in m_splits)
				vv.RefreshCell (row, dc);
		}

		internal void maybeRefreshRow (int row)
		{
			foreach (View vv in m_splits)
				vv.maybeRefreshRow (row);
		}

		internal void RefreshRow (int row)
		{
			foreach (View vv in m_splits) 
				vv.RefreshRow (row);
		}

		internal void RefreshVisibleRow (int row)
		{
			foreach (View vv in m_splits) 
				vv.RefreshVisibleRow (row);
		}

		// record list functions
		internal void AddRow (int row)
		{
			foreach (View vv in m_splits)
				vv.AddRow (row);
		}

		internal void RemoveRow (int row)
		{
			// If the current view's floating editor sits on the row being removed, the edit is
			// cancelled first and the editor is offered again once all splits have dropped the
			// row.
			bool editorvisible = (m_currentView.m_currentRow == row)
				&& m_currentView.m_marquee == MarqueeEnum.FloatingEditor;
			if (editorvisible)
				m_currentView.CancelEdit();
			foreach (View v in m_splits)
			{
				v.RemoveRow (row);
				C1TrueDBGrid grid = m_owner as C1TrueDBGrid;
				// In a non-hierarchical grid that allows adding rows, a split left with no rows
				// gets a row added at 0 so that it is not empty.
				if (grid != null && grid.DataView != DataViewEnum.Hierarchical && v.m_rows.Count == 0 && m_owner.m_allowAddnew)
					v.AddRow (0);
			}
			if (editorvisible)
				m_currentView.MaybeShowEditor(false);
		}

		internal void MoveRow (int oldrow, int newrow)
		{
			foreach (View vv in m_splits)
				vv.MoveRow (oldrow, newrow);
		}

		internal void resetColumnIndex ()
		{
			foreach (View vv in m_splits)
			{
				// nextColumn(0) gives the split's first column. A negative result leaves that
				// split's current column unchanged.
				int col = vv.nextColumn(0);
				if (col >= 0)
					vv.SetCurrentColumn(col, true);
			}
		}

		// only resets the current column to the zero index
		internal void ResetCurrentColumn()
		{
			foreach (View vv in m_splits)
			{
				vv.m_currentColumn = 0;
			}		
		}

		internal void ResetLeftRightColumns()
		{
			foreach (View vv in m_splits)
			{
				// -1 makes the left and right visible columns count as unknown, so they get
				// recomputed.
				vv.m_leftColumn = -1;
				vv.m_rightColumn = -1;
			}
		}

		internal void SetDirty (int row, C1DataColumn dc)
		{
			foreach ( View vv in m_splits)
			{
				vv.DirtyRecordSelector (row);
				vv.RefreshCol (dc);
			}
		}

		internal void setButton (C1DataColumn dc, bool bval)
		{
			foreach ( View vv in m_splits)
				vv.SetButton (dc, bval);
		}

		internal void updateGroup (C1DataColumn dc, bool group)
		{
			foreach ( View vv in m_splits)
			{
				// Ungrouping also clears the data column's sort direction.
				if ( ! group)
					dc.SortDirection = SortDirEnum.None;
				vv.m_columns[dc].Grouped = group;	
			}
		}

        internal void updateGrouping(View v, C1DisplayColumnCollection groupings)
        {
            foreach (View vv in m_splits)
            {
                // The source view v is skipped, since its group list is taken as already updated.
                if (v != vv)
                    vv.UpdateGroupList(groupings);
            }
        }

		internal void clearGrouping(View v)
		{
			foreach (View vv in m_splits)
				if ( v != vv)
					vv.ClearGroupList();
		}

		internal void InsertVertView (int idx)
		{
			// Vertical splitting is turned off on the top row's last split, the one that holds the
			// vertical sizer.
			AllowVertSplit = false;
			ArrayList arr = new ArrayList();
			int col = m_splits.m_colCount;
			int row = m_splits.m_rowCount;					
			m_splits.m_rowCount = row+1;
			// The new row gets a vertical scroll group one higher than any in use, so it scrolls
			// on its own.
			int maxgroup = 0;
			foreach ( View v in m_splits)
				maxgroup = Math.Max(maxgroup, v.m_vertScrollGroup);
			maxgroup += 1;
			// The new row copies the row above it, or row 0 when it is inserted at the top.
			int insertIdx = idx-1;
			if (idx == 0)
				insertIdx = 0;
			for (int c=0; c<col; c++)
			{
				View v = m_splits[insertIdx,c];
				View v1 = m_owner.CreateView (v);
				v1.m_vertScrollGroup = maxgroup;
				arr.Add (v1);
			}
			// All copies are made before any insert, so the template indices do not shift while
			// they are read. For example, with 2 columns and idx 1, the copies of [0,0] and [0,1]
			// go to flat indices 2 and 3.
			for (int c=0; c<col; c++)
			{
				int index = col*idx+c;
				View vi = (View) arr[c];
				m_splits.Insert (index, vi);
			}
			_addViewBorders();
			_renameView();
			m_owner.NotifySplitAdded (EventArgs.Empty);
		}

		/// <summary>
		/// Only heights change here. Positions are set by ComputeViewSize.
		/// </summary>
		internal void SetVertHeight (int idx, int height)
		{	
			for (int i=0; i<m_splits.m_colCount; i++)
			{			
				Split s = m_splits[idx, i];
				Rectangle rtclient = s.ClientRect;
				rtclient.Height = height;	
				s.ClientRect = rtclient;
			}
		}

		internal void RemoveVertView (int idx)
		{
			int index = m_splits.m_colCount*idx;

			bool currentViewRemoved = false;
			// Every split in the row is disposed, and the code notes whether the current view is
			// among them.
			for (int i=0; i<m_splits.m_colCount; i++)
			{			
				Split temp = m_splits[idx, i];
				if (temp == m_currentView)
					currentViewRemoved = true;
				temp.Dispose();
			}
			// Each RemoveAt shifts the next split of the row into the same index, so removing at
			// one index colCount times clears the whole row.
			for (int i=0; i<m_splits.m_colCount; i++)
				m_splits.RemoveAt (index);
			// When the top row goes, the new top row loses its top border.
			if (idx ==0)
				for (int i=0; i<m_splits.m_colCount; i++)
					m_splits[0, i].BorderSide = m_splits[0, i].BorderSide & (~Border3DSide.Top);
			m_splits.m_rowCount --;
			// If the current view was removed, the first split becomes current.
			if (currentViewRemoved)
				SetCurrentView (m_splits[0]);
			_renameView();
			m_owner.NotifySplitRemoved (EventArgs.Empty);
		}

		internal void InsertHorzView (int idx)
		{
			// Horizontal splitting is turned off on the bottom-left split, the one that holds the
			// horizontal sizer.
			AllowHorzSplit = false;
			int maxgroup = 0;
			foreach ( View v in m_splits)
				maxgroup = Math.Max(maxgroup, v.m_horzScrollGroup);
			maxgroup += 1;
			int row = m_splits.m_rowCount;
			// The column count is raised first, so that index = col*i+idx uses the new row width.
			int col = m_splits.m_colCount+1;
			m_splits.m_colCount = col;
			// The template is the left neighbour, or column 0 when idx is 0. Adding the new width
			// moves it to the same column of the next row, because of the insert just made. Trace
			// with 2×2 [A,B,C,D] and idx 0: A is copied to index 0, giving [A',A,B,C,D].
			// splitindex then becomes 3 (C), and C is copied to index 3.
			int splitindex = idx-1;
			int increment = col;
			if (idx == 0)
			{
				splitindex = 0;
			}
			for (int i=0; i<row; i++)
			{
				int index = col*i+idx;
				View v = m_splits[splitindex];
				View v1 = m_owner.CreateView(v);
				v1.m_horzScrollGroup = maxgroup;
				m_splits.Insert (index, v1);
				splitindex += increment;
			}
			_addViewBorders();
			_renameView();
			m_owner.NotifySplitAdded (EventArgs.Empty);
		}

		internal void RemoveHorzView (int idx)
		{
			// The count is lowered first. Each earlier removal shifts later rows left by one,
			// which matches the narrower stride. Trace with 2×3 [A..F] and idx 1: B is removed at
			// index 1, then E at index 3.
			m_splits.m_colCount --;
			bool currentViewRemoved = false;
			for (int r=0; r<m_splits.m_rowCount; r++)
			{
				int index = m_splits.m_colCount*r+idx;
				if (m_currentView == m_splits[index])
					currentViewRemoved = true;
				m_splits[index].Dispose();
				m_splits.RemoveAt (index);
			}
			if (currentViewRemoved)
				SetCurrentView (m_splits[0]);
			_renameView();
			m_owner.NotifySplitRemoved (EventArgs.Empty);
		}

		/// <summary>
		/// All borders are cleared first. Column 0 of every row then gets Right, even when it is
		/// the only column. Neighbouring columns get Right and Left, and neighbouring rows get
		/// Bottom and Top.
		/// </summary>
		internal void _addViewBorders()
		{
			int cnt = m_splits.Count;
			int row = m_splits.m_rowCount;
			int col = m_splits.m_colCount;
			for (int x=0; x<cnt; x++)
			{
				m_splits[x].BorderSide = 0;
			}
			for (int r=0; r<row; r++)
			{
				m_splits[r,0].BorderSide = Border3DSide.Right;
				for (int c=0; c<col-1; c++)
				{
					m_splits[r,c].BorderSide = m_splits[r,c].BorderSide | Border3DSide.Right;
					m_splits[r,c+1].BorderSide = m_splits[r,c+1].BorderSide | Border3DSide.Left;
				}
			}
			for (int r=0; r<row-1; r++)
			{
				for (int c=0; c<col; c++)
				{
					m_splits[r,c].BorderSide = m_splits[r,c].BorderSide | Border3DSide.Bottom;
					m_splits[r+1,c].BorderSide = m_splits[r+1,c].BorderSide | Border3DSide.Top;
				}
			}
		}

		/// <summary>
		/// Gives names such as "Split[1,0]" for row 1, column 0. They must be redone after every
		/// insert or remove, because positions shift.
		/// </summary>
		internal void _renameView()
		{
			for (int c=0; c<m_splits.m_colCount; c++)
				for (int r=0; r<m_splits.m_rowCount; r++)
					m_splits[r, c].m_internalName = "Split[" + r.ToString() + "," + c.ToString()+ "]";
		}

		/// <summary>
		/// Sets the width of column idx in every row.
		/// </summary>
		internal void SetHorzWidth (int idx, int width)
		{	
			for (int i=0; i<m_splits.m_rowCount; i++)
			{			
				Split s = m_splits[i, idx];
				Rectangle rtclient = s.ClientRect;
				rtclient.Width = width;	
				s.ClientRect = rtclient;
			}
		}
		
		/// <summary>
		/// Copies a column width to the other splits in v's horizontal scroll group that contain
		/// the column. Each one resizes, pulls its right column back if its offset went negative,
		/// and resets its left and right columns to be found again at paint. Spring ratios are then
		/// recalculated, and v's own ratio is recalculated last.
		/// </summary>
		internal void adjustViewColWidth(View v, C1DataColumn dc, int width, bool visible)
		{
			int grp = v.m_horzScrollGroup;

			foreach ( View vv in m_splits )
			{
				if (grp == vv.m_horzScrollGroup && vv != v)
				{
					if (vv.m_columns.IndexOf(dc) != -1)
					{
						vv.m_columns[dc].m_size.Width = width;
						vv.OnSize(false);
						if (vv.GetRightColOffset (vv.GetRightCol(false)) < 0)
							vv.AdjustRightCol(vv.GetRightCol(false));
						vv.m_leftColumn = vv.m_rightColumn = - 1; // reset it to wait for OnPaint the first time
						vv.InvalidateClientRect();
						if (vv.m_springMode)
							vv.CalcSpringColumnRatio();
					}
				}
			}
			if (v.m_springMode)
				v.CalcSpringColumnRatio();		
		}

		/// <summary>
		/// The same as adjustViewColWidth, but for the vertical scroll group and row height. Each
		/// other split in the group is updated, with no spring recalculation.
		/// </summary>
		internal void adjustViewColHeight(View v, C1DataColumn dc, int height, bool visible)
		{
			int grp = v.m_vertScrollGroup;

			foreach ( View vv in m_splits )
			{
				if (grp == vv.m_vertScrollGroup && vv != v)
				{
					vv.m_columns[dc].m_size.Height = height;
					vv.OnSize(false);
					if (vv.GetRightColOffset (vv.GetRightCol(false)) < 0)
						vv.AdjustRightCol(vv.GetRightCol(false));
					vv.m_leftColumn = vv.m_rightColumn = - 1; // reset it to wait for OnPaint the first time
					vv.InvalidateClientRect();
				}
			}
		}

		/// <summary>
		/// Uses the sizes already stored. The row height comes from column 0, and each split keeps
		/// its width. A zero-width split takes no divider gap. In Exact mode the split records its
		/// laid-out width.
		/// </summary>
		internal void ComputeViewSize (Rectangle frameRect)
		{
			int colCnt = m_splits.m_colCount;
			int rowCnt = m_splits.m_rowCount;
			Rectangle rtClient = frameRect;
			int j, i, hlen = m_owner.SplitDividerSize.Width, vlen = m_owner.SplitDividerSize.Height;

			for (j=0; j<rowCnt; j++)
			{
				View v0 = m_splits.GetBaseView (j, 0);
				rtClient.Height = v0.ClientRect.Height;
				for (i=0; i<colCnt; i++)
				{
					View v = m_splits.GetBaseView (j, i);					
					// in RTL the position is taken from the top right corner
					if (v.IsRTL)
					{
						// In RTL, X is taken from the previous rectangle's right edge. The first
						// split sits at the frame's right edge and the following ones move left.
						rtClient.X = rtClient.Right - v.ClientRect.Width;
					}
					rtClient.Width = v.ClientRect.Width;
					v.ClientRect = rtClient;
					if (v.m_splitSizeMode == SizeModeEnum.Exact)
						v.m_splitSize = rtClient.Width;

					int hoffset = rtClient.Width == 0 ? 0 : hlen;

					if (!IsRTL)
						rtClient.Offset (rtClient.Width + hoffset, 0);
					else						
						rtClient.Offset (-rtClient.Width - hoffset, 0);
				}
				// At the end of a row, the rectangle goes back to the frame's left and width and
				// moves down by the row height plus the divider height.
				rtClient.X = frameRect.X;
				rtClient.Width = frameRect.Width;
				rtClient.Offset (0, rtClient.Height + vlen);
			}
		}

		/// <summary>
		/// Column widths are read from row 0. Columns not in Custom mode keep their client width.
		/// Custom columns share what remains in proportion to m_splitSize.
		/// </summary>
		internal void AdjustViewWidths ()
		{
			int hlen = m_owner.SplitDividerSize.Width;
			View v;
			Rectangle newRect = m_owner.m_dataRect;
			int totalfixed = 0;
			int totalmedium = 0;

			for (int c=0; c<m_splits.m_colCount; c++)
			{
				v = m_splits.GetBaseView(0, c);
				if (v.m_splitSizeMode != SizeModeEnum.Custom)
				{
					totalfixed += v.GetSplitClientWidth();
				}
				else
				{
					totalmedium += v.m_splitSize;
				}

			}
			int totalClientWidth = newRect.Width - hlen * (m_splits.m_colCount - 1) - totalfixed;
			int remainingClientWidth = totalClientWidth;
			for (int c=0; c<m_splits.m_colCount; c++)
			{
				v = m_splits.GetBaseView(0, c);
				int width = 0;
				if (v.m_splitSizeMode == SizeModeEnum.Custom)
				{
					if (remainingClientWidth > 0)
					{
						// Example: data width 500, divider 4, three columns with one fixed at 100
						// and custom sizes 1 and 3. That leaves 392. The first custom column gets
						// (int)(98+0.5) = 98, and the last gets the remaining 294.
						width = (int)((float)v.m_splitSize / totalmedium * totalClientWidth + 0.5);
						// A width never goes past what is left, and the last column takes all of
						// it when it is custom. If nothing is left, a custom column gets 0.
						if (width > remainingClientWidth || c == m_splits.m_colCount-1)
							width = remainingClientWidth;
					}
					remainingClientWidth -= width;
				}
				else
					width = v.GetSplitClientWidth();

				// The width is applied down the whole column, and ComputeViewSize then sets
				// positions.
				for (int r=0; r<m_splits.m_rowCount; r++)
				{
					v = m_splits.GetBaseView (r, c);
					Rectangle rt = v.ClientRect;
					rt.Width = width;
					v.ClientRect = rt;
				}
			}
			ComputeViewSize (newRect);
		}

		/// <summary>
		/// Row heights are rescaled in proportion to their current heights to fill the data height
		/// minus the dividers. Example: heights 100 and 300 with 796 available give 199 and 597,
		/// the last row taking the remainder.
		/// </summary>
		internal void AdjustViewHeights ()
		{
			Rectangle newRect = m_owner.m_dataRect;

			int vlen = m_owner.SplitDividerSize.Height;
			View v;

			int size = 0;
			for (int r=0; r<m_splits.m_rowCount; r++)
			{
				v = m_splits.GetBaseView(r, 0);
				size += v.ClientRect.Height;
			}
			int clientSize = newRect.Height - vlen * (m_splits.m_rowCount - 1);
			int remainClientSize = clientSize;
			for (int r=0; r<m_splits.m_rowCount; r++)
			{
				v = m_splits.GetBaseView(r, 0);
				// When all heights are 0, every row gets 0 except the last, which takes the whole
				// height.
				int rowHeight = size == 0 ? 0 : (int)((float)v.ClientRect.Height / size * clientSize + 0.5);
				if (rowHeight > remainClientSize || r == m_splits.m_rowCount-1)
					rowHeight = remainClientSize;
				remainClientSize -= rowHeight;
				for (int c=0; c<m_splits.m_colCount; c++)
				{
					v = m_splits.GetBaseView (r, c);
					Rectangle rt = v.ClientRect;
					rt.Height = rowHeight;
					v.ClientRect = rt;
				}
			}
			ComputeViewSize (newRect);
		}

		/// <summary>
		/// Widths are only redistributed if the width changed, and heights only if the height
		/// changed. The adjust methods size from the owner's m_dataRect. The final pass always
		/// positions against newRect.
		/// </summary>
		internal void ComputeViewSize (Rectangle oldRect, Rectangle newRect) 
		{

			if (newRect.Width - oldRect.Width != 0)
			{
				AdjustViewWidths();
			}

			if (newRect.Height - oldRect.Height != 0)
			{
				AdjustViewHeights();
			}

			ComputeViewSize (newRect);
		}

		internal void OnSizeChanged()
		{
			foreach (View vv in m_splits)
				vv.OnSize(false);	
		}

		/// <summary>
		/// The size and mode go to the whole column, because AdjustViewWidths reads each column
		/// from row 0.
		/// </summary>
		internal void SetSplitSize (int colIdx, int size, SizeModeEnum sm)
		{
			for (int r=0; r<m_splits.m_rowCount; r++)
			{
				View v = m_splits.GetBaseView (r, colIdx);
				v.m_splitSize = size;
				v.m_splitSizeMode = sm;
			}
		}

		/// <summary>
		/// Finds v's column and applies the size to every row of that column. It stops at the first
		/// match and does nothing if v is not found.
		/// </summary>
		internal void SetSplitSize (View v, int size, SizeModeEnum sm)
		{
			for (int r=0; r<m_splits.m_rowCount; r++)
				for (int c=0; c<m_splits.m_colCount; c++)
				{
					if (v == m_splits.GetBaseView (r, c))
					{
						for (int row=0; row<m_splits.m_rowCount; row++)
						{
							View vv = m_splits.GetBaseView (row, c);
							vv.m_splitSize = size;
							vv.m_splitSizeMode = sm;
						}
						return;
					}
				}
		}

// User input event handlers
		internal void OnKeyDown (KeyEventArgs e)
		{
			CurrentView.OnKeyDown (e);
		}

		internal void OnKeyPress (KeyPressEventArgs e)
		{
			CurrentView.OnKeyPress (e);
		}

		internal void OnKeyUp (KeyEventArgs e)
		{
			CurrentView.OnKeyUp (e);
		}

		// mouse
		internal bool OnMouseMove(MouseEventArgs e)
		{
			// When the pointer is over another split or over no split, the current view's popup is
			// removed. The method returns false when no split is under the pointer.
			View v = _viewContaining (e.X, e.Y);

			if (v != CurrentView)
				CurrentView.RemovePopup();

			return v != null && v.OnMouseMove (e);
		}

		internal void OnMouseHover(Point p)
		{
			View v = _viewContaining (p.X, p.Y);
			if (v != null)
				v.OnMouseHover (p);
		}

		internal void OnMouseWheel (MouseEventArgs e)
		{
			View v = _viewContaining (e.X, e.Y);

			// The wheel falls back to the current view when the pointer is over no split.
			if (v == null)
				v = m_currentView;
			v.OnMouseWheel(e);
		}

		internal void OnMouseDown(MouseEventArgs e)
		{
			View v = _viewContaining (e.X, e.Y);			

			if (v != null)
				v.OnMouseDown (e);
		}

		internal void OnMouseUp(MouseEventArgs e)
		{
			View v = _viewContaining (e.X, e.Y);

			if (v != null) 
				v.OnMouseUp(e);
		}

		/// <summary>
		/// Enter and leave reach every split, whatever the pointer position.
		/// </summary>
		internal void OnMouseLeave()
		{	
			foreach ( View vv in m_splits)
				vv.OnMouseLeave();
		}

		internal void OnMouseEnter()
		{
			foreach ( View vv in m_splits)
				vv.OnMouseEnter();
		}

		internal void OnClick (Point p)
		{
			View v = _viewContaining (p.X, p.Y);
			if (v != null)
				v.OnClick (p);
		}

		internal void OnDoubleClick (Point p)
		{
			View v = _viewContaining (p.X, p.Y);
			if (v != null)			
				v.OnDoubleClick (p);
		}

		// paint
		internal void OnPaint(PaintEventArgs e)
		{	
			// Every split paints with the same arguments, in collection order.
			foreach (View vv in m_splits)
				vv.OnPaint(e);
		}

		// update UI as properties change
		internal void OnCaptionStyleChanged(object sender, GridStyleEventArgs e)
		{
			foreach ( View vv in m_splits)
				vv.OnCaptionStyleChanged(sender, e);
		}

		internal void InitializeColumns(C1DataColumnCollection gridCols)
		{
			foreach ( View v in m_splits)
				v.InitializeColumns (gridCols);
		}

		internal void ChangeDataView ()
		{
			foreach (View v in m_splits)
				v.ChangeDataView();
		}

		internal void InitializeRows(int nRows, int rowpos)
		{			
			foreach ( View v in m_splits)
			{
				v.InitializeRows(nRows);
				// A negative rowpos, such as -1, puts each split on row 0.
				v.m_currentRow = rowpos > -1 ? rowpos : 0;
			}	
		}		

		internal void InitializeRows(int nRows)
		{
			foreach ( View v in m_splits)
				v.InitializeRows(nRows);
		}
		
		internal void SetFlatMode(FlatModeEnum mode)
		{
			foreach (View vv in m_splits)
				vv.SetFlatMode(mode);
		}

		internal void SetAlternatingRow (bool b)
		{
			foreach (View v in m_splits)
				v.m_alternatingRows = b;
		}

		/// <summary>
		/// Splits that allow adding move to their last row. The loop stops at the first failure, so
		/// later splits are not moved.
		/// </summary>
		internal void PositionAddNew ()
		{
			foreach (View v in m_splits)
			{
				if (!v.AllowAddNew)
					continue;
				v.SetCurrentRow (v.MaxRows-1, false);
				if (v._addNewPositionFailed)
					break;
			}
		}

		internal void SetRowIndex (int newrow, bool byRowIndex = true, bool keepOffset = false)
		{
			foreach (View v in m_splits)
			{
				// byRowIndex chooses between SetCurrentRowIndex and SetCurrentRow, and keepOffset
				// is passed on to either one.
				if (byRowIndex)
					v.SetCurrentRowIndex (newrow, keepOffset);
				else
					v.SetCurrentRow (newrow, keepOffset);
			}
		}

		internal void SetAddNewMode (bool addnew)
		{
			foreach (View v in m_splits)
				v.adjustAddNew (addnew);
		}

		internal bool closeChildGrid()
		{
			bool ret = true;
			// Every split is asked even after one fails. The result is true only if all of them
			// close.
			foreach (View v in m_splits)
			{
				if (!v.closeChildGrid())
					ret = false;
			}
			return ret;
		}

		internal void OnLeave()
		{
			foreach (View v in m_splits)
			{
				// Any resize in progress is cancelled before the split handles leaving.
				v.cancelResizing();
				v.OnLeave();
			}
		}

		internal void hideCombos()
		{
			foreach (View v in m_splits)
				v.HideCombo(false);
		}

		/// <summary>
		/// Only when tabbing across splits is on. It searches to the right in v's row for the first
		/// split that allows focus and has a focusable column. It does not wrap to other rows and
		/// returns null otherwise.
		/// </summary>
		internal View tabNextSplit (View v)
		{
			if (m_owner.m_tabAcrossSplits)
			{
				for (int r=0; r<m_splits.m_rowCount; r++)
					for (int c=0; c<m_splits.m_colCount; c++)
					{
						if (v ==m_splits[r,c])
						{
							for (int cc=c+1; cc<m_splits.m_colCount; cc++)
							{
								View vnext = m_splits[r,cc];
								if (vnext.m_allowFocus && vnext.nextFocusColumn(0) >= 0)
									return vnext;
							}
						}
					}
			}
			return null;
		}

		/// <summary>
		/// Only the left neighbour in the same row is tried. It needs only to allow focus.
		/// </summary>
		internal View tabPrevSplit (View v)
		{
			if (m_owner.m_tabAcrossSplits)
			{
				for (int r=0; r<m_splits.m_rowCount; r++)
					for (int c=m_splits.m_colCount-1; c>=0; c--)
					{
						if (v ==m_splits[r,c])
						{
							if (c == 0)
								return null;
							if (m_splits[r,c-1].m_allowFocus)
								return m_splits[r, c-1];
							return null;
						}
					}
			}
			return null;
		}

		/// <summary>
		/// With tabbing across splits off, this returns the current view if it allows focus.
		/// Otherwise it returns the leftmost split that allows focus in the current view's row.
		/// </summary>
		internal View tabFirstSplit()
		{
			if (!m_owner.m_tabAcrossSplits)	
			{
				if (! CurrentView.m_allowFocus)
					return null;
				return CurrentView;
			}
			else
				for (int r=0; r<m_splits.m_rowCount; r++)
					for (int c=0; c<m_splits.m_colCount; c++)
					{
						if (CurrentView == m_splits[r,c])
						{
							for (int cc=0; cc<m_splits.m_colCount; cc++)
								if (m_splits[r,cc].m_allowFocus)
									return m_splits[r,cc];
							return null;
						}
					}
			return null;
		}

		/// <summary>
		/// Mirrors tabFirstSplit, scanning the current view's row from the right.
		/// </summary>
		internal View tabLastSplit()
		{
			if (!m_owner.m_tabAcrossSplits)	
			{
				if (! CurrentView.m_allowFocus)
					return null;
				return CurrentView;
			}
			else
				for (int r=0; r<m_splits.m_rowCount; r++)
					for (int c=0; c<m_splits.m_colCount; c++)
					{
						if (CurrentView == m_splits[r,c])
						{
							for (int cc=m_splits.m_colCount-1; cc>=0; cc--)
								if (m_splits[r,cc].m_allowFocus)
									return m_splits[r,cc];
							return null;
						}
					}
			return null;
		}

        /// <summary>
        /// Sets the current view with no leave check and no notification.
        /// </summary>
        internal void ResetCurrentView(View v)
        {
            m_currentView = v;    
        }

		/// <summary>
		/// The old view can refuse through LeaveView, in which case nothing changes and false is
		/// returned. Otherwise the new view refreshes its cell, becomes current, and the owner is
		/// notified. Passing the current view again does nothing and returns true.
		/// </summary>
		internal bool SetCurrentView(View v)
		{
			bool ret = true;
			if(m_currentView != v)
			{ 
				View oldView = m_currentView;

				if ( oldView != null) 
				{
                    if (!oldView.LeaveView())
					{
						m_currentView = oldView;
						return false;
					}
				}
                if (v != null)
                    v.RefreshCell();
                m_currentView = v;
				m_owner.NotifySplitChange(EventArgs.Empty);
			}
			return ret;
		}	
		
		internal void resetRowWidth()
		{
			foreach (View v in m_splits)
				v.resetRowWidth ();
		}		

		internal View CurrentView
		{
			get {return m_currentView; }
		}

		internal bool ViewCaptured
		{
			get { return null != m_viewCapture; }
		}

		/// <summary>
		/// Write-only. It targets the bottom-left split, the same one that HorzSizer reads.
		/// </summary>
		internal bool AllowHorzSplit
		{
			set { m_splits[m_splits.m_rowCount-1, 0].AllowHorizontalSplit = value; }	
		}

		/// <summary>
		/// Write-only. It targets the top row's last split, the same one that VertSizer reads.
		/// </summary>
		internal bool AllowVertSplit
		{
			set {m_splits[0, m_splits.m_colCount-1].AllowVerticalSplit = value; }	
		}

		internal System.Drawing.Rectangle HorzSizer
		{
			get {
				View v = m_splits[m_splits.m_rowCount-1, 0];
				if (v != null && v.hasHorzSplitSizer)
					return v.RectHorzSplitSizer;
				return System.Drawing.Rectangle.Empty;
			}
		}

		internal System.Drawing.Rectangle VertSizer
		{
			get {
				View v = m_splits[0, m_splits.m_colCount-1];
				if (v != null && v.HasVertSplitSizer)
					return v.RectVertSplitSizer;
				return System.Drawing.Rectangle.Empty;
			}
		}

		/// <summary>
		/// A group's controller is the last split in collection order with that scroll group, which
		/// is the same split getVertScrollGroupController returns.
		/// </summary>
		internal bool isVertGroupController (View vx)
		{
			int grp = vx.m_vertScrollGroup;
			View t = null;
			foreach ( View v in m_splits )
			{ 
				if (grp == v.m_vertScrollGroup)
					t = v;
			}
			return vx == t;
		}

		internal bool IsRTL
		{
			get
			{return m_owner.IsRTL ;}
		}

		internal bool isHorzGroupController (View vx)
		{
			int grp = vx.m_horzScrollGroup;
			View t = null;
			foreach ( View v in m_splits )
			{ 
				if (grp == v.m_horzScrollGroup)
					t = v;
			}
			return vx == t;
		}

		/// <summary>
		/// Returns the split in the group with the smallest data-rect height. Because of &lt;=,
		/// later splits win ties. It returns source if none matches.
		/// </summary>
		internal View getMinVertScrollGroupController (View source)
		{
			int grp=source.m_vertScrollGroup;
			Rectangle rct = source.m_dataRect;
			View rptr = null;
			foreach (View x in m_splits)
				if (grp == x.m_vertScrollGroup && x.m_dataRect.Height <= rct.Height)
				{
					rptr = x;
					rct = x.m_dataRect;
				}
			if (rptr == null)
				rptr = source;
			return rptr;
		}

		internal View getVertScrollGroupController (View source)
		{
			int grp=source.m_vertScrollGroup;
			View rptr = null;
			foreach (View x in m_splits)
				if (grp == x.m_vertScrollGroup)
					rptr = x;
			return rptr;
		}

		// column list functions
		internal void clearDisplayCols()
		{
			foreach (View vv in m_splits)
			{
				for (int idx=vv.m_columns.Count-1; idx>-1; idx--)
				{
					C1DisplayColumn dc = vv.m_columns[idx];
					vv.m_columns.RemoveAt(idx);
					dc.Dispose();
				}
				vv.displayCollectionClearedComplete (vv.m_columns);
			}
		}

		internal void RemoveDisplayCol(C1DataColumn dc)
		{
			foreach (View vv in m_splits)
				vv.RemoveCol(dc);
		}

		internal void AddDisplayCol(C1DataColumn dc)
		{
			foreach (View vv in m_splits)
				vv.AddCol(dc);
		}

		internal void ExpandGroupRow(int row, bool expandSubRows)
		{
			foreach (View vv in m_splits)
				vv.ExpandGroupRow (row, expandSubRows);
		}

		internal void CollapseGroupRow(int row)
		{
			foreach (View vv in m_splits)
				vv.CollapseGroupRow (row);
		}

		internal void cancelSizing ()
		{
			foreach (View vv in m_splits)
				vv.cancelResizing();
		}

		internal void CalcSpringColumnRatio()
		{
			foreach (View vv in m_splits)
				vv.CalcSpringColumnRatio();
		}

		internal void OnClearSelectedRows()
		{
			foreach (View vv in m_splits)
				vv.OnClearSelectedRows();
		}
	}
}
