/*
 * Contract for receiving pointer lifecycle callbacks and holding events, built on ITouchEvents. It
 * also exposes read-only flags telling whether press-and-hold and pen flicks are enabled.
 */
namespace C1.Win.TouchToolKit {

    internal interface IPointerEvents : ITouchEvents {
        void OnPointerCanceled(PointerEventArgs e);
        void OnPointerCaptureLost(PointerEventArgs e);
        void OnPointerEntered(PointerEventArgs e);
        void OnPointerExited(PointerEventArgs e);
        void OnPointerMoved(PointerEventArgs e);
        void OnPointerPressed(PointerEventArgs e);
        void OnPointerReleased(PointerEventArgs e);
        void OnHolding(HoldingEventArgs e);

        bool EnablePressAndHold { get; }
        bool EnablePenFlicks { get; }
    }
}
