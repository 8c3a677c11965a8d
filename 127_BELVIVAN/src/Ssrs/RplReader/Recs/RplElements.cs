/*
 * Defines the enumerations, most of them backed by byte, that name the codes used by the RPL
 * record classes: sort order, size units, item edge and toggle bits, tablix row and member flags,
 * text, border and background styling, value type codes, image formats and calendars. It also
 * declares a parameterless factory delegate for RplRec. Because the members carry explicit
 * numbers, a raw byte can be cast straight to a member, and several enums add alias names that
 * share a value.
 */
using System;

namespace BELVIVAN.Ssrs.RplReader.Recs
{
    public enum SortType : byte {
        None,
        Ascending,
        Descending,
    };
    /// <summary>
    /// RplSizeType keeps the default int base, unlike most enums here; because each alias shares
    /// its value with a lowercase member, ToString on such a value may return either name, so
    /// compare values, not strings.
    /// </summary>
    public enum RplSizeType {
        pt,
        pc,
        inch,
        mm,
        cm,
        Point = pt, Pica = pc, Inch = inch, Mm = mm, Cm = cm, // the WPF importer's (075) names
    };
    [Flags]
    public enum ItemState : byte {
        None =       0x00,
        OmitTop =    0x01,
        OmitBottom = 0x02,
        OmitLeft =   0x04,
        OmitRight =  0x08,
        HasToggle =  0x10,
        ToggleCollapse = 0x20,
        SpanPages =  0x40,
        Reserved =   0x80,
        TopEdge = OmitTop, BottomEdge = OmitBottom, LeftEdge = OmitLeft, RightEdge = OmitRight, // the importers' names: a cell is on an edge when its bit is clear
    };
    [Flags]
    public enum RowFlags : byte {
        None =                  0x00,
        FixedRows =             0x01,
        SharedLayoutRow =       0x02,
        /// <summary>
        /// 0x03 is FixedRows | SharedLayoutRow together, so HasFlag(UseSharedLayoutRow) is true
        /// only when both bits are set.
        /// </summary>
        UseSharedLayoutRow =    0x03,
    }
    [Flags]
    public enum TablixMemberState : byte {
        None =          0x00,
        HasToggle =     0x1,
        ToggleCollapse =0x2,
        InnerMost =     0x4,
    };
    [Flags]
    public enum TablixMemberDefState : byte {
        None =         0x00,
        Column =       0x01,
        Static =       0x02,
        StaticHeadersTree = 0x04,
    }
    public enum MarkupType : byte {
        None = 0,
        HTML = 1,
        RTF = 2,
    };
    public enum UnicodeBiDi : byte {
        Normal =        0,
        Embed =         1,
        BiDiOverride =  2,
    };
    public enum Direction : byte {
        LTR = 0,
        RTL = 1,
    };
    public enum WritingMode : byte {
        Horizontal =    0,
        Vertical =      1,
        Rotate270 =     2,
        Tb_Rl = Vertical, Rl_Tb = Vertical, Lr_Tb = Rotate270, // the importers' names (Vertical is laid right to left, Rotate270 left to right)
    };
    public enum BackgroundRepeatType : byte {
        Repeat =        0,
        Clip =          1,
        RepeatX =       2,
        RepeatY =       3,
        All = Repeat, X = RepeatX, Y = RepeatY, // the WinForms importer's (095) names
    };
    public enum VerticalAlign : byte {
        Top =           0,
        Middle =        1,
        Bottom =        2,
    };
    public enum TextDecoration : byte {
        None =          0,
        Underline =     1,
        Overline =      2,
        LineThrough =   3,
    };
    public enum BorderStyle : byte {
        None =          0,
        Dotted =        1,
        Dashed =        2,
        Solid =         3,
        Double =        4,
    };
    public enum TextAlign : byte {
        General = 0,
        Left =  1,
        Center = 2,
        Right = 3,
        Default = General, // the WPF importer's name
    };
    public enum FontWeight : byte {
        Normal =        0,
        Thin =          1,
        ExtraLight =    2,
        Light =         3,
        Medium =        4,
        SemiBold =      5,
        Bold =          6,
        ExtraBold =     7,
        Heavy =         8,
        /// <summary>
        /// Numeric order here is not weight order: Normal is 0 and Thin is 1, so Normal &lt; Thin
        /// holds even though Thin is the lighter weight.
        /// </summary>
        W100 = Thin, W200 = ExtraLight, W300 = Light, W400 = Normal, W500 = Medium, W600 = SemiBold, W700 = Bold, W800 = ExtraBold, W900 = Heavy, // the WPF importer's names
    };
    public enum SlantType : byte {
        LeftBottomToRightTop = 0,
        LeftTopToRightBottom = 1,
    };
    public enum SizingType : byte {
        AutoSize = 0,
        Fit = 1,
        FitProportional = 2,
        Clip = 3,
    }
    public enum ShapeType : byte {
        Rectangle = 0,
        Polygon = 1,
        Circle = 2,
    }
    public enum ListType : byte {
        None = 0,
        Numbered = 1,
        Bulleted = 2,
    }
    /// <summary>
    /// Inside this namespace the unqualified name TypeCode means this enum, not System.TypeCode,
    /// despite the using directive; the codes are not contiguous (no 5, 8, 10 or 16), and casting
    /// an unlisted byte yields an unnamed value rather than an error.
    /// </summary>
    public enum TypeCode : byte {
        Boolean = 3,
        Char = 4,
        Byte = 6,
        Int16 = 7,
        Int32 = 9,
        Int64 = 11,
        Single = 12,
        Double = 13,
        Decimal = 14,
        DateTime = 15,
        String = 17,
        String2 = 18,
        Null = 0, TimeSpan = 19, // the importers' codes of a value with no type (075) and of a time span (095)
    }
    public enum ImageRawFormat : byte {
        BMP,
        JPEG,
        GIF,
        PNG,
    };
    public enum RplFontStyle : byte {
        Normal = 0,
        Italic = 1
    }
    public enum ByteBool : byte {
        False = 0,
        True = 1,
    }
    public enum CalendarType : byte
    {
        Gregorian = 0,
        GregorianArabic = 1, 
        GregorianMiddleEastFrench = 2,
        GregorianTransliteratedEnglish = 3,
        GregorianTransliteratedFrench = 4,
        GregorianUSEnglish = 5,
        Hebrew = 6,
        Hijri = 7,
        Japanese = 8,
        Korean = 9,
        Julian = 10,
        Taiwan = 11,
        ThaiBuddist = 12,
    }
    /// <summary>
    /// NumeralVariantType is int-based and starts at 1, so default(NumeralVariantType), which is 0,
    /// matches no named member.
    /// </summary>
    public enum NumeralVariantType
    {
        Default = 1,
        Dig01234567890 = 2,
        Traditional = 3,
        SimplifiedNumberFormat = 4,
        TraditionalNumberFormat = 5,
        WideVersionsOfRegularDigits = 6,
        KoNumeralLanguages = 7,
    }
    /// <summary>
    /// Parameterless factory signature that returns an RplRec.
    /// </summary>
    public delegate RplRec CreateRplRec();
}
