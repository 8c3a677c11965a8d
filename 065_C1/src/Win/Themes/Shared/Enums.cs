using System;
using System.Reflection;
using C1.Win;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    // border type for position area on chart
    [DoNotObfuscateType]
    [Obfuscation(Exclude=true, ApplyToMembers=true)]
    
    internal enum BorderType
    {
        /// <summary>
        /// Values are explicit, so stored border settings keep their meaning when members are
        /// reordered.
        /// </summary>
        None = 0,
        Flat = 1,
        Raised = 2,
        Inset = 3,
        Groove = 4,
        Fillet = 5, 
        RaisedBevel = 6,
        InsetBevel = 7,
    }

	/// <summary>
	/// Specifies the horizontal alignment of the cell text.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
    
	internal enum AlignHorzEnum
	{
		// Summary:
		//     Cell text is aligned with the column type alignment rules.
		//     String data is aligned near and numeric data is aligned far.
		General = 0,
		//
		// Summary:
		//     Cell text is aligned with the left edge of the cell text area. For CL_TEXT
		//     and CL_DROPDOWN, this value is synonymous with Left.
		Near = 1,
		//
		// Summary:
		//     Cell text is centered horizontally between the left and right edges of the
		//     cell text area.
		Center = 2,
		//
		// Summary:
		//     Cell text is aligned with the right edge of the cell text area. For CL_TEXT
		//     and CL_DROPDOWN, this value is synonymous with Right.
		Far = 3,
		//
		// Summary:
		//     Cell text is evenly distributed to fill the width of the row when drawn.
		Justify = 4
	}


	/// <summary>
	/// Specifies the vertical alignment of the cell text.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
    
	internal enum AlignVertEnum
	{
		// Summary:
		//     Cell text is aligned with the top edge of the cell text area.
		Top = 0,
		//
		// Summary:
		//     Cell text is centered vertically between the top and bottom edges of the
		//     cell text area.
		Center = 1,
		//
		// Summary:
		//     Cell text is aligned with the bottom edge of the cell text area.
		Bottom = 2
	}
    
    // Alignment of any element
	[DoNotObfuscateType]
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
    
	internal enum Alignment : byte
	{
		/// <summary>
		/// NotSet is zero, so default(Alignment) and zeroed storage both read as undefined rather
		/// than Near. The byte backing limits the enum to 256 values.
		/// </summary>
		NotSet = 0,		// used by caption elements (x and/or y alignment not specified - undefined)
						//						    (x alignment = axis default)
		Near,			// elements are Near-aligned
		/// <summary>
		/// Values are implicit (Near 1, Far 2, Center 3, Spread 4), so the order here must not
		/// change.
		/// </summary>
		Far,			// elements are Far-aligned
		Center,			// elements are Center-aligned
		Spread			// elements are Spread-aligned (for safety in case of intersecting tick labels)
	}

    // background gradient of chart
    [DoNotObfuscateType]
    [Obfuscation(Exclude=true, ApplyToMembers=true)]
    
    internal enum BackgroundGradient
    {
		/// <summary>
		/// Values follow declaration order, so appending is safe but inserting or reordering
		/// changes the stored meaning.
		/// </summary>
		None,
		Automatic,
		Silver,
		Blue,
		Gold,
		Olive,
		Vista,
	}

    // Specifies how an picture should in axis background
    [DoNotObfuscateType]
    [Obfuscation(Exclude=true, ApplyToMembers=true)]
    
    internal enum BackgroundPictureDrawModeEnum
    {
        /// <summary>
        /// Values follow declaration order, starting with Center at 0.
        /// </summary>
        Center,
        Stretch,
        Tile,
        Fill
    }

    // type of TK border
    [DoNotObfuscateType]
    [Obfuscation(Exclude=true, ApplyToMembers=true)]
    
    internal enum C1GaugeBorderStyle
    {
        /// <summary>
        /// Values follow declaration order, starting with None at 0, so appending is the only
        /// change that keeps existing values.
        /// </summary>
        None,
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot,
    }

    // dash line style of c1map
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    
    internal enum C1MapDashStyle
    {
        /// <summary>
        /// Unlike C1GaugeBorderStyle, this has no None member, so Solid is the default value 0.
        /// </summary>
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot
    }

	/// <summary>
	/// Gradient mode of the tk control.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
    
	internal enum C1MapGradientStyle
	{
		/// <summary>
		/// Values follow declaration order, starting with None at 0.
		/// </summary>
		None,
		Horizontal,
		HorizontalCenter,
		Vertical,
		VerticalCenter,
		Diagonal,
		DiagonalCenter,
		DiagonalBack,
		DiagonalBackCenter,
		Radial,
		FromCenter
	}

	/// <summary>
	/// These attributes keep the member names intact so they can be looked up and stored by name.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
    
    // image align
   internal enum Chart_AlignImageEnum {
		/// <summary>
		/// Hide is the zero value, so a default-initialized field hides the image.
		/// </summary>
		Hide,
		Left,
		Right,
		Top,
		Bottom,
		Center,
		Scale,
		Stretch,
		Tile
	}
}
