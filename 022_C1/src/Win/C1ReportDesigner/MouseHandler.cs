using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Resources;
using C1.C1Report;

namespace C1.Win.C1ReportDesigner
{
    /// <summary>
    /// Class that handles mouse input in ReportDesigner.
    /// </summary>
    public class MouseHandler
    {
		//--------------------------------------------------------------------------
        // ** fields
        static Cursor _curCopy, _curDrag, _curRulerH, _curRulerV;

        C1ReportDesigner _owner;
        MouseStateEnum _state;
        HitTestInfo _htDown;
        /// <summary>
        /// Rect order follows the unlocked fields in selection order; HandleUpMoveField depends on
        /// that order.
        /// </summary>
        Marquee _marquee;           // marquee rect(s) while moving or sizing fields
        Point _marqueeOffset;       // marquee offset while moving fields
        Point _scrollPositionDown;

		/// <summary>
		/// True when the current drag copies fields instead of moving them.
		/// </summary>
		bool _ctl;
		bool _allowMove, _allowCopy;

		// start at nothing for double-click
		int _delayStart = 500;
		/// <summary>
		/// Milliseconds between auto-scroll steps once the initial delay has passed.
		/// </summary>
		int _delayScroll = 10;
		// auto scroll
		int _scrollCount = 0;
		/// <summary>
		/// Time in milliseconds of the last auto-scroll step; zero means auto-scroll is idle.
		/// </summary>
		long _lastTime = 0;
		int _delay= 500;
		Timer _scrollTimer;

        //--------------------------------------------------------------------------
        // ** ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="MouseHandler"/> class.
        /// </summary>
        /// <param name="owner">The C1ReportDesigner object that owns this object.</param>
        public MouseHandler(C1ReportDesigner owner)
        {
            _owner = owner;
            _state = MouseStateEnum.None;
            _marquee = new Marquee(owner);

            // load cursors
            if (_curDrag == null)
            {
                // Cursors are static and loaded once, shared by all handlers.
                _curDrag  = new Cursor(DesignerUtils.GetResourceStream("Drag.cur"));
                _curCopy  = new Cursor(DesignerUtils.GetResourceStream("Copy.cur"));
                _curRulerH = new Cursor(DesignerUtils.GetResourceStream("RulerH.cur"));
                _curRulerV = new Cursor(DesignerUtils.GetResourceStream("RulerV.cur"));
            }
        }

        //--------------------------------------------------------------------------
        // ** object model

        // ** properties

        /// <summary>
        /// Gets a <see cref="MouseStateEnum"/> that determines the desiger's state.
        /// </summary>
        internal MouseStateEnum State
        {
            get { return _state; }
        }

        /// <summary>
        /// Gets a valid <strin>Rectangle</strin> that specifies the field currently being moved or sized.
        /// </summary>
        internal Rectangle Marquee
        {
            get { return _marquee.BoundsNormal; }
        }

        //--------------------------------------------------------------------------
        // ** methods

