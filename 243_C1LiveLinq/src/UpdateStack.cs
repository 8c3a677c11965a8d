/*
 * Keeps a stack of pending writes, each an item with an ordinal, where Last mirrors the top entry.
 * A materialized view pushes an entry before writing to its source and pops it in a finally block.
 * While the source's change event is handled, the LastIs overloads test whether the event concerns
 * that pending write, and InsertLast places the pushed item at its pushed ordinal.
 */
using System;
using System.Collections.Generic;
using C1.LiveLinq.DataStructures;

namespace C1.LiveLinq
{
	internal class UpdateStack<T>
	{
		Stack<Entry> _items;

		public void Push(T item, int ordinal)
		{
			if (_items == null)
			{
				// The stack is created only on the first Push, so an unused instance allocates
				// nothing.
				_items = new Stack<Entry>(1);
			}
			Last = new Entry() { Item = item, Ordinal = ordinal };
			_items.Push(Last);
		}

		public Entry Pop()
		{
			// Popping an empty stack throws InvalidOperationException.
			Entry result = _items.Pop();
			if (_items.Count == 0)
			{
				// An empty stack resets Last to default, which is the default item and ordinal 0.
				Last = default(Entry);
			}
			else
			{
				Last = _items.Peek();
			}
			return result;
		}

		public bool IsEmpty
		{
			get { return _items == null || _items.Count == 0; }
		}

		public Entry Last
		{
			get;
			private set;
		}

		public bool LastIs(T item)
		{
			return !IsEmpty && EqualityComparer<T>.Default.Equals(Last.Item, item);
		}

		public bool LastIs<TValue>(TValue value, Func<T, TValue> valueFunc)
		{
			// Compares the value against the pending item's projected value. Materialized views
			// use this to match a source item against _sourceFunc of the pushed result.
			return !IsEmpty && EqualityComparer<TValue>.Default.Equals(value, valueFunc(Last.Item));
		}

		public bool LastIs<TValue>(IList<TValue> values, Func<T, TValue> valueFunc)
		{
			// The range check stops negative ordinals such as -1 from indexing the list. The final
			// check fails on an empty stack even though the default ordinal of 0 is in range.
			return Last.Ordinal >= 0 && Last.Ordinal < values.Count && LastIs<TValue>(values[Last.Ordinal], valueFunc);
		}

		public bool LastIs<TEntry>(IList<TEntry> values, Func<TEntry, T> itemFunc)
		{
			return Last.Ordinal >= 0 && Last.Ordinal < values.Count && LastIs(itemFunc(values[Last.Ordinal]));
		}

		public bool LastIs(IList<T> values)
		{
			return Last.Ordinal >= 0 && Last.Ordinal < values.Count && LastIs(values[Last.Ordinal]);
		}

		public void InsertLast(IList<T> list)
		{
			// Does not check for an empty stack; callers test LastIs first.
			list.Insert(Last.Ordinal, Last.Item);
		}

		public struct Entry
		{
			public T Item;
			public int Ordinal;
		}
	}
}
