/*
 * Lists six task editing modes, with Default as the zero value.
 */
namespace BELVIVAN.GanttView
{
    internal enum EditTaskMode
    {
        Default,
        Predecessors,
        Resources,
        Calendar,
        Notes,
        Add
    }
}
