namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents the color of a contextual tab.
    /// </summary>
    public enum ContextualTabColor
    {
        /// <summary>
        /// Represents the blue color.
        /// </summary>
        Blue,
        /// <summary>
        /// Represents the cyan color.
        /// </summary>
        Cyan,
        /// <summary>
        /// Represents the green color.
        /// </summary>
        Green,
        /// <summary>
        /// Represents the orange color.
        /// </summary>
        Orange,
        /// <summary>
        /// Represents the red color.
        /// </summary>
        Red,
        /// <summary>
        /// Represents the violet color.
        /// </summary>
        Violet,
        /// <summary>
        /// Represents the yellow color.
        /// </summary>
        Yellow
    }
}
