namespace BELVIVAN.Word {
    /// <summary>
    /// Specifies merging characteristics of an RtfTableCell.
    /// </summary>
    internal enum RtfMergeCellType {
        /// <summary>
        /// The none.
        /// </summary>
        None,
        /// <summary>
        /// The horizontal first.
        /// </summary>
        HorizontalFirst, 
        /// <summary>
        /// The vertical first.
        /// </summary>
        VerticalFirst,
        /// <summary>
        /// The both first.
        /// </summary>
        BothFirst,
        /// <summary>
        /// The horizontal previous.
        /// </summary>
        HorizontalPrevious,
        /// <summary>
        /// The vertical previous.
        /// </summary>
        VerticalPrevious,
        /// <summary>
        /// The both previous.
        /// </summary>
        BothPrevious
    }
}
