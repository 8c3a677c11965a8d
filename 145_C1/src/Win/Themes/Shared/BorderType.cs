/*
 * Border kinds, with None first as the default zero value, followed by flat, raised, inset and
 * beveled variants.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    internal enum BorderType
    {
        None,
        Flat,
        Raised,
        Inset,
        Groove,
        Fillet,
        RaisedBevel,
        InsetBevel,
    }
}
