// The data source layer of C1.Data for WPF that no part holds, written from its callers: the data source control
// (125's C1DataSource), the control handlers (BaseControlHandler, 125's ControlHandler and grid handlers), the view
// loaders and the design-time property descriptor. A ClientViewSource describes one view of the data source
// (filters, sorts, groups, paging); loading it builds the client view through ClientViewLoader and shows it in
// its DataView. C1DataSourceScope holds the data source's client cache and scope.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using C1.Data.DataSource.Loaders;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Threading;
using C1.LiveLinq.Utils;

namespace C1.Data.DataSource
{
    /// <summary>How a view source loads its rows: all at once, or the rows a control shows (managed by its
    /// control handler, or by the offset of its scroll position).</summary>
    public enum VirtualModeKind
    {
        None,
        Managed,
        Offset,
    }

    /// <summary>Raised before a virtual-mode view source lets go of loaded rows; handlers mark the rows they still show.</summary>
    public class ItemsReleasingEventArgs : EventArgs
    {
        private readonly List<Tuple<int, int>> _inUse = new List<Tuple<int, int>>();

        public ItemsReleasingEventArgs(int first, int count)
        {
            First = first;
            Count = count;
        }

        /// <summary>The first row to be released.</summary>
        public int First { get; private set; }

        /// <summary>The number of rows to be released.</summary>
        public int Count { get; private set; }

        public void MarkRangeAsInUse(int first, int count)
        {
            if (count > 0)
                _inUse.Add(Tuple.Create(first, count));
        }

        /// <summary>Whether any row of the range to release is still in use.</summary>
        public bool IsAnyInUse => _inUse.Any(r => r.Item1 < First + Count && First < r.Item1 + r.Item2);
    }

    /// <summary>A data source: its view sources, and the client scope they load through.</summary>
    internal interface IC1DataSource
    {
        C1DataSourceScope DataSourceScope { get; }
        int BeginInitDepth { get; }
        IEnumerable ViewSources { get; }
        IEnumerable ViewSourceCollection { get; }
        Type ContextType { get; }
        ClientScope ClientScope { get; }
        void InitFromPropertyBag();
        bool SingleElementDesignData { get; }
    }

    /// <summary>
    /// The client cache and scope of a data source. The cache is the one given, or the default cache of the
    /// data source's context type; views load when initialization ends.
    /// </summary>
    public abstract class C1DataSourceScope : IC1DataSource
    {
        private readonly IC1DataSource _owner;
        private Type _objectContextType;
        private ClientCacheBase _clientCache;
        private ClientScope _clientScope;
        private int _beginInitDepth;
        private TimeSpan _refreshInterval;
        private IDisposable _refreshTimer = Disposable.Empty;
        private readonly Synced _synced = new Synced();
        private EventHandler<CancelEventArgs> _savingChanges;
        private EventHandler<SavedChangesEventArgs> _savedChanges;

        internal C1DataSourceScope(IC1DataSource owner)
        {
            _owner = owner;
        }

        internal IC1DataSource Owner => _owner;

        /// <summary>The type of the data context whose default cache is used when no cache is set.</summary>
        public Type ObjectContextType
        {
            get { return _objectContextType; }
            set
            {
                if (_objectContextType == value) return;
                _objectContextType = value;
                ResetScope();
            }
        }

        /// <summary>Creates (or finds) the cache of the context type.</summary>
        internal abstract ClientCacheBase CreateDefaultClientCache(Type contextType);

        public ClientCacheBase ClientCache
        {
            get
            {
                if (_clientCache == null && _objectContextType != null)
                    SetCache(CreateDefaultClientCache(_objectContextType));
                return _clientCache;
            }
            set
            {
                if (_clientCache == value) return;
                ResetScope();
                SetCache(value);
            }
        }

        private void SetCache(ClientCacheBase cache)
        {
            if (_clientCache != null)
            {
                _clientCache.SavingChanges -= OnSavingChanges;
                _clientCache.SavedChanges -= OnSavedChanges;
            }
            _clientCache = cache;
            if (_clientCache != null)
            {
                _clientCache.SavingChanges += OnSavingChanges;
                _clientCache.SavedChanges += OnSavedChanges;
            }
        }

