// The backstage view's style slots the style set (read from 120's XStyleSet) fills; no file of this edition holds them.
// Values run 0, 1, 2 with no gaps: the style set names each slot by Enum.GetNames at its value.
namespace C1.Win.C1Ribbon
{
    internal enum XBackStageViewStyles
    {
        BackstageView,
        TopArea,
        LeftPane,
        RightPane,
        AppButton,
        AppButtonImage,
        AppButtonText,
        AppPaneButton,
        ItemSeparator,
    }
}
