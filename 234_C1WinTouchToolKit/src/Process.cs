namespace C1.Win.TouchToolKit {
    using System;

    /// <summary>
    /// Describes the current state (In Progress, Inertia, or Processing).
    /// </summary>
    internal enum Process {
        /// <summary>
        /// Manipulation is not started yet.
        /// </summary>
        NotStart,
        /// <summary>
        /// Manipulation is started.
        /// </summary>
        Starting,
        /// <summary>
        /// Manipulation is started and in progress. 
        /// </summary>
        Started, 
        /// <summary>
        /// Maniplation is ended and inertia event is stll proceeding.
        /// </summary>
        InertiaStarted
    }
}