        private void ResetScope()
        {
            if (_clientScope != null)
            {
                _clientScope.Dispose();
                _clientScope = null;
            }
            SetCache(null);
        }

        /// <summary>The data context of the cache.</summary>
        public object ObjectContext => ClientCache == null ? null : ClientCache.InternalContext;

        public ClientScope ClientScope
        {
            get
            {
                if (_clientScope == null && ClientCache != null)
                    _clientScope = ClientCache.CreateScope();
                return _clientScope;
            }
        }

        public void BeginInit()
        {
            _beginInitDepth++;
        }

        /// <summary>Ends initialization; the outermost end loads the views that load automatically.</summary>
        public void EndInit()
        {
            if (_beginInitDepth <= 0)
                throw new InvalidOperationException();
            if (--_beginInitDepth == 0 && !Util.DesignTime.IsInDesignMode)
            {
                foreach (var vs in ViewSources.Where(v => v.AutoLoad))
                    vs.Load();
            }
        }

        private IEnumerable<ClientViewSource> ViewSources
        {
            get { return _owner == null || _owner.ViewSources == null ? Enumerable.Empty<ClientViewSource>() : _owner.ViewSources.OfType<ClientViewSource>(); }
        }

        public event EventHandler<CancelEventArgs> SavingChanges
        {
            add { _savingChanges += value; }
            remove { _savingChanges -= value; }
        }

        public event EventHandler<SavedChangesEventArgs> SavedChanges
        {
            add { _savedChanges += value; }
            remove { _savedChanges -= value; }
        }

        private void OnSavingChanges(object sender, CancelEventArgs e) => _savingChanges?.Invoke(_owner, e);

        private void OnSavedChanges(object sender, SavedChangesEventArgs e) => _savedChanges?.Invoke(_owner, e);

        public void SaveChanges()
        {
            if (ClientCache != null)
                ClientCache.SaveChanges();
        }

        public void RejectChanges()
        {
            if (ClientCache != null)
                ClientCache.RejectChanges();
        }

        /// <summary>Loads every view source.</summary>
        public void Load()
        {
            foreach (var vs in ViewSources)
                vs.Load();
        }

        /// <summary>Loads every view source again; with ignoreCache the server is asked even for cached results.</summary>
        public void Refresh(bool ignoreCache)
        {
            foreach (var vs in ViewSources)
                vs.Load(ignoreCache);
        }

        /// <summary>Every interval (when above zero) the views are refreshed from the server.</summary>
        public TimeSpan RefreshInterval
        {
            get { return _refreshInterval; }
            set
            {
                if (_refreshInterval == value) return;
                _refreshInterval = value;
                _refreshTimer.Dispose();
                _refreshTimer = value > TimeSpan.Zero ? _synced.StartTimer(value, () => Refresh(true)) : Disposable.Empty;
            }
        }

        C1DataSourceScope IC1DataSource.DataSourceScope => this;
        int IC1DataSource.BeginInitDepth => _beginInitDepth;
        IEnumerable IC1DataSource.ViewSources => _owner?.ViewSources;
        IEnumerable IC1DataSource.ViewSourceCollection => _owner?.ViewSourceCollection;
        Type IC1DataSource.ContextType => ObjectContextType;
        ClientScope IC1DataSource.ClientScope => ClientScope;
        void IC1DataSource.InitFromPropertyBag() => _owner?.InitFromPropertyBag();
        bool IC1DataSource.SingleElementDesignData => _owner != null && _owner.SingleElementDesignData;
    }

    /// <summary>
    /// One view of a data source: the filter, sort and group descriptors and the paging it is loaded with. Its
    /// rows are shown in <see cref="DataView"/>.
    /// </summary>
    public abstract class ClientViewSource : DependencyObject, IControlHandlerSource
    {
        private readonly ClientCollectionView _dataView;
        private IDisposable _loading = Disposable.Empty;
        private View _view;

        protected ClientViewSource()
        {
            FilterDescriptors = new FilterDescriptorCollection();
            SortDescriptors = new SortDescriptorCollection();
            GroupDescriptors = new GroupDescriptorCollection();
            AutoLoad = true;
            _dataView = new ClientCollectionView(this);
        }

        /// <summary>The name the data source knows the view by.</summary>
        public string Name { get; set; }

