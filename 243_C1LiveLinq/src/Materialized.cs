/*
 * Keeps a live materialized copy of an observable source, holding one result per source item, and
 * keeps it in sync by handling the source's Reset, Add, Modify and Remove events. Subclasses own
 * the storage through Items and decide placement in ProcessAdded, ProcessRemoved and RebuildCore.
 * Writes made through this view are applied to the underlying source collection, not to Items.
 * Each write first pushes the written item and its intended ordinal onto _updates, so the source's
 * echoed event can be recognised while it is being handled. Init must run once, either from
 * FinishCreation or by the caller when initialization was deferred, before the view tracks its
 * source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Threading;
using C1.LiveLinq.DataStructures;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Listeners.Weak;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Metadata;
using C1.LiveLinq.Optimization.LogicalOperators;

namespace C1.LiveLinq
{
	[DebuggerTypeProxy(typeof(SequenceDebugView))]
	[DebuggerDisplay("Count = {Count}")]
	internal abstract class Materialized<TSource, TResult> : IObservableSource<TResult>, IEnumerable<TResult>, IEnumerable, ICollection<TResult>, ICollection
	{
		protected readonly IObservableSource<TSource> _source;
		protected readonly Func<TSource, TResult> _resultCreator;
		/// <summary>
		/// Maps a result back to its source item, for write-through and for matching event items to
		/// stored results.
		/// </summary>
		protected readonly Func<TResult, TSource> _sourceFunc;
		protected bool _provideItemOrdinals;
		EventWeakListenerManager _listeners;
		/// <summary>
		/// Null when the source is not an ICollection&lt;TSource&gt;; every mutating member then
		/// throws the read-only NotSupportedException.
		/// </summary>
		protected readonly ICollection<TSource> _sourceCollection;

		protected abstract ICollection<TResult> Items { get; }

		bool Initialized
		{
			get
			{
				return (_listeners != null);
			}
		}

		bool IObservableSource<TResult>.IsDeletedStateAvailable
		{
			get
			{
				return DeletedStateOf<TSource>.IsAvailable(_source);
			}
		}

		/// <summary>
		/// Backs the CreateNew property below, which returns null when the source has no factory,
		/// so this throw is reached only through a delegate obtained earlier.
		/// </summary>
		TResult CreateNew()
		{
			if (_source.CreateNew == null)
			{
				throw new InvalidOperationException(EMCommon.CreateNew_IsDirty);
			}
			return _resultCreator(_source.CreateNew());
		}
		Func<TResult> IObservableSource<TResult>.CreateNew
		{
			get
			{
				return (_source.CreateNew == null) ? null : new Func<TResult>(CreateNew);
			}
		}

		public abstract Optimization.LogicalOperators.OperatorOrder Order { get; }

		internal bool _allowItemListening = true;

		/// <summary>
		/// Holds the items this view is currently writing to the source, so the handlers can reuse
		/// the written result object and its ordinal when the source reports the change back.
		/// </summary>
		protected readonly UpdateStack<TResult> _updates = new UpdateStack<TResult>();

		/// <summary>
		/// Does not build or subscribe; derived constructors call FinishCreation once their own
		/// storage exists, because RebuildCore needs it.
		/// </summary>
		protected Materialized(IObservableSource<TSource> source, Func<TSource, TResult> resultFunc, Func<TResult, TSource> sourceFunc, bool deferredInitialization)
		{
			this._source = source;
			this._sourceFunc = sourceFunc;
			this._resultCreator = resultFunc;
			this._sourceCollection = _source as ICollection<TSource>;
		}

		protected void FinishCreation(bool deferredInitialization)
		{
			if (!deferredInitialization)
			{
				Init();
			}
		}

		public void Init()
		{
			// Building before subscribing means no source event is handled against empty Items,
			// where lookups such as ProcessRemoved's would fail to find the item.
			Rebuild(true);
			StartListening();
		}

		protected void StartListening()
		{
			// Assigning _listeners is also what makes Initialized return true.
			_listeners = new EventWeakListenerManager();
			_listeners.OnObservableSourceChanged(
				_source, new EventHandler<SourceChangeEventArgs<TSource>>(OnSourceChanged));
		}

		public void StopListening()
		{
			_listeners.Clear();
		}

		protected bool FixOrdinal(TSource item, ref int ordinal)
		{
			// Corrects an ordinal only after EnableItemOrdinals; otherwise it returns false and
			// leaves the ordinal unchanged.
			return _provideItemOrdinals && FixOrdinalCore(item, ref ordinal);
		}

		protected virtual bool FixOrdinalCore(TSource item, ref int ordinal)
		{
			return false;
		}

		/// <summary>
		/// Null items are rejected for every change type except Reset, which carries no item.
		/// </summary>
		protected void OnSourceChanged(object source, SourceChangeEventArgs<TSource> e)
		{
			if (e.ChangeType != SourceChangeType.Reset && e.Item == null)
			{
				throw new InvalidOperationException(EMLiveViews.LiveViews_NullNotSupported);
			}
			switch (e.ChangeType)
			{
				case SourceChangeType.Reset:
					Rebuild();
					break;
				case SourceChangeType.Add:
					ProcessAdded(e.Item, e.Ordinal);
					break;
				case SourceChangeType.Modify:
					// A Modify is forwarded only when someone is subscribed and the item is
					// present in this view, so changes to items this view does not hold are
					// dropped.
					if (Changed != null && ContainsSourceItem(e.Item))
					{
						OnChanged(CreateModificationEventArg(e.Item, e.Ordinal, e.Details));
					}
					break;
				case SourceChangeType.Remove:
					ProcessRemoved(e.Item, e.Ordinal);
					break;
				default:
					break;
			}
		}

		protected SourceChangeEventArgs<TResult> CreateModificationEventArg(TSource source, int sourceOrdinal, object details)
		{
			var arg = CreateEventArg(source, SourceChangeType.Modify, sourceOrdinal);
			arg.Details = details;
			return arg;
		}

		protected abstract void ProcessRemoved(TSource source, int ordinal);

		protected abstract void ProcessAdded(TSource source, int ordinal);

		void _itemListener_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (HasChangedListeners)
			{
				OnChanged(CreateModificationEventArg((TSource)sender, -1, e));
			}
		}

		protected abstract SourceChangeEventArgs<TResult> CreateEventArg(TSource source, SourceChangeType changeType, int sourceOrdinal);

		public void Rebuild()
		{
			Rebuild(false);
		}

		/// <summary>
		/// Initialization fills Items without raising anything; a later Rebuild raises a single
		/// Reset after RebuildCore, in place of per-item events.
		/// </summary>
		void Rebuild(bool isInitializing)
		{
			RebuildCore();
			if (!isInitializing)
			{
				OnChanged(SourceChangeEventArgs<TResult>.Reset);
			}
		}

		/// <summary>
		/// Rebuild the Result collection using the Source.
		/// </summary>
		protected abstract void RebuildCore();

		public bool HasChangedListeners
		{
			get
			{
				return Changed != null;
			}
		}

		public event EventHandler<SourceChangeEventArgs<TResult>> Changed;

		protected void OnChanged(SourceChangeEventArgs<TResult> e)
		{
			EventHandler<SourceChangeEventArgs<TResult>> changed = Changed;
			if (changed != null)
			{
				changed(this, e);
			}
		}

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IEnumerator<TResult> GetEnumerator()
		{
			return Items.GetEnumerator();
		}

		public abstract bool SupportsItemOrdinals { get; }

		public void EnableItemOrdinals()
		{
			if (!SupportsItemOrdinals)
			{
				throw new NotSupportedException();
			}
			_provideItemOrdinals = true;
		}

		public void Add(TSource sourceItem)
		{
			if (_sourceCollection == null)
			{
				throw CollectionIsReadOnly();
			}
			_sourceCollection.Add(sourceItem);
		}

		/// <summary>
		/// The result is converted with _sourceFunc and added to the source; the view changes only
		/// when the source echoes the Add.
		/// </summary>
		public void Add(TResult item)
		{
			if (_sourceCollection == null)
			{
				throw CollectionIsReadOnly();
			}
			// The pushed ordinal is the current Count, so with three items the echoed Add places
			// this exact object at index 3, the end.
			_updates.Push(item, Count);
			try
			{
				_sourceCollection.Add(_sourceFunc(item));
			}
			finally
			{
				// Popping in finally clears the pending update even if the source throws, so a
				// later unrelated event is not mistaken for this write.
				_updates.Pop();
			}
		}

		public void Clear()
		{
			if (_sourceCollection == null)
			{
				throw CollectionIsReadOnly();
			}
			_sourceCollection.Clear();
		}

		/// <summary>
		/// Linear scan that maps each stored result back through _sourceFunc and compares it to the
		/// item with the default comparer.
		/// </summary>
		internal virtual bool ContainsSourceItem(TSource item)
		{
			EqualityComparer<TSource> comparer = EqualityComparer<TSource>.Default;
			foreach (TResult result in Items)
			{
				if (comparer.Equals(_sourceFunc(result), item))
				{
					return true;
				}
			}
			return false;
		}

		public bool Contains(TResult item)
		{ 
			return Items.Contains(item);
		}
		 
		public void CopyTo(TResult[] array, int arrayIndex) 
		{
			Items.CopyTo(array, arrayIndex);
		}
 
		protected static Exception CollectionIsReadOnly()
		{
			return new NotSupportedException(EMCommon.Source_IsReadOnly);
		}

		public bool Remove(TResult item)
		{
			if (_sourceCollection == null)
			{
				throw CollectionIsReadOnly();
			}
			// Ordinal -1 records that no position is known, so handlers must locate the item
			// themselves.
			_updates.Push(item, -1);
			try
			{
				return _sourceCollection.Remove(_sourceFunc(item));
			}
			finally
			{
				_updates.Pop();
			}
		}

		public bool Remove(TSource source)
		{
			if (_sourceCollection == null)
			{
				throw CollectionIsReadOnly();
			}
			return _sourceCollection.Remove(source);
		}

		public int Count
		{
			get { return Items.Count; }
		}
		 
		public bool IsReadOnly
		{
			get
			{
				// Read-only when there is no source collection or when that collection reports
				// itself read-only.
				return _sourceCollection == null || _sourceCollection.IsReadOnly;
			}
		}
		 
		void ICollection.CopyTo(Array array, int arrayIndex)
		{
			ICollection collection = Items as ICollection;
			if (collection != null)
			{
				collection.CopyTo(array, arrayIndex);
				return;
			}
			// Used when Items does not implement the non-generic ICollection.
			Items.CopyToArray(array, arrayIndex);
		}

		object ICollection.SyncRoot
		{
			get
			{
				ICollection collection = Items as ICollection;
				if (collection != null)
				{
					return collection.SyncRoot;
				}
				if (_syncRoot == null)
				{
					// CompareExchange means concurrent first callers all receive the same lock
					// object.
					Interlocked.CompareExchange(ref _syncRoot, new object(), null);
				}
				return _syncRoot;
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				ICollection collection = Items as ICollection;
				return collection != null && collection.IsSynchronized;
			}
		}

		private object _syncRoot;

	}
}
