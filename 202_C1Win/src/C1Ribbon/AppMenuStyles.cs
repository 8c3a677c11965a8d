/*
 * Style slots for application menu parts, numbered from zero in declaration order. The last
 * members reuse the two button image values.
 */
namespace C1.Win.C1Ribbon
{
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
        ToggleButtonRtlNoImageCell,
		// Names some views give to the image styles above (an image and its right-to-left flipped twin).
		Image = ButtonImage,
		/// <summary>
		/// Aliases share values, so ImageRtl is 16, like ButtonImageFlip. Enum.ToString on such a
		/// value may return any of its names.
		/// </summary>
		ImageRtl = ButtonImageFlip,
		ImageCenter = ButtonImage,
		ImageCenterRtl = ButtonImageFlip,
		ImageElement = ButtonImage,
		ImageElementRightToLeft = ButtonImageFlip,
		SmallImage = ButtonImage,
		SmallImageRtl = ButtonImageFlip,
		LargeImage = ButtonImage,
		LargeImage_RTL = ButtonImageFlip,
	}
}
