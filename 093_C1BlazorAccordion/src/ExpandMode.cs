namespace C1.Blazor.Accordion
{
    /// <summary>
    /// Specifies how many items can be expanded.
    /// </summary>
    public enum ExpandMode
    {
        /// <summary>
        /// Default value. The enum is not read anywhere in this control.
        /// </summary>
        One = 0,
        Any = 1,
        Collapsible = 2,
    }
}
