/*
 * Public reasons for showing: focus changed or on-screen keyboard shown.
 */
namespace C1.Win.TouchToolKit {

    public enum ShowingReason {

        FocusChanged,
        ScreenKeyboardShown
    }
}
