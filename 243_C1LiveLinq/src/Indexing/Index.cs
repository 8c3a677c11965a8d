/*
 * Adapts the untyped index API of Index<T> to a strongly typed key. Each untyped *Core override
 * converts its object key (or key selector) to TKey and forwards to the typed public member.
 * Derived index algorithms override those typed members; the defaults throw Error.NoImplementation
 * for the missing capability. Public Join/GroupJoin overloads validate their arguments, wrap the
 * result selector in JoinOptions and call internal virtual overloads, which the explicit
 * IInternalIndexScanner implementations also reach. The key selector is stored once at
 * construction and read by both KeySelector and KeySelectorFunc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing.Search;

namespace C1.LiveLinq.Indexing
{
	/// <summary>
	/// Provides information about an index that was created via the LiveLinq API.
	/// Only one instance of this type is created per 
	/// <see cref="IIndexedQueryContext"/>, but a reference to this object can 
	/// be stored and re-used after you have disposed the context.</summary>
	/// <typeparam name="T">The type of entity in the source collection.</typeparam>
	/// <typeparam name="TKey">The type of key that can be used to search the index.</typeparam>
	/// 
	/// <remarks>
	/// <para>Implements the <see cref="IIndexScanner{T,TKey}"/> interface.</para>
	/// </remarks>
	/// 
	/// <seealso cref="ScannerCollection{T}"/>
	/// <seealso cref="IndexedQueryExtensions.Find{T}(IIndexedSource{T},Expression)"/>
	public abstract class Index<T, TKey> : Index<T>, IInternalIndexScanner<T, TKey> 
	{
		#region Construction

		/// <summary>
		/// The base constructor receives only the selector's Expression, so this field is where the
		/// Function form lives; KeySelector and KeySelectorFunc both read from it.
		/// </summary>
		internal readonly Function<T, TKey> _keySelectorFunc;

		/// <summary>
		/// All untyped entry points convert keys through this helper, so every conversion rule and
		/// conversion failure comes from IndexedQueryExtensions.CastKey.
		/// </summary>
		internal static TKey CastKey(object key)
		{
			return IndexedQueryExtensions.CastKey<TKey>(key);
		}

		// ReSharper disable once InconsistentNaming
		internal Index(Function<T, TKey> keySelector, bool keyIsUnique, System.Globalization.CultureInfo locale)
			: base(keySelector.Expression, keyIsUnique, locale)
		{
			_keySelectorFunc = keySelector;
		}

		#endregion

		#region IIndexScanner<T, TKey>

		/// <inheritdoc/>
		public Expression<Func<T, TKey>> KeySelector 
		{
			// this property was added so that users don't need to cast to Index<T, TKey> to
			// access it.
			get { return _keySelectorFunc.Expression; }
		}

		internal override object KeySelectorFunc
		{
			get { return _keySelectorFunc; }
		}

		/// <inheritdoc/>
		public abstract IndexQuery<T, TKey> All(Order order);

		/// <inheritdoc/>
		internal sealed override IndexQuery<T> AllUntyped(Order order)
		{
			// Sealed so a derived index implements only the typed All; its IndexQuery<T, TKey>
			// result is returned as the untyped IndexQuery<T>.
			return All(order);
		}

		/// <inheritdoc/>
		public abstract bool ContainsKey(TKey key);

		/// <inheritdoc/>
		internal sealed override bool ContainsKeyCore(Object key)
		{
			return ContainsKey(CastKey(key));
		}

		/// <inheritdoc/>
		public abstract System.Collections.Generic.IEnumerable<TKey> Keys(Order order);

		/// <inheritdoc/>
		public abstract IndexQuery<T, TKey> Find(TKey key);

		/// <inheritdoc/>
		public virtual T FindSingle(TKey key)
		{
			// Virtual so an algorithm can replace it; by default it runs Find and takes the one
			// result through Single.
			return Find(key).Single();
		}

		/// <inheritdoc/>
		internal sealed override IndexQuery<T> FindCore(Object key)
		{
			return Find(CastKey(key));
		}

		/// <inheritdoc/>
		public abstract IndexQuery<T, TKey> FindKeys(IEnumerable<TKey> keys, Order order);

		/// <inheritdoc/>
		internal sealed override IndexQuery<T> FindKeysCore(System.Collections.IEnumerable keys, Order order)
		{
			// The non-generic key sequence is converted with CastKeys<TKey> before it reaches the
			// typed FindKeys.
			return FindKeys(keys.CastKeys<TKey>(), order);
		}
		
		/// <inheritdoc/>
		internal sealed override IndexQuery<T> FindGreaterCore(object key, bool inclusive, Order order)
		{
			// Untyped range calls always pass null for keyPredicate.
			return FindGreater(CastKey(key), inclusive, null, order);
		}

		/// <inheritdoc/>
		public virtual IndexQuery<T, TKey> FindGreater(TKey key, bool inclusive, Func<TKey, bool> keyPredicate, Order order)
		{
			// Reached only when an algorithm that supports range search has not overridden
			// FindGreater; the error names Algorithm.SupportsRangeSearch.
			throw Error.NoImplementation(Algorithm.SupportsRangeSearch);
		}

		/// <inheritdoc/>
		internal sealed override IndexQuery<T> FindLessCore(object limit, bool inclusive, Order order)
		{
			return FindLess(CastKey(limit), inclusive, null, order);
		}

		/// <inheritdoc/>
		public virtual IndexQuery<T, TKey> FindLess(TKey key, bool inclusive, Func<TKey, bool> keyPredicate, Order order)
		{
			throw Error.NoImplementation(Algorithm.SupportsRangeSearch);
		}

		/// <inheritdoc/>
		internal sealed override IndexQuery<T> FindBetweenCore(object min, bool minInclusive, object max, bool maxInclusive, Order order)
		{
			// Each bound is converted on its own. For example, FindBetweenCore(1, true, 10, false,
			// order) casts 1 and 10 to TKey and calls FindBetween with minInclusive true and
			// maxInclusive false.
			return FindBetween(CastKey(min), minInclusive, CastKey(max), maxInclusive, null, order);
		}

		/// <inheritdoc/>
		public virtual IndexQuery<T, TKey> FindBetween(TKey min, bool minInclusive, TKey max, bool maxInclusive, Func<TKey, bool> keyPredicate, Order order)
		{
			throw Error.NoImplementation(Algorithm.SupportsRangeSearch);
		}

		/// <summary>
		/// Used by both untyped JoinCore and GroupJoinCore to turn an object-returning selector
		/// into the Func&lt;T2, TKey&gt; that the typed overloads accept.
		/// </summary>
		private static Func<T2, TKey> CastKeySelector<T2>(Func<T2, object> keySelector)
		{
			// The conversion runs lazily, once per source element. A key that already is a TKey (or
			// null) is cast as before, so nullable keys work; any other goes through CastKey like the
			// find paths. A key that cannot be converted fails during enumeration, not at setup.
			return x =>
			{
				var key = keySelector(x);
				// With TKey as int?, a boxed 5 passes the is test and is cast directly, and null
				// becomes (int?)null. A boxed long 5L fails the test and goes through CastKey
				// instead.
				return key == null || key is TKey ? (TKey)key : CastKey(key);
			};
		}

		internal sealed override IEnumerable<TResult> JoinCore<T2, TResult>(IEnumerable<T2> source, Func<T2, object> keySelector, Func<T, T2, TResult> resultSelector, JoinOperator op)
		{
			// Calling with Func<T2, TKey> binds to the public typed Join, so the untyped path also
			// gets its argument checks.
			return this.Join(source, CastKeySelector(keySelector), resultSelector, op);
		}

		/// <inheritdoc/>
		public IEnumerable<TResult> Join<T2, TResult>(IEnumerable<T2> source, Func<T2, TKey> keySelector, 
			Func<T, T2, TResult> resultSelector, JoinOperator op)
		{
			Argument.NotNull(source, nameof(source));
			Argument.NotNull(keySelector, nameof(keySelector));
			Argument.NotNull(resultSelector, nameof(resultSelector));

			// ToFunc wraps the delegate as a Function to match the internal overload; JoinOptions
			// bundles resultSelector and op.
			return Join(source, keySelector.ToFunc(), new JoinOptions<T,T2,TResult>(resultSelector, op));
		}

		/// <summary>
		/// The explicit interface implementations route to the internal virtual overloads, so calls
		/// made through IInternalIndexScanner reach a derived index's overrides.
		/// </summary>
		IOrderedSequence<TResult> IInternalIndexScanner<T, TKey>.Join<T2, TResult>(IEnumerable<T2> source, Function<T2, TKey> keySelector, JoinOptions<T,T2,TResult> options)
		{
			return Join(source, keySelector, options);
		}

		internal virtual IOrderedSequence<TResult> Join<T2, TResult>(IEnumerable<T2> source, Function<T2, TKey> keySelector, JoinOptions<T,T2,TResult> options)
		{
			// Default used when the algorithm does not support join; the error names
			// Algorithm.SupportsJoin.
			throw Error.NoImplementation(Algorithm.SupportsJoin);
		}

		/// <inheritdoc/>
		public IEnumerable<TResult> Join<T2,TResult>(IIndexScanner<T2, TKey> source, Func<T, T2, TResult> resultSelector, JoinOperator op)
		{
			Argument.NotNull(source, nameof(source));
			Argument.NotNull(resultSelector, nameof(resultSelector));

			return Join(source, new JoinOptions<T, T2, TResult>(resultSelector, op));
		}

		IOrderedSequence<TResult> IInternalIndexScanner<T, TKey>.Join<T2, TResult>(IIndexScanner<T2, TKey> source, JoinOptions<T,T2,TResult> options)
		{
			return Join(source, options);
		}

		internal virtual IOrderedSequence<TResult> Join<T2, TResult>(IIndexScanner<T2, TKey> source, JoinOptions<T,T2,TResult> options)
		{
			throw Error.NoImplementation(Algorithm.SupportsJoin);
		}

		internal sealed override IEnumerable<TResult> JoinCore<T2, TResult>(IIndexScanner<T2> source, Func<T, T2, TResult> resultSelector, JoinOperator op)
		{
			// The cast succeeds only when source is keyed by the same TKey; any other scanner
			// raises InvalidCastException here.
			return Join((IIndexScanner<T2, TKey>)source, new JoinOptions<T, T2, TResult>(resultSelector, op));
		}

		/// <summary>
		/// In this overload, options pair each index item with a group of matching T2 items from
		/// the other scanner.
		/// </summary>
		IOrderedSequence<TResult> IInternalIndexScanner<T, TKey>.GroupJoin<T2, TResult>(IIndexScanner<T2, TKey> source, JoinOptions<T, IEnumerable<T2>, TResult> options)
		{
			return GroupJoin(source, options);
		}

		internal virtual IOrderedSequence<TResult> GroupJoin<T2, TResult>(IIndexScanner<T2, TKey> source, JoinOptions<T, IEnumerable<T2>, TResult> options)
		{
			throw Error.NoImplementation(Algorithm.SupportsGroupJoin);
		}

		/// <inheritdoc/>
		public IEnumerable<TResult> GroupJoin<T2, TResult>(IIndexScanner<T2, TKey> source, Func<T, IEnumerable<T2>, TResult> resultSelector)
		{
			Argument.NotNull(source, nameof(source));
			Argument.NotNull(resultSelector, nameof(resultSelector));

			return GroupJoin(source, new JoinOptions<T, IEnumerable<T2>, TResult>(resultSelector));
		}

		internal sealed override IEnumerable<TResult> GroupJoinCore<T2, TResult>(IIndexScanner<T2> source, Func<T, IEnumerable<T2>, TResult> resultSelector)
		{
			// Only source is checked here; the public GroupJoin it calls checks resultSelector.
			Argument.NotNull(source, nameof(source));

			IIndexScanner<T2, TKey> cast = (IIndexScanner<T2, TKey>)source;
			return GroupJoin(cast, resultSelector);
		}

		/// <summary>
		/// With options over IEnumerable&lt;T&gt;, each source element is paired with the group of
		/// this index's matching items. The overload at the end of the class groups the opposite
		/// way.
		/// </summary>
		IOrderedSequence<TResult> IInternalIndexScanner<T, TKey>.GroupJoin<T2, TResult>(IEnumerable<T2> source, Function<T2, TKey> keySelector,
			JoinOptions<IEnumerable<T>, T2, TResult> options)
		{
			return GroupJoin(source, keySelector, options);
		}

		internal virtual IOrderedSequence<TResult> GroupJoin<T2, TResult>(IEnumerable<T2> source, Function<T2, TKey> keySelector,
			JoinOptions<IEnumerable<T>, T2, TResult> options)
		{
			throw Error.NoImplementation(Algorithm.SupportsGroupJoin);
		}

		/// <inheritdoc/>
		public IEnumerable<TResult> GroupJoin<T2, TResult>(IEnumerable<T2> source, Func<T2, TKey> keySelector,
			Func<IEnumerable<T>, T2, TResult> resultSelector)
		{
			Argument.NotNull(source, nameof(source));
			Argument.NotNull(keySelector, nameof(keySelector));
			Argument.NotNull(resultSelector, nameof(resultSelector));

			return GroupJoin(source, keySelector.ToFunc(), new JoinOptions<IEnumerable<T>, T2, TResult>(resultSelector));
		}

		/// <summary>
		/// Routes to the typed GroupJoin whose resultSelector takes IEnumerable&lt;T&gt;, so
		/// grouping is over this index's items.
		/// </summary>
		internal sealed override IEnumerable<TResult> GroupJoinCore<T2, TResult>(IEnumerable<T2> source,
			Func<T2, object> keySelector, Func<IEnumerable<T>, T2, TResult> resultSelector)
		{
			return GroupJoin(source, CastKeySelector(keySelector), resultSelector);
		}

		/// <summary>
		/// With options over IEnumerable&lt;T2&gt;, each index item is paired with the group of
		/// matching source elements.
		/// </summary>
		IOrderedSequence<TResult> IInternalIndexScanner<T, TKey>.GroupJoin<T2, TResult>(IEnumerable<T2> source, Function<T2, TKey> keySelector,
			JoinOptions<T, IEnumerable<T2>, TResult> options)
		{
			return GroupJoin(source, keySelector, options);
		}

		internal virtual IOrderedSequence<TResult> GroupJoin<T2, TResult>(IEnumerable<T2> source, Function<T2, TKey> keySelector,
			JoinOptions<T, IEnumerable<T2>, TResult> options)
		{
			throw Error.NoImplementation(Algorithm.SupportsGroupJoin);
		}

		/// <inheritdoc/>
		public IEnumerable<TResult> GroupJoin<T2, TResult>(IEnumerable<T2> source, Func<T2, TKey> keySelector,
			Func<T, IEnumerable<T2>, TResult> resultSelector)
		{
			Argument.NotNull(source, nameof(source));
			Argument.NotNull(keySelector, nameof(keySelector));
			Argument.NotNull(resultSelector, nameof(resultSelector));

			return GroupJoin(source, keySelector.ToFunc(), new JoinOptions<T, IEnumerable<T2>, TResult>(resultSelector));
		}

		/// <summary>
		/// Unlike the other untyped overrides this one is not sealed, so a derived index may
		/// replace it.
		/// </summary>
		internal override IEnumerable<TResult> GroupJoinCore<T2, TResult>(IEnumerable<T2> source, Func<T2, object> keySelector, Func<T, IEnumerable<T2>, TResult> resultSelector)
		{
			return GroupJoin(source, CastKeySelector(keySelector), resultSelector);
		}

		#endregion
	}
}
