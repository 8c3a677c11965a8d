/*
 * Wraps another live view and forwards almost every query, maintenance and editing member to it,
 * so the wrapped view can be swapped while clients keep holding this one object. The Real setter
 * does all the rewiring. It unhooks the old view's change and deferral events, re-raises the new
 * view's row changes through this proxy's own ChangeEvents, and links the listener sets. It also
 * carries any open deferral over to the new view, and raises a Reset when the old view had been
 * initialized. DeferMaintenance keeps a nesting count, so a single deferral of the wrapped view is
 * held while any outer deferral is open. Clone and DestroyOrder wrap a cloned or reordered inner
 * view through the virtual Clone(real) factory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.LiveLinq.AttachedBehavior;
using C1.LiveLinq.DataStructures;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.Optimization.LogicalOperators;
using static C1.LiveLinq.Optimization.OperatorToXml;
using C1.LiveLinq.Utils;
using C1.Util;
using SmartAssembly.Attributes;
using OperatorType = global::C1.LiveLinq.Optimization.LogicalOperators.OperatorType;

#nullable disable

namespace C1.LiveLinq.LiveViews
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Omit]
    internal class ProxyViewImpl<T> : ViewImpl<T>
    {
        [DoNotObfuscate]
        [DoNotPrune]
        protected ViewImpl<T> Real
        {
            get { return _real; }
            
            set
            {
                // Assigning the view already held returns here, so no events are rewired and no
                // Reset is raised.
                if (_real == value) 
                    return;
                var oldReal = _real;
                // The field starts as Disposable.Empty, so this call needs no null check on the
                // first assignment from the constructor.
                _realListenerDependency.Dispose();
                if (_real != null)
                {
                    // Detaching from the old view means its later row changes and deferral changes
                    // no longer reach this proxy.
                    _real.ChangeEvents.Remove(_changeHandler);
                    _real.DeferredMaintenanceChanged -= _real_DeferredMaintenanceChangedHandler;
                }

                // Any deferral held on the old view is released here. If this proxy still has open
                // deferrals, a new one is taken on the new view further down.
                if (_realDeferMaintenance != null)
                {
                    _realDeferMaintenance.Dispose();
                    _realDeferMaintenance = null;
                }

                // DeferredMaintenance reads through Real, so it has to be captured before _real
                // changes; otherwise a change in deferred state caused by the swap could not be
                // detected.
                var oldDefer = DeferredMaintenance;
                _real = value;
                if (_real != null)
                {
                    // Every row change of the wrapped view is re-triggered on this proxy's
                    // ChangeEvents. The returned handle is kept so the delegate can be removed on
                    // the next swap.
                    _changeHandler = _real.ChangeEvents.Add(
                        delegate(object s, RowChange<T> c)
                            {
                                ChangeEvents.Trigger(c);
                            });
                    // Links this proxy's Listeners to the wrapped view's Listeners through
                    // AddDependency. The IDisposable is kept so the Real setter can break the link
                    // on the next swap.
                    _realListenerDependency = _real.Listeners.AddDependency(
                        this.Listeners);
                    _real.DeferredMaintenanceChanged += _real_DeferredMaintenanceChangedHandler;

                    // Example: after two outer DeferMaintenance calls the level is 2, so the new
                    // view is deferred once here and stays deferred until both outer handles are
                    // disposed.
                    if (_deferMaintenanceLevel > 0)
                        _realDeferMaintenance = _real.DeferMaintenance();

                    // Only a subclass that overrides ChangeWrapper to return true passes this
                    // view's Wrapper down to the wrapped view.
                    if(ChangeWrapper)
                        _real._wrapper = Wrapper;
                }

                // The notification is raised only when the swap flipped the deferred state, for
                // example when the old view was deferred and the new one is not.
                if (oldDefer != DeferredMaintenance)
                    OnDeferredMaintenanceChanged();

                // A view that was never initialized is not touched. Otherwise the new view is
                // initialized to the same degree (built when the old view was Built), and clients
                // get a Reset because every row may now differ.
                if (oldReal != null && oldReal.State != ViewState.NotInitialized) 
                {
                    _real.EnsureInitialized(oldReal.State == ViewState.Built);
                    OnChanged(null, RowChangeType.Reset);
                }
            }
        }
        /// <summary>
        /// Handle of the forwarding delegate registered on the wrapped view's ChangeEvents, used to
        /// remove that delegate again.
        /// </summary>
        private ChangeHandlerRef<RowChange<T>> _changeHandler;

        /// <summary>
        /// Checked by the Real setter; subclasses return true to have this view's Wrapper set on
        /// the wrapped view.
        /// </summary>
        [DoNotObfuscate]
        [DoNotPrune]
        protected virtual bool ChangeWrapper
        {
            get { return false; }
        }

        private ViewImpl<T> _real;
        /// <summary>
        /// Starts as Disposable.Empty so the Real setter can dispose it unconditionally, even
        /// before any view has been wrapped.
        /// </summary>
        private IDisposable _realListenerDependency = Disposable.Empty;
        /// <summary>
        /// The handler delegate is created once and stored, so the same instance is subscribed and
        /// later unsubscribed.
        /// </summary>
        private EventHandler _real_DeferredMaintenanceChangedHandler;
        /// <summary>
        /// The one deferral held on the wrapped view while _deferMaintenanceLevel is above zero;
        /// null otherwise.
        /// </summary>
        private IDisposable _realDeferMaintenance;
        /// <summary>
        /// Count of DeferMaintenance handles on this proxy that have not yet been disposed.
        /// </summary>
        private int _deferMaintenanceLevel;

        /// <summary>
        /// The update-target flag is taken from the wrapped view, and is false when real is null.
        /// </summary>
        public ProxyViewImpl(ViewImpl<T> real) : base(real != null && real.IsUpdateTarget)
        {
            // This must be assigned before Real, because the Real setter subscribes this delegate.
            _real_DeferredMaintenanceChangedHandler = _real_DeferredMaintenanceChanged;
            Real = real;
            // ChangeEvents is assigned after Real. The forwarding delegate reads ChangeEvents only
            // when a change actually fires, not when it is registered.
            ChangeEvents = new WeakChangeEvent<RowChange<T>>(this);
        }

        protected override IEnumerable<T> CreateQuery()
        {
            return Real.AsQuery();
        }

        /// <summary>
        /// The wrapped view is cloned with the requested flag, and the copy is wrapped by the
        /// virtual factory, so a subclass that overrides Clone(real) gets a clone of its own type.
        /// </summary>
        internal override ViewImpl<T> Clone(bool isUpdateTarget)
        {
            return Clone(Real.Clone(isUpdateTarget));
        }

        internal override bool MaintainFromLogs()
        {
            return Real.MaintainFromLogs();
        }

        protected override void RebuildCore()
        {
            Real.Rebuild();
        }

        protected override IEnumerator<ViewRow<T>> GetEnumeratorCore()
        {
            return Real.GetEnumerator();
        }

        public override ViewType Type
        {
            get { return Real.Type; }
        }

        public override void RebuildRecursive()
        {
            Real.RebuildRecursive();
        }

        public override bool IsDeletedStateAvailable
        {
            get { return Real.IsDeletedStateAvailable; }
        }

        protected override int GetCount()
        {
            return Real.Count;
        }

        public override OperatorType OpType
        {
            get { return Real.OpType; }
        }

        public override IViewArgument ArgView1
        {
            get { return Real.ArgView1; }
        }

        public override IViewArgument ArgView2
        {
            get { return Real.ArgView2; }
        }

        public override IEnumerable<ViewRow> AsRowSequence()
        {
            return Real.AsRowSequence();
        }

        internal override bool CanMaintainView(ViewImpl view, ViewImpl attachedOwner)
        {
            return Real.CanMaintainView(view, attachedOwner);
        }

        public override bool Contains(ViewRow row)
        {
            return Real.Contains(row);
        }

        protected override PropertyDescriptorCollection CreateItemPropertyCollection()
        {
            return Real.ItemProperties;
        }

        public override Func<T> CreateNewItem
        {
            get { return Real.CreateNewItem; }
        }

        internal override ViewImpl UpdateTarget
        {
            get { return Real; }
        }

        public override bool CanAddNew
        {
            get { return Real.CanAddNew; }
        }

        internal override ViewRow[] AddNewOpInternal(ItemAddingOutput output)
        {
            return Real.AddNewOpInternal(output);
        }

        public override bool CanDelete
        {
            get { return Real.CanDelete; }
        }

        public override void Delete(ViewRow row)
        {
            Real.Delete(row);
        }

        [DoNotObfuscate]
        public override bool CanClear
        {
            get { return Real.CanClear; }
        }

        [DoNotObfuscate]
        public override void Clear()
        {
            Real.Clear();
        }

        protected override ViewRowPropertyDescriptorCollection CreateRowPropertyCollection()
        {
            return Real.Properties;
        }

        public override void InitUpdaterProperties(UpdaterProperty[] properties)
        {
            Real.InitUpdaterProperties(properties);
        }

        /// <summary>
        /// Returns false while no view is wrapped, so the Real setter can compare states across a
        /// swap from or to null.
        /// </summary>
        public override bool DeferredMaintenance
        {
            get { return Real != null && Real.DeferredMaintenance; }
        }

        /// <summary>
        /// Re-raises the wrapped view's deferral change as a change of this proxy.
        /// </summary>
        private void _real_DeferredMaintenanceChanged(object sender, EventArgs e)
        {
            OnDeferredMaintenanceChanged();
        }

        /// <summary>
        /// Example: the first call raises the level to 1 and defers the wrapped view. A second call
        /// raises it to 2 and reuses the deferral already held.
        /// </summary>
        public override IDisposable DeferMaintenance()
        {
            _deferMaintenanceLevel++;
            if (_realDeferMaintenance == null)
                _realDeferMaintenance = Real.DeferMaintenance();

            // The returned handle lowers the count. At 0 the held deferral is first cleared from
            // the field and only then disposed, so any code reacting to that disposal sees no
            // deferral held.
            return Disposable.Create(delegate
                {
                    _deferMaintenanceLevel--;

                    if (_deferMaintenanceLevel == 0)
                    {
                        var defer = _realDeferMaintenance;
                        _realDeferMaintenance = null;
                        defer.Dispose();
                    }
                });
        }

        /// <summary>
        /// When reordering returns the wrapped view unchanged, this proxy itself is returned;
        /// otherwise a new proxy is built around the reordered view.
        /// </summary>
        internal override ViewImpl<T> DestroyOrder()
        {
            var realDestroyed = Real.DestroyOrder();
            if (Real == realDestroyed)
                return this;
            return Clone(realDestroyed);
        }

        /// <summary>
        /// Factory shared by Clone(bool) and DestroyOrder; subclasses override it to wrap the new
        /// inner view in their own type.
        /// </summary>
        [DoNotObfuscate]
        protected virtual ViewImpl<T> Clone(ViewImpl<T> real)
        {
            return new ProxyViewImpl<T>(real);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// The flag is set on this proxy as well as on the wrapped view.
        /// </summary>
        public override void EnableItemOrdinals()
        {
            _provideItemOrdinals = true;
            Real.EnableItemOrdinals();
        }

        public override bool EnsureInitialized(bool build)
        {
            return Real.EnsureInitialized(build);
        }

        internal override IEnumerable<T> ExpectedValues
        {
            get { return Real.ExpectedValues; }
        }

        protected override IEnumerable<PropertyDescriptor> GetPropertiesOfNestedCollectionCore(PropertyPath itemProperty)
        {
            return Real.GetPropertiesOfNestedCollections(itemProperty);
        }

        public override IEnumerable<PropertyDescriptor> GetPropertiesOfNestedCollections()
        {
            return Real.GetPropertiesOfNestedCollections();
        }

        protected override bool HasRowsOfCore(ViewImpl<T> view)
        {
            return Real.HasRowsOf(view);
        }

        public override int IndexOf(T item)
        {
            return Real.IndexOf(item);
        }

        public override int IndexOf(ViewRow<T> row)
        {
            return Real.IndexOf(row);
        }

        /// <summary>
        /// Left empty because initialization goes to the wrapped view through the EnsureInitialized
        /// override.
        /// </summary>
        protected override void Initialize()
        {
        }

        public override bool ItemsAreEnhanced
        {
            get { return Real.ItemsAreEnhanced; }
        }

        public override Type ItemType
        {
            get { return Real.ItemType; }
        }

        internal override bool KeepsOwnRowCollection
        {
            get { return Real.KeepsOwnRowCollection; }
        }

        public override bool Maintain(bool force = false)
        {
            return Real.Maintain(force);
        }

        public override ViewMaintenanceMode MaintenanceMode
        {
            get { return Real.MaintenanceMode; }
            set { Real.MaintenanceMode = value; }
        }

        internal override void OnChanged(RowChange<T> change)
        {
            Real.OnChanged(change);
        }

        public override ViewOrder Order
        {
            get { return Real.Order; }
        }

        public override ViewOrder OrderForNewOperators
        {
            get { return Real.OrderForNewOperators; }
        }

        public override void PurgeEmptyGroups()
        {
            Real.PurgeEmptyGroups();
        }

        public override void Rebuild()
        {
            Real.Rebuild();
        }

        public override IViewResultInfo ResultInfo
        {
            get { return Real.ResultInfo; }
        }

        public override bool SupportsItemOrdinals
        {
            get { return Real.SupportsItemOrdinals; }
        }

        public override ViewRow<T> this[int ordinal]
        {
            get { return Real[ordinal]; }
        }

        public override long TimeLastMaintained
        {
            get { return Real.TimeLastMaintained; }
            set { Real.TimeLastMaintained = value; }
        }

        public override Transformation<T> Transformation
        {
            get { return Real.Transformation; }
        }

        internal override void ValidateAnyway(bool suppressItemValidation)
        {
            Real.ValidateAnyway(suppressItemValidation);
        }

        internal override bool MarkRowsAsDetachedBeforeRebuild
        {
            get { return Real.MarkRowsAsDetachedBeforeRebuild; }
        }

        internal override bool OpTreeReshapesItems
        {
            get { return Real.OpTreeReshapesItems; }
        }

        internal override bool ProducesNewRows
        {
            get { return Real.ProducesNewRows; }
        }

        internal override System.Xml.Linq.XElement ToXml()
        {
            return Real.ToXml();
        }

        internal override void TraceSources()
        {
            Real.TraceSources();
        }

        internal override ChangeLog<T> Log
        {
            get { return Real.Log; }
        }

        /// <summary>
        /// Loads the wrapped view first, then runs the base loading for this proxy.
        /// </summary>
        public override void Load(bool ignoreCache)
        {
            Real.Load(ignoreCache);
            base.Load(ignoreCache);
        }

        public override void OnExpectedToBeLoaded()
        {
            Real.OnExpectedToBeLoaded();
        }
        
        public override ITransaction Transaction
        {
            get { return Real.Transaction; }
        }

        public override void SetTransaction(ITransaction value, bool allowPropertyPaths)
        {
            Real.SetTransaction(value, allowPropertyPaths);
        }
    }
}
