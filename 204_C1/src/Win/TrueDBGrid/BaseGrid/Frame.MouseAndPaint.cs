using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using C1.Data;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using C1.Win.TrueDBGrid.Util;
using C1.Win.TrueDBGrid.Styles;

namespace C1.Win.TrueDBGrid.BaseGrid
{
	abstract public partial class Frame : System.Windows.Forms.Control, System.ComponentModel.ISupportInitialize
	{
		/// <summary>
		/// This method is called when the user drags a vertical split.
		/// </summary>
		/// <param name="viewIndex">List position of view to be affected.</param>
		/// <param name="height">Height of the current view after resizing.</param>
		internal void resizeVerticalView( int viewIndex, int height)
		{
			View split = m_splits[viewIndex, 0];
			
			// The divider normally trades height with the view below; for the last view (when not
			// inserting) there is no view below, so it trades with the view above instead.
			int moveVert = 1;	// move the divider down
			if (viewIndex + 1 == m_splits.RowCount && !m_insertingSplit)
				moveVert = -1;	// move the divider up
			int viewHeight = height;
			int availableHeight = 0;
			int minRowHeight = _rowHeight;
			if (m_insertingSplit)
			{
				// When inserting, both the new view and the remainder of the existing view must
				// each keep at least one row height, or nothing is inserted.
				availableHeight = split.ClientRect.Height;
				if (viewHeight < minRowHeight || 
					availableHeight - viewHeight < minRowHeight) return;

				m_views.InsertVertView(viewIndex);
			}
			else
			{
				// availableHeight spans both views touched by the divider, from the top of the
				// upper one to the bottom of the lower one, so the two new heights always sum to
				// it.
				availableHeight = m_splits[viewIndex + moveVert, 0].ClientRect.Bottom -
					split.ClientRect.Top;
				if (moveVert < 0)
					availableHeight = split.ClientRect.Bottom -
						m_splits[viewIndex + moveVert, 0].ClientRect.Top;

				// A height under 2 pixels means the divider was dragged onto the view's own edge,
				// so the view is collapsed and removed below.
				if (viewHeight < 2)
					viewHeight = 0; // remove view
				else
				{
					// A height between 2 and one row height is rejected outright, leaving the
					// layout unchanged; only near-zero drags collapse a view.
					if (viewHeight < minRowHeight)
						return; 

					// If the neighbour would be left with less than 2 pixels, this view absorbs
					// all the available height and the neighbour is removed below.
					if (availableHeight - viewHeight < 2)
						viewHeight = availableHeight;
					else
					{
						if (availableHeight - viewHeight < minRowHeight)
							return;
					}
				}
			}

			// subtract out the divider
			int shaveDivider = _szSplitDivider.Height - _szSplitDivider.Height / 2;
			if (viewHeight == 0)
				shaveDivider = 0;	// removing this view, dont adjust(ex. deadArea)

			// Heights are set before any view is removed so that the removal works on the final
			// sizes of both views.
			m_views.SetVertHeight(viewIndex, viewHeight - _szSplitDivider.Height / 2);
			m_views.SetVertHeight(viewIndex + moveVert, availableHeight - viewHeight - shaveDivider);
			
			if (viewHeight == 0)
				m_views.RemoveVertView(viewIndex); // first check if all views go away
			else
				if (viewHeight == availableHeight)
				{
					// When this view takes over the whole span it keeps its full height, since no
					// divider remains between it and the removed neighbour.
					m_views.SetVertHeight(viewIndex, viewHeight);
					m_views.RemoveVertView(viewIndex + moveVert); // Remove Deaded View
				}

			// Reset previously cached parameters
			foreach (View view in m_splits)
			{
				view.AllowHorizontalSplit = false;
				view.AllowVerticalSplit = false;
			}
			m_views.AllowVertSplit = m_allowVertSplit;
			m_views.AllowHorzSplit = m_allowHorzSplit;

			//use current dataArea, since oldDataArea may have changed.
			m_views.ComputeViewSize(m_dataRect); 
			m_views.OnSizeChanged();
			base.Invalidate();
		}