        internal void HandleDown(MouseEventArgs e)
        {
            // reset state before handling
            HandleHover();

            // select designer by force
            if (!_owner.Focused) _owner.Focus();

            // ignore all but left button
            if ((e.Button & MouseButtons.Left) == 0) return;

            // get what we clicked on
            _htDown = _owner.HitTest(e.X, e.Y);
            // Kept so size drags can compare positions in unscrolled coordinates if auto-scroll
            // moves the view.
            _scrollPositionDown = _owner.ScrollPosition;

            // respond based on it
            switch (_htDown.Code)
            {
                // vertical resize width mode
                case HitCodeEnum.EdgeRight:
                    if (_owner.FireResizeFieldSection(_htDown))
                    {
                        HandleDownEdgeRight(_htDown);
                        return;
                    }
                    break;

                // vertical resize height mode
                case HitCodeEnum.EdgeBottom:
                    if (_owner.FireResizeFieldSection(_htDown))
                    {
                        HandleDownEdgeBottom(_htDown);
                        return;
                    }
                    break;

                // moving/sizing fields
                case HitCodeEnum.Field:
                    // In create-field mode a click on a field starts a marquee like a click on the
                    // section.
                    if (_owner._createFieldInfo != null)
                        goto case HitCodeEnum.Section;

                    // cannot edit locked fields
                    if (HandleDownField(_htDown) || _owner.Locked)
                        return;
                    break;

                // horizontal/vertical selection mode
                case HitCodeEnum.RulerHorz:
                case HitCodeEnum.RulerVert:
                    HandleDownRuler(_htDown);
                    return;

                // select section for pasting
                case HitCodeEnum.SectionHdr:
                    HandleDownSectionHdr(_htDown);
                    return;

                // selecting fields in a section
                case HitCodeEnum.Section:
                    HandleDownSection(_htDown);
                    return;
                
                // handle areas not occupied by any section
                case HitCodeEnum.Empty:
                    if (_htDown.Section != null)
                    {
                        HandleDownSection(_htDown);
                        return;
                    }
                    break;
            }

            // no valid hit - reset internal state
            _state = MouseStateEnum.None;

            // clear selection if not empty
            if (_owner._selection.Count > 0)
                _owner.ClearSelection();
            // Clearing may already mark the selection dirty, so the event fires only on a real
            // change.
            if (_owner._selection.IsDirty)
                _owner.FireSelectionChanged();
        }
        internal void HandleEnter(EventArgs e)
        {
            // treat just as a move
            HandleHover();
        }
        internal void HandleMove(MouseEventArgs e)
        {
            // No button pressed means plain hovering, which only updates the cursor and hot
            // header.
            if(e.Button==MouseButtons.None)
            {
                HandleHover();
                return;
            }
            // handle auto-scrolling
            HandleAutoScroll();

            // respond based on state
            switch (_state)
            {
                // updating marquee
                case MouseStateEnum.Select:
                    HandleMoveSelect(e);
                    break;

                // selecting sections or fields using rulers
                case MouseStateEnum.SelectRuler:
                    HandleMoveSelectRuler(e);
                    break;

                // moving fields
                case MouseStateEnum.PreMoveField:
                case MouseStateEnum.MoveField:
                    HandleMoveField(e);
                    break;

                // sizing
                case MouseStateEnum.SizeField:
                    HandleMoveSizeField(e);
                    break;
                case MouseStateEnum.SizeWidth:
                    HandleMoveSizeWidth(e);
                    break;
                case MouseStateEnum.SizeHeight:
                    HandleMoveSizeHeight(e);
                    break;
            }
        }
        internal void HandleLeave()
        {
            _owner.HotSectionIndex = -1;
        }
        internal void HandleHover()
        {
            // figure out where the mouse is
            Point pt = _owner.PointToClient(Control.MousePosition);
            HitTestInfo ht = _owner.HitTest(pt.X, pt.Y);

            // show hot section header
            if (ht.Code == HitCodeEnum.SectionHdr)
                _owner.HotSectionIndex = ht.SectionIndex;
            else
                _owner.HotSectionIndex = -1;

            // create field mode
            if (_owner._createFieldInfo != null)
            {
                _owner.SetTempCursor(Cursors.Cross);
                return;
            }
			else // update cursor based on where we are 
			{
				bool resizeFieldSection = false;

				switch (ht.Code)
				{
					case HitCodeEnum.EdgeRight:
					case HitCodeEnum.EdgeBottom:
						{
							resizeFieldSection = true;
							break;
						}

					case HitCodeEnum.Field:
						{
							Debug.Assert(ht.Field != null);

							// Only a hit on one of the field's sizing handles counts as a resize.
							resizeFieldSection |= ht.HitHandleFlags != 0;

							break;
						}
				}

				// if resizable...
				bool allowCursorChange = true;
				if (resizeFieldSection)
					allowCursorChange = _owner.FireResizeFieldSection(ht);

				if (allowCursorChange == true)
				{
					switch (ht.Code)
					{
						case HitCodeEnum.RulerHorz:
							_owner.SetTempCursor(_curRulerH);
							return;
						case HitCodeEnum.RulerVert:
							_owner.SetTempCursor(_curRulerV);
							return;
						case HitCodeEnum.EdgeBottom:
							_owner.SetTempCursor(Cursors.SizeNS);
							return;
						case HitCodeEnum.EdgeRight:
							_owner.SetTempCursor(Cursors.SizeWE);
							return;
						case HitCodeEnum.Field:
							switch (ht.HitHandleFlags)
							{
								case HitHandleFlags.Left | HitHandleFlags.CenterV:
								case HitHandleFlags.Right | HitHandleFlags.CenterV:
									_owner.SetTempCursor(Cursors.SizeWE);
									return;

								case HitHandleFlags.Center | HitHandleFlags.Top:
								case HitHandleFlags.Center | HitHandleFlags.Bottom:
									_owner.SetTempCursor(Cursors.SizeNS);
									return;

								case HitHandleFlags.Right | HitHandleFlags.Top:
								case HitHandleFlags.Left | HitHandleFlags.Bottom:
									_owner.SetTempCursor(Cursors.SizeNESW);
									return;
								case HitHandleFlags.Left | HitHandleFlags.Top:
								case HitHandleFlags.Right | HitHandleFlags.Bottom:
									_owner.SetTempCursor(Cursors.SizeNWSE);
									return;

								default:
									_owner.SetTempCursor(null);
									return;
							}
					}
				}
				else
					return;
			}

            // cursor is not temp
            _owner.SetTempCursor(null);
        }
        internal void HandleUp(MouseEventArgs e)
        {
            // respond based on state
            switch (_state)
            {
                // end marquee selection
                case MouseStateEnum.Select:
                    HandleUpSelect(e);
                    break;

                // end ruler selection
                case MouseStateEnum.SelectRuler:
                    HandleUpSelectRuler(e);
                    break;

                // end sizing mode
                case MouseStateEnum.SizeField:
                    HandleUpSizeField(e);
                    break;
                case MouseStateEnum.SizeWidth:
                    HandleUpSizeWidth(e);
                    break;
                case MouseStateEnum.SizeHeight:
                    HandleUpSizeHeight(e);
                    break;

                // end field moving
                case MouseStateEnum.MoveField:
                    HandleUpMoveField(e);
                    break;

                // nothing updating state... exit if not busy
                case MouseStateEnum.None:
                    // With no state and no capture there was no gesture to finish.
                    if (!_owner.Capture) return;
                    break;
            }

            // figure out where mouse-up happened
            HitTestInfo ht = _owner.HitTest(e.X, e.Y);

            // set fields selection
            if (_htDown.Code == HitCodeEnum.Empty && ht.Code == HitCodeEnum.Empty)
            {
                _owner.SelectedSection = null;
            }
            else
            {
                SelectSection(ht);
            }

            // reset mouse state
            ResetMouseState();
        }
        internal void SelectSection(HitTestInfo ht)
        {
            int type = ht.SectionType;
            // Changing the paste section needs a repaint and a selection-changed event.
            if (type != _owner._pasteSection)
            {
                _owner.Invalidate();
                _owner._selection.IsDirty = true;
                _owner._pasteSection = type;
            }

            // fire selectionchanged if necessary
            if (_owner._selection.IsDirty)
                _owner.FireSelectionChanged();
        }
        internal void ResetMouseState()
        {
            // reset visual state, erase marquee
            if (_state != MouseStateEnum.None)
            {
                _state = MouseStateEnum.None;
                _marquee.Erase();
            }
            _ctl = false;
			// Both are allowed until the host answers for the next drag.
			_allowMove = _allowCopy = true;
            _owner.SetTempCursor(null);
        }
        
