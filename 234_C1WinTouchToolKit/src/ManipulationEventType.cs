/*
 * Internal tags for manipulation stages; IRoutedEventsProvider uses them to select its overload.
 */
namespace C1.Win.TouchToolKit {
    internal enum ManipulationEventType {
        ManipulationCompleted,
        ManipulationDelta,
        ManipulationInertiaStarting,
        ManipulationStarted,
        ManipulationStarting,
    }
}
