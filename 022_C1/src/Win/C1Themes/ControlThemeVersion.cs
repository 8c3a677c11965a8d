/*
 * Holds two fixed version strings, a minimum and a current one, as static read-only fields.
 */
namespace C1.Win.C1Themes
{
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    class ControlThemeVersion
    {
        public static readonly string Min = "1.0 4.5.20133.12";
        public static readonly string Current = "1.1 4.5.20141.20";
    }
}
