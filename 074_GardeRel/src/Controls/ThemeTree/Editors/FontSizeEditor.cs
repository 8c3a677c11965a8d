/*
 * Edits a font size as a double, offering a drop-down of sixteen common point sizes instead of
 * up/down buttons. The minus sign is removed from the allowed input, and any parsed value that is
 * not above zero is rejected.
 */
using System;
using System.Collections.Generic;

namespace GardeRel.Controls.ThemeTree.Editors
{
	public class FontSizeEditor : NumericEditor
	{
		public FontSizeEditor()
		{
			this.ButtonsSettings.DropDownButton.Visible = true;
			this.ButtonsSettings.UpDownButton.Visible = false;

			this.NumericType = GardeRel.Controls.ThemeTree.Editors.NumericType.Double;

			this.m_AllowedChars = this.m_AllowedChars.Replace("-", "");
		}

		protected override C1.Framework.IDropDownForm CreateDropDownForm()
		{
			int[] sizes = new int[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };
			List<DropDownListBox.Item> items = new List<DropDownListBox.Item>();
			foreach (int n in sizes)
			{
				items.Add(new DropDownListBox.Item(n.ToString(), (double)n));
			}

			return new ListDropDownForm(this, items, new DropDownListBox());
		}

		protected override bool TextToValue(ref TextToValueArgs e)
		{
			if (!base.TextToValue(ref e))
				return false;

			// Zero is refused as well as negatives: "0" passes the base parse but fails here.
			return (double)e.Value > 0;
		}
	}
}
