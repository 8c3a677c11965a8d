/*
 * Adapts a view's row change notifications into IObservableSource events, exposing typed rows,
 * untyped rows, or bare items. The base class subscribes to the view at most once and routes every
 * change through Trigger, where each subclass converts the RowChange into its own event arguments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using C1.LiveLinq.Utils;

namespace C1.LiveLinq.LiveViews
{
	abstract class ObservableViewAdapterBase<TResult, T> : IObservableSource<TResult>
	{
		protected readonly ViewImpl<T> _view;
		private ChangeHandlerRef<RowChange<T>> _handlers;

		public abstract IEnumerator<TResult> GetEnumerator();

		protected ObservableViewAdapterBase(ViewImpl<T> view, bool startListening)
		{
			_view = view;
			// Without startListening nothing is subscribed, so Changed fires only when Trigger or
			// TriggerReset is called directly.
			if (startListening) StartListening();
		}

		private void StartListening()
		{
			// The null check keeps the handler from being added twice.
			if (_handlers != null) return;
			_handlers = _view.ChangeEvents.Add((s, change) => Trigger(change));
		}

		public event EventHandler<SourceChangeEventArgs<TResult>> Changed;

		protected abstract void Trigger(EventHandler<SourceChangeEventArgs<TResult>> handler, RowChange<T> change);

		public void Trigger(RowChange<T> change)
		{
			Trigger(Changed, change);
		}

		public void TriggerReset()
		{
			// A reset is delivered as the shared RowChange<T>.Reset through the same path as other
			// changes.
			Trigger(RowChange<T>.Reset);
		}

		public void EnableItemOrdinals()
		{
			_view.EnableItemOrdinals();
		}

		public bool SupportsItemOrdinals { get { return _view.SupportsItemOrdinals; } }

		public bool IsDeletedStateAvailable { get { return _view.IsDeletedStateAvailable; } }

		/// <summary>
		/// No factory for new items is offered.
		/// </summary>
		public Func<TResult> CreateNew { get { return null; } }

		IEnumerator IEnumerable.GetEnumerator()
		{
			// The untyped enumeration goes through the typed GetEnumerator.
			return GetEnumerator();
		}
	}

	sealed class ObservableRowViewAdapter<T> : ObservableViewAdapterBase<ViewRow<T>, T>
	{
		public ObservableRowViewAdapter(ViewImpl<T> view, bool listen)
			: base(view, listen)
		{
		}

		protected override void Trigger(EventHandler<SourceChangeEventArgs<ViewRow<T>>> handler, RowChange<T> change)
		{
			// With no subscribers the change is not converted into event arguments at all.
			if (handler == null) return;
			handler(this, change.ToEventArgs());
		}

		public override IEnumerator<ViewRow<T>> GetEnumerator()
		{
			return _view.AsRowSequence().Cast<ViewRow<T>>().GetEnumerator();
		}
	}

	sealed class UntypedObservableRowViewAdapter<T> : ObservableViewAdapterBase<ViewRow, T>
	{
		public UntypedObservableRowViewAdapter(ViewImpl<T> view, bool startListening)
			: base(view, startListening)
		{
		}

		protected override void Trigger(EventHandler<SourceChangeEventArgs<ViewRow>> handler, RowChange<T> change)
		{
			if (handler == null) return;
			handler(this, change.ToUntypedRowEventArgs());
		}

		public override IEnumerator<ViewRow> GetEnumerator()
		{
			return _view.AsRowSequence().GetEnumerator();
		}
	}
	sealed class ObservableItemViewAdapter<T> : ObservableViewAdapterBase<T, T>
	{
		public ObservableItemViewAdapter(ViewImpl<T> view, bool startListening)
			: base(view, startListening)
		{
		}

		protected override void Trigger(EventHandler<SourceChangeEventArgs<T>> handler, RowChange<T> change)
		{
			// Unlike the row adapters, the change raises the item events itself, and the handler
			// is passed even when null.
			change.RaiseItemEvents(this, handler);
		}

		public override IEnumerator<T> GetEnumerator()
		{
			// Rows are cast to ViewRow<T> and unwrapped to their items.
			return _view.AsRowSequence().Cast<ViewRow<T>>().Select(v => v.Item).GetEnumerator();
		}
	}
}
