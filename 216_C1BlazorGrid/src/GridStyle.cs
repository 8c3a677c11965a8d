namespace C1.Blazor.Grid
{
    /// <summary>
    /// Specifies the CSS style to apply for the component.
    /// </summary>
    public enum GridStyle
    {
        /// <summary>
        /// Applies the Default CSS styling.
        /// </summary>
        Default,
        /// <summary>
        /// Applies the Classic CSS styling.
        /// </summary>
        Classic
    }
}
