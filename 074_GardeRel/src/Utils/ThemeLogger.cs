/*
 * When logging is enabled, records theme activity through AddToList under three list names.
 * Opening a theme or changing its base logs the base theme name under ThemesUsed, and saving logs
 * it under ThemesChanged. Item changes log each item's section name under ProductsChanged.
 */
using GardeRel.Classes;
using System.Windows.Forms;
using C1.Win.Themes;
using C1.Util;

namespace GardeRel.Utils
{
	class ThemeLogger : Logger
	{
		#region Fields

		private string _themesUsed = "ThemesUsed";
		private string _themesChanged = "ThemesChanged";
		private string _productsChanged = "ProductsChanged";

		#endregion

		#region Handlers

		public void OnAfterThemeAction(ThemeHandler sender, ThemeActionEventArgs e)
		{
			if (Enabled)
			{
				// Action types not listed here are not logged.
				switch (e.ActionType)
				{
					case ThemeActionType.ThemeOpened:
					case ThemeActionType.ThemeBaseChanged:
						AddThemeUsed(sender.BaseThemeName);
						break;
					case ThemeActionType.ThemeSaved:
						AddThemeChanged(sender.BaseThemeName);
						break;
					case ThemeActionType.ItemsChanged:
						foreach (ThemeItem item in e.Items)
						{
							AddProductChanged(((ThemeItem)item.ThemeSection).Name);
						}
						break;
				}
			}
		}

		void AddThemeUsed(string name)
		{
			AddToList(_themesUsed, name);
		}

		void AddThemeChanged(string name)
		{
			AddToList(_themesChanged, name);
		}

		void AddProductChanged(string name)
		{
			AddToList(_productsChanged, name);
		}
		#endregion
	}
}
