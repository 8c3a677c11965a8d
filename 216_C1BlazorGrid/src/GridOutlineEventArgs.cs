using System;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Provides the argument for outline events.
    /// </summary>
    public class GridOutlineEventArgs : EventArgs
    {
        /// <summary>
        /// Level is stored as given, without range checks.
        /// </summary>
        internal GridOutlineEventArgs(int level)
        {
            Level = level;
        }

        /// <summary>
        /// Gets the level to which an outline row needs to expand or collapse.
        /// </summary>
        public int Level { get; private set; }
    }
}
