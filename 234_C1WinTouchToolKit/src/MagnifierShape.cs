/*
 * Public magnifier outline options: circle, rectangle or rounded rectangle.
 */
namespace C1.Win.TouchToolKit {
    public enum MagnifierShape {
        Circle,
        Rectangle,
        RoundedRectangle
    }
}
