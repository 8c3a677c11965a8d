/*
 * Edits a gradient mode from its enum and swaps in GradientModeListBox, so each choice shows a
 * sample brush.
 */
namespace GardeRel.Controls.ThemeTree.Editors
{
	public class GradientModeEditor : EnumEditor
	{
		public GradientModeEditor()
		{
			this.EnumType = typeof(C1.Win.Themes.GradientMode);
		}

		protected override DropDownListBox CreateListBox()
		{
			return new GradientModeListBox();
		}

	}
}
