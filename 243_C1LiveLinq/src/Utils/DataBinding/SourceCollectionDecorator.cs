/*
 * The SourceCollection getter calls the selector on every read. It reuses the cached wrapper only
 * when that wrapper is an IListAdapter whose OriginalList is the same reference as the current
 * source; otherwise it builds a new one. IList sources get a ListDecorator and other sources an
 * EnumerableDecorator. Both wrappers answer ITypedList calls by forwarding them to the typed list
 * given to the constructor.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.LiveLinq.Collections;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.Utils.DataBinding
{
    // Decorates CollectionViewSource.SourceCollection so that the latter
    // returns a plain IList or IEnumerable, thus preventing
    // CollectionViewSource from subscribing to notifications on our collections.
    // The returned collections implement ITypedList.

    [DoNotObfuscate, DoNotPrune]
    internal class SourceCollectionDecorator
    {
        /// <summary>
        /// Called each time SourceCollection is read, so the source may differ from one read to the
        /// next.
        /// </summary>
        private readonly System.Func<IEnumerable> _sourceCollectionSelector;
        /// <summary>
        /// Supplies property descriptors and the list name for every wrapper this decorator
        /// creates.
        /// </summary>
        private readonly ITypedList _typedList;
        /// <summary>
        /// Cached wrapper from the previous read, or null before the first read and after the
        /// source changes.
        /// </summary>
        private IEnumerable _sourceCollection;

        public SourceCollectionDecorator(System.Func<IEnumerable> sourceCollectionSelector, ITypedList typedList)
        {
            _sourceCollectionSelector = sourceCollectionSelector;
            _typedList = typedList;
        }

        [DoNotObfuscate, DoNotPrune]
        public IEnumerable SourceCollection
        {
            get
            {
                IEnumerable source = _sourceCollectionSelector();

                var listAdapter = _sourceCollection as IListAdapter;
                // OriginalList is typed as object, so this is a reference comparison. A different
                // collection that holds equal items still counts as a new source.
                if (listAdapter == null || listAdapter.OriginalList != source)
                {
                    _sourceCollection = null;
                }

                if (_sourceCollection == null)
                    _sourceCollection = (source as IList) != null
                        ? (IEnumerable)new ListDecorator(source as IList, _typedList)
                        : new EnumerableDecorator(source, _typedList);

                return _sourceCollection;
            }
        }

        /// <summary>
        /// Exposes only enumeration and typed-list metadata, while OriginalList keeps the source so
        /// the cache check can recognise it.
        /// </summary>
        internal class EnumerableDecorator : IEnumerable, ITypedList, IListAdapter
        {
            private readonly IEnumerable _enumerable;
            private readonly ITypedList _typedList;

            public object OriginalList { get { return _enumerable;} }

            public EnumerableDecorator(IEnumerable enumerable, ITypedList typedList)
            {
                _enumerable = enumerable;
                _typedList = typedList;
            }

            public IEnumerator GetEnumerator()
            {
                return _enumerable.GetEnumerator();
            }

            public string GetListName(PropertyDescriptor[] listAccessors)
            {
                return _typedList.GetListName(listAccessors);
            }

            public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
            {
                return _typedList.GetItemProperties(listAccessors);
            }
        }

        /// <summary>
        /// Keeps IList access through ListAdapter while typed-list calls are answered by the
        /// supplied ITypedList instead of the source.
        /// </summary>
        class ListDecorator : ListAdapter<object>, ITypedList
        {
            private readonly ITypedList _typedList;

            public ListDecorator(IList list, ITypedList typedList)
                : base(list)
            {
                _typedList = typedList;
            }

            public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
            {
                return _typedList.GetItemProperties(listAccessors);
            }

            public string GetListName(PropertyDescriptor[] listAccessors)
            {
                return _typedList.GetListName(listAccessors);
            }
        }
    }
}
