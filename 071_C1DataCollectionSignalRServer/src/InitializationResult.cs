namespace C1.DataCollection.SignalR.Server
{
    /// <summary>
    /// Returned by InitializeAsync. The client uses ETag for all later requests and the Can flags
    /// to decide which operations to offer.
    /// </summary>
    public class InitializationResult
    {
        /// <summary>
        /// Gets or sets the identifier that specifies the version of the data collection.
        /// </summary>
        public System.Guid ETag { get; set; }

        /// <summary>
        /// Gets or sets the item count.
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Gets or sets whether the collection supports sorting.
        /// </summary>
        public bool CanSort { get; set; }

        /// <summary>
        /// Gets or sets whether the collection supports filtering.
        /// </summary>
        public bool CanFilter { get; set; }

        /// <summary>
        /// Gets or sets whether the collection supports additional loading.
        /// </summary>
        public bool CanLoadMoreItems { get; set; }

        /// <summary>
        /// Gets or sets whether the collection supports inserting items.
        /// </summary>
        public bool CanInsert { get; set; }

        /// <summary>
        /// Gets or sets whether the collection supports removing items.
        /// </summary>
        public bool CanRemove { get; set; }

        /// <summary>
        /// Gets or sets whether the collection supports replacing items.
        /// </summary>
        public bool CanReplace { get; set; }

        /// <summary>
        /// Gets or sets whether the collection supports moving items.
        /// </summary>
        public bool CanMove { get; set; }
    }
}
