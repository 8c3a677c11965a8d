/*
 * Declares internal enumerations that name visual options for text and picture alignment, borders
 * and line styles, gradients, chart, grid, dock, Gantt and ribbon settings, image scaling and
 * visual styles, plus one interface for receiving a theme. The types hold no state and no logic;
 * each enum is only a set of named constants. Most members take implicit consecutive values, so
 * their order fixes their numbers, and several types are narrowed to byte storage. Any code that
 * stores or casts these numbers depends on that order, so inserting a member in the middle shifts
 * every later value.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace C1.Win.Themes.Shared
{
    /// <summary>
    /// General is explicitly 0, so default(AlignHorzEnum) is General; Near through Justify follow
    /// as 1 to 4.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum AlignHorzEnum
    {
        General = 0,
        Near,
        Center,
        Far,
        Justify
    }

    /// <summary>
    /// Top is 0 and therefore the default; Center is 1 and Bottom is 2.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum AlignVertEnum
    {
        Top = 0,
        Center,
        Bottom
    }

    /// <summary>
    /// Stored in one byte; NotSet is 0, so an unassigned field reads as NotSet, and Near, Far,
    /// Center and Spread become 1 to 4, with Far ahead of Center unlike AlignHorzEnum.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Alignment : byte
    {
        NotSet = 0,
        Near,
        Far,
        Center,
        Spread
    }

    /// <summary>
    /// None is 0, so a default value means no gradient; the last member, Vista, is 6.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum BackgroundGradient
    {
        None = 0,
        Automatic,
        Silver,
        Blue,
        Gold,
        Olive,
        Vista
    }

    /// <summary>
    /// Values are implicit, Center 0 through Fill 3; the grid enum of the same name numbers these
    /// members 5, 8, 7 and 9, so converting between the two has to go by member name rather than by
    /// cast.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum BackgroundPictureDrawModeEnum
    {
        Center,
        Stretch,
        Tile,
        Fill,
    }

    /// <summary>
    /// Names and values, None 0 through InsetBevel 7, match BorderTypeEnum in the grid namespace,
    /// so a numeric cast between them keeps the member.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum BorderType
    {
        None = 0,
        Flat,
        Raised,
        Inset,
        Groove,
        Fillet,
        RaisedBevel,
        InsetBevel,
    }

    /// <summary>
    /// None sits at 0, so Solid is 1 and DashDotDot is 5; C1MapDashStyle lists the same dash names
    /// without None, so each of them is one lower there.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum C1GaugeBorderStyle
    {
        None,
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot,
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum C1MapDashStyle
    {
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot
    }

    /// <summary>
    /// Same names in the same order as Chart_GradientStyleEnum, None 0 to FromCenter 10, so the
    /// numbers of the two enums line up.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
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
        FromCenter
    }

    /// <summary>
    /// Hide is 0, so a default value selects hiding; Tile, the last member, is 8.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Chart_AlignImageEnum
    {
        Hide = 0,
        Left,
        Right,
        Top,
        Bottom,
        Center,
        Scale,
        Stretch,
        Tile,
    }

    /// <summary>
    /// NotSet at 0 is separate from None at 1, so an unassigned value can be told apart from an
    /// explicit choice of no border.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Chart_BorderStyleEnum
    {
        NotSet = 0,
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
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Chart_GradientStyleEnum
    {
        None = 0,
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

    /// <summary>
    /// Each value times 90 gives the number in its name: Rotate90 is 1, Rotate180 is 2, Rotate270
    /// is 3.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Chart_RotationEnum
    {
        Rotate0 = 0,
        Rotate90,
        Rotate180,
        Rotate270,
    }

    /// <summary>
    /// System is 0 here but 1 in ThemeVisualStyle, and the style names that follow appear in a
    /// different order, so these two enums convert by name, not by cast.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum CheckBoxStyleEnum
    {
        System = 0,
        Office2007Black,
        Office2007Blue,
        Office2007Silver,
        Office2010Black,
        Office2010Blue,
        Office2010Silver,
        Office2013,
        Windows10,
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Dock_SizeMode
    {
        Normal = 0,
        Fit,
        FillToEnd,
    }

    /// <summary>
    /// Both is 0, so a zeroed byte means both directions.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_BorderDirEnum : byte
    {
        Both = 0,
        Horizontal,
        Vertical
    }

    /// <summary>
    /// None 0 through Dotted 7; Double sits at 2 here, so Raised is 3 while it is 2 in BorderType.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_BorderStyleEnum : byte
    {
        None = 0,
        Flat,
        Double,
        Raised,
        Inset,
        Groove,
        Fillet,
        Dotted
    }

    /// <summary>
    /// TextOnly is 0 and None is last at 4, so a zeroed byte reads as TextOnly, not None.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_DisplayEnum : byte
    {
        TextOnly = 0,
        ImageOnly,
        Overlay,
        Stack,
        None
    }

    /// <summary>
    /// Byte-backed, None 0 through Inset 5.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_FocusRectEnum : byte
    {
        None = 0,
        Light,
        Heavy,
        Solid,
        Raised,
        Inset
    }

    /// <summary>
    /// Same names, values and byte storage as TextDirection further down, so a cast between them
    /// keeps the member.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_TextDirectionEnum : byte
    {
        Normal = 0,
        Up,
        Down
    }

    /// <summary>
    /// Flat is 0, Raised 1, Inset 2.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_TextEffectEnum : byte
    {
        Flat = 0,
        Raised,
        Inset
    }

    /// <summary>
    /// The type has no Flags attribute and its values run 0 to 8 in sequence, so each member is one
    /// choice; combining with | gives another member, e.g. Lines (1) | Symbols (2) is 3, which is
    /// ButtonBar.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_TreeStyleFlags : byte
    {
        None = 0,
        Lines,
        Symbols,
        ButtonBar,
        Leaf,
        Complete,
        Simple,
        CompleteLeaf,
        SimpleLeaf,
    }

    /// <summary>
    /// No explicit values: Near is 0 and TextOnly, the last, is 7.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum ForegroundPicturePosition
    {
        Near,
        Far,
        LeftOfText,
        RightOfText,
        TopOfText,
        BottomOfText,
        PictureOnly,
        TextOnly,
    }

    /// <summary>
    /// None is 0 and HalfFrame, the last, is 9.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Gantt_BarShape
    {
        None = 0,
        ThickBar,
        TopBar,
        MiddleBar,
        BottomBar,
        TopLine,
        MiddleLine,
        BottomLine,
        Frame,
        HalfFrame
    }

    /// <summary>
    /// Empty 0, SolidBrush 1 and Gradient 2 come first, then the pattern names from Percent25 at 3
    /// to ZigZag at 14.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Gantt_HatchPattern
    {
        Empty = 0,
        SolidBrush,
        Gradient,
        Percent25,
        Percent50,
        Percent70,
        ForwardDiagonal,
        BackwardDiagonal,
        DiagonalCross,
        Vertical,
        Horizontal,
        NarrowVertical,
        NarrowHorizontal,
        Confetti,
        ZigZag,
    }

    /// <summary>
    /// Same names and order as C1GaugeBorderStyle, None 0 through DashDotDot 5, so values match.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Gantt_ProgressLineStyle
    {
        None = 0,
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot
    }

    /// <summary>
    /// None is 0, then fourteen task fields from Name at 1 to Notes at 14.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Gantt_TaskProperty
    {
        None = 0,
        Name,
        Mode,
        Calendar,
        Duration,
        DurationUnits,
        Start,
        Finish,
        PercentComplete,
        Deadline,
        ConstraintType,
        ConstraintDate,
        Predecessors,
        ResourceNames,
        Notes
    }

    /// <summary>
    /// None is 0 and Radial is 5.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum GradientMode
    {
        None,
        Horizontal,
        Vertical,
        DiagonalDown,
        DiagonalUp,
        Radial
    }

    /// <summary>
    /// FullWidth takes 0, which pushes the two shared style names to 1 and 2, one above their
    /// numbers in WeekTabStyle.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum GroupTabStyle
    {
        FullWidth = 0,
        Office2007,
        Office2016
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal interface IC1ThemeControl
    {
        /// <summary>
        /// The theme arrives typed as object, so each implementer has to check or cast it before
        /// use.
        /// </summary>
        void ThemeChanged(object theme);
    }

    /// <summary>
    /// Clip is 0 and the default; Hide comes last at 7.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum ImageScaling
    {
        Clip = 0,
        Stretch,
        Scale,
        Tile,
        TileStretch,
        TileStretchHorizontal,
        TileStretchVertical,
        Hide,
    }

    /// <summary>
    /// Classic is 0 and Original is 7.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum ImageSetEnum
    {
        Classic = 0,
        Flat,
        XP,
        XP2,
        XP3,
        Adobe,
        OsX,
        Original,
    }

    /// <summary>
    /// None is 0 and Inset is 4.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum LineStyle
    {
        None = 0,
        Single,
        Double,
        Raised,
        Inset,
    }

    /// <summary>
    /// Numbering starts at 2 with gaps: the implicit members become 3 and 6, and 0, 1 and 4 have no
    /// name, so default(PaletteType) is the unnamed 0.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum PaletteType
    {
        Office2007 = 2,
        Office2010,
        Office2016 = 5,
        Office2016Dark
    }

    /// <summary>
    /// Byte-backed; None is 0, then Left, Top, Right and Bottom are 1 to 4.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum RadialMenuTooltipPosition : byte
    {
        None = 0,
        Left,
        Top,
        Right,
        Bottom,
    }

    /// <summary>
    /// Colorful is 0; DarkGray is 2 here but 0 in Ribbon_ThemeLightness, and White is 3 here versus
    /// 2 there.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Ribbon365_ThemeLightness
    {
        Colorful = 0,
        Black,
        DarkGray,
        White,        
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Ribbon_ThemeColor
    {
        /// <summary>
        /// Members are in alphabetical order, Azure 0 through Violet 7.
        /// </summary>
        Azure = 0,
        Blue,
        Green,
        Orange,
        Orchid,
        Red,
        Teal,
        Violet,
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Ribbon_ThemeLightness
    {
        DarkGray = 0,
        LightGray,
        White,
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum TextDirection : byte
    {
        Normal = 0,
        Up,
        Down
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum ThemeVisualStyle
    {
        /// <summary>
        /// Custom is 0 and System 1, followed by nineteen named styles ending with WindowsXP at 20.
        /// </summary>
        Custom = 0,
        System,
        Office2007Blue,
        Office2007Black,
        Office2007Silver,
        Office2010Blue,
        Office2010Black,
        Office2010Silver,
        Windows7,
        WinXPBlue,
        WinXPSilver,
        WinXPOlive,
        Royale,
        Yahoo,
        Aero,
        Office2003Blue,
        Office2003Olive,
        Office2003Silver,
        OfficeXP,
        Classic,
        WindowsXP
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum TreeViewBorderStyleEnum
    {
        /// <summary>
        /// The first member is 0 and None is 1, so a default value is ColumnsHeaderOnly, not None.
        /// </summary>
        ColumnsHeaderOnly,
        None,
        ColumnsLineOnly,
        Full,
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum WeekTabStyle
    {
        Office2007 = 0, Office2016
    }
}
