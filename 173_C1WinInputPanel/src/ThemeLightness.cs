namespace C1.Win.InputPanel
{
    /// <summary>
    /// Lightness of backgrounds for built-in themes.
    /// </summary>
    public enum ThemeLightness
    {
        /// <summary>
        /// Background lightness choices for the built-in themes.
        /// </summary>
        DarkGray,
        LightGray,
        White
    }
}