        //--------------------------------------------------------------------------
        // ** implementation

		#region _htDown == None

		#region - HandleDoubleClick

		internal void HandleDoubleClick()
        {
            // double-click on a column handle resizes to contents
            if (_htDown.HitHandleFlags != 0)
            {
                if (_owner.FireResizeFieldSection(_htDown))
	            {
		            HandleAutoSizeField(_htDown);
		            return;
	            }
            }

            // if mouse is not moving, start editing
            if (_state == MouseStateEnum.PreMoveField)
            {
                _owner.StartEditingField();
            }
        }
		#endregion

		#endregion

		#region _htDown == Field

		#region HandleDown Field

		internal bool HandleDownField(HitTestInfo ht)
		{
			// clicked on a sizing handle: start sizing the field
			if (ht.HitHandleFlags != 0 && _owner.FireResizeFieldSection(ht))
			{
				HandleDownSizeField(ht);
				return true;
			}

			// shift or control toggles the field selection
			Field field = ht.Field;
			if ((Control.ModifierKeys & Keys.Shift) != 0)
			{
				_owner.SelectField(field, SelectCmd.Toggle);
				_owner.FireSelectionChanged();
				return true;
			}
			if ((Control.ModifierKeys & Keys.Control) != 0)
			{
				_owner.SelectField(field, SelectCmd.Toggle);
				_owner.FireSelectionChanged();
				return true;
			}

			// make the clicked field the last one in the selection
			bool selected = _owner.IsFieldSelected(field);
			// The clicked field is moved to the end of the selection, which it may rely on as the
			// reference field.
			if (selected && _owner._selection.IndexOf(field) != _owner._selection.Count - 1)
			{
				_owner.SelectField(field, SelectCmd.Deselect);
				_owner.SelectField(field, SelectCmd.Select);
			}

			// select only the clicked field
			if (!selected)
			{
				_owner.ClearSelection();
				_owner.SelectField(field, SelectCmd.Select);
				_owner.FireSelectionChanged();
			}

			// ask the host whether fields may be moved or copied
			if (!_owner.FireMoveCopyFields(out _allowMove, out _allowCopy))
				return true;

			// get ready to move the selection
			HandleDownMoveField(ht);
			return true;
		}

		#endregion HandleDown Field

		#region HandleDown/Move/Up MoveField

