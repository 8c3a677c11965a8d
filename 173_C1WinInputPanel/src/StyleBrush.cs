namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies the id of the brush to control its behavior in any of the 
    /// GetBrush/GetSubBrush/SetBrush/SetSubBrush/ResetBrush methods.
    /// </summary>
    public enum StyleBrush
    {
        /// <summary>
        /// The brush is not being set.
        /// </summary>
        None,
        /// <summary>
        /// Brush of the input panel work area.
        /// </summary>
        Panel,
        /// <summary>
        /// Brush of the header title of the group header or the collapsing header title.
        /// </summary>
        GroupHeader,
        /// <summary>
        /// Main brush of working area of the button itself or its surroundings when located in any of the menus, when the button is not disabled, hot (hovered on) or pressed.
        /// </summary>
        Button,
        /// <summary>
        /// Main brush of working area of the button itself or its surroundings when located in any of the menus, when the button is disabled.
        /// </summary>
        ButtonDisabled,
        /// <summary>
        /// Main brush of working area of the button itself or its surroundings when located in any of the menus, when the button is hot (hovered on).
        /// <para>NOTE: the brush is supported for menu elements only.</para>
        /// </summary>
        ButtonHot,
        /// <summary>
        /// Main brush of working area of the button itself or its surroundings when located in any of the menus, when the button is pressed down.
        /// </summary>
        ButtonPressed,
        /// <summary>
        /// Main brush of working area of the button itself or its surroundings when located in any of the menus, when the button is in the toggled state.
        /// <para>NOTE: the brush is supported for checkbox menu external elements only.</para>
        /// </summary>
        ButtonToggled,
        /// <summary>
        /// Working area brush of the checkbox interior.
        /// </summary>
        CheckBox,
        /// <summary>
        /// Working area brush of the checkbox interior when the checkbox is disabled.
        /// </summary>
        CheckBoxDisabled,
        /// <summary>
        /// Fill brush for the progress bar or spin box progress bar.
        /// </summary>
        ProgressBar,
        /// <summary>
        /// Fill brush for the progress bar or spin box progress bar when disabled.
        /// </summary>
        ProgressBarDisabled,
        /// <summary>
        /// Fill brush for the menu header (of the menu "GridElement" element type).
        /// </summary>
        MenuHeader,
        /// <summary>
        /// Main brush of working area of the button itself or its surroundings when located in any of the menus, when the button is hot (hovered on).
        /// <para>NOTE: the brush is supported for menu elements only.</para>
        /// </summary>
        MenuHot,
        /// <summary>
        /// Main brush of working area of the button itself or its surroundings when located in any of the menus, when the button is pressed down.
        /// </summary>
        MenuPressed,
        /// <summary>
        /// Working area brush of the checkbox interior of the checkbox menu item.
        /// </summary>
        MenuCheckBox,
        /// <summary>
        /// Calendar header fill brush.
        /// </summary>
        CalendarHeader,
        /// <summary>
        /// Calendar hot day fill brush.
        /// </summary>
        CalendarHotDay,
        /// <summary>
        /// Calendar pressed day fill brush.
        /// </summary>
        CalendarPressedDay,
        /// <summary>
        /// Calendar toggled day fill brush.
        /// </summary>
        CalendarToggledDay,
        /// <summary>
        /// Scrollbar thumb fill brush.
        /// </summary>
        ScrollBarThumb,
        /// <summary>
        /// Scrollbar thumb fill brush when hot.
        /// </summary>
        ScrollBarThumbHot,
        /// <summary>
        /// Scrollbar thumb fill brush when pressed.
        /// </summary>
        ScrollBarThumbPressed,
        /// <summary>
        /// Scrollbar button fill brush.
        /// </summary>
        ScrollBarButton,
        /// <summary>
        /// Scrollbar button fill brush when hot.
        /// </summary>
        ScrollBarButtonHot,
        /// <summary>
        /// Scrollbar button fill brush when pressed.
        /// </summary>
        ScrollBarButtonPressed,
        /// <summary>
        /// Scrollbar button fill brush when disabled.
        /// </summary>
        ScrollBarButtonDisabled,
        /// <summary>
        /// Scrollbar track brush.
        /// </summary>
        ScrollBarTrack
    }
}
