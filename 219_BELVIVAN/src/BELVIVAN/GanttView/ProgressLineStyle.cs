namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Specifies the style of progress line.
    /// </summary>
    public enum ProgressLineStyle
    {
        /// <summary>
        /// None
        /// </summary>
        None,
        /// <summary>
        /// Solid
        /// </summary>
        Solid,
        /// <summary>
        /// Dash
        /// </summary>
        Dash,
        /// <summary>
        /// Dot
        /// </summary>
        Dot,
        /// <summary>
        /// Dash Dot
        /// </summary>
        DashDot,
        /// <summary>
        /// Dash Dot Dot
        /// </summary>
        DashDotDot
    }
}
