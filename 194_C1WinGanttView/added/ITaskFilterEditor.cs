// The WinForms edition's copy of 219_BELVIVAN/src/C1/GanttView/ITaskFilterEditor.cs (no part of this edition holds it),
// in the namespace its callers here use.

namespace C1.Win.GanttView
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
