/*
 * Keeps a materialized list of the outer view's rows followed by the inner view's rows, and
 * updates it incrementally from the two operands' change logs. Outer rows occupy indexes below
 * _outerRowCount and inner rows follow them, so inner positions are shifted by that count. When
 * both operands preserve order and expose item ordinals, source ordinals are validated and mapped
 * to list positions. Otherwise outer additions go to the end of the outer block and inner
 * additions to the end of the list. MaintainFromLogs applies outer changes before inner ones
 * because the inner offset depends on the updated outer count.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.LiveLinq.LiveViews.Union
{
	internal class ConcatListView<T> : ConcatView<T>
	{
		private readonly bool _preserveOriginalOrder;
		private RowListWithEvents<ViewRow<T>, T> _rows;
		/// <summary>
		/// Number of leading entries in _rows that came from the outer view; every outer Add raises
		/// it and every outer Remove lowers it.
		/// </summary>
		private int _outerRowCount;

		/// <summary>
		/// True only when both operands keep their order and support item ordinals, which is what
		/// placing each change at its source position requires.
		/// </summary>
		private static bool ShouldPreserveOrder(ViewImpl<T> first, ViewImpl<T> second)
		{
			return
				first.OrderForNewOperators == ViewOrder.Preserved &&
				second.OrderForNewOperators == ViewOrder.Preserved &&
				first.SupportsItemOrdinals && second.SupportsItemOrdinals;
		}

		public ConcatListView(BinaryViewArgs<T, T> args)
			: this(args, ShouldPreserveOrder(args.Outer.View, args.Inner.View))
		{ }

		public ConcatListView(BinaryViewArgs<T, T> args, bool preserveOrder)
			: base(args)
		{
			_preserveOriginalOrder = preserveOrder;
			if (preserveOrder)
				// As we'll merge the logs later, it's more convenient to keep rows ordinals pre-adjusted.
			{
				PrepareForOriginalOrder(args.Outer.View);
				PrepareForOriginalOrder(args.Inner.View);
			}
		}

		private static void PrepareForOriginalOrder(ViewImpl<T> view)
		{
			view.EnableItemOrdinals();
		}

		protected override void Initialize()
		{
			_rows = new RowListWithEvents<ViewRow<T>, T>(OnChanged, Outer.View.Count + Inner.View.Count);
			if (_first.SupportsItemOrdinals)
				_first.EnableItemOrdinals();
			if (_second.SupportsItemOrdinals)
				_second.EnableItemOrdinals();
			base.Initialize();
		}

		/// <summary>
		/// A preserving view lets the new arguments decide again through ShouldPreserveOrder, while
		/// a non-preserving one stays non-preserving.
		/// </summary>
		protected override BinaryView<T, T, T> Clone(BinaryViewArgs<T, T> args)
		{
			return _preserveOriginalOrder
				? new ConcatListView<T>(args)
				: new ConcatListView<T>(args, preserveOrder: false);
		}

		public override ViewType Type
		{
			get { return ViewType.List; }
		}

		public override ViewOrder Order
		{
			get { return _preserveOriginalOrder ? ViewOrder.Preserved : ViewOrder.NotPreserved; }
		}

		protected override void RebuildCore()
		{
			_rows.Clear(false);
			_rows.EnsureCapacity(Outer.View.Count + Inner.View.Count);
			// Outer rows are copied first and inner rows after them, which sets the outer/inner
			// boundary that the change handlers rely on.
			_outerRowCount = Outer.View.Count;
			foreach (ViewRow<T> row in Outer.View)
				_rows.Add(row, false);
			foreach (ViewRow<T> row in Inner.View)
				_rows.Add(row, false);
		}

		protected override IEnumerator<ViewRow<T>> GetEnumeratorCore()
		{
			return _rows.GetRowEnumerator();
		}

		public override ViewRow<T> this[int ordinal]
		{
			get { return _rows[ordinal]; }
		}

		protected override int GetCount()
		{
			return _rows.Count;
		}

		private void ProcessChange(RowChange<T> change)
		{
			var row = change.Row;
			// A non-Add change whose ordinal does not point at its own row, such as the -1 set for
			// unordered inner changes, is relocated by searching the list with IndexOf.
			if (change.Type != RowChangeType.Add && !_rows.SameItem(row, change.Ordinal))
				change = change.WithOrdinal(_rows.IndexOf(row));
			switch (change.Type)
			{
				case RowChangeType.Add:
					_rows.Insert(change.Ordinal, row, true);
					break;
				case RowChangeType.Modify:
				case RowChangeType.Replace:
					OnChanged(change);
					break;
				case RowChangeType.Remove:
					_rows.RemoveAt(change.Ordinal, change.AlternativeItem);
					break;
				default:
					throw new ArgumentOutOfRangeException("changeType");
			}
		}

		private void ProcessOuterChanged(RowChange<T> change)
		{
			if (_preserveOriginalOrder)
				ValidateSourceOrdinal(change.Ordinal, _outerRowCount, change);
			else if (change.Type == RowChangeType.Add)
				change = change.WithOrdinal(_outerRowCount);
			ProcessChange(change);
			// The boundary is updated only after the list has changed, so the next change sees the
			// new count.
			if (change.Type == RowChangeType.Add)
				_outerRowCount++;
			else if (change.Type == RowChangeType.Remove)
				_outerRowCount--;
		}

		private void ProcessInnerChanged(RowChange<T> change)
		{
			if (_preserveOriginalOrder)
			{
				var sourceOrdinal = change.Ordinal;
				// Inner ordinals are shifted past the outer block: with 3 outer rows, inner
				// ordinal 1 becomes list index 4, while the unshifted value is still validated
				// against the inner row count.
				change = change.WithOrdinal(change.Ordinal + _outerRowCount);
				var innerRowCount = _rows.Count - _outerRowCount;
				ValidateSourceOrdinal(sourceOrdinal, innerRowCount, change);
			}
			else if (change.Type == RowChangeType.Add)
				change = change.WithOrdinal(_rows.Count);
			else
				change = change.WithOrdinal(-1);
			// In unordered mode, inner additions have been set to append at the end of the list,
			// and other inner changes to -1 so that their position is found by search.
			ProcessChange(change);
		}

		private void ValidateSourceOrdinal(int sourceOrdinal, int sourceRowCount,
			RowChange<T> change)
		{
			// An Add may target one past the last source row; any other change needs an existing
			// source ordinal whose mapped list entry is the very row being changed, or an
			// InvalidOperationException is thrown.
			bool isValid = sourceOrdinal >= 0;
			if (isValid)
			{
				if (change.Type == RowChangeType.Add)
					isValid = sourceOrdinal <= sourceRowCount;
				else
					isValid = sourceOrdinal < sourceRowCount && _rows[change.Ordinal] == change.Row;
			}
			if (!isValid)
				throw new InvalidOperationException(EMLiveViews.View_InvalidOrdinalInOrderedView.InvariantFormat(this,
					sourceOrdinal, change, change.Type));
		}

		internal override bool MaintainFromLogs()
		{
			var outerChanges = Outer.GetChanges(_preserveOriginalOrder);
			var innerChanges = Inner.GetChanges(_preserveOriginalOrder);
			// A reset in either log rules out incremental updates, so the list is rebuilt and true
			// is returned; all other paths return false.
			if ((outerChanges != null && outerChanges.IsReset) || (innerChanges != null && innerChanges.IsReset))
			{
				Rebuild();
				return true;
			}
			// Outer changes must run first because they move _outerRowCount, which the inner
			// changes use as their offset.
			if (outerChanges != null)
				foreach (var rowChange in outerChanges)
					ProcessOuterChanged(rowChange);
			if (innerChanges != null)
				foreach (var rowChange in innerChanges)
					ProcessInnerChanged(rowChange);
			return false;
		}

		/// <summary>
		/// Log processing for this view happens in MaintainFromLogs, so nothing is done here.
		/// </summary>
		protected override void ProcessLogs(ChangeMap<T> outerChanges, ChangeMap<T> innerChanges)
		{
		}
	}
}
