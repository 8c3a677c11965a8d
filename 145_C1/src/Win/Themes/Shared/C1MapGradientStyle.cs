/*
 * Gradient fill directions, with None as the default zero value, followed by horizontal, vertical,
 * diagonal and radial variants, each with or without a centered form.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    internal enum C1MapGradientStyle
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
