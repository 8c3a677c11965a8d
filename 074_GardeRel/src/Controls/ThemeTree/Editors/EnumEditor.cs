/*
 * Edits enum theme values. Setting EnumType loads the type's values and adds its names' characters
 * as allowed input. The linked property's AllowedValues, read by reflection, may narrow that list.
 * The value list drives the drop-down items, the checking of typed text and the double-click
 * cycling. The drop-down is created on demand and filled from the current list.
 */
namespace GardeRel.Controls.ThemeTree.Editors
{
	using C1.Framework;
	using C1.Win.Input;
	using C1.Win.Themes;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class EnumEditor: ThemeTreeEditor
	{
		private Type _enumType;
		private Array _enumValues;
		private ListDropDownForm? _dropDownForm;

		public EnumEditor()
		{
			ButtonsSettings.DropDownButton.Visible = true;
		}

		/// <summary>
		/// Linear Equals search over the current value list; returns -1 when the value is absent.
		/// </summary>
		private int IndexOfValue(object obj)
		{
			for (int i = 0; i < _enumValues.Length; i++)
			{
				if (_enumValues.GetValue(i).Equals(obj))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Does nothing until the drop-down exists, because CreateDropDownForm fills it. Otherwise
		/// it rebuilds every item.
		/// </summary>
		private void UpdateDropDown()
		{
			if (DropDownForm != null)
			{
				DropDownForm.Items.Clear();
				foreach (object val in _enumValues)
				{
					DropDownForm.Items.Add(new DropDownListBox.Item(val.ToString()!,val));
				}
			}
		}

		protected override IDropDownForm CreateDropDownForm()
		{
			// The field is assigned first because UpdateDropDown reads it through DropDownForm.
			_dropDownForm = new ListDropDownForm(this, new List<DropDownListBox.Item>(), CreateListBox());
			UpdateDropDown();
			return _dropDownForm;
		}

		/// <summary>
		/// Enum.Parse accepts numeric text such as "5" even when no member has that value.
		/// IndexOfValue then returns -1 and the text is rejected, as are values outside
		/// AllowedValues. Any parse exception also returns false.
		/// </summary>
		protected override bool TextToValue(ref TextToValueArgs e)
		{
			if (string.IsNullOrEmpty(e.Text))
			{
				if (CanBeEmpty)
				{
					e.EmptyValue = true;
					return true;
				}
				return false;
			}
			try
			{
				object o = Enum.Parse(_enumType, e.Text);
				if (IndexOfValue(o) == -1)
				{
					return false;
				}
				e.Value = o;
				return true;
			}
			catch
			{
				return false;
			}
		}

		protected override void ValueToText(ref ValueToTextArgs e)
		{
			e.Text = e.Value.ToString();
		}

		protected virtual DropDownListBox CreateListBox()
		{
			return new DropDownListBox();
		}

		/// <summary>
		/// Reassigning the same type resets EnumValues to the full list, so a previous link's
		/// narrowing does not carry over. Only a non-empty AllowedValues array narrows the list. A
		/// null link sets string, a non-enum type, which empties the values.
		/// </summary>
		protected override void OnLinkChanged()
		{
			if(Link!= null)
			{
				EnumType = Link.GetEnumType();
				if(Link.ThemeProp!= null)
				{
					var pi = Link.ThemeProp.GetType().GetProperty("AllowedValues");
					if(pi!= null)
					{
						Array? a = pi.GetValue(Link.ThemeProp, null) as Array;
						if (a!= null && a.Length>0)
						{
							EnumValues = a;
						}
					}
				}
			}
			else
			{
				EnumType = typeof(string);
			}
		}

		/// <summary>
		/// This class's DoMouseDoubleClick returns true, so the base handler is skipped.
		/// </summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			if (DoMouseDoubleClick())
				return;
			
			base.OnMouseDoubleClick(e);
		}

		public T? GetEnumValue<T>() where T : struct
		{
			if (ThemeValueInfo == null || !ThemeValueInfo.HasValue)
			{
				return null;
			}
			// Unboxing requires T to be the stored enum type.
			return (T)Value!;
		}

		/// <summary>
		/// Cycles to the next value. A null value goes to the first entry, and the last entry wraps
		/// to the first. For example, with three values, index 2 goes to 0. A value not in the list
		/// gives -1, which increments to 0.
		/// </summary>
		public override bool DoMouseDoubleClick()
		{
			object? obj = Value;
			if (C1.Win.Themes.Utils.Utils.IsNull(obj))
			{
				Value = _enumValues.GetValue(0);
			}
			else
			{
				int i = IndexOfValue(obj!);
				if (i >= (_enumValues.Length - 1))
				{
					i = 0;
				}
				else
				{
					i++;
				}
				Value= _enumValues.GetValue(i);
			}
			return true;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type EnumType
		{
			get { return _enumType; }
			set
			{
				// Same type: reload the full value list without rebuilding the allowed characters.
				// New enum type: reset the allowed characters, add each name, then load the
				// values. Non-enum type: empty the values and the drop-down.
				if (_enumType == value)
				{
					if (_enumType != null && _enumType.IsEnum)
					{
						EnumValues = Enum.GetValues(_enumType);
					}
					return;
				}
				_enumType = value;
				m_AllowedChars = string.Empty;
				if (_enumType != null && _enumType.IsEnum)
				{
					foreach (string name in Enum.GetNames(_enumType))
					{
						AddAllowedChars(name);
					}
					_enumValues = Enum.GetValues(_enumType);
					UpdateDropDown();
				}
				else
				{
					_enumValues = new object[0];
					DropDownForm?.Items.Clear();
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Array EnumValues
		{
			get { return _enumValues; }
			set
			{
				_enumValues = value;
				UpdateDropDown();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ListDropDownForm? DropDownForm => _dropDownForm;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object? Value
		{
			get {
				if(ThemeValueInfo == null || !ThemeValueInfo.HasValue)
				{
					return null;
				}
				return ThemeValueInfo.Value;
			}
			set { SetValue(value); }
		}
	}
}
