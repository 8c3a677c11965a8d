using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using C1.Util.Win;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// ListBox implementation that supports bold checked items.
	/// </summary>
    internal class C1ListBox : ListBox
	{
		/// <summary>
		/// Only VerticalCenter is set, so text is single-line, left-aligned, and OnDrawItem adds
		/// right-to-left alignment per paint.
		/// </summary>
		private TextFormatFlags _tff;
		/// <summary>
		/// Index of the item whose check box got the left mouse-down, or -1; OnMouseUp toggles only
		/// when the release lands on that same item.
		/// </summary>
		private int _chkDown;
		private bool _boldCheckedItems = true, _showCheckBoxes;
		private Font _boldFont;
		private string _autoSearch = String.Empty;
		private DateTime _lastKeyPress;
		/// <summary>
		/// Keys typed within this many milliseconds of the previous one extend the search text; a
		/// longer pause starts a new search.
		/// </summary>
		private const int AUTOSEARCH_THRESHOLD = 400; // ms
		private const int CHECKBOX_MARGIN = 3; // pixels
		/// <summary>
		/// Cached once per process and shared by all instances, since the glyph size does not
		/// depend on the control.
		/// </summary>
		private static Size _chkSize = Size.Empty;

		// implement our own CheckStates since we don't want to have to have an item collection
		private Dictionary<object, System.Windows.Forms.CheckState> _checkStates;

		// property storage
		private string[] _nullEmptyString = null; // Null;Empty

		//--------------------------------------------------------------------
		#region ** ctor

		public C1ListBox()
		{
			_tff |= TextFormatFlags.VerticalCenter;
			// Kept in step with Font by OnFontChanged so checked items are drawn bold in the
			// current face.
			_boldFont = new Font(this.Font, this.Font.Style | FontStyle.Bold);
			
			// Owner drawing with a fixed height lets SetItemHeight size every row to fit the check
			// box.
			IntegralHeight = false;
			DrawMode = DrawMode.OwnerDrawFixed;
			SetItemHeight();
		}
		#endregion
		
		//--------------------------------------------------------------------
		#region ** object model

		[DefaultValue(DrawMode.OwnerDrawFixed)]
		public new DrawMode DrawMode
		{
			get { return base.DrawMode; }
			set { base.DrawMode = value; }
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
		public bool BoldCheckedItems
		{
			get { return _boldCheckedItems; }
			set
			{
				if (value != _boldCheckedItems)
				{
					_boldCheckedItems = value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets a value indicating whether an item is checked.
		/// </summary>
		/// <param name="item">Item to query.</param>
		/// <returns>True if the item is cheked, false otherwise.</returns>
		public bool IsItemChecked(string item)
		{
			return (GetObjectCheckState(item) == CheckState.Checked);
		}
		/// <summary>
		/// Gets a value indicating whether the item at the specified index is checked.
		/// </summary>
		/// <param name="index">Index of item to query.</param>
		/// <returns>True if the item is cheked, false otherwise.</returns>
		public bool GetItemChecked(int index)
		{
			return (GetItemCheckState(index) == CheckState.Checked);
		}
		/// <summary>
		/// Sets a value indicating whether an item is checked.
		/// </summary>
		/// <param name="index">Index of item to set.</param>
		/// <param name="check">New value for the item's checked state.</param>
		public void SetItemChecked(int index, bool check)
		{
			SetItemCheckState(index, check ? CheckState.Checked : CheckState.Unchecked);
		}
		/// <summary>
		/// Gets the check state of an item at a given index.
		/// </summary>
		/// <param name="index">Index of item to query.</param>
		/// <returns>The <see cref="CheckState"/> value for the requested item.</returns>
		public CheckState GetItemCheckState(int index)
		{
			return GetObjectCheckState(Items[index]);
		}
		/// <summary>
		/// Sets the check state of an item at a given index.
		/// </summary>
		/// <param name="index">Index of item to set.</param>
		/// <param name="state">New <see cref="CheckState"/> value for the item's checked state.</param>
		public void SetItemCheckState(int index, CheckState state)
		{
			// Nothing is stored, raised or repainted when the state does not change, so handlers
			// see only real transitions.
			CheckState old = GetItemCheckState(index);
			if (state != old)
			{
				SetObjectCheckState(Items[index], state);
				var e = new C1ItemCheckEventArgs(index, old, state);
				OnItemChecked(e);
				// Only the changed row is repainted, not the whole list.
				Rectangle rc = GetItemRectangle(index);
				Invalidate(rc);
			}
		}
		/// <summary>
		/// Adds an item to the list.
		/// </summary>
		/// Adds an item at the end of the list of items.
		/// <param name="item">Item to add.</param>
		/// <param name="check">Value of the new item's check state.</param>
		public void AddItem(Object item, bool check)
		{
			int i = Items.Add(item);
			SetItemChecked(i, check);
		}
		/// <summary>
		/// Gets or sets strings used to display null or empty values.
		/// </summary>
		/// <remarks>
		/// Uses the first item in the array for <c>null</c> values,
		/// and the second for <c>string.Empty</c> values. The value
		/// may include several strings separated by semicolons.
		/// </remarks>
		public string NullEmptyString
		{
			// Round-trips through ';', so "(Null);(Empty)" becomes a two-element array and is
			// joined back the same way.
			get { return _nullEmptyString != null ? String.Join(";", _nullEmptyString) : null; }
			set { _nullEmptyString = value != null ? value.Split(';') : null; }
		}
		#endregion

		//--------------------------------------------------------------------
		#region ** events

		/// <summary>
		/// Occurs whenever an item's check state changes.
		/// </summary>
		public new event C1ItemCheckEventHandler ItemCheck;
		#endregion

		//--------------------------------------------------------------------
		#region ** overrides

		// override this to return different item text
		/// <summary>
		/// Gets the string representation of an item.
		/// </summary>
		/// <remarks>Override this method to provide different item representations.</remarks>
		/// <param name="item">Item to represent.</param>
		/// <returns>The item as a string (by default by calling Item.ToString()).</returns>
		protected virtual string GetObjectString(Object item)
		{
			return item.ToString();
		}

		// override to use an item state object (background color
		// and text color may be different for different objects
		// this is for derivers to override this to use a different
		// implementation to check states.
		/// <summary>
		/// Gets the check state of a given item.
		/// </summary>
		/// <remarks>
		///	A <see cref="C1ListBox"/> automatically stores the check state of all its objects. The
		///	derived class may supply additional data to be stored along with the check state.
		///	</remarks>
		/// <param name="item">The item whose check state is being queried.</param>
		/// <returns>The <see cref="CheckState"/> value of the requested item.</returns>
		protected virtual CheckState GetObjectCheckState(Object item)
		{
			// create collection if needed
			if (_checkStates == null)
			{
				_checkStates = new Dictionary<object, CheckState>();
			}

			// retrieve checkstate from dictionary
			CheckState cs = CheckState.Unchecked;
			// A missing key leaves cs as Unchecked, so items never set read as unchecked.
			_checkStates.TryGetValue(item, out cs);
			return cs;
		}
		/// <summary>
		/// Sets the check state of a given item.
		/// </summary>
		/// <remarks>
		///	A <see cref="C1ListBox"/> automatically stores the check state of all its objects. The
		///	derived class may supply additional data to be stored along with the check state.
		///	</remarks>
		/// <param name="item">The item whose check state is being set.</param>
		/// <param name="state">The new <see cref="CheckState"/> value of the requested item.</param>
		protected virtual void SetObjectCheckState(Object item, CheckState state)
		{
			// create collection if needed
			if (_checkStates == null)
			{
				_checkStates = new Dictionary<object, CheckState>();
			}

			// store checkstate in dictionary
			if (state != CheckState.Unchecked)
			{
				// Only non-default states are stored; unchecking removes the key, which keeps the
				// dictionary as small as the checked set.
				_checkStates[item] = state;
			}
			else if (_checkStates.ContainsKey(item))
			{
				_checkStates.Remove(item);
			}
		}
		/// <summary>
		/// Occurs when the <see cref="ItemCheck"/> event occurs.
		/// </summary>
		/// <param name="e">A <see cref="C1ItemCheckEventArgs"/> that contains the event data.</param>
		protected virtual void OnItemChecked(C1ItemCheckEventArgs e)
		{
			if (ItemCheck != null)
			{
				ItemCheck(this, e);
			}
		}

		//--------------------------------------------------------------------
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// don't draw empty space at the bottom
			if (e.Index > -1 && e.Index < Items.Count)
			{
				// get text, state
				Object item = Items[e.Index];
				string s = GetObjectString(item);
				// Line breaks are removed so multi-line values draw on the single row.
				s = s.Replace("\r", string.Empty).Replace("\n", string.Empty);
				CheckState cs = GetObjectCheckState(item);

				// if we have an empty string, replace it with one of our tags
				if (string.IsNullOrEmpty(s) && _nullEmptyString != null && _nullEmptyString.Length > 0)
				{
					// Null or DBNull uses slot 0, any other empty text slot 1; the modulo makes a
					// single-entry array serve both, e.g. Length 1 gives 1 % 1 = 0.
					int mode = item == null || item is DBNull ? 0 : 1; // alternate CheckNull and CheckEmpty
					s = _nullEmptyString[mode % _nullEmptyString.Length];
				}

				// get text formatting
				var tff = _tff;
				if (RightToLeft == RightToLeft.Yes)
				{
					tff |= TextFormatFlags.RightToLeft | TextFormatFlags.Right;
				}

				e.DrawBackground();
				if (ShowCheckBoxes)
				{
					Rectangle rc = GetCheckBoxRectangle(e.Bounds, true);
					DrawCheckBox(e.Graphics, rc, cs);

					Rectangle rcText = e.Bounds;
					// The check box column, margins included, is taken off the text area; under
					// right-to-left it stays on the right, so X is moved only for left-to-right.
					rcText.Width -= rc.Width;
					if (RightToLeft == RightToLeft.No)
					{
						rcText.X += rc.Width;
					}

					Font f = (cs == CheckState.Checked && _boldCheckedItems) ? _boldFont : this.Font;
					TextRenderer.DrawText(e.Graphics, s, f, rcText, e.ForeColor, tff);
				}
				else
				{
					TextRenderer.DrawText(e.Graphics, s, this.Font, e.Bounds, e.ForeColor, tff);
				}
			}
		}
		protected override void OnFontChanged(EventArgs e)
		{
			SetItemHeight();
			// Height is recomputed before the bold font is rebuilt and before the base handler
			// runs.
			_boldFont = new Font(this.Font, this.Font.Style | FontStyle.Bold);
			base.OnFontChanged(e);
		}

		//--------------------------------------------------------------------
		protected override void OnMouseDown(MouseEventArgs e)
		{
			_chkDown = -1;
			// Uses the selection from before base.OnMouseDown, so only a click on the
			// already-selected row's check box is armed.
			int i = this.SelectedIndex;
			if (i > -1 && ShowCheckBoxes && e.Button == MouseButtons.Left)
			{
				Rectangle rc = GetItemRectangle(i);
				// Margins are excluded so only the glyph counts as a hit, and the horizontal
				// scroll offset is applied to match what is on screen.
				if (GetCheckBoxRectangle(rc, false, true).Contains(e.X, e.Y))
				{
					_chkDown = i;
				}
			}
			base.OnMouseDown(e);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// get index, make sure we're on the checkbox it clicked down
			if (ShowCheckBoxes && e.Button == MouseButtons.Left && this.SelectedIndex == _chkDown)
			{
				int i = this.SelectedIndex;
				if (i > -1)
				{
					Point pt = new Point(e.X, e.Y);
					Rectangle rc = GetItemRectangle(i);
					if (GetCheckBoxRectangle(rc, false, true).Contains(pt))
					{
						SetItemChecked(i, !GetItemChecked(i));
					}
				}
			}
			base.OnMouseUp(e);
		}

		//--------------------------------------------------------------------
		// autosearch
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// The base handler runs first, so a subscriber that sets Handled stops both toggling
			// and searching.
			base.OnKeyPress(e);

			// clear the autosearch string if it's been a while
			if (DateTime.Now.Subtract(_lastKeyPress).TotalMilliseconds > AUTOSEARCH_THRESHOLD || e.KeyChar < ' ')
			{
				_autoSearch = String.Empty;
			}
			_lastKeyPress = DateTime.Now;

			// process key press event
			if (!e.Handled)
			{
				// space sets check states
				if (e.KeyChar == ' ' && ShowCheckBoxes && this.SelectedItem != null && _autoSearch.Length == 0)
				{
					bool chk = !GetItemChecked(this.SelectedIndex);
					foreach (int i in this.SelectedIndices)
					{
						SetItemChecked(i, chk);
					}
					e.Handled = true;
					return;
				}

				// edit and search
				if (e.KeyChar >= ' ')
				{
					// append character to find string
					_autoSearch += e.KeyChar;
					int i = AutoSearch();
					if (i >= 0)
					{
						this.SelectedIndex = i;
						e.Handled = true;
					}
				}
			}
		}
		// use search string to find next item in window, starting at SelectedIndex
		private int AutoSearch()
		{
			// The search starts at the current item so repeated typing refines the match in place,
			// wrapping past the end; an empty list returns -1.
			int i0 = Math.Max(0, this.SelectedIndex);
			for (int i = 0; i < Items.Count; i++)
			{
				int ii = ((i0 + i) % Items.Count);
				// Matches anywhere in the item text, ignoring case, using ToString rather than
				// GetObjectString.
				if (Items[ii].ToString().IndexOf(_autoSearch, StringComparison.OrdinalIgnoreCase) > -1)
					return ii;
			}
			return -1;
		}

		//--------------------------------------------------------------------
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// handle CTRL+UP/DOWN to skip unchecked items
			if (ShowCheckBoxes && e.Modifiers == Keys.Control)
			{
				switch (e.KeyCode)
				{
					case Keys.Up:
						// Ctrl+Up and Ctrl+Down jump to the nearest checked item; with none in
						// that direction the selection stays but the key is still handled.
						for (int i = this.SelectedIndex - 1; i >= 0; i--)
						{
							if (GetItemChecked(i))
							{
								this.SelectedIndex = i;
								break;
							}
						}
						e.Handled = true;
						break;
					case Keys.Down:
						for (int i = this.SelectedIndex + 1; i < Items.Count; i++)
						{
							if (GetItemChecked(i))
							{
								this.SelectedIndex = i;
								break;
							}
						}
						e.Handled = true;
						break;
				}
			}

			// do the base thing
			base.OnKeyDown(e);
		}
		#endregion

		//--------------------------------------------------------------------
		#region ** helpers

		// get the check box rectangle given a bounding box
		internal Rectangle GetCheckBoxRectangle(Rectangle bounds, bool includeMargins, bool considerHorizontalScrollBarPosition = false)
		{
			Rectangle rc = new Rectangle(Point.Empty, GetCheckSize());
			// The rectangle grows by CHECKBOX_MARGIN on each side, e.g. a 13x13 glyph gives 19x19,
			// and is shrunk back when includeMargins is false.
			rc.Inflate(CHECKBOX_MARGIN, CHECKBOX_MARGIN);

			// align on left
			rc.X = bounds.X;

			// adjust left for horizontal scrollbar position
			if (considerHorizontalScrollBarPosition && IsHandleCreated)
			{
				var si = Win32.GetScrollPositionMinimumMaximum(this.Handle, (uint)Orientation.Horizontal);
				double b = Convert.ToDouble(bounds.Width);
				double i = Convert.ToDouble(si.nPos);
				double i0 = Convert.ToDouble(si.nMin);
				double i1 = Convert.ToDouble(si.nMax);
				// Converts the scroll position to pixels in proportion to the item width; if nMax
				// equals nMin and nPos is 0 the result is NaN and no shift is made.
				double d = (b / (i1 - i0)) * i;
				if (!Double.IsNaN(d))
				{
					rc.X -= Convert.ToInt32(d);
				}
			}
			// align on right
			if (RightToLeft == RightToLeft.Yes)
			{
				rc.X += bounds.Width - rc.Width;
			}

			// align vertically
			rc.Y = bounds.Y + (bounds.Height - rc.Height) / 2;

			// exclude margins if requested
			if (!includeMargins)
			{
				rc.Inflate(-CHECKBOX_MARGIN, -CHECKBOX_MARGIN);
			}

			// done
			return rc;
		}

		//--------------------------------------------------------------------
		// set item height based on font, checkboxes
		private void SetItemHeight()
		{
			// With check boxes a row is at least glyph plus both margins, e.g. 13 + 6 = 19 pixels;
			// without them it is font height plus 2.
			ItemHeight = ShowCheckBoxes ? Math.Max(this.Font.Height, GetCheckSize().Height + CHECKBOX_MARGIN * 2) : (this.Font.Height + 2);
		}

		//--------------------------------------------------------------------
		// Gets the standard (without visual styles) size of a check box control.
		private static Size GetCheckSize()
		{
			if (_chkSize == Size.Empty)
			{
				if (Application.RenderWithVisualStyles)
				{
					using (Bitmap bmp = new Bitmap(1, 1))
					using (Graphics g = Graphics.FromImage(bmp))
					{
						// Measured with a scratch 1x1 bitmap because no control Graphics is needed
						// for the glyph size.
						_chkSize = CheckBoxRenderer.GetGlyphSize(g, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
					}
				}
				else
				{
					// Fixed size used when visual styles are off.
					_chkSize = new Size(13, 13);
				}
			}
			return _chkSize;
		}
		// Draws a check box control.
		private static void DrawCheckBox(Graphics g, Rectangle rc, CheckState cs)
		{
			if (Application.RenderWithVisualStyles)
			{
				var checkBoxState
					= cs == CheckState.Checked
						? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal
						: cs == CheckState.Unchecked
							? System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal
							: System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal;
				// Visual-style glyphs are drawn at their natural size, so they are centred inside
				// rc; the classic path scales to fill rc.
				rc.Offset((rc.Width - _chkSize.Width) / 2, (rc.Height - _chkSize.Height) / 2);
				CheckBoxRenderer.DrawCheckBox(g, rc.Location, checkBoxState);
			}
			else
			{
				ButtonState buttonState = ButtonState.Normal;
				if (cs == CheckState.Checked)
				{
					buttonState = ButtonState.Checked;
				}
				if (cs == CheckState.Indeterminate)
				{
					// Indeterminate maps to the inactive look, as ButtonState has no mixed state.
					buttonState = ButtonState.Inactive;
				}
				ControlPaint.DrawCheckBox(g, rc, buttonState);
			}
		}
		#endregion
	}
}
