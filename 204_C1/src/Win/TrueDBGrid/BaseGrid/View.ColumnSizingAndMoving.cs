using System;
using System.Drawing;
using System.Data;
using System.Data.Common;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using Microsoft.Win32;
using C1.Util.Licensing;
using C1.Win.TrueDBGrid;
using C1.Win.TrueDBGrid.Design;
using C1.Win.TrueDBGrid.Util;

namespace C1.Win.TrueDBGrid.BaseGrid
{
	public partial class View : IDisposable, IDropDownConsumer, IGridBase
    {
		#region internal methods

		#region column sizing
		internal virtual void endHorizontalResizing()
		{
			// Capture is released and the sizing line erased before the width is computed, so an
			// early return on cancel leaves no drag state or ghost line behind.
			ReleaseCapture();

			// erase the current sizing cursor
			DrawHorizontalSizer(m_pointSizing);
			ResetClip();

			ResetResize();
			
			// l is the left side of the sizing column
			// use the display column not MaxCols, because shortcuts will mess them off
			Rectangle dr;

			C1DisplayColumn dc = m_columns[m_colSize];

			// for invisible column, get the previous visible one
			if (!dc.Visible)
			{
				// check only in the left
				int ccol = PrevColumn(m_colSize - 1);

				// if there is no left, get the right instead
				if (ccol < 0)
				{
					// get the rectangle of the headerrect.
					dr = m_dataRect;
					dr.Width = 1;
				}
				else
				{
					dr = GetColumnHeadingRect(PrevColumn(ccol));
				}
			}
			else
			{
				dr = GetColumnHeadingRect(m_colSize);
			}

			// The new width is the distance from the column's left edge to where the mouse was
			// released; for example, a release at x=180 over a column starting at x=100 gives a
			// width of 80.
			int newWid = m_pointSizing.X - dr.Left;

			// handle floating column case
			if (m_colSize == nextColumn(0))
				newWid -= GetLeftStartPos();

			// For a hidden column dr belongs to a neighbour, so the width is measured from that
			// neighbour's right edge instead of its left edge.
			if (!dc.Visible)
			{
				newWid = m_pointSizing.X - dr.Right;
			}

			// In right-to-left layout the drag moves the opposite edge, so the width is taken from
			// the far side of the rectangle.
			if (IsRTL)
			{
				newWid = dr.Width - newWid;
			}

			// if the column is visible, save the visible state and the width
			bool visible = dc.Visible;
			int oldWid = dc.Width;

			// Dragging to or past the left edge hides the column instead of giving it a zero or
			// negative width.
			if (newWid <= 0)
			{
				newWid = 0;
				dc.Visible = false;
			}
			else
			{
				dc.Visible = true;
				dc.Width = newWid;
			}

			// The width and visibility are changed before the event so handlers see the new state;
			// cancelling restores both saved values and skips the relayout below.
			ColResizeEventArgs e = new ColResizeEventArgs(m_colSize, m_columns[m_colSize]);

			m_owner.NotifyColResize(e);

			if (e.Cancel)
			{
				dc.Width = oldWid;
				dc.Visible = visible;
				return;
			}

			// if we just hid the current column, choose the next one
			if (!dc.Visible && m_colSize == m_currentColumn)
			{
				int ncol = nextFocusColumn(m_currentColumn + 1);

				if (ncol == -1)
				{
					ncol = PrevFocusColumn(m_currentColumn - 1);
				}

				if (ncol > -1)	// added -1 condition for case 20410
				{
					SetCurrentColumn(ncol, true);
				}
			}
			OnSize(false);

			// A negative offset means the right column now lies past the visible area after the
			// relayout, so the right column is adjusted to bring it back into view.
			if (GetRightColOffset(GetRightCol(false)) < 0)
			{
				AdjustRightCol(GetRightCol(false));
			}

			Invalidate();

			// Resetting both cached edge columns makes them be recomputed on the next layout.
			m_leftColumn = m_rightColumn = -1;

			CalcSpringColumnRatio();
		
		}
        #endregion column sizing


        #region column moving
        /// <summary>
		/// Check the validity of sizing the given column 
		/// </summary>
		internal virtual bool IsColSizable(int prevcol, int col)
		{
			return true;
		}

