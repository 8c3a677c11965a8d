/*
 * Stores the materialized view as an ordered list of results. When the operator order is Original
 * and the source supports it, the list follows source positions: it enables ordinals on the source
 * and inserts or removes results at the ordinals carried by source events. Otherwise it appends on
 * Add and locates items by value on Remove. Writes through the list, including Insert, the indexer
 * and RemoveAt, push their ordinal to the update stack, so the echoed source event places the
 * caller's object at the requested index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using C1.LiveLinq.DataStructures;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Listeners.Weak;
using C1.LiveLinq.Metadata;
using C1.LiveLinq.Optimization.LogicalOperators;

namespace C1.LiveLinq
{
	internal class MaterializedList<TSource, TResult> : Materialized<TSource, TResult>, IList<TResult>, ICollection, ICollection<TResult>, IEnumerable<TResult>, IList
	{
		OperatorOrder _order;
		public override OperatorOrder Order { get { return this._order; } }

		/// <summary>
		/// After this call Order returns null, so ProcessAdded, ProcessRemoved and Insert no longer
		/// use source ordinals.
		/// </summary>
		internal void RemoveOrder()
		{
			this._order = null;
		}

		readonly IList<TSource> _sourceList;

		readonly ListWithEvents<TResult> _items;
		protected override ICollection<TResult> Items { get { return this._items; } }

		public MaterializedList(
			IObservableSource<TSource> source,
			Func<TSource, TResult> resultFunc,
			Func<TResult, TSource> sourceFunc,
			OperatorOrder order)
			: this(source, resultFunc, sourceFunc, order, false)
		{
		}

		public MaterializedList(
			IObservableSource<TSource> source,
			Func<TSource, TResult> resultFunc,
			Func<TResult, TSource> sourceFunc,
			OperatorOrder order,
			bool deferredInitialization)
			: base(source, resultFunc, sourceFunc, deferredInitialization)
		{
			// _items reports changes through OnChanged. That is why ProcessAdded raises no event
			// itself.
			_items = new ListWithEvents<TResult>(OnChanged, Sequence.CalcListCapactity(source));
			_order = order;
			_sourceList = _source as IList<TSource>;

			// Ordinals are requested from the source only in Original order, because only that
			// order uses them to position items.
			if (order == OperatorOrder.Original && _source.SupportsItemOrdinals)
			{
				_source.EnableItemOrdinals();
			}

			// Runs last, after _items and _order are assigned, since building the list uses both.
			FinishCreation(deferredInitialization);
		}

		protected override void ProcessRemoved(TSource source, int ordinal)
		{
			// In Original order the source's ordinal is used directly, with no search and no
			// explicit event call.
			if (ordinal != -1 && _order == OperatorOrder.Original)
			{
				_items.RemoveAt(ordinal);
				return;
			}

			// RemoveAt pushed an ordinal that still holds this item, so it is reused;
			// Remove(TResult) pushed -1, which fails the range check and falls back to the search.
			if (_updates.LastIs(source, _sourceFunc) && _updates.LastIs(_items))
			{
				ordinal = _updates.Last.Ordinal;
			}
			else
			{
				EqualityComparer<TSource> comparer = EqualityComparer<TSource>.Default;
				ordinal = _items.IndexOf(delegate(TResult x) { return comparer.Equals(source, _sourceFunc(x)); });
				if (ordinal == -1)
				{
					throw ExceptionBuilder.ItemIsNotAdded(source);
				}
			}

			// The value is read before removal so the Remove event can carry it and its former
			// ordinal.
			TResult value = this[ordinal];
			_items.RemoveAt(ordinal, false);
			OnChanged(new SourceChangeEventArgs<TResult>(value, SourceChangeType.Remove, ordinal));
		}

		protected override void ProcessAdded(TSource source, int ordinal)
		{
			// An echo of this view's own write inserts the caller's object at the pushed ordinal
			// instead of creating a new result. For example, Insert(1, r) places r at index 1 even
			// when the source only appended.
			if (_updates.LastIs(source, _sourceFunc))
			{
				_updates.InsertLast(_items);
				return;
			}

			TResult result = _resultCreator(source);

			// Example in Original order: a source Add at ordinal 2 inserts the result at index 2.
			// Without ordinals the result is appended.
			if (ordinal != -1 && _order == OperatorOrder.Original)
			{
				_items.Insert(ordinal, result);
			}
			else
			{
				_items.Add(result);
			}
		}

		protected override SourceChangeEventArgs<TResult> CreateEventArg(TSource source, SourceChangeType changeType, int sourceOrdinal)
		{
			EqualityComparer<TSource> comparer = EqualityComparer<TSource>.Default;

			int ordinal;
			// The source ordinal is trusted only if it is in range and the result there maps back
			// to the same source item; otherwise the index is found by search.
			if (sourceOrdinal >= 0 && sourceOrdinal < _items.Count && comparer.Equals(source, _sourceFunc(_items[sourceOrdinal])))
			{
				ordinal = sourceOrdinal;
			}
			else
			{
				ordinal = _items.IndexOf(delegate(TResult r) { return comparer.Equals(source, _sourceFunc(r)); });
				if (ordinal == -1)
				{
					throw ExceptionBuilder.ItemIsNotAdded(source);
				}
			}

			return new SourceChangeEventArgs<TResult>(_items[ordinal], changeType, ordinal);
		}

		protected override void RebuildCore()
		{
			// After the rebuild, Rebuild reports the whole list with one Reset.
			_items.Clear(false);
			foreach (TSource sourceItem in _source)
			{
				_items.Add(_resultCreator(sourceItem), false);
			}
		}

		public void Insert(int ordinal, TResult item)
		{
			if (_sourceList == null && _sourceCollection == null)
			{
				throw CollectionIsReadOnly();
			}
			// The upper bound is Count, so inserting at Count appends.
			Argument.Between(ordinal, 0, _items.Count, "ordinal");

			_updates.Push(item, ordinal);
			try
			{
				TSource sourceItem = _sourceFunc(item);
				 
				// Only an Original-order view over a list source inserts at the matching source
				// position; any other source just receives an Add, and the echo still positions
				// the item here.
				if (Order == OperatorOrder.Original && _sourceList != null)
				{
					_sourceList.Insert(ordinal, sourceItem);
				}
				else
				{
					_sourceCollection.Add(sourceItem);
				}
			}
			finally
			{
				_updates.Pop();
			}
		}

		public TResult this[int ordinal]
		{
			get
			{
				return _items[ordinal];
			}
			set
			{
				if (_sourceList == null && _sourceCollection == null)
				{
					throw CollectionIsReadOnly();
				}

				TSource oldSourceValue = _sourceFunc(_items[ordinal]);
				TSource newSourceValue = _sourceFunc(value);
				// Assigning a value that maps to the same source item changes nothing.
				if (EqualityComparer<TSource>.Default.Equals(oldSourceValue, newSourceValue))
				{
					return;
				}

				_updates.Push(value, ordinal);
				try
				{
					if (_sourceList != null)
					{
						// When the old value is not found at this ordinal in the source list, its
						// source position is looked up and that slot is replaced instead.
						if (!_sourceList.SameItem(oldSourceValue, ordinal))
						{
							ordinal = _sourceList.IndexOf(oldSourceValue);
						}
						_sourceList[ordinal] = newSourceValue;
					}
					else
					{
						// Worked case: the Remove echo is located by search, since the pushed item
						// maps to the new value. The Add echo then matches the pushed entry and
						// inserts value at the same ordinal.
						_sourceCollection.Remove(oldSourceValue);
						_sourceCollection.Add(newSourceValue);
					}
				}
				finally
				{
					_updates.Pop();
				}
			}
		}

		public void RemoveAt(int ordinal)
		{
			if (_sourceList == null && _sourceCollection == null)
			{
				throw CollectionIsReadOnly();
			}
			Argument.Between(ordinal, 0, _items.Count - 1, "ordinal");

			TResult result = _items[ordinal];
			TSource source = _sourceFunc(result);
			_updates.Push(result, ordinal);
			try
			{
				// Removal is by position only when the source list holds the same item at that
				// ordinal; otherwise it is by value.
				if (_sourceList != null && EqualityComparer<TSource>.Default.Equals(source, _sourceList[ordinal]))
				{
					_sourceList.RemoveAt(ordinal);
				}
				else
				{
					_sourceCollection.Remove(source);
				}
			}
			finally
			{
				_updates.Pop();
			}
		}

		protected override bool FixOrdinalCore(TSource item, ref int ordinal)
		{
			EqualityComparer<TSource> comparer = EqualityComparer<TSource>.Default;
			// Returns false when the ordinal already points at the item. Otherwise it replaces the
			// ordinal with the item's index, for example 5 becoming 2, or -1 when absent, and
			// returns true.
			if (ordinal >= 0 && ordinal < _items.Count && comparer.Equals(item, _sourceFunc(_items[ordinal])))
			{
				return false;
			}
			ordinal = _items.IndexOf(delegate(TResult r) { return comparer.Equals(item, _sourceFunc(r)); });

			return true;
		}

		public override bool SupportsItemOrdinals { get { return true; } }

		#region IList Members

		int IList.Add(object value)
		{
			Add((TResult)value);
			// Add pushes the current Count, so the echoed item lands at the end and Count - 1 is
			// its index.
			return this.Count - 1;
		}

		bool IList.Contains(object value)
		{
			return this.Contains((TResult)value);
		}

		int IList.IndexOf(object value)
		{
			return this.IndexOf((TResult)value);
		}

		void IList.Insert(int index, object value)
		{
			this.Insert(index, (TResult)value);
		}

		void IList.Remove(object value)
		{
			this.Remove((TResult)value);
		}

		void IList.RemoveAt(int index)
		{
			this.RemoveAt(index);
		}

		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (TResult)value;
			}
		}

		bool IList.IsFixedSize
		{
			get
			{
				return false;
			}
		}

		public int IndexOf(TResult item)
		{
			return _items.IndexOf(item);
		}
		#endregion
	}
}
