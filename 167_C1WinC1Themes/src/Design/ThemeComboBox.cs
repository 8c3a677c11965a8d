/*
 * Drop-down-list combo box that lists themes through the DesignUtils helpers; it works on its own
 * and as a DataGridView cell editor. Items are owner-drawn with variable heights, so the drop-down
 * window is resized on its first colour message after opening to fit the sum of the item heights.
 * As an editing control it reports SelectedThemeName as the formatted value. While attached to a
 * grid, it marks the cell dirty whenever the selection changes.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using C1.Design;
using C1.Util.Win;

namespace C1.Win.C1Themes.Design
{
	class ThemeComboBox : ComboBox, IDataGridViewEditingControl
	{
		#region ** fields

		/// <summary>
		/// Whether the "(default)" entry is listed; changing it refills the list.
		/// </summary>
		private bool _showDefaultTheme;

		/// <summary>
		/// Set on each drop-down opening and cleared after the drop-down window has been resized
		/// once.
		/// </summary>
		private bool _updateDropDownSize;

		/// <summary>
		/// The grid, row and changed flag are set and read by the DataGridView through the
		/// editing-control interface; _dataGridView is null when the control is not hosted in a
		/// grid.
		/// </summary>
		private DataGridView _dataGridView;
		private int _rowIndex;
		private bool _valueChanged;

		#endregion
		#region ** ctor & overrides

		public ThemeComboBox()
		{
			DrawMode = DrawMode.OwnerDrawVariable;
			DropDownStyle = ComboBoxStyle.DropDownList;
			IntegralHeight = false;

			// The list is filled during construction when the control has no Site.
			if (Site == null)
			{
				FillItems();
			}
		}

		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			_updateDropDownSize = true;
		}

		// combo box doesn't return correct drop down size (if there are scrolled items)
		// need to patch drop down window dimensions
		//
		protected override void WndProc(ref Message m)
		{
			const int WM_CTLCOLORLISTBOX = 0x0134;
			const uint SWP_NOZORDER = 0x0004;
			const uint SWP_NOACTIVATE = 0x0010;
			const uint SWP_FRAMECHANGED = 0x0020;
			const uint SWP_NOOWNERZORDER = 0x0200;

			// WM_CTLCOLORLISTBOX carries the drop-down list's window handle in LParam; the first
			// such message after OnDropDown is used to resize that window.
			if (m.Msg == WM_CTLCOLORLISTBOX && _updateDropDownSize)
			{
				_updateDropDownSize = false;

				IntPtr hwndDropDown = m.LParam;

				Win32.RECT dlgBounds = new Win32.RECT();
				Win32.GetWindowRect(hwndDropDown, ref dlgBounds);

				// The height is 2 border pixels plus each item's height, computed exactly as in
				// OnMeasureItem, and is capped so the window ends at the bottom of the screen
				// holding the combo. Example: items of 32, 15 and 15 pixels give 64. The width is
				// set to DropDownWidth and the position stays the same.
				int hBorder = 2;
				int height = hBorder;
				for (int i = 0; i < Items.Count; i++)
				{
					height += DesignUtils.GetItemHeight((ThemeListItem)this.Items[i], Font);
				}

				Rectangle screen = Screen.FromHandle(Handle).Bounds;
				if (height > screen.Bottom - dlgBounds.top)
				{
					height = screen.Bottom - dlgBounds.top;
				}
				
				Win32.SetWindowPos(hwndDropDown, IntPtr.Zero, dlgBounds.left, dlgBounds.top, this.DropDownWidth, height, SWP_NOZORDER | SWP_NOOWNERZORDER | SWP_NOACTIVATE | SWP_FRAMECHANGED);
			}

			base.WndProc(ref m);
		}

		/// <summary>
		/// While a grid is attached, each selection change marks the current cell dirty and sets
		/// the value-changed flag that the grid reads back.
		/// </summary>
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			if (_dataGridView != null) 
			{
				_dataGridView.NotifyCurrentCellDirty(true);
				_valueChanged = true;
			}

			base.OnSelectedIndexChanged(e);
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			DesignUtils.OnMeasureItem(Items, Font, e);

			base.OnMeasureItem(e);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			DesignUtils.OnDrawItem(Items, Font, e);

			base.OnDrawItem(e);
		}
		#endregion

		/// <summary>
		/// BeginUpdate and EndUpdate suppress repainting while the list is cleared and refilled.
		/// </summary>
		public void FillItems()
		{
			BeginUpdate();
			DesignUtils.FillItems(Items, _showDefaultTheme);
			EndUpdate();
		}

		#region ** properties
		[DefaultValue(false)]
		public bool ShowDefaultTheme
		{
			get { return _showDefaultTheme;}
			set
			{
				if (_showDefaultTheme == value) return;

				_showDefaultTheme = value;
				FillItems();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SelectedThemeName
		{
			get { return DesignUtils.GetSelectedThemeName(Items, SelectedIndex); }
			// Assigning a name that is not in the list sets SelectedIndex to -1, which clears the
			// selection.
			set { SelectedIndex = DesignUtils.SetSelectedThemeName(Items, value); }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ObjectCollection Items
		{
			get { return base.Items; }
		}
		#endregion

		#region ** IDataGridViewEditingControl

		/// <summary>
		/// The grid's cell style is not applied, so the combo keeps its own font and colours.
		/// </summary>
		void IDataGridViewEditingControl.ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
		{
		}

		DataGridView IDataGridViewEditingControl.EditingControlDataGridView
		{
			get { return _dataGridView; }
			set { _dataGridView = value; }
		}

		/// <summary>
		/// The formatted value is the theme name; non-string values become null, which clears the
		/// selection.
		/// </summary>
		object IDataGridViewEditingControl.EditingControlFormattedValue
		{
			get { return SelectedThemeName; }
			set { SelectedThemeName = value as string; }
		}

		int IDataGridViewEditingControl.EditingControlRowIndex
		{
			get { return _rowIndex; }
			set { _rowIndex = value; }
		}

		bool IDataGridViewEditingControl.EditingControlValueChanged
		{
			get { return _valueChanged; }
			set { _valueChanged = value; }
		}

		// check, is key applicable to control
		//
		bool IDataGridViewEditingControl.EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
		{
			// the editor handles the key listed
			//
			if (keyData == (Keys.Alt | Keys.Space | Keys.Back))
                return true;

			// Otherwise the control takes a key only when the grid does not want it.
			return !dataGridViewWantsInputKey;
		}

		Cursor IDataGridViewEditingControl.EditingPanelCursor
		{
			get { return Cursor; }
		}

		// return value formatted (returns cell value)
		//
		object IDataGridViewEditingControl.GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
		{
			return SelectedThemeName;
		}

		// called upon editor entering edit mode
		//
		void IDataGridViewEditingControl.PrepareEditingControlForEdit(bool selectAll)
		{
		}

		/// <summary>
		/// The grid does not reposition the editor when the value changes.
		/// </summary>
		bool IDataGridViewEditingControl.RepositionEditingControlOnValueChange
		{
			get { return false; }
		}

		#endregion
	}
}
