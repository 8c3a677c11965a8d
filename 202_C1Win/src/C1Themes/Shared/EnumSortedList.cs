using System;
using System.Drawing;

namespace C1.Win.C1Themes.Shared
{
#region "IC1ThemeControl"
	/// <summary>
	/// Implemented by controls that react when the applied theme changes.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal interface IC1ThemeControl
	{
		/// <summary>
		/// The theme is passed as object, so implementers have to cast it to the theme type they
		/// expect.
		/// </summary>
		void ThemeChanged(object theme);
	}
#endregion

#region "ImageScaling"
	/// <summary>
	/// Image placement modes; the explicit values start at Clip equal to 0, so a
	/// default-initialised field means Clip.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum ImageScaling
		{
			Clip	    = 0,
			Stretch		= 1,
			Scale       = 2,
			Tile        = 3,
			TileStretch = 4,
			TileStretchHorizontal = 5,
			TileStretchVertical = 6,
			/// <summary>
			/// Hide, value 7, suppresses drawing rather than choosing a placement.
			/// </summary>
			Hide = 7
 		};
#endregion

#region "LineStyle"
	/// <summary>
	/// Specifies drawing style for toolspacing or separator.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum LineStyle
	{
		/// <summary>
		/// None.
		/// </summary>
		None = 0,

		/// <summary>
		/// Single line.
		/// </summary>
		Single = 1,

		/// <summary>
		/// Double line.
		/// </summary>
		Double = 2,

		/// <summary>
		/// Raised effect.
		/// </summary>
		Raised = 3,

		/// <summary>
		/// Inset effect.
		/// </summary>
		Inset = 4
	} ;
#endregion

#region "GradientMode"
	/// <summary>
	/// Gradient directions; None equals 0, so an unset value draws no gradient.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal	enum GradientMode
	{
		None = 0,
		Horizontal = 1,
		Vertical = 2,
		DiagonalDown = 3,
		DiagonalUp = 4,
		Radial = 5
	} ;
#endregion

#region "ImageSetEnum"
	/// <summary>
	/// Image set choices for SelectedImageSetIndex property.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum ImageSetEnum
	{
		/// <summary>
		/// Classic look-and-feel of C1 controls images.
		/// </summary>
		Classic = 0,

		/// <summary>
		/// Flat look-and-feel of C1 controls images.
		/// </summary>
		Flat = 1,

		/// <summary>
		/// XP look of C1 controls images.
		/// </summary>
		XP = 2,

		/// <summary>
		/// Variation of XP look of C1 controls images.
		/// </summary>
		XP2 = 3,

		/// <summary>
		/// Dark variation of XP look of C1 controls images.
		/// </summary>
		XP3 = 4,

		/// <summary>
		/// Adobe style.
		/// </summary>
		Adobe = 5,

		/// <summary>
		/// Mac OS X.
		/// </summary>
		OsX = 6,
		
		/// <summary>
		/// Original VS setof images
		/// </summary>
		Original = 7
	} ;
#endregion

#region "PaletteType"
    /// <summary>
    /// Values are explicit and not contiguous: 0, 1 and 4 are unused, so code must not treat this
    /// enum as an array index or iterate over a dense range.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum PaletteType
    {
        Office2007 = 2,
        
        Office2010 = 3,

        /// <summary>
        /// Office2016 is 5 and Office2016Dark is 6; 4 is skipped.
        /// </summary>
        Office2016 = 5, 

        Office2016Dark = 6 
    } ;
#endregion
}
