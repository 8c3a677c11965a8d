/*
 * Alignment choices stored in a single byte, with NotSet as the default zero value.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    internal enum Alignment : byte
    {
        NotSet,
        Near,
        Far,
        Center,
        Spread
    }
}
