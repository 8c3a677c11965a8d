/*
 * Public scroll feedback choice: none, a scroll bar or a scroll indicator.
 */
namespace C1.Win.TouchToolKit {

    public enum ScrollIndicatorMode {
        None,
        ScrollBar,
        ScrollIndicator,
    }
}
