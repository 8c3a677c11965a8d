#if WPF

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using System.Windows;
using System.Windows.Data;
using C1.Data.DataSource.Loaders;
using C1.LiveLinq.Utils;
using C1.LiveLinq;
using SmartAssembly.Attributes;
using System.Windows.Markup;
using System.IO;
using System.Windows.Controls;

namespace C1.Data.DataSource
{
    public abstract class BaseControlHandler : DependencyObject, IDisposable, ISupportInitialize
    {
        [DoNotObfuscate, DoNotPrune]
        private static List<Tuple<string, Type>> ControlHandlerTypes = new List<Tuple<string, Type>>();

        [DoNotObfuscate, DoNotPrune]
        internal static void RegisterControlHandlerType(string controlType, Type handlerType)
        {
            ControlHandlerTypes.Add(Tuple.Create(controlType, handlerType));
        }

        internal static Type RequestControlHandlerType(string controlType)
        {
            return ControlHandlerTypes.Where(x => controlType.Equals(x.Item1)).Select(x => x.Item2).FirstOrDefault();
        }

        // === Owner/TypedHandler ===
        private BaseControlHandler _friend;

        internal bool IsTypedHandler { get; set; }

        internal BaseControlHandler Owner
        {
            get { return IsTypedHandler ? _friend : null; }
            set
            {
                if (Owner == value)
                    return;
                _friend = value;
                if (_friend != null)
                    IsTypedHandler = true;
            }
        }

        [DoNotObfuscate]
        internal BaseControlHandler TypedHandler
        {
            [DoNotObfuscate]
            get { return IsTypedHandler ? null : _friend; }
            [DoNotObfuscate]
            set
            {
                if (TypedHandler == value)
                    return;
                _friend = value;
                if (value != null)
                {
                    IsTypedHandler = false;
                    value.Owner = this;
                }
            }
        }

        // === Control ===
        private object _control;
        private IDisposable _ctlAttachment = Disposable.Empty;
        private IDisposable _srcAttachment = Disposable.Empty;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DoNotObfuscate]
        internal dynamic Control
        {
            [DoNotObfuscate]
            get
            {
                return Owner != null ? Owner.Control : _control;
            }
            [DoNotObfuscate]
            set
            {
                if (IsTypedHandler)
                {
                    throw new InvalidOperationException();
                }
                if (value == _control)
                {
                    return;
                }

                _srcAttachment.Dispose();
                _ctlAttachment.Dispose();
                if (TypedHandler != null)
                {
                    TypedHandler.Dispose();
                }
                Source = null;
                _control = value;

                if (!IsDesignTime && !IsInitializing && !_reattachIsScheduled)
                {
                    ReattachToControl();
                }
            }
        }

        [DoNotObfuscate, DoNotPrune]
        internal virtual IDisposable AttachToControl()
        {
            if (Control == null)
            {
                return Disposable.Empty;
            }

            Apply();
            var columns = GetColumns(Control);
            if (columns == null)
            {
                return Disposable.Empty;
            }

            var cnotifier = columns as INotifyCollectionChanged;
            if (cnotifier != null)
            {
                cnotifier.CollectionChanged += OnColumnCollectionChanged;
            }
            return AsDisposable(() =>
            {
                if (cnotifier != null)
                {
                    cnotifier.CollectionChanged -= OnColumnCollectionChanged;
                }
            });
        }

        internal IDisposable BaseAttachToControl()
        {
            for (var type = _control.GetType(); type != null; type = type.BaseType)
            {
                var handlerType = RequestControlHandlerType(type.FullName);
                if (handlerType != null)
                {
                    TypedHandler = handlerType.CreateInstance<BaseControlHandler>();
                    return TypedHandler.AttachToControl();
                }
            }

            return Disposable.Empty;
        }

        [DoNotObfuscate, DoNotPrune]
        internal void ReattachToControl()
        {
            _ctlAttachment.Dispose();
            if (_control != null)
            {
                _ctlAttachment = BaseAttachToControl();
            }
        }

        [DoNotObfuscate, DoNotPrune]
        internal virtual IC1DataSource GetDataSource()
        {
            return Owner != null ? Owner.GetDataSource() : null;
        }

