/*
 * Placements for an image, where Hide is the default zero value and the others set position or
 * fill.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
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
