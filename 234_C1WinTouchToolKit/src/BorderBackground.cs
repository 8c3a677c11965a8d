namespace C1.Win.TouchToolKit {

    /// <summary>
    /// Defines the appearance of the border.
    /// </summary>
    public enum BorderBackground {
        /// <summary>
        /// The brightest color.
        /// </summary>
        Light,
        /// <summary>
        /// The darkest color.
        /// </summary>
        Dark,
        /// <summary>
        /// You can specify the color.
        /// </summary>
        Custom
    }
}
