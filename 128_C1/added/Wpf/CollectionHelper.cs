using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Watches a chart's items source: the collection's own change notifications and the property
    /// changes of the items attached to it, and reports both through <see cref="CollectionChanged"/>.
    /// </summary>
    internal class CollectionHelper : IDisposable
    {
        private object _itemsSource;
        private readonly HashSet<INotifyPropertyChanged> _items = new HashSet<INotifyPropertyChanged>();

        public CollectionHelper(object itemsSource)
        {
            ItemsSource = itemsSource;
        }

        /// <summary>
        /// Raised when the source collection changes or an attached item changes a property.
        /// </summary>
        public event EventHandler CollectionChanged;

        /// <summary>
        /// Gets or sets the watched collection. Setting it (even to the same collection) detaches from
        /// the previous one and its items and attaches to the new one.
        /// </summary>
        public object ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                Detach();
                _itemsSource = value;
                var ncc = _itemsSource as INotifyCollectionChanged;
                if (ncc != null)
                    ncc.CollectionChanged += OnSourceCollectionChanged;
            }
        }

        /// <summary>
        /// Watches the property changes of an item; an item is attached once.
        /// </summary>
        public void AttachPropertyChangedEvent(INotifyPropertyChanged item)
        {
            if (item != null && _items.Add(item))
                item.PropertyChanged += OnItemPropertyChanged;
        }

        /// <summary>
        /// Stops watching the collection and its items; the subscribers of <see cref="CollectionChanged"/> stay.
        /// </summary>
        public void Dispose()
        {
            Detach();
        }

        private void Detach()
        {
            var ncc = _itemsSource as INotifyCollectionChanged;
            if (ncc != null)
                ncc.CollectionChanged -= OnSourceCollectionChanged;
            foreach (var item in _items)
                item.PropertyChanged -= OnItemPropertyChanged;
            _items.Clear();
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Items that left the collection are no longer watched.
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    var npc = item as INotifyPropertyChanged;
                    if (npc != null && _items.Remove(npc))
                        npc.PropertyChanged -= OnItemPropertyChanged;
                }
            }
            RaiseChanged();
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaiseChanged();
        }

        private void RaiseChanged()
        {
            var handler = CollectionChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
