/*
 * Reads the BaseTheme properties section of a theme while ignoring its theme node element, and
 * resolves the section to the theme's BaseThemeProperties child.
 */
using System;
using GardeRel.Utils;
using C1.Win.C1Themes.Serialization;
using C1.Win.C1Themes;

namespace GardeRel.Classes
{
	/// <summary>
	/// Секция свойств BaseTheme
	/// </summary>
	public class BaseThemePropertiesSection : ThemeSectionBase
	{
		protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			// The theme node element is skipped unread, and every other property goes to the base
			// reader.
			if (propName == c_propThemeNode)
			{
				serializer.SkipCurrentElement();
			}
			else
				base.SerializeReadProp(serializer, propName, type, objectName);
		}

		public override ThemeSectionPropBag GetThemeItem(C1.Win.C1Themes.C1Theme theme)
		{
			return (ThemeSectionPropBag)theme.Children["BaseThemeProperties"];
		}

		public BaseThemePropertiesPropBag ThemeTempateItem
		{
			get
			{
				return (BaseThemePropertiesPropBag)base.ThemeTempateItem;
			}
		}

		public override string Caption
		{
			get { return "BaseThemeProperties"; }
		}
	}
}
