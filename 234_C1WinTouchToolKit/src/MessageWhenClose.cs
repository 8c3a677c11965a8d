/*
 * Three public values: none, left click or right click.
 */
namespace C1.Win.TouchToolKit {
    public enum MessageWhenClose {
        None,
        LeftClick,
        RightClick
    }
}
