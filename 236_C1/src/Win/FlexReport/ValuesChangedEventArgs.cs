using System;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Provides the possibility to track when <see cref="FlexReportDesigner"/> modifies a layout. Event args that provide 
    /// <see cref="Cause"/> and <see cref="Dirty"/> data.
    /// </summary>
    public class ValuesChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The value of <see cref="ValuesChangedEventArgs.ChangeCause"/> describes the cause of modifying the layout.
        /// </summary>
        public enum ChangeCause
        {
            /// <summary>
            /// All occasional modifications when <see cref="FlexReportDesigner"/> without <b>Undo</b> and <b>Redo</b> calls that are stored in the Undo/Redo list.
            /// </summary>
            Default = 0,

            /// <summary>
            /// When <see cref="FlexReportDesigner"/> restores the previously saved state of layout.
            /// </summary>
            Undo = 1,

            /// <summary>
            /// When <see cref="FlexReportDesigner"/> restores the undone layout state.
            /// </summary>
            Redo = 2
        }

        /// <summary>
        /// Gets the <see cref="ValuesChangedEventArgs.ChangeCause"/> value as the cause of modifying the layout.
        /// </summary>
        public ChangeCause Cause
        {
            get; private set;
        }

        /// <summary>
        /// Gets <c>true</c> if layout values were modified; otherwise <c>false</c>.
        /// </summary>
        public bool Dirty
        {
            get; private set;
        }
        /// <summary>
        /// Creates new instance of the <see cref="ValuesChangedEventArgs"/> class with the specified <see cref="Cause"/> and <see cref="Dirty"/> values.
        /// </summary>
        public ValuesChangedEventArgs(ChangeCause cause, bool dirty = true)
        {
            // Properties are read-only after construction, so one instance can be shared between
            // handlers.
            Cause = cause;
            Dirty = dirty;
        }

        /// <summary>
        /// Gets an instance of the <see cref="ValuesChangedEventArgs"/> class with default values.
        /// </summary>
        public static readonly ValuesChangedEventArgs Default = new ValuesChangedEventArgs(ChangeCause.Default);
    }
}
