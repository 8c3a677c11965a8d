/*
 * Callbacks for single, double and right taps, built on ITouchEvents.
 */
namespace C1.Win.TouchToolKit {
    using System.Drawing.Imaging;

    internal interface ITapEvents : ITouchEvents {
        void OnTapped(TappedEventArgs e);
        void OnDoubleTapped(DoubleTappedEventArgs e);
        void OnRightTapped(RightTappedEventArgs e);
    }
}
