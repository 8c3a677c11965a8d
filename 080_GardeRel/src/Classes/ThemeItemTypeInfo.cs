/*
 * Pairs a theme item type with a display alias and a flag for whether users may create it, and
 * looks entries up by exact type.
 */
using System;
using System.Collections.Generic;
using C1.Win.C1Themes.Serialization;

namespace GardeRel.Classes
{
	public class ThemeItemTypeInfo
	{
		public Type Type;
		public string Alias;
		public bool UserCanCreate;

		public ThemeItemTypeInfo(Type type, string alias, bool userCanCreate)
		{
			Type = type;
			Alias = alias;
			UserCanCreate = userCanCreate;
		}

		public C1.Win.C1Themes.ThemeItem CreateThemeItem()
		{
			// Type needs a public parameterless constructor, and it must derive from ThemeItem or
			// the cast throws.
			return (C1.Win.C1Themes.ThemeItem)Activator.CreateInstance(Type);
		}

		public override string ToString()
		{
			return Alias;
		}
	}

	public class ThemeItemTypeInfoList : List<ThemeItemTypeInfo>
	{
		public ThemeItemTypeInfo FindByType(Type type)
		{
			foreach(ThemeItemTypeInfo info in this)
			{
				if (info.Type == type)
					return info;
			}

			return null;
		}
	}
}
