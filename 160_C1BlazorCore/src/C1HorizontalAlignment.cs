namespace C1.Blazor.Core
{
    /// <summary>
    /// Defines values that describe how an object is horizontally aligned
    /// within the layout slot it has
    /// </summary>
    public enum C1HorizontalAlignment
    {
        /// <summary>
        /// Element is aligned to the left of the layout slot.
        /// </summary>
        Left,

        /// <summary>
        /// Element is aligned to the right of the layout slot.
        /// </summary>
        Right,

        /// <summary>
        /// Element is centered within the layout slot.
        /// </summary>
        Center,

        /// <summary>
        /// Element is stretched to fill the entire layout slot. This is the default value.
        /// </summary>
        Stretch
    }
}
