/*
 * An owner-drawn list box that paints each item with an optional check box, bold text when
 * checked, selection or hot-item highlighting, optional frames, and a filter glyph for pivot
 * fields whose filter is active. Check states are stored per item object rather than per index,
 * and any change raises ItemCheck. The mouse handlers work as a group: OnMouseDown records the
 * pressed check box and the drag start point, OnMouseUp toggles the check only when released over
 * that same box, and OnMouseMove raises DragItem once the system drag distance is exceeded, tracks
 * the hot item, and shows a tooltip for clipped text. Typed characters build an incremental search
 * string, and ThemeChanged takes colors, font and brush from a theme object or falls back to
 * system defaults.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using C1.PivotEngine;
using C1.Win.Themes.Shared;

namespace C1.Win.FlexPivot
{
	/// <summary>
	/// Rendering reads fields that the mouse handlers set, so hot-item and check-box hit tests must
	/// use the same rectangles as OnDrawItem.
	/// </summary>
	internal class C1ListBox: ListBox, IC1ThemeControl
	{
		// fields
		static Size _chkSize = Size.Empty;
		/// <summary>
		/// The drawing and measuring code share these text flags: single line, vertically centered,
		/// with an ellipsis when the text is cut off.
		/// </summary>
		TextFormatFlags _fmt;
		/// <summary>
		/// _ptDown is the point where a drag-capable press started.
		/// </summary>
		Point _ptDown;
		/// <summary>
		/// _indexDown is the item pressed for dragging and _chkDown is the item whose check box was
		/// pressed; -1 means none.
		/// </summary>
		int _indexDown, _chkDown;
		bool _allowDrag, _showCheckBoxes, _highlightSelectedItem, _highlightHotItem, _borderedItems, _hideChildren;
		Font _boldFont;
		/// <summary>
		/// This is compared with the next keystroke to decide whether the auto-search string
		/// continues or starts over.
		/// </summary>
		DateTime _lastKeyPress;				// for auto search
		Color _itemBorderColor, _highlightItemForeColor, _highlightItemBorderColor;
		ThemeBrushBase _highlightItemBackBrush;
		/// <summary>
		/// Created lazily; only Checked and Indeterminate states are stored, so a missing key means
		/// Unchecked.
		/// </summary>
		Dictionary<object, CheckState> _checkStates;
		Cursor _moveArrowCursor;
		ToolTip _toolTip;
		/// <summary>
		/// _indexHot is the item under the mouse for hot tracking and _ti is the item the tooltip
		/// currently shows; -1 means none.
		/// </summary>
		int _indexHot = -1, _ti = -1;
		string _autoSearch = string.Empty;
		/// <summary>
		/// A pause longer than this many milliseconds between keystrokes clears the search string.
		/// </summary>
		const int AUTOSEARCH_THRESHOLD = 400;
		/// <summary>
		/// Pixels added around the check glyph on every side when sizing rows and laying out text.
		/// </summary>
		const int CHECKBOX_MARGIN = 3;
		private System.Drawing.Image _filterImage;

		// constructor
		public C1ListBox()
		{
			_fmt = TextFormatFlags.Default;
			_fmt |= TextFormatFlags.EndEllipsis;
			_fmt |= TextFormatFlags.VerticalCenter;
			_fmt |= TextFormatFlags.SingleLine;
			// Checked items are drawn in this bold font; OnFontChanged rebuilds it.
			_boldFont = new Font(Font, FontStyle.Bold);
			_itemBorderColor = SystemColors.ControlDark;
			_highlightItemForeColor = SystemColors.HighlightText;
			_highlightItemBorderColor = SystemColors.ControlDark;
			_toolTip = new ToolTip();
			// Owner draw fixed makes OnDrawItem paint every row at one uniform ItemHeight, which
			// SetItemHeight then computes.
			IntegralHeight = false;
			DrawMode = DrawMode.OwnerDrawFixed;
			SetItemHeight();

            // The glyph drawn on fields with an active filter is loaded from the panel type's
            // resources.
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(C1FlexPivotPanel));
            _filterImage = ((System.Drawing.Image)(resources.GetObject("_filter.Image")));
        }

        // properties

        [DefaultValue(DrawMode.OwnerDrawFixed)]
		public new DrawMode DrawMode
		{
			get { return base.DrawMode; }
			set { base.DrawMode = value; }
		}

		[DefaultValue(false)]
		public bool AllowDrag
		{
			get { return _allowDrag; }
			set { _allowDrag = value; }
		}

		[DefaultValue(false)]
		public bool ShowCheckBoxes
		{
			get { return _showCheckBoxes; }
			set
			{
				if (value != _showCheckBoxes)
				{
					_showCheckBoxes = value;
					SetItemHeight();
					Invalidate();
				}
			}
		}

		[DefaultValue(true)]
		public bool HighlightSelectedItem
		{
			get { return _highlightSelectedItem; }
			set
			{
				if (value != _highlightSelectedItem)
				{
					_highlightSelectedItem = value;
					Invalidate();
				}
			}
		}

		[DefaultValue(false)]
		public bool HighlightHotItem
		{
			get { return _highlightHotItem; }
			set
			{
				if (value != _highlightHotItem)
				{
					_highlightHotItem = value;
					Invalidate();
				}
			}
		}

		[DefaultValue(false)]
		public bool BorderedItems
		{
			get { return _borderedItems; }
			set
			{
				if (value != _borderedItems)
				{
					_borderedItems = value;
					// This matches SetItemHeight, which adds 6 instead of 2 when bordered: with
					// Font.Height 15 the row is 17 unbordered and 21 bordered.
					ItemHeight += value ? 4 : -4;
					Invalidate();
				}
			}
		}

		[DefaultValue(false)]
		public bool HideChildren
		{
			get { return _hideChildren; }
			set { _hideChildren = value; }
		}

		// item hit test
		public int GetMouseIndex()
		{
			// Reads the live cursor position rather than an event argument, so it also works from
			// drag-drop handlers. Returns the first item whose bottom is at or below the cursor:
			// with 17-pixel rows and Y=40, item 0 ends at 17, item 1 at 34 and item 2 at 51, so 2.
			// Returns -1 below the last item.
			Point pt = PointToClient(MousePosition);
			for (int i = 0; i < Items.Count; i++)
				if (GetItemRectangle(i).Bottom >= pt.Y)
					return i;
			return -1;
		}

		// get index from mouse position for drop operations
		public int GetDropIndex()
		{
			int index = GetMouseIndex();
			// When no item is under the cursor, the drop position is one past the end, meaning
			// append.
			return index >= 0 ? index : Items.Count;
		}

		// check items
		public bool GetItemChecked(int index)
		{
			// Indeterminate counts as not checked here.
			return GetItemCheckState(index) == CheckState.Checked;
		}
		public void SetItemChecked(int index, bool check)
		{
			SetItemCheckState(index, check ? CheckState.Checked : CheckState.Unchecked);
		}
		public CheckState GetItemCheckState(int index)
		{
			return GetObjectCheckState(Items[index]);
		}
		public void SetItemCheckState(int index, CheckState state)
		{
			// don't allow changing read-only items
			PivotField fld = index >= 0 ? Items[index] as PivotField : null;
			if (fld != null && fld.GetReadOnly())
				return;

			CheckState e = GetItemCheckState(index);
			// The event fires only on a real change, so setting the same state twice is silent.
			if (state != e)
			{
				// The new state is stored before the event, so handlers that query
				// GetItemCheckState see the updated value.
				SetObjectCheckState(Items[index], state);

				// fire ItemCheck event
				C1ItemCheckEventArgs args = new C1ItemCheckEventArgs(index, e, state);
				OnItemChecked(args);

				// invalidate item rect
				Rectangle rc = GetItemRectangle(index);
				Invalidate(rc);
			}
		}

		// add item with check
		public void AddItem(object item, bool check)
		{
			int index = Items.Add(item);
			// A new item starts Unchecked, so adding with false raises no ItemCheck, while adding
			// with true does.
			SetItemChecked(index, check);
		}

		// cursor shown over items that can be dragged
		public Cursor MoveArrowCursor
		{
			get
			{
				if (_moveArrowCursor == null)
					_moveArrowCursor = CursorResourceLoader.LoadEmbeddedCursor(Properties.Resources.move_arrow, 0, (short)10, (short)10);
				return _moveArrowCursor;
			}
			set { _moveArrowCursor = value; }
		}

		// overridables

		protected virtual string GetObjectString(object item)
		{
			return item.ToString();
		}
		protected virtual CheckState GetObjectCheckState(object item)
		{
			// Because entries are keyed by item object, a check state follows its item when items
			// are reordered or reinserted.
			if (_checkStates == null)
				_checkStates = new Dictionary<object, CheckState>();
			CheckState state = CheckState.Unchecked;
			_checkStates.TryGetValue(item, out state);
			return state;
		}
		protected virtual void SetObjectCheckState(object item, CheckState state)
		{
			if (_checkStates == null)
				_checkStates = new Dictionary<object, CheckState>();
			// Unchecked entries are removed rather than stored, which keeps the dictionary to
			// non-default states only.
			if (state != CheckState.Unchecked)
				_checkStates[item] = state;
			else if (_checkStates.ContainsKey(item))
				_checkStates.Remove(item);
		}

		// events

		public event C1ItemCheckEventHandler ItemCheck;
		protected virtual void OnItemChecked(C1ItemCheckEventArgs e)
		{
			if (ItemCheck != null)
				ItemCheck(this, e);
		}

		public event MouseEventHandler DragItem;
		protected virtual void OnDragItem(MouseEventArgs e)
		{
			if (DragItem != null)
				DragItem(this, e);
		}

		// draw items
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// get index and item
			if (e.Index > -1 && e.Index < Items.Count)
			{
				// check rectangle
				if (e.Bounds.Width > 0)
				{
					if (e.Bounds.Height > 0)
					{
						// helper vars
						var item = Items[e.Index];
						var text = GetObjectString(item);
						var check = GetObjectCheckState(item);
						// When items are bordered, rc is the inset frame rectangle rather than the
						// full row bounds.
						var rc = GetItemBounds(e.Bounds);

						// draw inverted background for selected items
						if ((e.State & DrawItemState.Selected) != DrawItemState.None && _highlightSelectedItem)
						{
							e.DrawBackground();
						}
						else if (e.Index == _indexHot && _highlightHotItem)
						{
							// The theme brush is built for this row's rectangle; with no theme it
							// is null and the system hot-track color is used.
							if (_highlightItemBackBrush != null)
							{
								using (var b = _highlightItemBackBrush.GetBrush(rc))
								{
									e.Graphics.FillRectangle(b, rc);
								}
							}
							else
							{
								e.Graphics.FillRectangle(SystemBrushes.HotTrack, rc);
							}
						}
						else
						{
							// The plain background fills the full bounds, not the inset rectangle,
							// so the gaps around a frame are cleared too.
							using (var b = new SolidBrush(BackColor))
							{
								e.Graphics.FillRectangle(b, e.Bounds);
							}
						}

						// calculate text color
						Color clrFore = ForeColor;
						// The text color follows the same order of precedence as the background:
						// selected, then hot, then normal.
						if ((e.State & DrawItemState.Selected) != DrawItemState.None && _highlightSelectedItem)
							clrFore = e.ForeColor;
						else if (e.Index == _indexHot && _highlightHotItem)
							clrFore = _highlightItemForeColor;

						// draw checkboxes if requested
						if (ShowCheckBoxes)
						{
							// The check box sits at the left edge with its margins, and the text
							// rectangle is shifted right by that full width.
							Rectangle rcChk = GetCheckBoxRectangle(rc, true);
							DrawCheckBox(e.Graphics, rcChk, check);
							Rectangle rcText = rc;
							rcText.X += rcChk.Width;
							rcText.Width -= rcChk.Width;
							TextRenderer.DrawText(e.Graphics, text, check == CheckState.Checked ? _boldFont : e.Font, rcText, clrFore, _fmt);
						}
						else
						{
							TextRenderer.DrawText(e.Graphics, text, e.Font, GetItemTextBounds(e.Bounds), clrFore, _fmt);
						}

						// draw frames around items if so requested
						if (_borderedItems)
						{
							// The hot item's frame uses the highlight border color so it stands
							// out from the others.
							using (var p = new Pen(e.Index == _indexHot ? _highlightItemBorderColor : _itemBorderColor))
							{
								e.Graphics.DrawRectangle(p, rc);
							}
						}

						// Draw filter image
						PivotField fld = item as PivotField;
						// The filter glyph is drawn at the top of the row, with its right edge
						// measured from the row width.
						if (fld != null && fld.Filter.IsActive)
						{
							Point p = new Point();
							p.X = rc.Width - _filterImage.Width;
							p.Y = rc.Y;
							e.Graphics.DrawImage(_filterImage, p);
						}

					}
				}
			}
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			// give derived classes a change to modify the item's size
			base.OnMeasureItem(e);

			// hide child fields
			if (_hideChildren)
			{
				// A zero size hides child fields. WinForms raises MeasureItem only when DrawMode
				// is OwnerDrawVariable, so HideChildren has an effect only in that mode.
				PivotField fld = Items[e.Index] as PivotField;
				if (fld != null && fld.ParentField != null)
					e.ItemHeight = e.ItemWidth = 0;
			}
		}

		// update item height and bold font on font changes
		protected override void OnFontChanged(EventArgs e)
		{
			// The row height is recomputed from the new font, and the bold font is rebuilt to
			// match it.
			SetItemHeight();
			_boldFont = new Font(Font, FontStyle.Bold);
			base.OnFontChanged(e);
		}

		// make sure we repaint when widths or heights change
		protected override void OnResize(EventArgs e)
		{
			Invalidate();
			base.OnResize(e);
		}

		// mouse events

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Both markers are cleared on every press, so a stale index cannot carry over into
			// OnMouseUp or OnMouseMove.
			_indexDown = _chkDown = -1;
			int index = SelectedIndex;
			if (index > -1)
			{
				Point pt = new Point(e.X, e.Y);

				// allow single clicks to toggle check state
				if (ShowCheckBoxes && e.Button == MouseButtons.Left)
				{
					Rectangle rc = GetItemRectangle(index);
					// This hit test excludes the margins, so only a click on the glyph itself arms
					// a toggle.
					if (GetCheckBoxRectangle(rc, false).Contains(pt))
						_chkDown = index;
				}

				// record for drag-drop
				if (_allowDrag && e.Button == MouseButtons.Left)
				{
					_ptDown = pt;
					_indexDown = SelectedIndex;
				}
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// get item under the mouse
			int index = GetMouseIndex();

			// Don't allow re-ordering of Row/Column items that are marked as read-only
			PivotField draggedField = index >= 0 ? Items[index] as PivotField : null;
			bool isItemReadOnly = draggedField != null && draggedField.GetReadOnly();

			// if dragging, fire event
			if (_allowDrag && _indexDown > -1 && e.Button == MouseButtons.Left && SelectedIndex == _indexDown)
			{
				Point pt = new Point(e.X, e.Y);
				if (GetItemRectangle(SelectedIndex).Contains(pt))
				{
					Size dragRect = SystemInformation.DragSize;
					// Example: with a 4x4 drag size, a press at (10,5) followed by a move to
					// (10,9) gives dy=4, which starts the drag.
					if (Math.Abs(pt.X - _ptDown.X) >= dragRect.Width || Math.Abs(pt.Y - _ptDown.Y) >= dragRect.Height)
					{
						if (_indexHot != -1)
							_indexHot = -1;

						if (!isItemReadOnly)
							OnDragItem(e);
						// Returning here skips the tooltip logic and base.OnMouseMove for the drag
						// move.
						return;
					}
				}
			}
			// show reorder arrow if allowed by user
			else if (_allowDrag)
			{
				if (index == -1)
				{
					// Below the last item, the default cursor returns and the previous hot row is
					// repainted without its highlight.
					Cursor = DefaultCursor;
					if (_indexHot != -1 && _indexHot < Items.Count)
					{
						Rectangle rc = GetItemRectangle(_indexHot);
						_indexHot = -1;
						Invalidate(rc);
					}
				}
				else
				{
					// The move cursor appears only to the right of the check box, so the box area
					// keeps the normal cursor for clicking.
					Rectangle rcText = GetItemTextBounds(GetItemRectangle(index));
					if (ShowCheckBoxes)
						rcText.X = GetCheckBoxRectangle(rcText, false).Right;
					Cursor =  e.X > rcText.X && !isItemReadOnly ? MoveArrowCursor : DefaultCursor;

					if (_indexHot != index)
					{
						// When there was no hot item, the empty rectangle makes the first
						// Invalidate repaint nothing; the new hot row is always repainted.
						Rectangle rc = new Rectangle();
						if (_indexHot != -1)
							rc = GetItemRectangle(_indexHot);
						_indexHot = index;
						Invalidate(rc);
						Invalidate(GetItemRectangle(_indexHot));
					}
				}
			}

			// tool tip for clipped text
			if (index == -1)
			{
				_ti = -1;
				_toolTip.Hide(this);
			}
			else
			{
				// get text and state
				object obj = Items[index];
				string text = GetObjectString(obj);
				CheckState state = CheckState.Unchecked;

				// get text rect
				Rectangle rcItem = GetItemRectangle(index);
				// The text width is computed the same way OnDrawItem lays it out, including the
				// bold font for checked items, so the tooltip appears only when the drawn text is
				// actually clipped.
				Rectangle rcText = GetItemBounds(rcItem);
				if (ShowCheckBoxes)
				{
					state = GetObjectCheckState(obj);
					rcText.Width -= GetCheckBoxRectangle(rcText, true).Width;
				}
				else
				{
					rcText = GetItemTextBounds(rcItem);
				}
				using (Graphics g = CreateGraphics())
				{
					Size sz = TextRenderer.MeasureText(g, 
						text, 
						state == CheckState.Checked ? _boldFont : Font, 
						rcText.Size, 
						TextFormatFlags.SingleLine);
					// When the text fits, the tooltip is hidden and the method returns before
					// base.OnMouseMove.
					if (sz.Width <= rcText.Width)
					{
						_ti = -1;
						_toolTip.Hide(this);
						return;
					}
				}
				// The tooltip is shown again only when the mouse reaches a different item, so it
				// is not repositioned on every move.
				if (_ti != index)
				{
					Size sz = TextRenderer.MeasureText(text, SystemFonts.DefaultFont);
					// Placed left of the cursor by the text width and below the row, then kept
					// inside the working area of the control's screen.
					Point pt = PointToScreen(new Point(e.X - sz.Width, rcItem.Bottom + rcItem.Height / 2));
					Rectangle rcScreen = Screen.FromControl(this).WorkingArea;
					pt.X = Math.Max(pt.X, rcScreen.Left + 5);
					pt.Y = Math.Min(pt.Y, rcScreen.Bottom + 5);
					_toolTip.Show(text, this, PointToClient(pt));
					_ti = index;
				}
			}

			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// see if we have the same checkbox clicked
			if (ShowCheckBoxes && e.Button == MouseButtons.Left && SelectedIndex == _chkDown)
			{
				int index = SelectedIndex;
				if (index > -1)
				{
					// allow single clicks to toggle check state
					Point pt = new Point(e.X, e.Y);
					Rectangle rc = GetItemRectangle(index);
					if (GetCheckBoxRectangle(rc, false).Contains(pt))
						SetItemChecked(index, !GetItemChecked(index));
				}
			}
			base.OnMouseUp(e);
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			// hot item
			if (_indexHot != -1 && _indexHot < Items.Count)
			{
				Rectangle rc = GetItemRectangle(_indexHot);
				_indexHot = -1;
				Invalidate(rc);
			}
			// tool tip
			_ti = -1;
			_toolTip.Hide(this);
			base.OnMouseLeave(e);
		}

		// auto-search (by incremental key strokes)
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// The base handler runs first so that external KeyPress handlers can mark the key
			// handled before auto-search sees it.
			base.OnKeyPress(e);

			// handle timeouts
			if (DateTime.Now.Subtract(_lastKeyPress).TotalMilliseconds > AUTOSEARCH_THRESHOLD || e.KeyChar < ' ')
				_autoSearch = string.Empty;
			_lastKeyPress = DateTime.Now;

			// process key
			if (!e.Handled)
			{
				// space: toggle entire group if not auto searching
				if (e.KeyChar == ' ' && ShowCheckBoxes && SelectedItem != null && _autoSearch.Length == 0)
				{
					// Every selected item takes the opposite of the state at SelectedIndex: if
					// that item is checked, all selected items become unchecked. A space typed
					// during a search is instead appended to the search string.
					bool check = !GetItemChecked(SelectedIndex);
					foreach (int i in SelectedIndices)
						SetItemChecked(i, check);
					e.Handled = true;
					return;
				}

				// alpha-num: auto search
				if (e.KeyChar >= ' ')
				{
					// Quickly typed characters accumulate, so "ab" matches items containing "ab"
					// rather than searching for "b" alone.
					_autoSearch += e.KeyChar;
					int found = AutoSearch();
					if (found >= 0)
					{
						SelectedIndex = found;
						e.Handled = true;
					}
				}
			}
		}
		int AutoSearch()
		{
			// The search wraps from the current selection and matches the string anywhere in the
			// item text, ignoring case. With 5 items and item 3 selected, it checks 3, 4, 0, 1, 2,
			// so the current item stays selected while it still matches.
			int first = Math.Max(0, SelectedIndex);
			for (int i = 0; i < Items.Count; i++)
			{
				int index = (first + i) % (Items.Count);
				string text = GetObjectString(Items[index]);
				if (text.IndexOf(_autoSearch, StringComparison.OrdinalIgnoreCase) > -1)
					return index;
			}
			return -1;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// select previous/next checked item with ctrl+up/down
			if (ShowCheckBoxes && e.Modifiers == Keys.Control)
			{
				switch (e.KeyCode)
				{
					case Keys.Up:
						for (int i = SelectedIndex - 1; i > 0; i--)
						{
							if (GetItemChecked(i))
							{
								SelectedIndex = i;
								break;
							}
						}
						e.Handled = true;
						break;
					case Keys.Down:
						for (int i = SelectedIndex + 1; i < Items.Count - 1; i++)
						{
							if (GetItemChecked(i))
							{
								SelectedIndex = i;
								break;
							}
						}
						e.Handled = true;
						break;
				}
			}
			
			// let the base class do his thing
			base.OnKeyDown(e);
		}

		// implementation —————————————————————————————————————————————————————

		// get the check mark rectangle given a text rectangle
		Rectangle GetCheckBoxRectangle(Rectangle bounds, bool includeMargins)
		{
			// Example: a 13x13 glyph grows to 19x19 with margins, placed at the left of bounds and
			// centered vertically. Without margins it shrinks back to 13x13, offset by 3 pixels,
			// so the glyph is centered inside the margin box.
			Rectangle rc = new Rectangle(Point.Empty, GetCheckSize());
			rc.Inflate(CHECKBOX_MARGIN, CHECKBOX_MARGIN);
			rc.X = bounds.X;
			rc.Y = bounds.Y + (bounds.Height - rc.Height) / 2;
			if (!includeMargins)
				rc.Inflate(-CHECKBOX_MARGIN, -CHECKBOX_MARGIN);
			return rc;
		}

		// update item height (when font or checkbox option changes)
		void SetItemHeight()
		{
			// Example: with check boxes, a Font.Height of 15 and a 13-pixel glyph give max(15, 19)
			// = 19.
			ItemHeight = ShowCheckBoxes
				? Math.Max(Font.Height, GetCheckSize().Height + CHECKBOX_MARGIN*2)
				: Font.Height + (BorderedItems ? 6 : 2);
		}

		// get the expected size of the check box in the current theme
		static Size GetCheckSize()
		{
			// The glyph size is computed once, shared by all instances, and measured on a
			// throwaway 1x1 bitmap when visual styles are on.
			if (_chkSize.IsEmpty)
			{
				if (Application.RenderWithVisualStyles)
				{
					using (Bitmap bmp = new Bitmap(1, 1))
					{
						using (Graphics g = Graphics.FromImage(bmp))
						{
							_chkSize = CheckBoxRenderer.GetGlyphSize(g, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
						}
					}
				}
				else
				{
					_chkSize = new Size(13, 13);
				}
			}
			return _chkSize;
		}

		// draw a checkbox
		static void DrawCheckBox(Graphics g, Rectangle rc, CheckState cs)
		{
			// try themes
			if (Application.RenderWithVisualStyles)
			{
				System.Windows.Forms.VisualStyles.CheckBoxState cbs = cs == CheckState.Checked
					? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal
					: cs == CheckState.Indeterminate
						? System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal
						: System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;
				// This centers the themed glyph within the rectangle; it uses the cached _chkSize,
				// which GetCheckSize fills.
				rc.Offset((rc.Width - _chkSize.Width) / 2, (rc.Height - _chkSize.Height) / 2);
				CheckBoxRenderer.DrawCheckBox(g, rc.Location, cbs);
			}

			// use old rendering character
			else
			{
				ButtonState bs = ButtonState.Normal;
				if (cs == CheckState.Checked)
					bs = ButtonState.Checked;
				// Without visual styles, Indeterminate is drawn as an inactive box.
				if (cs == CheckState.Indeterminate)
					bs = ButtonState.Inactive;
				ControlPaint.DrawCheckBox(g, rc, bs);
			}
		}

		// get item bounds according to BorderedItems value
		Rectangle GetItemBounds(Rectangle bounds)
		{
			// Example: bounds (0,0,100,21) become (2,2,95,18), which leaves room for the frame pen
			// inside the row.
			if (!_borderedItems)
				return bounds;
			Rectangle rc = new Rectangle(bounds.Location, bounds.Size);
			rc.X += 2;
			rc.Y += 2;
			rc.Width -= 5;
			rc.Height -= 3;
			return rc;
		}

		// get item's text bounds according to BorderedItems value
		Rectangle GetItemTextBounds(Rectangle bounds)
		{
			if (!_borderedItems)
				return bounds;
			// The text area is inset further from the frame rectangle: (2,2,95,18) becomes
			// (6,4,87,14).
			Rectangle rc = GetItemBounds(bounds);
			rc.X += 4;
			rc.Width -= 8;
			rc.Y += 2;
			rc.Height -= 4;
			return rc;
		}

		// ** IC1ThemeControl
		private const string c_BackColor = "WinForms\\Editors\\BackColor";
		/// <summary>
		/// These are the theme property paths looked up in ThemeChanged.
		/// </summary>
		private const string c_ForeColor = "WinForms\\Editors\\ForeColor";
		private const string c_Font = "WinForms\\Editors\\Font";
		private const string c_BorderColor = "BaseThemeProperties\\Styles\\Clickable\\Default\\BorderColor";
		private const string c_HighlightBackground = "BaseThemeProperties\\Styles\\Highlight\\Background";
		private const string c_HighlightForeColor = "BaseThemeProperties\\Styles\\Highlight\\ForeColor";
		private const string c_HighlightBorderColor = "BaseThemeProperties\\Styles\\Highlight\\BorderColor";

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ThemeChanged(object newTheme)
		{
			C1.Win.Themes.Shared.C1ThemeProxy ct = null;
			if (newTheme != null)
			{
				// A theme object that cannot be wrapped is treated the same as no theme.
				try { ct = new C1.Win.Themes.Shared.C1ThemeProxy(newTheme); } catch { ct = null; }
			}
			if (ct == null)
			{
				// With no theme, the colors and font go back to their ambient defaults and the
				// highlight settings go back to system colors.
				try { ResetForeColor(); } catch { }
				try { ResetBackColor(); } catch { }

				try { ResetFont(); } catch { }

				_itemBorderColor = SystemColors.ControlDark;

				_highlightItemBackBrush = null;
				_highlightItemForeColor = SystemColors.HighlightText;
				_highlightItemBorderColor = SystemColors.ControlDark;
			}
			else
			{
				// Each property is set in its own try block, so one failing theme key does not
				// stop the rest from applying.
				try { BackColor = ct.GetColor(c_BackColor, SystemColors.Control); } catch { }
				try { ForeColor = ct.GetColor(c_ForeColor, SystemColors.ControlText); } catch { }
				try 
				{
					if (ct.HasValue(c_Font)) this.Font = ct.GetFont(c_Font);
					else
						ResetFont();
				}
				catch { }
				try { _itemBorderColor = ct.GetColor(c_BorderColor, SystemColors.ControlDark); } catch { }
				// A theme without this brush leaves it null, and hot rows then fall back to the
				// system hot-track color.
				try { _highlightItemBackBrush = ct.GetBrush(c_HighlightBackground, null); } catch { }
				try { _highlightItemForeColor = ct.GetColor(c_HighlightForeColor, SystemColors.HighlightText); } catch { }
				try { _highlightItemBorderColor = ct.GetColor(c_HighlightBorderColor, SystemColors.ControlDark); } catch { }
			}

			Invalidate();
		}
	}
}
