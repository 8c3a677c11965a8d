/*
 * Exposes the active theme style alongside a default theme style.
 */
using C1.Win.Themes;
using C1.Win.RulesManager.Styles;

namespace C1.Win.RulesManager.Styles
{
	internal interface IThemeProvider
	{
		BaseStyle CurrentTheme { get; }
		BaseStyle DefaultTheme { get; }
	}
}
