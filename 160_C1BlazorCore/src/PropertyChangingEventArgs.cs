namespace C1.Blazor.Core
{
    /// <summary>
    /// Provides data for an event that is raised when the value of a property is about to be changed.
    /// </summary>
    public class PropertyChangingEventArgs<T> : PropertyChangedEventArgs<T>
    {
        /// <summary>
        /// Gets or sets a value indicating whether to cancel the property change.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
