namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies the visibility logic for InputItem items.
    /// </summary>
    public enum Visibility { 
        /// <summary>
        /// The element is visible on the screen - it occupies the space and its boundaries can be hit.
        /// </summary>
        Visible,
        /// <summary>
        /// The element occupies the space, but is not visible and cannot be hit.
        /// </summary>
        Hidden,
        /// <summary>
        /// The element is not visible and doesn't take place on the screen and the space it would occupy is assigned to other elements.
        /// </summary>
        Collapsed
    }
}
