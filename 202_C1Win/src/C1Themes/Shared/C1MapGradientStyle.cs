namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Specifies the gradient style used for filling a color region.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum C1MapGradientStyle
	{
		/// <summary>
		/// No gradient.
		/// </summary>
		None = 0,

		/// <summary>
		/// Horizontal gradient.
		/// </summary>
		Horizontal = 1,

		/// <summary>
		/// Horizontal centered gradient.
		/// </summary>
		HorizontalCenter = 2,

		/// <summary>
		/// Vertical gradient.
		/// </summary>
		Vertical = 3,

		/// <summary>
		/// Vertical centered gradient.
		/// </summary>
		VerticalCenter = 4,

		/// <summary>
		/// Diagonal gradient.
		/// </summary>
		Diagonal = 5,

		/// <summary>
		/// Diagonal centered gradient.
		/// </summary>
		DiagonalCenter = 6,

		/// <summary>
		/// Diagonal back gradient.
		/// </summary>
		DiagonalBack = 7,

		/// <summary>
		/// Diagonal back centered gradient.
		/// </summary>
		DiagonalBackCenter = 8,

		/// <summary>
		/// Radial gradient.
		/// </summary>
		Radial = 9,

		/// <summary>
		/// Radial centered gradient.
		/// </summary>
		FromCenter = 10,
	}
}