		internal virtual void ChooseCursor(Point p)
		{
			int visibleCols = VisibleCols;
			if (m_colHeaders && visibleCols > 0)
			{
				// Check whether point is within main header 
				Rectangle headerRangeRect = m_headerRect;
				if (this.FrozenIndex > -1) // includes frozen header
					headerRangeRect = Rectangle.Union(m_headerRect, _frozenHeaderRect);
				if (p.Y >= headerRangeRect.Top && p.Y <= headerRangeRect.Bottom)
				{
					// If so, and also the point is between the 
					// left and right bounds of any columns,
					// switch the cursor in preparation of 
					// permitting the user to grab and drag the 
					// left borderline of the column.
					int colIndex = -1;
					bool headerHit = HitTestColumnHeader(p, out colIndex);

					int prevIndex;
					bool nearLeft = false;
					C1DisplayColumn col;
					Rectangle colrect = Rectangle.Empty;
					if (headerHit)
					{
						prevIndex = colIndex - 1;
						col = m_columns[colIndex];
						colrect = GetColumnHeadingRect(colIndex);
						if (!IsRTL)
						{
							// The sizing band is 3 to 6 pixels past the column's leading edge; in
							// right-to-left layout the leading edge is the right side.
							nearLeft = p.X >= colrect.Left + 3 && p.X <= colrect.Left + 3 + 3;
						}
						else
						{
							nearLeft = p.X >= colrect.Right + 3 && p.X <= colrect.Right + 3 + 3;
						}
					}
					else
					{
						// Handle the point not over any column,
						// meaning it is within the header region 
						// beyond the rightside column border.
						// Get current column and its right border rect.
						// this becomes the starting column.
						prevIndex = colIndex = (this.MaxCols - 1);

						while (colIndex > -1 && !m_columns[colIndex].Visible)
							colIndex--;

						col = m_columns[colIndex];
						colrect = GetColumnHeadingRect(colIndex);

						if (!IsRTL)
						{
							headerHit = nearLeft = p.X >= colrect.Right + 3 && p.X <= colrect.Right + 3 + 3;
						}
						else
						{
							headerHit = nearLeft = p.X >= colrect.Left + 3 && p.X <= colrect.Left + 3 + 3;
						}
					}

					if (headerHit)
					{
						if (nearLeft)
						{
							// Walk back through columns until a non-Hidden one is found.
							while (prevIndex > -1 && !(m_columns[prevIndex].Visible))
							{
								// if column is available, then just change the cursor
								if (m_columns[prevIndex].AllowSizing)
								{
									PushCursor(Frame._cursors[CursorType.ColSizeCursor]);
									m_colSize = prevIndex; // Save column left of sizing border
									return;
								}

								prevIndex--;
							}
						}

						// At this point, we've determined we're NOT over the
						// header but in it OR
						// over a header, but not near its right hand sizing margin,
						// so now we test to see if we're near the left sizing
						// margin.
						if (!IsRTL && Math.Abs(p.X - colrect.Left) < 3 || IsRTL && Math.Abs(p.X - colrect.Right) < 3)
						{
							// if it is the left side, prev col is the one we want to size
							int hitCol = colIndex;
							colIndex = PrevColumn(colIndex - 1);

							// No visible column before the first one means there is no border to
							// size, and the current cursor is left unchanged.
							if (colIndex < 0)
							{
								return;
							}

							// is next column sizable?
							if (!IsColSizable(hitCol, colIndex))
								return;

							col = m_columns[colIndex];
						}

						// Whether near left OR right misses,
						// test for sizing hits anyway.
						if (col.AllowSizing)
						{
							if (p.Y >= colrect.Top && p.Y <= colrect.Bottom)
							{
								// A hit within 3 pixels of either border gets the sizing cursor;
								// m_colSize records the column that endHorizontalResizing will
								// resize.
								if (Math.Abs(p.X - colrect.Right) < 3 || Math.Abs(p.X - colrect.Left) < 3)
								{
									PushCursor(Cursors.SizeWE);
									m_colSize = colIndex; // Save column left of sizing border
									return;
								}
							}
						}

						// check if column filter glyph is hit.
						// if so, change the cursor
						if (col.HitTestFilterGlyph(p))
						{
							PushCursor(Cursors.Default);
						}
						// check if column expression glyph is hit.
						// if so, change the cursor
						else if (col.HitTestExpressionGlyph(p))
						{
							PushCursor(Cursors.Default);
						}
						// is it in column selector
						else if (!col.ButtonHeader && m_allowColSelect && colrect.Contains(p)
							&& headerRangeRect.Contains(p))
						{
							PushCursor(Frame._cursors[CursorType.ColSelectCursor]);
							return;
						}
							// is it within the selector button whilst in ShowSelectorButton.OnlyTopButton mode
						else if (col.ButtonHeader && m_allowColSelect && colrect.Contains(p)
							&& (Control.ModifierKeys & Keys.Control) > 0)
						{
							PushCursor(Frame._cursors[CursorType.ColSelectCursor]);
							return;
						}
					}
				}
			}

			// do record selector cell
			if (m_recordSelectorVisible && visibleCols > 0 && m_rows.Count > 0)
			{
				// Hidden rows are skipped so their zero-height selectors cannot catch the
				// row-sizing band of the row above.
				for (int row = GetTopRow(); row <= GetBottomRow(); row++)
				{
                    if (row > -1 && m_rows.Count > row && !m_rows[row].Visible)
                        continue;    // skip hidden rows

					Rectangle rect = GetRecordSelectorRect(row);

					// clip the recctangle,  if the row is not
					// the last one,  then the bottom margin
					// should be cut off
					rect = ClipRowRect(rect);

					// The lower 3-pixel band of a record selector starts row sizing; it is tested
					// before row selection so the border wins over selection.
					if (m_allowRowSizing != RowSizingEnum.None &&
						rect.Left <= p.X && p.X <= rect.Right &&
						Math.Abs(p.Y - rect.Bottom) < 3)
					{
						PushCursor(Cursors.SizeNS);

						m_rowSize = row; // Save column left of sizing border
						return;
					}

					if (m_allowRowSelect && rect.Contains(p))
					{
						// if the record selector has row error attached to it
						// no cursor should be changed, since the one over the image
						// is the default cursor
						if (HasRowError(row))
						{
							rect = GetRecordSelectorErrorRect(rect);
							if (rect.Contains(p))
								continue;
						}

						PushCursor(Frame._cursors[CursorType.RowSelectCursor]);
						return;
					}
				}
			}

			// Reached only when nothing matched: the sizing targets are cleared and the pushed
			// cursor popped, so a stale index cannot start a resize.
			m_colSize = -1;
			m_rowSize = -1;
			PopCursor();
		}


