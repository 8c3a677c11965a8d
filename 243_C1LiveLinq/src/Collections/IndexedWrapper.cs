/*
 * Attaches an IndexCollection to an IObservableSource so the source can be used as an
 * IIndexedSource, while enumeration is passed straight to the source.
 */
using System.Collections;
using System.Collections.Generic;
using C1.LiveLinq.Indexing;

namespace C1.LiveLinq.Collections
{
    internal class IndexedWrapper<T> : IIndexedSource<T>
    {
        public IndexCollection<T> Indexes
        {
            get; private set;
        }

        /// <summary>
        /// The explicit interface member returns the same IndexCollection, typed as
        /// ScannerCollection&lt;T&gt;.
        /// </summary>
        ScannerCollection<T> IIndexedSource<T>.Indexes
        {
            get
            {
                return Indexes;
            }
        }

        private readonly IEnumerable<T> _source;

        public IndexedWrapper(IObservableSource<T> source)
        {
            Indexes = new IndexCollection<T>(source);
            _source = source;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _source.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _source.GetEnumerator();
        }
    }
}