		/// <summary>
		/// Updates the grid and view splits after column has been resized.
		/// </summary>
		private void _endVertResize()
		{
			// Drawing the sizer at the last drag position a second time erases the tracking line
			// before the layout changes.
			_drawVertSizer(m_pointSizing);
			// The cursor clip saved when the drag began is restored, so the mouse is no longer
			// confined to the resize area.
			Cursor.Clip = m_rectClip;
			m_resizeType = ResizeType.None;
			View view = m_splits[m_viewIndex, 0];
			// The new height is measured from the top of the dragged view to where the divider was
			// released.
			resizeVerticalView(m_viewIndex, m_pointSizing.Y - view.ClientRect.Top);
		}

		/// <summary>
		/// Only the cursor in effect before the first push is saved, so any number of pushes is
		/// undone by a single pop.
		/// </summary>
		internal void PushCursor(Cursor c)
		{
			if (m_cursors.Count == 0)
				m_cursors.Push(this.Cursor);
			// The flag stops OnCursorChanged from treating this internal change as a user change
			// and overwriting the saved cursor.
			m_ignoreCursorChange = true;
			this.Cursor = c;
			m_ignoreCursorChange = false;
		}
		internal void PopCursor()
		{
			if (m_cursors.Count == 0)
				return;
			m_ignoreCursorChange = true;
			this.Cursor = (Cursor)m_cursors.Pop();
			m_ignoreCursorChange = false;
		}

		protected override void OnCursorChanged(EventArgs e)
		{
			base.OnCursorChanged (e);
			if (m_ignoreCursorChange)
				return;
			// A cursor set from outside while a temporary cursor is shown replaces the saved
			// cursor, so PopCursor restores the outside value instead of an older one.
			if (m_cursors.Count > 0)
			{
				m_cursors.Pop();
				m_cursors.Push(this.Cursor);
			}
		}

