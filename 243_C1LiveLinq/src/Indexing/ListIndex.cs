using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;

namespace C1.LiveLinq.Indexing
{
#if !SILVERLIGHT
	// This is a list of integers mapping back to the ordinals of the
	// items in the source upon which this index is based.
	// ListIndex instances can be nested.
	// Because this is List-based, index lookup is fast: o(log m) where
	// m = the number of items in this list. However inserts to the middle
	// of the list are O(m). If the lists become very large and random-access 
	// insert is anticipated (as opposed to strictly FIFO) Hashing is the
	// better technique.
	internal class ListIndex<T> : IDisposable, IEnumerable<int>
	{
		private readonly List<int> _index;
		private readonly IObservableSource<T> _source;
		private readonly IList<T> _list;
		private readonly Func<T, bool> _predicate; // predicate used to select the index items.

		public int SuppressMaintenance = 0;

		// Contains ordinals (a linear list of natural numbers) mapped to the indexed object.
		public IList<int> Ordinals { get { return _index; } }

		public ListIndex(IObservableSource<T> sourceList,
							Func<T, bool> predicate)
		{
			_predicate = predicate;
			_source = sourceList;
			_list = sourceList as IList<T>;
			sourceList.EnableItemOrdinals();
			_index = new List<int>();
			WireList();
		}

		public ListIndex(IList<T> sourceList, Func<T, bool> predicate)
		{
			_predicate = predicate;
			_list = sourceList;
			_index = new List<int>();
		}

		public void Dispose()
		{
			UnwireList();
		}

		private void WireList()
		{
			_source.Changed += source_Changed;
		}

		private void UnwireList()
		{
			if (_source != null)
				_source.Changed -= source_Changed;
		}

		private void source_Changed(object sender, SourceChangeEventArgs<T> e)
		{
			if (SuppressMaintenance > 0)
				return;
			ManualMaintenance(e);
		}

		public void ManualMaintenance(SourceChangeEventArgs<T> e)
		{
			// Index maintenance (for sorted indexes)
			// 1. For all items in |_index| where change.ordinal is <= item,
			//    increment item by 1.
			// 2. If not a modification, find the place where change.ordinal can
			//    be inserted (item2 <= change.ordinal < item3). For Remove, do nothing.
			//    For Add, insert the new ordinal, and increments indices of subsequent items. 	

			switch (e.ChangeType)
			{
				case SourceChangeType.Add:
					int i;
					int index = _index.BinarySearchForInsert(e.Ordinal);
					for (i = index; i < _index.Count; i++)
						_index[i]++;
					if (_predicate(e.Item))
						_index.Insert(index, e.Ordinal);
					break;

				case SourceChangeType.Remove:
					int removeIndex = _index.BinarySearch(e.Ordinal);
					if (removeIndex >= 0)
						_index.RemoveAt(removeIndex);
					else
					{
						removeIndex = ~removeIndex;
					}

					for (int i2 = removeIndex; i2 < _index.Count; i2++)
						_index[i2]--;
					break;

				case SourceChangeType.Reset:
					Rebuild();
					break;

				case SourceChangeType.Modify:
					int modIndex = _index.BinarySearch(e.Ordinal);
					bool modMatches = _predicate(e.Item);
					if (modMatches && modIndex < 0)
						_index.Insert(~modIndex, e.Ordinal);
					else if (!modMatches && modIndex >= 0)
						_index.RemoveAt(modIndex);
					break;

				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		// Re-compute the entire index. O(n)
		public void Rebuild()
		{
			_index.Clear();
			for (int i = 0; i < _list.Count; i++)
			{
				if (_predicate(_list[i]))
					_index.Add(i);
			}
		}

		// check if the index is valid even if ListIndex checks are disabled.
		internal void ValidateAnyway()
		{
			// check if the index is still sorted.
			Ensure.That(_index.IsAscending());

			// check if the index contains what it should.
			for (int i = 0; i < _list.Count; i++)
				Ensure.AreEqual(_predicate(_list[i]), _index.Contains(i));
		}
		[Conditional("DEBUG")]
		internal void Validate()
		{
			ValidateAnyway();
		}
		public int Count { get { return _index.Count; } }
		public int this[int number]
		{
			get { return _index[number]; }
			set { _index[number] = value; }
		}

		public bool Contains(int ordinal)
		{
			return _index.Contains(ordinal);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _index.GetEnumerator();
		}

		public IEnumerator<int> GetEnumerator()
		{
			return _index.GetEnumerator();
		}
	}
#endif
}
