/*
 * Exposes whether a control uses a theme, and its CalviNixThemeProxy.
 */
using C1.Win.Command;

namespace C1.Win.Themes.Shared
{
	internal interface IC1ThemeControlEx
	{
		bool UseTheme { get; }

		CalviNixThemeProxy ThemeProxy { get; }
	}
}
