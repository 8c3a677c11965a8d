using System;
using System.Linq;
using C1.DataCollection;
using C1.Blazor.Core.DataCollection;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Contains details about selection changes.
    /// </summary>
    public class SelectionChangedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionChangedEventArgs{T}"/> class.
        /// </summary>
        /// <param name="addedItems">The items that have been added to the selection.</param>
        /// <param name="removedItems">The items that have been removed from the selection.</param>
        public SelectionChangedEventArgs(IOrderedSet<T> addedItems, IOrderedSet<T> removedItems)
        {
            // Both sets are stored as given, with no null check or copy, so handlers see whatever
            // the raiser passes.
            AddedItems = addedItems;
            // Handlers should be ready for an empty or null set when only one side of the
            // selection changed.
            RemovedItems = removedItems;
        }

        /// <summary>
        /// Gets the items that have been added to the selection.
        /// </summary>
        public IOrderedSet<T> AddedItems { get; private set; }

        /// <summary>
        /// Gets the items that have been removed from the selection.
        /// </summary>
        public IOrderedSet<T> RemovedItems { get; private set; }
    }

}
