/*
 * Contract for a receiver of manipulation callbacks, built on ITouchEvents. It reports which
 * manipulation modes apply to a given source control, and receives a callback for each
 * manipulation stage up to completion.
 */
namespace C1.Win.TouchToolKit {
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    internal interface IManipulationEvents : ITouchEvents {
        ManipulationModes GetManipulationMode(Control originalSource);
        void OnManipulationStarting(ManipulationStartingEventArgs e);
        void OnManipulationStarted(ManipulationStartedEventArgs e);
        void OnManipulationDelta(ManipulationDeltaEventArgs e);
        void OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e);
        void OnManipulationCompleted(ManipulationCompletedEventArgs e);
    }
}
