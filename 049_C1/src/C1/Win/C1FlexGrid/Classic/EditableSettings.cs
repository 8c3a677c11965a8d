namespace C1.Win.C1FlexGrid.Classic
{
    /// <summary>
    /// Determines if and how users can edit cell contents.
    /// </summary>
    public enum EditableSettings
    {
        /// <summary>
        /// Disallows editing.
        /// </summary>
        flexEDNone,
        /// <summary>
        /// Allows editing when the user begins typing, or by pressing the F2 key.
        /// </summary>
        flexEDKbd,
        /// <summary>
        /// Allows editing with a single click or keystroke..
        /// </summary>
        flexEDKbdMouse
    }
}
