/*
 * Text effects stored in one byte, with Flat as zero, then Raised and Inset.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    internal enum Flex_TextEffectEnum : byte
    {
        Flat = 0,
        Raised,
        Inset
    }
}
