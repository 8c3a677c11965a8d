// The WinForms edition's copy of 219_BELVIVAN/src/C1/GanttView/TierLayer.cs (no part of this edition holds it),
// in the namespace its callers here use.
namespace C1.Win.GanttView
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