		internal virtual int PointInColHeader(Point p)
		{
			if (m_colHeaders)
			{
				// Check for a hit in a column
				// First check any frozen columns and then
				// run through the columns.
				if (this.FrozenIndex > -1)
				{
					// Frozen columns are checked first because they are drawn over the scrolling
					// area and win where the two overlap.
					for (int b = 0; b <= this.FrozenIndex; b++)
					{
						C1DisplayColumn fCol = m_columns[b];

						if (fCol != null && fCol.Visible)
						{
							Rectangle cellRect = GetColumnHeadingRect(b);

							if (cellRect.Contains(p))
								return b;
						}
					}
				}

				for (int i = GetLeftCol(false); i <= GetRightCol(false); i++)
				{
					C1DisplayColumn col = m_columns[i];

					if (col != null && col.Visible)
					{
						Rectangle cellRect = GetColumnHeadingRect(i);
						if (cellRect.Contains(p))
							return i;
					}
				}
			}
			return -1;
		}


		internal virtual int PointInFilterBar(Point p)
		{
			// Check for a hit in the filter bar
			return -1;
		}

		internal virtual int PointInColFooter(Point p)
		{
			if (m_colFooters)
			{
				// Check for a hit in a column
				// First check any frozen columns and then
				// run through the columns.
				if (this.FrozenIndex > -1)
				{
					for (int b = 0; b <= this.FrozenIndex; b++)
					{
						C1DisplayColumn fCol = m_columns[b];

						if (fCol != null && fCol.Visible)
						{
							Rectangle cellRect = GetColumnFooterRect(b);

							if (cellRect.Contains(p))
								return b;
						}
					}
				}

				for (int i = GetLeftCol(false); i <= GetRightCol(false); i++)
				{
					C1DisplayColumn col = m_columns[i];

					if (col != null && col.Visible)
					{
						// Test for appropriate region FIRST.  SLOW to have to do this call EVERY time
						Rectangle cellRect = GetColumnFooterRect(i);
						if (cellRect.Contains(p))
							return i;
					}
				}
			}
			return -1;
		}

		internal virtual bool AllowColMoving
		{
			get
			{
				// Moving needs at least two visible columns; with one there is no other place to
				// drop it.
				return m_allowColMove && this.VisibleCols > 1;
			}
		}

        /// <summary>
		/// Sets starting column when column move is started.
		/// </summary>
		/// <param name="col"></param>
		internal virtual void beginMoveColumn(Point p, int col)
		{
            if (!AllowColMoving)
                return;

            // A pending edit must be committed first; if that fails the move never starts.
            if (!ExitEdit())
                return;

			m_colMoveStart = m_colMoveEnd = col;
			m_pointSizing = p;
			m_resizeType = ResizeType.ColMove;
			// A 3x3 box around the press point; the drag only starts once the mouse leaves it, so
			// a plain click never becomes a move.
			m_rectFUZZ = new Rectangle(p.X, p.Y, 1, 1);
			m_rectFUZZ.Inflate(1, 1);
			this.SetCapture();
		}

		internal virtual bool ContinueMoveColumn(Point p)
		{
			bool ret = false;

			if (m_resizeType == ResizeType.ColMove && !m_rectFUZZ.Contains(p))
			{
				m_resizeType = ResizeType.ColMoving;

				m_pointSizing = p;

				// create a bitmap with what is to be dragged?
				Rectangle captionrect = GetColumnHeadingRect(m_colMoveStart);
				// The header is drawn into a bitmap that the dragger shows under the mouse during
				// the drag.
				Bitmap b = new Bitmap(captionrect.Width, captionrect.Height);
				Graphics g = Graphics.FromImage(b);

				// call column style to draw itself in the bitmap
				C1DisplayColumn c = m_columns[m_colMoveStart];
                c.HeadingStyle.Draw(g, new Rectangle(0, 0, captionrect.Width, captionrect.Height), c.m_dataCol.Caption);

				C1.Win.TrueDBGrid.Util.Dragger d = m_owner._dragger;

				d.MouseMove += new MouseEventHandler(columnMoving);
				d.MouseUp += new MouseEventHandler(columnDropped);
                // The Graphics is disposed here; the bitmap itself is handed on to the dragger.
                g.Dispose();
                d.BeginDrag(b);

				if (this.VisibleCols == 1)
				{
					PushCursor(Cursors.No);
				}
				else
				{
					PushCursor((Cursor)Frame._cursors[CursorType.ColMovingCursor]);
				}

				ret = true;
			}

			return ret;
		}


