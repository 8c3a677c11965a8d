/*
 * Normal, hot, pressed and disabled states of gallery buttons.
 */
namespace C1.Win.C1Ribbon
{
    internal enum GalleryButtonState
    {
        Normal,
        Hot,
        Pressed,
        Disabled
    }
}
