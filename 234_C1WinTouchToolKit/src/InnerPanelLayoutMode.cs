/*
 * Public layout choices for an inner panel: none, centered, top-left or scrolling.
 */
namespace C1.Win.TouchToolKit {

    public enum InnerPanelLayoutMode {
        None,
        MiddleCenter,
        TopLeft,
        Scroll,
    }
}
