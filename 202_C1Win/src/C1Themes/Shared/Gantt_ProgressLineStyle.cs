namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Values that specify a style of the progress line.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Gantt_ProgressLineStyle
	{
		/// <summary>
		/// Hides the progress line.
		/// </summary>
		None,
		/// <summary>
		/// Solid line.
		/// </summary>
		Solid,
		/// <summary>
		/// Line consisting of dashes.
		/// </summary>
		Dash,
		/// <summary>
		/// Line consisting of dots.
		/// </summary>
		Dot,
		/// <summary>
		/// Alternating dashes and dots.
		/// </summary>
		DashDot,
		/// <summary>
		/// A repeating pattern of dash, dot and dot.
		/// </summary>
		DashDotDot
	}
}
