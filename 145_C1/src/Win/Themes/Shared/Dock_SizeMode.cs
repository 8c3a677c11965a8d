/*
 * Size modes, where Normal is the default zero value, followed by Fit and FillToEnd.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    internal enum Dock_SizeMode
    {
        Normal,
        Fit,
        FillToEnd
    }
}