		internal bool isValidDropPosition(int col, Point p)
		{
			// Columns may not be moved across the frozen boundary in either direction, so a drop
			// on the other side is rejected.
			bool baseIsFrozen = m_colMoveStart <= this.FrozenIndex;

			// Check for freeze/unfreeze events only if col is a specific column
			if (col >= 0)
			{
				// if moved from normal to frozen
				// if moved from frozen to normal
				if ((baseIsFrozen && col > this.FrozenIndex) ||
					(!baseIsFrozen && col <= this.FrozenIndex))
				{
					return false;
				}
			}

			// if it isn't a column, then it's on the left/right of it
			if (col < 0)
			{
				int rightCol = GetRightCol(false);

				Rectangle rightRect = GetColumnHeadingRect(rightCol);

				// dropped onto the right of the right column?
				if (p.X > rightRect.Right && baseIsFrozen && rightCol > this.FrozenIndex)
				{
					return false;
				}

				int leftCol = GetLeftCol(false);

				// take into account if we are far left but have a left frozen panel
				if (this.FrozenIndex > -1)
				{
					leftCol = nextColumn(0);
				}

				Rectangle leftRect = GetColumnHeadingRect(leftCol);

				// dropped onto the left of the left column?
				if (p.X < leftRect.Left && !baseIsFrozen && leftCol <= this.FrozenIndex)
				{
					return false;
				}
			}

			return true;
		}


		internal virtual void columnMoving(Point p)
		{
			int col = -1;

			// Outside the client area horizontally, the timer scrolls the grid and nothing is
			// drawn here until the pointer comes back.
			if (needsAutoScroll(p))
			{
				m_autoScrollTimer.Start();
				return;
			}

			m_autoScrollTimer.Stop();

			col = PointInColWidth(p);

			if (col < 0)
			{
				// if it's dropped onto partial column, then it's sitting on the left/right of it
				int rightCol = GetRightCol(false);

				// if the rightmost column is partial, then we can't concoct it
				if (!PartialColumn(rightCol))
				{
					Rectangle rectCol = GetColumnHeadingRect(rightCol);
					if (p.X > rectCol.Right)
					{
						// then we populate it with the rightmost column.
						col = rightCol;
					}
				}
			}
			
            if (!isValidDropPosition(col, p))
            {
                PushCursor(Cursors.No);
                return;
            }

			PushCursor((Cursor)Frame._cursors[CursorType.ColMovingCursor]);

			DisplayInsertionPoint(col, p);
		}

		internal virtual void columnMoving(object sender, MouseEventArgs e)
		{
			// Convert global mouse position to client coordinate in the grid
			Point point = Control.MousePosition;
			point = PointToClient(point);

			// Relay the call
			columnMoving(point);
		}

		internal void columnDroppedCleanup()
		{
			C1.Win.TrueDBGrid.Util.Dragger d = m_owner._dragger;
			// Unhooking must mirror the subscriptions made in ContinueMoveColumn, or the handlers
			// would run again on the next drag.
			d.MouseMove -= new MouseEventHandler(columnMoving);
			d.MouseUp -= new MouseEventHandler(columnDropped);
			d.EndDrag();
			m_autoScrollTimer.Stop();
			ColMoveIndicator.EndDrag();

            ResetResize();
            ResetClip();
		}

		internal virtual void columnDropped(object sender, MouseEventArgs e)
		{
			// clean up
			columnDroppedCleanup();

			// nothing to do
			if (m_owner.Cursor == Cursors.No)
				return;

			if (m_colMoveStart != m_colMoveEnd)
			{
				C1DisplayColumn col = m_columns[m_colMoveStart];

				ColMoveEventArgs ecm = new ColMoveEventArgs(m_colMoveStart, m_colMoveEnd, col);

				// The column is moved before the event so handlers see the new order; on cancel
				// cancelColMove puts it back and the positions are computed again.
				m_columns.RemoveAt(m_colMoveStart);
				m_columns.Insert(m_colMoveEnd, col);

				// precompute the column widths
				ComputeColumnPositions();

				ClearRowCaches();

				m_owner.NotifyColMove(ecm);

				if (ecm.Cancel)
				{
					cancelColMove(ecm);

					// precompute the column widths
					ComputeColumnPositions();

					ClearRowCaches();
				}

				Invalidate();
			}
		}

		internal void cancelColMove(ColMoveEventArgs cm)
		{
			// Undoes the move: removing at the new position and inserting at the old index brings
			// back the order from before the drop.
			m_columns.RemoveAt(cm.Position);
			m_columns.Insert(cm.ColIndex, cm.Column);
		}

		internal virtual bool needsAutoScroll(Point p)
		{
			return p.X < m_clientRect.Left || p.X > m_clientRect.Right;
		}

