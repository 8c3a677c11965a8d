namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Represents the method that will handle the cancel task event.
    /// </summary>
    public delegate void CancelTaskEventHandler(object sender, CancelTaskEventArgs e);
}
