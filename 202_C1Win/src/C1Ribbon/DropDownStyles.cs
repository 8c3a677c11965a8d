namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Style slots for drop-down parts used as int values; new members belong at the end.
    /// </summary>
    internal enum DropDownStyles : int
    {
        ImageCell,
        OptionImageCell,
        ToggleButtonImageCell,
        ToggleButtonNoImageCell,
        ToggleButtonRtlNoImageCell,
        LabelCell,
        OptionLabelCell,
        TextCell,
        ShortcutCell,
        ArrowCell,
        ArrowElement,
        ButtonImage,
        ButtonImageFlip,
        TextBox,
        PopupPanelSeparator,
        ColorPickerItem,
        ComboGripPanel,
        ComboGripTopPanel,
        ComboGripHandle,
        MenuGripPanel,
        MenuGripTopPanel,
        MenuGripHandle,
        Separator,
        Label,
        ButtonInner,
        SplitDropDown,
        SplitButton,
        ToggleGroup,
        ScrollArrowUp,
        ScrollArrowDown,
        ScrollBarPanel,
        ScrollBarButton,
        ScrollBarPage,
        ScrollBarThumb,
        ScrollableStackH,
        ScrollableStackV,
        StackScrollButton,
        StackScrollArrowHPrev,
        StackScrollArrowHNext,
        StackScrollArrowVPrev,
        StackScrollArrowVNext,
        Menu,
        TabPopup,
        Shevron
    }
}
