namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents the state of font padding.
    /// </summary>
    public enum FontPadding
    {
        /// <summary>
        /// Inherit value from parent.
        /// </summary>
        Inherit,
        /// <summary>
        /// Font padding is presented.
        /// </summary>
        Yes,
        /// <summary>
        /// Font padding is not presented.
        /// </summary>
        No,
		// The items' name of the inherited setting.
		Default = Inherit,
	}
}
