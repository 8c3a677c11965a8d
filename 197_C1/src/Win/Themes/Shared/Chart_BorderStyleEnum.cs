/*
 * Chart border styles with implicit values; NotSet is zero and None is one, so an unset default
 * stays distinct from an explicit None.
 */
using System;
using System.Reflection;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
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
        Opaque,
    } ;
}
