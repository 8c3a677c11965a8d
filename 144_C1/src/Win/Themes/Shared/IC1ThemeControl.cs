/*
 * Control that is told when the theme changes; the theme arrives typed as object.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation( Exclude = true, ApplyToMembers=true )]
    internal interface IC1ThemeControl
    {
        void ThemeChanged( object theme );
    }
}
