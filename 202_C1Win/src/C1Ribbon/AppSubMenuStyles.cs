namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Style slots for application submenu parts; keep the member order stable.
    /// </summary>
    internal enum AppSubMenuStyles
    {
        ButtonInner,
        ImagePanel,
        ImageCell,
        ToggleButtonImageCell,
        ToggleButtonNoImageCell,
        ToggleButtonRtlNoImageCell,
        ButtonImage,
        ButtonImageFlip,
        LabelCell,
        DescriptionCell,
        DescriptionElement,
        Separator,
        SplitButton,
        SplitDropDown,
        ArrowCell,
        ArrowElement
    }
}