        internal IC1DataSource CurrentDataSource { get; private set; }
        private void UpdateCurrentDataSource()
        {
            if (Owner != null)
            {
                Owner.UpdateCurrentDataSource();
            }
            else
            {
                var ds = GetDataSource();
                if (ds == null)
                {
                    throw new InvalidOperationException(EMData.ControlHandler_NoDataSource);
                }
                if (ds.ClientScope == null)
                {
                    throw new InvalidOperationException(EMData.ControlHandler_DataSourceIsNotInitialized);
                }
                CurrentDataSource = ds;
            }
        }

        // === Source ===

        private IControlHandlerSource _source;
        private object _sourceSource;
        internal int ChangingColumns;

        [DoNotObfuscate, DoNotPrune]
        internal IControlHandlerSource Source
        {
            [DoNotObfuscate]
            get
            {
                return Owner != null ? Owner.Source : _source;
            }
            [DoNotObfuscate]
            private set
            {
                _srcAttachment.Dispose();
                _source = value;
                if (value != null)
                {
                    _srcAttachment = AttachToSource();
                    Apply();
                }
            }
        }

        internal virtual IDisposable AttachToSource()
        {
            UpdateCurrentDataSource();
            IDisposable disposable = null;

            var src = Source as ClientViewSource;
            if (src != null && SupportsVirtualMode && VirtualModeInternal && src.VirtualMode == VirtualModeKind.Managed)
            {
                disposable = Disposable.Concat(disposable, EnableVirtualMode());
            }

            disposable = Disposable.Concat(disposable, (IDisposable)Source.AttachControlHandler(Control, this));

            return disposable;
        }

        [DoNotObfuscate, DoNotPrune]
        internal bool TakeSourceFrom(object sourceSource)
        {
            if (Owner != null)
            {
                return Owner.TakeSourceFrom(sourceSource);
            }
            if (IsTypedHandler || _sourceSource == sourceSource)
            {
                return false;
            }
            if (sourceSource != null)
            {
                UpdateCurrentDataSource();
            }
            _sourceSource = sourceSource;
            Source = GetSourceFrom(sourceSource);
            return true;
        }

        private IControlHandlerSource GetSourceFrom(object sourceSource)
        {
            if (sourceSource == null)
            {
                return null;
            }

            var coll = sourceSource as ClientCollectionView;
            if (coll != null)
            {
                return coll.Owner;
            }

            var src = sourceSource as IControlHandlerSource;
            if (src != null)
            {
                return src;
            }

            var factory = sourceSource as ICollectionViewFactory;
            if (factory != null)
            {
                sourceSource = factory.CreateView();
            }

            if (sourceSource is ICollectionView == false)
            {
                var listSrc = sourceSource as IListSource;
                if (listSrc != null)
                {
                    sourceSource = listSrc.GetList();
                }
                var bindingList = sourceSource as IBindingList;
                if (bindingList != null)
                {
                    sourceSource = new BindingListCollectionView(bindingList);
                }
            }

            var view = sourceSource as ICollectionView;
            if (view != null)
            {
                return new CollectionViewSource(view, CurrentDataSource);
            }

            return null;
        }

        void IDisposable.Dispose()
        {
            Dispose();
        }

        internal virtual void Dispose()
        {
            if (!IsTypedHandler)
            {
                if (TypedHandler != null)
                {
                    TypedHandler.Dispose();
                }
                Control = null;
            }
            _srcAttachment.Dispose();
            _ctlAttachment.Dispose();
        }

        public virtual void Apply()
        {
            if (Source == null || IsDesignTime)
            {
                return;
            }
            if (TypedHandler != null)
            {
                TypedHandler.Apply();
            }
            else if (IsTypedHandler)
            {
                if (AutoLookupInternal)
                {
                    var columns = GetColumns(Control);
                    if (columns != null)
                    {
                        ApplyToLookupColumns(columns);
                    }
                }
            }
        }

        // === AutoLookup ===
        /// <summary>
        /// Identifies the <see cref="AutoLookup"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoLookupProperty =
            DependencyProperty.Register("AutoLookup", typeof(bool), typeof(BaseControlHandler), null);

