using System;
using System.Collections;

namespace BELVIVAN.PropertyGrid
{
    /// <summary>
    /// Provides data for the value changing event of a collection editor.
    /// </summary>
    public class CommitChangesEventsArgs : EventArgs
    {
        /// <summary>
        /// Gets the old IList.
        /// </summary>
        public IList OldList { get; set; }

        /// <summary>
        /// Gets the new IList.
        /// </summary>
        public IList NewList { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the change is canceled.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
