// The Gantt view's enums. Their members are those of the same enums of the WPF Gantt view
// (219_BELVIVAN/src/BELVIVAN/GanttView), which this WinForms edition names in C1.Win.GanttView;
// the others are written from their callers in this part.
using System;

namespace C1.Win.GanttView
{
    public enum BarShape
    {
        None,
        ThickBar,
        TopBar,
        MiddleBar,
        BottomBar,
        TopLine,
        MiddleLine,
        BottomLine,
        Frame,
        HalfFrame,
    }

    public enum BarType
    {
        Undefined,
        AutoTask,
        ManualTask,
        Progress,
        SummaryProgress,
        GroupTask,
        SummaryTask,
        ProjectSummary,
        Milestone,
        Deadline,
        DurationOnly,
        DurationOnlyMilestone,
        StartOnly,
        FinishOnly,
        InactiveTask,
        InactiveSummary,
        InactiveMilestone,
        InactiveDurationOnly,
        // Names the WinForms edition uses for a row that shows no bar.
        None = Undefined,
        Invisible = Undefined
    }

    public enum ConstraintType
    {
        Default,
        StartNoEarlierThan,
        StartNoLaterThan,
        FinishNoEarlierThan,
        FinishNoLaterThan,
        MustStartOn,
        MustFinishOn,
    }

    public enum DurationUnits
    {
        Minutes,
        Hours,
        Days,
        Weeks,
        Months
    }

    internal enum EditTaskMode
    {
        Default,
        Predecessors,
        Resources,
        Calendar,
        Notes,
        Add
    }

    public enum ExceptionLimitedBy
    {
        FinishDate,
        NumberOfOccurrences,
    }

    public enum FirstMonthOfFY
    {
        January = 1,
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
        December,
    }

    public enum GroupType
    {
        None,
        TaskMode,
        TaskComplete,
        ConstraintType,
        Duration,
        Milestones,
        Resource,
        Status,
        CustomField,
    }

    public enum HatchPattern
    {
        Empty,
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
        // The name the WinForms edition uses for no fill.
        Normal = Empty
    }

    internal enum LinkArrowDirection
    {
        Left,
        Right,
        Up,
        Down
    }

    public enum PredecessorType
    {
        FinishToStart,    // 0
        StartToStart,     // 1
        FinishToFinish,   // 2
        StartToFinish     // 3
    }

    public enum PrintType
    {
        General,
        LegendEveryPage,
        LegendLastPage,
        Customer,
        // The name the WinForms edition uses.
        Custom = Customer
    }

    public enum ProgressLineStyle
    {
        None,
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot
    }

    public enum ResolveConflict
    {
        Cancel,
        Continue
    }

    public enum ResolveStartConflict
    {
        RemainAsIs,
        MoveToNextWorking,
        MakeWorking
    }

    public enum ResourceType
    {
        Work,
        Material,
        Cost,
        // A type the MS Project import gives for a resource type code it does not know.
        NA
    }

    public enum ScaleLabelAlignment
    {
        Left,
        Center,
        Right,
        Justify,
    }

    public enum ScaleLabelInstant
    {
        Start,
        End,
        Middle,
        Range,
        RangeOverlapped,
    }

    public enum ScheduleFrom
    {
        ProjectStartDate,
        ProjectFinishDate,
        // A shorter name the WinForms edition uses.
        ProjectStart = ProjectStartDate,
        StartDate = ProjectStartDate
    }

    public enum SchedulePriority
    {
        Duration,
        StartOrFinish
    }

    public enum SortField
    {
        None,
        Name,
        Mode,
        Duration,
        DurationUnits,
        Start,
        Finish,
        PercentComplete,
        ConstraintType,
        ConstraintDate,
        ResourceNames,
        OutlineLevel,
        Deadline,
        CustomeField,
    }

}