		internal void HandleDownMoveField(HitTestInfo ht)
		{
			// wait until the mouse moves before showing the marquee
			_state = MouseStateEnum.PreMoveField;

			// build marquee from the unlocked selected fields
			_marquee.Reset();
			foreach (Field f in _owner._selection)
			{
				// Locked fields get no rect, so the marquee may hold fewer rects than the
				// selection.
				if (!_owner.IsFieldLocked(f))
					_marquee.AddRect(_owner.GetFieldRect(f, true));
			}

			// remember offset between the mouse and the marquee
			Rectangle rc = _marquee.Bounds;
			// E.g. marquee at 100,40 clicked at 120,50 gives offset -20,-10, keeping the grab
			// point fixed while dragging.
			_marqueeOffset = new Point(rc.X - ht.X, rc.Y - ht.Y);
		}
		internal void HandleMoveField(MouseEventArgs e)
		{
			// start moving only after the mouse moved a few pixels
			if (_state == MouseStateEnum.PreMoveField)
			{
				// Less than 3 pixels of movement in both axes counts as a click, not a drag.
				if (Math.Abs(e.X - _htDown.X) < 3 && Math.Abs(e.Y - _htDown.Y) < 3)
					return;
				_state = MouseStateEnum.MoveField;
				UpdateMoveCursor();
			}

			// get new marquee position, snapped to grid
			HitTestInfo ht = _owner.HitTest(e.X, e.Y);
			// The offset is applied before snapping so the marquee corner, not the mouse, lands on
			// the grid.
			ht.Offset(_marqueeOffset.X, _marqueeOffset.Y);
			ht.SnapToGrid();

			// update marquee
			Rectangle rc = _marquee.Bounds;
			int dx = ht.X - rc.X;
			int dy = ht.Y - rc.Y;
			if (dx == 0 && dy == 0)
				return;
			_marquee.Erase();
			_marquee.Offset(dx, dy);
			_marquee.Draw();
		}
		internal void HandleUpMoveField(MouseEventArgs e)
		{
			// figure out the target section (-1 keeps the fields in their sections)
			HitTestInfo ht = _owner.HitTest(e.X, e.Y);
			// Dropping outside any section sends the fields to the footer.
			SectionTypeEnum sectionType = SectionTypeEnum.Footer;
			if (ht.Section != null)
			{
				// Dropping in the starting section passes -1 so the fields stay in their own
				// sections.
				sectionType = ht.SectionIndex == _htDown.SectionIndex
					? (SectionTypeEnum)(-1)
					: ht.Section.Type;
			}

			// save undo state
			_owner.SaveUndoState();

			// copy mode: replace selection with copies of the fields
			if (_ctl)
			{
				// Copies replace the originals in the selection, so the loop below moves the
				// copies and leaves the originals in place.
				for (int i = 0; i < _owner._selection.Count; i++)
				{
					Field field = (Field)_owner._selection[i];
					Field copy = _owner._report.Fields.Add(field);
					_owner.EnsureUniqueName(copy);
					_owner._selection[i] = copy;
				}
			}

			// move unlocked fields to the marquee rects
			int index = 0;
			// Marquee rects were added only for unlocked fields in this same order, so index walks
			// them in step.
			for (int i = 0; i < _owner._selection.Count; i++)
			{
				Field field = (Field)_owner._selection[i];
				if (!_owner.IsFieldLocked(field))
				{
					Rectangle rc = (Rectangle)_marquee._rects[index];
					_owner.SetFieldRect(field, rc, sectionType, false, false);
					index++;
				}
			}

			// notify hosting environment
			_owner.FireValuesChanged();
			if (_ctl)
				_owner.FireSelectionChanged();
		}
		internal void UpdateMoveCursor()
		{
			if (_state != MouseStateEnum.MoveField)
				return;

			// control key copies, unless the host allows only one of the operations
			_ctl = (Control.ModifierKeys & Keys.Control) != 0;
			// If the host allows only one operation, that one is forced whatever the Control key
			// says.
			if (_allowMove && !_allowCopy)
				_ctl = false;
			if (!_allowMove && _allowCopy)
				_ctl = true;

			_owner.SetTempCursor(_ctl ? _curCopy : _curDrag);
		}

		#endregion HandleDown/Move/Up MoveField

		#region HandleDown/Move/Up SizeField

