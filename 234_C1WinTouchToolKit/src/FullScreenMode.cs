/*
 * Public enum: no full screen, full screen, or full screen with the taskbar.
 */
namespace C1.Win.TouchToolKit {

    public enum FullScreenMode {
        None,
        FullScreen,
        FullScreenWithTaskBar,
    }
}