        private void ThreadSafeAutoScroll()
        {
            // The timer is stopped on entry and restarted only while the pointer is still outside,
            // so each tick scrolls at most one step.
            m_autoScrollTimer.Stop();
            m_scrollActive = true;
            Point p = Control.MousePosition;
            p = PointToClient(p);

            switch (m_resizeType)
            {
                case ResizeType.ColMoving:
                    {

                        int dir = 0;
                        if (p.X < m_clientRect.Left)
                        {
                            // Screen direction is turned into column direction; in right-to-left
                            // layout the left side of the screen holds the later columns.
                            dir = this.IsRTL ? 1 : -1;
                        }
                        else if (p.X > m_clientRect.Right)
                        {
                            dir = this.IsRTL ? -1 : 1;
                        }

                        if (dir == -1)
                        {
                            if (p.X < m_clientRect.Left || p.X > m_clientRect.Right)
                            {
                                // check if the two columns are partial
                                int col = GetLeftCol(false);

                                // Scrolls left only while the left column is partial or is not yet
                                // the first column; at the start the insertion point stays put.
                                if (PartialColumn(col) || col != this.nextColumn(0))
                                {
                                    // dragging to the left, shows the left col, and col move end
                                    // should be set to the left column

                                    // scroll one
                                    ScrollEventArgs se = new ScrollEventArgs(ScrollEventType.SmallDecrement, 0);
                                    ScrollHorizontal(se);
                                    this.m_owner.Refresh();
                                    DisplayInsertionPoint(GetLeftCol(false), p);
                                }
                                else
                                    col = GetLeftCol(false);

                                m_autoScrollTimer.Start();
                            }
                        }
                        // to make sure D_Right pages more right col than D_None
                        else if (dir == 1)
                        {
                            // RightCol may be partial.
                            // check if the right column is partial
                            int col = GetRightCol(false);

                            // Scrolls right only while the right column is partial or is not yet
                            // the last visible column.
                            if (PartialColumn(col) || col != this.PrevColumn(this.MaxCols - 1))
                            {
                                // if column is not partial, then we want to get the next column
                                if (!PartialColumn(col))
                                    col = nextColumn(col + 1);

                                MakeColumnVisible(col);
                                this.m_owner.Refresh();
                                DisplayInsertionPoint(GetRightCol(false), p);
                            }

                            m_autoScrollTimer.Start();
                        }
                        break;
                    }
                case ResizeType.PreSelecting:
                    {
                        if (p.Y < m_clientRect.Top)
                        {
                            ScrollEventArgs se = new ScrollEventArgs(ScrollEventType.SmallDecrement, 0);
                            ScrollVertical(se);

                            this.SaveSelectionState(false);

                            m_colSelectionHandler._deSelectCols();
                            m_owner.m_rangeSelectionHandler.reset();

                            // NOTE: CAN"T HAVE SINGLE ROW SELECTION
                            if (m_owner.m_multiSelect == MultiSelectEnum.None)
                                m_rowSelectionHandler.deSelectRows();

                            m_rowSelectionHandler.handleSelection(GetTopRow(), true);

                            this.MaybeRestoreSelectionState();

                            m_autoScrollTimer.Start();
                        }
                        else if (p.Y > m_clientRect.Bottom)
                        {
                            ScrollEventArgs se = new ScrollEventArgs(ScrollEventType.SmallIncrement, 0);
                            ScrollVertical(se);

                            this.SaveSelectionState(false);

                            m_colSelectionHandler._deSelectCols();
                            m_owner.m_rangeSelectionHandler.reset();

                            // NOTE: CAN"T HAVE SINGLE ROW SELECTION
                            if (m_owner.m_multiSelect == MultiSelectEnum.None)
                                m_rowSelectionHandler.deSelectRows();

                            m_rowSelectionHandler.handleSelection(GetBottomRow(), true);

                            this.MaybeRestoreSelectionState();

                            m_autoScrollTimer.Start();
                        }
                        break;
                    }
                case ResizeType.Selecting:
                    {
                        // east west scroll
                        if (p.X < m_clientRect.Left)
                        {
                            ScrollEventArgs se = new ScrollEventArgs(ScrollEventType.SmallDecrement, 0);
                            ScrollHorizontal(se);

                            this.SaveSelectionState(false);

                            m_owner.m_rangeSelectionHandler.extendColSelection(this, GetLeftCol(false));

                            this.MaybeRestoreSelectionState();

                            m_autoScrollTimer.Start();
                        }
                        else if (p.X > m_clientRect.Right)
                        {
                            ScrollEventArgs se = new ScrollEventArgs(ScrollEventType.SmallIncrement, 0);
                            ScrollHorizontal(se);

                            this.SaveSelectionState(false);

                            m_owner.m_rangeSelectionHandler.extendColSelection(this, GetRightCol(false));

                            this.MaybeRestoreSelectionState();

                            m_autoScrollTimer.Start();
                        }

                        // north south scroll
                        if (p.Y < m_clientRect.Top)
                        {
                            ScrollEventArgs se = new ScrollEventArgs(ScrollEventType.SmallDecrement, 0);
                            ScrollVertical(se);

                            this.SaveSelectionState(false);

                            m_owner.m_rangeSelectionHandler.extendRowSelection(this, GetTopRow());

                            this.MaybeRestoreSelectionState();

                            m_autoScrollTimer.Start();
                        }
                        else if (p.Y > m_clientRect.Bottom)
                        {
                            ScrollEventArgs se = new ScrollEventArgs(ScrollEventType.SmallIncrement, 0);
                            ScrollVertical(se);

                            this.SaveSelectionState(false);
                            
                            m_owner.m_rangeSelectionHandler.extendRowSelection(this, GetBottomRow());

                            this.MaybeRestoreSelectionState();

                            m_autoScrollTimer.Start();
                        }
                        break;
                    }
            }

            m_scrollActive = false;
        }

        private void AutoScroll(Object myObject, 
            System.Timers.ElapsedEventArgs myEventArgs) 
        {
            // The timer ticks on a worker thread, so the scroll is marshalled to the control's UI
            // thread before it touches any window.
            if (this.m_owner.InvokeRequired)
            {
                AutoScrollCallback d = new AutoScrollCallback(ThreadSafeAutoScroll);
                this.m_owner.Invoke(d);
            }
            else
            {
                ThreadSafeAutoScroll();
            }
        }

