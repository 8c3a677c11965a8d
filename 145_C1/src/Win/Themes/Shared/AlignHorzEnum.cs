/*
 * Horizontal alignment choices with fixed values 0 to 4, so each number stays tied to its member.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    internal enum AlignHorzEnum
    {
        General = 0,
        Near = 1,
        Center = 2,
        Far = 3,
        Justify = 4
    }
}
