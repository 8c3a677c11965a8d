namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies the id of the glyphottom to control its behavior in any of the 
    /// GetGlyph/SetGlyph/ResetGlyph methods.
    /// </summary>
    public enum StyleGlyph
    {
        /// <summary>
        /// No glyph.
        /// </summary>
        None = 0,
        /// <summary>
        /// Down arrow.
        /// </summary>
        ArrowDown,
        /// <summary>
        ///  Left arrow.
        /// </summary>
        ArrowLeft,
        /// <summary>
        /// Right arrow.
        /// </summary>
        ArrowRight,
        /// <summary>
        /// Up arrow.
        /// </summary>
        ArrowUp,
        /// <summary>
        /// Calendar dropdoen button.
        /// </summary>
        CalendarDropDown,
        /// <summary>
        /// Checkmark.
        /// </summary>
        CheckMark,
        /// <summary>
        /// Collapsing header arrow.
        /// </summary>
        CollapseGroup,
        /// <summary>
        /// Expanding header arrow.
        /// </summary>
        ExpandGroup,
        /// <summary>
        /// Intederminate input panel checkbox checkmark.
        /// </summary>
        IndeterminateMark,
        /// <summary>
        /// Menu checkmark.
        /// </summary>
        MenuCheckMark,
        /// <summary>
        /// Numeric spin buttons down arrow.
        /// </summary>
        MinusButton,
        /// <summary>
        /// Calendar next month arrow.
        /// </summary>
        NextMonthArrow,
        /// <summary>
        /// Calendar next year arrow.
        /// </summary>
        NextYearArrow,
        /// <summary>
        /// Numeric spin buttons up arrow.
        /// </summary>
        PlusButton,
        /// <summary>
        /// Menu element resize grip image.
        /// </summary>
        PopupResizeGripper,
        /// <summary>
        /// Calendar prev month arrow.
        /// </summary>
        PrevMonthArrow,
        /// <summary>
        /// Calendar prev year arrow.
        /// </summary>
        PrevYearArrow,
        /// <summary>
        /// Small down arrow of the combo textbox part.
        /// </summary>
        SmallArrowDown,
        /// <summary>
        /// Small up arrow of the combo textbox part.
        /// </summary>
        SmallArrowUp,
        /// <summary>
        /// The arrow indicating a submenu.
        /// </summary>
        SubmenuArrow
    }
}
