namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies whether and what type of a line or column break to make before drawing a <see cref="InputElement"/> element.
    /// </summary>
    public enum BreakType
    {
        /// <summary>
        /// No line or column break is made. The element is simply drawn next to the preceding one.
        /// </summary>
        None,
        /// <summary>
        /// A line break is made. This means that this element and all the following up to next <see cref="Break"/> set to Row are placed lower than the preceding ones.
        /// </summary>
        Row,
        /// <summary>
        /// A column break is made. This means that this element and all the following up to next <see cref="Break"/> set to Column are placed to the right hand side of the preceding ones.
        /// </summary>
        Column,
        /// <summary>
        /// A line and column break is made. This means that this element and all the following up to next <see cref="Break"/> set to Group are placed lower than the 
        /// preceding ones and to the right hand side of the column.
        /// </summary>
        Group
    }
}
