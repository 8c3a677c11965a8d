// Written for the build: the sub-index definitions that IndexDefinition<T> keeps and the red-black index
// builds per node (no part holds them); only the members the files call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing.Search;

namespace C1.LiveLinq.Indexing
{
    /// <summary>
    /// An index definition nested in another one: it orders the items that share a key of its parent.
    /// </summary>
    public abstract class Subindex<T> : IndexDefinition<T>
    {
        internal Subindex(LambdaExpression keySelector, IndexDefinition<T> parent, bool keyIsUnique, CultureInfo locale)
            : base(keySelector, keyIsUnique, locale)
        {
            Argument.NotNull(parent, "parent");
            Parent = parent;
        }

        /// <summary>The definition this sub-index belongs to.</summary>
        public IndexDefinition<T> Parent { get; private set; }

        /// <summary>The position of this sub-index in its parent's <see cref="IndexDefinition{T}.Subindexes"/>.</summary>
        internal int Ordinal { get; set; }

        /// <summary>True once the sub-index has been removed from its parent.</summary>
        /// <summary>The scanner of this sub-index inside one group of the parent.</summary>
        internal abstract IIndexScanner<T> GetScanner(IndexQuery<T> query);

        internal bool IsDead
        {
            get { return !Parent.HasSubindexes || !Parent.Subindexes._items.Contains(this); }
        }
    }

    public abstract class Subindex<T, TKey> : Subindex<T>
    {
        internal readonly Function<T, TKey> _keySelectorFunc;

        internal Subindex(Function<T, TKey> keySelector, IndexDefinition<T> parent, bool keyIsUnique, CultureInfo locale)
            : base(keySelector.Expression, parent, keyIsUnique, locale)
        {
            _keySelectorFunc = keySelector;
        }

        internal override object KeySelectorFunc
        {
            get { return _keySelectorFunc; }
        }

        internal override IIndexScanner<T> GetScanner(IndexQuery<T> query)
        {
            return query.Subindex(this);
        }

        public new Expression<Func<T, TKey>> KeySelector
        {
            get { return _keySelectorFunc.Expression; }
        }
    }

    /// <summary>
    /// The sub-indexes of one index definition, in the order they were added.
    /// </summary>
    public sealed class SubindexCollection<T> : IEnumerable<Subindex<T>>, IDefinitionCollection<T>
    {
        internal readonly List<Subindex<T>> _items = new List<Subindex<T>>();
        private readonly IndexDefinition<T> _owner;

        internal SubindexCollection(IndexDefinition<T> owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Adds a sub-index keyed by keySelector; an existing one with an equal key selector is returned
        /// instead (or, with onlyOnce, refused).
        /// </summary>
        internal Subindex<T, TKey> Add<TKey>(Function<T, TKey> keySelector, bool keyIsUnique, bool onlyOnce,
            IndexingAlgorithm algorithm, CultureInfo locale, out bool wasCreated)
        {
            Argument.NotNull(keySelector, "keySelector");
            return _owner.Root.AddSubindex(_owner, keySelector, onlyOnce, algorithm, keyIsUnique, locale ?? _owner.Locale, out wasCreated);
        }

        /// <summary>Adds a non-unique sub-index keyed by keySelector with the algorithm its key calls for.</summary>
        internal Subindex<T, TKey> Add<TKey>(Function<T, TKey> keySelector)
        {
            bool wasCreated;
            return Add(keySelector, false, false, IndexedQueryExtensions.SelectIndexingAlgorithm(keySelector.Expression, false), _owner.Locale, out wasCreated);
        }

        /// <summary>The sub-index whose key selector is equal to keySelector, or null.</summary>
        internal Subindex<T> Find(LambdaExpression keySelector)
        {
            var comparer = new ExpressionEqualityComparer(ExpressionComparisonOptions.ParametersByIndex);
            return _items.FirstOrDefault(item => comparer.Equals(item.KeySelector, keySelector));
        }

        /// <summary>
        /// The sub-index keyed by keySelector; when there is none and shouldBe is true, one is created.
        /// </summary>
        internal Subindex<T> Find(LambdaExpression keySelector, ref bool shouldBe)
        {
            var found = Find(keySelector);
            if (found == null && shouldBe)
            {
                bool wasCreated;
                found = AddLateBound(keySelector, out wasCreated);
            }
            return found;
        }

        private Subindex<T> AddLateBound(LambdaExpression keySelector, out bool wasCreated)
        {
            var method = typeof(SubindexCollection<T>).GetMethod("AddTyped", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .MakeGenericMethod(keySelector.Body.Type);
            object[] args = { keySelector, false };
            var result = (Subindex<T>)method.Invoke(this, args);
            wasCreated = (bool)args[1];
            return result;
        }

        private Subindex<T> AddTyped<TKey>(Expression<Func<T, TKey>> keySelector, out bool wasCreated)
        {
            return Add(new Function<T, TKey>(keySelector), false, false, IndexedQueryExtensions.SelectIndexingAlgorithm(keySelector, false), _owner.Locale, out wasCreated);
        }

        /// <summary>Removes the sub-index keyed by keySelector; false when there is none.</summary>
        internal bool Remove(LambdaExpression keySelector)
        {
            var found = Find(keySelector);
            return found != null && _owner.RemoveSubindex(found);
        }

        bool IDefinitionCollection<T>.Remove(IndexDefinition<T> definition)
        {
            var subindex = definition as Subindex<T>;
            return subindex != null && _items.Contains(subindex) && _owner.RemoveSubindex(subindex);
        }

        /// <summary>Removes every sub-index.</summary>
        internal void Clear()
        {
            foreach (var item in _items.ToArray())
                _owner.RemoveSubindex(item);
        }

        /// <summary>
        /// The sub-index whose key selector is equal to keySelector, or null.
        /// </summary>
        internal Subindex<T, TKey> Find<TKey>(Expression<Func<T, TKey>> keySelector)
        {
            var comparer = new ExpressionEqualityComparer(ExpressionComparisonOptions.ParametersByIndex);
            foreach (var item in _items)
            {
                if (comparer.Equals(item.KeySelector, keySelector))
                    return item as Subindex<T, TKey>;
            }
            return null;
        }

        public IEnumerator<Subindex<T>> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
