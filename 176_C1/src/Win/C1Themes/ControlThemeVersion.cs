/*
 * Exposes two static read-only version strings, Min and Current, which here hold the same value.
 */
namespace C1.Win.C1Themes
{
	/// <summary>
	/// Represents versions of themes.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ControlThemeVersion
	{
		public ControlThemeVersion() { }

        public static readonly string Min = "1.1.1 5.0.20141.30";
        public static readonly string Current = "1.1.1 5.0.20141.30";
	}

}
