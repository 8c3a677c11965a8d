/*
 * Three public values: none, move, or left button down.
 */
namespace C1.Win.TouchToolKit {
    public enum MessageWhenMove {
        None,
        Move,
        LeftDown
    }
}
