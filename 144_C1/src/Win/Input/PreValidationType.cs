namespace C1.Win.Input
{
    /// <summary>
    /// ExactList is 0 and so is the default. Values follow declaration order, so reordering shifts
    /// the numbers of the other members.
    /// </summary>
    public enum PreValidationType
    {
        /// <summary>
        /// Valid values are taken from the specified exact list.
        /// </summary>
        ExactList,
        /// <summary>
        /// PreValidating event is raised for each character input in the control.
        /// </summary>
        PreValidatingEvent,
        /// <summary>
        /// Editing text is validated against specified wildcards.
        /// </summary>
        Wildcards,
        /// <summary>
        /// Valid values are taken from specified Regex pattern. 
        /// Regex pattern is applied to each character input (allows for deeper control over input).
        /// </summary>
        RegexPattern
    }
}
