/*
 * Stores groups in a list, in the order their keys first appear, and finds them by a linear search
 * on key or on group view. _lastUsedGroup caches the ordinal last found or changed; both IndexOf
 * overloads check it first, and OnChanged moves it. A rebuild regroups every source row. While
 * _dontRemoveEmptyGroups is nonzero, existing groups are emptied and kept instead of discarded,
 * and each kept group gets one reset at the end. Removal marks a group Removed, so removing it
 * again is ignored.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.LiveViews.Source;
using C1.LiveLinq.Operators;

namespace C1.LiveLinq.LiveViews.Grouping
{
	internal sealed class GroupingListView<TSource, TKey, TElement> : GroupingView<TSource, TKey, TElement>
	{
		private List<GroupRow<TSource, TKey, TElement>> _rows;
		/// <summary>
		/// The ordinal of the group touched last, or -1. It is checked against the list bounds
		/// before every use.
		/// </summary>
		private int _lastUsedGroup;

		public GroupingListView(UnaryViewArguments<TSource> args, Function<TSource, TKey> keySelector, UnaryTransformation<TSource, TElement> elementTransformation)
			: base(args, keySelector, elementTransformation)
		{
		}

		protected override void Initialize()
		{
			_rows = new List<GroupRow<TSource, TKey, TElement>>();
			base.Initialize();
		}

		protected override GroupingView<TSource, TKey, TElement> Clone(UnaryViewArguments<TSource> args, Function<TSource, TKey> keySelector)
		{
			return new GroupingListView<TSource, TKey, TElement>(args, keySelector, ElementTransformation.Clone());
		}

		public override ViewType Type
		{
			get { return ViewType.List; }
		}

		protected override void RebuildCore()
		{
			// Ordinals can all change during a rebuild, so the cached ordinal is dropped.
			_lastUsedGroup = -1;
			if (_dontRemoveEmptyGroups == 0)
			{
				_rows.Clear();
			}
			else
			{
				// Kept groups are emptied without per-row events and flagged, so the loop below
				// sends each of them a single reset.
				foreach (var row in _rows)
				{
					row.__raiseReset = true;
					row.Impl.ClearInternal();
				}
			}

			_groupMap.Clear();
			foreach (var sourceRow in Source.View)
			{
				var key = SelectKey(sourceRow);
				// Missing groups are appended without add notifications.
				var group = GetRow(key, true, false);
				// Per-row add events are raised only when all groups were thrown away. Kept groups
				// are reported through their reset instead.
				group.Impl.AddInternal(sourceRow, _dontRemoveEmptyGroups == 0);
				// Records which group each source row landed in.
				_groupMap.Add(sourceRow, group);
			}

			foreach (var row in _rows)
			{
				if (row.__raiseReset)
				{
					row.Impl.RaiseReset();
					row.__raiseReset = false;
				}
			}
		}

		protected override IEnumerator<ViewRow<GroupView<TKey, TElement>>> GetEnumeratorCore()
		{
			foreach (var row in _rows)
			{
				yield return row;
			}
		}

		/// <summary>
		/// Corrects a possibly stale group ordinal. It does nothing when item ordinals are not
		/// provided, gives -1 when there are no groups, and searches the whole list when the
		/// ordinal is out of range. Otherwise it searches outward from the old position. For
		/// example, with an old ordinal of 5 and the group now at 3, it checks 4, then 6, then 3,
		/// and returns 3.
		/// </summary>
		protected override void FixGroupOrdinal(GroupRow<TSource, TKey, TElement> group, ref int groupOrdinal)
		{
			if (!_provideItemOrdinals)
			{
				return;
			}

			if (_rows.Count == 0)
			{
				groupOrdinal = -1;
				return;
			}

			if (groupOrdinal < 0 || groupOrdinal >= _rows.Count)
			{
				groupOrdinal = IndexOf(group);
				return;
			}

			if (_rows[groupOrdinal] == group)
			{
				return;
			}

			// first try to find it from an ordinal close to the current one (more efficient)
			for (int lower = groupOrdinal - 1, upper = groupOrdinal + 1; lower >= 0 || upper < _rows.Count; --lower, ++upper)
			{
				if (lower >= 0 && _rows[lower] == group)
				{
					groupOrdinal = lower;
					return;
				}
				if (upper < _rows.Count && _rows[upper] == group)
				{
					groupOrdinal = upper;
					return;
				}
			}

			groupOrdinal = -1;
		}

		private int IndexOf(TKey key)
		{
			var comparer = EqualityComparer<TKey>.Default;

			// first, try quick lookup with last used group
			if (_lastUsedGroup >= 0 && _lastUsedGroup < _rows.Count && comparer.Equals(key, _rows[_lastUsedGroup].Key))
			{
				return _lastUsedGroup;
			}

			for (int i = 0; i < _rows.Count; i++)
			{
				if (comparer.Equals(_rows[i].Key, key))
				{
					return _lastUsedGroup = i;
				}
			}

			return -1;
		}

		public override int IndexOf(GroupView<TKey, TElement> group)
		{
			if (group == null)
			{
				return -1;
			}

			// first, try with last used
			if (_lastUsedGroup >= 0 && _lastUsedGroup < _rows.Count && group == _rows[_lastUsedGroup].Item)
			{
				return _lastUsedGroup;
			}

			// not found, fallback to search
			for (int i = 0; i < _rows.Count; i++)
			{
				if (group == _rows[i].Item)
				{
					return _lastUsedGroup = i;
				}
			}

			return -1;
		}

		protected override GroupRow<TSource, TKey, TElement> GetRow(TKey key, bool create, bool raiseEvents, out int ordinal)
		{
			// A missing key creates a new group at the end, so its ordinal is the old count. The
			// add event is raised only when raiseEvents is true.
			ordinal = IndexOf(key);
			GroupRow<TSource, TKey, TElement> ret;
			if (ordinal != -1)
			{
				ret = _rows[ordinal];
			}
			else
			{
				ordinal = _rows.Count;
				ret = CreateRow(key);
				_rows.Add(ret);
				if (raiseEvents)
				{
					OnChanged(ret, RowChangeType.Add, ordinal);
				}
			}
			return ret;
		}

		protected override bool RemoveGroup(GroupRow<TSource, TKey, TElement> group, int groupOrdinal)
		{
			Trace.WriteLineIf(Tracing, "Removing: " + group);

			var groupImpl = group.Impl;
			
			// A group already marked removed is not removed again, and the method returns false.
			if (groupImpl.Removed)
			{
				return false;
			}

			if (groupOrdinal == -1)
			{
				// this means someone broke the promise that we would fix the ordinal
				// fall back to search
				groupOrdinal = IndexOf(group);
			}

			_rows.RemoveAt(groupOrdinal);

			// Removed is set before the event, so handlers already see the group as removed.
			groupImpl.Removed = true;
			OnChanged(group, RowChangeType.Remove, groupOrdinal);

			return true;
		}

		protected override int GetCount()
		{
			return _rows.Count;
		}

		public override ViewRow<GroupView<TKey, TElement>> this[int ordinal]
		{
			get
			{
				return _rows[ordinal];
			}
		}

		internal override void OnChanged(RowChange<GroupView<TKey, TElement>> change)
		{
			// Changes without an ordinal, such as resets, leave the cached ordinal unchanged.
			if (change.Ordinal != -1)
				_lastUsedGroup = change.Ordinal;

			base.OnChanged(change);
		}
	}
}
