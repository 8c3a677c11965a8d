namespace C1.DataCollection.SignalR.Client
{
    /// <summary>
    /// Class used to return the result of a page request.
    /// </summary>
    public class PageResult<T>
    {
        /// <summary>
        /// Gets or sets the number of items in the data collection.
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// Gets or sets the items in the requested page.
        /// </summary>
        public T[] Items { get; set; }
    }
}
