namespace C1.WinUI.Grid
{
    /// <summary>
    /// Defines the actions that are performed when the TAB key is pressed in a <see cref="C1FlexGrid"/>.
    /// </summary>
    public enum GridTabAction
    {
        /// <summary>
        /// No special processing occurs when the TAB key is pressed.
        /// </summary>
        None,
        /// <summary>
        /// New line appended when TAB pressed on last editing line and <see cref="C1FlexGrid.AllowAddNew"/> true.
        /// <see cref="C1FlexGrid.KeyActionEnter"/> affects the action taken when the TAB key is pressed.
        /// </summary>
        Cycle
    }
}
