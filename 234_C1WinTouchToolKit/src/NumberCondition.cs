/*
 * Four internal comparison kinds: greater, greater-or-equal, less, less-or-equal.
 */
namespace C1.Win.TouchToolKit {
    internal enum NumberCondition {
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual
    }
}
