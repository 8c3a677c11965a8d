namespace C1.GanttView
{
    /// <summary>
    /// Specifies how elements on different layers are organized.
    /// The bottom layer's elements are the closest to the user's eye.
    /// </summary>
    internal enum TierLayer
    {
        /// <summary>
        /// Bottom is drawn closest to the viewer, per the enum summary.
        /// </summary>
        Bottom,
        Middle,
        Top
    }
}
