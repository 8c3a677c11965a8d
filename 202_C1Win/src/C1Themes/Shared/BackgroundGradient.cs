namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Defines what color gradient to use within the form background.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum BackgroundGradient
	{
		/// <summary>
		/// No gradient will be used within the background (color
		/// specified in BackColor property will be used within all background).
		/// </summary>
		None,
		
		/// <summary>
		/// Color gradient to be autommaticaly choosen depends on the
		/// system colors and current section style.
		/// </summary>
		Automatic,
		
		/// <summary>
		/// Color gradient choosen to mimic Microsoft Office 2003 silver metallic style.
		/// All predefined colors are detected automatically depends on the styles.
		/// </summary>
		Silver,

		/// <summary>
		/// Color gradient choosen to mimic Microsoft Office 2003 blue metallic style.
		/// All predefined colors are detected automatically depends on the styles.
		/// </summary>
		Blue,

		/// <summary>
		/// Color gradient choosen to mimic Microsoft Office 2003 gold metallic style.
		/// All predefined colors are detected automatically depends on the styles.
		/// </summary>
		Gold,

		/// <summary>
		/// Color gradient choosen to mimic Microsoft Office 2003 olive metallic style.
		/// All predefined colors are detected automatically depends on the styles.
		/// </summary>
		Olive,

		/// <summary>
		/// Color gradient for immitation of Windows Vista form glazing.
		/// </summary>
		Vista
	} ;
}
