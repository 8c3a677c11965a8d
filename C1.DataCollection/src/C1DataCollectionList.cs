using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    /// <summary>
    /// A list over a data collection, for code and markup that add and remove items synchronously: each edit runs
    /// the collection's asynchronous operation and waits for it; the collection's changes are raised as the list's.
    /// </summary>
    public partial class C1DataCollectionList<T> : IList<T>, IList, IReadOnlyList<T>, INotifyCollectionChanged
    {
        private IDataCollection<T> _source;

        /// <param name="collection">The collection to show; null for the one <see cref="DataCollection"/> makes.</param>
        protected C1DataCollectionList(IDataCollection<T> collection)
        {
            SetSource(collection ?? DataCollection);
        }

        /// <summary>
        /// Makes the collection a list shows when it is given none: an empty list that can be edited.
        /// </summary>
        protected virtual IDataCollection<T> DataCollection => new ObservableCollection<T>().AsDataCollection();

        /// <summary>
        /// Shows another collection; the list raises a reset.
        /// </summary>
        protected void SetSource(IDataCollection<T> source)
        {
            if (_source != null)
                _source.CollectionChanged -= OnSourceCollectionChanged;
            _source = source;
            _source.CollectionChanged += OnSourceCollectionChanged;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnCollectionChanged(e);
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }

        private static void Wait(Task task)
        {
            task.GetAwaiter().GetResult();
        }

        public int Count => _source.Count;

        public T this[int index]
        {
            get => _source[index];
            set => Wait(_source.ReplaceAsync(index, value));
        }

        public bool IsReadOnly => false;

        public int IndexOf(T item) => _source.IndexOf(item);

        public bool Contains(T item) => IndexOf(item) >= 0;

        public void Add(T item) => Insert(Count, item);

        public void Insert(int index, T item) => Wait(_source.InsertAsync(index, item));

        public void RemoveAt(int index) => Wait(_source.RemoveAsync(index));

        public bool Remove(T item)
        {
            var index = IndexOf(item);
            if (index < 0)
                return false;
            RemoveAt(index);
            return true;
        }

        public void Clear()
        {
            for (int i = Count - 1; i >= 0; i--)
                RemoveAt(i);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            for (int i = 0; i < Count; i++)
                array[arrayIndex + i] = this[i];
        }

        public IEnumerator<T> GetEnumerator() => _source.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        object IList.this[int index]
        {
            get => this[index];
            set => this[index] = (T)value;
        }

        bool IList.IsFixedSize => false;

        int IList.Add(object value)
        {
            Add((T)value);
            return Count - 1;
        }

        bool IList.Contains(object value) => value is T item && Contains(item);

        int IList.IndexOf(object value) => value is T item ? IndexOf(item) : -1;

        void IList.Insert(int index, object value) => Insert(index, (T)value);

        void IList.Remove(object value)
        {
            if (value is T item)
                Remove(item);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            for (int i = 0; i < Count; i++)
                array.SetValue(this[i], index + i);
        }

        bool ICollection.IsSynchronized => false;

        object ICollection.SyncRoot => this;
    }
}
