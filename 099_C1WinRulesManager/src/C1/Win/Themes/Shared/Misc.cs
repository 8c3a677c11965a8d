/*
 * Declares shared enumerations for theme drawing: background picture placement, border kinds,
 * horizontal and vertical alignment, gradient presets, dash styles and gradient directions, with
 * no behaviour of their own.
 */
using System;

namespace C1.Win.Themes.Shared
{
    // Enum BackgroundPictureDrawModeEnum
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum BackgroundPictureDrawModeEnum
    {
        /// <summary>
        /// Center is 0, so an unset field of this type reads as Center.
        /// </summary>
        Center,
        Stretch,
        Tile,
        Fill
    }

    // Enum BorderType
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum BorderType
    {
        None,
        Flat,
        Raised,
        Inset,
        Groove,
        Fillet,
        RaisedBevel,
        InsetBevel
    }

    // Enum AlignHorzEnum
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum AlignHorzEnum
    {
        /// <summary>
        /// General is 0 here, while Center is 2; AlignVertEnum's Center is 1, so casting between
        /// the two alignment enums changes meaning.
        /// </summary>
        General,
        Near,
        Center,
        Far,
        Justify
    }

    // Enum AlignVertEnum
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum AlignVertEnum
    {
        /// <summary>
        /// Top is 0, the value of a default-initialised field.
        /// </summary>
        Top,
        Center,
        Bottom
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum BackgroundGradient
    {
        /// <summary>
        /// None is 0, so a gradient is off unless set.
        /// </summary>
        None,
        Automatic,
        Silver,
        Blue,
        Gold,
        Olive,
        Vista
    }

    // Enum C1GaugeBorderStyle
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum C1GaugeBorderStyle
    {
        /// <summary>
        /// Solid is 1 here but 0 in C1MapDashStyle because None comes first, so map between these
        /// two enums by name, not by numeric cast.
        /// </summary>
        None,
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot
    }

    // Enum Alignment
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Alignment : byte
    {
        /// <summary>
        /// Backed by a byte; NotSet is 0, so a fresh value is distinguishable from an explicit
        /// Near.
        /// </summary>
        NotSet,
        Near,
        Far,
        Center,
        Spread
    }

    // Enum C1MapDashStyle
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum C1MapDashStyle
    {
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot,
    }

    // Enum C1MapGradientStyle
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum C1MapGradientStyle
    {
        /// <summary>
        /// None is 0 and is the default for an unset gradient style.
        /// </summary>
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
