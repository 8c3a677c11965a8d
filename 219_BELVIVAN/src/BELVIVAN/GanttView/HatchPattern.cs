namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Specifies the fill pattern of a bar.
    /// </summary>
    public enum HatchPattern
    {
        /// <summary>
        /// Members take values by position, so Empty is 0.
        /// </summary>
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
        None = Empty, // the name the view's callers use for no fill
    }
}
