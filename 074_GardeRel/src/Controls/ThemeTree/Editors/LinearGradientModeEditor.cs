/*
 * Edits a LinearGradientMode theme value by plugging a custom-drawn list box into the generic enum
 * editor and turning the stored value info into a typed theme value.
 */
using C1.Win.Themes;
using GardeRel.Classes;
using System.ComponentModel;

namespace GardeRel.Controls.ThemeTree.Editors
{
	public class LinearGradientModeEditor : EnumEditor
	{
		public LinearGradientModeEditor()
		{
			EnumType = typeof(LinearGradientMode);
		}

		protected override DropDownListBox CreateListBox()
		{
			return new LinearGradientModeListBox();
		}

		protected override ThemeValueBase GetThemeValue()
		{
			if (ThemeValueInfo == null)
			{
				return null;
			}

			// A reference takes precedence over a literal value; with neither present, as with no
			// value info at all, the editor reports no value.
			if (ThemeValueInfo.Ref != null)
			{
				return new ThemeEnumValue<LinearGradientMode>(ThemeValueInfo.Ref);
			}
			else if (ThemeValueInfo.HasValue)
			{
				return new ThemeEnumValue<LinearGradientMode>((LinearGradientMode)ThemeValueInfo.Value);
			}
			else
			{
				return null;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ThemeEnumValue<LinearGradientMode> ThemeValue
		{
			get
			{
				return (ThemeEnumValue<LinearGradientMode>)base.ThemeValue;
			}
			set
			{
				SetThemeValue(value);
			}
		}		
	}
}