        /// <summary>
        /// Gets or sets a value indicating whether data grid columns bound to navigation
        /// (foreign key, lookup) properties must be converted to combo box columns.
        /// </summary>
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [Description("Gets or sets a value indicating whether data grid columns bound to navigation (foreign key, lookup) properties must be converted to combo box columns.")]
        public bool AutoLookup
        {
            get { return (bool)GetValue(AutoLookupProperty); }
            set { SetValue(AutoLookupProperty, value); }
        }

        internal bool AutoLookupInternal
        {
            [DoNotObfuscate]
            get { return Owner == null ? AutoLookup : Owner.AutoLookup; }
        }

        [DoNotObfuscate, DoNotPrune]
        internal LookupInfo GetLookupInfo(string propertyName)
        {
            return Source.GetLookupInfo(propertyName);
        }

        [DoNotObfuscate, DoNotPrune]
        internal LookupInfo GetLookupInfo(string propertyName, Action<IDictionary> callback)
        {
            var lookupInfo = GetLookupInfo(propertyName);
            if (lookupInfo == null)
                return null;

            if (lookupInfo.ItemsSource.IsLoaded)
            {
                callback(lookupInfo.FillDataMap());
            }
            else
            {
                lookupInfo.ItemsSource.Bind(_ =>
                {
                    callback(lookupInfo.FillDataMap());
                });
                lookupInfo.ItemsSource.Load();
            }
            return lookupInfo;
        }

        [DoNotObfuscate, DoNotPrune]
        internal virtual dynamic GetColumns(dynamic control)
        {
            if (GetType().Assembly.FullName.StartsWith("C1"))
                return control.Columns;
            return null;
        }

        [DoNotObfuscate, DoNotPrune]
        internal virtual bool ApplyToLookupColumn(dynamic columns, int index)
        {
            return false;
        }

        [DoNotObfuscate, DoNotPrune]
        internal virtual void ApplyToLookupColumns(dynamic columns)
        {
            ChangingColumns++;
            try
            {
                var remaining = Enumerable.Range(0, (int)columns.Count).ToList();
                var fail = true;
                while (fail)
                {
                    fail = false;
                    foreach (int index in remaining)
                    {
                        if (ApplyToLookupColumn(columns, index))
                        {
                            fail = true;
                            remaining.Remove(index);
                            break;
                        }
                    }
                }
            }
            finally
            {
                ChangingColumns--;
            }
        }

