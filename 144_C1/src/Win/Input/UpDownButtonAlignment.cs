namespace C1.Win.Input
{
    /// <summary>
    /// Default is 0, so any unset value of this type means Default alignment.
    /// </summary>
    public enum UpDownButtonAlignment
    {
        Default,
        UpLeftDownRight,
        UpRightDownLeft,
        /// <summary>Both buttons stacked in one panel on the right.</summary>
        InsideUpDown
    }
}
