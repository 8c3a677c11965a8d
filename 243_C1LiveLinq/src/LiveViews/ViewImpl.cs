/*
 * Forms the abstract base for live view operators, holding lifecycle state, lazily created caches,
 * listener tracking, maintenance mode and the forwarding of edits and transactions. A view reaches
 * its source views through ArgView1 and ArgView2, and many members fan out to them through
 * PerformArgumentAction or AnyOfArguments, which recurses down the operator tree. Whether
 * maintenance is deferred is recomputed from a defer counter, the maintenance mode, listener
 * presence and the arguments' own state; leaving the deferred state runs Maintain first. Edits
 * travel down the UpdateTarget chain. AddNew runs inside the current Trampoline, records and pins
 * each new row, then unpins the rows after their state transition.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using C1.LiveLinq.DataStructures;
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.Metadata;
using C1.LiveLinq.Optimization.LogicalOperators;
using C1.LiveLinq.Threading;
using C1.LiveLinq.Utils;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.LiveViews
{
	[DoNotObfuscateType]
	internal abstract class ViewImpl : IOperator, IOperatorFactory, IUpdaterPropertyInitializer
	{
		static readonly bool Tracing = Trace.IsEnabledFor(typeof(ViewImpl));

		/// <summary>
		/// Set only by AttachTo and passed to CanMaintainView; null means the view stands on its
		/// own.
		/// </summary>
		protected ViewImpl _attachedOwner;
		internal readonly bool IsUpdateTarget;
		/// <summary>
		/// Static and shared by every instance; the first constructor call that finds it null
		/// creates it.
		/// </summary>
		private static Beta _beta;

		#region Creation

		[DoNotObfuscate]
		internal View _wrapper;

		private System.Collections.Specialized.ListDictionary _dependentObjectsBag;
		private System.Collections.Generic.Dictionary<object, object> _userAttachedObjects;

		protected ViewImpl(bool isUpdateTarget)
		{
			this.IsUpdateTarget = isUpdateTarget;
			if (_beta == null)
			{
				_beta = new Beta();
			}
		}

		[DoNotObfuscate]
		[DoNotPrune]
		internal View Wrapper
		{
			get
			{
				// Created on first access through the subclass factory and reused afterwards.
				if (_wrapper == null)
				{
					_wrapper = CreateWrapperUntyped();
				}

				return _wrapper;
			}
		}

		/// <summary>
		/// Records that a load was attempted, not that it succeeded; the base Load sets it before
		/// any subclass work.
		/// </summary>
		[DoNotObfuscate]
		[DoNotPrune]
		internal bool WasAttemptedToLoad { get; private set; }

		[DoNotObfuscate]
		[DoNotPrune]
		internal virtual void MarkLoadAttempt()
		{
			this.WasAttemptedToLoad = true;
		}

		[DoNotObfuscate]
		[DoNotPrune]
		internal void EnsureLoaded()
		{
			// After any earlier attempt this returns at once, so this path loads at most once;
			// calling Load directly is the way to load again, for example with ignoreCache set.
			if(this.WasAttemptedToLoad)
				return;

			Load(ignoreCache: false);
		}

		[DoNotObfuscate]
		public virtual void Load(bool ignoreCache = false)
		{
			MarkLoadAttempt();
		}

		[DoNotObfuscate]
		public virtual void OnExpectedToBeLoaded()
		{
			EnsureLoaded();
		}

		internal virtual bool OpTreeReshapesItems
		{
			get
			{
				// Either argument's answer is enough, so the question recurses down the operator
				// tree until a view overrides this property.
				return AnyOfArguments(a => a.View.OpTreeReshapesItems);
			}
		}

		internal abstract View CreateWrapperUntyped();
		internal abstract void CheckAnonymousTypesUsage();

		#endregion

		#region ItemCarrier

		internal abstract bool ProducesNewRows { get; }
		internal abstract bool HasRowsOf(ViewImpl view);

		#endregion

		#region Attaching

		/// <summary>
		/// Created on first access, so views that never attach dependent objects carry no
		/// dictionary.
		/// </summary>
		internal System.Collections.Specialized.ListDictionary DependentObjectsBag
		{
			get
			{
				if (_dependentObjectsBag == null)
					_dependentObjectsBag = new ListDictionary();

				return _dependentObjectsBag;
			}
		}

		internal System.Collections.Generic.Dictionary<object, object> UserAttachedObjects
		{
			get
			{
				if (_userAttachedObjects == null)
					_userAttachedObjects = new System.Collections.Generic.Dictionary<object, object>();

				return _userAttachedObjects;
			}
		}

		/// <summary>
		/// Calls to this are removed by the compiler in builds without the DEBUG symbol.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		internal void ValidateUserAttachedObjects()
		{
		}

		internal void AttachTo(ViewImpl attachedOwner)
		{
			_attachedOwner = attachedOwner;
		}

		internal bool IsAttachedToAnotherView
		{
			get { return _attachedOwner != null; }
		}

		internal bool CanMaintain()
		{
			return CanMaintainView(this, _attachedOwner);
		}

		internal virtual bool CanMaintainView(ViewImpl view, ViewImpl attachedOwner)
		{
			return true;
		}
		#endregion

		#region Access

		public int Count
		{
			get
			{
				// Builds the view before counting, so reading Count on an unbuilt view triggers a
				// build.
				EnsureInitialized(true);
				return GetCount();
			}
		}

		protected abstract int GetCount();

		public abstract IEnumerable<ViewRow> AsRowSequence();

		#endregion

		#region Maintenance

		public abstract bool Maintain(bool force = false);

		/// <summary>
		/// Starts as true, so a new view counts as deferred until UpdateDeferredMaintenance
		/// computes otherwise.
		/// </summary>
		protected bool _deferredMaintenance = true;
		public abstract bool DeferredMaintenance { get; }

		public abstract long TimeLastMaintained { get; set; }

		#endregion

		#region Rebuilding

		public abstract void RebuildRecursive();

		public abstract void Rebuild();

		public abstract bool EnsureInitialized(bool build);

		public abstract void PurgeEmptyGroups();

		#endregion

		#region Deleted State

		public abstract bool IsDeletedStateAvailable { get; }

		#endregion

		#region Disposable

		protected ViewState _state;

		internal ViewState State
		{
			get { return _state; }
		}

		~ViewImpl()
		{
			// The finalizer passes false, so disposal skips GC.SuppressFinalize but still releases
			// arguments and listeners.
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			// The state guard makes repeated or reentrant calls no-ops; Disposing is set before
			// disposing arguments so a call coming back during that work returns at once.
			if (this.IsDisposedOrDisposing) return;
			_state = ViewState.Disposing;

			// The argument dependency is released before the argument views are disposed, and the
			// listener tracker last.
			_argListenerDependency.Dispose();
			PerformArgumentAction(a => a.Dispose());

			_listeners?.Dispose();

			if (disposing)
				GC.SuppressFinalize(this);

			_state = ViewState.Disposed;
		}

		protected void CheckDisposed()
		{
			if (this.IsDisposedOrDisposing)
				throw new ObjectDisposedException(ToString());
		}

		[DoNotObfuscate]
		[DoNotPrune]
		public bool IsDisposedOrDisposing
		{
			get { return _state == ViewState.Disposed || _state == ViewState.Disposing; }
		}

		#endregion

		[DoNotObfuscate]
		[DoNotPrune]
		public virtual IViewArgument ArgView1
		{
			get { return null; }
		}

		[DoNotObfuscate]
		[DoNotPrune]
		public virtual IViewArgument ArgView2
		{
			get { return null; }
		}

		/// <summary>
		/// Only ordinals 0 and 1 are valid; a valid ordinal may still return null when the operator
		/// has fewer arguments.
		/// </summary>
		public IViewArgument GetArgView(int ordinal)
		{
			if(ordinal == 0)
				return this.ArgView1;
			if(ordinal == 1)
				return this.ArgView2;
			throw new ArgumentOutOfRangeException();
		}

		internal void PerformArgumentAction(Action<IViewArgument> action)
		{
			if(this.ArgView1 != null)
				action(this.ArgView1);
			if(this.ArgView2 != null)
				action(this.ArgView2);
		}

		internal bool AnyOfArguments(Predicate<IViewArgument> predicate)
		{
			return AnyOfArguments(predicate, isPredicatePure: true);
		}

		/// <summary>
		/// With isPredicatePure false, the predicate also runs on ArgView2 after ArgView1 already
		/// matched, so side effects reach both arguments; the result stays true either way.
		/// </summary>
		internal bool AnyOfArguments(Predicate<IViewArgument> predicate, bool isPredicatePure)
		{
			if(this.ArgView1 != null && predicate(this.ArgView1))
			{
				if(!isPredicatePure && this.ArgView2 != null)
					predicate(this.ArgView2);

				return true;
			}
			// Reached when ArgView1 is missing or did not match, so ArgView2 alone decides.
			return this.ArgView2 != null && predicate(this.ArgView2);
		}

		internal void ResetSourceLogs()
		{
			this.PerformArgumentAction(arg => arg.ResetChangePointer());
		}

		public bool SourceLogsHasChanges
		{
			get { return AnyOfArguments(arg => arg.LogHasChanges); }
		}

		#region Descriptors

		public virtual PropertyDescriptor DefaultPublicProperty { get { return null; } }

		public IArgRefPreservation ArgPreservation
		{
			// The result info object doubles as the argument reference preservation description.
			get { return this.ResultInfo; }
		}

		public PropertyDescriptorCollection ItemProperties
		{
			get
			{
				if (_itemProperties == null)
					_itemProperties = CreateItemPropertyCollection();

				return _itemProperties;
			}
		}
		PropertyDescriptorCollection _itemProperties;
		protected abstract PropertyDescriptorCollection CreateItemPropertyCollection();

		public ViewRowPropertyDescriptorCollection Properties
		{
			get
			{
				if (_properties == null)
					_properties = CreateRowPropertyCollection();

				return _properties;
			}
		}
		ViewRowPropertyDescriptorCollection _properties;

		[DoNotObfuscate]
		[DoNotPrune]
		public ViewRowPropertyDescriptorCollection PublicProperties
		{
			get
			{
				if (_publicProperties == null)
					_publicProperties = new ViewRowPropertyDescriptorCollection(Properties.PublicOnly().Cast<ViewRowPropertyDescriptor>().ToArray());

				return _publicProperties;
			}
		}
		ViewRowPropertyDescriptorCollection _publicProperties;

		protected abstract ViewRowPropertyDescriptorCollection CreateRowPropertyCollection();

		#endregion

		#region Nested collections
		public virtual IEnumerable<PropertyDescriptor> GetPropertiesOfNestedCollections()
		{
			return null;
		}
		public IEnumerable<PropertyDescriptor> GetPropertiesOfNestedCollections(PropertyPath prop)
		{
			// A view row property is mapped to its underlying item property before delegating, so
			// subclasses only ever see item-level paths.
			IViewRowProperty itemRowProp = prop.AsProperty() as IViewRowProperty;
			if (itemRowProp != null)
				prop = PropertyPath.From(itemRowProp.ItemProperty);

			return GetPropertiesOfNestedCollectionCore(prop);
		}
		protected virtual IEnumerable<PropertyDescriptor> GetPropertiesOfNestedCollectionCore(PropertyPath itemProperty)
		{
			return null;
		}
		#endregion

		#region ItemOrdinals

		public virtual bool SupportsItemOrdinals
		{
			// Only list-shaped views support ordinals unless a subclass overrides this.
			get { return Type == ViewType.List; }
		}

		internal bool _provideItemOrdinals;

		public virtual void EnableItemOrdinals()
		{
			if (!SupportsItemOrdinals)
				throw new NotSupportedException();

			_provideItemOrdinals = true;
		}
		#endregion

		#region Order

		public virtual ViewOrder Order { get { return ViewOrder.NotPreserved; } }

		public virtual ViewOrder OrderForNewOperators { get { return this.Order; } }

		#endregion

		#region MaintenanceMode

		public virtual ViewMaintenanceMode MaintenanceMode
		{
			get { return _maintenanceMode; }
			set { this.SetMaintenanceMode(value); }
		}
		private ViewMaintenanceMode _maintenanceMode;

		private ListenerTracker _listeners;
		private IDisposable _argListenerDependency = Disposable.Empty;
		internal ListenerTracker Listeners
		{
			// Synchronized, so concurrent first reads create one tracker and one dependency pair.
			[MethodImpl(MethodImplOptions.Synchronized)]
			get
			{
				if(_listeners == null)
				{
					var listenerAndDependency = this.CreateListenerTracker();
					_listeners = listenerAndDependency.Item1;
					_argListenerDependency = listenerAndDependency.Item2;
					// Any change in listener presence can flip the deferred state, so it is
					// recomputed here.
					_listeners.HasListenersChanged += (a, b) => this.UpdateDeferredMaintenance();
					_listeners.HasListenersBecomingTrue += (a, b) =>
					{
						// Gaining a first listener is refused while the mode is Deferred, because
						// a listened view must not stay deferred.
						if(_maintenanceMode == ViewMaintenanceMode.Deferred)
							throw new InvalidOperationException(EMLiveViews.View_AddingListenerToDeferredView.InvariantFormat(this));
					};
				}

				return _listeners;
			}
		}

		internal bool HasListeners
		{
			// Reads the field directly so that checking for listeners never creates the tracker.
			get { return _listeners != null && _listeners.HasListeners; }
		}

		/// <summary>
		/// Each argument's tracker registers a dependency on the new tracker; ArgView2 is only
		/// considered when ArgView1 exists, and both dependencies are combined into one disposable.
		/// </summary>
		protected virtual Tuple<ListenerTracker, IDisposable> CreateListenerTracker()
		{
			ListenerTracker tracker = new ListenerTracker();
			IDisposable listenerDependency = Disposable.Empty;
			if(this.ArgView1 != null)
			{
				listenerDependency = this.ArgView1.View.Listeners.AddDependency(tracker);
				if(this.ArgView2 != null)
					listenerDependency = Disposable.Concat(listenerDependency, this.ArgView2.View.Listeners.AddDependency(tracker));
			}
			return Tuple.Create(tracker, listenerDependency);
		}

		public void IncreaseListenerCount(Delegate handler)
		{
			if(handler != null)
			{
				// Each delegate in the invocation list counts separately, so a multicast handler
				// with three targets adds three listeners.
				this.Listeners.AddRange(handler.GetInvocationList());
			}
		}

		public void DecreaseListenerCount(Delegate handler)
		{
			if(handler != null)
			{
				this.Listeners.RemoveRange(handler.GetInvocationList(), false);
			}
		}

		/// <summary>
		/// A listener entry that stands for Immediate mode, keeping the view counted as listened
		/// while that mode is set.
		/// </summary>
		ListenerHandle ImmediateModeListenerHandle
		{
			get
			{
				if (_immediateModeListenerHandle == null)
					_immediateModeListenerHandle = new ListenerHandle(EMLiveViews.ListenerHandle_ImmedaiteModeHandle);

				return _immediateModeListenerHandle;
			}
		}
		ListenerHandle _immediateModeListenerHandle;

		/// <summary>
		/// Counts open DeferMaintenance scopes; any value above zero forces deferred maintenance.
		/// </summary>
		private int _deferMaintenance;
		private WeakCollection<EventHandler> _deferredMaintenanceChanged;

		internal void SetMaintenanceMode(ViewMaintenanceMode value)
		{
			if (_maintenanceMode == value)
				return;

			if(value == ViewMaintenanceMode.Deferred)
			{
				// When leaving Immediate mode, the view's own Immediate handle is discounted, so
				// only other listeners block the switch to Deferred.
				bool hasListenersOtherThanNotification = _maintenanceMode == ViewMaintenanceMode.Immediate ?
					this.Listeners.WouldHaveListenersWithout(ImmediateModeListenerHandle) :
					this.Listeners.HasListeners;

				if(hasListenersOtherThanNotification)
					throw new InvalidOperationException(EMLiveViews.View_HasListeners.InvariantFormat(this));
			}

			var oldValue = _maintenanceMode;
			// The mode is stored before the handle is added, so the Deferred check in the listener
			// event sees the new mode and does not throw.
			_maintenanceMode = value;

			try
			{
				if(value == ViewMaintenanceMode.Immediate)
					this.Listeners.Add(this.ImmediateModeListenerHandle);
				else if(oldValue == ViewMaintenanceMode.Immediate)
					this.Listeners.Remove(this.ImmediateModeListenerHandle);
			}
			catch
			{
				// If adding or removing the handle fails, the old mode is restored so mode and
				// listeners stay consistent.
				_maintenanceMode = oldValue;
				throw;
			}

			this.UpdateDeferredMaintenance();
		}

		internal void UpdateDeferredMaintenance()
		{
			bool oldValue = this.DeferredMaintenance;

			bool newValue;
			// An open DeferMaintenance scope wins over every mode.
			if(_deferMaintenance > 0)
				newValue = true;
			else
			{
				switch(_maintenanceMode)
				{
					// For any mode value not listed here the method returns and leaves the flag
					// unchanged.
					default:
						return;
					case ViewMaintenanceMode.Default:
						// In Default mode the view defers exactly when nobody listens.
						newValue = !this.HasListeners;
						break;
					case ViewMaintenanceMode.Deferred:
						newValue = true;
						break;
					case ViewMaintenanceMode.Immediate:
						newValue = false;
						break;
				}

				// A deferred argument makes this view deferred as well, because it cannot be
				// current while its source is not.
				if(!newValue)
				{
					// optimize: don't waste time checking arguments if newValue was already calculated as true
					if(AnyOfArguments(a => a.View.DeferredMaintenance))
						newValue = true;
				}
			}

			if(oldValue == newValue)
				return;

			// Disposing views, or views whose arguments are disposing, keep their current flag and
			// skip maintenance.
			if(this.IsDisposedOrDisposing || AnyOfArguments(a => a.View.IsDisposedOrDisposing))
				return;

			// When leaving the deferred state, pending changes are applied before the flag
			// changes. For example, with Immediate mode one scope ends, the counter drops from 1
			// to 0, newValue becomes false, Maintain runs, and then the flag is cleared.
			if(oldValue)
				this.Maintain();

			_deferredMaintenance = newValue;
			OnDeferredMaintenanceChanged();
		}

		public virtual IDisposable DeferMaintenance()
		{
			// Scopes nest: two open scopes give a counter of 2, and maintenance stays deferred
			// until both are disposed.
			_deferMaintenance++;
			UpdateDeferredMaintenance();

			return Disposable.Create(() =>
				{
					_deferMaintenance--;
					UpdateDeferredMaintenance();
				});
		}

		public event EventHandler DeferredMaintenanceChanged
		{
			add
			{
				// Handlers are kept in a WeakCollection created on the first subscription.
				if(_deferredMaintenanceChanged == null)
					_deferredMaintenanceChanged = new WeakCollection<EventHandler>();

				_deferredMaintenanceChanged.Add(value);
			}
			remove
			{
				if(_deferredMaintenanceChanged != null)
					_deferredMaintenanceChanged.Remove(value);
			}
		}

		protected virtual void OnDeferredMaintenanceChanged()
		{
			// No collection means no handler was ever added, so nothing is raised.
			if(_deferredMaintenanceChanged != null)
				foreach(var handler in _deferredMaintenanceChanged)
					handler.Invoke(this, EventArgs.Empty);
		}

		#endregion

		#region Query Operator Optimization

		// fields merged from Operator class
		bool IOperator.IsOptimized { get; set; }
		bool IOperator.OrderIsRemoved { get; set; }

		// interface implementations
		ISelection IOperatorFactory.Where(System.Linq.Expressions.LambdaExpression predicate, OperatorOrder order)
		{
			throw new NotImplementedException();
		}

		IOrdering IOperatorFactory.OrderBy(IList<IKeyComponent> keys)
		{
			throw new NotImplementedException();
		}

		IKeyComponent IOperatorFactory.CreateOrderingKey(System.Linq.Expressions.LambdaExpression keySelector, LiveLinq.Order order)
		{
			throw new NotImplementedException();
		}

		public abstract OperatorType OpType { get; }
		#endregion

		#region Xml

		internal virtual System.Xml.Linq.XElement ToXml()
		{
			return LiveLinqExtensions.ToXml(this);
		}

		#endregion

		#region Preconditions

		internal virtual void ValidateAnyway(bool suppressItemValidation)
		{
		}

		[System.Diagnostics.Conditional("DEBUG")]
		internal void Validate()
		{
			ValidateAnyway(false);
		}

		/// <summary>
		/// A new view starts as NotInitialized, the enum's default value.
		/// </summary>
		internal enum ViewState
		{
			NotInitialized,
			Initialized,
			Built,
			Disposing,
			Disposed
		}

		#endregion

		#region Export

		public void Init(UpdaterProperty[] properties)
		{
			InitUpdaterProperties(properties);
		}

		public virtual void InitUpdaterProperties(UpdaterProperty[] properties)
		{
			foreach (UpdaterProperty prop in properties)
			{
				// Properties that the view does not store, or whose descriptor is read-only,
				// cannot be updated through this view.
				if (!prop.IsViewStored || prop.Descriptor.IsReadOnly)
					prop.MakeNotUpdatable();
			}
		}

		protected static void MakeNonUpdatable(UpdaterProperty[] properties)
		{
			foreach (UpdaterProperty prop in properties)
				prop.MakeNotUpdatable();
		}

		#endregion

		#region Update & Transaction Scope

		// Don't place together with Operator, because of WAY too many source usages of view.Operator.
		// Most of them unintentionally passes an old view, causing wrong updates
		internal virtual ViewImpl UpdateTarget { get { return null; } }

		/// <summary>
		/// Yields this view first, then each UpdateTarget in turn until one returns null.
		/// </summary>
		internal IEnumerable<ViewImpl> AllUpdateTargets()
		{
			ViewImpl view = this;
			while (view != null)
			{
				yield return view;
				view = view.UpdateTarget;
			}
		}

		protected Action<ViewRow> _addNewHandler;

		internal bool IsAddingNew
		{
			get { return _addNewHandler != null; }
		}

		public virtual bool CanAddNew
		{
			// Recurses down the update chain; a view with no UpdateTarget cannot add rows unless
			// it overrides this.
			get { return this.UpdateTarget != null && this.UpdateTarget.CanAddNew; }
		}

		public ViewRow AddNew()
		{
			ViewRow newRow = null;
			ViewRow.NewState newState = null;

			// flush queued tasks to invalidate unmaintained data 
			Trampoline.Current.ExecutePostedTasks();

			Trampoline.Current.EnsureRunning(() =>
				{
					PrepareForAddNew();
					ItemAddingOutput a = new ItemAddingOutput();
					newRow = AddNewTakePrimary(a);

					// complete setup
					newState = new ViewRow.NewState(newRow, a.Commit, a.Cancel);
					// The new state carries the Commit and Cancel actions gathered while the row
					// was added.
					newRow.Transition(newState);

					// Pins are released only after the transition, since they keep the referenced
					// rows alive until then.
					foreach(IDisposable pin in a.Pins)
						pin.Dispose(); // don't remove, because in transition RowLifetimeHandle was used to keep referenced rows alive
				});

			// some changes maintain changes to other rows in maintenance mode (ignoring the pins)
			Maintain();

			return newRow;
		}

		internal virtual void PrepareForAddNew()
		{
			if(this.UpdateTarget != null)
				this.UpdateTarget.PrepareForAddNew();
		}

		internal ViewRow AddNewTakePrimary(ItemAddingOutput output)
		{
			ViewRow[] newRows = this.AddNewOpInternal(output);

			// SingleOrDefault throws if more than one row is the pending primary; First throws if
			// no row was added.
			return newRows.SingleOrDefault(r => r.IsPendingPrimaryNew) ?? newRows.First();
		}

		internal virtual ViewRow[] AddNewOpInternal(ItemAddingOutput output)
		{
			// A set _addNewHandler means an add is already running on this view, so a nested add
			// here is refused.
			if(!CanAddNew || _addNewHandler != null)
				throw new InvalidOperationException();

			// Get rid of pending updates!
			Action maintainPendingUpdates = () =>
				{
					// Repeats until no posted tasks remain, because running them may post more
					// work after maintenance.
					do
					{
						this.Maintain();
					} while(Trampoline.Current.ExecutePostedTasks()); // (AddNew must return unmaintained row, and transaction may post something after maintenance)
				};
			maintainPendingUpdates();

			var addedRows = new List<ViewRow>();
			// Each row passed to this handler during the add is pinned and recorded, and its pin
			// goes to the output.
			_addNewHandler = row =>
				{
					output.Pins.Add(row.Pin());
					addedRows.Add(row);
				};
			try
			{
				using(TransactionScope())
				{
					AddNewCore(output);
				}

				// Get rid of pending updates!
				maintainPendingUpdates();

				// When no added row is itself the pending primary, the first row whose update
				// target row is pending primary is promoted.
				ViewRow pendingPrimaryRow = addedRows.SingleOrDefault(r => r.IsPendingPrimaryNew);
				if(pendingPrimaryRow == null)
				{
					pendingPrimaryRow = addedRows.FirstOrDefault(r => r.GetUpdateTarget().IsPendingPrimaryNew);
					if(pendingPrimaryRow != null)
						pendingPrimaryRow.MarkAsPendingPrimaryRow();
				}

				// The Commit and Cancel actions are wrapped with this view's transaction.
				if(_transaction != null)
					output.AddTransaction(_transaction);
			}
			finally
			{
				// Cleared on every path, so a failed add does not leave the view locked in the
				// adding state.
				_addNewHandler = null;
			}

			// Rows that ended up detached are dropped from the result.
			addedRows.RemoveAll(r => r.RowStateInternal == ViewRowState.Detached); // Result<T> is not in NEW-State but OpenReadTransaction leads to a detached row

			return addedRows.ToArray();
		}

		/// <summary>
		/// By default the add is forwarded to the next view down the update chain, and each level
		/// records its own rows.
		/// </summary>
		protected virtual void AddNewCore(ItemAddingOutput output)
		{
			this.UpdateTarget.AddNewOpInternal(output);
		}

		public virtual bool CanDelete { get { return this.UpdateTarget != null && this.UpdateTarget.CanDelete; } }

		internal virtual void UseItemFactory(IItemFactoryProvider provider)
		{
			PerformArgumentAction(a => a.View.UseItemFactory(provider));
		}

		public bool CanEdit
		{
			get { return this.PublicProperties.Any(p => !p.IsReadOnly); }
		}

		public virtual void Delete(ViewRow row)
		{
			// A view that creates its own rows first maps the row to the matching row of its
			// update target.
			if (ProducesNewRows)
				row = row.GetUpdateTarget();

			using (this.TransactionScope())
			{
				this.UpdateTarget.Delete(row);
			}
		}

		[DoNotObfuscate]
		[DoNotPrune]
		public virtual bool CanClear
		{
			get { return UpdateTarget != null && UpdateTarget.CanClear; }
		}

		[DoNotObfuscate]
		public virtual void Clear()
		{
			UpdateTarget.Clear();
		}

		internal virtual void OnRowUnpinning(ViewRow row)
		{
		}

		// Transactions

		public virtual ITransaction Transaction
		{
			get
			{
				// Views that produce their own rows own their transaction; other views forward to
				// the update target.
				if (ProducesNewRows)
					return _transaction;
				else
					return UpdateTarget.Transaction;
			}
		}

		public virtual void SetTransaction(ITransaction value, bool allowPropertyPaths)
		{
			if (Transaction == value)
				return;

			if (ProducesNewRows)
			{
				// Rows that are not enhanced cannot take part in a transaction.
				if (!ItemsAreEnhanced)
					throw new InvalidOperationException(EMLiveViews.Transaction_ItemsAreNotEnhanced);

				if (!allowPropertyPaths)
				{
					// Unless property paths are allowed, any property whose type has a writable
					// member, apart from the enhancement helper, is rejected.
					foreach (ViewRowPropertyDescriptor prop in Properties)
						if (prop.PropertyType != typeof(ViewItemEnhancementHelper))
							if ((from p in prop.PropertyType.GetProperties() where p.CanWrite select p).Any())
								throw new InvalidOperationException(EMLiveViews.View_TransactionWithComplexProperties.InvariantFormat(prop.PropertyType));
				}

				this._transaction = value;
			}
			else
				this.UpdateTarget.SetTransaction(value, allowPropertyPaths);
		}

		internal IDisposable TransactionScope()
		{
			// Only this view's own transaction is used; with none, the scope is a no-op
			// disposable.
			if (_transaction == null)
				return Disposable.Empty;
			else
				return _transaction.Scope();
		}

		internal ITransaction _transaction;

		// combined transaction for opTree (don't call TransactionScope more than once!)
		internal ITransaction CreateOpTreeTransaction()
		{
			// Collects the transactions set along the whole update chain and combines them into
			// one scope.
			var result = AllUpdateTargets().Where(v => v._transaction != null).Select(v => v._transaction);
			return result.CombineScope();
		}

		#endregion

		#region Item type

		[DoNotObfuscate]
		[DoNotPrune]
		public abstract Type ItemType { get; }

		#endregion

		#region Type

		public abstract ViewType Type { get; }

		#endregion

		#region ItemsAreEnhanced

		public abstract bool ItemsAreEnhanced { get; }

		#endregion

		public abstract bool Contains(ViewRow row);

		public abstract LiveViews.Transformation.IViewResultInfo ResultInfo { get; }

		internal static readonly object _singletonAttachedObjectKey = new object();

		[DoNotObfuscateType]
		[DoNotPrune]
		internal class ItemAddingOutput
		{
			public Action Cancel;
			public Action Commit;
			public readonly List<IDisposable> Pins = new List<IDisposable>();

			internal void AddTransaction(ITransaction transaction)
			{
				Cancel = TransactionUtil.Wrap(Cancel, transaction);
				Commit = TransactionUtil.Wrap(Commit, transaction);
			}
		}
	}
}
