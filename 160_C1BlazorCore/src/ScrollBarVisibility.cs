namespace C1.Blazor.Core
{
    /// <summary>
    /// Specifies the visibility of a scroll bar.
    /// </summary>
    public enum ScrollBarVisibility
    {
        /// <summary>
        /// The scroll bar is not displayed, and the associated panel is not measured during layout,
        /// meaning that no space is set aside for it.
        /// Content is simply clipped without any means to scroll.
        /// </summary>
        Disabled,
        /// <summary>
        /// The scroll bar is displayed only when it is needed; that is, when the panel
        /// does not have enough real estate allocated to fit all of its content.
        /// This value causes a scroll bar to appear and causes the panel to be measured twice,
        /// at two different sizes; the purpose of measuring the panel at two different sizes
        /// is to determine whether a scroll bar should be displayed horizontally, vertically, or both.
        /// </summary>
        Auto,
        /// <summary>
        /// The scroll bar is not shown.
        /// However, the panel's content can still be scrolled with the mouse wheel
        /// and other means so that the content can be viewed in its entirety no matter what its size is.
        /// </summary>
        Hidden,
        /// <summary>
        /// The scroll bar is always shown (displayed but possibly disabled).
        /// </summary>
        Visible,
    }
}
