/*
 * Binds the navigator to a data source and data member. It resolves them through the owner
 * control's BindingContext to a CurrencyManager and re-raises that manager's position, list and
 * item changes as its own events. Setting DataSource or DataMember, a new BindingContext on the
 * owner, disposal of the source component, and completion of the source's initialization all lead
 * to SetDataSource, which rebinds unless updates are suspended. Record operations act on the
 * current manager and do nothing while none is bound.
 */
using System;
using C1.Win.Input.DbNavigator.Items;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace C1.Win.Input.DbNavigator.Model
{
    internal class NavDataSource : INavDataSource
    {
        #region fields

        /// <summary>
        /// Nesting depth of BeginUpdate calls. While it is non-zero, SetDataSource returns without
        /// rebinding.
        /// </summary>
        private int _update;
        private object _dataSource;
        private Control _owner;
        private BindingMemberInfo _bindingMember;
        private CurrencyManager _currencyManager;

        /// <summary>
        /// Serializes only the DataSource and DataMember setters. Rebinds triggered by event
        /// handlers do not take this lock.
        /// </summary>
        private readonly object _settingDataSourceLock = new object();

        #endregion

        #region ctor

        public NavDataSource(Control owner)
        {
            _owner = owner;
            // Hooks the owner's BindingContextChanged so that a new context re-resolves the
            // currency manager.
            Subscribe(_owner);
            _bindingMember = new BindingMemberInfo(string.Empty);
        }

        #endregion

        #region private

        private void SetDataSource()
        {
            // Suspended; EndUpdate calls this again once the nesting count returns to zero.
            if (Updating)
                return;

            // A null source also clears the member, so the next source does not inherit a stale
            // member path.
            if (_dataSource == null)
                _bindingMember = new BindingMemberInfo(String.Empty);

            // Detaching before attaching keeps repeated rebinds from adding the Disposed handler
            // twice.
            Unsubscribe(_dataSource as IComponent);
            Subscribe(_dataSource as IComponent);
            // Initialized is hooked only while the source reports itself uninitialized. The
            // manager is still resolved now, and OnDataInitialized rebinds once initialization
            // completes.
            Subscribe(_dataSource as ISupportInitializeNotification);

            SetCurrencyManager(GetCurrencyManager());
        }

        private CurrencyManager GetCurrencyManager()
        {
            if (_dataSource == null || _dataSource == DBNull.Value)
                return null;

            // Without an owner context, a new BindingContext is used, so its managers are separate
            // from those of any form.
            BindingContext bindingContext = _owner?.BindingContext ?? new BindingContext();
            try
            {
                // DataTable and ArrayList are looked up without the member; other sources use the
                // member path, such as a table name within a DataSet. An invalid member makes the
                // indexer throw, and the method returns null instead.
                return _dataSource is DataTable || _dataSource is ArrayList ?
                    bindingContext[_dataSource] as CurrencyManager :
                    bindingContext[_dataSource, _bindingMember.BindingMember] as CurrencyManager;
            }
            catch
            {
                return null;
            }
        }

        private void SetCurrencyManager(CurrencyManager cm)
        {
            // The same manager means no change and no BindingChanged event. A different one,
            // including null, moves the handlers and raises the event.
            if (!ReferenceEquals(_currencyManager, cm))
            {
                Unsubscribe(_currencyManager);

                _currencyManager = cm;

                Subscribe(_currencyManager);

                OnBindingChanged(EventArgs.Empty);
            }
        }

        private void OnBindingChanged(EventArgs e)
        {
            BindingChanged?.Invoke(this, e);
        }

        private void OnBindingContextChanged(object s, EventArgs e)
        {
            SetDataSource();
        }

        private void OnItemChanged(object s, ItemChangedEventArgs e)
        {
            RecordChanged?.Invoke(this, e);
        }

        private void OnPositionChanged(object s, EventArgs e)
        {
            RecordPositionChanged?.Invoke(this, e);
        }

        private void OnDataSourceDisposed(object s, EventArgs e)
        {
            // Goes through the DataSource setter, so the handlers are detached and the binding is
            // reset to none.
            DataSource = null;
        }

        private void OnListChanged(object s, ListChangedEventArgs e)
        {
            RecordListChanged?.Invoke(this, e);
        }

        private void OnDataInitialized(object sender, EventArgs e)
        {
            // Detaches first. SetDataSource re-attaches only if the source still reports itself
            // uninitialized, so this handler runs once per initialization.
            Unsubscribe(_dataSource as ISupportInitializeNotification);
            SetDataSource();
        }

        private void Subscribe(CurrencyManager cm)
        {
            if (cm == null)
                return;

            cm.PositionChanged  += OnPositionChanged;
            cm.ListChanged      += OnListChanged;
            cm.ItemChanged      += OnItemChanged;
        }

        private void Unsubscribe(CurrencyManager cm)
        {
            if (cm == null)
                return;

            cm.PositionChanged  -= OnPositionChanged;
            cm.ListChanged      -= OnListChanged;
            cm.ItemChanged      -= OnItemChanged;
        }

        private void Subscribe(IComponent component)
        {
            if (component != null)
                component.Disposed += OnDataSourceDisposed;
        }

        private void Unsubscribe(IComponent component)
        {
            if (component != null)
                component.Disposed -= OnDataSourceDisposed;
        }

        private void Subscribe(ISupportInitializeNotification data)
        {
            if (data != null && !data.IsInitialized)
                data.Initialized += OnDataInitialized;
        }

        private void Unsubscribe(ISupportInitializeNotification data)
        {
            if (data != null)
                data.Initialized -= OnDataInitialized;
        }

        private void Subscribe(Control control)
        {
            if (control != null)
                control.BindingContextChanged += OnBindingContextChanged;
        }

        private void Unsubscribe(Control control)
        {
            if (control != null)
                control.BindingContextChanged -= OnBindingContextChanged;
        }

        #endregion

        #region events

        public event EventHandler BindingChanged;

        public event ItemChangedEventHandler RecordChanged;

        public event ListChangedEventHandler RecordListChanged;

        public event EventHandler RecordPositionChanged;

        #endregion

        #region data bindings

        public object DataSource {
            get
            {
                return _dataSource;
            }
            set
            {
                lock (_settingDataSourceLock)
                {
                    // Assigning the same instance again is ignored and does not rebind.
                    if (!ReferenceEquals(_dataSource, value))
                    {
                        // Detaches from the old source before replacing it; SetDataSource then
                        // hooks the new one.
                        Unsubscribe(_dataSource as IComponent);
                        Unsubscribe(_dataSource as ISupportInitializeNotification);

                        _dataSource = value;

                        SetDataSource();
                    }
                }
            }
        }

        public string DataMember
        {
            get
            {
                return _bindingMember.BindingMember;
            }
            set
            {
                lock (_settingDataSourceLock)
                {
                    if (_bindingMember.BindingMember != value)
                    {
                        _bindingMember = new BindingMemberInfo(value);

                        SetDataSource();
                    }
                }
            }
        }

        public object Record
        {
            get
            {
                return _currencyManager?.Current;
            }
        }

        public int RecordPosition
        {
            get
            {
                // Returns -1 when nothing is bound, matching RecordCount.
                return _currencyManager?.Position ?? -1;
            }
            set
            {
                // Clamps the new position into 0 to count-1. With 5 records, 9 becomes 4 and -3
                // becomes 0. With no records or no manager (count 0 or -1), the set is ignored.
                var count = RecordCount;
                if (count > 0)
                {
                    if (_currencyManager.Position != value)
                        _currencyManager.Position = Math.Min(count - 1, Math.Max(0, value));
                }
            }
        }

        public int RecordCount
        {
            get
            {
                return _currencyManager?.Count ?? -1;
            }
        }

        public void AddRecord()
        {
            var cm = _currencyManager;
            if (cm == null)
                return;

            // New records are added through the manager only for IBindingList lists. Any other
            // list is merely refreshed.
            if (cm.List is IBindingList)
                cm.AddNew();
            else
                cm.Refresh();
        }

        public void DeleteRecord()
        {
            var cm = _currencyManager;
            if (cm == null || cm.Count == 0)
                return;

            // Removes the record at the current position. Lists that are not IBindingList are only
            // refreshed, and an empty list was already skipped above.
            if (cm.List is IBindingList)
                cm.RemoveAt(cm.Position);
            else
                cm.Refresh();
        }

        public void Apply()
        {
            var cm = _currencyManager;
            if (cm == null || cm.Count == 0)
                return;

            // Commits pending edits to the current record.
            cm.EndCurrentEdit();
        }

        public void Cancel()
        {
            var cm = _currencyManager;
            if (cm == null || cm.Count == 0)
                return;

            // Discards pending edits to the current record.
            cm.CancelCurrentEdit();
        }

        public void RefreshDataSource()
        {
            var cm = _currencyManager;
            if (cm == null)
                return;

            cm.Refresh();
        }

        #endregion

        #region IUpdatable

        public bool Updating
        {
            get { return _update != 0; }
        }

        public void BeginUpdate()
        {
            _update++;
        }

        public void EndUpdate()
        {
            // Only the call that brings the count from 1 to 0 rebinds. An unmatched EndUpdate
            // drops it to -1, which is reset to 0 without a rebind.
            if (--_update == 0)
            {
                SetDataSource();
            }

            if (_update < 0)
            {
                _update = 0;
            }
        }

        #endregion

        #region IDispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Detaches from the source, the manager and the owner, and clears the binding state. The
        /// events declared here keep their subscribers.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Unsubscribe(_dataSource as IComponent);
                Unsubscribe(_dataSource as ISupportInitializeNotification);
                Unsubscribe(_currencyManager);
                Unsubscribe(_owner);

                _dataSource = null;
                _bindingMember = new BindingMemberInfo(String.Empty);
                _currencyManager = null;
            }
        }

        #endregion
    }
}
