namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Specifies position of <see cref="C1.Win.C1Ribbon.RibbonButton"/> tooltip in <see cref="C1.Win.C1Ribbon.RadialMenu"/>.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum RadialMenuTooltipPosition : byte
	{
		/// <summary>
		/// Hides tooltips.
		/// </summary>
		None = 0,
		/// <summary>
		/// Draw tooltips at left side of items.
		/// </summary>
		Left = 1,
		/// <summary>
		/// Draw tooltips at top of items.
		/// </summary>
		Top = 2,
		/// <summary>
		/// Draw tooltips at right side of items.
		/// </summary>
		Right = 3,
		/// <summary>
		/// Draw tooltips at bottom of items.
		/// </summary>
		Bottom = 4
	}
}
