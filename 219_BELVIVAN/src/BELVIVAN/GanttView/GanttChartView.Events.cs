using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using BELVIVAN.Grid;
using C1.GanttView;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// The event arguments used when paint day of the timescale.
    /// </summary>
    public class PaintDayEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the task bar that should be painted.
        /// </summary>
        public BaseTask Task { get; internal set; }

        /// <summary>
        /// Gets or sets the color that will paint the <see cref="Date"/>.
        /// </summary>
        public Color? BackColor { internal get; set; }

        /// <summary>
        /// Gets the date being painted.
        /// </summary>
        public DateTime Date { get; internal set; }
    }

    /// <summary>
    /// The event arguments used when deleting multiple tasks.
    /// </summary>
    public class CancelTasksArgs : CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CancelTasksArgs"/> class.
        /// </summary>
        public CancelTasksArgs(BaseTask[] tasks)
        {
            // The array is kept as given, not copied, so handlers see the same array the sender
            // passed in.
            Tasks = tasks;
        }

        /// <summary>
        /// Gets the deleting tasks.
        /// </summary>
        public BaseTask[] Tasks { get; internal set; }
    }

}
