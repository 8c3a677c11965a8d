/*
 * Internal tags for pointer events and holding; IRoutedEventsProvider uses them to select its
 * overload.
 */
namespace C1.Win.TouchToolKit {
    internal enum PointerEventType {
        PointerCanceled,
        PointerCaptureLost,
        PointerEntered,
        PointerExited,
        PointerMoved,
        PointerPressed,
        PointerReleased,
        Holding
    }
}
