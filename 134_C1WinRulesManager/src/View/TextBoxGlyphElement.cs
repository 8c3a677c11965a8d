/*
 * Icon button with the default button type, styled from the theme's text box button style.
 * ExpressionEditorElement uses it as its expression picker.
 */
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.RulesManager.Styles;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Util;
using System.Windows.Forms;

namespace C1.Win.RulesManager.View
{
	internal class TextBoxGlyphElement : GlyphElement
	{
		public TextBoxGlyphElement(C1Icon icon)
			: base(icon)
		{
		}

		protected override BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
		{
			if (theme != null)
				return theme.TextBoxes.Button;
			return null;
		}
	}

}
