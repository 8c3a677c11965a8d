using System;
using System.Windows.Forms;
using System.Data.Common;
using C1.C1Report;

namespace C1.Win.C1ReportDesigner
{
    public enum AlignOperationEnum
    {
        BringToFront,
        SendToBack,
        AlignToGrid,
        SizeToGrid,
        AlignCenter,
        AlignMiddle,
        AlignLeft,
        AlignRight,
        AlignTop,
        AlignBottom,
        HeightToTallest,
        HeightToShortest,
        WidthToWidest,
        WidthToNarrowest,
        EqualHorizontalSpacing,
        IncreaseHorizontalSpacing,
        DecreaseHorizontalSpacing,
        EqualVerticalSpacing,
        IncreaseVerticalSpacing,
        DecreaseVerticalSpacing,
        FormatAsTableRow
    }

    /// <summary>
    /// Both equals 3, the bitwise OR of the other two values, so the values are meant to be tested
    /// as bits even though the enum lacks [Flags].
    /// </summary>
    public enum AutoAdjustEnum
    {
        None = 0,
        ReportWidth = 1,
        SectionHeight = 2,
        Both = ReportWidth | SectionHeight
    }

    /// <summary>
    /// Represents the method that will handle the CreateField event.
    /// </summary>
    public delegate void CreateFieldEventHandler(object sender, CreateFieldEventArgs e);

    /// <summary>
    /// Represents the method that will handle the DeleteField event.
    /// </summary>
    public delegate void DeleteFieldEventHandler(object sender, DeleteFieldEventArgs e);

    /// <summary>
    /// Represents the method that will handle the MoveCopyFields event.
    /// </summary>
    public delegate void MoveCopyFieldsEventHandler(object sender, MoveCopyFieldsEventArgs e);

    public enum GridUnitsEnum
    {
        Auto,
        Metric,
        English,
        Custom
    }

    public enum HitCodeEnum
    {
        /// <summary>
        /// The values are explicit, so reordering members does not change stored or compared codes;
        /// Nowhere is 0 and is therefore the default value.
        /// </summary>
        Nowhere = 0,
        Empty = 1,
        RulerHorz = 2,
        RulerVert = 3,
        EdgeRight = 4,
        EdgeBottom = 5,
        SectionHdr = 6,
        SectionBox = 7,
        SortBox = 8,
        Section = 9,
        Field = 10,
    }

    [Flags]
    public enum HitHandleFlags
    {
        None = 0,
        Left = 1,
        Center = 2,
        Right = 4,
        /// <summary>
        /// Horz is 7, which is Left | Center | Right, so one test against it matches any horizontal
        /// handle.
        /// </summary>
        Horz = 7,
        Top = 8,
        CenterV = 16,
        Bottom = 32,
        /// <summary>
        /// Vert is 56, which is Top | CenterV | Bottom.
        /// </summary>
        Vert = 56,
    }

    /// <summary>
    /// Tracks which mouse gesture is in progress; None means no gesture.
    /// </summary>
    internal enum MouseStateEnum
    {
        None,
        SizeWidth,
        SizeHeight,
        SizeField,
        PreMoveField,
        MoveField,
        Select,
        SelectRuler,
    }

    // indicates command to perform on an existing selection 
    internal enum SelectCmd
    {
        Select,         // select the specified item
        Deselect,       // deselect the specified item
        Toggle,         // toggle the specified item
    }

    /// <summary>
    /// Represents the method that will handle the RenderField event.
    /// </summary>
    public delegate void RenderFieldEventHandler(object sender, RenderFieldEventArgs e);

    /// <summary>
    /// Represents the method that will handle the RenderSectionHeader event.
    /// </summary>
    public delegate void RenderSectionHeaderEventHandler(object sender, RenderSectionHeaderEventArgs e);

    /// <summary>
    /// Represents the method that will handle the ResizeFieldSection event.
    /// </summary>
    public delegate void ResizeFieldSectionEventHandler(object sender, ResizeFieldSectionEventArgs e);

    [Flags]
    public enum ShowRulerFlags
    {
        None = 0,
        Horizontal = 1,     // horizontal ruler showing
        Vertical = 2,       // vertical ruler showing
        /// <summary>
        /// Both is 3, the two ruler bits together.
        /// </summary>
        Both = Horizontal | Vertical,
    }
}
