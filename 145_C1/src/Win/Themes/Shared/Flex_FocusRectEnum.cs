/*
 * Focus rectangle styles stored in one byte, where None is the explicit zero value, followed by
 * five drawing styles.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    internal enum Flex_FocusRectEnum : byte
    {
        None = 0,
        Light,
        Heavy,
        Solid,
        Raised,
        Inset
    }
}
