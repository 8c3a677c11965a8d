using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using C1.LiveLinq.Listeners;
using C1.LiveLinq.LiveViews.Relation;
using C1.LiveLinq.Threading;

namespace C1.LiveLinq.LiveViews
{
	/// <summary>
	/// This is where we keep instance data for a view. It can be cloned to issue multiple
	/// observations of a view, to construct a future from a view, or to generate a new view
	/// from an old one without breaking old views.
	/// </summary>
	class ViewArgument<T> : IEnumerable<ViewRow<T>>, IViewArgument, IDisposable
	{
		private static readonly bool Tracing = Trace.IsEnabledFor(typeof(ViewArgument<>));

		private ChangeHandlerRef<RowChange<T>> _myChangeHandlers;
		/// <summary>
		/// Starts at -1 and only returns to 0 in GetChanges with updateState, so with the limit of
		/// 100 the first forced upkeep comes after 102 queued removes.
		/// </summary>
		private int _pendingRemoves = -1;
		private ChangeLogEntry<T> _changeLastMaintained;
		private const int MaxPendingRemoves = 100;
		private Dictionary<PropertyPath, IPropertyChangeListener<ViewRow>> _propertyPathListeners = new Dictionary<PropertyPath, IPropertyChangeListener<ViewRow>>();

		private EventHandler _deferredMaintenanceChangedHandler;

		public ViewImpl<T> View
		{
			get;
			private set;
		}

		public bool IsUpdateTarget
		{
			get
			{
				return View.IsUpdateTarget;
			}
		} // IsUpdateTarget

		//
		//+ IViewArgument
		//

		ViewImpl IViewArgument.View
		{
			get
			{
				return View;
			}
		}

		ViewImpl IViewArgument.Owner
		{
			get
			{
				return _owner;
			}
		}

		public bool LogHasChanges
		{
			get
			{
				// A null pointer counts as changed, so a fresh or reset argument always reports
				// changes.
				return _changeLastMaintained == null || _changeLastMaintained.NextChange != null || View.SourceLogsHasChanges;
			}
		}

		public ViewArgument<T> DestroyOrder()
		{
			return new ViewArgument<T>(View.DestroyOrder());
		}

		public ViewArgument(ViewImpl<T> view)
		{
			View = view;
		}

		protected ViewImpl _owner;
		public void Init(ViewImpl owner)
		{
			_owner = owner;
		}

		//why "IsListening" and not "IsActive"? because a view can just be around, not hooked up to anything, and is still
		//considered "active" from that standpoint. As soon as you reference some part of a view (say start a foreach on it), it
		//will start listening.
		private bool IsListening
		{
			get
			{
				return _myChangeHandlers != null;
			}
		}

		//calling this is what starts change event processing.
		public void StartListening()
		{
			// Setting the handler ref is what makes IsListening true.
			_myChangeHandlers = View.ChangeEvents.Add(OnViewChanged);

			WirePropertyPaths(RowChange<T>.Reset);

			_deferredMaintenanceChangedHandler = (a, b) =>
			{
				_owner.UpdateDeferredMaintenance();
			};
			View.DeferredMaintenanceChanged += _deferredMaintenanceChangedHandler;

			// Run once now so the owner picks up the view's current deferred state without waiting
			// for a change event.
			_owner.UpdateDeferredMaintenance();
		}

		protected void CheckDisposed()
		{
			if (IsDisposed)
			{
				throw new ObjectDisposedException("View argument");
			}
		}

		protected virtual bool IsDisposed
		{
			get
			{
				return _disposed;
			}
		}

		private bool _disposed = false;
		public void Dispose()
		{
			if (_disposed)
				return;

			_myChangeHandlers = null;

			foreach (var listener in _propertyPathListeners.Values)
			{
				listener.Clear();
			}
			_propertyPathListeners.Clear();

			View.DeferredMaintenanceChanged -= _deferredMaintenanceChangedHandler;
			_deferredMaintenanceChangedHandler = null;

			_disposed = true;
		}

		public void RequestChangeNotificationsFor(PropertyPath path)
		{
			if (path.Length <= 0)
				return;

			if (path.Length == 1)
			{
				// A single-step path to a value type or string has no nested object to watch, so
				// no listener is made for it.
				if (path.PropertyType.IsValueType || path.PropertyType == typeof(string))
					return;
			}

			if (_propertyPathListeners.ContainsKey(path))
				return;

			// Rows wrap the item, so the path is prefixed with the row's Value property to reach
			// the item's own properties.
			var newPath = path.AddFirst(TypeInfo.GetProperties<ViewRow<T>>()["Value"]);

			IPropertyChangeListener<ViewRow> pathListener = new WithDeferredModeListener<ViewRow>(new PropertyPathChangeListener(newPath, 2, true));
			// Keyed by the caller's path, not the extended one, so the ContainsKey check above
			// dedupes on the path as requested.
			_propertyPathListeners[path] = pathListener;

			pathListener.PropertyChanged += (s, e) =>
			{
				Action action = () =>
				{
					// Maintain before reading the row so the Contains check and the index from
					// PropertyChangeToRowChange see the current view.
					View.Maintain(false);

					var change = PropertyChangeToRowChange(s);

					// The row may have left the view between the property event and this posted
					// action; such a change is dropped.
					if (!View.Contains(change.Row))
						return;

					View.Log.AddChange(change);
					ProcessChange(change);
				};

				//
				//Should post this... otherwise first of all, we're in the change event processing, in which
				//the view might be in an inconsistent state. We will at some point might want to introduce
				//another event notion that only starts delivering when not processing updates...
				//
				//At the same time, order is important for events: if we are trying to UnregisterInterest on
				//something, any event delivery of any source listener should avoid delivering. That means the tail
				//change events processing needs to be before the event. That's easiest to do by waiting until
				//the event handler returns. Events really kind of have to be synchronous :S
				//

				//fine to capture it now, since the listener will stop listening. no biggie. :P
				Trampoline.Current.Post(action);
			};

			// Before StartListening no rows are wired; the Reset wiring there attaches every
			// listener to every row.
			if (IsListening)
				foreach (var peerSource in View.AsRowSequence())
					pathListener.StartListening(peerSource);
		}

