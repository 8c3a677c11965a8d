using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing.Search;

namespace C1.LiveLinq.Indexing
{
	/// <summary>
	/// A collection of <see cref="IIndexScanner{Result}"/> objects keyed by
	/// the lambda expression specified by the key selector.
	/// </summary>
	/// <typeparam name="T">
	/// The type of object contained in the indexed object identified by the <see cref="IIndexedQueryContext{Source}"/> object.
	/// </typeparam>
	/// 
	/// <remarks>
	/// This class is a collection of all of the indices that were created
	/// and tracked by a given <see cref="IIndexedQueryContext{Source}"/> object.
	/// You can request an index scanner from this collection even when the
	/// index does not exist. In this case this collection calls back to the
	/// indexed query context object to create and populate the index, keeping
	/// it up-to-date with future changes to the source collection, or until
	/// the user simply disposes the index context.
	/// </remarks>
	///
	/// <example>
	/// <para>For example, the following code creates a new index context, then
	///	requests an index scanner based on an index that doesn't exist yet.</para>
	///	<code lang="cs">
	/// using (var ctx = source.IndexBy())
	/// {
	///		var cityIndex = ctx.Indices.Find(p => p.City);
	///		Assert.IsNotNull(cityIndex);
	///		Assert.AreEqual(ctx.Indices.Count, 1);
	///	}
	///	</code>
	///	<para>If the code hadn't called <see cref="IndexedQueryExtensions.Find{T}(IIndexedSource{T},Expression)"/>
	///	to create the index first, the <see cref="Count"/> of indices in
	///	the <see cref="IIndexedQueryContext{Source}.Indices"/> collection would be zero.</para>
	/// </example>
	/// 
	/// <seealso cref="IIndexScanner{T, TKey}"/>
	/// <seealso cref="IndexedQueryExtensions.Find{T}(IIndexedSource{T},Expression)"/>
	public abstract class ScannerCollection<T> : 
		ICollection<IIndexScanner<T>>, 
		IDefinitionCollection<T>
	{
		#region Construction

		/// <summary>
		/// The constructor is internal, so only this assembly can define collections.
		/// </summary>
		internal ScannerCollection() { }

		#endregion

		#region ICollection<IIndexScanner>

		/// <summary>
		/// Not supported. Use <see cref="Add{TKey}(System.Linq.Expressions.Expression{System.Func{T,TKey}})"/> instead.
		/// </summary>
		void ICollection<IIndexScanner<T>>.Add(IIndexScanner<T> item)
		{
			// Indexes are built from key selectors, so adding a ready-made scanner is rejected.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Indicates that this collection supports adding new indices to it.
		/// For example, the null index context does not support this operation. Otherwise
		/// <see cref="IIndexedQueryContext{Source}.Indices"/> would always be empty.
		/// </summary>
		internal virtual bool CanAdd { get { return false; } }

		/// <summary>
		/// When implemented in a derived class, adds an
		/// index to the collection, or returns an existing
		/// index based on the key selector.
		/// </summary>
		internal virtual IIndexScanner<T, TKey> AddCore<TKey>(Function<T, TKey> keySelector,
		                                                      bool keyIsUnique, bool onlyOnce,
		                                                      IndexingAlgorithm algorithm,
		                                                      System.Globalization.CultureInfo locale,
		                                                      out bool wasCreated)
		{
			// The base throws. Only collections that can create indexes override this, and Empty
			// does not.
			throw new NotSupportedException();
		}

		internal IIndexScanner<T, TKey> Add<TKey>(Function<T, TKey> keySelector, bool keyIsUnique, bool onlyOnce,
		                                          IndexingAlgorithm algorithm, System.Globalization.CultureInfo locale,
		                                          out bool wasCreated)
		{
			// The locale must not be null. Callers that have no preference pass CurrentCulture.
			Argument.NotNull(keySelector, nameof(keySelector));
			Argument.NotNull(locale, nameof(locale));

			return AddCore(keySelector, keyIsUnique, onlyOnce, algorithm, locale, out wasCreated);
		}

		internal IIndexScanner<T, TKey> Add<TKey>(Function<T, TKey> keySelector)
		{
			bool wasCreated;
			// With keyIsUnique false, the algorithm is selected as for a non-unique key, even when
			// the keys are in fact unique.
			return Add(keySelector, false, false, IndexedQueryExtensions.SelectIndexingAlgorithm(keySelector.Expression, false), System.Globalization.CultureInfo.CurrentCulture, out wasCreated);
		}

		#endregion

		#region Public Methods
        
		/// <summary>
		/// Creates an index over the source object using
		/// the given <paramref name="keySelector"/>.
		///
		/// If you do not need to specify unique keys or culture information, you can omit these optional parameters.
		/// </summary>
		/// <typeparam name="TKey">The type of object to use as a key.</typeparam>
		/// <param name="keySelector">An expression that, when given a source object,
		/// will return an instance of <typeparamref name="TKey"/> to use as a key.</param>
		/// <param name="keyIsUnique">Indicates that this index has only one instance of the key. 
		/// A key is not auto-detected to be unique, so for optimization you must specify this as true
		/// whenver you can. You can determine auto-detection by checking the algorithm chosen for this index and seeing if it implements the IUniqueAlgorithm interface</param>
		/// <param name="onlyOnce">If <c>true</c>, indicates that the application expects to search this index only once. Additional searches are possible</param>
		/// <param name="algorithm">The indexing algorithm to use when building this index. Algorithms are defined in the Search namespace.</param>
		/// <param name="locale"> </param>
		/// <returns></returns>
		public IIndexScanner<T, TKey> Add<TKey>(Expression<Func<T, TKey>> keySelector, bool keyIsUnique, bool onlyOnce, IndexingAlgorithm algorithm, System.Globalization.CultureInfo locale)
		{
			bool dummyWasCreated;
			return Add(keySelector.ToFunc(), keyIsUnique, onlyOnce, algorithm, locale, out dummyWasCreated);
		}

		/// <summary>
		/// Creates an index over the source object using
		/// the given <paramref name="keySelector"/>.
		///
		/// If you automatically want to create indices with only one instance of a key for optimization, you can use IndexUniqueKeys from the LiveLinqSettings class
		/// </summary>
		/// <typeparam name="TKey">The type of object to use as a key.</typeparam>
		/// <param name="keySelector">An expression that, when given a source object,
		/// will return an instance of <typeparamref name="TKey"/> to use as a key.</param>
		/// <param name="keyIsUnique">Indicates that this index has only one instance of the key. 
		/// A key is not auto-detected to be unique, so for optimization you must specify this as true
		/// whenver you can. You can determine auto-detection by checking the algorithm chosen for this index and seeing if it implements the IUniqueAlgorithm interface</param>
		/// <param name="onlyOnce">If <c>true</c>, indicates that the application expects to search this index only once. Additional searches are possible</param>
		/// <param name="locale"> </param>
		/// <returns></returns>
		public IIndexScanner<T, TKey> Add<TKey>(Expression<Func<T, TKey>> keySelector, bool keyIsUnique, bool onlyOnce, System.Globalization.CultureInfo locale)
		{
			// The algorithm is chosen from the expression and the uniqueness flag, so passing
			// keyIsUnique true can change which algorithm is used.
			return Add(keySelector, keyIsUnique, onlyOnce, IndexedQueryExtensions.SelectIndexingAlgorithm(keySelector, keyIsUnique), locale);
		}

		/// <summary>
		/// Creates an index over the source object using
		/// the given <paramref name="keySelector"/>.
		///
		/// If you automatically want to create indices with only one instance of a key for optimization, you can use IndexUniqueKeys from the LiveLinqSettings class
		/// </summary>
		/// <typeparam name="TKey">The type of object to use as a key.</typeparam>
		/// <param name="keySelector">An expression that, when given a source object,
		/// will return an instance of <typeparamref name="TKey"/> to use as a key.</param>
		/// <param name="keyIsUnique">Indicates that this index has only one instance of the key. 
		/// A key is not auto-detected to be unique, so for optimization you must specify this as true
		/// whenver you can. You can determine auto-detection by checking the algorithm chosen for this index and seeing if it implements the IUniqueAlgorithm interface</param>
		/// <param name="onlyOnce">If <c>true</c>, indicates that the application expects to search this index only once. Additional searches are possible</param>
		/// <returns></returns>
		public IIndexScanner<T, TKey> Add<TKey>(Expression<Func<T, TKey>> keySelector, bool keyIsUnique, bool onlyOnce)
		{
			return Add(keySelector, keyIsUnique, onlyOnce, System.Globalization.CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Creates an index over the source object using
		/// the given <paramref name="keySelector"/>.
		///
		/// If you automatically want to create indices with only one instance of a key for optimization, you can use IndexUniqueKeys from the LiveLinqSettings class
		/// </summary>
		/// <typeparam name="TKey">The type of object to use as a key.</typeparam>
		/// <param name="keySelector">An expression that, when given a source object,
		/// will return an instance of <typeparamref name="TKey"/> to use as a key.</param>
		/// <param name="keyIsUnique">Indicates that this index has only one instance of the key. 
		/// A key is not auto-detected to be unique, so for optimization you must specify this as true
		/// whenver you can. You can determine auto-detection by checking the algorithm chosen for this index and seeing if it implements the IUniqueAlgorithm interface</param>
		/// <returns></returns>
		public IIndexScanner<T, TKey> Add<TKey>(Expression<Func<T, TKey>> keySelector, bool keyIsUnique)
		{
			return Add(keySelector, keyIsUnique, false);
		}

		/// <summary>
		/// Creates an index over the source object using
		/// the given <paramref name="keySelector"/>.
		///
		/// If you automatically want to create indices with only one instance of a key for optimization, you can use IndexUniqueKeys from the LiveLinqSettings class
		/// </summary>
		/// <typeparam name="TKey">The type of object to use as a key.</typeparam>
		/// <param name="keySelector">An expression that, when given a source object,
		/// will return an instance of <typeparamref name="TKey"/> to use as a key.</param>
		/// <returns></returns>
		public IIndexScanner<T, TKey> Add<TKey>(Expression<Func<T, TKey>> keySelector)
		{
			return Add(keySelector, false);
		}

		/// <summary>
		/// Creates an index over the source object using
		/// the given <paramref name="keySelector"/>.
		///
		/// If you do not need to specify unique keys or culture information, you can omit these optional parameters.
		/// </summary>
		/// <param name="keySelector">An expression that, when given a source object,
		/// will return an instance of a certain <see cref="Expression{TDelegate}"/> to use as a key.</param>
		/// <param name="keyIsUnique">Indicates that this index has only one instance of the key. 
		/// A key is not auto-detected to be unique, so for optimization you must specify this as true
		/// whenver you can. You can determine auto-detection by checking the algorithm chosen for this index and seeing if it implements the IUniqueAlgorithm interface</param>
		/// <param name="onlyOnce">If <c>true</c>, indicates that the application expects to search this index only once. Additional searches are possible</param>
		/// <param name="algorithm">The indexing algorithm to use when building this index. Algorithms are defined in the Search namespace.</param>
		/// <param name="locale">The locale under which to perform string comparisons in the process of building the index.</param>
		/// <returns></returns>
		[DoNotObfuscate]
		[DoNotPrune]
		private IIndexScanner<T, TKey> AddLateBound<TKey>(Expression<Func<T, TKey>> keySelector, bool keyIsUnique, bool onlyOnce, IndexingAlgorithm algorithm, 
			System.Globalization.CultureInfo locale, out bool created)
		{
			return AddCore(keySelector.ToFunc(), keyIsUnique, onlyOnce, algorithm, locale, out created);
		}

		/// <summary>
		/// Looked up once per closed ScannerCollection&lt;T&gt;. The name must match AddLateBound
		/// exactly, or this static initializer fails and the type becomes unusable.
		/// </summary>
		private static readonly RuntimeMethodHandle methodAdd = typeof(ScannerCollection<T>)
			.GetMethod("AddLateBound", BindingFlags.Instance | BindingFlags.NonPublic).MethodHandle;

		/// <summary>
		/// Creates an index over the source object using the given
		/// <paramref name="keySelector"/> where the expression
		/// resolves to the specified value.
		/// </summary>
		public IIndexScanner<T> Add(LambdaExpression keySelector, bool keyIsUnique, bool onlyOnce, IndexingAlgorithm algorithm, System.Globalization.CultureInfo locale)
		{
			bool created;
			return Add(keySelector, keyIsUnique, onlyOnce, algorithm, locale, out created);
		}

		internal IIndexScanner<T> Add(LambdaExpression keySelector, bool keyIsUnique, bool onlyOnce, IndexingAlgorithm algorithm, System.Globalization.CultureInfo locale, out bool created)
		{
			Argument.NotNull(keySelector, nameof(keySelector));
			Argument.NotNull(algorithm, nameof(algorithm));
			Argument.NotNull(locale, nameof(locale));

			// Reflection is needed because TKey is only known at run time as the lambda body's
			// type. The handle is resolved against this closed generic type, because a handle
			// alone cannot identify a method declared on a generic type.
			var method = MethodBase.GetMethodFromHandle(methodAdd, typeof(ScannerCollection<T>).TypeHandle) as MethodInfo;
			// The last slot stands for the out parameter. Invoke writes the out value back into
			// this array, so the array must be kept and read after the call.
			object[] parameters = { keySelector, keyIsUnique, onlyOnce, algorithm, locale, false };
			// MakeGenericMethod picks TKey from the body type. If the lambda is not an
			// Expression<Func<T,TKey>> for that TKey, Invoke throws rather than returning null.
			// Exceptions thrown inside AddLateBound arrive wrapped in TargetInvocationException.
			var result = method
				.MakeGenericMethod(keySelector.Body.Type)
				.Invoke(this, parameters) 
				as IIndexScanner<T>;
			// Read only after Invoke has run. Before the call this slot still holds the false
			// placeholder.
			created = (bool) parameters[5];
			return result;
		}

		internal IIndexScanner<T> Add(LambdaExpression keySelector)
		{
			bool wasCreated;
			return Add(keySelector, false, false, IndexedQueryExtensions.SelectIndexingAlgorithm(keySelector, false), System.Globalization.CultureInfo.CurrentCulture, out wasCreated);
		}

		/// <summary>
		/// Returns the index specified by the given <paramref name="keySelector"/>.
		/// The collection returns a non-generic interface when you use
		/// this overload, and this is most useful in runtime-generated code
		/// where you don't know the type arguments at compile time. If possible,
		/// you should use one of the other overloads of this method and the
		/// <see cref="Add{T}(ScannerCollection{T},Expression)"/> method.
		/// </summary>
		/// <param name="keySelector">The key selector that identifies the index.</param>
		public IIndexScanner<T> Find(LambdaExpression keySelector)
		{
			return FindCore(keySelector);
		}

		/// <summary>
		/// Returns the index specified by the given <paramref name="keySelector"/> or
		/// <c>null</c> if no such index exists.
		/// </summary>
		public IIndexScanner<T, TKey> Find<TKey>(Expression<Func<T, TKey>> keySelector)
		{
			// If no index exists, the null result passes through the cast unchanged.
			return (IIndexScanner<T, TKey>)FindCore(keySelector);
		}

		// Same as above, except has the option to create the index if it doesn't already exist.
		internal IIndexScanner<T, TKey> Find<TKey>(Function<T, TKey> keySelector, bool create)
		{
			// Only a missing index is created. An existing one is returned unchanged, whatever its
			// uniqueness, algorithm or culture.
			var scanner = Find(keySelector.Expression);

			// A created index uses the defaults: non-unique keys, not onlyOnce, an algorithm
			// picked from the expression, and the current culture.
			if (scanner == null && create)
				scanner = Add(keySelector);

			return scanner;
		}

		/// <summary>
		/// Returns a value indicating whether the <see cref="ScannerCollection{T}"/> contains an index specified by the given <paramref name="keySelector"/>.
		/// </summary>
		public bool Contains(LambdaExpression keySelector)
		{
			// An index is found only by the same expression it was created with. Logically equal
			// lambdas are not matched.
			return Find(keySelector) != null;
		}

		/// <summary>
		/// Returns a value indicating whether the <see cref="ScannerCollection{T}"/> contains an index specified by the given <paramref name="keySelector"/>.
		/// </summary>
		public bool Contains<TKey>(Expression<Func<T, TKey>> keySelector)
		{
			return Find(keySelector) != null;
		}

		/// <summary>
		/// Removes the specified <see cref="Expression{TDelegate}"/> from the current index.
		/// Because <paramref name="keySelector"/> is a parameter of type <see cref="Expression{T}"/>,
		/// you need to pass in a key selector that is <i>exactly</i> the same reference as the
		/// one you used when the index was created originally. Logically equivalent expressions cannot
		/// be compared for equality. If you need to do that, see <see cref="SilverlightExpressionComparer"/>
		/// or define your own comparer.
		/// </summary>
		public abstract bool Remove(LambdaExpression keySelector);
		#endregion

		#region Private/Internal Methods

		bool ICollection<IIndexScanner<T>>.Remove(IIndexScanner<T> item)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Similar to <see cref="Remove(LambdaExpression)"/>. The difference is that the caller
		/// specifies the <typeparamref name="TKey"/> and therefore the strongly-typed
		/// expression.
		/// </summary>
		public bool Remove<TKey>(Expression<Func<T, TKey>> keySelector)
		{
			return Remove((LambdaExpression) keySelector);
		}

		bool IDefinitionCollection<T>.Remove(IndexDefinition<T> definition)
		{
			return RemoveDefinition(definition);
		}

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>
		/// A <see cref="IEnumerator{T}"/> that can be used to iterate through the collection.
		/// </returns>
		public abstract IEnumerator<IIndexScanner<T>> GetEnumerator();

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region Change events
		
		internal void OnChanged(IndexDefinition<T> definition, IndexChangeType changeType)
		{
			OnChanged(new IndexChangedEventArgs<T>(changeType, definition));
		}

		internal event EventHandler<IndexChangedEventArgs<T>> Changed;
		internal virtual void OnChanged(IndexChangedEventArgs<T> e)
		{
			// A local copy is taken so that a handler removed between the null check and the call
			// cannot cause a NullReferenceException.
			var changed = Changed;
			if (changed != null)
				changed(this, e);
		}

		#endregion

		bool ICollection<IIndexScanner<T>>.Contains(IIndexScanner<T> item)
		{
			return ContainsCore(item);
		}

		/// <summary>
		/// Copies all of the <see cref="IIndexScanner{Result}"/> objects in this collection 
		/// to the given <paramref name="array"/>, starting at the given
		/// <paramref name="arrayIndex"/>.
		/// </summary>
		void ICollection<IIndexScanner<T>>.CopyTo(IIndexScanner<T>[] array, 
			int arrayIndex)
		{
			// Arguments and capacity are checked before anything is copied, so a failure leaves
			// the array untouched.
			array.CheckCopyToArgs(arrayIndex, Count);
			// An empty collection returns here without enumerating.
			if (Count == 0) return;
			foreach (var item in this)
			{
				// Items are written in enumeration order, starting at arrayIndex.
				array[arrayIndex++] = item;
			}
		}

		/// <summary>
		/// Gets the number of index scanners in the collection, identified
		/// by key selector.
		/// </summary>
		public abstract int Count { get; }

		/// <summary>
		/// Reported as read-only because Add and Remove through ICollection always throw. Changes
		/// go through the key-selector methods.
		/// </summary>
		bool ICollection<IIndexScanner<T>>.IsReadOnly { get { return true; } }

		/// <summary>
		/// Removes all items from the collection. This causes all background
		/// maintenance of the indices to be revoked.
		/// 
		/// You must re-create indices where you need them.
		/// </summary>
		public abstract void Clear();

		internal int Version { get; set; }
		internal abstract IIndexScanner<T> FindCore(LambdaExpression keySelector);
		internal abstract bool RemoveDefinition(IndexDefinition<T> definition);
		internal abstract bool ContainsCore(IIndexScanner<T> scanner);

		#region Nested

		/// <summary>
		/// Stands in for a context that keeps no indexes. Every query through it reports an empty
		/// collection.
		/// </summary>
		private class EmptyCollection : ScannerCollection<T>
		{
			internal override IIndexScanner<T> FindCore(LambdaExpression keySelector)
			{
				return null;
			}

			public override IEnumerator<IIndexScanner<T>> GetEnumerator()
			{
				return EmptyEnumerator<IIndexScanner<T>>.Instance;
			}

			internal override bool ContainsCore(IIndexScanner<T> scanner)
			{
				return false;
			}

			public override int Count { get { return 0; } }

			public override void Clear() { }

			public override bool Remove(LambdaExpression keySelector)
			{
				return false;
			}

			internal override bool RemoveDefinition(IndexDefinition<T> definition)
			{
				return false;
			}
		}
		/// <summary>
		/// One shared instance per T. It never holds an index, and adding to it is not supported.
		/// </summary>
		internal static readonly ScannerCollection<T> Empty = new EmptyCollection();

		#endregion
	}
}
