namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Image slots for form caption, border and corner parts; each button has its own Normal,
    /// Inactive, Hot, Pressed and Disabled images.
    /// </summary>
    internal enum FormImage
    {
        CaptionActiveBackground,
        CaptionInactiveBackground,
        RibbonCaptionActiveBackground,
        RibbonCaptionInactiveBackground,
        ButtonNormalBackground,
        ButtonHotBackground,
        ButtonPressedBackground,
        CloseButtonNormalBackground,
        CloseButtonHotBackground,
        CloseButtonPressedBackground,
        ButtonInactiveBackground,
        CloseButtonNormal,
        CloseButtonInactive,
        CloseButtonHot,
        CloseButtonPressed,
        CloseButtonDisabled,
        HelpButtonNormal,
        HelpButtonInactive,
        HelpButtonHot,
        HelpButtonPressed,
        HelpButtonDisabled,
        MaximizeButtonNormal,
        MaximizeButtonInactive,
        MaximizeButtonHot,
        MaximizeButtonPressed,
        MaximizeButtonDisabled,
        MinimizeButtonNormal,
        MinimizeButtonInactive,
        MinimizeButtonHot,
        MinimizeButtonPressed,
        MinimizeButtonDisabled,
        RestoreButtonNormal,
        RestoreButtonInactive,
        RestoreButtonHot,
        RestoreButtonPressed,
        RestoreButtonDisabled,
        LeftBorderActive,
        LeftBorderInactive,
        RightBorderActive,
        RightBorderInactive,
        TopBorderActive,
        TopBorderInactive,
        BottomBorderActive,
        BottomBorderInactive,
        /// <summary>
        /// The status bar has its own bottom border and corner images apart from the plain frame
        /// ones.
        /// </summary>
        StatusBarBottomBorderActive,
        StatusBarBottomBorderInactive,
        TopLeftCornerActive,
        TopLeftCornerInactive,
        TopRightCornerActive,
        TopRightCornerInactive,
        StatusBarLeftCornerActive,
        StatusBarLeftCornerInactive,
        StatusBarRightCornerActive,
        StatusBarRightCornerInactive,
        BottomLeftCornerActive,
        BottomLeftCornerInactive,
        BottomRightCornerActive,
        BottomRightCornerInactive
    }
}
