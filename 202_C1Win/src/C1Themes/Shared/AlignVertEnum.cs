namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Alignment type for a control's item vertically.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum AlignVertEnum
	{
		/// <summary>
		/// Top
		/// </summary>
		Top = 0,

		/// <summary>
		/// Center
		/// </summary>
		Center = 1,

		/// <summary>
		/// Bottom
		/// </summary>
		Bottom = 2,
    }
}
