/*
 * Static helpers that read layout values from a theme proxy by key path. The existence checks pass
 * straight through to the proxy, and a thickness is built from four child keys of one path.
 */
using C1.Win.Themes;
using C1.Win.Themes.Shared;
using System.Windows.Forms;

namespace C1.Win.Command
{
	/// <exclude/>
	internal static class ThemeReader
	{
		internal static bool HasThicknessValue(CalviNixThemeProxy themeProxy, string path)
		{
			return themeProxy.HasValue(path);
		}

		internal static Padding GetThickness(CalviNixThemeProxy themeProxy, string path)
		{
			// Each side defaults to 0 when its key is missing, so a path with only Left=2 and
			// Top=4 yields Padding(2, 4, 0, 0).
			int iLeft = themeProxy.GetInt(path + "\\Left", 0);
			int iTop = themeProxy.GetInt(path + "\\Top", 0);
			int iRight = themeProxy.GetInt(path + "\\Right", 0);
			int iBottom = themeProxy.GetInt(path + "\\Bottom", 0);

			return new Padding(iLeft, iTop, iRight, iBottom);
		}

		internal static bool HasFontValue(CalviNixThemeProxy themeProxy, string path)
		{
			return themeProxy.HasValue(path);
		}
	}
}
