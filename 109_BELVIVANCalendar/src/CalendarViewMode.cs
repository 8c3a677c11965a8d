namespace BELVIVAN.Calendar
{
    /// <summary>
    /// Specifies the view mode of the UI component presentation.
    /// </summary>
    public enum CalendarViewMode
    {
        /// <summary>
        /// Specifies by-month view.
        /// </summary>
        Month,
        /// <summary>
        /// Specifies by-year view.
        /// </summary>
        Year,
        /// <summary>
        /// Specifies by-decade view.
        /// </summary>
        Decade
    }

    /// <summary>
    /// Specifies the animation used to switch between viewmodes.
    /// </summary>
    public enum CalendarViewModeAnimationMode
    {
        /// <summary>
        /// Previous view will be zoomed in, and current will be zoomed out.
        /// </summary>
        Zoom,
        /// <summary>
        /// Previous view will be zoomed out, and current will be zoomed in.        
        /// </summary>
        ZoomOutIn,
    }
}
