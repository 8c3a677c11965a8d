/*
 * Normal and hot states of a gallery background.
 */
namespace C1.Win.C1Ribbon
{
    internal enum GalleryBackgroundState
    {
        Normal,
        Hot
    }
}
