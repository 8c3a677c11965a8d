/*
 * Draws an owner-drawn list whose items can each show a check box, and keeps each item's check
 * state in a dictionary keyed by the item object. The user can toggle a state by clicking the box
 * or pressing space. Every change goes through SetItemCheckState, which stores the state through
 * the overridable SetObjectCheckState, raises ItemCheck and repaints only that item. Typed
 * characters build a search string that restarts after a 400 ms pause or a control character, and
 * the first item from the current selection onward that contains it is selected. Item height and
 * the bold font are rebuilt when the font or check box visibility changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.TrueDBGrid
{
	// List box used in filtering UI

	internal class C1ListBox : ListBox
	{
		#region  Fields

		/// <summary>
		/// Holds only states other than Unchecked, because a missing key reads as Unchecked. The
		/// accessors create it lazily and AddItems replaces it.
		/// </summary>
		private Dictionary<object, CheckState> _checkStates;
		private StringFormat _fmt;
		/// <summary>
		/// Index of the item whose check box got the left mouse-down, or -1. OnMouseUp toggles only
		/// when the release happens on that same selected item.
		/// </summary>
		private int _chkDown;
		private bool _boldCheckedItems = true;
		private bool _showCheckBoxes;
		private Font _boldFont;
		/// <summary>
		/// Time of the previous key press. It is compared with AUTOSEARCH_THRESHOLD to decide
		/// whether a new character extends _autoSearch or starts it again.
		/// </summary>
		private DateTime _lastKeyPress;
		private string _autoSearch = string.Empty;

		private bool _isDisposed;

		private const int AUTOSEARCH_THRESHOLD = 400;
		/// <summary>
		/// Padding added on each side of the check glyph. A 13x13 glyph becomes a 19x19 box.
		/// </summary>
		private const int CHECKBOX_MARGIN = 3;

		#endregion

		#region Initialization

		public C1ListBox()
		{
			_fmt = new StringFormat();
			_fmt.LineAlignment = StringAlignment.Center;
			_fmt.FormatFlags |= StringFormatFlags.NoWrap;
			// Built from the current Font. OnFontChanged disposes it and builds it again so it
			// follows font changes.
			_boldFont = new Font(Font, FontStyle.Bold);
			IntegralHeight = false;
			// Fixed owner draw sends all painting through OnDrawItem and gives every item the same
			// ItemHeight.
			DrawMode = DrawMode.OwnerDrawFixed;
			SetItemHeight();
		}

		protected override void Dispose(bool disposing)
		{
			if (!this._isDisposed)
			{
				if (disposing)
				{
					this._boldFont.Dispose();
					this._isDisposed = true;
				}
				base.Dispose(disposing);
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Re-declared so the designer default matches the OwnerDrawFixed mode set in the
		/// constructor.
		/// </summary>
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
					// Row height depends on whether the glyph is shown, so it is recalculated
					// before the repaint.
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

		#endregion

		#region Checked items

		/// <summary>
		/// Looks the string up as a dictionary key, so it matches any stored item that compares
		/// equal to it under Equals.
		/// </summary>
		public bool IsItemChecked(string item)
		{
			return (GetObjectCheckState(item) == CheckState.Checked);
		}

		public bool GetItemChecked(int index)
		{
			return (GetItemCheckState(index) == CheckState.Checked);
		}

		public void SetItemChecked(int index, bool check)
		{
			SetItemCheckState(index, check ? CheckState.Checked : CheckState.Unchecked);
		}

		public CheckState GetItemCheckState(int index)
		{
			return GetObjectCheckState(Items[index]);
		}

		/// <summary>
		/// A call that does not change the state raises no event and causes no repaint. Otherwise
		/// the state is stored before ItemCheck is raised, so handlers already read the new state.
		/// </summary>
		public void SetItemCheckState(int index, CheckState state)
		{
			var oldValue = GetItemCheckState(index);
			if (state != oldValue)
			{
				SetObjectCheckState(Items[index], state);
				var e = new C1ItemCheckEventArgs(index, oldValue, state);
				OnItemChecked(e);
				var rc = GetItemRectangle(index);
				Invalidate(rc);                                                     //invalidate only bounds of the item
			}
		}

		/// <summary>
		/// Adds the keys of <paramref name="items"/> to the list and checks those whose value is true.
		/// </summary>
		/// <param name="items"></param>
		public void AddItems(Dictionary<string, bool> items)
		{
			string[] _items;
			// Replacing the dictionary drops every earlier check state, while items already in the
			// list stay in it.
			_checkStates = new Dictionary<object, CheckState>();
			
			
			// The keys are copied once so adding and flag lookup use the same order. Items[i]
			// pairs with _items[i] when the list starts empty.
			_items = items.Keys.ToArray();
			Items.AddRange(_items);
			for (int i = 0; i < items.Count; i++)
			{
				if (items[_items[i]])
				{
					_checkStates[Items[i]] = CheckState.Checked;
				}
			}
			Invalidate();
		}

		#endregion

		#region Object model to override in derived classes

		public event C1ItemCheckEventHandler ItemCheck;

		/// <summary>
		/// Text used for drawing. Auto-search calls ToString directly instead.
		/// </summary>
		protected virtual string GetObjectString(object item)
		{
			return item.ToString();
		}

		protected virtual CheckState GetObjectCheckState(object item)
		{
			if (_checkStates == null)
			{
				_checkStates = new Dictionary<object, CheckState>();
			}
			CheckState state = CheckState.Unchecked;
			// When the key is absent, TryGetValue leaves default(CheckState), which is Unchecked.
			_checkStates.TryGetValue(item, out state);
			return state;
		}

		protected virtual void SetObjectCheckState(object item, CheckState state)
		{
			if (_checkStates == null)
			{
				_checkStates = new Dictionary<object, CheckState>();
			}
			// Unchecked removes the key instead of storing it, so the dictionary keeps only
			// non-default states.
			if (state == CheckState.Unchecked)
			{
				if (_checkStates.ContainsKey(item))
				{
					_checkStates.Remove(item);
				}
			}
			else
				_checkStates[item] = state;
		}

		#endregion

		#region Overrides

		protected virtual void OnItemChecked(C1ItemCheckEventArgs e)
		{
			if (ItemCheck != null)
			{
				ItemCheck(this, e);
			}
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// Skips the -1 index that owner drawing passes when there is no item to draw, and any
			// index outside the list.
			if (e.Index > -1 && e.Index < Items.Count)
			{
				var item = Items[e.Index];
				var str = GetObjectString(item);
				var cs = GetObjectCheckState(item);
				using (var br = new SolidBrush(e.ForeColor))
				{
					e.DrawBackground();
					if (ShowCheckBoxes)
					{
						// The padded rectangle is used so the text starts after the glyph and both
						// margins.
						var rc = GetCheckBoxRectangle(e.Bounds, true);
						DrawCheckBox(e.Graphics, rc, cs);

						//adjust bounds for text
						var bounds = e.Bounds;
						bounds.X += rc.Width;
						bounds.Width -= rc.Width;

						//draw text
						var font = cs == CheckState.Checked && _boldCheckedItems ? _boldFont : this.Font;
						e.Graphics.DrawString(str, font, br, bounds, this._fmt);
					}
					else
					{
						e.Graphics.DrawString(str, Font, br, e.Bounds, _fmt);
					}
				}
			}
		}

		protected override void OnFontChanged(EventArgs e)
		{
			// Height is set first because it reads Font.Height of the new font.
			SetItemHeight();

			_boldFont?.Dispose();

			_boldFont = new Font(Font, FontStyle.Bold);
			base.OnFontChanged(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Reset on every press so a press outside a check box can never lead to a toggle on
			// release.
			_chkDown = -1;
			int i = SelectedIndex;
			if (i > -1 && ShowCheckBoxes && e.Button == MouseButtons.Left)
			{
				var rc = GetItemRectangle(i);
				// Hit-tests the glyph-sized box of the selected item only, without margins.
				if (GetCheckBoxRectangle(rc, false).Contains(e.X, e.Y))
				{
					_chkDown = i;
				}
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// The release must happen on the same item whose box got the press; an unmatched press
			// leaves _chkDown at -1.
			if (ShowCheckBoxes && e.Button == MouseButtons.Left && SelectedIndex == _chkDown)
			{
				var i = SelectedIndex;                                  //we need previous value
				if (i > -1)
				{
					var pt = new Point(e.X, e.Y);
					var rc = GetItemRectangle(i);
					if (GetCheckBoxRectangle(rc, false).Contains(pt))
					{                            //toggle check state
						// Indeterminate counts as not checked, so it becomes Checked.
						SetItemChecked(i, !GetItemChecked(i));
					}
				}
			}
			base.OnMouseUp(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// The base class runs first so KeyPress handlers can set Handled and stop the toggling
			// and search below.
			base.OnKeyPress(e);

			// update auto-search string
			if (DateTime.Now.Subtract(_lastKeyPress).TotalMilliseconds > AUTOSEARCH_THRESHOLD || e.KeyChar < 0x20)
			{
				_autoSearch = String.Empty;
			}
			_lastKeyPress = DateTime.Now;

			// Let base class process
			if (!e.Handled)
			{
				//process space to toggle items
				if (e.KeyChar == ' ' && ShowCheckBoxes && SelectedItem != null && _autoSearch.Length == 0)
				{
					// The new state comes from the focused item and is applied to every selected
					// item, so a mixed selection ends up uniform.
					var s = !GetItemChecked(SelectedIndex);
					foreach (int n in SelectedIndices)
					{
						SetItemChecked(n, s);
					}
					e.Handled = true;

					return;
				}

				// search-as-you-type
				if (e.KeyChar >= 0x20)
				{
					_autoSearch += e.KeyChar;
					int index = AutoSearch();
					// When nothing matches, the key stays unhandled and the character stays in the
					// search text.
					if (index >= 0)
					{
						SelectedIndex = index;
						e.Handled = true;
					}
				}
			}
		}

		/// <summary>
		/// Scans each item once, starting at the selection and wrapping around, looking for a
		/// case-insensitive substring match. With 5 items and SelectedIndex 3, the order is 3, 4,
		/// 0, 1, 2. It returns -1 when there is no match.
		/// </summary>
		private int AutoSearch()
		{
			int start = Math.Max(0, SelectedIndex);
			for (int i = 0; i < Items.Count; i++)
			{
				int j = (start + i) % Items.Count;
				if (Items[j].ToString().IndexOf(_autoSearch, StringComparison.OrdinalIgnoreCase) > -1)
				{
					return j;
				}
			}
			return -1;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// this seems to solve the .NET issue where the ctrl-up/down
			// combinations create multiple selections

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

			// let the control do its thing
			base.OnKeyDown(e);
		}

		#endregion

		#region Static implementation

		/// <summary>
		/// Glyph size shared by all instances. Size.Empty means it has not been measured yet.
		/// </summary>
		private static Size _chkSize = Size.Empty;

		private Rectangle GetCheckBoxRectangle(Rectangle bounds, bool includeMargins)
		{
			// The glyph plus margins is placed at the left of bounds and centred vertically. For
			// bounds 20 high and a 13x13 glyph, the box is 19 high at Y offset (20-19)/2 = 0.
			// Removing the margins then gives the 13x13 hit area at offset 3.
			var rc = new Rectangle(Point.Empty, GetCheckSize());
			rc.Inflate(CHECKBOX_MARGIN, CHECKBOX_MARGIN);
			rc.X = bounds.X;
			rc.Y = bounds.Y + (bounds.Height - rc.Height) / 2;
			if (!includeMargins)
			{
				rc.Inflate(-CHECKBOX_MARGIN, -CHECKBOX_MARGIN);
			}
			return rc;
		}

		private void SetItemHeight()
		{
			// With check boxes the height is the larger of the font height and the padded glyph: a
			// 13 glyph gives 19, so a 15-pixel font still yields 19. Without check boxes the
			// height is the font height plus 2.
			ItemHeight = ShowCheckBoxes ? Math.Max(Font.Height, GetCheckSize().Height + 2 * CHECKBOX_MARGIN) : Font.Height + 2;
		}

		private static Size GetCheckSize()
		{
			if (_chkSize.IsEmpty)
			{
				// With visual styles the glyph is measured on a Graphics taken from a 1x1 bitmap.
				// Without them a fixed 13x13 size is used.
				if (Application.RenderWithVisualStyles)
				{
					using (var b = new Bitmap(1, 1))
					{
						using (var g = Graphics.FromImage(b))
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

		private static void DrawCheckBox(Graphics g, Rectangle rc, CheckState cs)
		{
			if (Application.RenderWithVisualStyles)
			{
				var state = cs == CheckState.Checked
					? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal
					: (cs == CheckState.Unchecked ? System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal);

				// CheckBoxRenderer draws the glyph at its natural size from a location, so the
				// glyph is centred inside the padded box using the cached size.
				rc.Offset((rc.Width - _chkSize.Width) / 2, (rc.Height - _chkSize.Height) / 2);
				CheckBoxRenderer.DrawCheckBox(g, rc.Location, state);
			}
			else
			{
				// Classic drawing shows Indeterminate as an inactive button state.
				var state = ButtonState.Normal;
				if (cs == CheckState.Checked)
				{
					state = ButtonState.Checked;
				}
				if (cs == CheckState.Indeterminate)
				{
					state = ButtonState.Inactive;
				}
				ControlPaint.DrawCheckBox(g, rc, state);
			}
		}

		#endregion
	}

	/// <summary>
	/// Event data for ItemCheck: the item index and its state before and after the change.
	/// </summary>
	internal class C1ItemCheckEventArgs : EventArgs
	{
		public readonly CheckState CurrentValue;
		public readonly CheckState NewValue;
		public readonly int Index;

		public C1ItemCheckEventArgs(int index, CheckState currentValue, CheckState newValue)
		{
			Index = index;
			CurrentValue = currentValue;
			NewValue = newValue;
		}
	}
}