		internal void HandleAutoSizeField(HitTestInfo ht)
		{
			bool undoSaved = false;
			using (Graphics g = _owner.CreateGraphics())
			{
				foreach (Field f in _owner._selection)
				{
					// Fields without text or font are skipped; there is nothing to measure.
					if (f.Text != null && f.Text.Length > 0 && f.Font != null)
					{
						// measure text to get the new size
						Rectangle rcOld = _owner.GetFieldRect(f, true);
						Rectangle rcNew = rcOld;
						if ((ht.HitHandleFlags & HitHandleFlags.Bottom) != 0)
							rcNew.Height = (int)g.MeasureString(f.Text, f.Font).Height + 1;
						if ((ht.HitHandleFlags & HitHandleFlags.Right) != 0)
							rcNew.Width = (int)g.MeasureString(f.Text, f.Font).Width + 1;

						// apply new size
						if (rcNew != rcOld)
						{
							// Undo state is saved once per double-click, before the first change.
							if (!undoSaved)
							{
								undoSaved = true;
								_owner.SaveUndoState();
							}
							_owner.SetFieldRect(f, rcNew);
							_owner.FireValuesChanged();
						}
					}
				}
			}
			ResetMouseState();
		}
		internal void HandleDownSizeField(HitTestInfo ht)
		{
			// start sizing mode
			Field field = ht.Field;
			_state = MouseStateEnum.SizeField;
			_marquee.SetRect(_owner.GetFieldRect(field, true));
			_marquee.Draw();
		}
		internal void HandleMoveSizeField(MouseEventArgs e)
		{
			// snap to grid
			HitTestInfo ht = new HitTestInfo(_owner, e.X, e.Y);
			ht.SnapToGrid();

			// adjust marquee based on the handle being dragged
			Rectangle marquee = _marquee.Bounds;
			if ((_htDown.HitHandleFlags & HitHandleFlags.Right) != 0)
				marquee.Width = Math.Max(ht.X - marquee.X, 0);
			if ((_htDown.HitHandleFlags & HitHandleFlags.Bottom) != 0)
				marquee.Height = Math.Max(ht.Y - marquee.Y, 0);
			if ((_htDown.HitHandleFlags & HitHandleFlags.Left) != 0)
			{
				int left = Math.Min(ht.X, marquee.Right);
				// The left edge is kept right of the vertical ruler.
				int minX = _owner.CxRuler;
				if (left < minX) left = minX;
				marquee.Width = marquee.Right - left;
				marquee.X = left;
			}
			if ((_htDown.HitHandleFlags & HitHandleFlags.Top) != 0)
			{
				int top = Math.Min(ht.Y, marquee.Bottom);
				// The top edge is kept inside the body of the section where the drag began.
				int minY = _owner.SI(_htDown.SectionIndex).RcBody.Y + _owner.ScrollPosition.Y;
				if (top < minY) top = minY;
				marquee.Height = marquee.Bottom - top;
				marquee.Y = top;
			}

			// update marquee
			_marquee.Erase();
			_marquee.SetRect(marquee);
			_marquee.Draw();
		}
		internal void HandleUpSizeField(MouseEventArgs e)
		{
			_marquee.Erase();

			// save undo state
			_owner.SaveUndoState();

			// resize the fields
			ResizeSelection();

			// notify hosting environment
			_owner.FireValuesChanged();
		}
		private void ResizeSelection()
		{
			// resize the field that was dragged
			Field field = _htDown.Field;
			RectangleF oldBounds = GetFieldBounds(field);
			Rectangle rc = _owner.GetFieldRect(field, true);
			// Section -1 keeps the field in its section; the flags report which dimensions
			// changed.
			_owner.SetFieldRect(field, _marquee.Bounds, (SectionTypeEnum)(-1),
				rc.Width != _marquee.Bounds.Width,
				rc.Height != _marquee.Bounds.Height);
			RectangleF newBounds = GetFieldBounds(field);

			// apply the same change to the other selected fields
			_owner.InvalidateSelection();
			foreach (Field f in _owner._selection)
			{
				if (!object.ReferenceEquals(f, field) && !_owner.IsFieldLocked(f))
				{
					RectangleF bounds = GetFieldBounds(f);

					// horizontal
					if (bounds.Left == oldBounds.Left && bounds.Width == oldBounds.Width)
					{
						f.Left = newBounds.Left;
						f.Width = newBounds.Width;
					}
					else if (bounds.Right == oldBounds.Left)
					{
						f.Width += newBounds.Left - oldBounds.Left;
					}
					else if (bounds.Left == oldBounds.Right)
					{
						// E.g. right edge moved from 1000 to 1200: the field that began at 1000
						// moves by 200 and loses 200 width, so its right edge stays put.
						double dx = newBounds.Right - oldBounds.Right;
						f.Left += dx;
						f.Width -= dx;
					}
					else
					{
						f.Left += newBounds.Left - oldBounds.Left;
						f.Width += newBounds.Width - oldBounds.Width;
					}

					// vertical
					if (bounds.Top == oldBounds.Top && bounds.Height == oldBounds.Height)
					{
						f.Top = newBounds.Top;
						f.Height = newBounds.Height;
					}
					else if (bounds.Bottom == oldBounds.Top)
					{
						f.Height += newBounds.Top - oldBounds.Top;
					}
					else if (bounds.Top == oldBounds.Bottom)
					{
						double dy = newBounds.Bottom - oldBounds.Bottom;
						f.Top += dy;
						f.Height -= dy;
					}
					else
					{
						f.Top += newBounds.Top - oldBounds.Top;
						f.Height += newBounds.Height - oldBounds.Height;
					}
				}
			}
			_owner.InvalidateSelection();
		}
		private RectangleF GetFieldBounds(Field f)
		{
			return new RectangleF((float)f.Left, (float)f.Top, (float)f.Width, (float)f.Height);
		}

