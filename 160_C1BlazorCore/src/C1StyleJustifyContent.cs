namespace C1.Blazor.Core
{
    /// <summary>
    /// Specifies how flex items are aligned along the 
    /// main axis of the current line of the flex container.
    /// </summary>
    public enum C1StyleJustifyContent
    {
        /// <summary>
        /// Items are packed toward the start of the flex-direction.
        /// </summary>
        FlexStart,

        /// <summary>
        /// Items are packed toward the end of the flex-direction.
        /// </summary>
        FlexEnd,

        /// <summary>
        /// Items are centered along the line.
        /// </summary>
        Center,

        /// <summary>
        /// Items are evenly distributed in the line; 
        /// first item is on the start line, last item on the end line.
        /// </summary>
        SpaceBetween,

        /// <summary>
        /// Items are evenly distributed in the line with equal space around them.
        /// </summary>
        SpaceAround,
    }
}
