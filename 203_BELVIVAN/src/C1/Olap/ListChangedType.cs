using System;
using System.Collections.Specialized;
using System.ComponentModel;

namespace C1.Olap
{
    /// <summary>
    /// An object that implements <see cref="IBindingList"/> is used to communicate to 
    /// an associated data-bound control that an item or the schema has changed.
    /// </summary>
    public enum ListChangedType
    {
        /// <summary>
        /// An item's value changed.
        /// </summary>
        ItemChanged,
        /// <summary>
        ///  An item's metadata has changed. An item's metadata can include information 
        ///  such as the name or data type.
        /// </summary>
        ItemMetadataChanged,
        /// <summary>
        ///  The entire list has changed. This is just like the <see cref="INotifyCollectionChanged"/> 
        ///  interface's <see cref="NotifyCollectionChangedAction.Reset"/> action.
        /// </summary>
        Reset,
        /// <summary>
        /// An item was added. This is just like the <see cref="INotifyCollectionChanged"/> 
        /// interface's <see cref="NotifyCollectionChangedAction.Add"/> action.
        /// </summary>
        ItemAdded,
        /// <summary>
        /// An item was removed. This is just like the <see cref="INotifyCollectionChanged"/> 
        /// interface's <see cref="NotifyCollectionChangedAction.Remove"/> action.
        /// </summary>
        ItemDeleted
    }

    /// <summary>
    /// Event arguments class used to indicate the details of changes made to an 
    /// <see cref="IBindingList"/> object.
    /// </summary>
    public class ListChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Type of change.
        /// </summary>
        public readonly ListChangedType ListChangedType;
        /// <summary>
        /// Index of the changed item.
        /// </summary>
        public readonly int NewIndex;
        /// <summary>
        /// Previous index of the changed item when reordering.
        /// </summary>
        public readonly int OldIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="ListChangedEventArgs"/> class.
        /// </summary>
        /// <param name="type">Type of change.</param>
        /// <param name="newIndex">Index of the changed item.</param>
        /// <param name="oldIndex">Previous index of the changed item when reordering.</param>
        public ListChangedEventArgs(ListChangedType type, int newIndex, int oldIndex)
        {
            ListChangedType = type;
            NewIndex = newIndex;
            OldIndex = oldIndex;
        }
    }
}
