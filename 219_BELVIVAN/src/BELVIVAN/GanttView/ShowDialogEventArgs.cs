using System.ComponentModel;
using C1.GanttView;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Represents the method that will handle the Show*Dialog events.
    /// </summary>
    public delegate void ShowDialogEventHandler(object sender, CancelEventArgs e);
}
