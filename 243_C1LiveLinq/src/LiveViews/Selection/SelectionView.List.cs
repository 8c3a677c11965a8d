/*
 * Filters a source view into a list of the rows that satisfy a predicate. The row list raises
 * change events through OnChanged as rows are added or removed, so the Process methods only edit
 * the list and the events follow from it. With orderedRebuild the source arguments keep their
 * order and the view reports partial preservation; otherwise order is dropped from the arguments
 * before the base constructor runs.
 */
using System.Collections.Generic;
using System.Diagnostics;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.LiveViews.Selection
{
	internal sealed class SelectionListView<T> : SelectionView<T>
	{
		#region Private fields
		private readonly bool _orderedRebuild;
		private RowListWithEvents<T> _rows;
		#endregion

		#region Constructors
		protected override ICollection<ViewRow<T>> Rows
		{
			[DebuggerStepThrough]
			get { return _rows; }
		}

		public override ViewOrder Order
		{
			get { return _orderedRebuild ? ViewOrder.PartiallyPreserved : ViewOrder.NotPreserved; }
		}

		public override ViewType Type
		{
			[DebuggerStepThrough]
			get { return ViewType.List; }
		}

		public SelectionListView(UnaryViewArguments<T> args, Function<T, bool> predicate, bool orderedRebuild)
			: base(orderedRebuild ? args : args.DestroyOrder(), predicate)
		{
			_orderedRebuild = orderedRebuild;
		}
		#endregion  

		#region Overrides

		protected override void Initialize()
		{
			// Capacity is sized to the source count, the most rows a filter can keep.
			_rows = new RowListWithEvents<T>(OnChanged, Source.View.Count);
			base.Initialize();
		}

		protected override SelectionView<T> Clone(UnaryViewArguments<T> args, Function<T, bool> predicate)
		{
			return new SelectionListView<T>(args, predicate, _orderedRebuild);
		}

		public override int IndexOf(ViewRow<T> row) { return _rows.IndexOf(row); }

		protected override void ProcessAddition(ViewRow<T> row, int ordinal)
		{
			// A row being added as new is kept even when it fails the predicate.
			if (IsAddingNew || DoesItemSatisfy(row.Item))
			{
				_rows.Add(row);
			}
		}

		protected override void ProcessEdit(RowChange<T> change)
		{
			var row = change.Row;
			var realOrdinal = change.Ordinal;

			// Linear search; -1 means the row was not in the view before this edit.
			var index = _rows.IndexOf(row);

			var oldIsInTheView = index != -1;
			var newIsInTheView = DoesItemSatisfy(row.Item);

			// add if is new in view
			if (!oldIsInTheView && newIsInTheView)
			{
				ProcessAddition(row, realOrdinal);
				return;
			}

			// find ordinal in the row partition
			if (oldIsInTheView && !newIsInTheView)
			{
				_rows.RemoveAt(index, change.Row.Item);
				return;
			}

			if (newIsInTheView)
			{
				// The change is passed on with the row's position in this list in place of the
				// source ordinal.
				change = change.WithOrdinal(index);
				OnChanged(change);
			}
			// else: nothing to do, if olSatisfied==false and newSatisfied==false
		}

		protected override void ProcessRemove(ViewRow<T> row, T oldItem, int realOrdinal)
		{
			// This shortcut of "rows.IndexOf(row)" is an important optimization.
			var index = _rows.SameItem(index: realOrdinal, item: row) 
				? realOrdinal 
				: _rows.IndexOf(row);

			if (0 <= index)
			{
				_rows.RemoveAt(index, oldItem);
			}
		}

		public override ViewRow<T> this[int ordinal] { get { return _rows[ordinal]; } }
		#endregion
	}
}