		#endregion HandleDown/Move/Up SizeField

		#endregion

		#region _htDown == Section

		#region HandleDown/Move/Up Select

		internal void HandleDownSection(HitTestInfo ht)
        {
            // clear selection (sans shift key)
            if ((Control.ModifierKeys & Keys.Shift) == 0)
                _owner.ClearSelection();

            // snap to grid when creating a field
            if (_owner._createFieldInfo != null)
                _htDown.SnapToGrid();

            _state = MouseStateEnum.Select;
            // The marquee starts empty at the click point and grows as the mouse moves.
            Rectangle marquee = new Rectangle(_htDown.X, _htDown.Y, 0, 0);

            _marquee.SetRect(marquee);
        }
        internal void HandleDownSectionHdr(HitTestInfo ht)
        {
            // clear selection (other sections)
            _owner.ClearSelection();

            // enable section, create paste area
            SelectSection(ht);
        }
        internal void HandleMoveSelect(MouseEventArgs e)
        {
            // snap to grid when creating a field
            HitTestInfo ht = new HitTestInfo(_owner, e.X, e.Y);
            if (_owner._createFieldInfo != null)
                ht.SnapToGrid();

            // update marquee
            Rectangle marquee = _marquee.Bounds;
            // Size may turn negative; BoundsNormal normalizes it later.
            marquee.Width = ht.X - marquee.X;
            marquee.Height = ht.Y - marquee.Y;

            _marquee.Erase();
            _marquee.SetRect(marquee);
            _marquee.Draw();
        }
        internal void HandleUpSelect(MouseEventArgs e)
        {
            // get marquee width or height, erase marquee
            _marquee.Erase();
            Rectangle rc = _marquee.BoundsNormal;

            // if we're in "create" mode, create a field
            if (_owner._createFieldInfo != null)
            {
                _owner.FireCreateField(rc);
                return;
            }

            // select all fields that intersect marquee
            foreach (Field f in _owner._report.Fields)
            {
                Rectangle rcField = _owner.GetFieldRect(f, true);
                // Zero-sized fields such as lines are grown by one pixel so they can intersect the
                // marquee.
                if (rcField.Width == 0 || rcField.Height == 0)
                {
                    rcField.Inflate(1, 1);
                }
                if (rcField.IntersectsWith(rc))
                {
                    _owner.SelectField(f, SelectCmd.Select);
                }
            }

            // fire selectionchanged if necessary
            if (_owner._selection.IsDirty)
                _owner.FireSelectionChanged();
        }

		#endregion HandleDown/Move/Up Select

		#region HandleDown/Move/Up Ruler

		internal void HandleDownRuler(HitTestInfo ht)
        {
            if (!_owner.Ruler.AllowSelection) return;

            // clear selection (sans shift key)
            if ((Control.ModifierKeys & Keys.Shift) == 0)
                _owner.ClearSelection();

            _state = MouseStateEnum.SelectRuler;
            Rectangle marquee = new Rectangle(_htDown.X, _htDown.Y, 0, 0);
            // A horizontal ruler marquee spans the full control height, a vertical one the full
            // width.
            if (_htDown.Code == HitCodeEnum.RulerHorz)
            {
                marquee.Y = 0;
                marquee.Height = _owner.Height;
            }
            else
            {
                marquee.X = 0;
                marquee.Width = _owner.Width;
            }

            _marquee.SetRect(marquee);
        }
        internal void HandleMoveSelectRuler(MouseEventArgs e)
        {
            // calculate new marquee
            HitTestInfo ht = new HitTestInfo(_owner, e.X, e.Y);
            Rectangle marquee = _marquee.Bounds;
            Rectangle rwPaint = Rectangle.Empty;
            if (_htDown.Code == HitCodeEnum.RulerHorz)
            {
                marquee.Width = ht.X - marquee.X;
                // The ruler strip is repainted so its highlighted range follows the marquee.
                rwPaint = new Rectangle(0, 0, _owner.Width, _owner.CyRuler);
            }
            else
            {
                marquee.Height = ht.Y - marquee.Y;
                rwPaint = new Rectangle(0, 0, _owner.CxRuler, _owner.Height);
            }

            // update marquee
            _owner.Invalidate(rwPaint);

            _marquee.Erase();
            _marquee.SetRect(marquee);
            _marquee.Draw();
        }
        internal void HandleUpSelectRuler(MouseEventArgs e)
        {
            // select all elements that intersect with ruler marquee
            _state = MouseStateEnum.Select;
            Rectangle marquee = _marquee.Bounds;
            if (_htDown.Code == HitCodeEnum.RulerHorz)
            {
                // The band is stretched across the entire scrolled report so fields off screen are
                // selected too.
                marquee.Y = _owner.ScrollPosition.Y;
                marquee.Height = 32000;
            }
            else
            {
                marquee.X = _owner.ScrollPosition.X;
                marquee.Width = 32000;
            }

            // do end selection as normal
            _marquee.SetRect(marquee);
            // Must come after SetRect, as HandleUpSelect reads the marquee.
            HandleUpSelect(e);
        }