        /// <summary>The data source this view source belongs to.</summary>
        internal IC1DataSource DataSourceOwner { get; set; }

        public FilterDescriptorCollection FilterDescriptors { get; private set; }

        /// <summary>How the filter descriptors are combined.</summary>
        public FilterDescriptorLogicalOperator FilterDescriptorsLogicalOperator { get; set; }

        public SortDescriptorCollection SortDescriptors { get; private set; }

        public GroupDescriptorCollection GroupDescriptors { get; private set; }

        /// <summary>Comma-separated paths of the related entities to load with the rows.</summary>
        public string Include { get; set; }

        /// <summary>Above zero, the rows are shown page by page.</summary>
        public int PageSize { get; set; }

        public int PageIndex { get; set; }

        /// <summary>Above zero, the rows are loaded in portions of this size.</summary>
        public int LoadSize { get; set; }

        /// <summary>Whether the view loads when its data source finishes initialization.</summary>
        public bool AutoLoad { get; set; }

        public bool MoveToFirstOnLoad { get; set; }

        public VirtualModeKind VirtualMode { get; set; }

        /// <summary>The rows of the view.</summary>
        public ClientCollectionView DataView => _dataView;

        /// <summary>Whether a load has delivered rows.</summary>
        public bool IsDataLoaded { get; private set; }

        /// <summary>Occurs when a load has finished, or failed.</summary>
        public event EventHandler<ClientViewLoadedEventArgs> Loaded;

        /// <summary>Occurs before a virtual-mode view lets go of loaded rows.</summary>
        public event Action<ItemsReleasingEventArgs> ItemsReleasing;

        /// <summary>The view of the client scope that the descriptors are applied to.</summary>
        internal abstract View CreateBaseView(ClientScope scope);

        /// <summary>The type of the rows.</summary>
        internal abstract Type GetExpectedItemType();

        public void Load()
        {
            Load(false);
        }

        /// <summary>Loads the view, with its descriptors as they are now.</summary>
        public void Load(bool ignoreCache)
        {
            var scope = DataSourceOwner == null ? null : DataSourceOwner.ClientScope;
            if (scope == null)
                throw new InvalidOperationException(EMData.ControlHandler_DataSourceIsNotInitialized);
            _loading.Dispose();
            var includes = (Include ?? "").Split(',').Select(s => s.Trim()).Where(s => s.Length > 0);
            var sorts = SortDescriptors.Select(s => new SortDescription(s.PropertyPath, s.Direction));
            var parameters = new ClientViewSourceLoader.Parameters(CreateBaseView(scope), PageSize, PageIndex, LoadSize, 0,
                includes, FilterDescriptors, FilterDescriptorsLogicalOperator, sorts, MoveToFirstOnLoad, CultureInfo.CurrentCulture)
            {
                IgnoreCache = ignoreCache,
            };
            View view;
            ClientViewSourceException error;
            _loading = new ClientViewLoader().Load(parameters, OnLoaded, e => Loaded?.Invoke(this, e), out view, out error);
            if (error != null)
                throw error;
            _view = view;
        }

        private void OnLoaded(IClientViewSourceData data)
        {
            var items = data.Items;
            if (GroupDescriptors.Count > 0 && items.CanGroup)
                ApplyGroups(items);
            _dataView.SetSource(items);
            IsDataLoaded = true;
        }

        /// <summary>Groups the rows by the group descriptors' paths.</summary>
        private void ApplyGroups(ICollectionView items)
        {
            using (items.DeferRefresh())
            {
                items.GroupDescriptions.Clear();
                foreach (var g in GroupDescriptors)
                    items.GroupDescriptions.Add(new PropertyGroupDescription(g.PropertyPath));
            }
        }

        /// <summary>
        /// In virtual mode, shows the page holding the rows from first on; the rows now shown are released first,
        /// unless a handler of ItemsReleasing still uses them.
        /// </summary>
        public void LoadRange(int first, int count)
        {
            var paging = _view as IPagingView;
            if (VirtualMode == VirtualModeKind.None || paging == null || paging.PageSize <= 0)
                return;
            int pageIndex = first / paging.PageSize;
            if (pageIndex == paging.PageIndex)
                return;
            var releasing = new ItemsReleasingEventArgs(paging.PageIndex * paging.PageSize, paging.PageSize);
            ItemsReleasing?.Invoke(releasing);
            if (!releasing.IsAnyInUse)
                paging.MoveToPage(pageIndex);
        }

