/*
 * Image placement choices for a chart with implicit values, from Hide at zero to Tile at eight, so
 * a default-initialized value is Hide.
 */
using System.Reflection;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Chart_AlignImageEnum
    {
        Hide,
        Left,
        Right,
        Top,
        Bottom,
        Center,
        Scale,
        Stretch,
        Tile,
    }
}
