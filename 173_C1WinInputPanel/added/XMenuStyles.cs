// The menu style ids of the panel's style set (XStyleSet's menu indexer); no part holds the enum for
// this assembly. Members are those the elements and the style set use.
namespace C1.Win.InputPanel
{
    /// <summary>
    /// Identifiers for the menu and drop-down styles; member order sets each numeric value.
    /// </summary>
    enum XMenuStyles
    {
        MenuItem,
        MenuImageCell,
        MenuToggleImageCell,
        MenuLabelCell,
        SubmenuArrowCell,
        SubmenuArrowElement,
        MenuSplit,
        MenuSplitButton,
        MenuSplitDropDown,
        MenuText,
        HeaderTextCell,
        ScrollableStack,
        StackScrollButton,
        StackScrollArrowVPrev,
        StackScrollArrowVNext,
        ItemSeparator,
        GroupHeader,
        GroupHeaderInner,
        GroupHeaderOuter,
    }
}
