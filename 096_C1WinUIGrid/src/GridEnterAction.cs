namespace C1.WinUI.Grid
{
    /// <summary>
    /// Defines the actions that are performed when the ENTER key is pressed in a <see cref="C1FlexGrid"/>.
    /// </summary>
    public enum GridEnterAction
    {
        /// <summary>
        /// No special processing occurs when the ENTER key is pressed.
        /// </summary>
        None,
        /// <summary>
        /// Pressing the ENTER key moves the current cell to the next row.
        /// </summary>
        MoveDown
    }
}
