/*
 * Wraps another query result and passes its state, items, errors and cancellation through to it,
 * while re-raising the inner result's events as its own. On construction it creates a private
 * Listener that subscribes to the inner result's Finished, Invalidated, ItemsChanged and
 * TotalItemCountChanged events and forwards each to this wrapper. The Listener refers back to the
 * wrapper only through a weak reference, so those subscriptions alone do not keep the wrapper
 * alive. Disposing the wrapper cancels the query if it is still running.
 */
using C1.Data.ClientDb;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;

namespace C1.Data.ClientDb
{
	class ClientQueryResult<T> : IClientQueryResult<T>, IDisposable
	{
		IClientQueryResult<T> _result;
		/// <summary>
		/// Held only so the Listener lives as long as this wrapper does; the Listener itself points
		/// back here weakly.
		/// </summary>
		Listener _listener;

		//-------------------------------------------------------------------------------------------------
		public ClientQueryResult(IClientQueryResult<T> result)
		{
			_result = result;
			_listener = new Listener(this);
		}

		//-------------------------------------------------------------------------------------------------
		public void Dispose()
		{
			// Dispose cancels any pending quries
			Cancel();
		}

		//-------------------------------------------------------------------------------------------------
		public ClientQuery<T> Query => _result.Query;
		/// <summary>
		/// Each event starts with an empty handler, so the Listener can invoke them directly
		/// without a null check even when nobody has subscribed.
		/// </summary>
		public event NotifyCollectionChangedEventHandler ItemsChanged = (a,b) => { };
		public event Action TotalItemCountChanged = () => { };
		public event Action Invalidated = () => { };

		//-------------------------------------------------------------------------------------------------
		public QueryResultState State => _result.State;

		//-------------------------------------------------------------------------------------------------
		public bool IsFinished => State != QueryResultState.Running;

		//-------------------------------------------------------------------------------------------------
		public bool IsFailed => State == QueryResultState.Failed;

		//-------------------------------------------------------------------------------------------------
		public bool IsSuccess => State == QueryResultState.Success;

		//-------------------------------------------------------------------------------------------------
		public bool IsCanceled => State == QueryResultState.Canceled;

		//-------------------------------------------------------------------------------------------------
		public ReadOnlyCollection<T> Items => _result.Items;

		//-------------------------------------------------------------------------------------------------
		public int TotalItemCount => _result.TotalItemCount;

		//-------------------------------------------------------------------------------------------------
		public event Action Finished
		{
			// A handler added after the result is finished (any state other than Running) runs at
			// once on the subscribing thread and is not stored, so late subscribers still get
			// exactly one call.
			add
			{
				if (IsFinished)
					value.Invoke();
				else
					_finished += value;
			}
			remove
			{
				_finished -= value;
			}
		}

		bool _isCanceled;
		//-------------------------------------------------------------------------------------------------
		public void Cancel()
		{
			// A second call, or a call after the query finished, does nothing, so Dispose on a
			// completed result never reaches the inner result's Cancel.
			if (_isCanceled || IsFinished)
				return;
			_isCanceled = true;

			_result.Cancel();
		}

		//-------------------------------------------------------------------------------------------------
		public bool IsValid => _result.IsValid;

		//-------------------------------------------------------------------------------------------------
		public Exception Error => _result.Error;

		//-------------------------------------------------------------------------------------------------
		public IEnumerable<ValidationResult> ValidationErrors => _result.ValidationErrors;

		#region Private details

		//-------------------------------------------------------------------------------------------------
		public event Action _finished = () => { };

		//-------------------------------------------------------------------------------------------------
		class Listener
		{
			/// <summary>
			/// Weak so that the inner result, which holds this Listener through its events, cannot
			/// keep the wrapper from being collected.
			/// </summary>
			WeakReference _owner;
			IClientQueryResult<T> _result;
			public Listener(ClientQueryResult<T> owner)
			{
				_owner = new WeakReference(owner);

				_result = owner._result;
				_result.Finished += OnFinished;
				_result.Invalidated += OnInvalidated;
				_result.ItemsChanged += OnItemsChanged;
				_result.TotalItemCountChanged += OnTotalItemCountChanged;
			}

			void Raise(Action<ClientQueryResult<T>> invoke)
			{
				// Once the wrapper has been collected, the next event from the inner result
				// removes all four handlers, letting the inner result drop this Listener; nothing
				// is forwarded in that case.
				if (!_owner.IsAlive)
				{
					var result = _result;
					result.Finished -= OnFinished;
					result.Invalidated -= OnInvalidated;
					result.ItemsChanged -= OnItemsChanged;
					result.TotalItemCountChanged -= OnTotalItemCountChanged;
				}
				else
				{
					ClientQueryResult<T> owner = (ClientQueryResult<T>)_owner.Target;
					invoke(owner);
				}
			}

			/// <summary>
			/// Forwards to the private _finished list, which holds only handlers added while the
			/// query was still running.
			/// </summary>
			void OnFinished() => Raise(qr => qr._finished());
			void OnInvalidated() => Raise(qr => qr.Invalidated());
			void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Raise(qr => qr.ItemsChanged(qr, e));
			void OnTotalItemCountChanged() => Raise(qr => qr.TotalItemCountChanged());
		}

		#endregion
	}
}
