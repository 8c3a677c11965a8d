/*
 * Provides the abstract base for indexes over items of type T, the definition data they share,
 * their change notification, their exception type and the factory that builds them. Public query
 * and join methods on Index<T> check their arguments and forward to internal Core members that
 * each concrete algorithm implements; range, prefix and subindex operations throw by default,
 * passing the matching capability flag of Algorithm to Error.NoImplementation. IndexDefinition<T>
 * holds the key selector, uniqueness, locale, a lazily created subindex collection and a Version
 * counter that changes to the definition or its subindexes advance. IndexingAlgorithm builds
 * indexes from observable sources, or from plain enumerables wrapped in a stub.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq.Expressions;

using C1.LiveLinq.Indexing.Search;
using C1.LiveLinq.Expressions;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.Indexing {

	/// <summary>
	/// Acts as its own definition and as a scanner, so query code can treat an index and a subindex
	/// through IIndexScanner&lt;T&gt;.
	/// </summary>
	public abstract class Index<T> : IndexDefinition<T>, IIndexScanner<T> {

		abstract internal void Rebuild();
		abstract internal int ItemCountCore { get; }

		/// <summary>
		/// The index object itself serves as the scanner's definition, because Index&lt;T&gt;
		/// derives from IndexDefinition&lt;T&gt;.
		/// </summary>
		IndexDefinition<T> IIndexScanner<T>.Definition {
			get { return this; }
		}

		abstract internal IndexQuery<T> AllUntyped(Order order);

		internal Index(LambdaExpression keySelector, bool keyIsUnique, CultureInfo locale)
			: base(keySelector, keyIsUnique, locale) {
		}

		/// <summary>
		/// An index scanner reports no parent scanner and always returns null here.
		/// </summary>
		IIndexScanner<T> IIndexScanner<T>.ParentScanner {
			get { return null; }
		}

		public int ItemCount {
			get { return this.ItemCountCore; }
		}

		IndexQuery<T> IIndexScanner<T>.All(Order order) {
			return AllUntyped(order);
		}

		abstract public int KeyCount { get; }

		abstract internal bool ContainsKeyCore(object key);
		public bool ContainsKey(object key) {
			return ContainsKeyCore(key);
		}

		abstract internal IndexQuery<T> FindCore(object key);
		public IndexQuery<T> Find(object key) {
			return FindCore(key);
		}

		abstract internal IndexQuery<T> FindKeysCore(IEnumerable keys, Order order);
		public IndexQuery<T> FindKeys(IEnumerable keys, Order order) {
			// Only the key sequence is null-checked; how individual keys, including null keys, are
			// treated is left to FindKeysCore.
			Argument.NotNull(keys, "keys");
			return FindKeysCore(keys, order);
		}

		public IndexQuery<T> FindGreater(object key, bool inclusive, Order order) {
			return FindGreaterCore(key, inclusive, order);
		}
		/// <summary>
		/// Default for algorithms without range search: the call always throws unless a derived
		/// index overrides this method.
		/// </summary>
		internal virtual IndexQuery<T> FindGreaterCore(object limit, bool inclusive, Order order) {
			throw Error.NoImplementation(Algorithm.SupportsRangeSearch);
		}

		public IndexQuery<T> FindLess(object key, bool inclusive, Order order) {
			return FindLessCore(key, inclusive, order);
		}
		internal virtual IndexQuery<T> FindLessCore(object limit, bool inclusive, Order order) {
			throw Error.NoImplementation(Algorithm.SupportsRangeSearch);
		}

		public IndexQuery<T> FindBetween(object min, bool minInclusive, object max, bool maxInclusive, Order order) {
			return FindBetweenCore(min, minInclusive, max, maxInclusive, order);
		}
		internal virtual IndexQuery<T> FindBetweenCore(object min, bool minInclusive, object max, bool maxInclusive, Order order) {
			throw Error.NoImplementation(Algorithm.SupportsRangeSearch);
		}

		public IndexQuery<T, string> FindStartingWith(string value, Func<string, bool> keyPredicate, Order order) {
			// The prefix must be non-null; keyPredicate is passed on unchecked to
			// FindStartingWithCore.
			Argument.NotNull(value, "value");
			return FindStartingWithCore(value, keyPredicate, order);
		}

		internal virtual IndexQuery<T, string> FindStartingWithCore(string value, Func<string, bool> keyPredicate, Order order) {
			throw Error.NoImplementation(Algorithm.SupportsStartsWith);
		}

		abstract internal IEnumerable<TResult> JoinCore<T2, TResult>(IEnumerable<T2> source, Func<T2, object> keySelector, Func<T, T2, TResult> resultSelector, JoinOperator op);
		public IEnumerable<TResult> Join<T2, TResult>(IEnumerable<T2> source, Func<T2, object> keySelector, Func<T, T2, TResult> resultSelector, JoinOperator op) {
			Argument.NotNull(source, "source");
			Argument.NotNull(keySelector, "keySelector");
			Argument.NotNull(resultSelector, "resultSelector");
			return JoinCore(source, keySelector, resultSelector, op);
		}

		abstract internal IEnumerable<TResult> JoinCore<T2, TResult>(IIndexScanner<T2> source, Func<T, T2, TResult> resultSelector, JoinOperator op);
		public IEnumerable<TResult> Join<T2, TResult>(IIndexScanner<T2> source, Func<T, T2, TResult> resultSelector, JoinOperator op) {
			Argument.NotNull(source, "source");
			Argument.NotNull(resultSelector, "resultSelector");
			return JoinCore(source, resultSelector, op);
		}

		abstract internal IEnumerable<TResult> GroupJoinCore<T2, TResult>(IIndexScanner<T2> source, Func<T, IEnumerable<T2>, TResult> resultSelector);
		public IEnumerable<TResult> GroupJoin<T2, TResult>(IIndexScanner<T2> source, Func<T, IEnumerable<T2>, TResult> resultSelector) {
			Argument.NotNull(source, "source");
			Argument.NotNull(resultSelector, "resultSelector");
			return GroupJoinCore(source, resultSelector);
		}

		abstract internal IEnumerable<TResult> GroupJoinCore<T2, TResult>(IEnumerable<T2> source, Func<T2, object> keySelector, Func<IEnumerable<T>, T2, TResult> resultSelector);
		public IEnumerable<TResult> GroupJoin<T2, TResult>(IEnumerable<T2> source, Func<T2, object> keySelector, Func<IEnumerable<T>, T2, TResult> resultSelector) {
			Argument.NotNull(source, "source");
			Argument.NotNull(keySelector, "keySelector");
			Argument.NotNull(resultSelector, "resultSelector");
			return GroupJoinCore(source, keySelector, resultSelector);
		}

		abstract internal IEnumerable<TResult> GroupJoinCore<T2, TResult>(IEnumerable<T2> source, Func<T2, object> keySelector, Func<T, IEnumerable<T2>, TResult> resultSelector);
		public IEnumerable<TResult> GroupJoin<T2, TResult>(IEnumerable<T2> source, Func<T2, object> keySelector, Func<T, IEnumerable<T2>, TResult> resultSelector) {
			Argument.NotNull(source, "source");
			Argument.NotNull(keySelector, "keySelector");
			Argument.NotNull(resultSelector, "resultSelector");
			return GroupJoinCore(source, keySelector, resultSelector);
		}
	}

	[DebuggerDisplay(@"\{ Key = {KeySelector} \}")]
	public abstract class IndexDefinition<T> : IValidatable {

		/// <summary>
		/// Stays null until Subindexes is first read, so HasSubindexes can answer false without
		/// allocating a collection.
		/// </summary>
		SubindexCollection<T> _subindexes;

		abstract internal object KeySelectorFunc { get; }

		public LambdaExpression KeySelector { get; private set; }
		public bool KeyIsUnique { get; private set; }
		public CultureInfo Locale { get; private set; }

		/// <summary>
		/// Advanced by OnChanged, by AddSubindex and RemoveSubindex, and by the handler attached to
		/// each subindex added through this definition.
		/// </summary>
		internal int Version { get; set; }

		/// <summary>
		/// Recovers the strongly typed key selector by testing this object against the generic
		/// Index and Subindex types for the requested TKey; if TKey differs from the real key type,
		/// for example GetKeySelector&lt;string&gt;() on an int key, neither test matches and an
		/// ArgumentException is thrown.
		/// </summary>
		internal Function<T, TKey> GetKeySelector<TKey>() {
			if (this is Index<T, TKey>) return ((Index<T, TKey>)this)._keySelectorFunc; 
			if (this is Subindex<T, TKey>) return ((Subindex<T, TKey>)this)._keySelectorFunc;

			throw new ArgumentException(EMIndexing.IndexDef_InvalidKeyType.InvariantFormat(
				KeyType), "TKey");
		}
		public abstract IndexingAlgorithm Algorithm { get; }
		/// <summary>
		/// Derived from the lambda body's static type, so a selector whose body is a boxing
		/// conversion reports object.
		/// </summary>
		public Type KeyType { get { return KeySelector.Body.Type; } }

		/// <summary>
		/// Walks up the Parent chain until it reaches a definition that is not a Subindex&lt;T&gt;;
		/// the final null is returned only if some parent in the chain is null.
		/// </summary>
		public IndexDefinition<T> Root {
			get {
				IndexDefinition<T> root = this;
				while (root != null) {
					Subindex<T> sub = root as Subindex<T>;
					if (sub != null) root = sub.Parent;
					else return root;
				}
				return null;
			}
		}

		internal IndexDefinition(LambdaExpression keySelector, bool keyIsUnique, CultureInfo locale) {
			Argument.NotNull(keySelector, "keySelector");

			KeySelector = keySelector;
			// A null locale is replaced by the current culture at the moment of construction, not
			// at lookup time.
			Locale = locale ?? CultureInfo.CurrentCulture;
			KeyIsUnique = keyIsUnique;
		}

		/// <summary>
		/// Because of the Conditional attribute, calls to this method are compiled only into builds
		/// with DEBUG defined, including the forwarding call in the interface implementation below.
		/// </summary>
		[Conditional("DEBUG")]
		[DoNotObfuscate]
		virtual internal void Validate() {
		}
		void IValidatable.Validate() {
			Validate();
		}

		/// <summary>
		/// Used to create sub-indexes whose keys directly derive from the keys of the parent index.
		/// </summary>
		virtual internal Subindex<T, TSubKey> BuildSubindex<TSubKey>(IndexDefinition<T> parent, Function<T, TSubKey> keySelector, IndexingAlgorithm algorithm, bool keyIsUnique, CultureInfo locale) {
			throw Error.NoImplementation(Algorithm.SupportsSubindexes);
		}

		public SubindexCollection<T> Subindexes {
			get {
				if (_subindexes == null) {
					_subindexes = new SubindexCollection<T>(this);
				}
				return _subindexes;
			}
		}
		internal bool HasSubindexes {
			get {
				return _subindexes != null && _subindexes.Count > 0;
			}
		}

		/// <summary>
		/// An existing subindex with the same key expression is returned unchanged with wasCreated
		/// false, or rejected as a duplicate when onlyOnce is set. A new one gets Ordinal equal to
		/// the current count, which is its position in the list, and its Changed event is wired to
		/// this definition's handler; then this definition's Version advances and the parent raises
		/// an Add notification, which advances the parent's Version too.
		/// </summary>
		virtual internal Subindex<T, TKey2> AddSubindex<TKey2>(IndexDefinition<T> parent, Function<T, TKey2> keySelector, bool onlyOnce, IndexingAlgorithm algorithm, bool keyIsUnique, CultureInfo locale, out bool wasCreated) {
			wasCreated = false;

			Subindex<T, TKey2> subindex = parent.Subindexes.Find(keySelector.Expression);
			if (subindex != null) {
				if (onlyOnce) throw (ExceptionBuilder.CreateDuplicateIndexException(keySelector.Expression));
				else return subindex;
			}

			subindex = BuildSubindex(parent, keySelector, algorithm, keyIsUnique, locale);
			wasCreated = true;

			subindex.Ordinal = parent.Subindexes.Count;
			parent.Subindexes._items.Add(subindex);
			subindex.Changed += subindex_Changed;

			Version++;
			parent.OnChanged(new IndexChangedEventArgs<T>(IndexChangeType.Add, subindex));
			return subindex;
		}

		/// <summary>
		/// Any change raised by a subindex added here advances this definition's Version, letting
		/// holders of the root detect changes anywhere below it.
		/// </summary>
		void subindex_Changed(object sender, IndexChangedEventArgs<T> e) {
			Version++;
		}

		/// <summary>
		/// Nothing changes when DestroySubindex returns false. Otherwise the entry is removed at
		/// its Ordinal and every later entry is shifted down by one so Ordinal keeps matching list
		/// position: removing b from [a, b, c] moves c from ordinal 2 to 1. Version then grows by
		/// two, once here and once in OnChanged.
		/// </summary>
		virtual internal bool RemoveSubindex(Subindex<T> definition) {
			if (!DestroySubindex(definition)) return false;

			List<Subindex<T>> items = Subindexes._items;
			items.RemoveAt(definition.Ordinal);

			for (int i = definition.Ordinal; i < items.Count; i++) {
				items[i].Ordinal--;
			}

			definition.Changed -= subindex_Changed;

			Version++;
			OnChanged(new IndexChangedEventArgs<T>(IndexChangeType.Remove, definition));
			return true;
		}
		/// <summary>
		/// Default for algorithms without subindex support: always throws, so RemoveSubindex never
		/// reaches its list update.
		/// </summary>
		virtual internal bool DestroySubindex(Subindex<T> definition) {
			throw Error.NoImplementation(Algorithm.SupportsSubindexes);
		}

		internal bool IsRoot {
			get {
				return ReferenceEquals(Root, this);
			}
		}

		[DoNotObfuscate]
		internal event EventHandler<IndexChangedEventArgs<T>> Changed;
		/// <summary>
		/// Advances Version before notifying, so handlers that read Version already see the new
		/// value.
		/// </summary>
		virtual internal void OnChanged(IndexChangedEventArgs<T> e) {
			Version++;

			if (Changed != null) {
				Changed(this, e);
			}
		}

		/// <summary>
		/// Counts every descendant, not just direct children: two children, the first having one
		/// child of its own, give (1 + 1) + (1 + 0) = 3.
		/// </summary>
		internal int RecursiveSubindexCount() {
			if (!HasSubindexes) return 0;

			int count = 0;
			foreach (Subindex<T> subindex in _subindexes)
				count += 1 + subindex.RecursiveSubindexCount();
			return count;
		}
	}

	internal class IndexChangedEventArgs<T> : EventArgs {
		public IndexDefinition<T> Definition { get; private set; }
		public IndexChangeType ChangeType { get; private set; }

		public IndexChangedEventArgs(IndexChangeType changeType, IndexDefinition<T> definition) {
			// A definition is required only for Add and Remove; other change types may carry null.
			if (changeType == IndexChangeType.Add || changeType == IndexChangeType.Remove) {
				Argument.NotNull(definition, "definition");
			}
			ChangeType = changeType;
			Definition = definition;
		}
	}

	[SuppressMessage("Microsoft.Design", "CA1064:ExceptionsShouldBePublic")]
	[Serializable]
	public class IndexingException : Exception {
		public IndexingException() : base() { }
		public IndexingException(string message) : base(message) { }
		public IndexingException(string message, Exception inner) : base(message, inner) { }
#pragma warning disable SYSLIB0051
		protected IndexingException(System.Runtime.Serialization.SerializationInfo info,
#pragma warning restore SYSLIB0051
 System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
	}

	public abstract class IndexingAlgorithm {
		/// <summary>
		/// Shared default algorithm instance, created once when this class is initialized.
		/// </summary>
		public readonly static IndexingAlgorithm RedBlackTree = new RedBlack.RBAlgorithm();

		/// <summary>
		/// The internal constructor restricts new algorithm types to this assembly.
		/// </summary>
		internal IndexingAlgorithm() {
		}

		abstract internal Index<T, TKey> CreateIndex<T, TKey>(IObservableSource<T> source, Function<T, TKey> keySelector, bool keyIsUnique, CultureInfo locale);

		public Index<T, TKey> CreateIndex<T, TKey>(IObservableSource<T> source, Expression<Func<T, TKey>> keySelector, bool keyIsUnique, CultureInfo locale) {
			// Converts the expression tree with Lambda.ToFunc and forwards to the internal
			// overload that each algorithm implements.
			return CreateIndex(source, Lambda.ToFunc(keySelector), keyIsUnique, locale);
		}

		internal Index<T, TKey> CreateOfflineIndex<T, TKey>(IEnumerable<T> source, Function<T, TKey> keySelector, bool keyIsUnique, CultureInfo locale) {
			Argument.NotNull(source, "source");
			// Wraps a plain enumerable in ObservableSourceStub<T> so the same CreateIndex path can
			// build an index over data that raises no change notifications.
			return CreateIndex(new ObservableSourceStub<T>(source), keySelector, keyIsUnique, locale);
		}

		/// <summary>
		/// Capability flags default to false; an algorithm overrides those it supports, and the
		/// default Core methods pass them to Error.NoImplementation.
		/// </summary>
		internal virtual bool SupportsJoin { get { return false; } }
		internal virtual bool SupportsRangeSearch { get { return false; } }
		internal virtual bool SupportsStartsWith { get { return false; } }
		internal virtual bool SupportsOrdering { get { return false; } }
		internal virtual bool SupportsGroupBy { get { return false; } }
		internal virtual bool SupportsSubindexes { get { return false; } }
		internal virtual bool SupportsGroupJoin { get { return false; } }
	}
}
