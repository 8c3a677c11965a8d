/*
 * Border styles in which NotSet, the default zero value, is kept apart from None and Empty, so
 * "not chosen" can be told from "no border".
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    internal enum Chart_BorderStyleEnum
    {
        NotSet,
        None,
        Empty,
        Solid,
        Raised,
        Inset,
        RaisedBevel,
        InsetBevel,
        Groove,
        Fillet,
        Double,
        Dashed,
        Opaque
    }
}
