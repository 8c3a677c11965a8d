/*
 * Background gradient choices, with None as the default zero value, followed by Automatic and
 * named color schemes.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    internal enum BackgroundGradient
    {
        None,
        Automatic,
        Silver,
        Blue,
        Gold,
        Olive,
        Vista,
    }
}
