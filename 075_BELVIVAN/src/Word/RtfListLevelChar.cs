namespace BELVIVAN.Word {
    /// <summary>
    /// Specifies characteristics of a numbered (or bulleted) list level.
    /// </summary>
    internal enum RtfListLevelChar {
        /// <summary>
        /// The tab.
        /// </summary>
        Tab,
        /// <summary>
        /// The space.
        /// </summary>
        Space,
        /// <summary>
        /// The nothing.
        /// </summary>
        Nothing
    }
}
