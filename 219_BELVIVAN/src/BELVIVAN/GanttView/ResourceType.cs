namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Specifies the type of a resource.
    /// </summary>
    public enum ResourceType
    {
        /// <summary>
        /// Members take values by position, starting at 0.
        /// </summary>
        Work,
        Material,
        Cost,
    }
}
