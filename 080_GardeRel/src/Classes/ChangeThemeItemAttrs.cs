/*
 * Flags for which item attributes change; All equals 7, combining all three.
 */
using System;

namespace GardeRel.Classes
{
	[Flags]
	public enum ChangeThemeItemAttrs
	{
		None = 0,
		Name = 1,
		DisplayName = 2,
		Description = 4,
		All = 7
	}
}
