// The WinForms edition's copy of 219_BELVIVAN/src/C1/GanttView/CombinationOperator.cs (no part of this edition holds it),
// in the namespace its callers here use.
namespace C1.Win.GanttView
{
    /// <summary>
    /// Specifies the valid operators for combining criteria.
    /// </summary>
    public enum CombinationOperator
    {
        /// <summary>
        /// Show those items the criteria for which are satisfied simultaneously.
        /// </summary>
        And,
        /// <summary>
        /// Show those items the criteria for which are satisfied eigher individually or simultaneously.
        /// </summary>
        Or
    }
}
