using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections;
using System.ComponentModel;

namespace C1.Olap
{
    /// <summary>
    /// Provides functionality to provide data binding for lists.
    /// </summary>
    public interface IBindingList : IList
    {
        /// <summary>
        /// Occurs when the list changes or an item in the list changes.
        /// </summary>
        event EventHandler<ListChangedEventArgs> ListChanged;
    }

    /// <summary>
    /// Represents a binding list with support for change notifications.
    /// </summary>
    /// <typeparam name="T">Type of elements in the bindable list.</typeparam>
    public class BindingList<T> : ObservableCollection<T>, IBindingList
    {
        /// <summary>
        /// Occurs when the list changes or an item in the list changes.
        /// </summary>
        public event EventHandler<ListChangedEventArgs> ListChanged;

        /// <summary>
        /// Raises the <see cref="ListChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ListChangedEventArgs"/> object that contains the event data.</param>
        protected virtual void OnListChanged(ListChangedEventArgs e)
        {
            if (ListChanged != null)
            {
                ListChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the collection changed notification and the matching <see cref="ListChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="NotifyCollectionChangedEventArgs"/> object that contains the event data.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            // Actions without a match here, such as Move, are reported as Reset.
            var type = ListChangedType.Reset;
            switch(e.Action)
            {
                case NotifyCollectionChangedAction.Add: type = ListChangedType.ItemAdded; break;
                case NotifyCollectionChangedAction.Remove: type = ListChangedType.ItemDeleted; break;
                case NotifyCollectionChangedAction.Replace: type = ListChangedType.ItemChanged; break;
            }
            // The indexes are -1 when the collection action does not supply them.
            var newIndex = e.Action == NotifyCollectionChangedAction.Remove ? e.OldStartingIndex : e.NewStartingIndex;
            OnListChanged(new ListChangedEventArgs(type, newIndex, e.OldStartingIndex));
        }
    }
}
