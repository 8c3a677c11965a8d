/*
 * Declares the callback through which a control receives a changed theme object.
 */
namespace C1.Win.Themes.Shared
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal interface IC1ThemeControl
    {
        void ThemeChanged(object theme);
    }
}
