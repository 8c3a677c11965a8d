namespace C1.Win.C1Themes
{
	/// <summary>
	/// Theme versions supported by the controls.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
	class ControlThemeVersion
	{
		/// <summary>
		/// The first version supported by the controls.
		/// </summary>
		public static readonly string Min = "1.0 4.5.20133.12";
		/// <summary>
		/// The current version of the control themes.
		/// </summary>
		public static readonly string Current = "1.1 4.5.20141.20";
	}
}
