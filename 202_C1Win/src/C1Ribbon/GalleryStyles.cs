/*
 * Style slots for gallery parts, from the outer panel and scroll buttons to items and grip panels.
 * Values count from zero in declaration order.
 */
namespace C1.Win.C1Ribbon
{
    internal enum GalleryStyles : int
    {
        GalleryOuterPanel,
        LineUp,
        LineDown,
        UpScrollButton,
        DownScrollButton,
        DropDownButton,
        Gallery,
        GalleryItemOuter,
        GalleryItemOuterSelected,
        GalleryItemInner,
        GalleryGripPanelBottom,
        GalleryGripPanelTop,
        GalleryGripHandleBottom,
        GalleryGripHandleTop
    }
}
