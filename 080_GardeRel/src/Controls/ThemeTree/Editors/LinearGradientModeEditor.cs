/*
 * Enum editor for LinearGradientMode that lists its values in LinearGradientModeListBox and builds
 * its theme value as a ThemeEnumValue, exposed through a strongly typed ThemeValue property.
 */
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Themes;

namespace GardeRel.Controls.ThemeTree.Editors
{
	/// <summary>
	/// Represents editor for LinearGradientMode enum.
	/// </summary>
	public class LinearGradientModeEditor : EnumEditor
	{
		public LinearGradientModeEditor()
		{
			this.EnumType = typeof(C1.Win.C1Themes.LinearGradientMode);
		}

		protected override DropDownListBox CreateListBox()
		{
			return new LinearGradientModeListBox();
		}

		protected override ThemeValueBase GetThemeValue()
		{
			if (this.ThemeValueInfo == null)
				return null;

			// A reference wins over a stored value: with both present, the result wraps the
			// reference. With neither, or with no info at all, the result is null.
			if (this.ThemeValueInfo.Ref != null)
				return new ThemeEnumValue<LinearGradientMode>((ThemePropBase)this.ThemeValueInfo.Ref);
			if (this.ThemeValueInfo.HasValue)
				return new ThemeEnumValue<LinearGradientMode>((LinearGradientMode)this.ThemeValueInfo.Value);

			return null;
		}


		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ListDropDownForm DropDownForm
		{
			get { return base.DropDownForm; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ThemeEnumValue<LinearGradientMode> ThemeValue
		{
			get { return (ThemeEnumValue<LinearGradientMode>)base.ThemeValue; }
			// Setting goes through SetThemeValue; the getter's cast assumes the base value is a
			// ThemeEnumValue<LinearGradientMode>.
			set { this.SetThemeValue(value); }
		}
	}
}
