/*
 * Holds the option enums the editor controls use for buttons, calendars, input filtering, IME,
 * dropdowns, spinning, validation and display. Most are plain sequential values starting at zero.
 * A few set explicit numbers or are bit flags, and those are the ones to treat with care when
 * adding or reordering members. KanaMode and ReadingStringOutputMode are public; the rest are
 * internal.
 */
using System;
using System.Windows.Forms;
namespace C1.Win.Input.GrapeCity.Editors
{
    [Serializable]
    internal enum ButtonPosition
    {
        LeftInside,
        LeftOutside,
        RightInside,
        RightOutside
    }
    [Serializable]
    internal enum ButtonVisibility
    {
        NotShown,
        ShowAlways,
        ShowOnFocus
    }
    [Serializable]
    internal enum CalendarNavigators
    {
        None,
        Buttons,
        ScrollBar,
        Outlook
    }
    [Serializable]
    internal enum CalendarType
    {
        MonthDay,
        YearMonth
    }
    [Serializable]
    internal enum CalendarYear
    {
        Normal,
        Fiscal
    }
    [Serializable]
    internal enum ClipContent
    {
        IncludeLiterals,
        ExcludeLiterals
    }
    /// <summary>
    /// Text comparisons only. It has no ordering operators, unlike ComparedOperator below, which
    /// adds the greater and smaller tests.
    /// </summary>
    internal enum CompareStringOperator
    {
        Equals,
        NotEquals,
        Contains,
        StartsWith,
        EndsWith
    }
    internal enum ComparedOperator
    {
        Equals,
        NotEquals,
        GreaterThan,
        GreaterThanOrEquals,
        SmallerThan,
        SmallerThanOrEquals
    }
    /// <summary>
    /// Same members in the same order as the public ConvertMode in Framework.Input, so the numeric
    /// values of the two line up.
    /// </summary>
    [Serializable]
    internal enum ConvertMode
    {
        NoCandidate,
        ShowCandidate,
        FirstInCandidate
    }
    /// <summary>
    /// CrLfMode and TabCharMode below share these three members, so NoControl 0, Filter 1 and Cut 2
    /// hold for both; DecimalMode has no NoControl, so its Filter is 0.
    /// </summary>
    internal enum CrLfMode
    {
        NoControl,
        Filter,
        Cut
    }
    internal enum DataDisplayType
    {
        Text,
        Image
    }
    internal enum DateSpinMode
    {
        Field,
        Value
    }
    /// <summary>
    /// NotSet is -1 so that Sunday through Saturday take 0 to 6, the same numbers System.DayOfWeek
    /// uses.
    /// </summary>
    [Serializable]
    internal enum DayOfWeek
    {
        NotSet = -1,
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday
    }
    [Serializable]
    internal enum DayType
    {
        Normal,
        Holiday,
        ForcedWorkday,
        ForcedHoliday,
        OverriddenHoliday,
        DayOfWeekHoliday
    }
    internal enum DecimalMode
    {
        Filter,
        Cut
    }
    internal enum DisplayAlignment
    {
        None,
        Distributed,
        DistributedWithWhiteSpace
    }
    internal enum DropDownAnimation
    {
        None,
        Scroll,
        Slide,
        Fade,
        Center,
        Extend,
        Drag
    }
    /// <summary>
    /// The six directions take 0 to 5; Default is fixed at 7, leaving 6 unused.
    /// </summary>
    internal enum DropDownDirection
    {
        AboveLeft,
        AboveRight,
        BelowLeft,
        BelowRight,
        Left,
        Right,
        Default = 7
    }
    [Serializable]
    internal enum EditMode
    {
        Insert,
        Overwrite,
        FixedInsert,
        FixedOverwrite
    }
    internal enum EllipsisMode
    {
        None,
        EllipsisEnd,
        EllipsisPath
    }
    [Serializable]
    internal enum EmptyRows
    {
        StartEmpty,
        AllAtEnd
    }
    internal enum EraPattern
    {
        EraName,
        AbbreviatedEraName,
        Symbol
    }
    internal enum ExitOnLeftRightKey
    {
        None,
        Left,
        Right,
        Both
    }
    internal enum FieldsEditMode
    {
        LeftSide,
        RightSide,
        Unfixed
    }
    /// <summary>
    /// Flat, Popup, Standard and System take 0 to 3, the same numbers as
    /// System.Windows.Forms.FlatStyle; the later styles continue from 4.
    /// </summary>
    internal enum FlatStyleEx
    {
        Flat,
        Popup,
        Standard,
        System,
        ActiveFlat,
        Professional,
        Office2007Blue,
        Office2007Black,
        Office2007Silver
    }
    [Serializable]
    internal enum FocusRectangle
    {
        Normal,
        Box,
        ThreeD,
        FlatButton
    }
    [Serializable]
    internal enum HighlightText
    {
        None,
        Field,
        All
    }
    [Serializable]
    internal enum HolidayOverride
    {
        None,
        NextDay,
        NextWorkDay
    }
    internal enum Hour12Mode
    {
        Hour12As0,
        Hour0As12
    }
    internal enum IPMode
    {
        IPv4,
        IPv6,
        MixedIPv6
    }
    /// <summary>
    /// Mirrors the public ImeSentenceMode in Framework.Input member for member, from Inherit 0 to
    /// Direct 5.
    /// </summary>
    [Serializable]
    internal enum ImeSentenceMode
    {
        Inherit,
        NoControl,
        Normal,
        BiasForNames,
        BiasForSpeech,
        Direct
    }
    /// <summary>
    /// Every member has an explicit value and they are not listed in numeric order, so a new member
    /// needs its own number. The values mix decimal and hex literals; Default is 0 and Search is
    /// 50.
    /// </summary>
    internal enum InputScopeNameValue
    {
        AlphanumericFullWidth = 41,
        AlphanumericHalfWidth = 40,
        Default = 0,
        EmailSmtpAddress = 5,
        Hanja = 0x2f,
        HanjaFullWidth = 0x31,
        HanjaHalfWidth = 0x30,
        Hiragana = 0x2c,
        KatakanaFullWidth = 0x2e,
        KatakanaHalfWidth = 0x2d,
        Number = 0x1d,
        NumberFullWidth = 0x27,
        Search = 50,
        TelephoneNumber = 0x20,
        Url = 1
    }
    [Serializable]
    internal enum InputStatus
    {
        Empty,
        Part,
        Full
    }
    /// <summary>
    /// Public, unlike most enums here; None comes last, at 3.
    /// </summary>
    public enum KanaMode
    {
        KatakanaHalf,
        Katakana,
        Hiragana,
        None
    }
    /// <summary>
    /// Bit flags, one bit per action, so actions combine: NextControl | Clear is 0x11. A new action
    /// needs the next unused bit, 0x800.
    /// </summary>
    [Serializable, Flags]
    internal enum KeyActions
    {
        NextControl = 1,
        PreviousControl = 2,
        NextField = 4,
        PreviousField = 8,
        Clear = 0x10,
        DropDown = 0x20,
        SpinUp = 0x40,
        SpinDown = 0x80,
        Now = 0x100,
        ThreeZero = 0x200,
        PopUp=0x400
    }
    /// <summary>
    /// The five groups take 0 to 4; Output jumps to 0x62, and Indicator follows at 0x63.
    /// </summary>
    [Serializable]
    internal enum KeyGroups
    {
        NumKeys,
        MemoryKeys,
        MathKeys,
        ResetKeys,
        EditKeys,
        Output = 0x62,
        Indicator
    }
    internal enum LengthUnit
    {
        Char,
        Byte,
        TextElement
    }
    internal enum LineDashStyle
    {
        None,
        Solid,
        Dashed,
        Dotted,
        DashDot,
        DashDotDot
    }
    internal enum MaxMinBehavior
    {
        AdjustToMaxMin,
        Clear,
        Restore,
        CancelInput,
        Keep
    }
    internal enum MonthPattern
    {
        MonthName,
        AbbreviatedMonthName,
        Number
    }
    /// <summary>
    /// Default takes 0, so January through December map to 1 to 12.
    /// </summary>
    [Serializable]
    internal enum Months
    {
        Default,
        January,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }
    [Serializable]
    internal enum NavigatorOrientation
    {
        Left,
        Top,
        Right,
        Bottom
    }
    internal enum NumberSpinMode
    {
        Field,
        Value,
        Digits
    }
    internal enum PasswordRevelationMode
    {
        None,
        ShowEyeButton,
        ShowLastTypedChar
    }
    [Serializable]
    internal enum PickDays
    {
        NormalDay,
        TrailingDay,
        MinMaxDay
    }

