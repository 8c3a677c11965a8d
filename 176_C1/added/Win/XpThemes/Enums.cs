// Enumerations the files use and no file holds; members are the ones the code names.
using System;

namespace C1.Win.XpThemes
{
	public enum ThemeStateEnum
	{
		Normal,
		Pressed,
		Hot
	}
}
