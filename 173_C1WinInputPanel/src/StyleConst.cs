namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies the id of the int value to control its behavior in any of the 
    /// GetConst/SetConst/ResetConst methods.
    /// </summary>
    public enum StyleConst
    {
        /// <summary>
        /// No constant.
        /// </summary>
        None = 0,
        /// <summary>
        /// Size of the checkbox check - the actual dimension can be defined by the 
		/// smallest value that provides that the check image will still 
		/// keep its proportions.
        /// </summary>
        CheckBoxSize,
        /// <summary>
        /// Size of the radio button - the actual dimension can be defined by the 
		/// smallest value that provides that the radio button image will still 
		/// keep its proportions.
        /// </summary>
        RadioBoxSize,
        /// <summary>
        /// Size of the radio button inner glyph - the actual dimension can be defined by the 
		/// smallest value that provides that the radio button inner image will still 
		/// keep its proportions.
        /// </summary>
        RadioMarkSize,
        /// <summary>
        /// Width of the separator between Input Navigator buttons.
        /// </summary>
        NavigatorSeparatorWidth,
        /// <summary>
        /// Padding of the progress bar filling and the viewrect.
        /// </summary>
        ProgressBarPadding,
        /// <summary>
        /// Specified the slider width in pixels for the trackbar element.
        /// </summary>
        TrackBarThumbWidth,
        /// <summary>
        /// Specified the slider height in pixels for the trackbar element.
        /// </summary>
        TrackBarThumbHeight,
        /// <summary>
        /// Specified the tick width in pixels for the trackbar element.
        /// </summary>
        TrackBarTickWidth,
        /// <summary>
        /// Specified the tick height in pixels for the trackbar element.
        /// </summary>
        TrackBarTickHeight,
        /// <summary>
        /// Grip panel height for the combo box element.
        /// </summary>
        GripPanelHeight,
        /// <summary>
        /// Height of the stacked menu scroll buttons.
        /// </summary>
        StackScrollButtonHeight,
        /// <summary>
        /// The left padding of the separator line for the separator elements inside the menu.
        /// </summary>
        MenuSeparatorLeftPadding,
        /// <summary>
        /// The size of the gradient of the tooltip element.
        /// </summary>
        TooltipGradient,
    }
}
