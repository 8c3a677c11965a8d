namespace C1.Win.Themes.Shared
{
	/// <summary>
  /// Represents the types of lines when using Line function.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  [global::SmartAssembly.Attributes.DoNotObfuscateType]
  internal enum LineStyle
	{
		/// <summary>
		/// Do not draw the line.
		/// </summary>
		None,
		/// <summary>
		/// Single line.
		/// </summary>
		Single,
		/// <summary>
		/// Double line (same as Sunken).
		/// </summary>
		Double,
		/// <summary>
		/// Raised line.
		/// </summary>
		Raised,
		/// <summary>
		/// Lowered line.
		/// </summary>
		Inset,
	}

	/// <summary>
	/// A value representing one of the predefined color palettes.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum PaletteType : int
	{
		/// <summary>
		/// Office 2007 blue style.
		/// </summary>
		Office2007 = 2,
		/// <summary>
		/// Office 2010 blue style.
		/// </summary>
		Office2010 = 3,
		/// <summary>
		/// Office 2016 colorful style.
		/// </summary>
		Office2016 = 5,
		/// <summary>
		/// Office 2016 black style.
		/// </summary>
		Office2016Dark = 6
	}

	/// <summary>
	/// Specifies where to display a radial menu tooltip.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum RadialMenuTooltipPosition : byte
	{
		/// <summary>
		/// No tooltip.
		/// </summary>
		None,
		/// <summary>
		/// Display tooltips on the left side of the menu.
		/// </summary>
		Left,
		/// <summary>
		/// Display tooltips above the menu.
		/// </summary>
		Top,
		/// <summary>
		/// Display tooltips on the right side of the menu.
		/// </summary>
		Right,
		/// <summary>
		/// Display tooltips below the menu.
		/// </summary>
		Bottom
	}

	/// <summary>
	/// Specifies a value which defines a set of colors used in Ribbon 365 theme 
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Ribbon365_ThemeLightness
	{
		/// <summary>
		/// Colorful color style.
		/// </summary>
		Colorful,
		/// <summary>
		/// Black color style.
		/// </summary>
		Black,
		/// <summary>
		/// Dark gray color style.
		/// </summary>
		DarkGray,
		/// <summary>
		/// White color style.
		/// </summary>
		White
	}

	/// <summary>
	/// Specifies ribbon theme color.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Ribbon_ThemeColor
	{
		/// <summary>
		/// Azure color.
		/// </summary>
		Azure, 
		/// <summary>
		/// Blue color.
		/// </summary>
		Blue, 
		/// <summary>
		/// Green color.
		/// </summary>
		Green, 
		/// <summary>
		/// Orange color.
		/// </summary>
		Orange,
		/// <summary>
		/// Orchid color.
		/// </summary>
		Orchid, 
		/// <summary>
		/// Red color.
		/// </summary>
		Red, 
		/// <summary>
		/// Teal color.
		/// </summary>
		Teal ,
		/// <summary>
		/// Violet color.
		/// </summary>
		Violet
	}

	/// <summary>
	/// Specifies brightness.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Ribbon_ThemeLightness
	{
		/// <summary>
		/// Dark Gray color style.
		/// </summary>
		DarkGray, 
		/// <summary>
		/// Light Gray color style.
		/// </summary>
		LightGray,
        /// <summary>
        /// White color style.
        /// </summary>
        White
	}

	/// <summary>
	/// Specifies how the text drawn in the cell is rotated, if at all.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  [global::SmartAssembly.Attributes.DoNotObfuscateType]
  internal enum TextDirection : byte
	{
		/// <summary>
		/// No rotation.
		/// </summary>
		Normal,
		/// <summary>
		/// Rotated 90 degrees counterclockwise.
		/// </summary>
		Up,
		/// <summary>
		/// Rotated 90 degrees clockwise.
		/// </summary>
		Down
	}

	/// <summary>
	/// Specifies a value which defines a set of colors used in theme.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
  internal enum ThemeVisualStyle : int
	{
		/// <summary>
		/// Custom color style.
		/// </summary>
		Custom = 0,
		/// <summary>
		/// System color style.
		/// </summary>
		System = 1,
		/// <summary>
		/// Office 2007 blue style.
		/// </summary>
		Office2007Blue = 2,
		/// <summary>
		/// Office 2007 black style.
		/// </summary>
		Office2007Black = 3,
		/// <summary>
		/// Office 2007 silver style.
		/// </summary>
		Office2007Silver = 4,
		/// <summary>
		/// Office 2010 blue style.
		/// </summary>
		Office2010Blue = 5,
		/// <summary>
		/// Office 2010 black style.
		/// </summary>
		Office2010Black = 6,
		/// <summary>
		/// Office 2010 silver style.
		/// </summary>
		Office2010Silver = 7,
		/// <summary>
		/// Windows 7 style.
		/// </summary>
		Windows7 = 8,
		/// <summary>
		/// Windows XP blue style.
		/// </summary>
		WinXPBlue = 9,
		/// <summary>
		/// Windows XP Silver style.
		/// </summary>
		WinXPSilver = 10,
		/// <summary>
		/// Windows XP olive style.
		/// </summary>
		WinXPOlive = 11,
		/// <summary>
		/// Royale style.
		/// </summary>
		Royale = 12,
		/// <summary>
		/// Yahoo style.
		/// </summary>
		Yahoo = 13,
		/// <summary>
		/// Aero style.
		/// </summary>
		Aero = 14,
		/// <summary>
		/// Office 2003 blue style.
		/// </summary>
		Office2003Blue = 15,
		/// <summary>
		/// Office 2003 olive style.
		/// </summary>
		Office2003Olive = 16,
		/// <summary>
		/// Office 2003 silver style.
		/// </summary>
		Office2003Silver = 17,
		/// <summary>
		/// Office XP style.
		/// </summary>
		OfficeXP = 18,
		/// <summary>
		/// Classic style.
		/// </summary>
		Classic = 19,
		/// <summary>
		/// Windows XP style.
		/// </summary>
		WindowsXP = 20,
	}

	/// <summary>
	/// Specifies the border style for the treeview and columns widget.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum TreeViewBorderStyleEnum : int
	{
		/// <summary>
		/// The border around header only
		/// </summary>
		ColumnsHeaderOnly,

		/// <summary>
		/// No border 
		/// </summary>
		None,

		/// <summary>
		/// Line border around columns
		/// </summary>
		ColumnsLineOnly,

		/// <summary>
		/// The border around header and columns.
		/// </summary>
		Full
	}

	/// <summary>
	/// Specifies the tab style for the week tab.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum WeekTabStyle : int
	{
		/// <summary>
		/// Office 2007 style.
		/// </summary>
		Office2007,
		/// <summary>
		/// Office 2016 style.
		/// </summary>
		Office2016
	}
}
