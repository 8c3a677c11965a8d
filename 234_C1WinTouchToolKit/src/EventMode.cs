/*
 * Internal two-member enum, System and None, with no logic of its own.
 */
namespace C1.Win.TouchToolKit {
    internal enum EventMode {
        System, None,
    }
}
