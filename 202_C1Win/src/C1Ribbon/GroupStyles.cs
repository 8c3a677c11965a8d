/*
 * Style slots for ribbon group parts: popup, first and next group, caption and label areas,
 * buttons and the launcher.
 */
namespace C1.Win.C1Ribbon
{
    internal enum GroupStyles
    {
        PopupGroup,
        FirstGroup,
        NextGroup,
        CenterPane,
        ContentArea,
        CaptionArea,
        LabelArea,
        LabelAreaTrimmed,
        Label,
        FirstButtonOuter,
        NextButtonOuter,
        ButtonInner,
        ButtonImage,
        LauncherOuter,
        LauncherInner
    }
}
