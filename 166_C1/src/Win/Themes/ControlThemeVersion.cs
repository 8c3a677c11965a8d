/*
 * Exposes the minimum and current theme version strings as the initial and new-backgrounds
 * constants, each a format and assembly version joined by a space.
 */
using System.Reflection;
using SmartAssembly.Attributes;
using C1.Win.Themes.Shared;

namespace C1.Win.Themes
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class ControlThemeVersion
    {
        public static readonly string Min = ThemeVersions.c_Initial;
        public static readonly string Current = ThemeVersions.c_NewBackgrounds;
    }
}