        private void _beginCellSelection(Point p, int row, int col)
		{
			// only handle extended
			// init cell selection.  both row and col
			// work on this object continue on move
			if (m_owner.m_multiSelect == MultiSelectEnum.Extended)
			{
				this.DeselectAll();
				m_pointSizing = p;
				m_resizeType = ResizeType.PreSelecting;
				m_rectFUZZ = new Rectangle(p.X, p.Y, 1, 1);
				m_rectFUZZ.Inflate(1, 1);
				m_cellMouseDown = new Point(col, row);
			}
		}

		private void _continueCellSelection(Point p)
		{
			// exit if can't exit Edit
			if (!ExitEdit() || !m_owner.ContainsFocus)
			{
				EndCellSelection();
				return;
			}

			// end cell selection since we've released the button
			if (Control.MouseButtons != MouseButtons.Left)
			{
				EndCellSelection();
				return;
			}

			switch (m_resizeType)
			{
				case ResizeType.PreSelecting:
					{
						int row = -1, col = -1;

						// simply a fuz.  does nothing really. to prevent
						if (m_rectFUZZ.Contains(p))
							break;

						// find out if within cell first
						if (ClickedCell(p, out row, out col))
						{
							// dont continue if we haven't changed cells.
							if (m_cellMouseDown.X == col && m_cellMouseDown.Y == row)
								break;

							// change state to selecting
							this.SaveSelectionState(false);
							m_resizeType = ResizeType.Selecting;
							// Both the anchor cell and the current cell extend the range, so it
							// spans from where the press began.
							m_owner.m_rangeSelectionHandler.extendSelection(this, m_cellMouseDown.Y, m_cellMouseDown.X);
							m_owner.m_rangeSelectionHandler.extendSelection(this, row, col);

							// When the saved selection state is restored, the drag ends here
							// instead of holding mouse capture.
							if (MaybeRestoreSelectionState())
							{
								ResetResize();
								break;
							}
							else
								this.SetCapture();
							break;
						}
							// need to check if within the client area but not in cols
							// if so, scroll
						else if (!ClientRect.Contains(p))
						{
							// timer to autoscroll
							m_autoScrollTimer.Start();
							break;
						}

						// need to check if within row selector
						m_autoScrollTimer.Stop();
						if (ClickedRowSelector(p, out row))
						{
							this.SaveSelectionState(false);

							m_colSelectionHandler._deSelectCols();
							m_owner.m_rangeSelectionHandler.reset();

							if (m_owner.m_multiSelect == MultiSelectEnum.None) m_rowSelectionHandler.deSelectRows();

							m_rowSelectionHandler.handleSelection(row, true);

							// change state to selecting
							this.MaybeRestoreSelectionState();
							this.SetCapture();
							break;
						}
						break;
					}
				case ResizeType.Selecting:
					{
						if (!ClientRect.Contains(p))
						{
							m_autoScrollTimer.Start();
							break;
						}
						
						m_autoScrollTimer.Stop();

						int row = -1, col = -1;

						if (ClickedCell(p, out row, out col))
						{
							this.SaveSelectionState(false);

							bool notvisible = m_owner.m_rangeSelectionHandler.extendSelection(this, row, col);

							this.MaybeRestoreSelectionState(notvisible, false, true);
						}
						break;
					}
			}
		}

		internal void EndCellSelection()
		{
			m_autoScrollTimer.Stop();

			this.ReleaseCapture();
			this.ResetResize();
		}

		internal virtual bool InsertionPos(int col, Point p)
		{
			// Decides whether the marker goes on the column's leading edge: in left-to-right
			// layout that is true for targets left of the start column, in right-to-left layout
			// for targets at or after it.
			if (!IsRTL)
				return col < m_colMoveStart;
			else
				return col >= m_colMoveStart;
		}

		internal virtual void DrawColMoveIndicator(int col, Point p)
		{
			bool insPos = InsertionPos(col, p);

			Rectangle r = GetColumnHeadingRect(col);
			Point pp;
			if (insPos)
				pp = new Point(r.Left, r.Bottom);
			else
				pp = new Point(r.Right, r.Bottom);

			ColMoveIndicator.Drag(pp);
		}

		internal virtual void DisplayInsertionPoint(int col, Point p)
		{
			if (col >= 0 && !PartialColumn(col))
			{
				// highlight the portion between col and nextcol
				if (col == m_colMoveStart)
				{
					m_colMoveEnd = col;
					return;
				}

				m_colMoveEnd = col;

				DrawColMoveIndicator(col, p);
			}
			else
				HideMovingInfo();
		}

		internal void HideMovingInfo()
		{
			ColMoveIndicator.EndDrag();
		}

		private void HideMovingInfo(int col)
		{
			ColMoveIndicator.EndDrag();
			SetLeftColumn(col);
			Invalidate();
			Update();
		}

		private void ContinueCellSelection(Point p)
		{
			// case where we have kept the button down, but
			// we've exited the control. use a timer to keep
			// checking for mouse status inside the control.
			int row = -1, col = -1;

			if (ClickedCell(p, out row, out col))
			{
				this.SaveSelectionState(false);

				m_owner.m_rangeSelectionHandler.extendSelection(this, row, col);

				this.MaybeRestoreSelectionState();
			}
		}

