// Written for the build: the index collection of an indexed source (IndexedCollection<T>.Indexes and the
// wrappers' Indexes; no part holds it). Indexes are built over the source with the chosen algorithm, found
// by key selector, and removed; only the members the files call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing.Search;

namespace C1.LiveLinq.Indexing
{
    public sealed class IndexCollection<T> : ScannerCollection<T>
    {
        private readonly IObservableSource<T> _source;
        private readonly List<Index<T>> _items = new List<Index<T>>();
        private readonly ExpressionEqualityComparer _keyComparer = new ExpressionEqualityComparer(ExpressionComparisonOptions.ParametersByIndex);

        internal IndexCollection(IObservableSource<T> source)
        {
            Argument.NotNull(source, "source");
            _source = source;
        }

        internal override bool CanAdd
        {
            get { return true; }
        }

        internal override IIndexScanner<T, TKey> AddCore<TKey>(Function<T, TKey> keySelector, bool keyIsUnique, bool onlyOnce,
            IndexingAlgorithm algorithm, CultureInfo locale, out bool wasCreated)
        {
            Argument.NotNull(algorithm, "algorithm");
            wasCreated = false;
            var existing = FindCore(keySelector.Expression);
            if (existing != null)
            {
                if (onlyOnce)
                    throw new ArgumentException(EMIndexing.IndexCollection_DuplicateKeySelector);
                return (IIndexScanner<T, TKey>)existing;
            }

            Index<T, TKey> index = algorithm.CreateIndex(_source, keySelector, keyIsUnique, locale);
            _items.Add(index);
            wasCreated = true;
            Version++;
            OnChanged(index, IndexChangeType.Add);
            return index;
        }

        /// <summary>The index keyed by keySelector, created with the default settings when there is none.</summary>
        internal new Index<T, TKey> Add<TKey>(Function<T, TKey> keySelector)
        {
            return (Index<T, TKey>)base.Add(keySelector);
        }

        internal override IIndexScanner<T> FindCore(LambdaExpression keySelector)
        {
            Argument.NotNull(keySelector, "keySelector");
            foreach (var index in _items)
            {
                if (_keyComparer.Equals(index.KeySelector, keySelector))
                    return index;
            }
            return null;
        }

        public override bool Remove(LambdaExpression keySelector)
        {
            var index = FindCore(keySelector) as Index<T>;
            return index != null && RemoveDefinition(index);
        }

        internal override bool RemoveDefinition(IndexDefinition<T> definition)
        {
            var index = definition as Index<T>;
            if (index == null || !_items.Remove(index))
                return false;
            Version++;
            OnChanged(index, IndexChangeType.Remove);
            return true;
        }

        internal override bool ContainsCore(IIndexScanner<T> scanner)
        {
            var index = scanner as Index<T>;
            return index != null && _items.Contains(index);
        }

        public override int Count
        {
            get { return _items.Count; }
        }

        public override void Clear()
        {
            foreach (var index in _items.ToArray())
                RemoveDefinition(index);
        }

        public override IEnumerator<IIndexScanner<T>> GetEnumerator()
        {
            foreach (var index in _items)
                yield return index;
        }
    }
}
