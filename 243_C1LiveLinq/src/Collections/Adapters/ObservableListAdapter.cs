/*
 * Wraps an observable source that is also a non-generic list, giving list access through the
 * ListAdapter base. Changed subscriptions, ordinal support and CreateNew are all forwarded to the
 * source.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.LiveLinq.Collections.Adapters
{
    internal class ObservableListAdapter<T> : ListAdapter<T>, IObservableSource<T>
    {
        private readonly IObservableSource<T> _source;
        internal ObservableListAdapter(IObservableSource<T> source)
            : base(source as IList)
        {
            _source = source;
        }
        public event EventHandler<SourceChangeEventArgs<T>> Changed
        {
            add
            {
                // Handlers are attached to the source itself, so events arrive with the source as
                // sender.
                _source.Changed += value;
            }
            remove
            {
                _source.Changed -= value;
            }
        }
        public void EnableItemOrdinals()
        {
            _source.EnableItemOrdinals();
        }
        public bool SupportsItemOrdinals
        {
            get
            {
                return _source.SupportsItemOrdinals;
            }
        }
        public bool IsDeletedStateAvailable
        {
            get
            {
                // The answer is delegated to DeletedStateOf for the wrapped source.
                return DeletedStateOf<T>.IsAvailable(_source);
            }
        }
        public Func<T> CreateNew
        {
            get
            {
                return _source.CreateNew;
            }
        }
    }
}
