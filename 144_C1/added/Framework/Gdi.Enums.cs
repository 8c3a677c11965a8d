// The GDI wrappers' enums (in no part), written from their callers with the values of the Win32
// constants they stand for.
using System;

namespace C1.Framework.Drawing.Gdi
{
    /// <summary>Alignment of text in its layout rectangle.</summary>
    public enum StringAlignment
    {
        Near = 0,
        Center = 1,
        Far = 2,
    }

    /// <summary>Text layout options of a <see cref="StringFormat"/>.</summary>
    [Flags]
    public enum StringFormatFlags
    {
        Nothing = 0,
        /// <summary>The text may take several lines.</summary>
        MultiLine = 0x1,
        /// <summary>Lines are not wrapped.</summary>
        NoWrap = 0x2,
        /// <summary>Lines are wrapped at word boundaries only.</summary>
        WordWrap = 0x4,
        /// <summary>Only whole lines are drawn.</summary>
        LineLimit = 0x8,
        /// <summary>Text is not clipped to the layout rectangle.</summary>
        NoClip = 0x10,
        /// <summary>Tab characters are expanded.</summary>
        ExpandTabs = 0x20,
        /// <summary>Vertical text.</summary>
        Vertical = 0x40,
        /// <summary>Text is read from right to left.</summary>
        DirectionRightToLeft = 0x80,
    }

    /// <summary>How ampersand prefixes are shown.</summary>
    public enum HotkeyPrefix
    {
        /// <summary>Ampersands are shown as they are.</summary>
        None = 0,
        /// <summary>The prefixed character is underlined.</summary>
        Show = 1,
        /// <summary>Prefixes are processed but not underlined.</summary>
        Hide = 2,
    }

    /// <summary>How text that does not fit is cut.</summary>
    public enum StringTrimming
    {
        None = 0,
        Character = 1,
        Word = 2,
        EllipsisCharacter = 3,
        EllipsisWord = 4,
        EllipsisPath = 5,
    }

    /// <summary>The unit of tab stops.</summary>
    public enum TabUnit
    {
        /// <summary>Tab stops count average character widths.</summary>
        Character = 0,
        /// <summary>Tab stops are in pixels.</summary>
        Pixel = 1,
    }

    /// <summary>The DrawText format flags (DT_*).</summary>
    [Flags]
    public enum TextFormat
    {
        Default = 0x0,
        HorizontalCenter = 0x1,
        Right = 0x2,
        VerticalCenter = 0x4,
        Bottom = 0x8,
        WordBreak = 0x10,
        SingleLine = 0x20,
        ExpandTabs = 0x40,
        TabStop = 0x80,
        NoClip = 0x100,
        CalculateRectangle = 0x400,
        NoPrefix = 0x800,
        EditControl = 0x2000,
        PathEllipsis = 0x4000,
        EndEllipsis = 0x8000,
        RightToLeft = 0x20000,
        WordEllipsis = 0x40000,
        NoFullWidthCharacterBreak = 0x80000,
        HidePrefix = 0x100000,
    }

    /// <summary>The order in which a transform joins a matrix.</summary>
    public enum TransformOrder
    {
        /// <summary>The new transform is applied first.</summary>
        Prepend = 0,
        /// <summary>The new transform is applied last.</summary>
        Append = 1,
    }

    /// <summary>Hatch patterns (HS_*).</summary>
    public enum HatchStyle
    {
        HORIZONTAL = 0,
        VERTICAL = 1,
        FORWARD_DIAGONAL = 2,
        BACKWARD_DIAGONAL = 3,
        CROSS = 4,
        DIAGONAL_CROSS = 5,
    }

    /// <summary>Colour depths of a bitmap.</summary>
    public enum BitsPerPixel
    {
        Bits1Monochrome = 1,
        Bits4 = 4,
        Bits8 = 8,
        Bits16 = 16,
        Bits24 = 24,
        Bits32 = 32,
    }

