// Written from its caller (GridViewCellFactory): the field a field style is compared with to find a style that
// applies to every column. Its edition names this field TaskField.Text; here it is the style field All.
namespace BELVIVAN.GanttView
{
    internal static class TaskField
    {
        /// <summary>
        /// The field of a style that applies to the text of every column.
        /// </summary>
        internal const StyleField Text = StyleField.All;
    }
}
