namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Style slots for application menu parts; the int base suggests the values are used as
    /// indexes, so appending new members is safer than reordering.
    /// </summary>
    internal enum AppMenuStyles : int
    {
        AppMenu,
        TopArea,
        MiddleArea,
        BottomArea,
        AppButton,
        AppButtonImage,
        LeftBorder,
        RightBorder,
        PanelSeparator,
        LeftPane,
        RightPane,
        BottomPane,
        BottomButtonInner,
        ButtonInner,
        ImageCell,
        ButtonImage,
        ButtonImageFlip,
        LabelCell,
        Separator,
        SplitButton,
        SplitDropDown,
        ArrowCell,
        ArrowElement,
        ToggleButtonImageCell,
        ToggleButtonNoImageCell,
        ToggleButtonRtlNoImageCell
    }
}
