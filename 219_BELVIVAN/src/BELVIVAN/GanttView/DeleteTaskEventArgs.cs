namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Represents the method that will handle the cancel tasks event.
    /// </summary>
    public delegate void CancelTasksEventHandler(object sender, CancelTasksArgs e);
}
