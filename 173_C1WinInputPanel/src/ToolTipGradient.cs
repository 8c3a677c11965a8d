namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies the size of gradient.
    /// </summary>
    public enum ToolTipGradient
    {
        /// <summary>
        /// No gradient.
        /// </summary>
        None,
        /// <summary>
        /// Size is determined automatically depending on the special constant <see cref="StyleConst.TooltipGradient"/>.
        /// </summary>
        Automatic,
        /// <summary>
        /// Silver theme gradient size.
        /// </summary>
        Silver,
        /// <summary>
        /// Blue theme gradient size.
        /// </summary>
        Blue,
        /// <summary>
        /// Gold theme gradient size.
        /// </summary>
        Gold,
        /// <summary>
        /// Olive theme gradient size.
        /// </summary>
        Olive,
        /// <summary>
        /// Vista theme gradient size.
        /// </summary>
        Vista
    }
}
