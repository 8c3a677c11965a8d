/*
 * Horizontal alignment choices with implicit values, from General at zero to Justify at four.
 */
using System.Reflection;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum AlignHorzEnum
    {
        General,
        Near,
        Center,
        Far ,
        Justify
    } ;
}
