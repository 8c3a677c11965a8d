/*
 * Stores the materialized view as a dictionary from source item to result, so each source item has
 * one result and lookups by source item avoid a scan. Results have no positions: every event it
 * raises carries ordinal -1, it refuses item ordinals and it has no operator order. Enumeration
 * yields the dictionary's values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Listeners.Weak;
using C1.LiveLinq.Optimization.LogicalOperators;

namespace C1.LiveLinq
{
	internal class MaterializedSet<TSource, TResult> : Materialized<TSource, TResult>
	{
		internal Dictionary<TSource, TResult> _items = new Dictionary<TSource, TResult>();
		/// <summary>
		/// The order of Values follows the dictionary, not the source.
		/// </summary>
		protected override ICollection<TResult> Items { get { return this._items.Values; } }

		public MaterializedSet(
			IObservableSource<TSource> source,
			Func<TSource, TResult> resultFunc,
			Func<TResult, TSource> sourceFunc,
			bool deferredInitialization)
			: base(source, resultFunc, sourceFunc, deferredInitialization)
		{
			// Called after _items is initialized, which RebuildCore clears and fills.
			FinishCreation(deferredInitialization);
		}

		public MaterializedSet(
			IObservableSource<TSource> source,
			Func<TSource, TResult> resultFunc,
			Func<TResult, TSource> sourceFunc)
			: this(source, resultFunc, sourceFunc, false)
		{
		}

		internal override bool ContainsSourceItem(TSource item)
		{
			return _items.ContainsKey(item);
		}

		protected override void ProcessAdded(TSource source, int ordinal)
		{
			// A source item already present is ignored, so duplicate Adds raise no event.
			if (_items.ContainsKey(source))
			{
				return;
			}

			SourceChangeEventArgs<TResult> arg = new SourceChangeEventArgs<TResult>(
				_updates.LastIs(source, _sourceFunc) ? _updates.Last.Item : _resultCreator(source),
                SourceChangeType.Add, -1);
			_items.Add(source, arg.Item);
			OnChanged(arg);
		}

		protected override SourceChangeEventArgs<TResult> CreateEventArg(TSource source, SourceChangeType changeType, int sourceOrdinal)
		{
			TResult item;
			if (!_items.TryGetValue(source, out item))
			{
				throw ExceptionBuilder.ItemIsNotAdded(source);
			}
			return new SourceChangeEventArgs<TResult>(item, changeType, -1);
		}

		protected override void ProcessRemoved(TSource source, int ordinal)
		{
			TResult itemToRemove;
			// An item that was never added throws rather than being ignored.
			if (!_items.TryGetValue(source, out itemToRemove))
			{
				throw ExceptionBuilder.ItemIsNotAdded(source);
			}
			_items.Remove(source);
			OnChanged(new SourceChangeEventArgs<TResult>(
				itemToRemove, SourceChangeType.Remove, -1));
		}

		protected override void RebuildCore()
		{
			_items.Clear();
			foreach (TSource sourceItem in _source)
			{
				// A source that yields the same item twice ends up with one entry.
				if (!_items.ContainsKey(sourceItem))
				{
					_items.Add(sourceItem, _resultCreator(sourceItem));
				}
			}
		}

		/// <summary>
		/// Returning false makes EnableItemOrdinals throw NotSupportedException.
		/// </summary>
		public override bool SupportsItemOrdinals { get { return false; } }

		public override OperatorOrder Order { get { return null; } }

	}
}
