/*
 * Internal enum naming four kinds of change: X translation, Y translation, expansion and rotation.
 */
namespace C1.Win.TouchToolKit {
    internal enum DeltaMode {
        TranslateX,
        TranslateY,
        Expansion,
        Rotation,
    }
}
