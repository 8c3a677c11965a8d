/*
 * Whether the gallery resize gripper sits at the bottom or the top.
 */
namespace C1.Win.C1Ribbon
{
    internal enum GalleryResizeGripperStyle
    {
        Bottom,
        Top
    }
}
