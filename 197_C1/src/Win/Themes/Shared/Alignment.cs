/*
 * Byte-sized alignment where NotSet is zero, so a default-initialized value means no alignment
 * chosen.
 */
using System.Reflection;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Alignment : byte
    {
        NotSet = 0,
        Near = 1,
        Far = 2,
        Center = 3,
        Spread = 4,
    }
}
