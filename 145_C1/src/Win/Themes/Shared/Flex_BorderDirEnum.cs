/*
 * Border directions stored in one byte, with Both as zero.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    internal enum Flex_BorderDirEnum : byte
    {
        Both = 0,
        Horizontal,
        Vertical
    }
}