		#endregion HandleDown/Move/Up Ruler

		#region HandleDown/Move/Up EdgeBottom

		internal void HandleDownEdgeBottom(HitTestInfo ht)
        {
            // start vertical size height mode
            _state = MouseStateEnum.SizeHeight;
            Rectangle marquee = new Rectangle(0, 0, 0, 0);
            marquee.Y = ht.Y;
            marquee.X = _owner.CxRuler;
            // A 2-pixel line across the client area right of the ruler marks the new section
            // bottom.
            marquee.Width = _owner.ClientRectangle.Width - marquee.X;
            marquee.Height = 2;

            _marquee.SetRect(marquee);
            _marquee.Draw(Brushes.Black);
        }
        internal void HandleMoveSizeWidth(MouseEventArgs e)
        {
            // snap to grid
            HitTestInfo ht = new HitTestInfo(_owner, e.X, e.Y);
            ht.SnapToGrid();

            // make sure new pos is within bounds
            int x = ht.X;
            int minX = _owner.CxRuler;
            int maxX = _owner.ClientRectangle.Right;
            if (x < minX) x = minX;
            // The size line stays between the ruler and the right edge of the client area.
            if (x > maxX) x = maxX;

            // update marquee
            Rectangle marquee = _marquee.Bounds;
            if (x == marquee.X)
                return;
            _marquee.Erase();
            marquee.X = x;
            _marquee.SetRect(marquee);
            _marquee.Draw(Brushes.Black);
        }
        internal void HandleUpSizeWidth(MouseEventArgs e)
        {
            _marquee.Erase();

            // get layout, and treat as a global sizing facility
            Layout l = _owner._report.Layout;
            // Subtracting scroll positions at mouse-down and now makes the delta correct even if
            // the view scrolled.
            int x1 = _htDown.X - _scrollPositionDown.X;
            int x2 = _marquee.Bounds.X - _owner.ScrollPosition.X;
            double dx = _owner.ToTwipsX(x2 - x1);

            // make sure new size is valid
            double width = l.Width + dx;
            // Width is clamped at zero; no change saves no undo state.
            if (width < 0) width = 0;
            if (width == l.Width)
                return;

            // save undo state
            _owner.SaveUndoState();

            // update layout
            l.Width = width;
            _owner.UpdateDimensions();
            _owner.ValidateReportDimensions();
            _owner.Invalidate();

            // notify hosting environment
            _owner.FireValuesChanged();
        }
        internal void HandleDownEdgeRight(HitTestInfo ht)
        {
            // start size width mode
            _state = MouseStateEnum.SizeWidth;
            Rectangle marquee = new Rectangle(0, 0, 0, 0);
            marquee.Y = _owner.CyRuler;
            marquee.X = ht.X;
            marquee.Width = 2;
            // A 2-pixel line from below the ruler to the bottom marks the new report width.
            marquee.Height = _owner.ClientRectangle.Height - marquee.Y;

            _marquee.SetRect(marquee);
            _marquee.Draw(Brushes.Black);
        }

		#endregion HandleDown/Move/Up EdgeBottom

		#region HandleDown/Move/Up EdgeRight

		internal void HandleMoveSizeHeight(MouseEventArgs e)
        {
            // snap to grid
            HitTestInfo ht = new HitTestInfo(_owner, e.X, e.Y);
            ht.SnapToGrid();

            // make sure new pos is within bounds
            int y = ht.Y;
            // A section cannot shrink above its own body top.
            int minY = _owner.SI(_htDown.SectionIndex).RcBody.Y + _owner.ScrollPosition.Y;
            int maxY = _owner.ClientRectangle.Bottom;
            if (y < minY) y = minY;
            if (y > maxY) y = maxY;

            // update marquee
            Rectangle marquee = _marquee.Bounds;
            if (y == marquee.Y)
                return;
            _marquee.Erase();
            marquee.Y = y;
            _marquee.SetRect(marquee);
            _marquee.Draw(Brushes.Black);
        }
        internal void HandleUpSizeHeight(MouseEventArgs e)
        {
            _marquee.Erase();

            // get the section being sized
            Section section = _owner._report.Sections[_htDown.SectionType];
            int y1 = _htDown.Y - _scrollPositionDown.Y;
            int y2 = _marquee.Bounds.Y - _owner.ScrollPosition.Y;
            // The vertical delta goes through ToTwipsX.
            double dy = _owner.ToTwipsX(y2 - y1);

            // make sure new size is valid
            double height = section.Height + dy;
            if (height < 0) height = 0;
            if (height == section.Height)
                return;

            // save undo state
            _owner.SaveUndoState();

            // update layout
            section.Height = height;
            _owner.UpdateDimensions();
            _owner.ValidateReportDimensions();
            _owner.Invalidate();

            // notify hosting environment
            _owner.FireValuesChanged();

            // if we couldn't resize any fields, treat click as a Section.Click
            // this supports selecting sections by sizing them by one pixel
            if (_owner.SelectedFields.Length == 0)
            {
                _owner._selection.IsDirty = true;
                _owner._pasteSection = _htDown.SectionType;
                _owner.FireSelectionChanged();
            }
        }

