namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Specifies the alignment of a scale label.
    /// </summary>
    public enum ScaleLabelAlignment
    {
        /// <summary>
        /// Members take values by position, starting at 0.
        /// </summary>
        Left,
        Center,
        Right,
        Justify,
    }
}
