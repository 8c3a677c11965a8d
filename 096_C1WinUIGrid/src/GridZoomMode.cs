namespace C1.WinUI.Grid
{
    /// <summary>
    /// Specifies if the <see cref="C1FlexGrid"/> will zoom in or out as the user rotates the mouse wheel while pressing the CTRL key.
    /// </summary>
    public enum GridZoomMode
    {
        /// <summary>
        /// Mouse wheel action has no effect on zoom scale.
        /// </summary>
        Disabled,
        /// <summary>
        /// Mouse wheel action change zoom scale if CTRL key is pressed.
        /// </summary>
        Enabled
    }
}
