namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Specifies the way in which to draw the background image.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum BackgroundPictureDrawModeEnum
	{
		/// <summary>
		/// Image is drawn across the background of the control.
		/// </summary>
		Center = 0,

		/// <summary>
		/// Image is stretched or shrunk to fit the background of the control.
		/// </summary>
		Stretch = 1,

		/// <summary>
		/// Image is drawn in the upper-left corner of the control and the remainder of the control is painted with copies of the image.
		/// </summary>
		Tile = 2,

		/// <summary>
		/// Image is drawn in the center of the control with the background color visible around the image.
		/// </summary>
		Fill = 3
    }
}
