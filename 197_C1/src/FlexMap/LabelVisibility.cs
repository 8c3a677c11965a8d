namespace C1.FlexMap
{
    /// <summary>
    /// Specifies whether the label of <see cref="VectorItem"/> is hidden or visible.
    /// </summary>
    public enum LabelVisibility
    {
        /// <summary>
        /// The label is visible when there's enough space for it.
        /// </summary>
        AutoHide,
        /// <summary>
        /// The label is hidden.
        /// </summary>
        Hidden,
        /// <summary>
        /// The label is visible.
        /// </summary>
        Visible,
    }


}
