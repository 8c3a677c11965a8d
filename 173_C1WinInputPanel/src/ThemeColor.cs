namespace C1.Win.InputPanel
{
    /// <summary>
    /// Possible colors for built-in themes.
    /// </summary>
    public enum ThemeColor
    {
        /// <summary>
        /// Color choices for the built-in themes.
        /// </summary>
        Azure,
        Blue,
        Green,
        Orange,
        Orchid,
        Red,
        Teal,
        Violet
    }
}
