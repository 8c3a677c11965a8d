using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;

#pragma warning disable 1591

namespace C1.Win.FlexGrid
{
	#region ** GridEditorComboBox

	[EditorBrowsable(EditorBrowsableState.Never), System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
	internal class GridEditorComboBox : C1.Win.FlexGrid.Util.BaseControls.MaskedComboBox, IEmbeddedEditor
	{
        private const int c_maxDropDownHeight = 500;
        private const int c_dropDownVerticalBorder = 2;
        internal C1FlexGridBase _view;
		internal int _row, _col, _initializing;
		internal bool _wasDown, _keyDownFinish;
		private int[] _colWidths;
		internal IDictionary _map, _reverseMap;
		internal Type _enumType;
		internal bool _composingIme;

        bool _useCompatibleTextRendering;

        int _itemsTotalHeight;

		// In some .Net versions, KeyDown handler does not receive Left
		// and Right arrow keys, so we need to track the selection status with other events and to keep
		// track of the left and the right side of the cursor.
		private static bool _dotNet10;
		private static bool _atEnd, _atStart;
		private static string _buf;
		private static long _lastCharTicks;

		static GridEditorComboBox()
		{
			_dotNet10 = false;
			_atEnd = false;
			_atStart = false;
			_buf = string.Empty;
			_lastCharTicks = 0;

			Version netV1 = new Version(1, 0, 3705, 6018);
			_dotNet10 = Environment.Version < netV1;
		}

		internal GridEditorComboBox(C1FlexGridBase view)
		{
			_view = view;
		}
		
		#region ** IEmbeddedEditor methods
		void IEmbeddedEditor.Initialize(object value, IDictionary atts)
		{
			this.Initialize(value, atts);
		}
		object IEmbeddedEditor.GetValue()
		{
			return GetContent(SelectedIndex);
		}
		bool IEmbeddedEditor.IsValueValid()
		{
			return IsValid();
		}
		void IEmbeddedEditor.UpdateBounds(Rectangle rc)
		{
			UpdateBounds(rc);	
		}
		bool IEmbeddedEditor.HandleFinishEdit(KeyEventArgs e)
		{
			_keyDownFinish = KeyDownFinishEdit(this, e);
			return _keyDownFinish;
		}
		void IEmbeddedEditor.SetFormat(string format)
		{ }
		UITypeEditorEditStyle IEmbeddedEditor.GetEditStyle()
		{
			return UITypeEditorEditStyle.DropDown;
		}
		#endregion

		#region ** private stuff
		internal static bool KeyDownFinishEdit(ComboBox ctl, KeyEventArgs e)
		{
			bool dropDownList = ctl.DropDownStyle == ComboBoxStyle.DropDownList;
			int selStart = ctl.SelectionStart;
			int selLength = ctl.SelectionLength;

			// handle right-to-left
			Keys keyCode = e.KeyCode;
			if (ctl.RightToLeft == RightToLeft.Yes)
			{
				switch (keyCode)
				{
					case Keys.Right: keyCode = Keys.Left; break;
					case Keys.Left: keyCode = Keys.Right; break;
				}
			}

			switch (keyCode)
			{
				case Keys.Tab:
				case Keys.Next:
				case Keys.Prior:
					return true;

				case Keys.Enter:
					// Enter with Ctrl, Shift or Alt does not finish the edit.
					return e.Modifiers == Keys.None;

				case Keys.Escape:
					// Marked handled so the control does not act on Escape itself.
					e.Handled = true;
					return true;

				case Keys.Left:
					// In a drop-down list there is no caret to move, so Left and Right always
					// leave the cell.
					if (dropDownList) // [59582]
						return true;
					// Left leaves the cell only when the caret sits at the start with nothing
					// selected; otherwise it moves the caret. On the older runtime the tracked
					// _atStart state is used because the live selection is unreliable there.
					if (selStart == 0 && selLength == 0)
						if (!_dotNet10 || GridEditorComboBox._atStart)
							return true;
					break;

				case Keys.Right:
					if (dropDownList) // [59582]
						return true;
					if (selStart >= ctl.Text.Length && selLength == 0)
						if (!_dotNet10 || GridEditorComboBox._atEnd)
							return true;
					break;
			}

			// Refreshes the tracked caret state after every key that did not finish editing.
			SelectionChanged(ctl);
			return false;
		}
		private static void SelectionChanged(ComboBox ctl)
		{
			_atStart = ctl.SelectionLength == 0 &&
				ctl.SelectionStart == 0;
			_atEnd = ctl.SelectionLength == 0 &&
				ctl.SelectionStart >= ctl.Text.Length;
		}

        internal bool UseCompatibleTextRendering
        {
            get
            {
                return _useCompatibleTextRendering;
            }
            set
            {
                if (_useCompatibleTextRendering != value)
                {
                    _useCompatibleTextRendering = value;
					_colWidths = CalculateColWidths();
				}
			}
        }

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			// In a non-editable list the text follows the selected item, so TextChanged is raised
			// by hand.
			if (!IsCombo)
				base.OnTextChanged(e);
		}
		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			_view.OnComboDropDown(new RowColEventArgs(_row, _col));
			_wasDown = true;
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e); 
			// Reports close-up once when the list was open and has since closed without a commit,
			// for example when it is dismissed.
			if (Visible && _wasDown && !DroppedDown && !IsUpdating())
			{
				_wasDown = false;
				RowColEventArgs ce = new RowColEventArgs(_row, _col);
				_view.OnComboCloseUp(ce);
			}
		}
		protected override void OnSelectionChangeCommitted(EventArgs e)
		{
			base.OnSelectionChangeCommitted(e);
			if (!IsCombo)
				base.OnTextChanged(e);
			// Committing a pick from the open list closes it and finishes the edit. This is
			// skipped during Initialize, when a key has already finished the edit, or while an IME
			// is composing.
			if (Visible && _wasDown && !IsUpdating() && !_keyDownFinish && !_composingIme)
			{
				// update Text in case user uses arrow keys
				if (IsCombo && this.SelectedItem != null)
					this.Text = this.SelectedItem.ToString();

				_wasDown = false;
				RowColEventArgs ce = new RowColEventArgs(_row, _col);
				_view.OnComboCloseUp(ce);
				_view.FinishEditing();
			}
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			GridEditorComboBox.SelectionChanged(this);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			GridEditorComboBox.SelectionChanged(this);
		}
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			// if already handled, exit
			if (e.Handled)
				return;

			// auto-search
			if (_view.GetEditOption(EditFlags.AutoSearch))
				e.Handled = this.AutoSearch(e.KeyChar);
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			if (e.Index >= 0)
			{
				string s = Items[e.Index].ToString();
				Size sz = MeasureItemWithText(s);
				e.ItemWidth = sz.Width;
				e.ItemHeight = sz.Height;
			}
			base.OnMeasureItem(e);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// we also get here while closing the drop-down, so remember the state
			// here; OnMouseMove checks it to tell whether we're still dropped down.
			_wasDown = DroppedDown;

			// validate
			if (e.Index < 0 || !_view.IsCellValid(_row, _col))
				return;

			// get style
			Util.Styles.Style style = _view.GetCellStyleDisplay(_row, _col)._style;
			if ((e.State & DrawItemState.Selected) != 0)
				style = _view.GridModel.GetStyle(CellStyleEnum.Highlight).SetParent(style, false);

            System.Drawing.Brush back = (System.Drawing.Brush)style.GetAttribute("BackColor");
            e.Graphics.FillRectangle(back, e.Bounds);
            // [61045] - DrawBackground will not cover transparent colorful background, so use other solution in this case.
            if (back is System.Drawing.SolidBrush && ((System.Drawing.SolidBrush)back).Color == System.Drawing.Color.Transparent)
                e.DrawBackground();

			// get image
			object key = GetContent(e.Index);
			Image img = null;
			IDictionary imageMap = _view.GridModel.GetCellImageMap(_row, _col);
			if (imageMap != null && key != null && key != DBNull.Value)
				img = (Image)imageMap[key];

			// render content
			Graphics gr = e.Graphics;
			Rectangle r = e.Bounds;
			IC1MultiColumnDictionary mcMap = _map as IC1MultiColumnDictionary;
			if (mcMap != null)
			{
				// split into columns
				if ((e.State & DrawItemState.ComboBoxEdit) != 0)
				{
					string value = mcMap.GetDisplayValue(key);
					style.RenderContent(e.Graphics, r, value, img);
				}
				else
				{
					string[] items = ((MultiColumnItem)Items[e.Index]).Items;
					for (int i = 0; i < items.Length; i++)
					{
						// Draws a separator before each column but the first. The image goes only
						// in the first column, so img is cleared after the first pass.
						if (i > 0) gr.DrawLine(Pens.LightGray, r.X, r.Top, r.X, r.Bottom);
						r.X += 2;
						// _colWidths holds one entry per column, sized by CalculateColWidths, and
						// must be rebuilt whenever the items or fonts change.
						r.Width = _colWidths[i];
						style.RenderContent(gr, r, items[i], img);
						r.X += r.Width;
						img = null;
					}
				}
			}
			else
			{
				if ((e.State & DrawItemState.ComboBoxEdit) == 0)
				{
					r.X += 2; r.Width -= 2;
				}
				style.RenderContent(e.Graphics, r, Items[e.Index].ToString(), img);
			}

			// render focus rect
			if ((e.State & DrawItemState.Focus) != 0)
			{
				ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);
			}

			// bubble up
			base.OnDrawItem(e);
		}
		protected override void OnLeave(EventArgs e)
		{
			// behave like MultiCombo (mouse ouside closes combo)
			if (_wasDown)
			{
				_wasDown = false;
				RowColEventArgs ce = new RowColEventArgs(_row, _col);
				_view.OnComboCloseUp(ce);
			}

			// validate
			if (!this.IsCombo && SelectedIndex < 0 && _initializing == 0)
			{
				_view.FinishEditing(true);
				return;
			}

			// clear string buffer [29470]
			_buf = string.Empty;

			// bubble up
			base.OnLeave(e);
		}
		protected override bool IsInputKey(Keys keyData)
		{
			// Takes every key, so Tab, arrows and Enter reach OnKeyDown and KeyDownFinishEdit
			// instead of moving the focus.
			return true;
		}
		#endregion

		#region ** auto-search support
		private bool AutoSearch(char chr)
		{
			if (_view.GetEditOption(EditFlags.AutoSearch))
			{
				if (DropDownStyle == ComboBoxStyle.DropDown)
					return AutoSearchCombo(chr);
				if (DropDownStyle == ComboBoxStyle.DropDownList)
					return AutoSearchList(chr);
			}
			return false;
		}

		// auto search for combo boxes (code adapted from MultiCombo FindStringMC)
		private bool AutoSearchCombo(char chr)
		{
			if (chr < 0x20) // ignore escape and such
				return false;

			string s = this.Text;
			if (!_dotNet10)
				s = s.Substring(0, SelectionStart) + chr.ToString(); // we call before setting the selection
			if (s.Length == 0)
				s = chr.ToString();

			int index = FindString(s);
			if (index < 0)
				return false;

			SelectedIndex = index;
			// Selects from the end of the typed prefix to the end of the text, so the
			// auto-completed tail is highlighted and the next key overwrites it.
			Select(s.Length, 32000);
			return true;
		}
		// auto search for list boxes/drop-down (different behavior)
		private bool AutoSearchList(char chr)
		{
			if (AutoSearchListBuffer(chr))
				return true;

			// A failed match drops the buffer so the next key starts a new search instead of
			// extending a prefix that cannot match.
			_buf = string.Empty;
			return false;
		}
		private bool AutoSearchListBuffer(char chr)
		{
			if (chr < 0x20) // ignore escape and such
				return false;

			// appending chars to the buffer does nothing
			// unless we don't see chars for a while
			long ticks = DateTime.Now.Ticks;
			if (_buf.Length > 0)
			{
				long delta = ticks - _lastCharTicks;
				// AutoSearchDelay is read as seconds and turned into DateTime ticks of 100 ns
				// each. Example: 0.5 becomes 0.5 * 1000 * 10000 = 5,000,000 ticks.
				long deltaRef = (long)(_view.AutoSearchDelay * 1000.0 * 10000.0);
				if (delta > deltaRef)
					_buf = string.Empty;
			}
			_buf += chr.ToString();
			_lastCharTicks = ticks;

			// first try to match results starting with the current selection (characters first)
			int index = -1;
			int selIndex = this.SelectedIndex;
			// With more than one buffered character the search starts at the selected item itself
			// (FindString searches after the given index), so typing more of its text keeps it
			// selected instead of jumping to the next match.
			if (_buf.Length > 1 && selIndex > -1)
				index = FindString(_buf, selIndex - 1);

			// then below the selected item (so it scroll down if necessary)
			if (index < 0 && selIndex > -1 && selIndex < this.Items.Count - 1)
				index = FindString(_buf, selIndex);

			// if nothing was found below, then find from the beginning
			if (index < 0)
				index = FindString(_buf);

			// bail out if nothing found
			if (index < 0)
				return false;

			// accept matching value
			SelectedIndex = index;
			return true;
		}
		#endregion

		#region ** Initialize, UpdateBounds, PopulateList

		void Initialize(object value, IDictionary atts)
		{
			// suspend events
			_initializing++;
			_wasDown = false;
			_atStart = _atEnd = false;
			_keyDownFinish = false;
			this._composingIme = false;

			// initialize cell info
			_row = _view._editHandler.Row;
			_col = _view._editHandler.Col;

			// set edit style
			this.Font = (Font)C1EmbeddedEditor.GetAttribute(atts, "Font", Parent != null ? Parent.Font : Font);
			this.BackColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "BackColor", Parent.BackColor);
			this.ForeColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "ForeColor", Parent.ForeColor);

			// mask support
			this.Mask = (string)C1EmbeddedEditor.GetAttribute(atts, "EditMask", null);

			// populate (no drawing here)
			this.DrawMode = DrawMode.Normal;
			this.UseCompatibleTextRendering = _view.UseCompatibleTextRendering;
			this.BeginUpdate();
			PopulateList();
			this.EndUpdate();

			// calculate item heights
			this.DrawMode = DrawMode.OwnerDrawVariable;

			#region ** Calculate drop down height ref[70231]
			// Do not set the DropDownHeight to more then half the screen height (max 500):
			int halfHeight = Screen.FromControl(_view).Bounds.Height / 2;
			int maxHeight = Math.Min(c_maxDropDownHeight, halfHeight);
			_itemsTotalHeight = 0;
			for (int i = 0; i < Items.Count; i++)
			{
				string s = Items[i].ToString();
				Size sz = MeasureItemWithText(s);
				_itemsTotalHeight += sz.Height;

				// Make sure the last item is not cut off. [62807]
				if (i == Items.Count - 1 && _itemsTotalHeight >= maxHeight)
				{
					int totalItemHeight = sz.Height;
					// Walks back from the last item, adding heights while the total stays under
					// the cap, so the drop-down height fits a whole number of items ending with
					// the last one. Each pass adds the height measured in the pass before, so the
					// last item's height is counted once, from its seed value.
					for (int h = 0, j = Items.Count - 1; totalItemHeight + h < maxHeight && j >= 0; j--)
					{
						totalItemHeight += h;
						s = Items[j].ToString();
						h = MeasureItemWithText(s).Height;
					}
					// The border allowance keeps the last item from being clipped by the drop-down
					// frame. Example: with 20-pixel items and a 250 cap, twelve items make 240,
					// giving a height of 242.
					maxHeight = totalItemHeight + c_dropDownVerticalBorder;
				}
			}
			DropDownHeight = maxHeight;

			#endregion

			// select initial value
			int index = -1;
			try
			{
				if (value != null && _map != null)
				{
					IC1MultiColumnDictionary map = _map as IC1MultiColumnDictionary;
					if (map != null)
					{ // multi-column maps
						if (map.Contains(value))
						{
							index = GetMultiColumnItemIndex(value);
							// A key that is in the map but has no list item falls back to its
							// display text.
							if (index < 0)
								value = map.GetDisplayValue(value);
						}
					}
					else if (_map.Contains(value))
					{
						value = _map[value];
					}
				}
			}
			catch { }
			if (index < 0)
			{
				this.Text = value != null ? value.ToString() : string.Empty;
			}
			else
			{
				this.SelectedIndex = index;
			}

			// resume events
			_initializing--;
		}
		private void UpdateBounds(Rectangle rc)
		{
			// sanity check
			if (rc.Width <= 0 || rc.Height <= 0)
			{
				// An empty cell rectangle parks the editor far off screen instead of giving it a
				// zero size.
				base.Bounds = new Rectangle(-32000, -32000, 10, 10);
				return;
			}

			// do not update the bounds unless necessary [43369]
			rc.Inflate(2, 2);
			if (this.Bounds == rc)
				return;

			// sanity check
			if (rc.Width <= 0 || rc.Height <= 0)
			{
				base.Bounds = new Rectangle(-32000, -32000, 10, 10);
				return;
			}

			// protect against bizarre cell sizes (or oblique bugs in the FlexDataSource)
			try
			{
				// fix cut-off combo [30510]
				if (rc.Height < this.DefaultSize.Height)
					rc.Height = this.DefaultSize.Height;
				base.Bounds = rc;
				// Item height follows the cell, with a floor of 3 pixels.
				base.ItemHeight = Math.Max(3, rc.Height - 6);
			}
			catch
			{
				base.Bounds = new Rectangle(-32000, -32000, 10, 10);
			}
		}
		private int GetMultiColumnItemIndex(object key)
		{
			for (int i = 0; i < Items.Count; i++)
			{
				MultiColumnItem item = Items[i] as MultiColumnItem;
				if (item != null && object.Equals(item.Key, key))
					return i;
			}
			return -1;
		}

		// populate combo list
		void PopulateList()
		{
			// Non-editable by default. A combo list whose first character is '|' makes it
			// editable, and empty pieces are skipped, so "|a|b" gives the items a and b.
			DropDownStyle = ComboBoxStyle.DropDownList;
			_wasDown = false;
			_map = _reverseMap = null;
			_enumType = null;
			Items.Clear();

			// check editor type (editable or not)
			string comboList = _view.GridModel.GetCellComboList(_row, _col);
			if (comboList != null && comboList.Length > 0)
			{
				string[] items = comboList.Split('|');
				foreach (string s in items)
				{
					if (s.Length > 0)
						Items.Add(s);
				}

				// Make the combobox editable in case the list starts with '|'
				if (comboList[0] == '|')
					DropDownStyle = ComboBoxStyle.DropDown;
			}

			// load combo list
			if (Items.Count == 0)
			{
				// get combo data map
				_map = _view.GridModel.GetCellDataMap(_row, _col);
				if (_map != null)
				{
					// Maps display text back to its key so GetContent can return keys. Entries
					// with a null value are left out of both the list and this map.
					_reverseMap = new Hashtable(_map.Count);
					IC1MultiColumnDictionary map = _map as IC1MultiColumnDictionary;
					if (map != null)
					{ // multi-column map
						foreach (object key in _map.Keys)
						{
							if (_map[key] != null)
							{
								_reverseMap[map.GetDisplayValue(key)] = key;
								Items.Add(new MultiColumnItem(map, key));
							}
						}
					}
					else
					{ // regular map
						foreach (object key in _map.Keys)
						{
							object value = _map[key];
							if (value != null)
							{
								_reverseMap[value.ToString()] = key;
								Items.Add(value);
							}
						}
					}
				}
			}

			// load enum content
			if (Items.Count == 0)
			{
				// check for enumeration
				Type type = _view.GridModel.GetCellDataType(_row, _col);
				if (type != null && type.IsEnum)
				{
					_enumType = type;
					foreach (object value in Enum.GetValues(type))
					{
						Items.Add(value);
					}
				}
			}

			// we need to know the combo width, even though we don't know its location yet
			// (do this because values may have been assigned to a combo cell with a map)
			_colWidths = CalculateColWidths();

			// account for the image (if any) [31224]
			IDictionary imageMap = _view.GridModel.GetCellImageMap(_row, _col);
			if (imageMap != null)
			{
				int defWid = 0;
				foreach (Image img in imageMap.Values)
					defWid = Math.Max(defWid, img.Width + 2);
				// Widens the first column by the widest image plus 2 pixels, because images are
				// drawn there.
				_colWidths[0] += defWid;
			}

			// compute total width of items
			int wid = 0;
			for (int i = 0; i < _colWidths.Length; i++)
			{
				wid += _colWidths[i] + 2; // +2 [30988]
			}
			// Above MaxDropDownItems the list shows a scroll bar, so room is added for it.
			if (Items.Count > MaxDropDownItems)
				wid += SystemInformation.VerticalScrollBarWidth; // to show the scroll bar [30988]

			DropDownWidth = wid;
		}
		internal int[] CalculateColWidths()
		{
			List<int> colWidths = new List<int>();
			colWidths.Add(0);
			if (_map != null && _map is IC1MultiColumnDictionary)
			{
				for (int i = 0; i < Items.Count && i < int.MaxValue; i++)
				{
					// A multi-column map makes every item a MultiColumnItem, so this cast holds.
					MultiColumnItem item = (MultiColumnItem)Items[i];
					string[] items = item.Items;
					for (int j = 0; j < items.Length; j++)
					{
						Size sz = this.MeasureText(items[j]);
						if (j >= colWidths.Count)
							colWidths.Add(0);
						if (sz.Width > colWidths[j])
							colWidths[j] = sz.Width;
					}
				}
			}
			else
			{
				for (int i = 0; i < Items.Count && i < int.MaxValue; i++)
				{
					object item = Items[i];
					Size sz = this.MeasureText(item.ToString());
					if (colWidths.Count == 0)
						colWidths.Add(0);
					if (sz.Width > colWidths[0])
						colWidths[0] = sz.Width;
				}
			}

			return colWidths.ToArray();
		}

		#endregion

		private Size MeasureItemWithText(string s)
		{
			Size sz = MeasureText(s);
			// Items fill the drop-down width. The height is never below the grid's default row
			// height.
			sz.Width = DropDownWidth;
            sz.Height = Math.Max(_view.Rows.DefaultSizeDisplay, sz.Height);
			return sz;
		}
		private Size MeasureText(string s)
		{
            Size sz;
            if (!_useCompatibleTextRendering)
            {
                sz = TextRenderer.MeasureText(s, Font);
            }
            else
            {
                using (Graphics g = CreateGraphics())
                    sz = Size.Ceiling(g.MeasureString(s, Font));
            }

			return sz;
		}

		private object GetContent(int index)
		{
			// if text does not match any item, return the text
			if (index < 0)
				return GetValidContent();

			// get value
			object value = Items[index];

			// translate enums
			if (_enumType != null && value.GetType() == _enumType)
				return value;

			// translate multicolumn items
			MultiColumnItem mcItem = value as MultiColumnItem;
			if (mcItem != null)
				return mcItem.Key;

			// get key for this value
			string s = value.ToString();
			if (_reverseMap != null)
				return _reverseMap[s];

			// return string value
			return s;
		}

		// this takes care of arrow keys when the dropdown is closed
		public override bool PreProcessMessage(ref Message msg)
		{
			// On the older runtime keys are handled through OnKeyDown alone.
			if (_dotNet10)
				return false;

			if (msg.Msg == WM.KEYDOWN)
			{	// handle finish editing
				KeyEventArgs e = new KeyEventArgs((Keys)msg.WParam | Control.ModifierKeys);
				switch (e.KeyCode)
				{
					case Keys.Tab:
					case Keys.Enter: //[QC 29901]
						// we might close editing after this!
						if (Visible && _wasDown && !IsUpdating())
						{
							_wasDown = false;
							RowColEventArgs ce = new RowColEventArgs(_row, _col);
							_view.OnComboCloseUp(ce);
						}
						// Tab and Enter are forwarded to OnKeyDown and swallowed here, so they
						// reach the grid's finish logic even while the list is closed.
						OnKeyDown(e);
						return true;
				}
			}

			// let it know not to handle messages
			return false;
		}

		#region ** MultiColumnItem
		internal class MultiColumnItem
		{
			// object state
			IC1MultiColumnDictionary _mcd;
			object _key;
			string[] _items;

			// ctor
			public MultiColumnItem(IC1MultiColumnDictionary mcd, object key)
			{
				_mcd = mcd;
				_key = key;
				if (mcd is MultiColumnDictionary)
				{
					_items = ((MultiColumnDictionary)mcd).GetItemsByKey(key);
				}
				else
				{
					// force calling the regular indexer [43150] - newer .Net runtimes would call the multicol indexer
					_items = ((string)mcd[key]).Split('\t');
				}
			}

			// overrides
			public override string ToString()
			{
				return _mcd.GetDisplayValue(_key);
			}

			// interface
			public string[] Items
			{
				get { return _items; }
			}
			// properties
			internal object Key
			{
				get { return _key; }
			}
		}
		#endregion
	}

	#endregion

	#region ** GridEditorDatePicker
	[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
	internal class GridEditorDatePicker : DateTimePicker, IEmbeddedEditor
	{
		internal C1FlexGridBase _view;
		internal int _row, _col;
		internal DateTime _originalValue;
		internal static Hashtable _format;

		internal GridEditorDatePicker(C1FlexGridBase view)
		{
			_view = view;
			_row = _col = -1;

			// build standard datetime formats
			if (_format == null)
			{
				_format = new Hashtable();
				System.Globalization.DateTimeFormatInfo fmt = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
				_format.Add("d", fmt.ShortDatePattern);
				_format.Add("D", fmt.LongDatePattern);
				_format.Add("t", fmt.ShortTimePattern);
				_format.Add("T", fmt.LongTimePattern);
				_format.Add("f", fmt.LongDatePattern + " " + fmt.ShortTimePattern);
				_format.Add("F", fmt.FullDateTimePattern);
				_format.Add("g", fmt.ShortDatePattern + " " + fmt.ShortTimePattern);
				_format.Add("G", fmt.ShortDatePattern + " " + fmt.LongTimePattern);
				_format.Add("M", fmt.MonthDayPattern);
				_format.Add("R", fmt.RFC1123Pattern);
				_format.Add("s", fmt.SortableDateTimePattern);
				_format.Add("u", fmt.UniversalSortableDateTimePattern);
				_format.Add("U", fmt.FullDateTimePattern);
			}
		}
		
		#region ** IEmbeddedEditor methods
		void IEmbeddedEditor.Initialize(object value, IDictionary atts)
		{
			Initialize(value, atts);
		}
		object IEmbeddedEditor.GetValue()
		{
			return GetValue();
		}
		bool IEmbeddedEditor.IsValueValid()
		{
			return true;
		}
		void IEmbeddedEditor.UpdateBounds(Rectangle rc)
		{
			UpdateBounds(rc);
		}
		bool IEmbeddedEditor.HandleFinishEdit(KeyEventArgs e)
		{
			return KeyDownFinishEdit(this, e);
		}
		void IEmbeddedEditor.SetFormat(string format)
		{}
		UITypeEditorEditStyle IEmbeddedEditor.GetEditStyle()
		{
			return UITypeEditorEditStyle.DropDown;
		}
		#endregion

		#region ** private stuff
		internal static bool KeyDownFinishEdit(DateTimePicker ctl, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Tab:
				case Keys.Enter:
					// fixed (when pasting/entering a string) and (paste from clipboard resulted in to wrong edit cell)
					ctl.ShowUpDown = !ctl.ShowUpDown;
					ctl.ShowUpDown = !ctl.ShowUpDown;
					return true;

				case Keys.Escape:
					e.Handled = true;
					return true;
			}

			return false;
		}
		protected override bool IsInputKey(Keys keyData)
		{
			return true;	
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			Keys keyCode = e.KeyCode;
			if (keyCode == Keys.Tab || keyCode == Keys.Enter)
			{
				// Key handling goes to the grid only when the edit actually finished.
				if (_view.FinishEditing())
					_view._kbdHandler.HandleEditorKey(e);
			}
			else
			{
				base.OnKeyDown(e);
			}
		}
		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			_view.OnComboDropDown(new RowColEventArgs(_row, _col));
		}
		protected override void OnCloseUp(EventArgs e)
		{
			base.OnCloseUp (e);
			_view.OnComboCloseUp(new RowColEventArgs(_row, _col));

			// don't close editing under the mouse...
			if (((int)Control.MouseButtons & (int)MouseButtons.Left) != 0)
			{
				Point pt = PointToClient(Control.MousePosition);
				if (ClientRectangle.Contains(pt))
					return;
			}

			// [51344] we need a way to cancel editing...
			// if (no changes)
			//    cancel editing setting focus back to the grid.
			// else
			//    end editing saving value and setting focus back to the grid.
			bool cancel = Value == _originalValue;
			if (_view.FinishEditing(cancel))
				_view.Focus();
		}

		#endregion

		#region ** Initialize, UpdateBounds
		private void Initialize(object value, IDictionary atts)
		{
			// initialize cell info
			_row = _view._editHandler.Row;
			_col = _view._editHandler.Col;

			// max/min, up/down, format, styles
			this.ShowUpDown = false;
			CellStyle hl = _view.Styles.Highlight;
			this.CalendarTitleBackColor = Color.FromArgb(255, hl.BackColor);
			this.CalendarTitleForeColor = Color.FromArgb(255, hl.ForeColor);
			this.Font = (Font)C1EmbeddedEditor.GetAttribute(atts, "Font", Parent.Font);
			this.CalendarMonthBackground = (Color)C1EmbeddedEditor.GetAttribute(atts, "BackColor", Parent.BackColor);
			this.CalendarForeColor = (Color)C1EmbeddedEditor.GetAttribute(atts, "ForeColor", Parent.ForeColor);
			this.CalendarFont = this.Font;
			this.CalendarTrailingForeColor = this.CalendarForeColor;
			this.RightToLeft = (RightToLeft)C1EmbeddedEditor.GetAttribute(atts, "RightToLeft", Parent.RightToLeft);
            if (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
            {
                this.RightToLeftLayout = true;
            }
            else
            {
                this.RightToLeftLayout = false;
            }
			this.Format = DateTimePickerFormat.Short;
			string fmt = (string)C1EmbeddedEditor.GetAttribute(atts, "Format", null);
			if (fmt != null)
			{
				// translate predefined formats
				if (_format.ContainsKey(fmt))
					fmt = (string)_format[fmt];

				// set custom format
				this.Format = DateTimePickerFormat.Custom;
				this.CustomFormat = fmt;

				// show up/down for time formats [27416]
				System.Globalization.DateTimeFormatInfo dtf =
					System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
				// Only the culture's exact short or long time patterns switch on the spin buttons.
				if (fmt == dtf.ShortTimePattern || fmt == dtf.LongTimePattern)
					this.ShowUpDown = true;
			}

			// remember state of showCheckBox
			bool showCheckBox = this.ShowCheckBox;
			// The check box is hidden while the value is assigned and restored after, so its
			// previous state is kept.
			this.ShowCheckBox = false;

			// set value
			_originalValue = DateTime.MinValue;
			if (value is DateTime)
			{
				DateTime dtt = (DateTime)value;
				// Values are clamped to MinDate..MaxDate because the control rejects values
				// outside that range.
				if (dtt < MinDate) dtt = MinDate;
				if (dtt > MaxDate) dtt = MaxDate;
				this.Value = dtt;
				_originalValue = this.Value;
			}
			else
			{
				// A value that is not a date shows today, while _originalValue stays MinValue, so
				// closing up counts as a change.
				this.Value = DateTime.Today;
			}

			// restore check box
			this.ShowCheckBox = showCheckBox;
		}
		private object GetValue()
		{
			// check if null
			if (ShowCheckBox && !Checked)
				return null;

			// force value update: [31136]
			if (Focused)
				try { SendKeys.SendWait("{right}{left}"); }
				catch { }

			// return value 
			return Value;
		}
		private void UpdateBounds(Rectangle rect)
		{
			// sanity check
			if (rect.Width <= 0 || rect.Height <= 0)
			{
				base.Bounds = new Rectangle(-32000, -32000, 10, 10);
				return;
			}

			// inflate to account for 3d borders
			rect.Inflate(2, 2);

			// do not update the bounds unless necessary [43369]
			if (Bounds == rect)
				return;

			// sanity check again
			if (rect.Width <= 0 || rect.Height <= 0)
			{
				base.Bounds = new Rectangle(-32000, -32000, 10, 10);
				return;
			}
			
			// protect against bizarre cell sizes (or oblique bugs in the FlexDataSource)
			try
			{
				// fix cut-off combo [30510]
				if (rect.Height < this.DefaultSize.Height)
					rect.Height = this.DefaultSize.Height;
				base.Bounds = rect;
			}
			catch
			{
				base.Bounds = new Rectangle(-32000, -32000, 10, 10);
			}
		}
		#endregion
	}
	#endregion
}