		internal bool EndHeaderPressed()
		{
			// case 24042:  if the button pressed is something, let's set to null
			// when mouseup is performed
			if (m_buttonPressed != HeaderButtonEnum.None)
			{
				// The pressed header or footer button is redrawn in its released state before the
				// pressed state is cleared.
				switch (m_buttonPressed)
				{
					case HeaderButtonEnum.Header:
						this.InvalidateColHeader(m_colClicked);
						break;
					case HeaderButtonEnum.Footer:
						this.InvalidateColFooter(m_colClicked);
						break;
				}
				m_buttonPressed = HeaderButtonEnum.None;
				ReleaseCapture();
				m_colClicked = -1;
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// This method returns how many extra pixels (in x portion) 
		/// a column needs above and beyond the strings in the grid.
		///	This method is present so that subclasses can alter the calculation.
		///	The TrueDBGrid wants a few more pixels to accommodate its control
		///	characters for editing
		/// </summary>
		/// <param name="dc"></param>
		/// <returns></returns>
		internal virtual int WidthAddr(C1DisplayColumn dc)
		{
			return 0;
		}

		// this method can be used to display all rows
		// of the column and automatically determine the best fit.
		internal virtual void AutoSizeCol(C1DisplayColumn dc)
		{
			// When AllowAddNew is set the last row is the add-new row and is left out of the
			// measurement.
			int n = MaxRows;	// would be better if MaxRows could be just rows with data in them
			// how to figure out if a row has data in it?

			if (AllowAddNew)
				--n;

			using (Graphics g = m_owner.CreateGraphics())
			{
				Style hs = GetColumnHeaderStyle(dc);
				C1DataColumn _dataCol = dc.m_dataCol;

				// should be th width of the column's caption.
				int maxcolwidth = hs.computeWidth(
					g, _dataCol.Caption) + GetColumnHeaderImagesIncrementalWidth(dc);

				// check if there is a list associated with the col
				ValueItems cs = _dataCol.ValueItems;
				string str = "";

				for (int i = 0; i < n; i++)
				{
					// GetData must return a non-null object here, since ToString is called on it
					// directly.
					string cell = GetData(i, dc, -1).ToString();
					if (cs != null && cs.Translate)
					{
						ValueItem vi = cs.TranslateValue(cell);
						if (vi != null)
						{
							string s = vi.DisplayValue as string;
							if (s != null)
								cell = s;
						}
					}
					// Only the first 1000 rows are measured exactly; all rows still feed the
					// longest-string pass below, so a very long grid costs one exact measurement
					// per row up to 1000 plus a single extra one.
					if (i < 1000)
					{
						// measure the text exactly for the first 1000 rows
						int w = dc.Style.computeWidth(g, cell) + WidthAddr(dc);
						if (w > maxcolwidth)
						{
							// offset might be needed for a drop down button
							maxcolwidth = w;
						}
					}

					// method of comparing by length. much faster, but not always accurate
					if (cell != null && cell.Length > str.Length)
						str = cell;
				}

				// Covers rows past the first 1000: the longest string by character count is
				// measured once, so a wide short string beyond row 1000 can be under-measured.
				int newwidth = dc.Style.computeWidth(g, str) + WidthAddr(dc);

				if (newwidth > maxcolwidth)
				{
					maxcolwidth = newwidth;
				}

				int oldSize = dc.Width;

				// The width is set before the event so handlers see the new value; a cancelled
				// event restores the old width and skips the relayout.
				dc.Width = maxcolwidth;

				ColResizeEventArgs e = new ColResizeEventArgs(m_columns.IndexOf(dc), dc);

				m_owner.NotifyColResize(e);

				if (e.Cancel)
				{
					dc.Width = oldSize;
					return;
				}

				OnSize(false);
				Invalidate(ClientRect);
			}
		}

		protected internal virtual void setAutoSizeRowHeight(int row, int height)
		{
			// With AllRows sizing one height applies to every row, so the owner sets it for the
			// whole grid.
			if (m_allowRowSizing == RowSizingEnum.AllRows)
			{
				m_owner.setRowHeight(height);
			}
			else
			{
				m_rows[row].Height = height;
				OnSize(false);
				Invalidate(ClientRect);
			}
		}


		/// <summary>
		/// This method computes what the height should be to accommodate all text
		/// in the row selected
		/// </summary>
		/// <param name="row">0 based row number</param>
		protected internal virtual void AutoSizeRow(int row)
		{
			int cols = m_columns.Count;
			int max = 0;

			using (Graphics g = m_owner.CreateGraphics())
			{
				for (int i = 0; i < cols; i++)
				{
					C1DisplayColumn dc = m_columns[i];
					if (!dc.Visible)
						continue;
					Style cs = GetCellStyle(row, dc, false, false);
					C1DataColumn _dataCol = dc.m_dataCol;
					string cell = GetData(row, dc, -1).ToString();
					ValueItems vi = _dataCol.ValueItems;
					// Translation is used only when the list has values, so the text measured
					// matches the text shown.
					if (vi != null && (vi.Translate && vi.Values.Count > 0))
					{
						ValueItem item = vi.TranslateValue(cell);
						if (item != null)
						{
							if (item.DisplayValue is string)
								cell = (string)item.DisplayValue;
						}
					}
					Rectangle r = CellTextRect(row, i);
					int h = cs.computeHeight(g, r.Width, cell);
					if (h > max)
						max = h;
				}
			}
			setAutoSizeRowHeight(row, max);
		}

		protected internal virtual void displayCollectionAdded(C1DisplayColumnCollection c)
		{
			if (!_ignoreColCollectionUpdate)
			{
				// need to ensure the new column collection passes framezenliness
				FreezeColumn();

				// redraw the affected area
				Invalidate();
			}
		}

		protected internal virtual void displayCollectionRemoved(C1DisplayColumnCollection c, int idx, object val)
		{
			if (!_ignoreColCollectionUpdate)
			{
				// need to ensure the new column collection passes framezenliness
				FreezeColumn();

				// redraw the affected area
				Invalidate();
			}
		}

		protected internal virtual void displayCollectionRemoveComplete(C1DisplayColumnCollection c)
		{
			if (!_ignoreColCollectionUpdate)
			{
				// need to ensure the new column collection passes framezenliness
				FreezeColumn();

				// redraw the affected area
				Invalidate();
			}
		}

		protected internal virtual void displayCollectionCleared(C1DisplayColumnCollection c)
		{
		}

		protected internal virtual void displayCollectionClearedComplete(C1DisplayColumnCollection c)
		{
			m_leftColumn = -1;
			m_rightColumn = -1;

			// need to ensure the new column collection passes framezenliness
			FreezeColumn();

			// redraw the affected area
			Invalidate();
		}

		internal bool canEdit(int col, Style s)
		{
			// don't display the cursor if columns just aren't there
			if (VisibleCols == 0 || MaxRows == 0 || s == null)
				return false;

			// already locked in Header-dependent function
			if (s.Locked)
				return false;

			// our according to the current grid setting
			if (m_locked)
				return false;

			// if our column is locked
			if (m_columns[col].Locked)
				return false;

			// otherwise we should be able to edit
			if (m_owner.m_allowUpdate)
				return true;

			return false;
		}

		internal bool ShouldShowEditor
		{
			get
			{
				return CanEdit()
					   || (m_owner.IsFloatingEditorMode && !HasSpecialVItems());
			}
		}

		internal virtual bool CanEdit()
		{
			// don't display the cursor if columns just aren't there
			if (VisibleCols == 0 || MaxRows == 0)
				return false;

			if (!m_columns[m_currentColumn].AllowFocus)
				return false;

			return canEdit(m_currentColumn, GetCellStyle(m_currentRow, m_columns[m_currentColumn], false, true));
		}

		internal virtual void CancelEdit()
		{
			if (m_editActive)
			{
				if (m_comboVisible)
				{
					// hide the combo
					HideCombo(false);
				}
				else
				{
                        // EditorModified is cleared before and after reloading the data, since
                        // loading the editor text can set it again.
                        EditorModified = false;

                        // undo everything
                        // we should always hit this
                        C1DisplayColumn dc = m_columns[m_currentColumn];
                        m_owner.ResetData(dc.m_dataCol);
                        // Columns with their own editor and DateTime columns reload raw data;
                        // others reload formatted edit data.
                        if (dc.DataColumn.Editor != null)
                        {
                            GetRawEditData(m_currentRow, dc);
                        }
                        else
                            if (dc.DataColumn.DataType == typeof(DateTime))
                            {
                                GetRawEditData(m_currentRow, dc);
                            }
                            else
                            {
                                GetEditData(m_currentRow, dc);
                            }
                        EditorModified = false;

					ExitEdit();

                    // The pending-change marker is dropped only if it belongs to the column whose
                    // edit was cancelled.
                    if (m_owner.m_curCellModified != null
                       && m_owner.m_curCellModified.dc == dc.m_dataCol)
                    {
                        m_owner.m_curCellModified = null;
                    }
				}
			}
		}

		// Computes the rectangle within which the embedded
		// editor is supposed to live.  Overridden here to account
		// for the editor cell field
		internal virtual Rectangle GetValidEditorBounds()
		{
			return m_dataRect;
		}

		#endregion

		#region Marquee
		internal virtual void RemoveMarquee()
		{
            if (m_marquee != MarqueeEnum.FloatingEditor)
            {
                m_shouldDrawMarquee = false;
                // The current cell is redrawn without its marquee, then the flag is put back so
                // later paints show it normally.
                m_omitCurrentCell = true;
                InvalidateCell(m_currentRow, m_currentColumn);
                Update();
                m_omitCurrentCell = false;
            }
		}
		#endregion

		#region floating editor
		private void ClearEditorAttributes(C1EmbeddedEditor editor)
		{
			GridEditor ge = editor.control as GridEditor;
			if (ge != null)
			{
				ge._dropdown = false;
				ge.ImeMode = ImeMode.Inherit;
			}
		}
		private void SetEditorAttributes(C1EmbeddedEditor editor)
		{
			GridEditor ge = editor.control as GridEditor;
			if (ge != null)
			{
                // Dropdown editors always wrap words, whatever the WordWrap setting says.
                ge.WordWrap = (bool)_editAttr["Dropdown"] || (bool)_editAttr["WordWrap"];
				ge._dropdown = (bool)_editAttr["Dropdown"];
				ge._allowDrag = m_owner.m_allowDrag;
				ge._parentClientRect = m_dataRect;
			}
			// remove the dropdown attribute
			_editAttr.Remove("Dropdown");
		}
		#endregion
		#endregion internal methods
	}
}
