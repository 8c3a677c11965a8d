namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Specifies how the content is fitted.
    /// </summary>
    public enum FitType
    {
        /// <summary>
        /// Members take values by position, starting at 0.
        /// </summary>
        FitHorizontal,
        FitVertial,
        FitFill,
    }
}
