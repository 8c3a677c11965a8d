namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents drop-down alignment relatively to the ownder element.
    /// </summary>
    public enum DropDownAlignment
    {
        /// <summary>
        /// Default drop-down alignment. Default value. For drop-down buttons the drop-down will be opened under the the button with left borders of the button and the drop-down aligned.
        /// </summary>
        Default,
        /// <summary>
        /// Left drop-down alignment. For bottom-level drop-downs same as Default. For menus the drop-down will be opened with left borders of the menu item and the drop-down aligned.
        /// </summary>
        Left,
        /// <summary>
        /// Center drop-down alignment. The drop-down will be opened with centers of the owner element and the drop-down aligned.
        /// </summary>
        Center,
        /// <summary>
        /// Right drop-down alignment. For bottom-level drop-downs the drop-down will be opened above (for drop-down buttons) or on the left of the button (for menu items). For menus the drop-down will be opened with right borders of the menu item and the drop-down aligned.
        /// </summary>
        Right
    }
}
