/*
 * Content display choices stored in one byte, where TextOnly is zero and None is last.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    internal enum Flex_DisplayEnum : byte
    {
        TextOnly = 0,
        ImageOnly,
        Overlay,
        Stack,
        None
    }
}
