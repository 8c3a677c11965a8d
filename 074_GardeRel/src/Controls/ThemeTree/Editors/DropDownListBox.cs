/*
 * A borderless ListBox whose entries are Item pairs of display text and value, with Value reading
 * and selecting by the stored value.
 */
namespace GardeRel.Controls.ThemeTree.Editors
{
	using System.ComponentModel;
	using System.Windows.Forms;

	public class DropDownListBox : ListBox
	{
		public DropDownListBox()
		{
			IntegralHeight = false;
			BorderStyle = BorderStyle.None;
		}

		/// <summary>
		/// ToString returns the text, which is what the ListBox displays.
		/// </summary>
		public class Item
		{
			private string _text;
			private object _value;

			public Item(string text, object value)
			{
				_text = text;
				_value = value;
			}

			public override string ToString()
			{
				return _text;
			}

			public string Text => _text;

			public object Value => _value;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object? Value
		{
			get
			{
				if (SelectedItem is Item)
				{
					return ((Item)SelectedItem).Value;
				}
				return null;
			}
			// Linear search with Equals, so the first match is selected and no match clears the
			// selection to -1. Every entry is cast to Item.
			set
			{
				for (int i = 0; i < Items.Count; i++)
				{
					if (((Item)Items[i]).Value.Equals(value))
					{
						SelectedIndex = i;
						return;
					}
				}
				SelectedIndex = -1;
			}
		}

		/// <summary>
		/// Re-declares base properties with Browsable(false) and hidden serialization so the
		/// designer leaves them alone.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ObjectCollection Items
		{
			get { return base.Items; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool IntegralHeight
		{
			get { return base.IntegralHeight; }
			set { base.IntegralHeight = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new BorderStyle BorderStyle
		{
			get { return base.BorderStyle; }
			set { base.BorderStyle = value; }
		}
	}
}
