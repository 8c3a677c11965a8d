namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Represents the method that will handle the PaintDay event.
    /// </summary>
    public delegate void PaintDayEventHandler(object sender, PaintDayEventArgs e);
}
