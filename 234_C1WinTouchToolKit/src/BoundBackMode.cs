namespace C1.Win.TouchToolKit {

    /// <summary>
    /// Specifies the type of behavior exhibited by the viewport when zooming beyond these limits.
    /// </summary>
    internal enum BoundBackMode {
        /// <summary>
        /// Zooming is not available.
        /// </summary>
        None,
        /// <summary>
        /// <para>Zooming beyond maximum/minimum values should have a ZoomBoundBack effect.</para>
        /// <para>When manipulation stopped, and current factor beyond maximum/minimum values, should zoom back to maximum/minimum values.</para>
        /// </summary>
        ZoomBoundBack,
        /// <summary>
        /// Scrolling beyond boundaries should have a rubber band effect.
        /// </summary>
        ScrollBoundBack,
    }
}
