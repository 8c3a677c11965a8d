namespace C1.Win.Themes
{
#if OBFUSCATION
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
#endif
	class ControlThemeVersion
	{
		public static readonly string Min = "1.0 5.0.20133.12";
		public static readonly string Current = "1.1 5.0.20141.20";
	}
}