        private IControlHandlerSource LoadedSource => _view as IControlHandlerSource;

        LookupInfo IControlHandlerSource.GetLookupInfo(string propertyName)
        {
            return LoadedSource == null ? null : LoadedSource.GetLookupInfo(propertyName);
        }

        IDisposable IControlHandlerSource.AttachControlHandler(object control, BaseControlHandler handler)
        {
            return LoadedSource == null ? Disposable.Empty : LoadedSource.AttachControlHandler(control, handler);
        }

        ICollectionView IControlHandlerSource.View => DataView;
    }

    /// <summary>The paging members a view source needs of a paging view.</summary>
    internal interface IPagingView
    {
        int PageSize { get; }
        int PageIndex { get; }
        bool MoveToPage(int pageIndex);
    }

    /// <summary>
    /// The rows of a view source, as a collection view that controls bind to. It shows the collection view of
    /// the latest load; before the first load it is empty.
    /// </summary>
    public class ClientCollectionView : ICollectionView, IEditableCollectionView, INotifyPropertyChanged
    {
        private ICollectionView _source;

        internal ClientCollectionView(ClientViewSource owner)
        {
            Owner = owner;
        }

        /// <summary>The view source whose rows this is.</summary>
        public ClientViewSource Owner { get; private set; }

        /// <summary>The collection view shown: the latest load's, or an empty one before the first load.</summary>
        internal ICollectionView Source
        {
            get
            {
                if (_source == null)
                    Attach(CreateEmptyView());
                return _source;
            }
        }

        /// <summary>An empty list view (made only when the view is read before it is loaded).</summary>
        private static ICollectionView CreateEmptyView()
        {
            return new ListCollectionView(new ArrayList());
        }

