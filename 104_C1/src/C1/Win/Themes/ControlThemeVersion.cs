/*
 * Holds two static read-only version strings, named as a minimum and a current value, for other
 * code to read.
 */
namespace C1.Win.Themes
{
	#region ControlThemeVersion
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]

    class ControlThemeVersion
	{
        public static readonly string Min = "1.0 5.0.20133.12";
		public static readonly string Current = "1.1 5.0.20141.20";
	}
	#endregion ControlThemeVersion
}
