using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using C1.LiveLinq;

namespace C1.Data
{
	/// <summary>
	/// Creates IQueryResult(of T) instances which accept items and update their state asynchronously.
	/// </summary>
	internal class QueryResult
	{
		/// <summary>
		/// The callback fills this result exactly once: items are appended, then the other fields
		/// are overwritten, and Finish runs last so Finished handlers see complete data.
		/// </summary>
		public static IQueryResult<T> Create<T>(Action cancel, out QueryCallback<T> callback)
		{
			var impl = new ResultImpl<T>()
				{
					_cancel = cancel,
				};
			callback = r =>
				{
					// Items is a read-only view over _items, so items appended here show up
					// through Items without building a new collection.
					impl._items.AddRange(r.Items);
					impl.TotalItemCount = r.TotalItemCount;
					impl.Error = r.Error;
					impl.ValidationErrors = r.ValidationErrors;
					impl.Finish(r.State);
				};
			return impl;
		}

		/// <summary>
		/// One shared instance per T is returned. It must never be mutated because every caller
		/// receives the same object.
		/// </summary>
		internal static IQueryResult<T> CreateCanceled<T>()
		{
			return ResultImpl<T>.CanceledInstance;
		}

		internal static IQueryResult<T> CreateCompleted<T>(IEnumerable<T> items, int totalItemCount,
			IEnumerable<ValidationResult> validationErrors = null)
		{
			var ret = new ResultImpl<T>()
				{
					TotalItemCount = totalItemCount
				};
			// A null argument keeps the empty sequence set in the constructor, so ValidationErrors
			// is never null here.
			if (validationErrors != null)
			{
				ret.ValidationErrors = validationErrors;
			}
			ret._items.AddRange(items);
			ret.Finish(QueryResultState.Success);
			return ret;
		}

		internal static IQueryResult<T> CreateFailed<T>(Exception error, IEnumerable<ValidationResult> validationErrors = null,
			bool isCanceled = false)
		{
			var ret = new ResultImpl<T>()
				{
					Error = error,
				};
			if (validationErrors != null)
			{
				ret.ValidationErrors = validationErrors;
			}
			// Cancellation goes through the failure path, so a canceled result can still carry an
			// error and validation messages.
			ret.Finish(isCanceled ? QueryResultState.Canceled : QueryResultState.Failed);
			return ret;
		}

		//
		// 概要:
		//     Provides the basic behavior (state and methods) of an IQueryResult(of T) which
		//     accepts items and updates its state asynchronously.
		private class ResultImpl<T> : IQueryResult<T>
		{
			private QueryResultState _state;

			private event Action _finished;

			internal Action _cancel;

			internal List<T> _items = new List<T>();

			//
			// 概要:
			//     オペレーションが失敗した場合、原因として発生した例外を取得します。
			//
			// 戻り値:
			//     オペレーションが失敗した場合、原因として発生した例外を取得します。バリデーションエラーの場合は null を返します。
			public Exception Error { get; internal set; }

			//
			// 概要:
			//     バリデーションに失敗した場合、ValidationResult の一覧を取得します。
			//
			// 戻り値:
			//     バリデーションに失敗した場合、ValidationResult の一覧を取得します。
			public IEnumerable<ValidationResult> ValidationErrors { get; internal set; }

			//
			// 概要:
			//     オペレーションの現在の状態を取得します。
			//
			// 戻り値:
			//     オペレーションの現在の状態。
			public QueryResultState State
			{
				get { return _state; }
			}

			/// <summary>
			/// The handler list is detached before it is invoked. A handler added during the
			/// callback sees the finished state and runs at once instead of being queued twice.
			/// </summary>
			internal void Finish(QueryResultState state)
			{
				_state = state;
				if (_finished != null)
				{
					var cb = _finished;
					_finished = null;
					cb();
				}
			}

			/// <summary>
			/// Gets a read-only collection of the items contained in this result.
			/// </summary>
			public ReadOnlyCollection<T> Items { get; private set; }
			
			public int TotalItemCount { get; internal set; }

			/// <summary>
			/// This field is never read here. Every instance shows its own _items list instead.
			/// </summary>
			private static readonly ReadOnlyCollection<T> _defaultItems = new ReadOnlyCollection<T>(EmptyArray<T>.Instance);

			public ResultImpl()
			{
				Items = new ReadOnlyCollection<T>(_items);
				ValidationErrors = Enumerable.Empty<ValidationResult>();
			}

			/// <summary>
			/// Adds a finished-event handler that will be invoked when the state of this result
			/// is no longer QueryResultState.Pending.
			/// If the result has already finished, the handler is invoked immediately.
			/// </summary>
			public event Action Finished
			{
				add
				{
					if (value == null)
					{
						return;
					}
					// A handler added after completion runs synchronously inside the add accessor
					// and is never stored.
					if (State != QueryResultState.Pending)
					{
						value();
					}
					else
					{
						_finished += value;
					}
				}
				remove
				{
					_finished -= value;
				}
			}

