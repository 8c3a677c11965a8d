namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Specifies the step pattern used when drawing dashed lines with GDI+.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum C1MapDashStyle
	{
		/// <summary>
		/// Specifies a solid line.
		/// </summary>
		Solid = 0,
		/// <summary>
		/// Specifies a line consisting of dashes (e.g.,- - - - - - - - - -).
		/// </summary>
		Dash = 1,
		/// <summary>
		/// Specifies a line consisting of dots (e.g., . . . . . . . . . .)
		/// </summary>
		Dot = 2,
		/// <summary>
		/// Specifies a line consisting of alternating dashes and dots (e.g.,- . - . - . - . - . -).
		/// </summary>
		DashDot = 3,
		/// <summary>
		/// Specifies a line consisting of a repeating pattern of dash-dot-dot (e.g.,- . . - . . - . . - . .).
		/// </summary>
		DashDotDot = 4,
	}
}
