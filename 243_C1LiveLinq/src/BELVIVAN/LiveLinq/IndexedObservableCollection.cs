/*
 * Presents an observable source list through CollectionAdapterBase and keeps the two in step. The
 * constructor passes the source, cast to IList<T>, to the base class, so the source must implement
 * both INotifyCollectionChanged and IList<T>. It then registers synchronizeSelf for the source's
 * change notifications. synchronizeSelf replays each source change on this adapter through Insert,
 * RemoveAt, the indexer or Reset while SyncSelf is true. RaiseChangedEventsCore republishes the
 * adapter's own changes as CollectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

using C1.LiveLinq;
using C1.LiveLinq.Collections;
using C1.LiveLinq.Listeners;
using C1.LiveLinq.Listeners.Weak;

using SmartAssembly.Attributes;


namespace BELVIVAN.LiveLinq
{
    [DoNotObfuscateType]
    internal class IndexedObservableCollection<T> : CollectionAdapterBase<T>, INotifyCollectionChanged
    {
        private readonly EventWeakListenerManager _listeners;

        protected INotifyCollectionChanged Source { get; private set; }

        internal IndexedObservableCollection(INotifyCollectionChanged source,
            PropertyChangeListener<T> itemPropertyChangeListener)
            : base((IList<T>)C1.Argument.ArgNotNull(source, "source"), itemPropertyChangeListener)
        {
            Source = source;
            _listeners = new EventWeakListenerManager();
            // _listeners holds the subscription that routes every source change into
            // synchronizeSelf.
            _listeners.OnCollectionChanged(source, synchronizeSelf);
        }
        internal IndexedObservableCollection(INotifyCollectionChanged source)
            : this(source, PropertyChangeListener<T>.CreateDefault())
        {
        }


        private void synchronizeSelf(object sender, NotifyCollectionChangedEventArgs e)
        {
            // SyncSelf stays true for the whole replay, and the finally block clears it even when
            // a step throws, so the flag never stays set after this method returns.
            SyncSelf = true;

            try
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        for (var i = 0; i < e.NewItems.Count; i++)
                            Insert(e.NewStartingIndex + i, (T)e.NewItems[i]);
                        break;

                    case NotifyCollectionChangedAction.Remove:
                        // Each RemoveAt at the same start index shifts the later items down, so
                        // removing three items from index 2 takes the original items at 2, 3 and
                        // 4.
                        foreach (T item in e.OldItems)
                            RemoveAt(e.OldStartingIndex);
                        break;

                    case NotifyCollectionChangedAction.Replace:
                        for (int i = 0; i < e.OldItems.Count; i++)
                            this[e.OldStartingIndex + i] = (T)e.NewItems[i];
                        break;

                    case NotifyCollectionChangedAction.Move:
                        for (int i = 0; i < e.OldItems.Count; i++)
                        {
                            this.RemoveAt(e.OldStartingIndex + i);
                            this.Insert(e.NewStartingIndex + i, (T)e.NewItems[i]);
                        }
                        break;

                    case NotifyCollectionChangedAction.Reset:
                        this.Reset();
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            finally
            {
                SyncSelf = false;
            }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        internal override void RaiseChangedEventsCore(SourceChangeEventArgs<T> e)
        {
            base.RaiseChangedEventsCore(e);

            // Copying the delegate to a local first means the null check and the call use the same
            // handler list.
            var ev = CollectionChanged;
            if (ev != null)
                ev(this, e.ToCollectionChangedEventArgs());
        }
    }
}
