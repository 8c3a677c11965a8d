/*
 * Public pointer device kinds: touch or pen.
 */
namespace C1.Win.TouchToolKit {

    public enum PointerDeviceType {
        Touch,
        Pen,
    }
}