        #endregion HandleDown/Move/Up EdgeRight

        #endregion

        #region - HandleAutoScroll

        private void HandleAutoScroll()
        {
            if (_owner._autoScroll == false)
            {
                _lastTime = 0;
                return;
            }

            // get mouse state
            if ((MouseButtons.Left & Control.MouseButtons) == 0)
            {
                _lastTime = 0;
                return;
            }

            // get offset
            Point mousePos = _owner.PointToClient(Control.MousePosition);
            Point offset = GetAutoScrollOffset(mousePos.X, mousePos.Y);
            // Leaving the edge zone resets _lastTime, so re-entering waits the initial delay
            // again.
            if (offset == Point.Empty)
            {
                _lastTime = 0;
                return;
            }

            // set initial delay
            long curTime = DateTime.Now.Ticks / 10000;
            if (_lastTime == 0)
            {
                _scrollCount = 0;
                _lastTime = curTime;
                _delay = _delayStart;
                // The first edge hit only starts the clock; scrolling begins after _delayStart.
                return;
            }

            // enough time passed since last?
            if (curTime - _lastTime < _delay)
                return;

            // update state
            _lastTime = curTime;
            _delay = _delayScroll;

            // do the scroll
            AutoScroll(offset);
            _scrollCount++;

            // ** setup timer to repeat scrolling

            if (_scrollTimer == null)
            {
                _scrollTimer = new Timer();
                _scrollTimer.Interval = _delay;
                _scrollTimer.Tick += new System.EventHandler(this._timer_Tick);
            }

            // The timer keeps scrolling while the mouse is held still at an edge, since no move
            // events arrive then.
            _scrollTimer.Enabled = true;
        }
        private void _timer_Tick(object sender, System.EventArgs e)
        {
            // scroll again
            HandleAutoScroll();

            // turn off timer if auto scroll is done
            if (_lastTime == 0)
                _scrollTimer.Enabled = false;
        }
        Point GetAutoScrollOffset(int x, int y)
        {
            // auto-scroll quicker, up to 100 pixels at a time
            const int MAXSCROLL = 100;
            // Speed grows with each step: 5, 7, 9 pixels and so on, up to 100.
            int scroll = Math.Min(MAXSCROLL, 5 + _scrollCount * 2);

            // get scroll position after the paint, to check bounds
            Point posSCroll = _owner.ScrollPosition;
            Size sizeScroll = _owner.ScrollSize;

            // get client area
            Rectangle rw = _owner.ClientRectangle;

            // check vertical scroll
            int scrollY = 0;
            // Within 5 pixels of the top ruler; scrolls only while the position is below zero.
            if (y < _owner.CyRuler + 5)
            {
                if (posSCroll.Y < 0) scrollY = scroll;
            }
            if (rw.Height - y < 5)
            {
                if (posSCroll.Y < sizeScroll.Height) scrollY = -scroll;
            }

            // check horizontal scroll
            int scrollX = 0;
            if (x < _owner.CxRuler + 5)
            {
                if (posSCroll.X < 0) scrollX = scroll;
            }
            if (rw.Width - x < 5)
            {
                if (posSCroll.X < sizeScroll.Width) scrollX = -scroll;
            }

            // done
            return new Point(scrollX, scrollY);
        }
        void AutoScroll(Point offset)
        {
	        if (_state == MouseStateEnum.SelectRuler)
	        {
		        // Ruler selection scrolls only along its own ruler.
		        if (_htDown.Code == HitCodeEnum.RulerHorz) offset.Y = 0;
		        if (_htDown.Code == HitCodeEnum.RulerVert)offset.X = 0;
	        }

            // scroll window to new location, adjust size of selection when done
            if (offset != Point.Empty)
            {
                Point posOld = _owner.ScrollPosition;

                // scroll
                Point pt = _owner.ScrollPosition;
                pt.Offset(offset.X, offset.Y);
                _owner.ScrollPosition = pt;

                // update marquee to compensate for new scroll pos
                pt = _owner.ScrollPosition;
                // The marquee moves by the scroll actually applied, which may differ from the
                // offset asked for.
                _marquee.Offset(pt.X - posOld.X, pt.Y - posOld.Y);
            }
        }

        #endregion
    }
}
