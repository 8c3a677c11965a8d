namespace C1.DataCollection.SignalR.Server
{
    /// <summary>
    /// Represents the loaded page.
    /// </summary>
    public class PageResult<T>
    {
        /// <summary>
        /// Gets or sets the item count.
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        public T[]? Items { get; set; }
    }
}
