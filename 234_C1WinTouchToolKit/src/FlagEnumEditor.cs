/*
 * A drop-down property editor for flag enums. FlagEnumEditor hands out its nested FlagEnumUI type,
 * which lists enum values as checkboxes in a CheckedListBox inside a padded panel. Start works out
 * the enum type, applies an optional FlagEnumFilterAttribute to limit the listed bits, then checks
 * the items whose bits are set in the starting value. Each check or uncheck ORs that bit into
 * Value or clears it from Value. Escape restores the starting value and Return closes the
 * drop-down.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace C1.Win.TouchToolKit
{
	internal class FlagEnumEditor : BaseUIDropEditor
	{
		public FlagEnumEditor() : base() { }

		public override System.Type Editor
		{
			get
			{
				return typeof(FlagEnumEditor.FlagEnumUI);
			}
		}

		private class FlagEnumUI : ControlUI
		{
			#region Fields

			private CheckedListBox _listBox;
			private Panel _listPanel;
			private Type _enumType;
			private IWindowsFormsEditorService _windowsFormsEditorService;
			/// <summary>
			/// Holds the value passed to Start, so Escape can restore it and Start can check the
			/// matching items.
			/// </summary>
			private object _startValue = 0;
			/// <summary>
			/// Margin in pixels on each side of the list panel, so sizes add it twice.
			/// </summary>
			private const int PADDING = 3;
			#endregion Fields

			#region Constructors
			/// <summary>
			/// Constructors one object of this class
			/// </summary>
			/// <param name="editor">An instance of FlagEnumEditor</param>
			public FlagEnumUI(FlagEnumEditor editor)
			{
				_listBox = new CheckedListBox();
				_listBox.CheckOnClick = true;
				_listBox.HandleCreated += new EventHandler(_listBox_HandleCreated);

				InitializeComponents();
			}
			#endregion Constructors

			protected override void OnFontChanged(EventArgs e)
			{
				base.OnFontChanged(e);
				// For example, a preferred list height of 100 gives a popup height of 106.
				Height = _listBox.PreferredSize.Height + PADDING * 2;
				Width = _listBox.PreferredSize.Width + PADDING * 2;
			}
			/// <summary>
			/// Sizes the popup so every item shows without scrolling. For example, 5 items of 16 px
			/// with a FixedSingle border give 80 + 2 + 6 = 88. With no items it returns early and
			/// leaves the size unchanged.
			/// </summary>
			private void _listBox_HandleCreated(object sender, EventArgs e)
			{
				if (_listBox.Items.Count == 0)
				{
					return;
				}
				int height = 0;
				int itemsDisplayed = _listBox.Items.Count;
				height = _listBox.GetItemHeight(0) * itemsDisplayed;
				if (_listBox.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
				{
					height += 2;
				}
				else if (_listBox.BorderStyle == System.Windows.Forms.BorderStyle.Fixed3D)
				{
					height += SystemInformation.BorderSize.Height * 4;
				}
				height += PADDING * 2;
				this.Height = height;
				_listPanel.Location = new Point(PADDING, PADDING);
				_listPanel.Size = new Size(ClientSize.Width - PADDING * 2, ClientSize.Height - PADDING * 2);
			}
			private void InitializeComponents()
			{
				SuspendLayout();
				_listBox.ItemCheck += new ItemCheckEventHandler(_listBox_ItemCheck);
				_listBox.Dock = DockStyle.Fill;
				// Turned off so the list fills the exact height computed above instead of snapping
				// to whole rows.
				_listBox.IntegralHeight = false;
				_listBox.BorderStyle = BorderStyle.FixedSingle;
				_listPanel = new Panel();
				_listPanel.Anchor = AnchorStyles.Top |
					AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				_listPanel.Controls.Add(_listBox);
				Controls.Add(_listPanel);
				BackColor = SystemColors.Control;
				ResumeLayout();
			}

			private void InitializeListItems(object filterValues)
			{
				_listBox.Items.Clear();
				if (_enumType == null || !_enumType.IsEnum)
				{
					return;
				}
				// The casts to int here and below assume the enum's underlying type is int.
				int filter = -1;
				bool useFilter = false;
				if (filterValues is Enum)
				{
					filter = (int)filterValues;
					useFilter = true;
				}
				foreach (object val in Enum.GetValues(_enumType))
				{
					int value = (int)val;
					double log_value = Math.Log(value, 2);
					// Skips any value whose base-2 logarithm is not whole, such as 6 (about 2.58).
					// Zero gives negative infinity and negatives give NaN, so both are skipped
					// too.
					if (log_value != (int)log_value)
					{
						continue;
					}
					if (useFilter)
					{
						// only values contained in the filter are listed
						if ((value & filter) == value)
						{
							_listBox.Items.Add(val);
						}
					}
					else
					{
						_listBox.Items.Add(val);
					}
				}
			}
			public override void Start(IWindowsFormsEditorService editorService, ITypeDescriptorContext context, object value)
			{
				_windowsFormsEditorService = editorService;
				if (value != null)
				{
					_enumType = value.GetType();
				}
				else
				{
					// A null value falls back to the declared property type. The context must not
					// be null, because it is also read below.
					_enumType = context.PropertyDescriptor.PropertyType;
				}
				FlagEnumFilterAttribute filterAttrib = context.PropertyDescriptor.Attributes[typeof(FlagEnumFilterAttribute)] as FlagEnumFilterAttribute;
				object filterValue = null;
				if (filterAttrib != null)
				{
					filterValue = filterAttrib.Value;
				}
				InitializeListItems(filterValue);
				if (!_listBox.IsHandleCreated)
				{
					// The first time through, creating the handle runs _listBox_HandleCreated,
					// which sizes the height from the items just added.
					_listBox.CreateControl();
				}
				Width = _listBox.PreferredSize.Width + PADDING * 2;
				_startValue = value;
				base.Start(editorService, context, value);
				if (_listBox != null && _listBox.Items.Count > 0)
				{
					for (int i = 0; i < _listBox.Items.Count; i++)
					{
						_listBox.SetItemChecked(i, false);
					}
				}
				// onlys the start flag is OK when invoke the CheckListItems function.
				// DO NOT directly using the item checked from UI
				CheckListItems(_startValue == null ? 0 : (int)_startValue);
			}

			/// <summary>
			/// An item is checked when all of its bits are in value. For example, 5 with items 1, 2
			/// and 4 checks 1 and 4. A value of 0 checks nothing.
			/// </summary>
			private void CheckListItems(int value)
			{
				for (int i = 0; i < _listBox.Items.Count; i++)
				{
					int value2 = Convert.ToInt32(_listBox.Items[i]);
					if ((value & value2) == value2)
					{
						_listBox.SetItemChecked(i, true);
					}
				}
			}

			/// <summary>
			/// ItemCheck fires before the state changes, so e.NewValue is read. For example, with
			/// Value 5, checking 2 gives 7 and unchecking 4 gives 5 &amp; ~4 = 1.
			/// </summary>
			private void _listBox_ItemCheck(object sender, ItemCheckEventArgs e)
			{
				if (_enumType == null || !_enumType.IsEnum)
				{
					return;
				}
				object value = Value == null ? 0 : Value;
				if (e.NewValue == CheckState.Checked)
				{
					Value = Enum.ToObject(_enumType, Convert.ToInt32(value) | Convert.ToInt32(_listBox.Items[e.Index]));
				}
				else
				{
					Value = Enum.ToObject(_enumType, Convert.ToInt32(value) & (~(Convert.ToInt32(_listBox.Items[e.Index]))));
				}
			}

			/// <summary>
			/// Escape restores the starting value and Return closes the drop-down. Both keys still
			/// go on to the base handler.
			/// </summary>
			protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
			{
				if (keyData == Keys.Escape)
				{
					Value = _startValue;
				}
				if (keyData == Keys.Return &&
					_windowsFormsEditorService != null)
				{
					_windowsFormsEditorService.CloseDropDown();
				}
				return base.ProcessCmdKey(ref msg, keyData);
			}
			/// <summary>
			/// Passes focus to the list so the arrow keys and space work at once.
			/// </summary>
			protected override void OnGotFocus(EventArgs e)
			{
				_listBox.Select();
				_listBox.Focus();
				base.OnGotFocus(e);
			}

		}   // end class FlagEnumUI
	}
}
