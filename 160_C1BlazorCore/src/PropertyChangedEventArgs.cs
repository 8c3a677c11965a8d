using System;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Provides data for an event that is raised when the value of a property is changed.
    /// </summary>
    public class PropertyChangedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Gets or sets the new value.
        /// </summary>
        public T NewValue { get; set; }

        /// <summary>
        /// Gets or sets the old value.
        /// </summary>
        public T OldValue { get; set; }
    }
}