    public enum ReadingStringOutputMode
    {
        Append,
        Replace,
        Intelligence
    }

    internal enum RoundPattern
    {
        Ceiling,
        Floor,
        MidpointRoundAwayFromZero,
        MidpointRoundToEven
    }
    [Serializable]
    internal enum ScrollBarMode
    {
        Fixed,
        Automatic
    }
    [Serializable]
    internal enum ScrollTipAlignment
    {
        Default,
        TopLeft,
        BottomRight,
        Center
    }
    [Serializable]
    internal enum ShowLiterals
    {
        Always,
        PostDisplay,
        PreDisplay
    }
    internal enum SideButtonBehavior
    {
        None,
        SpinUp,
        SpinDown
    }
    internal enum SignState
    {
        None,
        Positive,
        Negative
    }
    internal enum SymbolDirection
    {
        Left,
        Up,
        Right,
        Down
    }
    /// <summary>
    /// None is -1, so the first real symbol, Arrow, is 0 and ZoomOut is 10.
    /// </summary>
    internal enum Symbols
    {
        None=-1,
        Arrow,
        ArrowUnderline,
        ArrowDoubleUnderline,
        ArrowThickUnderline,
        ArrowOverline,
        ArrowDoubleOverline,
        ArrowThickOverline,
        DoubleArrow,
        Dot,
        ZoomIn,
        ZoomOut
    }
    internal enum SystemSoundType
    {
        Asterisk,
        Beep,
        Exclamation,
        Hand,
        Question
    }
    [Serializable]
    internal enum TabAction
    {
        Control,
        Field
    }
    internal enum TabCharMode
    {
        NoControl,
        Filter,
        Cut
    }
    /// <summary>
    /// Marked Obsolete, so references to it produce obsolete warnings.
    /// </summary>
    [Serializable]
    [Obsolete]
    internal enum Templates
    {
        Outlook,
        MonthCalendar,
        System
    }
    [Serializable]
    internal enum TextEffect
    {
        Flat,
        Inset,
        Raised,
        InsetLite,
        RaisedLite
    }
    internal enum ToolBarDockPositionStyle
    {
        Left,
        Right,
        Top,
        Bottom
    }
    /// <summary>
    /// Values run in declaration order from Copy at 0, so None, placed last, is 19; adding an
    /// action before None shifts None's value.
    /// </summary>
    internal enum ToolStripButtonAction
    {
        Copy,
        Paste,
        Cut,
        Delete,
        Undo,
        Redo,
        InsertImage,
        AlignmentLeft,
        AlignmentCenter,
        AlignmentRight,
        Bullet,
        IndentIncrease,
        IndentDecrease,
        Bold,
        Italic,
        Underline,
        Strikeout,
        LoadFile,
        SaveFile,
        None
    }
    /// <summary>
    /// Bit flags with None as 0; options combine, for example PressAndHold | TapGripper is 0x5.
    /// </summary>
    [Flags]
    internal enum TouchToolBarDisplayOptions
    {
        None = 0,
        PressAndHold = 0x1,
        TapSelection = 0x2,
        TapGripper = 0x4
    }
    /// <summary>
    /// ValidateModeEx below shares these two values and adds ValidateEx at 2.
    /// </summary>
    internal enum ValidateMode
    {
        ValidateNone,
        Validate
    }
    internal enum ValidateModeEx
    {
        ValidateNone,
        Validate,
        ValidateEx
    }
    /// <summary>
    /// Keep is 0 here but 4 in MaxMinBehavior, so a numeric cast between the two enums does not
    /// preserve the meaning of Keep.
    /// </summary>
    internal enum ValueProcessOption
    {
        Keep,
        Clear,
        Restore
    }
    /// <summary>
    /// Same numbering as SignState: NoControl 0, Positive 1, Negative 2.
    /// </summary>
    internal enum ValueSignControl
    {
        NoControl,
        Positive,
        Negative
    }
    /// <summary>
    /// One bit per week; All is 0x3F, the OR of FirstWeek through LastWeek, so a mask with every
    /// week set equals All.
    /// </summary>
    [Flags]
    internal enum WeekFlags
    {
        None=0,
        FirstWeek=0x01,
        SecondWeek=0x02,
        ThirdWeek=0x04,
        FourthWeek=0x08,
        FifthWeek=0x10,
        LastWeek=0x20,
        All=0x3F
    }
    internal enum WeekdayPattern
    {
        WeekdayName,
        AbbreviatedWeekdayName
    }
    internal enum WrapMode
    {
        NoWrap,
        WordWrap,
        CharWrap
    }
    internal enum YearDigitType
    {
        FourDigitYear,
        TwoDigitYear
    }
}
