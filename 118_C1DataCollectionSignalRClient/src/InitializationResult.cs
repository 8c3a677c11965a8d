using System;

namespace C1.DataCollection.SignalR.Client
{
    /// <summary>
    /// Class used to return the result of the initialization of a remote data collection.
    /// </summary>
    public class InitializationResult
    {
        /// <summary>
        /// Gets or sets the eTag of the data collection.
        /// </summary>
        public Guid ETag { get; set; }
        /// <summary>
        /// Gets or sets the number of items in the data collection.
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// Gets or sets whether the data collection can be sorted.
        /// </summary>
        public bool CanSort { get; set; }
        /// <summary>
        /// Gets or sets whether the data collection can be filtered.
        /// </summary>
        public bool CanFilter { get; set; }
        /// <summary>
        /// Gets or sets whether the data collection can load more items.
        /// </summary>
        public bool CanLoadMoreItems { get; set; }
        /// <summary>
        /// Gets or sets whether the data collection can insert items.
        /// </summary>
        public bool CanInsert { get; set; }
        /// <summary>
        /// Gets or sets whether the data collection can remove items.
        /// </summary>
        public bool CanRemove { get; set; }
        /// <summary>
        /// Gets or sets whether the data collection can be replace item.
        /// </summary>
        public bool CanReplace { get; set; }
        /// <summary>
        /// Gets or sets whether the data collection can be move items around.
        /// </summary>
        public bool CanMove { get; set; }
    }
}
