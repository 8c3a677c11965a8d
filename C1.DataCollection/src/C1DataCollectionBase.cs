using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    /// <summary>
    /// Base of the data collections: holds the items in <see cref="InternalList"/>, raises the change
    /// notifications and runs the edit operations through the *Override methods of derived classes.
    /// </summary>
    public abstract partial class C1DataCollectionBase<T> : IDataCollection<T>
    {
        /// <summary>
        /// The items of the collection as they are shown.
        /// </summary>
        protected IList<T> InternalList { get; set; } = new List<T>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public virtual int Count => InternalList.Count;

        public virtual T this[int index] => InternalList[index];

        /// <summary>
        /// Gets the type of the items.
        /// </summary>
        public virtual Type GetItemType()
        {
            return typeof(T);
        }

        /// <summary>
        /// Gets the items the collection holds now, without loading any.
        /// </summary>
        protected internal virtual IEnumerable<ILoadedItem<T>> GetLoadedItems()
        {
            for (int i = 0; i < Count; i++)
                yield return new LoadedItem<T>(this[i], i);
        }

        protected virtual void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Raises the change and waits for the deferrals its handlers took.
        /// </summary>
        protected Task RaiseCollectionChangedAsync(NotifyCollectionChangedEventArgs e)
        {
            OnCollectionChanged(this, e);
            return e.WaitDeferralsAsync();
        }

        public virtual bool CanInsert(int index, T item) => false;

        public virtual bool CanRemove(int index) => false;

        public virtual bool CanReplace(int index, T item) => false;

        public virtual bool CanMove(int fromIndex, int toIndex) => false;

        public virtual async Task<int> InsertAsync(int index, T item, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!CanInsert(index, item))
                throw new InvalidOperationException("The collection can not insert the item.");
            var newIndex = await InsertAsyncOverride(index, item, cancellationToken);
            if (newIndex >= 0)
            {
                lock (InternalList)
                    InternalList.Insert(Math.Min(newIndex, InternalList.Count), item);
                await RaiseCollectionChangedAsync(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, newIndex));
            }
            return newIndex;
        }

        public virtual async Task RemoveAsync(int index, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!CanRemove(index))
                throw new InvalidOperationException("The collection can not remove the item.");
            await RemoveAsyncOverride(index, cancellationToken);
            T item;
            lock (InternalList)
            {
                item = InternalList[index];
                InternalList.RemoveAt(index);
            }
            await RaiseCollectionChangedAsync(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        public virtual async Task<int> ReplaceAsync(int index, T item, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!CanReplace(index, item))
                throw new InvalidOperationException("The collection can not replace the item.");
            var newIndex = await ReplaceAsyncOverride(index, item, cancellationToken);
            T oldItem;
            lock (InternalList)
            {
                oldItem = InternalList[index];
                InternalList[index] = item;
            }
            await RaiseCollectionChangedAsync(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, oldItem, index));
            return newIndex;
        }

        public virtual async Task MoveAsync(int fromIndex, int toIndex, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!CanMove(fromIndex, toIndex))
                throw new InvalidOperationException("The collection can not move the item.");
            await MoveAsyncOverride(fromIndex, toIndex, cancellationToken);
            T item;
            lock (InternalList)
            {
                item = InternalList[fromIndex];
                InternalList.RemoveAt(fromIndex);
                InternalList.Insert(toIndex, item);
            }
            await RaiseCollectionChangedAsync(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, item, toIndex, fromIndex));
        }

        protected virtual Task<int> InsertAsyncOverride(int index, T item, CancellationToken cancellationToken) => throw new NotSupportedException();

        protected virtual Task RemoveAsyncOverride(int index, CancellationToken cancellationToken) => throw new NotSupportedException();

        protected virtual Task<int> ReplaceAsyncOverride(int index, T item, CancellationToken cancellationToken) => throw new NotSupportedException();

        protected virtual Task MoveAsyncOverride(int fromIndex, int toIndex, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
