/*
 * Filters a source view while keeping the kept rows in the same relative order as the source.
 * Besides the filtered _rows, it holds _simultaneousList, a copy of every source row in source
 * order, updated on each add and remove so that a source ordinal can be mapped to a position in
 * _rows. Insertion finds the nearest earlier source row that passed the filter and inserts just
 * after it; edits and removals search backward from the source ordinal, because a row's filtered
 * index can never exceed its source index. Only ordered maintenance is accepted at construction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.LiveViews.Selection
{
	internal sealed class OrderedSelectionListView<T> : SelectionView<T>
	{
		#region Private fields
		private const bool Tracing = false;

		private RowListWithEvents<T> _rows;

		private bool _orderedMaintenance;

		/// <summary>
		/// List of values that were deleted/inserted in the source but weren't proccessed.
		/// Indexes of this list are synchronized with indexes of View in the source.
		/// </summary>
		/// <remarks>
		/// This list is to get the ordinals of newly added filtered items.
		/// </remarks>
		private List<ViewRow<T>> _simultaneousList;
		#endregion

		#region "Constructors and initializers" region

		protected override ICollection<ViewRow<T>> Rows
		{
			[DebuggerStepThrough]
			get { return _rows; }
		}

		public override ViewOrder Order
		{
			[DebuggerStepThrough]
			get { return ViewOrder.Preserved; }
		}

		/// <summary>
		/// Dropping order yields a set view with the same predicate over an unordered source.
		/// </summary>
		internal override ViewImpl<T> DestroyOrder()
		{
			return new SelectionSetView<T>(ViewArgs.DestroyOrder(), _predicate);
		}

		public override ViewType Type
		{
			[DebuggerStepThrough]
			get { return ViewType.List; }
		}

		public OrderedSelectionListView(UnaryViewArguments<T> args, Function<T, bool> predicate, bool orderedMaintenance)
			: base(args, predicate)
		{
			if (!orderedMaintenance)
			{
				throw new NotImplementedException();
			}

			_orderedMaintenance = orderedMaintenance;
		}
		
		protected override void Initialize()
		{
			// Source ordinals are needed to place rows, so they are enabled before the row list
			// and the source copy are built.
			Source.View.EnableItemOrdinals();
			_rows = new RowListWithEvents<T>(OnChanged, Source.View.Count);
			_simultaneousList = new List<ViewRow<T>>(Source.View);

			base.Initialize();
		}

		protected override SelectionView<T> Clone(UnaryViewArguments<T> args, Function<T, bool> predicate)
		{
			return new OrderedSelectionListView<T>(args, predicate, _orderedMaintenance);
		}

		#endregion  "Constructors and initializers" region

		public override int IndexOf(ViewRow<T> row)
		{
			return _rows.IndexOf(row);
		}

		protected override void RebuildCore()
		{
			// Both lists are refilled without raising events: _simultaneousList gets every source
			// row and _rows only those passing the predicate, so both stay aligned with the
			// source.
			_rows.Clear(raiseEvents: false);
			_simultaneousList.Clear();
			// Capacity only grows here, to fit the current source count.
			_simultaneousList.Capacity = Math.Max(_simultaneousList.Capacity, Source.View.Count);

			foreach (var item in Source.View)
			{
				if (DoesItemSatisfy(item.Item))
				{
					_rows.Add(item, raiseEvents: false);
				}
				_simultaneousList.Add(item);
			}
		}

		protected override void ProcessAddition(ViewRow<T> row, int realOrdinal)
		{
			ProcessAddition(row, realOrdinal, syncSimultaneousList: true);
		}

		private void ProcessAddition(ViewRow<T> row, int realOrdinal, bool syncSimultaneousList)
		{
			// update simultaneous list first
			if (syncSimultaneousList)
			{
				Trace.WriteLineIf(Tracing, "Sync {0}. Adding: {1}".InvariantFormat(nameof(_simultaneousList), row));
				// The source copy is updated before the filter check because it must mirror every
				// source row, whether or not this view keeps it.
				_simultaneousList.Insert(realOrdinal, row);
			}

			// if adding new then don't check for predicate satisfaction
			if (!IsAddingNew && !DoesItemSatisfy(row.Item))
			{
				return;
			}

			Trace.WriteLineIf(Tracing, $"{nameof(RowChange<T>.Row)} = {row}, {nameof(RowChange<T>.Ordinal)} = {realOrdinal}");

			// The source copy already holds the new row, so any ordinal above its count is out of
			// range; negative ordinals are tolerated only during deferred maintenance.
			if ((!DeferredMaintenance && (realOrdinal < 0)) || (realOrdinal > _simultaneousList.Count))
			{
				throw new InvalidOperationException(EMLiveViews.View_InvalidOrdinalInOrderedView.InvariantFormat(this,
					realOrdinal, row, RowChangeType.Add));
			}

			// find insertion index in _rows
			int ordinal;
			// Source ordinal 0, or an empty filtered list, puts the row at the front.
			if (realOrdinal == 0 || _rows._size == 0)
			{
				ordinal = 0;
				Trace.WriteLineIf(Tracing, "First item");
			}
			else if (realOrdinal >= _simultaneousList.Count - 1)
			{
				// With the new row already in the source copy, a row at its last index goes after
				// every filtered row.
				ordinal = Count;
				Trace.WriteLineIf(Tracing, "Last item");
			}
			else
			{
				Trace.WriteLineIf(Tracing, "Searching for correct position...");
				// Example: source A,B,C,D with B and D kept; inserting X at ordinal 2 makes the
				// copy A,B,X,C,D, the scan back finds B at filtered index 0, and X goes to index
				// 1.
				ordinal = GetPrevNotFilteredRow(realOrdinal) + 1;
			}
			_rows.Insert(ordinal, row);
		}

		private int GetPrevNotFilteredRow(int realOrdinal)
		{
			Trace.WriteLineIf(Tracing, "Searching for previous filtered item starting from {0} {1}"
				.InvariantFormat(nameof(realOrdinal), realOrdinal));
			// prev item

			for (int i = realOrdinal - 1; i >= 0; i--)
			{
				// A row's filtered index is at most its source index, so the backward search
				// starts at min(i, Count - 1); the first earlier source row found in _rows wins,
				// and -1 means none exists, so insertion goes to index 0.
				int result = _rows.LastIndexOf(_simultaneousList[i], Math.Min(i, _rows.Count - 1));
				if (result != -1)
				{
					return result;
				}
			}
			return -1;
		}

		protected override void ProcessEdit(RowChange<T> change)
		{
			
			int realOrdinal = change.Ordinal;
			ViewRow<T> row = change.Row;

			// -1 here means the row was not in the view before the edit.
			int index = FindModifiedRow(row, realOrdinal);

			bool oldIsInTheView = index != -1;
			bool newIsInTheView = DoesItemSatisfy(row.Item);

			// add if is new in view
			if (!oldIsInTheView && newIsInTheView)
			{
				// An edit does not move rows in the source, so the source copy already holds this
				// row and only _rows changes.
				ProcessAddition(row, realOrdinal, syncSimultaneousList: false);
				return;
			}

			// find ordinal in the row partition
			if (oldIsInTheView && !newIsInTheView)
			{
				if (index == -1)
				{
					index = FindModifiedRow(row, realOrdinal);
				}
				_rows.RemoveAt(index, change.Row.Item);
				return;
			}

			if (newIsInTheView)
			{
				// Ordinals are recalculated only when item ordinals were requested; otherwise the
				// change passes on with its source ordinal.
				if (_provideItemOrdinals)
				{
					if (index == -1)
					{
						if (!DeferredMaintenance && ((realOrdinal < 0) || (realOrdinal >= Source.View.Count)))
						{
							throw new InvalidOperationException(EMLiveViews.View_InvalidOrdinalInOrderedView.InvariantFormat(this,
								realOrdinal, change, RowChangeType.Modify));
						}

						if (realOrdinal >= _rows.Count)
						{
							realOrdinal = _rows.Count - 1;
						}

						// When FindModifiedRow missed, the search is retried backward from the
						// clamped source ordinal; missing the row again means it was never added.
						index = _rows.LastIndexOf(row, realOrdinal);

						if (index == -1)
						{
							throw new InvalidOperationException(EMCommon.ObservableSource_ItemWasNotAdded.InvariantFormat(change));
						}
					}
					change = change.WithOrdinal(index);
				}

				OnChanged(change);
			}
			// else: nothing to do, if olSatisfied==false and newSatisfied==false
		}

		/// <summary>
		///     Finds an index of a changed row in OrderedView on processing of edit event.
		/// </summary>
		private int FindModifiedRow(ViewRow<T> row, int realOrdinal)
		{
			if (_rows._size == 0)
			{
				return -1;
			}

			if (!DeferredMaintenance && ((realOrdinal < 0) || (realOrdinal >= Source.View.Count)))
			{
				throw new InvalidOperationException(EMLiveViews.View_InvalidOrdinalInOrderedView.InvariantFormat(this,
					realOrdinal, row, RowChangeType.Remove));
			}

			int start = realOrdinal;
			if (start >= _rows.Count)
			{
				start = _rows.Count - 1;
			}
			
			// Searches backward from start over start + 1 elements, which covers the whole prefix
			// down to index 0.
			int result = _rows.LastIndexOf(row, start, start + 1);

			return result;
		}

		protected override void ProcessRemove(ViewRow<T> row, T oldItem, int realOrdinal)
		{
			Trace.WriteLineIf(Tracing, "Removing {0} @ {1} from simultaneousList", row, realOrdinal);
			// The source copy loses the row first, whether or not this view holds it.
			_simultaneousList.RemoveAt(realOrdinal);

			Trace.WriteLineIf(Tracing, $"{nameof(RowChange<T>.Row)} = {row}, {nameof(RowChange<T>.Ordinal)} = {realOrdinal}");

			if (!DeferredMaintenance && ((realOrdinal < 0) || (realOrdinal > _simultaneousList.Count)))
			{
				throw new InvalidOperationException(EMLiveViews.View_InvalidOrdinalInOrderedView.InvariantFormat(this,
					realOrdinal, row, RowChangeType.Remove));
			}

			if (_rows._size == 0)
			{
				return;
			}

			if (realOrdinal >= _rows._size)
			{
				// The search start is clamped to the last filtered index, e.g. source ordinal 7
				// with 3 kept rows starts at index 2.
				realOrdinal = _rows._size - 1;
			}

			int index = _rows.LastIndexOf(row, realOrdinal);
			if (index >= 0)
			{
				_rows.RemoveAt(index, oldItem);
			}
		}

		internal override void ValidateAnyway(bool suppressItemValidation)
		{
			base.ValidateAnyway(suppressItemValidation);

			// Validation also checks that the source copy matches the source row for row.
			Ensure.That(_simultaneousList.SequenceEqual(Source.View));
		}

		public override ViewRow<T> this[int ordinal]
		{
			get { return _rows[ordinal]; }
		}
	}
}
