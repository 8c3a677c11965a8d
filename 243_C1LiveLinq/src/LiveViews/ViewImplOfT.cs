/*
 * Typed live views build their rows on demand, keep them in step with their argument views, and
 * report every row change to listeners. EnsureInitialized first initializes and builds the
 * argument views and starts listening to them. On a build request it rebuilds the operator through
 * RebuildCore and marks the view Built. Maintain later replays source logs through
 * MaintainFromLogs under a lock. Every change funnels through OnChanged, which records it in Log,
 * triggers ChangeEvents and updates the item listener. The view is also exposed as a read-only
 * IList of rows, and ValidateAnyway can check its content against AsQuery.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using C1.LiveLinq.Listeners;
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.Metadata;
using C1.LiveLinq.Optimization.LogicalOperators;
using C1.LiveLinq.Threading;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.LiveViews {
  [DebuggerTypeProxy(typeof(SequenceDebugView))]
  [SmartAssembly.Attributes.DoNotObfuscateType]
  internal abstract class ViewImpl<T> : ViewImpl, IValidatable, IOperator, IOperatorFactory, IList<ViewRow<T>>, ICollection<ViewRow<T>> {

    private ViewFrontEnd<T> _frontEnd;
    private IEnumerable<T> _query;
    /// <summary>
    /// Set while EnsureInitialized runs, so a reentrant EnsureInitialized or Maintain call during
    /// initialization returns false instead of recursing.
    /// </summary>
    private bool _building;
    /// <summary>
    /// Created only when the view has a Transformation; it watches property changes of result items
    /// and feeds them to OnItemChanged as row Modify notifications.
    /// </summary>
    private ViewItemListener<T> _itemListener;

    /// <summary>
    /// Every change passed to OnChanged is triggered here, before any row-level property
    /// notification is raised.
    /// </summary>
    public WeakChangeEvent<RowChange<T>> ChangeEvents;

    protected ViewImpl(bool isUpdateTarget)
      : base(isUpdateTarget) {
      ChangeEvents = new WeakChangeEvent<RowChange<T>>(this);
    }

    #region Creation
    public IEnumerable<T> AsQuery() {
      // Built on first call and cached, so later calls return the same query instance.
      if (_query == null) {
        _query = CreateQuery();
      }
      return _query;
    }

    public IEnumerable<T> AsItems() {
      // Enumerating rows goes through GetEnumerator, so this also initializes and builds the view.
      return this.Select(r => r.Item);
    }

    internal ViewImpl<T> Clone() {
      return Clone(IsUpdateTarget);
    }

    internal virtual ViewImpl<T2> Clone<T2>(LambdaExpression resultSelector) {
      // The base always throws; only views that support a result selector override it.
      throw new NotSupportedException(EMLiveViews.View_NoResultSelector);
    }

    protected abstract IEnumerable<T> CreateQuery();
    internal abstract ViewImpl<T> Clone(bool isUpdateTarget);

    public ViewRow<T>[] ToArray() {
      // Count is checked first so an empty view returns the shared empty array without
      // enumerating.
      if (Count == 0) {
        return EmptyArray<ViewRow<T>>.Instance;
      }
      return Enumerable.ToArray<ViewRow<T>>(this);
    }

    internal virtual ViewImpl<T> DestroyOrder() {
      return this;
    }

    // transformation might not be set yet at construction, so this is a virtual property
    public virtual C1.LiveLinq.LiveViews.Transformation.Transformation<T> Transformation {
      get { return null; }
    }

    public override bool ItemsAreEnhanced {
      // Items count as enhanced only when a transformation exists and reports an extended type.
      get { return Transformation != null && Transformation.GetExtendedType() != null; }
    }

    public override C1.LiveLinq.LiveViews.Transformation.IViewResultInfo ResultInfo {
      get {
        // A view that produces new rows describes its own results; otherwise the info comes from
        // the first argument view, which may defer further down the chain, or is null when there
        // is no first argument.
        if (ProducesNewRows) {
          return Transformation;
        } else if (ArgView1 != null) {
          return ArgView1.View.ResultInfo;
        } else {
          return null;
        }
      }
    }

    internal override bool ProducesNewRows {
      get { return Transformation != null; }
    }

    internal override bool OpTreeReshapesItems {
      get { return Transformation != null || base.OpTreeReshapesItems; }
    }
    #endregion
    #region Row identity

    /// <summary>
    /// Rows can only be shared between views of the same item type, so a view of any other type
    /// answers false.
    /// </summary>
    internal sealed override bool HasRowsOf(ViewImpl view) {
      var uview = view as ViewImpl<T>;
      if (uview == null) return false;
      return HasRowsOf(uview);
    }

    internal bool HasRowsOf(ViewImpl<T> view) {
      // A view always has its own rows; other cases go to HasRowsOfCore, which answers false
      // unless overridden.
      if (view == this) return true;
      return HasRowsOfCore(view);
    }

    protected virtual bool HasRowsOfCore(ViewImpl<T> view) {
      return false;
    }
   
    #endregion
    #region Frontends

    internal ViewFrontEnd<T> FrontEnd {
      get {
        // Created on first access and then reused.
        if (_frontEnd == null) {
          _frontEnd = CreateFrontEnd();
        }
        return _frontEnd;
      }
    }

    protected virtual ViewFrontEnd<T> CreateFrontEnd() {
      return new ViewFrontEnd<T>(this);
    }
    internal sealed override View CreateWrapperUntyped() { return CreateWrapper(); }

    [DoNotObfuscate]
    internal virtual View<T> CreateWrapper() {
      return new View<T>(this);
    }

    [DoNotObfuscate, DoNotPrune]
    internal new View<T> Wrapper {
      get { return (View<T>)base.Wrapper; }
    }

    #endregion
    #region Metadata

    public override Type ItemType {
      get { return typeof(T); }
    }

    protected override PropertyDescriptorCollection CreateItemPropertyCollection() {
      // Without a transformation the items are plain T objects, so their properties come from the
      // type; otherwise the transformation describes the reshaped items.
      if (Transformation == null) {
        return TypeInfo.GetProperties<T>();
      }
      return Transformation.CreateItemProperties();
    }

    protected override ViewRowPropertyDescriptorCollection CreateRowPropertyCollection() {
      return CreatePropertyCollection(ItemProperties);
    }

    protected ViewRowPropertyDescriptorCollection CreatePropertyCollection(PropertyDescriptorCollection itemProperties) {
      // An item type with no properties yields the shared empty collection and skips updater
      // setup.
      if (itemProperties.Count == 0) {
        return ViewRowPropertyDescriptorCollection.Empty;
      }
      
      // Each item property becomes an UpdaterProperty over its one-step path, and
      // InitUpdaterProperties runs on them before the row properties are built.
      var updaterProps = ItemProperties.Cast<PropertyDescriptor>().Select(p => new UpdaterProperty(PropertyPath.From(p))).ToArray();
      InitUpdaterProperties(updaterProps);
      return itemProperties.CreateRowProperties(updaterProps);
    }

    protected override IEnumerable<PropertyDescriptor> GetPropertiesOfNestedCollectionCore(PropertyPath itemProperty) {
      if (itemProperty != null) {
        // Maps a parameter ordinal to an argument view: 0 gives the first argument, 1 the second,
        // anything else null.
        var getArgView = new Func<int, IViewArgument>(x => x switch { 1 => ArgView2, 0 => ArgView1, _ => null });
        // When the transformation is a property chain over one parameter, the nested path is the
        // chain path followed by the requested property, resolved on that argument view; e.g.
        // chain Customer and request Orders give Customer.Orders.
        if (this.Transformation.IsPropertyChain) { 
          var arg = getArgView(this.Transformation.AsPropertyChain.ParamOrdinal);
          if (arg != null) {
            return arg.View.GetPropertiesOfNestedCollections(this.Transformation.AsPropertyChain.Path.AddLast(itemProperty));
          }
        } else {
          // Otherwise the binding of the requested property tells which parameter and source
          // property feed it; a DependParamOrdinal of -1 falls through to the base lookup.
          PropertyBinding propertyBinding = (PropertyBinding) this.Transformation.GetBindingOf(itemProperty);
          if (propertyBinding != null && propertyBinding.DependParamOrdinal != -1) {
            if (propertyBinding.SourceProperty != null || (propertyBinding.DoesTargetPropertyReturnSourceItem())) {
              var sourceProp = propertyBinding.SourceProperty ?? PropertyPath.Empty;
              if (sourceProp.Length > 0) {
                // check for visible Rows collection
                if (typeof(View).IsAssignableFrom(sourceProp.Last.ComponentType) && sourceProp.Last.Name == "Rows") {
                  // Dropping the trailing Rows step makes the path end at the nested view itself.
                  sourceProp = sourceProp.RemoveLast();
                }
              }
              var arg = getArgView(propertyBinding.DependParamOrdinal);
              // When the request goes deeper than the binding target, the extra tail is appended
              // to the source path; e.g. target Info, request Info.Orders and source Customer give
              // Customer.Orders.
              if (itemProperty.Length > propertyBinding.TargetProperty.Length) {
                var cutProp = itemProperty.RemoveFirst(propertyBinding.TargetProperty.Length);
                sourceProp = sourceProp.AddLast(cutProp);
              }
              if (sourceProp.Length != 0) {
                return arg.View.GetPropertiesOfNestedCollections(sourceProp);
              }
              // else we're resolving a property binding of a view that returns the source item as-is
              return GetPropertiesOfParameterNestedCollection(propertyBinding.DependParamOrdinal);
            }
          }
        }
      }
      // A null property, a missing binding or a binding independent of any parameter falls back to
      // the base lookup.
      return base.GetPropertiesOfNestedCollectionCore(itemProperty);
    }

    protected virtual IEnumerable<PropertyDescriptor> GetPropertiesOfParameterNestedCollection(int paramOrdinal) {
      if (paramOrdinal == -1) return null;
      // Ordinal 0 selects the first argument; any other non-negative ordinal selects the second.
      return (paramOrdinal == 0 ? ArgView1 : ArgView2).View.GetPropertiesOfNestedCollections();
    }
    #endregion
    #region Maintenance

    internal virtual ChangeLog<T> Log { get; private set; }

    /// <summary>
    /// Serializes Maintain calls so only one maintenance pass runs on this view at a time.
    /// </summary>
    internal readonly object _maintenanceLock = new object();

    public override long TimeLastMaintained { get; set; }
    public long TimeLastChanged { get; protected set; }

    public override bool DeferredMaintenance {
      get {
        return _deferredMaintenance;
      }
    }

    internal abstract bool MaintainFromLogs();

    public override bool Maintain(bool force = false) {
      // Maintenance is refused while the view is being built or after disposal, so a change raised
      // during building cannot recurse into maintenance.
      if (_building || IsDisposedOrDisposing) {
        return false;
      }
      lock (_maintenanceLock) {
        // Unless forced, only a deferred view whose source logs hold changes goes on to maintain.
        if (!force && (!DeferredMaintenance || !SourceLogsHasChanges)) {
          Trace.WriteLineIf(Tracing, "Skipping maintenance");
          return false;
        }
        // A view not yet initialized is fully built here, which already reflects its sources, so
        // true is returned without replaying logs.
        if (EnsureInitialized(true)) { // this triggers Maintenance of sources
          return true;
        }
        // we've been initialized, ensure the maintenance is done:
        return Trampoline.Current.EnsureRunning(
          delegate {
            // The log replay runs through Trampoline.Current.EnsureRunning, and the maintenance
            // time is stamped after it.
            var result = MaintainFromLogs();
            this.TimeLastMaintained = Time.Current;
            return result;
          }
        );
      }
    }

    #endregion
    #region Initialization

    /// <summary>
    /// Derived views that are complete after Initialize return true so EnsureInitialized skips the
    /// rebuild.
    /// </summary>
    protected virtual bool IsBuiltAfterInitialization {
      get {
        return false;
      }
    }

    public bool EnsureInitialized() {
      return EnsureInitialized(false);
    }

    public override bool EnsureInitialized(bool build) {
      Assert.IsValidEnum(_state);
      // Returns false without work once built, during a reentrant call, or after disposal;
      // otherwise it returns true only when this call ran Initialize.
      if (IsDisposedOrDisposing || _state == ViewState.Built || _building) {
        return false;
      }
      _building = true;
      try {
        var alreadyInitialized = _state == ViewState.Initialized;
        if (!alreadyInitialized) {      
          Initialize();                 
          _state = IsBuiltAfterInitialization ? ViewState.Built : ViewState.Initialized;
        }
        if (build) {
          // With build requested, an Initialized view is rebuilt from its sources, then the item
          // listener is reset so it watches exactly the rows the rebuild produced.
          if (_state != ViewState.Built) {
            InternalRebuildOperator();
            if (_itemListener != null) {
              _itemListener.Maintain(RowChange<T>.Reset);  // to ensure initial content is in sync
            }
            _state = ViewState.Built;
          }
        }
        if (_state == ViewState.Built && _wrapper != null) { // notify against early errors
          _wrapper.OnViewInitialized();  
        }
        return !alreadyInitialized;
      }
      finally {
        // Cleared in finally so an exception in Initialize or the rebuild does not leave the view
        // refusing all later initialization and maintenance.
        _building = false;
      }
    }
   
    protected virtual void Initialize() {
      // Arguments are initialized and built first, so the property requests and listening below
      // attach to ready sources.
      PerformArgumentAction(arg => arg.View.EnsureInitialized(true));
      if (Transformation != null) {
        // The listener watches the items of this view's rows; its Changed event turns a property
        // change into row Modify notifications.
        _itemListener = new ViewItemListener<T>(this.Select(x => x.Item), CreateResulItemListener());  
        _itemListener.Changed += OnItemChanged;
      }
      // Each property path read by the view's expressions is registered with its argument view, so
      // changes to those properties get reported.
      foreach (var usedProp in this.GetUsedPropertyPaths()) {
        GetArgView(usedProp.Key).RequestChangeNotificationsFor(usedProp.Value);
      }
      // The log exists before listening starts, so OnChanged can record any change that arrives
      // from an argument.
      this.Log = new ChangeLog<T>();
      PerformArgumentAction(arg => arg.StartListening());
    }

    public override void Rebuild() {
      // If this call ran initialization, the build already happened and the second rebuild is
      // skipped.
      if (EnsureInitialized(true)) { // might be needed in case of errors (when Delay was preset)
        return;
      }
      // Views producing their own rows detach the old rows before the rebuild replaces them.
      if (MarkRowsAsDetachedBeforeRebuild) {
        MarkRowsAsDetached();
      }
      InternalRebuildOperator();
      // A null row with Reset tells listeners to reload the whole content.
      OnChanged(null, RowChangeType.Reset);
    }

    public bool MaintainSources() {
      // Asks each argument view to maintain itself and combines their results through
      // AnyOfArguments.
      return AnyOfArguments(arg => arg.View.Maintain(), false);
    }

    private void InternalRebuildOperator() {
      // Sources are brought up to date before RebuildCore reads them, and their logs are reset
      // afterwards so changes already reflected in the rebuild are not replayed by
      // MaintainFromLogs.
      MaintainSources();
      RebuildCore();
      ResetSourceLogs();
      TimeLastMaintained = Time.Increment();
    }

    public override void PurgeEmptyGroups() {
    }

    protected abstract void RebuildCore();

    protected virtual IPropertyChangeListener<T> CreateResulItemListener() {
      // Extended items and value-type items get the null listener; any other item type gets the
      // default listener wrapped for deferred mode.
      if (Transformation.GetExtendedType() != null || typeof(T).IsValueType) {
        return PropertyChangeListener<T>.Null;   // mutable value types cannot be watched
      }
      return new WithDeferredModeListener<T>(PropertyChangeListener<T>.CreateDefault());
    }

    private void OnItemChanged(T item) {
      if (IsDisposedOrDisposing) { return; }
      // Pending maintenance runs first so the rows scanned below, and the ordinals reported,
      // reflect current content.
      Maintain();
      var i = 0;
      foreach (ViewRow<T> row in this.AsRowSequence()) {
        // Rows being updated are skipped; every other row holding the changed item is reported as
        // Modify at its enumeration position, e.g. an item in rows 0 and 3 yields two
        // notifications.
        if (row._isUpdating == 0 && row.ItemIs(item)) {
          OnChanged(row, RowChangeType.Modify, i);
        }
        i++;
      }
    }

    protected virtual List<KeyValuePair<int?, LambdaExpression>> GetUsedExpressions() {
      var methods = new List<KeyValuePair<int?, LambdaExpression>>();
      if (Transformation != null) {
        // A null key means the function's own parameters decide which argument each property path
        // belongs to.
        methods.Add(null, Transformation.Function);
      }
      return methods;
    }

    protected virtual IEnumerable<KeyValuePair<int, PropertyPath>> GetUsedPropertyPaths() {
      foreach (var exp in GetUsedExpressions()) {
        foreach (var x in PropertyPath.ExtractAll(exp.Value)) {
          // An explicit key assigns every path of the expression to that argument; a null key
          // takes the index of the lambda parameter the path starts from, e.g. (a, b) => b.Name
          // gives 1.
          var ordinal = exp.Key ?? exp.Value.Parameters.IndexOf(x.Key);
          yield return new KeyValuePair<int, PropertyPath>(ordinal, x.Value);
        }
      }
    }  
    #endregion
    #region Change Notification

    protected bool RaiseRowPropertyChangeEvents {
      get {
        return ProducesNewRows;
      } 
    }

    private bool ShouldRaiseRowPropertyChangeEvent(RowChange<T> change) {
      // Row property notifications go out only for Modify and Replace, and only from views that
      // produce their own rows.
      return (change.Type == RowChangeType.Modify || change.Type == RowChangeType.Replace) && RaiseRowPropertyChangeEvents;
    }

    internal virtual void OnChanged(RowChange<T> change) {			
			if (IsDisposedOrDisposing) { return; }
			// Repaired first so the log, the event listeners and the item listener all see the
			// same change.
			RepairChange(ref change);
			if (change.Type == RowChangeType.Remove) {
				// A removed row of a view that creates its own rows is detached before the change
				// is logged and sent.
				if (MarkRemovedRowsDetachedAutomatically) {
					change.Row.TransitionToDetachedState();
				}
			} else if (change.Type == RowChangeType.Add && _addNewHandler != null) {
				// An added row is handed to the add-new handler, when one is set, before the
				// change is logged and sent.
				_addNewHandler(change.Row);
			}


			// The change is logged before it is sent; the item listener is updated last so it
			// starts or stops watching the affected item.
			Log.AddChange(change);
			SendChange(change);
			if (_itemListener != null) {
				_itemListener.Maintain(change);   
			}
      TimeLastChanged = Time.Increment(); // also when just sent a change to event listeners
		}

		protected virtual void SendChange(RowChange<T> change) {
			ChangeEvents.Trigger(change);			
			if (ShouldRaiseRowPropertyChangeEvent(change)) {
				change.Row.OnPropertyChanged(change);
			}
		}
    internal virtual bool KeepsOwnRowCollection {
      get { return true; }
    }

    [Conditional("DEBUG")]
    private void ValidateChange(RowChange<T> change, bool afterChange) {
      Action checkContains = delegate {
      };
      Action<bool> checkValueAt = delegate(bool shouldContain) {
      };
      Action checkItem = delegate {
      };
      switch (change.Type) {
        case RowChangeType.Add:
        if (afterChange) checkContains();
        checkValueAt(afterChange);
        break;
        case RowChangeType.Replace:
        if (KeepsOwnRowCollection && !DeferredMaintenance) checkContains();
        checkValueAt(true);
        checkItem();
        break;
        case RowChangeType.Modify:
        if (KeepsOwnRowCollection && !DeferredMaintenance) checkContains();
        checkValueAt(true);
        break;
        case RowChangeType.Remove:
        if (!afterChange) checkContains();
        checkValueAt(!afterChange);
        checkItem();
        break;
      }
    }

    private void RepairChange(ref RowChange<T> change) {
      // A removed row produced by this view carries its item as additional info, so the item stays
      // with the change after the row is detached.
      if (ProducesNewRows && change.Type == RowChangeType.Remove) {
        change = change.WithAdditionalInfo(change.Row.Item); // required until DeferredExtension is gone (see DeferredWhere)
      }
    }

    internal void OnChanged(IEnumerable<RowChange<T>> es) {
      foreach (var change in es) {
        OnChanged(change);
      }
    }

    internal void OnChanged(ViewRow<T> row, RowChangeType changeType) {
      // An ordinal of -1 means the position is not supplied.
      OnChanged(row, changeType, -1);
    }

    internal void OnChanged(ViewRow<T> row, RowChangeType changeType, int ordinal) {
      OnChanged(RowChange<T>.CreatePerformed(row, changeType, ordinal));
    }

    internal void OnReplaced(ViewRow<T> row, T oldItem) {
      OnReplaced(row, oldItem, -1);
    }

    internal void OnReplaced(ViewRow<T> row, T oldItem, int ordinal) {
      Trace.WriteLineIf(Tracing, "{0} -> {1}", oldItem, row.Item);
      // The old item goes with the Replace change; ViewItemListener stops watching a Replace
      // change's AlternativeItem.
      OnChanged(new RowChange<T>(row, RowChangeType.Replace, ordinal, oldItem));
    }

    internal void OnEdited(ViewRow<T> row, bool itemReplaced, T oldItem, int ordinal = -1) {
      // A replaced item reports Replace with the old item; an edit that kept the same item reports
      // Modify.
      if (itemReplaced) {
        OnReplaced(row, oldItem, ordinal);
      } else {  
        OnChanged(row, RowChangeType.Modify, ordinal);
      }
    }

    protected static RowChange<T> CreateChange(ViewRow<T> row, RowChangeType changeType, int ordinal) {
      return new RowChange<T>(row, changeType, ordinal, null);
    }

    internal bool MarkRemovedRowsDetachedAutomatically {
      get { return ProducesNewRows; }
    }

    internal virtual bool MarkRowsAsDetachedBeforeRebuild {
      get { return ProducesNewRows; }
    }

    internal void MarkRowsAsDetached() {
      foreach (var row in this.ToList()) {  // copy because of detaching
        row.TransitionToDetachedState();
      }
    }
    #endregion
    #region Item Creation

    public virtual Func<T> CreateNewItem {
      get {
        // Null when T has no default factory, so no item creator is offered.
        if (ItemFactory<T>.Default == null) return null;
        return ItemFactory<T>.Default.Create;
      }
    }
    #endregion
    #region Anonymous types

    internal override void CheckAnonymousTypesUsage() {
      // Nothing to check when anonymous types are explicitly allowed, items are already enhanced,
      // or there is no transformation.
      if (View._allowAnonymousType > 0 || ItemsAreEnhanced || Transformation == null) return;
      if (OpType != OperatorType.Grouping && ViewItemEnhancement.AsNewAnonymous(Transformation.Function.Body) != null) {
        var body = Transformation.Function;  // capture
        // The exception is thrown inside a delegate handed to Synced.PostToCurrent, not on this
        // call path.
        Synced.PostToCurrent(delegate {
          throw new InvalidOperationException(StringExtensions.InvariantFormat(EMLiveViews.ViewItemEnhancement_NonDynamicAnonymous, body));
        });
      }
    }
    #endregion    
    #region Content Access (Observable)
    public IEnumerator<ViewRow<T>> GetEnumerator() {
      // Every enumeration first ensures the view is initialized and built, so even an untouched
      // view yields its content.
      EnsureInitialized(true);
      return GetEnumeratorCore();
    }

    System.Collections.IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }

    protected abstract IEnumerator<ViewRow<T>> GetEnumeratorCore();

    public override IEnumerable<ViewRow> AsRowSequence() {
      // Being an iterator, this builds the view on the first MoveNext, not when the method is
      // called.
      using (var e = GetEnumerator()) { 
        while (e.MoveNext()) { yield return e.Current;}
      }
    }

    #region Operators
    void IList<ViewRow<T>>.Insert(int index, ViewRow<T> row) {
      throw new NotSupportedException();
    }

    void ICollection<ViewRow<T>>.Add(ViewRow<T> item) {
      throw new NotSupportedException();
    }

    ViewRow<T> IList<ViewRow<T>>.this[int index] {
      get { return this[index]; }
      set { throw new NotSupportedException(); }
    }

    public virtual ViewRow<T> this[int ordinal] {
      // Derived views must supply indexing; the base throws an error that depends on whether the
      // view is a list.
      get { throw Error.NoImplementation(this.Type == ViewType.List); }
    }

    public override bool Contains(ViewRow row) {
      return Contains(row as ViewRow<T>);
    }

    public bool Contains(ViewRow<T> row) {
      // Linear scan by reference; a row of another type arrives here as null and answers false.
      if (row == null) return false;
      foreach (var r in this) {
        if (r == row) {
          return true;
        }
      }
      return false;
    }

    public bool Contains(T item) {
      // Items are compared with default equality, so an equal item in any row counts.
      var comparer = EqualityComparer<T>.Default;
      foreach (var row in this) {
        if (comparer.Equals(item, row.Item)) {
          return true;
        }
      }
      return false;
    }

    public virtual int IndexOf(ViewRow<T> row) {
      // Only list views support positional lookup; other views return -1.
      if (Type == ViewType.List) {
        for (int i = 0; i < Count; i++) {
          if (row == this[i]) {
            return i;
          }
        }
      }
      return -1;
    }

    public virtual int IndexOf(T item) {
      var comparer = EqualityComparer<T>.Default;
      var i = 0;
      foreach (var row in this) {
        if (comparer.Equals(item, row.Item)) {
          return i;
        }
        i++;
      }
      return -1;
    }

    public bool IsReadOnly {
      // Read-only only when adding, editing and deleting are all disallowed.
      get { return !CanAddNew && !CanEdit && !CanDelete; }
    }

    public void CopyTo(ViewRow<T>[] array, int arrayIndex) {
      // Arguments are checked against Count; rows are then written in enumeration order starting
      // at arrayIndex.
      array.CheckCopyToArgs(arrayIndex, this.Count);
      if (this.Count == 0) {
        return;
      }
      foreach (var row in this) {
        array[arrayIndex++] = row;
      }
    }

    bool ICollection<ViewRow<T>>.Remove(ViewRow<T> row) {
      // A row not in the view returns false without deleting anything.
      if (!Contains(row)) {
        return false;
      }
      row.Delete();
      return true;
    }

    void IList<ViewRow<T>>.RemoveAt(int ordinal) {
      this[ordinal].Delete();
    }

    void ICollection<ViewRow<T>>.Clear() {
      Clear();
    }
    #endregion
    #endregion
    #region Validation
    /// <summary>
    /// for debugging purposes
    /// </summary>
    [DoNotObfuscate]
    void IValidatable.Validate() {
      ValidateAnyway(false);
    }

    protected virtual IEqualityComparer<T> ItemValidationComparer {
      get { return DefaultViewItemComparer<T>.Instance; }
    }

    protected virtual bool SkipValidationFor(ViewRow<T> row) {
      return row.IsPinned;
    }

    protected virtual bool MatchesSkippedValidationRow(ViewRow<T> row, T item) {
      return EqualityComparer<T>.Default.Equals(row.Item, item);
    }

    internal override void ValidateAnyway(bool suppressItemValidation) {
      // Validation first brings the view up to date; a non-deferred view then requires each
      // argument to be non-deferred too.
      Maintain();
      if (!DeferredMaintenance) {
        PerformArgumentAction(a => Ensure.Not(a.View.DeferredMaintenance));
      }
      List<T> expectedItems = null;
      try {
        // Skipped rows, pinned by default, are set aside; each matches at most one expected item,
        // which leaves the expectation, e.g. one pinned row for X drops only the first X.
        var skippedActual = new HashSet<ViewRow<T>>(this.Where(SkipValidationFor));
        var actualItems = this.Where(r => !SkipValidationFor(r)).Select(r => r.Item).ToList();
        expectedItems = this.ExpectedValues.Where(x => {
          var skippedRow = skippedActual.FirstOrDefault(r => MatchesSkippedValidationRow(r, x));
          if (skippedRow == null) {
            return true;
          }
          skippedActual.Remove(skippedRow);
          return false;
        }).ToList();
        ValidateContent(actualItems, expectedItems, suppressItemValidation);
      }
      catch (AssertionException ex) {
        Trace.WriteLine("!!! Error !!! " + ex);
        Trace.WriteLine("OperatorType = {0}, DeferredMaintenance = {1}", this.GetType().Name, this.DeferredMaintenance);
        TraceSources();
        Trace.WriteAll("-------View content", this.Select(r => r.Item));
        if (expectedItems != null) {
          Trace.WriteAll("-------- Expected", expectedItems);
        }
        // Diagnostics are traced and the assertion is rethrown unchanged.
        throw;
      }
      // Also checks that Contains finds every row and, for list views, that IndexOf matches each
      // position.
      foreach (var row in this) {
        Ensure.That(Contains(row), "Error in Contains method");
      }
      if (Type == ViewType.List) {
        for (int i = 0; i < Count; i++) {
          Ensure.AreEqual(i, IndexOf(this[i]));
        }
      }
    }

    internal virtual IEnumerable<T> ExpectedValues {
      // By default the expected content is the query this view mirrors.
      get { return AsQuery(); }
    }

    protected void ValidateContent(IEnumerable<T> actual, List<T> expected, bool suppressItemValidation) {
      var actualList = actual.ToList();
      // Counts must match even when item checks are suppressed; items are compared as sets, and in
      // order only when the view preserves order.
      Ensure.AreEqual(expected.Count, actualList.Count);
      if (!suppressItemValidation) {
        if (!Sequence.SetEquals(actualList, expected, ItemValidationComparer)) {
          Ensure.Fail("Invalid items");
        }
        if (Order == ViewOrder.Preserved) {
          if (!actualList.SequenceEqual(expected, ItemValidationComparer)) {
            Ensure.Fail("Invalid item order");
          }
        }
      }
    }

    internal virtual void TraceSources() {
    }
    #endregion

    private static readonly bool Tracing = Trace.IsEnabledFor(typeof (ViewImpl<>));

    #region Extra  - Debug Support
    bool _inToString;
    
    public sealed override string ToString() {
      // Guards against recursion when ToXml formats this view again; the nested call gets a fixed
      // placeholder.
      if (_inToString) return "viewImpl";
      _inToString = true;
      try {
        return ToXml().ToString();
      }
      finally {
        _inToString = false;
      }
    }
    #endregion
    #region Extra - Row Ordinal Stuff

    internal ViewRow<T> FirstOrDefault() {
      if (Count == 0) return null;
      // List views index directly; other views take the first enumerated row.
      return Type != ViewType.List ? this.ActualFirstOrDefault() : this[0];
    }

    internal bool SameRow(ViewRow<T> row, int ordinal) {
      return SameItem(row.Item, ordinal);
    }

    internal bool SameItem(T item, int ordinal) {
      // An out-of-range ordinal answers false instead of throwing.
      return IsValidOrdinal(ordinal) && EqualityComparer<T>.Default.Equals(item, this[ordinal].Item);
    }

    internal bool IsValidOrdinal(int ordinal) {
      return ordinal >= 0 && ordinal < Count;
    }
    #endregion
    #region Extra - Cloning and Argument extraction

    internal ViewArgument<T> ToArg() {
      return new ViewArgument<T>(this);
    }

    internal UnaryViewArguments<T> MakeUnaryViewArgs() {
      // The argument wraps this view as its source and keeps its update-target flag.
      return new UnaryViewArguments<T> { Source = this.ToArg(), IsUpdateTarget = this.IsUpdateTarget };
    }
    #endregion
  }
}
