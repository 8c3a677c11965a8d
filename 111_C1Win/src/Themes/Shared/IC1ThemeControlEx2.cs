/*
 * Adds a settable RootPath string to IC1ThemeControlEx's theme flag and proxy.
 */
using C1.Win.Command;

namespace C1.Win.Themes.Shared
{
	internal interface IC1ThemeControlEx2 : IC1ThemeControlEx
	{
		string RootPath { get; set; }
	}
}
