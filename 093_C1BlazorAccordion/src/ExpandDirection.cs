namespace C1.Blazor.Accordion
{
    /// <summary>
    /// Specifies the direction in which the content expands.
    /// </summary>
    public enum ExpandDirection
    {
        /// <summary>
        /// Default value; content opens below the header.
        /// </summary>
        Down = 0,
        Up = 1,
        Left = 2,
        Right = 3,
    }
}
