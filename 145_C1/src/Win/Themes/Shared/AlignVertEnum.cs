/*
 * Vertical alignment choices with fixed values 0 to 2: top, center and bottom.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    internal enum AlignVertEnum
    {
        Top = 0,
        Center = 1,
        Bottom = 2
    }
}
