namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Choices available for rotation Transform effect.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Chart_RotationEnum
	{
		/// <summary>
		/// Do not rotate the image.
		/// </summary>
		Rotate0 = 0,

		/// <summary>
		/// Rotate the image 90 degrees clockwise.
		/// </summary>
		Rotate90 = 1,

		/// <summary>
		/// Rotate the image 180 degrees clockwise.
		/// </summary>
		Rotate180 = 2,

		/// <summary>
		/// Rotate the image 270 degrees clockwise.
		/// </summary>
		Rotate270 = 3
	} ;
}
