/*
 * Edits theme values as plain text: TextToValue always succeeds, a non-string value shows as null
 * text, and the drop-down opens ReferenceDropDownForm, looked up by its full class name.
 */
using C1.Win.GaldaZo;
using C1.Win.C1Themes;

namespace GardeRel.Controls.ThemeTree.Editors
{
	public class StringEditor : ThemeTreeEditor
	{
		public StringEditor()
		{
			this.VisibleButtons = DropDownControlButtonFlags.DropDown;
		}

		protected override bool TextToValue(ref TextToValueArgs e)
		{
			e.Value = e.Text;
			return true;
		}

		protected override void ValueToText(ref ValueToTextArgs e)
		{
			e.Text = e.Value as string;
		}

		protected override string DefaultDropDownFormClassName
		{
			get
			{
				return "GardeRel.Controls.ThemeTree.Editors.ReferenceDropDownForm";
			}
		}
	}
}