        internal void SetSource(ICollectionView source)
        {
            if (_source == source) return;
            if (_source != null)
                Detach();
            Attach(source);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            OnPropertyChanged(null);
            CurrentChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Before the first load, shows an empty list of the expected row type, so designers see its properties.</summary>
        internal void UpdateDesignTimeItemType()
        {
            if (Owner.IsDataLoaded) return;
            var type = Owner.GetExpectedItemType();
            if (type == null) return;
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
            SetSource(new ListCollectionView(list));
        }

        private void Attach(ICollectionView source)
        {
            _source = source;
            _source.CollectionChanged += OnSourceCollectionChanged;
            _source.CurrentChanged += OnSourceCurrentChanged;
            _source.CurrentChanging += OnSourceCurrentChanging;
            var npc = _source as INotifyPropertyChanged;
            if (npc != null) npc.PropertyChanged += OnSourcePropertyChanged;
        }

        private void Detach()
        {
            _source.CollectionChanged -= OnSourceCollectionChanged;
            _source.CurrentChanged -= OnSourceCurrentChanged;
            _source.CurrentChanging -= OnSourceCurrentChanging;
            var npc = _source as INotifyPropertyChanged;
            if (npc != null) npc.PropertyChanged -= OnSourcePropertyChanged;
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => CollectionChanged?.Invoke(this, e);
        private void OnSourceCurrentChanged(object sender, EventArgs e) => CurrentChanged?.Invoke(this, e);
        private void OnSourceCurrentChanging(object sender, CurrentChangingEventArgs e) => CurrentChanging?.Invoke(this, e);
        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e) => OnPropertyChanged(e.PropertyName);

        private void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event EventHandler CurrentChanged;
        public event CurrentChangingEventHandler CurrentChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        public IEnumerator GetEnumerator() => Source.GetEnumerator();

        public bool Contains(object item) => Source.Contains(item);
        public CultureInfo Culture { get { return Source.Culture; } set { Source.Culture = value; } }
        public IEnumerable SourceCollection => Source.SourceCollection;
        public Predicate<object> Filter { get { return Source.Filter; } set { Source.Filter = value; } }
        public bool CanFilter => Source.CanFilter;
        public SortDescriptionCollection SortDescriptions => Source.SortDescriptions;
        public bool CanSort => Source.CanSort;
        public bool CanGroup => Source.CanGroup;
        public ObservableCollection<GroupDescription> GroupDescriptions => Source.GroupDescriptions;
        public ReadOnlyObservableCollection<object> Groups => Source.Groups;
        public bool IsEmpty => Source.IsEmpty;
        public void Refresh() => Source.Refresh();
        public IDisposable DeferRefresh() => Source.DeferRefresh();
        public object CurrentItem => Source.CurrentItem;
        public int CurrentPosition => Source.CurrentPosition;
        public bool IsCurrentAfterLast => Source.IsCurrentAfterLast;
        public bool IsCurrentBeforeFirst => Source.IsCurrentBeforeFirst;
        public bool MoveCurrentToFirst() => Source.MoveCurrentToFirst();
        public bool MoveCurrentToLast() => Source.MoveCurrentToLast();
        public bool MoveCurrentToNext() => Source.MoveCurrentToNext();
        public bool MoveCurrentToPrevious() => Source.MoveCurrentToPrevious();
        public bool MoveCurrentTo(object item) => Source.MoveCurrentTo(item);
        public bool MoveCurrentToPosition(int position) => Source.MoveCurrentToPosition(position);

        private IEditableCollectionView Editable => Source as IEditableCollectionView;

        public NewItemPlaceholderPosition NewItemPlaceholderPosition
        {
            get { return Editable == null ? NewItemPlaceholderPosition.None : Editable.NewItemPlaceholderPosition; }
            set { if (Editable != null) Editable.NewItemPlaceholderPosition = value; }
        }
        public bool CanAddNew => Editable != null && Editable.CanAddNew;
        public object AddNew() => Editable.AddNew();
        public void CommitNew() { if (Editable != null) Editable.CommitNew(); }
        public void CancelNew() { if (Editable != null) Editable.CancelNew(); }
        public bool IsAddingNew => Editable != null && Editable.IsAddingNew;
        public object CurrentAddItem => Editable == null ? null : Editable.CurrentAddItem;
        public bool CanRemove => Editable != null && Editable.CanRemove;
        public void RemoveAt(int index) => Editable.RemoveAt(index);
        public void Remove(object item) => Editable.Remove(item);
        public void EditItem(object item) { if (Editable != null) Editable.EditItem(item); }
        public void CommitEdit() { if (Editable != null) Editable.CommitEdit(); }
        public void CancelEdit() { if (Editable != null) Editable.CancelEdit(); }
        public bool CanCancelEdit => Editable != null && Editable.CanCancelEdit;
        public bool IsEditingItem => Editable != null && Editable.IsEditingItem;
        public object CurrentEditItem => Editable == null ? null : Editable.CurrentEditItem;
    }
}

namespace C1.Data.Util
{
    /// <summary>Whether code runs in a designer.</summary>
    internal static class DesignTime
    {
        public static bool IsInDesignMode
        {
            get
            {
                try
                {
                    return ReadDesignMode();
                }
                catch (Exception e) when (e is TypeLoadException || e is System.IO.FileNotFoundException)
                {
                    // No WPF presentation framework here (Mono): not a designer.
                    return false;
                }
            }
        }

        private static bool ReadDesignMode()
        {
            return System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject());
        }
    }

    /// <summary>Visual tree helpers of the control handlers.</summary>
    internal static class ControlUtil
    {
        /// <summary>Whether an element is loaded and in a visual tree.</summary>
        public static bool IsAlive(FrameworkElement element)
        {
            return element != null && element.IsLoaded && PresentationSource.FromVisual(element) != null;
        }

        /// <summary>The first descendant (depth first) of type T that passes the predicate, or null.</summary>
        public static T FindDescedant<T>(DependencyObject ancestor, Func<T, bool> predicate = null) where T : DependencyObject
        {
            if (ancestor == null) return null;
            int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(ancestor);
            for (int i = 0; i < count; i++)
            {
                var child = System.Windows.Media.VisualTreeHelper.GetChild(ancestor, i);
                var typed = child as T;
                if (typed != null && (predicate == null || predicate(typed)))
                    return typed;
                var found = FindDescedant(child, predicate);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
