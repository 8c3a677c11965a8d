/*
 * Wraps a status bar built by InitializeComponent, hands the control to
 * StringsManager.LocalizeControl, forwards theme changes to the status bar after the base class,
 * and exposes that status bar through IC1StatusBarHolder.
 */
using System.Windows.Forms;
using C1.Win.Localization;
using C1.Win.C1Ribbon;
using C1.Win.C1Themes;

namespace GardeRel.Controls.PreviewPrimitives
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	public partial class C1StatusBarPrimitive : PreviewPrimitiveUserControl, IC1StatusBarHolder
	{
		public C1StatusBarPrimitive()
		{
			InitializeComponent();
			// Runs after InitializeComponent, because the status bar and its items must exist
			// before they can be localized.
			StringsManager.LocalizeControl(typeof(Strings),
				this, typeof(C1StatusBarPrimitive));
		}

		public override void ApplyTheme(C1Theme theme)
		{
			base.ApplyTheme(theme);
			sbMain.ThemeChanged(theme);
		}

		C1StatusBar IC1StatusBarHolder.GetStatusBarControl()
		{
			return sbMain;
		}
	}
}