    /// <summary>Font output precision (OUT_*).</summary>
    public enum FontOutPrecision : byte
    {
        Default = 0,
        String = 1,
        Character = 2,
        Stroke = 3,
        TrueType = 4,
        Device = 5,
        Raster = 6,
        TrueTypeOnly = 7,
        Outline = 8,
    }

    /// <summary>Font clipping precision (CLIP_*).</summary>
    public enum FontClipPrecision : byte
    {
        Default = 0,
        Character = 1,
        Stroke = 2,
    }

    /// <summary>Font output quality (*_QUALITY).</summary>
    public enum FontQuality : byte
    {
        Default = 0,
        Draft = 1,
        Proof = 2,
        NonAntialiased = 3,
        Antialiased = 4,
        ClearType = 5,
    }

    /// <summary>Font pitch, the low nibble of a LOGFONT's pitch and family (*_PITCH).</summary>
    public enum FontPitch : byte
    {
        DontCare = 0,
        Fixed = 1,
        Variable = 2,
    }

    /// <summary>Font family, the high nibble of a LOGFONT's pitch and family (FF_*).</summary>
    public enum FontFamily : byte
    {
        DontCare = 0x00,
        Roman = 0x10,
        Swiss = 0x20,
        Modern = 0x30,
        Script = 0x40,
        Decorative = 0x50,
    }

    /// <summary>Font character sets (*_CHARSET).</summary>
    public enum GdiFontCharSet : byte
    {
        Ansi = 0,
        Default = 1,
        Symbol = 2,
        ShiftJis = 128,
        Hangul = 129,
        GB2312 = 134,
        ChineseBig5 = 136,
        Oem = 255,
    }
}

namespace C1.Framework.Drawing.Gdi.DeviceContexts
{
    /// <summary>
    /// The unit of page coordinates: the <see cref="System.Drawing.GraphicsUnit"/> values, and Complex
    /// when the device context was changed other than through <see cref="Graphics.PageUnit"/>.
    /// </summary>
    public enum GraphicsUnit
    {
        World = 0,
        Display = 1,
        Pixel = 2,
        Point = 3,
        Inch = 4,
        Document = 5,
        Millimeter = 6,
        Complex = 7,
    }

    /// <summary>Mapping modes of a device context (MM_*).</summary>
    public enum MappingMode
    {
        Text = 1,
        LowMetric = 2,
        HighMetric = 3,
        LowEnglish = 4,
        HighEnglish = 5,
        Twips = 6,
        Isotropic = 7,
        Anisotropic = 8,
    }

    /// <summary>Graphics modes of a device context (GM_*).</summary>
    public enum GraphicsMode
    {
        Compatible = 1,
        Advance = 2,
    }

    /// <summary>Background mix modes of a device context.</summary>
    public enum BackgroundMode
    {
        Transparent = 1,
        Opaque = 2,
    }

    /// <summary>The direction arcs and pies are drawn in (AD_*).</summary>
    public enum CircumDirection
    {
        CounterClockwise = 1,
        Clockwise = 2,
    }

    /// <summary>Polygon fill modes.</summary>
    public enum PolyFillMode
    {
        Alternate = 1,
        Winding = 2,
    }

    /// <summary>Raster operations of bit-block transfers.</summary>
    public enum RasterOperationCode
    {
        SourceCopy = 0x00CC0020,
    }
}

namespace C1.Framework.Platform
{
    /// <summary>Brush styles of a LOGBRUSH.</summary>
    internal enum BrushStyle : uint
    {
        BS_SOLID = 0,
        BS_NULL = 1,
        BS_HATCHED = 2,
    }

    /// <summary>GetDeviceCaps indexes.</summary>
    internal enum DeviceCaps
    {
        BITSPIXEL = 12,
        LOGPIXELSX = 88,
        LOGPIXELSY = 90,
    }
}

namespace C1.Framework.Drawing.Gdi
{
    /// <summary>Font weights (FW_*).</summary>
    public enum FontWeight
    {
        DontCare = 0,
        Thin = 100,
        Light = 300,
        Normal = 400,
        Medium = 500,
        SemiBold = 600,
        Bold = 700,
        Heavy = 900,
    }
}
