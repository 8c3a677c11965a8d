/*
 * Base views that sit directly over an observable source: a list form that keeps a given order and
 * reads rows from a materialized list by ordinal, a set form with no order, and the row type they
 * hold. DestroyOrder turns a list into a set over the same source and update flag. Rows pass pin
 * and unpin notifications to their owning view's updater.
 */
using System.Collections.Generic;
using System.Diagnostics;
using C1.LiveLinq.Extensions;

namespace C1.LiveLinq.LiveViews.Relation
{
	internal class BaseDataListView<T> : BaseDataView<T>
	{
		private readonly ViewOrder _order;
		private readonly MaterializedList<T, ViewRow<T>> _rowList;

		internal BaseDataListView(IObservableSource<T> source, ViewOrder order, bool isUpdateTarget)
			: base(source, order, isUpdateTarget)
		{
			// The base constructor builds _rows; the "as" cast keeps a typed reference to it so
			// the ordinal indexer can reach rows by position.
			_rowList = _rows as MaterializedList<T, ViewRow<T>>;
			_order = order;
		}

		public override ViewType Type { get { return ViewType.List; } }

		public override ViewOrder Order
		{
			[DebuggerStepThrough]
			get { return _order; }
		}
		
		internal override ViewImpl<T> DestroyOrder()
		{
			return new BaseDataSetView<T>(_source, IsUpdateTarget);
		}
		
		internal override ViewImpl<T> Clone(bool isUpdateTarget)
		{
			return new BaseDataListView<T>(_source, _order, isUpdateTarget);
		}
		
		public override void EnableItemOrdinals()
		{
			// Initialization runs first so the row collection exists and is filled before its
			// ordinals are enabled; the base override is called last.
			EnsureInitialized();
			_rows.EnableItemOrdinals();
			base.EnableItemOrdinals();
		}

		public override bool SupportsItemOrdinals { get { return true; } }

		public override ViewRow<T> this[int ordinal] { get { return _rowList[ordinal]; } }
	}

	[SmartAssembly.Attributes.DoNotObfuscate]
	internal sealed class BaseDataSetView<T> : BaseDataView<T>
	{
		public BaseDataSetView(IObservableSource<T> source, bool isUpdateTarget)
			: base(source, null, isUpdateTarget)
		{ }

		public override ViewType Type { get { return ViewType.Set; } }

		internal override ViewImpl<T> Clone(bool isUpdateTarget)
		{
			return new BaseDataSetView<T>(_source, isUpdateTarget);
		}
	}

	internal sealed class BaseDataRow<T> : ViewRow<T>
	{
		internal BaseDataRow(T item, ViewImpl<T> owner) : base(item, owner)
		{ }

		internal override ViewRow GetUpdateTarget()
		{
			return this;
		}

		private BaseDataView<T>.SourceUpdater GetUpdater()
		{
			// The owner is cast to BaseDataView to reach its updater, so a row owned by any other
			// view type throws InvalidCastException here.
			return ((BaseDataView<T>)Owner).Updater;
		}

		internal override void OnPinning()
		{
			// Base pinning bookkeeping runs before the updater is asked to pin this row; unpinning
			// below keeps the same order.
			base.OnPinning();
			GetUpdater().TryPin(this);
		}

		internal override void OnUnpinning()
		{
			base.OnUnpinning();
			GetUpdater().TryUnpin(this);
		}
	}
}
