/*
 * Receives theme handler actions and, while logging is enabled, adds base theme names to a used
 * list or a changed list and item names to a products list. It does this through the base logger's
 * AddToList, keyed by the three list names held in the fields.
 */
using C1.Win.C1Themes;
using C1.Win.C1Themes.Serialization;
using GardeRel.Classes;
using C1.Util;

namespace GardeRel.Utils
{
	internal class ThemeLogger : C1.Util.Logger
	{
		readonly string _themesUsed = "ThemesUsed";
		readonly string _themesChanged = "ThemesChanged";
		readonly string _productsChanged = "ProductsChanged";

		#region Objects events handlers

		public void OnAfterThemeAction(ThemeHandler sender, ThemeActionEventArgs e)
		{
			if (!Enabled)
				return;

			switch (e.ActionType)
			{
				case ThemeActionType.ThemeOpened:
				case ThemeActionType.ThemeCreated:
					AddThemeUsed(sender.BaseThemeName);
					break;
				case ThemeActionType.ThemeSaved:
					AddThemeChanged(sender.BaseThemeName);
					break;
				case ThemeActionType.ItemsChanged:
					foreach (ThemeItem designerItem in e.Items)
					{
						// The name logged comes from the item's ThemeSection, not from the
						// designer item itself.
						ThemeItem item = (ThemeItem)designerItem.ThemeSection;
						AddProductChanged(item.Name);
					}
					break;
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
