namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies the id of the flag to control its behavior in any of the 
    /// GetFlag/SetFlag/ResetFlag methods.
    /// </summary>
    public enum StyleFlag
    {
        /// <summary>
        /// No flag.
        /// </summary>
        None = 0,
        /// <summary>
        /// Tooltip element border frame visibility.
        /// </summary>
        TooltipBorder,
        /// <summary>
        /// Determines whether the tooltip will have shadow.
        /// </summary>
        TooltipShadow,
        /// <summary>
        /// Determines whether the tooltip will have rounded corners.
        /// </summary>
        TooltipRoundedCorners,
        /// <summary>
        /// Determines whether the tooltip will use fading when it appears.
        /// </summary>
        TooltipUseFading,
        /// <summary>
        /// Determines whether it is necessary adding the left padding based on the font height and unit.
        /// </summary>
        TextFontPadding,
        /// <summary>
        /// Determines whether it is necessary adding the left padding based on the font height and unit.
        /// </summary>
        HeaderTextFontPadding,
        /// <summary>
        /// Determines whether it is necessary adding the left padding based on the font height and unit.
        /// </summary>
        MenuHeaderFontPadding
    }
}
