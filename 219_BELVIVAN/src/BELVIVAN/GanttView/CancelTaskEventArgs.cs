using System.ComponentModel;
using C1.GanttView;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Provides data for the <see cref="GanttChartView.DeletingTask"/> event of <see cref="GanttChartView"/>.
    /// </summary>
    public class CancelTaskEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CancelTaskEventArgs"/> class.
        /// </summary>
        public CancelTaskEventArgs(BaseTask task)
        {
            // Cancel is inherited from CancelEventArgs and starts false. Setting it true in a
            // handler asks the sender to keep the task.
            Task = task;
        }

        /// <summary>
        /// Gets the deleting task.
        /// </summary>
        public BaseTask Task { get; internal set; }
    }
}
