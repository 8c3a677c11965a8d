/*
 * Enum editor for GradientMode that swaps the plain list for GradientModeListBox, so each mode
 * shows a brush swatch, and re-exposes DropDownForm as a ListDropDownForm hidden from the
 * designer.
 */
using System.ComponentModel;

namespace GardeRel.Controls.ThemeTree.Editors
{
	/// <summary>
	/// Represents editor for GradientMode enum.
	/// </summary>
	public class GradientModeEditor : EnumEditor
	{
		public GradientModeEditor()
		{
			this.EnumType = typeof(C1.Win.C1Themes.GradientMode);
		}

		protected override DropDownListBox CreateListBox()
		{
			return new GradientModeListBox();
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ListDropDownForm DropDownForm
		{
			get { return base.DropDownForm; }
		}
	}
}
