/*
 * Border styles stored in one byte, where None is the explicit zero value, followed by line and
 * relief variants.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    internal enum Flex_BorderStyleEnum : byte
    {
        None = 0,
        Flat,
        Double,
        Raised,
        Inset,
        Groove,
        Fillet,
        Dotted
    }
}
