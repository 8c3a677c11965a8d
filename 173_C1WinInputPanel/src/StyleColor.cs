using System;

namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies the id of the color to control its behavior in any of the 
    /// GetColor/SetColor/ResetColor methods.
    /// </summary>
    public enum StyleColor
    {
        /// <summary>
        ///  Color is not set.
        /// </summary>
        None,
        /// <summary>
        /// Disabled text color.
        /// </summary>
        DisabledText,
        /// <summary>
        /// Text color.
        /// </summary>
        Text,
        /// <summary>
        /// Caption text color.
        /// </summary>
        HeaderText,
        /// <summary>
        /// Disabled caption text color.
        /// </summary>
        HeaderDisabledText,
        /// <summary>
        /// Disabled glyph color like check or bullet.
        /// </summary>
        HeaderGlyphDisabled,
        /// <summary>
        /// Padding glyph color like check or bullet.
        /// </summary>
        HeaderGlyph,
        /// <summary>
        /// Color of the separator between group items.
        /// </summary>
        ItemSeparator,
        /// <summary>
        /// Button text color when the button is not disabled, hot (hovered on) or pressed.
        /// </summary>
        ButtonText,
        /// <summary>
        /// Button text color when the button is disabled.
        /// </summary>
        ButtonDisabledText,
        /// <summary>
        /// Button text color when the button is hot (hovered on).
        /// </summary>
        ButtonHotText,
        /// <summary>
        /// Button text color when the button is pressed down.
        /// </summary>
        ButtonPressedText,
        /// <summary>
        /// Button text color when the button is in the toggled state.
        /// </summary>
        ButtonToggledText,
        /// <summary>
        /// Button border color.
        /// </summary>
        ButtonBorder,
        /// <summary>
        /// Button border color when the button is disabled.
        /// </summary>
        ButtonDisabledBorder,
        /// <summary>
        /// Button border color when the button is hot (hovered on).
        /// </summary>
        ButtonHotBorder,
        /// <summary>
        /// Button border color when the button is pressed down.
        /// </summary>
        ButtonPressedBorder,
        /// <summary>
        /// Checkbox border color.
        /// </summary>
        ButtonBoxBorder,
        /// <summary>
        /// Checkbox border color when hot.
        /// </summary>
        ButtonBoxHotBorder,
        /// <summary>
        /// Checkbox fill color when disabled.
        /// </summary>
        BoxDisabledBackground,
        /// <summary>
        /// Checkbox fill color.
        /// </summary>
        BoxBackground,
        /// <summary>
        /// Checkbox border color.
        /// </summary>
        BoxBorder,
        /// <summary>
        /// Checkbox border color when disabled.
        /// </summary>
        BoxDisabledBorder,
        /// <summary>
        /// Checkbox border color when hot.
        /// </summary>
        BoxHotBorder,
        /// <summary>
        /// Checkbox text color when disabled.
        /// </summary>
        BoxDisabledText,
        /// <summary>
        /// Checkbox text color.
        /// </summary>
        BoxText,
        /// <summary>
        /// Checkmark color when disabled.
        /// </summary>
        CheckMarkDisabled,
        /// <summary>
        /// Checkmark color when hot.
        /// </summary>
        CheckMarkHot,
        /// <summary>
        /// Checkmark color when pressed.
        /// </summary>
        CheckMarkPressed,
        /// <summary>
        /// Checkmark color.
        /// </summary>
        CheckMark,
        /// <summary>
        /// Progress bar border color.
        /// </summary>
        ProgressBarBorder,
        /// <summary>
        /// Progress bar border color when disabled.
        /// </summary>
        ProgressBarDisabledBorder,
        /// <summary>
        /// Down arrow color when disabled.
        /// </summary>
        DropDownArrowDisabled,
        /// <summary>
        /// Down arrow color when hot.
        /// </summary>
        DropDownArrowHot,
        /// <summary>
        /// Down arrow color when pressed.
        /// </summary>
        DropDownArrowPressed,
        /// <summary>
        /// Down arrow color.
        /// </summary>
        DropDownArrow,
        /// <summary>
        /// Trackbar center line color when hot.
        /// </summary>
        TrackBarGlyphHot,
        /// <summary>
        /// Trackbar center line color when disabled.
        /// </summary>
        TrackBarGlyphDisabled,
        /// <summary>
        /// Trackbar center line color when pressed.
        /// </summary>
        TrackBarGlyphPressed,
        /// <summary>
        /// Trackbar center line color.
        /// </summary>
        TrackBarGlyph,
        /// <summary>
        /// Trackbar thumb color.
        /// </summary>
        TrackBarSlider,
        /// <summary>
        /// Trackbar thumb color when disabled.
        /// </summary>
        TrackBarSliderDisabled,
        /// <summary>
        /// Tooltip fill color.
        /// </summary>
        TooltipBackground,
        /// <summary>
        /// Tooltip border color.
        /// </summary>
        TooltipBorder,
        /// <summary>
        /// Tooltip text color.
        /// </summary>
        TooltipText,
        /// <summary>
        /// Calendar arrow color.
        /// </summary>
        CalendarArrowGlyph,
        /// <summary>
        /// Calendar hot arrow color.
        /// </summary>
        CalendarArrowGlyphHot,
        /// <summary>
        /// Calendar arrow pressed color.
        /// </summary>
        CalendarArrowGlyphPressed,
        /// <summary>
        /// Calendar text in header color.
        /// </summary>
        CalendarHeaderText,
        /// <summary>
        /// Calendar text color.
        /// </summary>
        CalendarText,
        /// <summary>
        /// Calendar inactive text color.
        /// </summary>
        CalendarTextInactive,
        /// <summary>
        /// Calendar hot toggled border color.
        /// </summary>
        CalendarHotToggledBorder,
        /// <summary>
        /// Calendar today border color.
        /// </summary>
        DayTodayBorder,
        /// <summary>
        /// Menu size grip color.
        /// </summary>
        MenuResizeGripper,
        /// <summary>
        /// Color of submenu arrow.
        /// </summary>
        SubmenuArrow,
        /// <summary>
        /// Disabled color of submenu arrow.
        /// </summary>
        DisabledSubmenuArrow,
        /// <summary>
        /// Color of submenu arrow when cell is hot.
        /// </summary>
        HotSubmenuArrow,
        /// <summary>
        /// Color of submenu arrow when cell is pressed.
        /// </summary>
        PressedSubmenuArrow,
        /// <summary>
        /// Multi-column menu scroll button color.
        /// </summary>
        StackScrollArrow,
        /// <summary>
        /// Multi-column menu scroll button color when hot.
        /// </summary>
        StackScrollHotArrow,
        /// <summary>
        /// Menu input area fill color.
        /// </summary>
        DropDownBackground,
        /// <summary>
        /// Menu input area border color.
        /// </summary>
        DropDownBorder,
        /// <summary>
        /// Color of the menu header.
        /// </summary>
        MenuSeparator,
        /// <summary>
        /// Color of the menu header text.
        /// </summary>
        MenuHeaderText,
        /// <summary>
        /// Color of the menu text itself.
        /// </summary>
        MenuText,
        /// <summary>
        /// Color of the menu text when disabled.
        /// </summary>
        MenuDisabledText,
        /// <summary>
        /// Color of the menu text when hot.
        /// </summary>
        MenuHotText,
        /// <summary>
        /// Color of the menu text when pressed.
        /// </summary>
        MenuPressedText,
        /// <summary>
        /// Color of the checkbox in the menu.
        /// </summary>
        MenuCheckBoxBorder,
        /// <summary>
        /// Color of the checkmark in the menu.
        /// </summary>
        MenuCheckMark,
        /// <summary>
        /// Scrollbar thumb border color.
        /// </summary>
        ScrollBarThumbBorder,
        /// <summary>
        /// Scrollbar thumb border color when hot.
        /// </summary>
        ScrollBarThumbHotBorder,
        /// <summary>
        /// Scrollbar thumb border color when pressed.
        /// </summary>
        ScrollBarThumbPressedBorder,
        /// <summary>
        /// Scrollbar button border color.
        /// </summary>
        ScrollBarButtonBorder,
        /// <summary>
        /// Scrollbar button border color when hot.
        /// </summary>
        ScrollBarButtonHotBorder,
        /// <summary>
        /// Scrollbar button border color when pressed.
        /// </summary>
        ScrollBarButtonPressedBorder,
        /// <summary>
        /// Scrollbar button border color when disabled.
        /// </summary>
        ScrollBarButtonDisabledBorder,
        /// <summary>
        /// Scrollbar arrow color.
        /// </summary>
        ScrollBarArrow,
        /// <summary>
        ///  Scrollbar arrow color when disabled.
        /// </summary>
        ScrollBarArrowDisabled
    }
}
