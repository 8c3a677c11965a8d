/*
 * A combo box built from the text box of ScalableTextControl, a painted drop-down button, and a
 * borderless topmost form holding an owner-drawn list. Init creates the button and the form.
 * UpdateLayout splits the content area between text and button and sizes list rows by the zoom.
 * The list opens on a button click, on Alt+Up or Alt+Down, or on a mouse press in DropDownList
 * style. It appears below the control, or above it when it would pass the screen bottom.
 * UpdateValue copies the chosen item's text into the text box. The list's SelectedIndex holds the
 * selection, and a lock counter on the list suppresses its change handling while the combo sets
 * the index itself.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace C1.FenleVel
{
	[ToolboxItem(false)]
	internal class ScalableComboBox : ScalableTextControl
	{
		private DropDownButton _button;
		private DropDownForm _dropDownForm;
		
		/// <summary>
		/// int.MinValue means no width was set; the drop-down then takes the control's current
		/// width.
		/// </summary>
		private int _dropDownWidth = int.MinValue;
		/// <summary>
		/// Caps the visible rows; the drop-down shows the smaller of this and the item count, but
		/// at least one row.
		/// </summary>
		private int _maxDropDownItem = 8;
		private ComboBoxStyle _dropDownStyle = ComboBoxStyle.DropDown;

		public ScalableComboBox()
		{
		}

		private DropDownForm.DropDownListBox ListBox
		{
			get
			{
				return _dropDownForm.ListBox;
			}
		}

		/// <summary>
		/// The button takes the right edge of the content area, and the text box gets the rest. Its
		/// width is the system scroll-bar width times the zoom. For example, a 17-pixel scroll bar
		/// at zoom 2.0 gives 34 pixels. In a 120-pixel area starting at X 2, that puts the button
		/// at X 88 and leaves the text 86 pixels.
		/// </summary>
		protected void GetRectangles(out Rectangle textBoxBounds, out Rectangle buttonBounds)
		{
			Rectangle bounds;
			if (BorderVisible)
			{
				// With a border, the painter shrinks the client area to the area inside it.
				bounds = Painter.GetTextBoxContentAreaBounds(ClientRectangle, ZoomFactor);
			}
			else
			{
				bounds = ClientRectangle;
			}

			buttonBounds = new Rectangle();
			buttonBounds.Width = Utils.Round(SystemInformation.VerticalScrollBarWidth * ZoomFactor);
			buttonBounds.Height = bounds.Height;
			buttonBounds.X = bounds.Right - buttonBounds.Width;
			buttonBounds.Y = bounds.Top;
			textBoxBounds = bounds;
			textBoxBounds.Width -= buttonBounds.Width;
		}
		
		protected override void Init()
		{
			// The try/finally keeps the base update counter balanced even if a step throws.
			// ListBox dereferences _dropDownForm, so the form is created before base.Init runs.
			BeginUpdate();
			try
			{
				_button = new DropDownButton(this);
				_button.Parent = this;
				RegisterControl(_button);
				_dropDownForm = new DropDownForm(this);
				base.Init();
			}
			finally
			{
				EndUpdate();
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The drop-down form is a separate window, not a child of this control, so it is
			// disposed explicitly here after the button is unregistered and disposed.
			base.Dispose(disposing);
			if (_button != null)
			{
				UnregisterControl(_button);
				_button.Dispose();
				_button = null;
			}
			if (_dropDownForm != null)
			{
				_dropDownForm.Dispose();
				_dropDownForm = null;
			}
		}

		protected override void UpdateLayout()
		{
			Rectangle buttonBounds;
			Rectangle textBounds;
			// Child placement uses the same rectangles that OnPaint computes, so the painted frame
			// and the children line up. Row height is re-measured for the current zoom before
			// Refresh repaints.
			GetRectangles(out textBounds, out buttonBounds);
			_button.SetBounds(buttonBounds.X, buttonBounds.Y, buttonBounds.Width, buttonBounds.Height);
			TextBox.SetBounds(textBounds, ZoomFactor);
			ListBox.ItemHeight = ListBox.GetHeightOfItem();
			Refresh();
		}
		
		protected override void ProcessKeyDown(KeyEventArgs e)
		{
			if (e.Handled)
			{
				return;
			}

			// Alt+Up or Alt+Down toggles the drop-down and marks the key handled; any other key,
			// or an event already handled, is left alone.
			if (e.Modifiers == Keys.Alt)
			{
				if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
				{
					e.Handled = true;
					if (_dropDownForm == null || !_dropDownForm.Visible)
					{
						ShowDropDownForm();
					}
					else
					{
						CloseDropDownForm();
					}
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{	
			Rectangle textBoxBounds;
			Rectangle buttonBounds;
			GetRectangles(out textBoxBounds, out buttonBounds);

			// The selected item's text is passed because in DropDownList style the text box is
			// hidden and the control draws the value itself.
			Painter.DrawComboBox(
					Handle,
					e.Graphics,
					ClientRectangle,
					State,
					BackColor == DefaultBackColor ? Color.Empty : BackColor,
					ForeColor == DefaultForeColor ? Color.Empty : ForeColor,
					SelectedIndexText,
					Font,
					textBoxBounds,
					DropDownStyle == ComboBoxStyle.DropDownList,
					ZoomFactor,
					BorderVisible);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			if (ListBox != null)
			{
				// The list follows the combo's colors so the open drop-down matches the control.
				ListBox.BackColor = BackColor;
			}
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			if (ListBox != null)
			{
				ListBox.ForeColor = ForeColor;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// In DropDownList style there is no visible text box, so any press on the control
			// focuses it and opens the list.
			if (DropDownStyle == ComboBoxStyle.DropDownList)
			{
				Focus();
				ShowDropDownForm();
			}
			base.OnMouseDown(e);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			_button.Enabled = Enabled;
			base.OnEnabledChanged(e);
		}

		#region IValueProvider Members
		
		protected override string GetValue()
		{
			return Text;
		}

		protected override void SetValue(object value)
		{
			// A non-string value becomes null, which matches no item and clears the selection.
			Text = value as string;
		}

		#endregion

		#region DropDown
		
		internal void ShowDropDownForm()
		{
			if (ReadOnly)
			{
				return;
			}

			// A stored width is scaled by the zoom: 100 at zoom 1.5 gives 150. When unset, the
			// control's current width is used as is.
			int dropDownWidth = _dropDownWidth == int.MinValue ? Size.Width : Utils.Round(_dropDownWidth * ZoomFactor);
			// For example, 20 items with MaxDropDownItem 8 give 8 rows, and an empty list still
			// gives 1. With 20-pixel rows, 8 rows make 8 × 20 + 2 = 162 pixels.
			int itemCount = Math.Max(1, Math.Min(MaxDropDownItem, Items.Count));
			int dropDownHeight = itemCount * ListBox.GetHeightOfItem() + 2; // 2 is for border

			Rectangle workingArea;
			// With several monitors the whole virtual desktop bounds the list; with one, the
			// working area excludes the taskbar.
			if (SystemInformation.MonitorCount > 1)
			{
				workingArea = SystemInformation.VirtualScreen;
			}
			else
			{
				workingArea = SystemInformation.WorkingArea;
			}
			
			Point dropDownLocation = new Point(Location.X, Bottom);
			// Location and Bottom are in the parent's coordinates, so the parent converts them to
			// screen coordinates.
			dropDownLocation = Parent.PointToScreen(dropDownLocation);

			if (dropDownLocation.X + dropDownWidth > workingArea.Right)
			{
				// Shifts left by the overflow. For example, X 1850 with width 150 against a right
				// edge of 1920 moves X to 1780.
				dropDownLocation.X -= dropDownLocation.X + dropDownWidth - workingArea.Right;
			}
			if (dropDownLocation.Y + dropDownHeight > workingArea.Bottom)
			{
				// Opens upward instead: subtracting Height reaches the control's top, and
				// subtracting dropDownHeight places the list above it.
				dropDownLocation.Y = dropDownLocation.Y - Height - dropDownHeight;
			}

			// Locked so that preselecting the item matching the typed text does not call
			// UpdateValue and rewrite the text. In DropDownList style the existing selection
			// stays.
			ListBox.BeginUpdateSelectedIndex();
			try
			{
				if (DropDownStyle == ComboBoxStyle.DropDown)
				{
					for (int i = 0; i < Items.Count; i++)
					{
						if (Items[i].ToString() == TextBox.Text)
						{
							ListBox.SelectedIndex = i;
							break;
						}
					}
				}
			}
			finally
			{
				ListBox.EndUpdateSelectedIndex();
			}

			_dropDownForm.SetBounds(dropDownLocation.X, dropDownLocation.Y, dropDownWidth, dropDownHeight);
			_dropDownForm.Show();
			// The bounds are applied again after Show so the form ends at the computed place and
			// size.
			_dropDownForm.SetBounds(dropDownLocation.X, dropDownLocation.Y, dropDownWidth, dropDownHeight);

			if (ListBox.SelectedIndex >= 0 && ListBox.SelectedIndex >= itemCount)
			{
				// Scrolls so the selection is the last visible row. For example, index 12 with 8
				// rows gives TopIndex 5, showing rows 5 to 12.
				ListBox.TopIndex = ListBox.SelectedIndex - itemCount + 1;
			}
			if (DropDownStyle == ComboBoxStyle.DropDownList)
			{
				Refresh();
			}
		}
		
		internal void CloseDropDownForm()
		{
			if (_dropDownForm == null)
			{
				return;
			}
			// The form is hidden, not disposed, so the same form and list are reused on the next
			// open.
			_dropDownForm.Hide();
			TextBox.Focus();
			Refresh();
		}

		internal void UpdateValue()
		{
			// An index of -1 or one past the items changes nothing. In DropDownList style,
			// ValueChanged is raised here after the text is copied.
			if (ListBox.SelectedIndex >= 0 && ListBox.SelectedIndex < Items.Count)
			{
				TextBox.Text = Items[ListBox.SelectedIndex].ToString();
				if (DropDownStyle == ComboBoxStyle.DropDownList)
				{
					OnValueChanged();
				}
				Refresh();
			}
		}

		/// <summary>
		/// A non-selectable button outside the tab order, painted with the combo's painter and
		/// zoom. Pressing it moves focus to the combo, and clicking it opens the drop-down.
		/// </summary>
		private class DropDownButton : Button
		{
			private ScalableComboBox _comboBox;
			private bool _pushed;

			public DropDownButton(ScalableComboBox comboBox)
			{
				_comboBox = comboBox;
				TabStop = false;
				SetStyle(ControlStyles.Selectable, false);
				SetStyle(ControlStyles.UserPaint, true);
				SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				_comboBox.Painter.DrawComboBoxButton(
					this.Handle,
					e.Graphics,
					ClientRectangle,
					State,
					_comboBox.ZoomFactor);
			}

			protected override void OnClick(EventArgs e)
			{
				_comboBox.ShowDropDownForm();
				base.OnClick(e);
			}

			protected override void OnMouseDown(MouseEventArgs mevent)
			{
				_pushed = true;
				_comboBox.Focus();
				base.OnMouseDown(mevent);
			}

			protected override void OnMouseUp(MouseEventArgs mevent)
			{
				_pushed = false;
				base.OnMouseUp(mevent);
			}

			protected ControlStateEnum State
			{
				get
				{
					// Until a handle exists the state is plain Normal and the hover test is
					// skipped.
					if (!IsHandleCreated)
					{
						return ControlStateEnum.Normal;
					}

					ControlStateEnum state = ControlStateEnum.Normal;

					if (_pushed)
					{
						state |= ControlStateEnum.Pushed;
					}
					if (ScalableControlsUtils.IsControlUnderMouse(this))
					{
						state |= ControlStateEnum.Hot;
					}
					if (!Enabled)
					{
						state |= ControlStateEnum.Disabled;
					}
					return state;
				}
			}
		}

		/// <summary>
		/// A borderless, topmost form kept out of the taskbar, placed manually at the bounds
		/// ShowDropDownForm computes. KeyPreview lets it handle keys before the focused list does.
		/// </summary>
		private class DropDownForm : Form
		{
			private ScalableComboBox _comboBox;
			private DropDownListBox _listBox;

			public DropDownForm(ScalableComboBox comboBox)
			{
				_comboBox = comboBox;
				TopMost = true;
				FormBorderStyle = FormBorderStyle.None;
				ShowInTaskbar = false;
				StartPosition = FormStartPosition.Manual;

				KeyPreview = true;
				
				_listBox = new DropDownListBox(this);
				_listBox.Parent = this;
			}

			protected override void Dispose(bool disposing)
			{
				base.Dispose(disposing);
				if (_listBox != null)
				{
					_listBox.Dispose();
					_listBox = null;
				}
			}

			protected override void OnActivated(EventArgs e)
			{
				// Activating the drop-down deactivates the owner form's caption;
				// keep the owner form drawn as active.
				// WM_NCACTIVATE = 0x86
				if (_comboBox != null)
				{
					C1.Util.Win.Win32.SendMessage(_comboBox.FindForm().Handle, 0x86, new IntPtr(0x01), IntPtr.Zero);
				}
				base.OnActivated(e);
			}
				
			protected override void OnDeactivate(EventArgs e)
			{
				// Losing activation, such as a click elsewhere, closes the drop-down.
				if (_comboBox != null)
				{
					_comboBox.CloseDropDownForm();
				}
				base.OnDeactivate(e);
			}

			protected override void OnKeyDown(KeyEventArgs e)
			{
				base.OnKeyDown(e);
				if (e.Modifiers == Keys.Alt)
				{
					if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
					{
						e.Handled = true;
						if (_comboBox != null)
						{
							_comboBox.CloseDropDownForm();
						}
					}
					return;
				}

				if (e.Modifiers == Keys.None)
				{
					// Return or Space commits the highlighted item and then closes; Escape below
					// closes without calling UpdateValue.
					if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Space)
					{
						e.Handled = true;
						if (_comboBox != null)
						{
							_comboBox.UpdateValue();
							_comboBox.CloseDropDownForm();
						}
						return;
					}
				}

				if (e.Modifiers == Keys.None && e.KeyCode == Keys.Escape)
				{
					e.Handled = true;
					if (_comboBox != null)
					{
						_comboBox.CloseDropDownForm();
					}
					return;
				}
			}

			public ScalableComboBox ComboBox
			{
				get
				{
					return _comboBox;
				}
			}

			public DropDownListBox ListBox
			{
				get
				{
					return _listBox;
				}
			}
			
			/// <summary>
			/// An owner-drawn list filling the drop-down form, with a fixed row height derived from
			/// the combo's font and zoom.
			/// </summary>
			[ToolboxItem(false)]
			public class DropDownListBox : ListBox
			{
				private DropDownForm _owner;
				private int _updateSelectedIndexLockCount;

				public DropDownListBox(DropDownForm owner)
				{
					_owner = owner;
					// The combo is reached through the owner, so the owner must already hold its
					// combo, as DropDownForm's constructor ensures.
					BackColor = ComboBox.BackColor;
					ForeColor = ComboBox.ForeColor;
					BorderStyle = BorderStyle.FixedSingle;
					Dock = DockStyle.Fill;
					IntegralHeight = false;
					DrawMode = DrawMode.OwnerDrawFixed;
					ItemHeight = GetHeightOfItem();
				}

				protected override void OnSelectedIndexChanged(EventArgs e)
				{
					// Changes made under the lock, from hover or from the combo setting the index,
					// are ignored, and the base event is not raised. Unlocked changes, such as
					// keyboard navigation in the list, copy the item text into the combo at once.
					if (UpdateSelectedItemLocked)
					{
						return;
					}
					ComboBox.UpdateValue();
					base.OnSelectedIndexChanged(e);
				}

				protected override void OnMouseUp(MouseEventArgs e)
				{
					// Any mouse release in the list commits the current selection and closes the
					// drop-down.
					ComboBox.UpdateValue();
					ComboBox.CloseDropDownForm();
					base.OnMouseUp(e);
				}

				protected override void OnMouseMove(MouseEventArgs e)
				{
					// Hover selects the row under the pointer. For example, Y 45 with 20-pixel
					// rows and TopIndex 3 gives 45 / 20 + 3 = 5. Out-of-range rows return early
					// and skip the base handler, and the lock keeps hover from committing a value.
					int selectedIndex = e.Y / GetHeightOfItem() + TopIndex;
					if (selectedIndex < 0 || selectedIndex >= Items.Count)
					{
						return;
					}

					BeginUpdateSelectedIndex();
					try
					{
						SelectedIndex = selectedIndex;
					}
					finally
					{
						EndUpdateSelectedIndex();
					}
					base.OnMouseMove(e);
				}

				protected override void OnDrawItem(DrawItemEventArgs e)
				{
					e.DrawBackground();
					// The font is rebuilt at the combo's size times the zoom, so 9 points at 1.5
					// draws at 13.5. The brush and font are disposed after each item.
					using (SolidBrush brush = new SolidBrush(e.ForeColor))
					using (Font font = new Font(e.Font.FontFamily, (float)(ComboBox.Font.Size * ComboBox.ZoomFactor), e.Font.Style, e.Font.Unit, e.Font.GdiCharSet))
					{
						if (e.Index >= 0 && e.Index < Items.Count)
						{
							string text = Items[e.Index].ToString();
							SizeF stringSize = e.Graphics.MeasureString(text, font, PointF.Empty, StringFormat.GenericTypographic);
							// Text starts 3 pixels in and is centered vertically by its measured
							// height.
							PointF textLocation = new PointF(e.Bounds.Left + 3, e.Bounds.Top + (e.Bounds.Height - stringSize.Height) / 2);
							e.Graphics.DrawString(text, font, brush, textLocation);
						}
					}
					base.OnDrawItem(e);
				}

				protected bool UpdateSelectedItemLocked
				{
					get
					{
						return _updateSelectedIndexLockCount != 0;
					}
				}

				/// <summary>
				/// Measures a fixed sample string in the combo's font, scales it by the zoom and
				/// adds 4 pixels. For example, a 15-pixel height at zoom 2 gives 34.
				/// </summary>
				internal int GetHeightOfItem()
				{
					using (Graphics graphics = CreateGraphics())
					{
						SizeF size = graphics.MeasureString("Wg", ComboBox.Font, PointF.Empty, StringFormat.GenericTypographic);
						return Utils.Round(size.Height * ComboBox.ZoomFactor) + 4;
					}
				}

				/// <summary>
				/// A counter rather than a flag, so nested pairs work; every caller pairs it with
				/// End in a finally block.
				/// </summary>
				internal void BeginUpdateSelectedIndex()
				{
					_updateSelectedIndexLockCount++;
				}

				internal void EndUpdateSelectedIndex()
				{
					_updateSelectedIndexLockCount--;
				}

				public DropDownForm Owner
				{
					get
					{
						return _owner;
					}
				}

				public ScalableComboBox ComboBox
				{
					get
					{
						return _owner.ComboBox;
					}
				}
			}

		}

		#endregion

		public override bool Focused
		{
			get
			{
				// The combo counts as focused while the user is in its text box, its drop-down
				// list or its button.
				if (base.Focused)
				{
					return true;
				}
				if (TextBox != null && TextBox.Focused)
				{
					return true;
				}
				if (ListBox != null && ListBox.Focused)
				{
					return true;
				}
				if (_button != null && _button.Focused)
				{
					return true;
				}
				return false;
			}
		}

		public int DropDownWidth
		{
			// Returns the unscaled stored width or, if unset, the current width; only the stored
			// value is scaled when the list opens.
			get
			{
				if (_dropDownWidth != int.MinValue)
				{
					return _dropDownWidth;
				}
				else
				{
					return Size.Width;
				}
			}
			set
			{
				_dropDownWidth = value;
			}
		}

		public int MaxDropDownItem
		{
			get
			{
				return _maxDropDownItem;
			}
			set
			{
				_maxDropDownItem = value;
			}
		}

		public ComboBoxStyle DropDownStyle
		{
			get
			{
				return _dropDownStyle;
			}
			set
			{
				// Simple is mapped to DropDown, so only DropDown and DropDownList are ever stored.
				if (value == ComboBoxStyle.Simple)
				{
					value = ComboBoxStyle.DropDown;
				}
				if (_dropDownStyle == value)
				{
					return;
				}
				_dropDownStyle = value;
				// In DropDownList style the combo itself takes focus and the text box is hidden.
				// In DropDown style the text box is shown and, if the combo had focus, receives
				// it.
				SetStyle(ControlStyles.Selectable, _dropDownStyle == ComboBoxStyle.DropDownList);
				TextBox.Visible = _dropDownStyle == ComboBoxStyle.DropDown;
				if (TextBox.Visible && Focused)
				{
					TextBox.Focus();
				}
				Refresh();
			}
		}

		public ListBox.ObjectCollection Items
		{
			get
			{
				return ListBox.Items;
			}
		}

		public int SelectedIndex
		{
			get
			{
				return ListBox.SelectedIndex;
			}
			set
			{
				// An equal value returns without raising anything; otherwise -1 for no selection
				// through Items.Count - 1 is accepted.
				if (ListBox.SelectedIndex == value)
				{
					return;
				}

				if (value < -1 || value >= Items.Count)
				{
					throw new ArgumentOutOfRangeException("SelectedIndex");
				}
				// The lock stops the list from calling UpdateValue; this setter updates the text
				// and raises ValueChanged itself, exactly once.
				ListBox.BeginUpdateSelectedIndex();
				try
				{
					ListBox.SelectedIndex = value;
				}
				finally
				{
					ListBox.EndUpdateSelectedIndex();
				}

				if (DropDownStyle == ComboBoxStyle.DropDown) // for DropDownList, TextBox is invisible.
				{
					TextBox.Text = SelectedIndexText;
				}
				Refresh();

				OnValueChanged();
			}
		}

		public string SelectedIndexText
		{
			get
			{
				if (SelectedIndex >= 0 && SelectedIndex < Items.Count)
				{
					return Items[SelectedIndex].ToString();
				}
				return string.Empty;
			}
		}

		public string Text
		{
			get
			{
				// In DropDown style this is the typed text, which may match no item; in
				// DropDownList style it is the selected item's text.
				if (DropDownStyle == ComboBoxStyle.DropDown)
				{
					return TextBox.Text;
				}
				else
				{
					return SelectedIndexText;
				}
			}
			set
			{
				// Selects the first item whose ToString equals the value, or -1 when none matches.
				// The value is stored in the text box and ValueChanged is raised even when nothing
				// changed.
				int index = -1;
				for (int i = 0; i < Items.Count; i++)
				{
					if (Items[i].ToString() == value)
					{
						index = i;
						break;
					}
				}

				ListBox.BeginUpdateSelectedIndex();
				try
				{
					ListBox.SelectedIndex = index;
				}
				finally
				{
					ListBox.EndUpdateSelectedIndex();
				}
				TextBox.Text = value; 
				OnValueChanged();
			}
		}

		public static Size GetAutoSize(string text, Font font, bool borderVisible)
		{
			Size size = new Size();
			using (TextBox textBox = new TextBox())
			{
				textBox.Text = text;
				textBox.Font = font;
				if (borderVisible)
				{
					textBox.BorderStyle = BorderStyle.Fixed3D;
				}
				else
				{
					textBox.BorderStyle = BorderStyle.None;
				}
				// Height is the text box's preferred height but at least the scroll-bar thumb
				// height. Width adds room for the button, so empty or null text with a 17-pixel
				// scroll bar gives 24 + 17 = 41.
				size.Height = Math.Max(textBox.PreferredSize.Height, SystemInformation.VerticalScrollBarThumbHeight);
				if (text == null || text.Length <= 0)
				{
					size.Width = 24 + SystemInformation.VerticalScrollBarWidth;
				}
				else
				{
					size.Width = textBox.PreferredSize.Width + SystemInformation.VerticalScrollBarWidth;
				}
			}

			return size;
		}
	}
}
