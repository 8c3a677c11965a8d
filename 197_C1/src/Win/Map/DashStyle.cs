namespace C1.Win.Map
{
    /// <summary>
    /// Specifies the dash style of a line.
    /// </summary>
    public enum DashStyle
    {
        /// <summary>
        /// A solid line.
        /// </summary>
        Solid = 0x00000000,
        /// <summary>
        /// A line consisting of dashes.
        /// </summary>
        Dash = 0x00000001,
        /// <summary>
        /// A line consisting of dots.
        /// </summary>
        Dot = 0x00000002,
        /// <summary>
        /// A line consisting of a repeating dash-dot pattern.
        /// </summary>
        DashDot = 0x00000003,
        /// <summary>
        /// A line consisting of a repeating dash-dot-dot pattern.
        /// </summary>
        DashDotDot = 0x00000004,
    }
}
