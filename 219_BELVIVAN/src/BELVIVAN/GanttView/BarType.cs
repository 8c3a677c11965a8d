using System;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Specifies the type of bar displayed in the chart section of <see cref="RenvaLin.RenvaLin"/>.
    /// </summary>
    public enum BarType
    {
        /// <summary>
        /// Null.
        /// </summary>
        Undefined,
        /// <summary>
        /// Normal task(auto).
        /// </summary>
        AutoTask,
        /// <summary>
        /// Normal task(manual).
        /// </summary>
        ManualTask,
        /// <summary>
        /// Progress bar.
        /// </summary>
        Progress,
        /// <summary>
        /// Progress bar for the summary.
        /// </summary>
        SummaryProgress,
        /// <summary>
        /// Group task.
        /// </summary>
        GroupTask,
        /// <summary>
        /// Summary task.
        /// </summary>
        SummaryTask,
        /// <summary>
        /// Project summary.
        /// </summary>
        ProjectSummary,
        /// <summary>
        /// Milestone.
        /// </summary>
        Milestone,
        /// <summary>
        /// Deadline.
        /// </summary>
        Deadline,
        /// <summary>
        /// Bar without finish.
        /// </summary>
        DurationOnly,
        /// <summary>
        /// Milestone without finish.
        /// </summary>
        DurationOnlyMilestone,
        /// <summary>
        /// StartOnly and FinishOnly have no documentation. Members get values by position, so
        /// inserting one shifts the numbers of all members after it.
        /// </summary>
        StartOnly,
        FinishOnly,
        /// <summary>
        /// Normal task which is inactive.
        /// </summary>
        InactiveTask,
        /// <summary>
        /// Inactive summary bar.
        /// </summary>
        InactiveSummary,
        /// <summary>
        /// Milestone which is inactive.
        /// </summary>
        InactiveMilestone,
        /// <summary>
        /// Bar without finish which is inactive.
        /// </summary>
        InactiveDurationOnly,
        None = Undefined, // the name the view's callers use for no bar
        // Bar types of the other edition that the bar drawing and the bar items still name; no style of this
        // edition has them.
        TaskWithProgress = InactiveDurationOnly + 1, TaskWithBaselineProgress, OutlineWithProgress, OutlineWithBaselineProgress,
        DurationWithProgress, DurationWithBaselineProgress, SummaryBar, MoveableBar
    }
}
