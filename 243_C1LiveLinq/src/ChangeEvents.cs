/*
 * Converts LiveLinq source-change arguments into the two standard notification forms,
 * ListChangedEventArgs and NotifyCollectionChangedEventArgs. Select rewrites a collection-changed
 * event with its items mapped through a selector, keeping the action and indices. Any change type
 * outside Add, Modify, Remove and Reset throws ArgumentOutOfRangeException.
 */
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace C1.LiveLinq
{
	using ListChangedEvent = System.Collections.Specialized.NotifyCollectionChangedEventArgs;

	static class ChangeEvents
	{
		internal static ListChangedEventArgs ToListChangedEventArgs<T>(this SourceChangeEventArgs<T> e)
		{
			switch (e.ChangeType)
			{
				case SourceChangeType.Add:
					return new ListChangedEventArgs(ListChangedType.ItemAdded, e.Ordinal);
				case SourceChangeType.Modify:
					return new ListChangedEventArgs(ListChangedType.ItemChanged, e.Ordinal);
				case SourceChangeType.Remove:
					return new ListChangedEventArgs(ListChangedType.ItemDeleted, e.Ordinal);
				case SourceChangeType.Reset:
					// Reset carries no position, so the index is -1.
					return new ListChangedEventArgs(ListChangedType.Reset, -1);
				default:
					throw new System.ArgumentOutOfRangeException();
			}
		}
		
		internal static ListChangedEvent ToCollectionChangedEventArgs<T>(this SourceChangeEventArgs<T> e)
		{
			switch (e.ChangeType)
			{
				case SourceChangeType.Add:
					return new ListChangedEvent(
						NotifyCollectionChangedAction.Add, e.Item, e.Ordinal);
				case SourceChangeType.Modify:
					// INotifyCollectionChanged doesn't implement item changed
					return null;
				case SourceChangeType.Remove:
					return new ListChangedEvent(
						NotifyCollectionChangedAction.Remove, e.Item, e.Ordinal);
				case SourceChangeType.Reset:
					return new ListChangedEvent(
						NotifyCollectionChangedAction.Reset);
				default:
					throw new System.ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Maps the items of a collection-changed event through itemSelector. The mapped items are
		/// copied into lists because the event constructors take IList; the starting indices are
		/// carried over unchanged.
		/// </summary>
		internal static ListChangedEvent Select(ListChangedEvent e, System.Func<object, object> itemSelector)
		{
			System.Func<IList, System.Collections.Generic.IEnumerable<object>> toItems =
				rows => rows.Cast<object>().Select(itemSelector);
			System.Func<IList, IList> toIList =
				rows => toItems(rows).ToList();

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					return new ListChangedEvent(
						e.Action, toIList(e.NewItems), e.NewStartingIndex);
				case NotifyCollectionChangedAction.Move:
					// The mapped items are passed as a list to the Move constructor.
					return new ListChangedEvent(
						e.Action, toIList(e.NewItems), e.NewStartingIndex, e.OldStartingIndex);
				case NotifyCollectionChangedAction.Remove:
					return new ListChangedEvent(
						e.Action, toIList(e.OldItems), e.OldStartingIndex);
				case NotifyCollectionChangedAction.Replace:
					return new ListChangedEvent(
						e.Action, toIList(e.NewItems), toIList(e.OldItems), e.NewStartingIndex);
				// Reset carries no items, so the event is returned unchanged.
				default:
					return e;
			}
		}
	}
}
