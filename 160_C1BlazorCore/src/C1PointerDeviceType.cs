namespace C1.Blazor.Core
{
    /// <summary>
    /// Specifies the type of pointer device for a touch event.
    /// </summary>
    public enum C1PointerDeviceType
    {
        /// <summary>
        /// A mouse type.
        /// </summary>
        Mouse,

        /// <summary>
        /// A touch type.
        /// </summary>
        Touch,

        /// <summary>
        /// A pen type.
        /// </summary>
        Pen,
    }
}
