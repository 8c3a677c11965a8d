using System;
using System.Drawing.Drawing2D;
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
#region "Flex_BorderDirEnum"
	/// <summary>
	/// Where draw the border lines.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_BorderDirEnum : byte
	{
		/// <summary>
		/// Draw border both in vertical and horizontal directions.
		/// </summary>
		Both       = 0,

		/// <summary>
		/// Draw border in horizontal directions.
		/// </summary>
		Horizontal = 1,

		/// <summary>
		/// Draw border in vertical directions.
		/// </summary>
		Vertical   = 2
	} ;
#endregion

#region "Flex_BorderStyleEnum"
	/// <summary>
	/// Specifies the border style.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_BorderStyleEnum : byte
	{
		/// <summary>
        /// It specifies no borders.
		/// </summary>
		None        = 0,
		/// <summary>
        /// The border is a single line (thin inside).
		/// </summary>
		Flat        = 1,
		/// <summary>
        /// The border is a double line.
		/// </summary>
		Double      = 2,
		/// <summary>
        /// The border is a single raised line (thick).
		/// </summary>
		Raised      = 3,
		/// <summary>
        /// The border is a single inset line (thick).
		/// </summary>
		Inset       = 4,
		/// <summary>
        /// The border is two lines (thick).
		/// </summary>
		Groove      = 5,
		/// <summary>
        /// The border is a raised line (with no left or top).
		/// </summary>
		Fillet       = 6,
		/// <summary>
        /// The border is a dotted line.
		/// </summary>
		Dotted       = 7
	} ;
#endregion

#region "Flex_DisplayEnum"
	/// <summary>
	/// Specifies how to display cells.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_DisplayEnum : byte
	{
		/// <summary>
		/// Display only text.
		/// </summary>
		TextOnly            = 0,

		/// <summary>
		/// Display only image that is contained in cell.
		/// </summary>
		ImageOnly           = 1,

		/// <summary>
		/// Display overlaped image and text but image is in background and text is in foreground.
		/// </summary>
		Overlay             = 2,

		/// <summary>
		/// Display the image and text as stacked on two lines.
		/// </summary>
		Stack               = 3,

		/// <summary>
		/// Display no image and text (This setting should only be used for custom painting).
		/// </summary>
		None                = 4
	} ;
#endregion

#region "Flex_FocusRectEnum"
	/// <summary>
	/// The border style for the row, column, and cell that has the input focus.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_FocusRectEnum : byte
	{
		/// <summary>
		/// No special indicators.
		/// </summary>
		None                	= 0,
		/// <summary>
		/// A shaded border .
		/// </summary>
		Light               	= 1,
		/// <summary>
		/// A thick border with cell background colors (shown by default).
		/// </summary>
		Heavy               	= 2,
		/// <summary>
		/// A thick border with a solid color.
		/// </summary>
		Solid               	= 3,
		/// <summary>
		/// A thick 3D raised border.
		/// </summary>
		Raised              	= 4,
		/// <summary>
		/// A thick 3D inset border.
		/// </summary>
		Inset               	= 5
	} ;
#endregion

#region "Flex_TextEffectEnum"
	/// <summary>
	/// Specifies an effect that is applied when the text is printed.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_TextEffectEnum : byte
	{
		/// <summary>
		/// Flat text effect.
		/// </summary>
		Flat            = 0,

		/// <summary>
		/// Raised text effect.
		/// </summary>
		Raised          = 1,

		/// <summary>
		///  Inset text effect.
		/// </summary>
		Inset           = 2
	} ;
#endregion

#region "Flex_TextDirectionEnum"
	/// <summary>
	/// Defines text direction.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_TextDirectionEnum : byte
	{
		/// <summary>
		/// The horizontal text direction.
		/// </summary>
		Normal = 0,

		/// <summary>
		/// The text direction is upward.
		/// </summary>
		Up,

		/// <summary>
		/// The text direction is downward.
		/// </summary>
		Down
	} ;
#endregion

#region "Flex_TreeStyleFlags"
	/// <summary>
	/// Specifies how to display outline levels.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_TreeStyleFlags : byte
	{
		/// <summary>
		/// Stored in a byte. Despite the Flags name the values run 0 to 8 sequentially and are not
		/// bit masks, so combining them with | yields a different style rather than a union; for
		/// example Lines | Symbols gives 3, which is ButtonBar.
		/// </summary>
		None            = 0,
		Lines           = 0x01, // the plus signs plus the lines connecting items, but no other labels
		Symbols         = 0x02, // no lines at all, just the collapse/expand (+/-) buttons
		ButtonBar       = 0x03, // no lines, and outline icons only display in the 0-level
		Leaf            = 0x04, // no lines at all, just the collapse/expand (+/-) buttons arranged for fast editing
								// of level-1 items in horizontally scrolling grids
		Complete        = 0x05, // full lines (complete vertical and horizontal lines) )- hi-res
		Simple          = 0x06, // no lines, just the collapse/expand (+/-) buttons
		CompleteLeaf    = 0x07, // complete vertical and horizontal lines and the collapse/expand (+/-) buttons
								// arranged for fast editing of level-1 items in horizontally scrollable grids
		SimpleLeaf      = 0x08  // no lines, just the collapse/expand (+/-) buttons arranged for fast editing of
								// level-1 items in horizontally scrolling grids
	} ;
#endregion

	
#region "GroupTabStyle"
	/// <summary>
	/// The order sets the implicit values: FullWidth is 0, Office2007 is 1 and Office2016 is 2, so
	/// a new style belongs at the end.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum GroupTabStyle
	{
		FullWidth,
		Office2007,
		Office2016
	} ;

#endregion
}