			/// <summary>
			/// Attempts to cancel the query.
			/// 
			/// This method does nothing if the query has already finished.
			/// </summary>
			public void Cancel()
			{
				// After the state leaves Pending, Cancel is a no-op. The cancel action also runs
				// at most once because it is cleared after use.
				if (State != QueryResultState.Pending)
				{
					return;
				}
				if (_cancel != null)
				{
					_cancel();
					_cancel = null;
				}
			}

			/// <summary>
			/// The state is set directly instead of through Finish because no handlers exist yet.
			/// Finished handlers added later run immediately.
			/// </summary>
			internal static ResultImpl<T> CanceledInstance = new ResultImpl<T>()
				{
					_state = QueryResultState.Canceled
				};
		}

		/// <summary>
		/// Wraps an IQueryResult(of T) instance, buffering its state, so the wrapped instance may
		/// be replaced with a new instance and no events or state changes will be observed by
		/// the caller.
		/// </summary>
		internal class Proxy<T> : IQueryResult<T>
		{
			private IQueryResult<T> _real;

			private bool _isFinished;

			private event Action _finished;

			/// <summary>
			/// Gets or sets the underlying wrapped instance of this Proxy(of T).
			/// </summary>
			/// <remarks>
			/// This proxy will forward all state and method calls to the wrapped instance.
			/// When the wrapped instance is set to a new IQueryResult(of T) instance, the proxy
			/// will stop forwarding finished events from the old instance, and will observe
			/// finished events on the new instance and notify its subscribers.
			/// 
			/// By setting this property to another instance, the cancellation state of this
			/// proxy is <b>not</b> transferred to the new instance.
			/// </remarks>
			protected virtual IQueryResult<T> Real
			{
				get { return _real; }
				set
				{
					// Reassigning the same instance must not subscribe twice, or OnFinished would
					// run once per subscription.
					if (_real == value)
					{
						return;
					}
					if (_real != null)
					{
						// Unsubscribing from the old result keeps a late completion of the
						// replaced query from finishing this proxy.
						_real.Finished -= OnFinished;
					}
					_real = value;
					if (_real != null)
					{
						_real.Finished += OnFinished;
					}
				}
			}

			public Proxy(IQueryResult<T> real)
			{
				Real = real;
			}

			/// <summary>
			/// Gets the state of the underlying wrapped instance.
			/// </summary>
			public virtual QueryResultState State
			{
				get { return Real.State; }
			}

			/// <summary>
			/// Gets the items of the underlying wrapped instance.
			/// </summary>
			public virtual ReadOnlyCollection<T> Items
			{
				get { return Real.Items; }
			}
			
			public virtual int TotalItemCount
			{
				get { return Real.TotalItemCount; }
			}

			/// <summary>
			/// Adds an event handler that will be invoked when the underlying wrapped instance
			/// raises a Finished event.
			/// In addition, if the underlying wrapped instance is replaced and the new instance
			/// is already finished, or when it finishes, this proxy instance will also
			/// notify its subscribers.
			/// </summary>
			/// <remarks>
			/// Subscribers will only observe a Finished event from this Proxy(of T) instance
			/// once, even if the wrapped instance is changed multiple times.
			/// 
			/// If this instance has <i>already finished</i>, the subscribed callback is immediately
			/// invoked.
			/// </remarks>
			public event Action Finished
			{
				add
				{
					// Once finished, the proxy never queues handlers again. A subscriber added
					// later is called immediately, even after Real is swapped.
					if (_isFinished)
					{
						value();
					}
					else
					{
						_finished += value;
					}
				}
				remove
				{
					_finished -= value;
				}
			}

			protected virtual void OnFinished()
			{
				_isFinished = true;
				// The handler list is cleared before it is invoked, so each subscriber is notified
				// only once even if several wrapped results finish.
				var finished = _finished;
				if (finished != null)
				{
					_finished = null;
					finished();
				}
			}

			/// <summary>
			/// Gets the Error of the underlying wrapped instance.
			/// </summary>
			public virtual Exception Error
			{
				get { return Real.Error; }
			}

			/// <summary>
			/// Gets the ValidationErrors of the underlying wrapped instance.
			/// </summary>
			public virtual IEnumerable<ValidationResult> ValidationErrors
			{
				get { return Real.ValidationErrors; }
			}

			/// <summary>
			/// Cancels the underlying wrapped instance.
			/// </summary>
			public virtual void Cancel()
			{
				Real.Cancel();
			}
		}
	}
}
