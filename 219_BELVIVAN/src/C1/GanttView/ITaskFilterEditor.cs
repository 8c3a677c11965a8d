using BELVIVAN.GanttView;

namespace C1.GanttView
{
    /// <summary>
    /// Defines the basic interface for Task Filter editors.
    /// </summary>
    public interface ITaskFilterEditor
    {
        /// <summary>
        /// Prepares the editor for one filter of the given view.
        /// </summary>
        void Initialize(RenvaLin ganttView, BaseTaskFilter filter);
        /// <summary>
        /// Writes the editor's edits back to the filter.
        /// </summary>
        void ApplyChanges();
    }
}
