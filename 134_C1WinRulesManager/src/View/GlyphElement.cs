/*
 * Button element whose only child is one icon, scaled for high DPI. It takes its look from the
 * theme's image button style and reports enabled from its own Enabled flag alone.
 */
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.RulesManager.Styles;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Util;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.RulesManager.View
{
	internal class GlyphElement : BaseButtonElement
	{
		public GlyphElement(C1Icon icon, ButtonType type = ButtonType.Default)
			: base(type, null)
		{
			Icon = IconElement.CreateElement(icon);
			Icon.Size = Util.HighDpi.Scale(Icon.Size);
			Children.Add(Icon);
		}

		internal IconElement Icon { get; private set; }

		public override bool IsEnabled
		{
			get
			{
				return Enabled;
			}
		}

		protected override BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
		{
			if (theme != null)
				return theme.Buttons.ImageButton;
			return null;
		}
	}

}
