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
        ArrowElement,
		// Names some views give to the image styles above (an image and its right-to-left flipped twin).
		Image = ButtonImage,
		ImageRtl = ButtonImageFlip,
		ImageCenter = ButtonImage,
		ImageCenterRtl = ButtonImageFlip,
		ImageElementLTR = ButtonImage,
		ImageElementRTL = ButtonImageFlip,
		SmallImage = ButtonImage,
		SmallImageRtl = ButtonImageFlip,
		LargeImage = ButtonImage,
		LargeImage_RTL = ButtonImageFlip,
	}
}
