namespace C1.Win.Input
{
    /// <summary>
    /// None is 0, so an unset value means no wheel scrolling and no autorepeat.
    /// </summary>
    public enum RangeSliderScrollBehavior
    {
        /// <summary>
        /// No wheel scrolling; disables autorepeat.
        /// </summary>
        None,
        RangeStep,
        RangeDirect,
        ThumbStep,
        ThumbDirect
    }
}
