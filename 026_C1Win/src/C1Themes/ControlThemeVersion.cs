/*
 * Holds two fixed version strings as static read-only fields, a minimum one and a current one.
 */
namespace C1.Win.C1Themes
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ControlThemeVersion
    {
        public static readonly string Min = "1.0 4.5.20133.12";
        public static readonly string Current = "1.1 4.5.20141.20";
    }
}