		private RowChange<T> PropertyChangeToRowChange(object sender)
		{
			var modifiedItem = (ViewRow<T>)sender;

			int index = -1;
			// The index is only looked up when the view provides ordinals; otherwise it stays -1.
			if (View._provideItemOrdinals)
				index = View.IndexOf(modifiedItem);

			return RowChange<T>.Modification(modifiedItem, index);
		}

		private void WirePropertyPaths(RowChange<T> change)
		{
			switch (change.Type)
			{
				case RowChangeType.Add:
					foreach (var ppc in _propertyPathListeners.Values)
					{
						ppc.StartListening(change.Row);
					}
					break;
				case RowChangeType.Remove:
					foreach (var ppc in _propertyPathListeners.Values)
					{
						ppc.StopListening(change.Row);
					}
					break;
				case RowChangeType.Reset:
					// Maintain first so the loop below wires listeners to the view's current rows.
					View.Maintain(false);
					foreach (var ppc in _propertyPathListeners.Values)
					{
						ppc.Clear();
						foreach (ViewRow<T> src in View)
							ppc.StartListening(src);
					}
					break;
			}
		}

		private void OnViewChanged(object view, RowChange<T> change)
		{
			var dg = new Action(() => ProcessChange(change));
			// Posted rather than run inline, so processing happens after the view's change event
			// has finished.
			Trampoline.Current.Post(dg);
		}

		private void ProcessChange(RowChange<T> change)
		{
			// Posted work may run after Dispose, so it is ignored here.
			if (_disposed)
				return;

			Trace.WriteLineIf(Tracing, "Received event: {0} -- {1}", change.Row != null ? (object)change.Row.Item : null, change.Type);

			if (!_owner.DeferredMaintenance)
			{
				_owner.Maintain(true);
			}
			else
			{
				if (_changeLastMaintained != null)
				{
					if (change.Type == RowChangeType.Reset)
					{
						//This tricks the _changeLastMaintained.NextChange != null check
						_changeLastMaintained = null;
					}
					else if (_pendingRemoves > MaxPendingRemoves)
					{
						_owner.Maintain(false);
					}
					else if (change.Type == RowChangeType.Remove)
					{
						_pendingRemoves++;
					}
				}
			}

			// Listeners are rewired after upkeep so a Reset sees the maintained rows.
			WirePropertyPaths(change);
		}

		public SourceChanges<T> GetChanges(bool preserveItemOrder)
		{
			return GetChanges(preserveItemOrder, true);
		}

		public SourceChanges<T> GetChanges(bool preserveItemOrder, bool updateState)
		{
			CheckDisposed();
			View.Maintain(false);

			// A non-null pointer with no next entry means nothing new since the last call; null is
			// returned rather than an empty change set.
			if (_changeLastMaintained != null && _changeLastMaintained.NextChange == null)
				return null;

			ChangeLogEntry<T> newLastChange;
			var changes = View.Log.GetChanges(_changeLastMaintained, preserveItemOrder, out newLastChange);

			// With updateState false the caller can look at the changes without moving the
			// pointer, so the same changes come back on the next call.
			if (updateState)
			{
				_changeLastMaintained = newLastChange;
				_pendingRemoves = 0;
			}

			return changes;
		}

		public void ResetChangePointer()
		{
			_changeLastMaintained = View.Log.LastChange;
		}

		public IEnumerator<ViewRow<T>> GetEnumerator()
		{
			return View.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public ViewArgument<T> Clone()
		{
			return Clone(View);
		}

		public ViewArgument<T> Clone(ViewImpl<T> view)
		{
			return CloneCore(view);
		}

		protected virtual ViewArgument<T> CloneCore(ViewImpl<T> view)
		{
			return new ViewArgument<T>(view);
		}

		public ViewRow<T> AddNewTakePrimary(ViewImpl.ItemAddingOutput output)
		{
			return (ViewRow<T>)View.AddNewTakePrimary(output);
		}

		public ViewRow<T> FakeRow()
		{
			return new BaseDataRow<T>(default(T), View);
		}
	}
}
