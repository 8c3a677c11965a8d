/*
 * Gradient fill directions, with None as the default zero value; the members mirror
 * C1MapGradientStyle name for name and in the same order.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    internal enum Chart_GradientStyleEnum
    {
        None,
        Horizontal,
        HorizontalCenter,
        Vertical,
        VerticalCenter,
        Diagonal,
        DiagonalCenter,
        DiagonalBack,
        DiagonalBackCenter,
        Radial,
        FromCenter,
    }
}
