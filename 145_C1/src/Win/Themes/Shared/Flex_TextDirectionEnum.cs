/*
 * Text directions stored in one byte, with Normal as zero, then Up and Down.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    internal enum Flex_TextDirectionEnum
        : byte
    {
        Normal = 0,
        Up,
        Down
    }
}
