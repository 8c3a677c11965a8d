/*
 * Public commands for zooming, resetting, four-way scrolling, full screen, the preview window and
 * moving between selected controls.
 */
namespace C1.Win.TouchToolKit {

    public enum ZoomCommands {
        None,
        ZoomIn,
        ZoomOut,
        ResetZoom,
        ScrollLeft,
        ScrollRight,
        ScrollUp,
        ScrollDown,
        SwitchFullScreen,
        ShowOrHidePreviewWindow,
        SelectNextControl,
        SelectPreviousControl,
    }
}
