using System.Windows;

namespace BELVIVAN.GanttView
{
	/// <summary>
	/// Defines a handler for the drag and drop event.
	/// </summary>
	internal delegate void DragDropEventHandler(object source, DragDropEventArgs e);

    /// <summary>  
    /// Specifies the drag and drop effects during a drag and drop event.
    /// </summary>
    internal enum DragDropEffect
    {
        /// <summary>
        /// Constant equal to 0; indicates that a target should not allow a drop.
        /// </summary>
        None,
        /// <summary>
        /// Constant equal to 1; indicates that a target, such as a drop target, should move data to
        /// itself from the drag source.
        /// </summary>
        Move,
        /// <summary>
        /// Drag to slide
        /// </summary>
        Percent,
        /// <summary>
        /// Create a bar
        /// </summary>
        Create,
        /// <summary>
        /// Scroll left
        /// </summary>
        GoLeft,
        /// <summary>
        /// Scroll right
        /// </summary>
        GoRight,
        /// <summary>
        /// Create link
        /// </summary>
        AddLink,
        /// <summary>
        /// Deadline
        /// </summary>
        DeadLine,
    }
}
