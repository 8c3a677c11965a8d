/*
 * Internal tags for tap, double-tap and right-tap routed events.
 */
namespace C1.Win.TouchToolKit {
    internal enum TappedEventType {
        Tapped,
        DoubleTapped,
        RightTapped
    }
}
