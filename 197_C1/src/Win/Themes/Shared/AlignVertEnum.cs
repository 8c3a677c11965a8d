/*
 * Vertical alignment choices with implicit values: Top zero, Center one, Bottom two.
 */
using System.Reflection;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum AlignVertEnum
    {
        Top,
        Center,
        Bottom,
    } ;
}
