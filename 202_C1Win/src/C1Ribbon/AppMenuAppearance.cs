namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents different variants of application menu appearance.
    /// </summary>
    public enum AppMenuAppearance
    {
        /// <summary>
        /// Shows as a drop-down menu below the App Button.
        /// </summary>
        DropDown,
        /// <summary>
        /// Shows on a full form.
        /// </summary>
        WholeForm,
        /// <summary>
        /// Shows as a compact menu.
        /// </summary>
        Compact
    }
}
