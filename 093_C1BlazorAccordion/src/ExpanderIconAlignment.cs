namespace C1.Blazor.Accordion
{
    /// <summary>
    /// Specifies the side of the header on which the expand icon is shown.
    /// </summary>
    public enum ExpanderIconAlignment
    {
        /// <summary>
        /// Icon is placed before the header content.
        /// </summary>
        Left = 0,
        Right = 1,
    }
}
