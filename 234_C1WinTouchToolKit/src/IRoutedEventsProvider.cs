/*
 * Raises a routed touch event; the enum type of the first argument picks manipulation, tap or
 * pointer, and all three overloads share one argument type.
 */
namespace C1.Win.TouchToolKit {
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    internal interface IRoutedEventsProvider {
        void FireRoutedEvent(ManipulationEventType eventType, TouchRoutedEventArgs args);
        void FireRoutedEvent(TappedEventType eventType, TouchRoutedEventArgs args);
        void FireRoutedEvent(PointerEventType eventType, TouchRoutedEventArgs args);
    }
}
