/*
 * Adapts a collection that raises CollectionChanged to IObservableSource, turning collection
 * notifications into SourceChangeEventArgs and item property changes into Modify changes. A
 * PropertyChangeListener tracks the items in the source: they are hooked in the constructor, on
 * Add and Replace, and again after a Reset, and unhooked on Remove and Replace. All changes go out
 * through the Changed event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using C1.LiveLinq.Listeners;

namespace C1.LiveLinq.Collections.Adapters
{
    internal class ObservableAdapter<T> : IObservableSource<T>, IListAdapter
    {
        internal readonly INotifyCollectionChanged _source;
        private readonly PropertyChangeListener<T> _itemListener;
        public object OriginalList { get { return _source; } }
        public ObservableAdapter(INotifyCollectionChanged source, PropertyChangeListener<T> itemListener)
        {
            Argument.NotNull(source, "source");
            source.CollectionChanged += source_CollectionChanged;
            _source = source;
            // With no listener given, the default listener is used.
            _itemListener = itemListener ?? PropertyChangeListener<T>.CreateDefault();
            _itemListener.PropertyChanged += _itemListener_PropertyChanged;
            // Existing items are hooked at once, so edits made before the first collection change
            // are reported.
            foreach (T item in (IEnumerable)source)
                _itemListener.StartListening(item);
        }
        private void _itemListener_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is T)
            {
                var item = (T)sender;
                // FindOrdinal returns -1 here; derived adapters may override it to report a
                // position.
                OnChanged(new SourceChangeEventArgs<T>(item, SourceChangeType.Modify, FindOrdinal(item)));
            }
        }
        protected virtual int FindOrdinal(T item)
        {
            return -1;
        }
        private void source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Remove:
                // Replace is handled as a removal of the old items followed by an addition of the
                // new ones.
                case NotifyCollectionChangedAction.Replace:
                    if (e.OldItems != null)
                        foreach (T item in e.OldItems)
                        {
                            _itemListener.StopListening(item);
                            // Every removed item gets the same OldStartingIndex, since removing
                            // one item at a position moves the next into it.
                            OnChanged(new SourceChangeEventArgs<T>(item, SourceChangeType.Remove, e.OldStartingIndex));
                        }
                    if (e.NewItems != null)
                    {
                        var startIndex = e.NewStartingIndex;
                        foreach (T item in e.NewItems)
                        {
                            _itemListener.StartListening(item);
                            // New items are numbered one after another; for example, two items
                            // added at NewStartingIndex 3 get ordinals 3 and 4.
                            OnChanged(new SourceChangeEventArgs<T>(item, SourceChangeType.Add, startIndex++));
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    _itemListener.Clear();
                    // After a reset the items are rehooked by enumerating the source again through
                    // this adapter.
                    foreach (T listener in this)
                        _itemListener.StartListening(listener);
                    // Actions without a case here, such as Move, raise no event.
                    OnChanged(SourceChangeEventArgs<T>.Reset);
                    break;
            }
        }
        public event EventHandler<SourceChangeEventArgs<T>> Changed;
        private void OnChanged(SourceChangeEventArgs<T> e)
        {
            EventHandler<SourceChangeEventArgs<T>> handler = Changed;
            if (handler != null)
                handler(this, e);
        }
        public virtual void EnableItemOrdinals()
        {
        }
        public virtual bool SupportsItemOrdinals { get { return false; } }
        public bool IsDeletedStateAvailable { get { return true; } }
        public Func<T> CreateNew { get; set; }
        Func<T> IObservableSource<T>.CreateNew { get { return CreateNew; } }
        public IEnumerator<T> GetEnumerator()
        {
            // Uses the source's generic enumerator when it has one; otherwise it casts each item
            // to T.
            return (_source as IEnumerable<T> ?? ((IEnumerable)_source).Cast<T>()).GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)_source).GetEnumerator();
        }
    }
}
