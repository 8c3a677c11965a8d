/*
 * Press-and-hold phases with explicit codes: started 0, completed 1, canceled 2.
 */
namespace C1.Win.TouchToolKit {

    public enum HoldingState {
        Started = 0x00,
        Completed = 0x01,
        Canceled = 0x02,
    }
}
