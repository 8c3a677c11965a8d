/*
 * Public enum with two boundary feedback choices: Standard and Split.
 */
namespace C1.Win.TouchToolKit {
    public enum BoundaryFeedbackMode {
        Standard,
        Split
    }
}