        private void OnColumnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!AutoLookupInternal || ChangingColumns > 0 || Source == null)
            {
                return;
            }

            dynamic columns = sender;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Replace:
                    OnColumnInserted(e.NewStartingIndex, columns);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    ApplyToLookupColumns(columns);
                    break;
            }
        }

        [DoNotObfuscate, DoNotPrune]
        internal virtual void OnColumnInserted(int index, dynamic columns)
        {
            var column = columns[index];
            _synced.Post(() =>
            {
                index = columns.IndexOf(column);
                if (index < 0)
                {
                    return;
                }
                ChangingColumns++;
                try
                {
                    ApplyToLookupColumn(columns, index);
                }
                finally
                {
                    ChangingColumns--;
                }
            }, false);
        }

        private int _initializing;
        private bool _reattachIsScheduled;
        private bool IsInitializing { get {return _initializing > 0;} }

        void ISupportInitialize.BeginInit()
        {
            _initializing++;
        }

        void ISupportInitialize.EndInit()
        {
            if (_initializing <= 0)
            {
                throw new System.InvalidOperationException();
            }
            _initializing--;
            if (!IsInitializing && !IsDesignTime)
            {
                _reattachIsScheduled = true;
                _synced.Post(() =>
                {
                    _reattachIsScheduled = false;
                    ReattachToControl();
                }, false);
            }
        }

        [DoNotObfuscate]
        [DoNotPrune]
        internal readonly LiveLinq.Threading.Synced _synced = new LiveLinq.Threading.Synced();

        // === VirtualMode ===

        /// <summary>
        /// Identifies the <see cref="VirtualMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VirtualModeProperty =
            DependencyProperty.Register("VirtualMode", typeof(bool), typeof(BaseControlHandler), null);

        /// <summary>
        /// Gets or sets a value indicating whether virtual mode specified in a <see cref="ClientViewSource"/>
        /// is managed by this control.
        /// </summary>
        [Description("Gets or sets a value indicating whether virtual mode specified in a ClientViewSource is managed by this control.")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        public bool VirtualMode
        {
            get { return (bool)GetValue(VirtualModeProperty); }
            set { SetValue(VirtualModeProperty, value); }
        }

        internal bool VirtualModeInternal
        {
            [DoNotObfuscate]
            get { return Owner == null ? VirtualMode : Owner.VirtualMode; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool SupportsVirtualMode
        {
            get { return TypedHandler != null && TypedHandler.SupportsVirtualMode; }
        }

        [DoNotObfuscate, DoNotPrune]
        internal virtual IDisposable EnableVirtualMode()
        {
            return Disposable.Empty;
        }

        [DoNotObfuscate, DoNotPrune]
        internal virtual bool GetVisibleRows(out int first, out int count)
        {
            first = count = -1;
            return false;
        }

        [DoNotObfuscate, DoNotPrune]
        internal void LoadVisibleRows(int prefetchDirection = 0)
        {
            var src = Source as ClientViewSource;
            int first, count;
            if (VirtualModeInternal && src != null && src.VirtualMode == VirtualModeKind.Managed
                && src.IsDataLoaded && GetVisibleRows(out first, out count))
            {
                var newCount = Math.Max(src.PageSize, count) + 4;
                first = Math.Max(0, first - (newCount - count) / 2);
                count = newCount;
                if (prefetchDirection > 0)
                {
                    count *= 2;
                }
                else if (prefetchDirection < 0)
                {
                    var oldFirst = first;
                    first = Math.Max(0, first - count);
                    count += oldFirst - first;
                }
                src.LoadRange(first, count);
            }
        }

        [DoNotObfuscate, DoNotPrune]
        internal IDisposable WireItemsReleasing()
        {
            var src = (ClientViewSource)Source;
            Action<ItemsReleasingEventArgs> onItemsReleasing = e =>
            {
                int first, count;
                if (GetVisibleRows(out first, out count))
                {
                    e.MarkRangeAsInUse(first, count);
                }
            };
            src.ItemsReleasing += onItemsReleasing;
            return AsDisposable(() => { src.ItemsReleasing -= onItemsReleasing; });
        }

        // === Helpers ===

        [DoNotObfuscate]
        internal static bool IsDesignTime { [DoNotObfuscate] get { return Util.DesignTime.IsInDesignMode; } }

        [DoNotObfuscate, DoNotPrune]
        internal static IDisposable AsDisposable(Action dispose)
        {
            return Disposable.Create(dispose);
        }

        [DoNotObfuscate]
        internal class CollectionViewSource : IControlHandlerSource
        {
            [DoNotObfuscate]
            internal readonly ICollectionView _view;

            private IC1DataSource _dataSource;

            public CollectionViewSource(ICollectionView view, IC1DataSource dataSource)
            {
                _view = view;
                _dataSource = dataSource;
            }

            [DoNotObfuscate, DoNotPrune]
            internal Type GetItemType()
            {
                var lview = _view as LiveLinq.LiveViews.View;
                if (lview != null)
                    return lview.ItemType;

                Type type = _view.GetType().GetSequenceElementType();
                if (type == null)
                {
                    type = _view.Cast<object>().Select(x => x.GetType()).FirstOrDefault();
                }
                return type;
            }

            public LookupInfo GetLookupInfo(string propertyName)
            {
                var scope = Scope;
                var itemType = GetItemType();
                var entityType = scope.ClientCache.Database.GetEntityType(itemType);
                if (entityType != null && entityType.Properties[propertyName] != null)
                {
                    return LookupInfo.GetFrom(scope, entityType.ClrType, propertyName);
                }

                var prop = (_view as ITypedList)?.GetItemProperties(null)[propertyName]
                    ?? TypeDescriptor.GetProperties(itemType)[propertyName];
                if (prop == null)
                    return null;
                return LookupInfo.GetFrom(scope, prop.PropertyType);
            }

            public IDisposable AttachControlHandler(object control, BaseControlHandler handler)
            {
                return Disposable.Empty;
            }

            public ICollectionView View
            {
                get { return _view; }
            }

            public ClientScope Scope
            {
                get { return _dataSource.ClientScope; }
            }
        }
    }
}
#endif
