/*
 * Flag set in which All combines Pan (1) and Zoom (2) to give 3.
 */
namespace C1.Win.TouchToolKit {
    using System;

    [Flags]
    public enum ZoomManipulationModes {
        None = 0,
        Pan = 1,
        Zoom = 2,
        All = Pan | Zoom,
    }
}
