/*
 * Tracks whether anything listens, counting both its own handles and dependency trackers that
 * themselves have listeners. Each change runs under a recursive reader-writer lock through
 * LockAndMonitorChangeOfHasListeners, which compares HasListeners before and after and raises
 * HasListenersChanged once the lock is released. HasListenersBecomingTrue is raised before
 * listeners are actually added, either directly or passed up from a dependency. Dependencies
 * report their own flips through these two events, which keep the dependency count in step; after
 * Dispose those callbacks unsubscribe instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using C1.LiveLinq.Utils;

namespace C1.LiveLinq.LiveViews
{
	class ListenerTracker : IEnumerable<object>
	{
		/// <summary>
		/// Because of the Conditional attribute, calls to this method are dropped unless DEBUG is
		/// defined.
		/// </summary>
		[Conditional("DEBUG")]
		internal void SetOwner(object owner)
		{
		}

		/// <summary>
		/// Recursion is needed because HasListeners takes the read lock while
		/// LockAndMonitorChangeOfHasListeners already holds the write lock, and Unwire can be
		/// reached from code holding it.
		/// </summary>
		private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
		private readonly LinkedList<object> _handles = new LinkedList<object>();
		/// <summary>
		/// Holds only a count of dependencies whose HasListeners is true, not the trackers
		/// themselves.
		/// </summary>
		private DependenciesTracker _dependenciesWithListeners;
		private bool _isDisposed;

		public ListenerTracker()
		{
			_dependenciesWithListeners = new DependenciesTracker();
		}

		internal bool WouldHaveListenersWithout(object handle)
		{
			return _dependenciesWithListeners.Count != 0 || !(_handles.Count == 1);
		}

		internal bool HasListeners
		{
			get
			{
				_lock.EnterReadLock();
				try
				{
					return _handles.Count > 0 || _dependenciesWithListeners.Count > 0;
				}
				finally
				{
					_lock.ExitReadLock();
				}
			}
		}

		internal event EventHandler HasListenersChanged;
		protected void OnHasListenersChanged(EventArgs e)
		{
			var handler = HasListenersChanged;
			if (handler != null) handler(this, e);
		}

		internal event EventHandler HasListenersBecomingTrue;
		protected void OnHasListenersBecomingTrue(EventArgs e)
		{
			var handler = HasListenersBecomingTrue;
			if (handler != null) handler(this, e);
		}

		void LockAndMonitorChangeOfHasListeners(Action change)
		{
			// The old value is read before the write lock; for example, going from no handles and
			// no dependencies to one added handle flips false to true and raises the event once.
			var oldHasListeners = HasListeners;
			bool newHasListeners;
			_lock.EnterWriteLock();
			try
			{
				change();
				newHasListeners = HasListeners;
			}
			finally
			{
				_lock.ExitWriteLock();
			}
			if (newHasListeners != oldHasListeners)
			{
				OnHasListenersChanged(EventArgs.Empty);
			}
		}

		internal virtual IDisposable AddDependency(ListenerTracker tracker)
		{
			_lock.EnterUpgradeableReadLock();
			try
			{
				// A dependency that already has listeners raises the early notice here, before the
				// count is increased below.
				if (tracker.HasListeners)
				{
					DependencyHasListenerBecomingTrue(tracker, EventArgs.Empty);
				}

				LockAndMonitorChangeOfHasListeners(() =>
				{
					if (tracker.HasListeners)
					{
						_dependenciesWithListeners.Increase(tracker);
					}
					
					tracker.HasListenersChanged += DependencyHasListenerChanged;
					tracker.HasListenersBecomingTrue += DependencyHasListenerBecomingTrue;

				});
			}
			finally
			{
				_lock.ExitUpgradeableReadLock();
			}

			return Disposable.Create(() =>
				{
					LockAndMonitorChangeOfHasListeners(() =>
					{
						Unwire(tracker);
						// Decrease only while the dependency still counts as having listeners;
						// after Dispose the count was already cleared to zero.
						if (tracker.HasListeners && !_isDisposed)
						{
							_dependenciesWithListeners.Decrease(tracker);
						}
					});
				});
		}

		private void Unwire(ListenerTracker tracker)
		{
			// When the write lock is not held, it is taken and this method calls itself once, so
			// unsubscription always happens under the write lock.
			if (_lock.IsWriteLockHeld)
			{
				tracker.HasListenersChanged -= DependencyHasListenerChanged;
				tracker.HasListenersBecomingTrue -= DependencyHasListenerBecomingTrue;
			}
			else
			{
				_lock.EnterWriteLock();
				try
				{
					Unwire(tracker);
				}
				finally
				{
					_lock.ExitWriteLock();
				}
			}
		}

		private void DependencyHasListenerBecomingTrue(object sender, EventArgs e)
		{
			var dep = (ListenerTracker)sender;
			if (_isDisposed)
			{
				Unwire(dep);
				return;
			}

			// Only forwarded while this tracker has no listeners yet, so it announces the first
			// one.
			if (!HasListeners)
			{
				OnHasListenersBecomingTrue(e);
			}
		}

		private void DependencyHasListenerChanged(object sender, EventArgs e)
		{
			var tracker = (ListenerTracker)sender;
			if(_isDisposed)
			{
				Unwire(tracker);
				return;
			}
			
			LockAndMonitorChangeOfHasListeners(() =>
			{
				if (tracker.HasListeners)
				{
					_dependenciesWithListeners.Increase(tracker);
				}
				else
				{
					_dependenciesWithListeners.Decrease(tracker);
				}
			});
		}

		internal void Dispose()
		{
			if (_isDisposed) return;
			_isDisposed = true;

			LockAndMonitorChangeOfHasListeners(() =>
			{
				_dependenciesWithListeners.Clear();
				_handles.Clear();
			});
		}

		internal bool Contains(object handle)
		{
			_lock.EnterReadLock();
			try
			{
				return _handles.Contains(handle);
			}
			finally
			{
				_lock.ExitReadLock();
			}
		}

		internal int HandleCount
		{
			get { return _handles.Count; }
		}

		internal virtual void ChangeRange(ICollection handles, bool addNotRemove, bool checkRemove)
		{
			if (_isDisposed)
			{
				// After Dispose, adding throws ObjectDisposedException while removing is ignored.
				if (addNotRemove) throw new ObjectDisposedException(this.GetType().Name);
				return;
			}

			// An empty collection changes nothing and raises no events.
			if (handles.Count == 0) return;

			if (addNotRemove && !HasListeners)
			{
				OnHasListenersBecomingTrue(EventArgs.Empty);
			}

			LockAndMonitorChangeOfHasListeners(() =>
			{
				foreach (var handle in handles)
				{
					// Duplicates are kept; LinkedList.Remove drops only the first matching handle,
					// and a missing handle is ignored.
					if (addNotRemove) _handles.AddLast(handle);
					else _handles.Remove(handle);
				}
			});
		}
		void ChangeRange(ICollection handles, bool addNotRemove)
		{
			ChangeRange(handles, addNotRemove, true);
		}

		internal void AddRange(Array handles)
		{
			ChangeRange(handles, true);
		}

		internal void RemoveRange(Array handles)
		{
			RemoveRange(handles, true);
		}
		
		internal void RemoveRange(Array handles, bool checkRemove)
		{
			ChangeRange(handles, false, checkRemove);
		}

		internal void Add(object handle)
		{
			ChangeRange(new[] { handle }, true);
		}

		internal void Remove(object handle)
		{
			ChangeRange(new[] { handle }, false);
		}

		internal void ChangeRange(ListenerTracker tracker, bool addNotRemove)
		{
			// The source tracker's read lock is held while its handles are copied into this one.
			tracker._lock.EnterReadLock();
			try
			{
				ChangeRange(tracker._handles, addNotRemove);
			}
			finally
			{
				tracker._lock.ExitReadLock();
			}
		}

		internal void AddRange(ListenerTracker tracker)
		{
			ChangeRange(tracker, true);
		}

		internal void RemoveRange(ListenerTracker tracker)
		{
			ChangeRange(tracker, false);
		}

		#region Implementation of IEnumerable

		public IEnumerator<object> GetEnumerator()
		{
			return _handles.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		class DependenciesTracker
		{
			public virtual int Count { get; private set; }

			internal virtual void Increase(ListenerTracker tracker)
			{
				Count += 1;
			}

			internal virtual void Decrease(ListenerTracker tracker)
			{
				Count -= 1;
			}

			internal virtual void Clear()
			{
				Count = 0;
			}
		}
	}
}