		/// <summary>
		/// Gets called by OnMouseMove to determine if resizing can be performed.
		/// </summary>
		/// <param name="x">Position of the X coordinate within the split.</param>
		/// <param name="y">Position of the Y coordinate within the split.</param>
		/// <returns>True if resizing is allowed at the current position.</returns>
		internal bool _canHSize(int x, int y)
		{
			// m_viewIndex is reset first so that the shared sizer, which has no specific view, is
			// reported as index 0.
			m_viewIndex = 0;
			if (m_views.HorzSizer.Contains(x, y))
				return true;

			// look at the actual splits
			// loop is COUNT - 1 since we examine the divider BETWEEN the splits
			// it's not a widget in and of itself
			if (!IsRTL)
			{
				// Only the first row of views is measured, since the column dividers line up
				// across all rows.
				for (int i = 0; i < m_splits.m_colCount - 1; i++)
				{
					Rectangle rectClient = m_dataRect;
					Rectangle rectLeft = m_splits[0, i].ClientRect;
					Rectangle rectRight = m_splits[0, i + 1].ClientRect;
					rectClient.X = rectLeft.Right;
					// The hit area is the gap between two neighbouring views for the full data
					// height, excluding the views' own client areas.
					rectClient.Width = rectRight.Left - rectLeft.Right; // look at scrollBar/tagTab to width (exclude)

					if (rectClient.Contains(x, y))
					{
						// check if horz split allowed on every view
						for (int j = 0; j < m_splits.m_rowCount; j++)
							if(!m_splits[j,i].m_allowHorzSizing)
							{
								return  false;
							}

							m_viewIndex = i;
							return true;
					}
				}
			}
			else
			{
				// In right-to-left layout the views are walked from the last column down, so
				// "left" here is the higher-indexed view.
				for (int i = m_splits.m_colCount-1; i > 0; i--)
				{
					Rectangle rectClient = m_dataRect;
					Rectangle rectLeft = m_splits[0, i].ClientRect;
					Rectangle rectRight = m_splits[0, i - 1].ClientRect;
					rectClient.X = rectLeft.Right;
					rectClient.Width = rectRight.Left - rectLeft.Right; // look at scrollBar/tagTab to width (exclude)

					if (rectClient.Contains(x, y))
					{
						// check if horz split allowed on every view
						for (int j = 0; j < m_splits.m_rowCount; j++)
							if(!m_splits[j,i].m_allowHorzSizing)
							{
								return  false;
							}

						m_viewIndex = i;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Gets called by OnMouseMove to determine if vertical resizing can be performed.
		/// </summary>
		/// <param name="x">Position of the X coordinate within the split.</param>
		/// <param name="y">Position of the Y coordinate within the split.</param>
		/// <returns>True if vertical resizing is allowed at the current position.</returns>
		internal bool _canVSize(int x, int y)
		{
			m_viewIndex = 0;
			if (m_views.VertSizer.Contains(x, y))
				return true;

			// look at the actual splits
			// loop is COUNT - 1 since we examine the divider BETWEEN the splits
			// it's not a widget in and of itself
			for (int i = 0; i < m_splits.m_rowCount - 1; i++)
			{
				// The hit area is the gap between two stacked views across the full data width.
				Rectangle rectClient = m_dataRect;
				Rectangle rectTop = m_splits[i, 0].ClientRect;
				Rectangle rectBottom = m_splits[i + 1, 0].ClientRect;
				rectClient.Y = rectTop.Bottom;
				rectClient.Height = rectBottom.Top - rectTop.Bottom; // look at scrollBar/tagTab to width (exclude)

				if (rectClient.Contains(x, y))
				{
					// check if vertical split allowed on every view
					for (int j = 0; j < m_splits.m_colCount; j++)
						if(!m_splits[i,j].m_allowVertSizing)
						{
							return  false;
						}

					m_viewIndex = i;
					return true;
				}

			}
			return false;
		}
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel (e);

			// if this is children grid called from parent, let the parent fire OnMouseWheel event.
			if (_echo) return;

			m_views.OnMouseWheel(e);
			GetFirstVisibleRow();
			// Marking the wheel event handled keeps it from also being passed on to a parent
			// control.
			HandledMouseEventArgs hme = e as HandledMouseEventArgs;
			if (hme != null)
				hme.Handled = true;
		}

		internal virtual void columnMoving(object sender, MouseEventArgs e)
		{
		}
		internal virtual void columnMoving(C1DisplayColumn dispcol)
		{
		}
		internal virtual void columnDropped(object sender, MouseEventArgs e)
		{
		}
		internal virtual void columnDropped(C1DisplayColumn dispcol, int dispColIndex)
		{

		}

		internal virtual void doMouseMove(MouseEventArgs e)
		{
			System.Drawing.Point pt = new System.Drawing.Point(e.X, e.Y);
			// An active drag takes priority over hit testing, so the sizer keeps following the
			// mouse even if it leaves the divider.
			if (m_resizeType == ResizeType.Horizontal)
				_continueHorzResize(pt);
			else if (m_resizeType == ResizeType.Vertical)
				_continueVertResize(pt);
			else if (!m_views.ViewCaptured && _canHSize(e.X, e.Y))
				PushCursor(Cursors.VSplit);
			else if (!m_views.ViewCaptured && _canVSize(e.X, e.Y))
				PushCursor(Cursors.HSplit);
			else
			{
				// When no view claims the move, any temporary sizing cursor is dropped.
				if (!m_views.OnMouseMove(e))
					PopCursor();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// if this is children grid called from parent, let the parent fire OnMouseMove event.
			if (_echo)
			{
				base.OnMouseMove(e);
				return;
			}
			System.Drawing.Point pt = new System.Drawing.Point(e.X,e.Y);

			// Cell tips are checked before the base event so they follow the pointer even if a
			// handler changes state.
			CheckCellTips(pt);

			base.OnMouseMove(e);

			doMouseMove(e);
		}

		internal virtual void doMouseDown(MouseEventArgs e)
		{
			// Any other button marks the following click or double click to be ignored.
			if ((e.Button & MouseButtons.Left) == 0)
			{ 
				// Process only left key
				// ignore Click/DoubleClick
				m_ignoreClick = true;
				return;
			}
			// The sizing cursor set during mouse move decides whether a press starts a resize
			// rather than a view action.
			if (Cursor == Cursors.VSplit )
			{
				if (m_views.HorzSizer.Contains(e.X, e.Y))
					_beginHorzResize(new Point(e.X, e.Y), true);
				else
					_beginHorzResize(new Point(e.X, e.Y), false);
			}
			else if (Cursor == Cursors.HSplit)
			{
				if (m_views.VertSizer.Contains(e.X, e.Y))
					_beginVertResize(new Point(e.X, e.Y), true);
				else
					_beginVertResize(new Point(e.X, e.Y), false);
			}
			else
				m_views.OnMouseDown(e);
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// The flag is cleared in the finally block, so it is true only while this handler
			// runs, even if it throws.
			m_mouseIsDown = true;

			try
			{
				MouseButtons downButtons = e.Button;
				if (_echo)
				{
					base.OnMouseDown(e);
					return;
				}

				m_ignoreClick = false;

				HideCellTips();

				// m_hadFocus records whether the grid had focus before this press, and focus is
				// taken before handlers run.
				if (! (m_hadFocus = Focused) )
				{
					this.Focus();
				}


				base.OnMouseDown(e);

				// make sure the button has not changed.  try to int3 during a mouse down
				// and weep for your life.
				if (MouseButtons != downButtons)
					return;

				doMouseDown(e);
			}
			finally
			{
				m_mouseIsDown = false;
			}
		}


		internal virtual void doMouseUp(MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == 0)
				return;

			if (m_resizeType == ResizeType.Horizontal)
				_endHorzResize();
			else if (m_resizeType == ResizeType.Vertical)
				_endVertResize();
			else
				m_views.OnMouseUp(e);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Handlers of an earlier event may have disposed the grid, so disposal is checked
			// before and after the base call.
			if (disposed)
				return;

			// if this is children grid called from parent, let the parent fire OnMouseUp event.
			if (_echo)
			{
				base.OnMouseUp(e);
				return;
			}
			m_ignoreClick = false;

			base.OnMouseUp(e);

			if (disposed)
				return;

			doMouseUp(e);
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			m_views.OnMouseLeave();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			m_views.OnMouseEnter();
			base.OnMouseEnter(e);
		}

		protected override void OnClick(EventArgs e)
		{
			HideCellTips();
			base.OnClick(e);

			// if this is children grid called from parent, let the parent fire OnClick event.
			if(_echo) return;
			
			doClick(e);
		}
		protected override void OnDoubleClick(EventArgs e)
		{
			// if this is children grid called from parent, let the parent fire OnDoubleClick event.
			if (_echo)
			{
				base.OnDoubleClick(e);
				return;
			}

			HideCellTips();
			base.OnDoubleClick(e);

			// If double click was done on column border, then Click is not raised and double prop has no taste
			// There must not be Cliack or DblClick in this case - so also skip DoubleClick
			if (m_ignoreClick)
				return;

			// clear click flag that may have been set by col resizing, etc
			m_ignoreClick = false;
			try
			{
				Point pt = PointToClient(Control.MousePosition);
				// A double click in the gap beside the columns hands focus to a floating editor
				// instead of acting on a cell.
				if (PointInDeadArea(pt) && m_views.CurrentView.m_marquee == MarqueeEnum.FloatingEditor)
				{
					m_views.CurrentView.m_editor.Focus();
				}
				else
					m_views.OnDoubleClick(this.PointToClient(Control.MousePosition));
			}
			catch
			{
			}
		}

		/// <summary>
		/// A point is in the dead area when it lies on a row but past the last column, and outside
		/// that row's record selector.
		/// </summary>
		private bool PointInDeadArea(Point p)
		{
			bool inDeadArea = false;
			int rowIndex, colIndex;
			rowIndex = colIndex = -1;

			View view = m_views._viewContaining(p);
			if ((!(view == null)) && view.RowAt(p, out rowIndex) && (!view.ColumnAt(p, out colIndex)))
				inDeadArea = !view.GetRecordSelectorRect(rowIndex).Contains(p);
			
			return inDeadArea;
		}
		
		internal virtual void doClick(EventArgs e)
		{
			if (m_ignoreClick)
				return;

			m_ignoreClick = false;
			Point pt = PointToClient(Control.MousePosition);
			if (PointInDeadArea(pt) && m_views.CurrentView.m_marquee == MarqueeEnum.FloatingEditor)
			{
				if (m_views.CurrentView.m_editor != null)
				{
					m_views.CurrentView.m_editor.Focus();
					return;
				}
			}
			else
				if (m_resizeType != ResizeType.Vertical && m_resizeType != ResizeType.Horizontal)
				{
					RowColChangeRaised = false;
					m_views.OnClick(pt);
				}

		}

		private void _drawCaption( PaintEventArgs e)
		{
			if (_caption.Length > 0)
			{
				Rectangle rect = ClientRectangle;
				rect.Height = _captionHeight;
				Style style = m_styleCaption;
				if (!this.ContainsFocus && _allowInactiveStyle)
					style = m_styleInactive;
				if (Renderer != null)
				{
					// The renderer reports which parts it drew, and the style draws only the
					// remaining parts.
					DrawCellFlags flags = RenderCell(e.Graphics, rect, -1, -1, -1, _caption, style, GridRenderer.CellType.Caption);
					style.Draw(e.Graphics, rect, _caption, DrawCellFlags.All ^ flags);
				}
				else				
					style.Draw(e.Graphics, rect, _caption);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			//A Paint event is raised when the area shown by the control is damaged and needs to be repainted.
			//The Paint event is generated when a control is first displayed, and should be generated whenever the control is resized.
			//However, there are times when this does not occur.			
			base.OnPaint (e);

			_drawCaption(e);

			m_views.OnPaint(e);
			OnPaintColMoveIndicator(e);
		}

		private void OnPaintColMoveIndicator(PaintEventArgs e)
		{
			if (_colMoveIndicator != null)
				_colMoveIndicator.OnPaint(e);
		}

		private void _invalidateCaption()
		{
			if (_caption.Length > 0)
			{
				Rectangle rect = ClientRectangle;
				rect.Height = _captionHeight;
				Invalidate(rect);
			}
		}

		protected override CreateParams CreateParams
		{
			get
			{
				// get base params
				CreateParams createParams = base.CreateParams;

				// and set the border style
				BorderStyle borderStyle = m_borderStyle;
				switch (borderStyle)
				{
					case BorderStyle.FixedSingle:
						createParams.Style |= (int)Native.Functions.WindowStyles.WS_BORDER;
						break;

					case BorderStyle.Fixed3D:
						createParams.ExStyle |= (int)Native.Functions.WindowsStylesEx.WS_EX_CLIENTEDGE;
						break;
				}
				if (IsRTL)
					createParams.ExStyle |= 0x1000 | 0x2000;
				return createParams;
			}
		}

		internal void setControlDirty()
		{
			// Mark the control as dirty to ensure that persist
			// non-transient properties will be saved to code gen.
			//
			//Although this looks wrong, it is what the OCM event handlers
			//are doing anyway.
			if (this.DesignMode)
			{
				System.ComponentModel.Design.IComponentChangeService change3 =
					(System.ComponentModel.Design.IComponentChangeService)this.Site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService ));
				if (change3 != null)
				{
					try
					{
						//Just in case someone elses control has already called OCM _before_ we
						//have had a chance to - we need to re-call this again
						change3.OnComponentChanging(this, null);
                        change3.OnComponentChanged(this, null, null, null);
					}
					catch {}
				}
			}
		}

		private void OnDataColumnChanged(object sender, DataColumnEventArgs e)
		{
			setControlDirty();
			base.Invalidate();
		}

		internal virtual void OnDataColumnExpressionChanged(object sender, DataColumnEventArgs e)
		{
		}

		internal virtual void OnDataColumnFooterExpressionChanged(object sender, DataColumnEventArgs e)
		{
		}

		private void OnCaptionStyleChanged(object sender, GridStyleEventArgs e)
		{
            // A font change can alter the caption height; only then is the data area and layout
            // recomputed, otherwise only the caption strip is repainted.
            int captionHeight = GetRowHeight(m_styleCaption);
            if ((e.prop & AttributeFlags.Font) != 0 && captionHeight != _captionHeight)
            {
                _captionHeight = captionHeight;
                calcDataArea();
                m_views.ComputeViewSize(m_oldDataRect, m_dataRect);
                // The new data area is stored as the old one so the next resize scales from the
                // current size.
                m_oldDataRect = m_dataRect;
                ComputeSize();
                base.Invalidate();
            }
            else
                _invalidateCaption();
			m_views.OnCaptionStyleChanged(sender, e);
		}

		private void OnNormalStyleChanged (object sender, GridStyleEventArgs e)
		{
			// if the current view has child views, we need to invalidate them
			if ((e.prop & AttributeFlags.Font) != 0)
			{
				// A font change closes any child grid open in the current split.
				Split currentView = m_views.CurrentView as Split;
				currentView?.closeChildGrid();
			}

			base.Invalidate();
		}


		private void OnRowSelectorStyleChanged(object sender, GridStyleEventArgs e)
		{
			LoadRowSelectorResource();
			base.Invalidate();
		}

		private void OnAlternatingStyleChanged(object sender, GridStyleEventArgs e)
		{
			foreach(View v in m_splits)
				v.ClearCachedStyles();
			base.Invalidate();
		}


		internal Rectangle GroupRect
		{
			get
			{
				return _groupRect;
			}
			set
			{
				_groupRect = value;
			}
		}

		internal virtual void OnGroupRectChanged()
		{
		}

		internal virtual C1DataColumn createDataColumn(PropertyDescriptor p)
		{
			return new C1DataColumn(p,this);
		}

		internal virtual void clearFields()
		{
			m_layout = LayoutEnum.None;
			m_views.closeChildGrid();

			// clear local structures
			m_gridColumns.Clear();

			_relationProps.Clear();
			_relationPropsToIgnore.Clear();

			// clear the current views
			m_views.InitializeColumns(null);
			m_views.InitializeRows(0);
			if (isDesignMode())
				m_views.InitializeRows(2);
			ComputeSize();
			base.Invalidate();
		}

		internal void ResetColumnsStyles()
		{
			foreach (View split in m_splits)
				foreach (C1DisplayColumn dispCol in split.m_columns)
					dispCol.ResetColumnStyles();
		}

		internal void UpdateRowHeight()
		{
			RowHeight = GetRowHeight(m_styleNormal);
		}

		internal void UpdateHeadingHeight()
		{
			foreach (View split in m_splits)
				split.UpdateHeadingHeight();
		}

		internal void UpdateFooterHeight()
		{
			foreach (View split in m_splits)
				split.UpdateFooterHeight();
		}

		internal void UpdateCaptionHeight()
		{
			CaptionHeight = GetRowHeight(m_styleCaption);
		}

		internal int GetRowHeight(Style style)
		{
			// Four pixels are added to the font height for padding; setRowHeight uses two pixels
			// when passed 0.
			return style.Font.Height + 4;
		}

		internal void setRowHeight(int height)
		{
			if (height == 0)
				_rowHeight = m_styleNormal.Font.Height + 2;
			else
				_rowHeight = height;
			m_views.OnSizeChanged();
			base.Invalidate();
		}

		internal virtual void maybeInitializeRows()
		{
		}

		private PropertyDescriptor[] GetListAccessors(PropertyDescriptor property, PropertyDescriptor[] parentProperties)
		{				
			// The result is the parent accessor path followed by this property; with no parent it
			// has one element.
			int len = (parentProperties == null) ? 0 : parentProperties.Length;
			len ++;

			PropertyDescriptor[] pds = new PropertyDescriptor[len];

			if (parentProperties != null)
				parentProperties.CopyTo(pds, 0);

			pds[len-1] = property;
			return pds;
		}

		private void _saveSchema(PropertyDescriptorCollection props, PropertyDescriptor[] parent = null)
		{
			// Recursion stops after more than 10 schema levels have been saved, which limits
			// self-referencing lists.
			if (m_propertyDesc.Count > 10)
				return;
			m_propertyDesc.Add(new PropertyDesc(props, parent));

			int v = props.Count;
			for (int i=0; i<v; i++)
			{
				if (typeof(System.Collections.IList).IsAssignableFrom(props[i].PropertyType))
				{
					ITypedList td = m_currencyManager.List as ITypedList;
					if (td != null)
					{
						try
						{
							PropertyDescriptor[] propAccessors = GetListAccessors(props[i], parent);
							PropertyDescriptorCollection childprops = td.GetItemProperties(propAccessors);
							// if the same property descriptor collections, skip to prevent an infinite recursion
							if (ArePropertyListsEqual(childprops, props))
								continue;
							_saveSchema(childprops, propAccessors);
						}
						catch (Exception)
						{
							// pretend we were never here
						}
					}
				}
			}

		}

		internal void saveSchema(PropertyDescriptorCollection props)
		{
			m_propertyDesc.Clear();
			_saveSchema(props);
		}

		/// <summary>
		/// Descriptors are equal here when name and type match, not by reference.
		/// </summary>
		private bool ArePropertiesEqual(PropertyDescriptor pd1, PropertyDescriptor pd2)
		{
			return (pd1.Name == pd2.Name &&
				pd1.PropertyType == pd2.PropertyType);
		}

		private bool ArePropertyListsEqual(PropertyDescriptorCollection list1, PropertyDescriptorCollection list2)
		{
			if (list1.Count != list2.Count)
				return false;
			for (int i = 0; i < list1.Count; i++)
			{
				if (!ArePropertiesEqual(list1[i], list2[i]))
					return false;
			}
			return true;
		}

		internal void addAbsentFields()
		{
			// grid layout has not been derived yet.  just do straight layout.
			if (m_gridColumns.Count == 0)
			{
				deriveLayout();
				return;
			}

			// get schema of new data
			if (m_currencyManager == null)
				SetDataSource(m_data, m_displayBindingMember, true);
			PropertyDescriptorCollection props = null;
			if (m_currencyManager != null)
			{
				props = m_currencyManager.GetItemProperties();

				// cache the schema for undo	change here
				saveSchema(props);

				Hashtable htFields = new Hashtable();
				for (int k = 0; k < m_gridColumns.Count; k++)
				{
					// Existing data fields are indexed by name so fields already shown are not
					// added twice; unbound columns with an empty field are skipped.
					if (m_gridColumns[k].DataField != "")
						htFields.Add(m_gridColumns[k].DataField ,0 );
				}

				// look for fields that are not in the grid yet
				for (int i = 0; i < m_propertyDesc.Count; i++)
				{
					props = m_propertyDesc[i].PropertyDescriptors;
					foreach ( PropertyDescriptor pd in props)
						if (!typeof(System.Collections.IList).IsAssignableFrom(pd.PropertyType))
							if ( htFields[pd.Name] == null)
							{
								htFields.Add(pd.Name,0 );

								// create a dataField field (only in level 0)
								// if all collections (same name) are not available in any other dims, add column
								m_gridColumns.Add(new C1DataColumn(pd, this));

								// new fields should be set visible
								foreach (View split in m_splits)
									split.m_columns[pd.Name].Visible = true;
							}
				}

				ComputeSize();
				m_views.OnSizeChanged();
				base.Invalidate();
				m_holdFields = false;
			}
		}

		//***************************************************************
		// GRID LAYOUT 
		//***************************************************************
		internal void deriveLayout()
		{
			// get collection of data source
			if (m_currencyManager == null)
				SetDataSource(m_data, m_displayBindingMember, true);

			// clear existing columns
			m_gridColumns.Clear();
			_relationProps.Clear();
			_relationPropsToIgnore.Clear();

			// clear the current views
			m_views.InitializeColumns(null);
			m_views.InitializeRows(0);

			// create C1DataColumn for each property
			PropertyDescriptorCollection props = null;
			if (m_currencyManager != null)
			{
				props = m_currencyManager.GetItemProperties();
				getSchema(props);
				// Initialize Rows:
				if (isDesignMode())			// initialize 2 rows in layout mode
					m_views.InitializeRows(2);
				else
					m_views.InitializeRows(m_currencyManager.List.Count);

				m_views.InitializeColumns(m_gridColumns);

				// A layout derived at design time is marked modified so it is saved.
				if (m_gridColumns.Count > 0 && this.DesignMode)
					m_layout = LayoutEnum.Modified;
				else
					m_layout = LayoutEnum.None;
			}
			else if (isDesignMode())					// initialize 2 rows in layout mode
				m_views.InitializeRows(2);

			ComputeSize();
			m_views.OnSizeChanged();
			base.Invalidate();
			m_holdFields = false;
		}

		/*
		 * Returns true if a given property collection can be found in a list
		 */
		private bool contains(ArrayList list, PropertyDescriptorCollection props)
		{
			bool found = false;
			foreach ( PropertyDescriptorCollection c in list)
			{
				// Collections are compared element by element in order and must have the same
				// count.
				if (c.Count == props.Count)
				{
					found = true;
					int v = c.Count;
					for (int j= 0; j<v; j++)
					{
						if (!(c[j].Equals(props[j])))
						{
							found = false;
							break;
						}
					}
					if (found)
						return true;
				}
			}
			return found;
		}


		/// <summary>
		///	Reads property descriptors of the given data source and layouts grids accordingly.
		/// </summary>
		/// <param name="props">Property Descriptors of the data Collection.</param>
		private void getSchema(PropertyDescriptorCollection props)
		{
            _schemaDesc.Clear();

            // read schema
            getSchema(props, 0, null);

            // for some cases _schemaDesc may contain repeating collections 
            _schemaDesc.Clear();

        }

		/// <summary>
		/// Recursive subroutine for _getSchema for traversing property nodes .
		/// </summary>
		/// <param name="props">The Property Descriptors that are being read.</param>
		/// <param name="level">The current Level in the Hierarchy.</param>
		/// <param name="r">The current Relation.</param>
		/// <param name="parent">The Parent Collection</param>
		private void getSchema(PropertyDescriptorCollection props, int level, DataRelation r, PropertyDescriptor[] parent = null)
		{
			// The collection is recorded before its children so that a child leading back to it is
			// recognised by contains.
			_schemaDesc.Add(props);
			PropertyDescriptorCollection childprops = null;
			PropertyDescriptor childPd = null;
			PropertyDescriptor[] accessors = null;

			int v = props.Count;
			for (int i=0; i<v; i++)
			{
				if (typeof(System.Collections.IList).IsAssignableFrom(props[i].PropertyType))
				{
					ITypedList td = m_currencyManager.List as ITypedList;
					if (td != null)
					{
						accessors = GetListAccessors(props[i], parent);
						PropertyDescriptorCollection pdc = td.GetItemProperties(accessors);
						// Each level keeps only the last new child list it finds, so just one
						// relation chain is followed per level.
						if (!pdc.Equals(props) && ! contains(_schemaDesc, pdc))
						{
							childPd = props[i];
							childprops = pdc;
							if (m_data != null)
							{
								if (typeof(System.Data.DataSet).IsInstanceOfType(m_data))
								{
									System.Data.DataSet data = m_data as System.Data.DataSet;
									if (data != null) r = data.Relations[childPd.Name];
								}
								else if (typeof(System.Data.DataTable).IsInstanceOfType(m_data))
								{
									System.Data.DataTable data = m_data as System.Data.DataTable;
									if (data != null && data.DataSet != null)
										r = data.DataSet.Relations[childPd.Name];
								}
							}

							// if no relation is found, use the first master column
							// of the current level for Child relation
							int v2 = m_gridColumns.Count;
							for (int j=0; j<v2; j++)
							{
								C1DataColumn column = m_gridColumns[j] as C1DataColumn;
								if (column.Level == level)
								{
									// this is for dummies (not bound and not created using a relation)
									if (r == null)
									{
										column.Relation = true;
										break;
									}
									else
									{
										// Columns at this level that match the relation's parent
										// columns are marked as parent.
										int v3 = r.ParentColumns.Length;
										for (int k=0; k<v3; k++)
											if (column.DataField == r.ParentColumns[k].ColumnName)
												column.RelationState = RelationState.Parent;
									}
								}
							}
						}
					}
				}
				else
				{
					C1DataColumn column = createDataColumn(props[i]);
					column.Level = level;
					column.Ordinal = i;
					// r is non-null only if a relation was found at this level; the recursive call
					// passes null, so child columns are matched only when a relation is found
					// among the current level's own properties.
					if (r != null)
					{
						int v4 = r.ChildColumns.Length;
						for (int j=0; j<v4; j++)
							if (column.DataField == r.ChildColumns[j].ColumnName)
								column.RelationState = RelationState.Child;
					}
					// wire notification from DataColumn
					column.DataColumnChanged += new C1DataColumn.DataColumnEventHandler(this.OnDataColumnChanged);
					column.ExpressionChanged += new C1DataColumn.DataColumnEventHandler(this.OnDataColumnExpressionChanged);

					column.FooterExpressionChanged += new C1DataColumn.DataColumnEventHandler(this.OnDataColumnFooterExpressionChanged);
					m_gridColumns.Add(column);
				}
			}

			// traverse relation props
			if (childprops != null)
			{
				// The relation property is stored at its level index, so its position matches the
				// level it leads from.
				_relationProps.Insert(level, childPd);
				getSchema(childprops, level + 1, null, accessors);
			}
		}

		internal void UpdateImeMode()
		{
			foreach (View view in m_splits)
				view.UpdateImeMode();
		}
	}
}
