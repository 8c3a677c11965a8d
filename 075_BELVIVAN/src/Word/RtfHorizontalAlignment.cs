namespace BELVIVAN.Word {
    /// <summary>
    /// Specifies the horizontal alignment of the object.
    /// </summary>
    internal enum RtfHorizontalAlignment {
        /// <summary>
        /// The left.
        /// </summary>
        Left,
        /// <summary>
        /// The right.
        /// </summary>
        Right,
        /// <summary>
        /// The center.
        /// </summary>
        Center, 
        /// <summary>
        /// The justify.
        /// </summary>
        Justify,
        /// <summary>
        /// The undefined.
        /// </summary>
        Undefined=-1
    }
}
