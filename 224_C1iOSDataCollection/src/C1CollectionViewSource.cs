/*
 * Feeds a UICollectionView from any enumerable, wrapping it in a C1DataCollection<T> when it is
 * not already an IDataCollection<object>. When the collection has group descriptions, each group
 * becomes a section whose header shows the group value; otherwise all items sit in section 0.
 * Change events from the collection and from each group in _groups become insert, delete, reload
 * and move calls on the view. Refresh and Scrolled drive incremental loading through
 * LoadMoreItemsAsync, which also switches the layout's activity indicator. A refresh control and
 * an empty-message background view reflect refresh and empty states.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;

using C1.DataCollection;

using CoreGraphics;

using Foundation;

using ObjCRuntime;

using UIKit;

namespace C1.iOS.DataCollection
{
    /// <summary>
    /// T must be a reference type because items are cast with as T, which gives null for objects of
    /// another type.
    /// </summary>
    public class C1CollectionViewSource<T> : UICollectionViewSource
        where T : class
    {
        /// <summary>
        /// Reuse identifier dequeued by GetItemCell; no cell class is registered for it in this
        /// class.
        /// </summary>
        private const string DefaultIdentifier = "Default";
        /// <summary>
        /// Registered in the constructor for C1CollectionViewSourceHeaderCell.
        /// </summary>
        private const string HeaderIdentifier = "Header";

        IEnumerable _itemsSource;
        UIRefreshControl _refreshControl;

        /// <summary>
        /// Groups currently subscribed to, kept so their handlers can be detached later and so a
        /// sender can be mapped to its section.
        /// </summary>
        List<IDataCollectionGroup<object, object>> _groups;

        public C1CollectionViewSource(UICollectionView collectionView)
        {
            this._groups = new List<IDataCollectionGroup<object, object>>();

            this.CollectionView = collectionView ?? throw new System.ArgumentNullException(nameof(collectionView));
            // An existing C1 flow layout is kept and any other layout is replaced, since the
            // activity indicator and header sizing need this type.
            this.CollectionViewLayout = collectionView.CollectionViewLayout as C1CollectionViewFlowLayout ?? new C1CollectionViewFlowLayout();
            // Goes through the RefreshControl setter, which hooks OnRefresh and adds the control
            // to the view.
            this.RefreshControl = new UIRefreshControl();
            this.EmptyMessageLabel = new UILabel();
            this.EmptyMessageLabel.TextColor = UIColor.White;
            this.EmptyMessageLabel.TextAlignment = UITextAlignment.Center;
            // Zero lines lets the empty message wrap over as many lines as it needs.
            this.EmptyMessageLabel.Lines = 0;

            this.CollectionView.RegisterClassForSupplementaryView(typeof(C1CollectionViewSourceHeaderCell), UICollectionElementKindSection.Header, HeaderIdentifier);
        }

        public UICollectionView CollectionView { get; private set; }

        public C1CollectionViewFlowLayout CollectionViewLayout
        {
            // Null if the view's layout was later set to another type; callers check for that.
            get => this.CollectionView.CollectionViewLayout as C1CollectionViewFlowLayout;
            set => this.CollectionView.CollectionViewLayout = value;
        }

        public IDataCollection<object> DataCollection { get; private set; }
        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            // Handlers are detached from the old collection before the new one is attached.
            // Otherwise events from a replaced collection would still update this view. Setting
            // null clears DataCollection and the group list.
            set
            {
                if (_itemsSource != value)
                {
                    _itemsSource = value;

                    if (this.DataCollection != null)
                    {
                        this.DataCollection.CollectionChanged -= OnCollectionChanged;

                        if (this.DataCollection is ISupportGrouping sg)
                        {
                            sg.GroupChanged -= this.OnGroupChanged;
                        }
                        DettachFromGroupItemChanges();
                    }

                    if (value != null)
                    {
                        // A collection that already implements IDataCollection<object> is used
                        // directly; any other enumerable is wrapped.
                        this.DataCollection = value as IDataCollection<object>;

                        if (this.DataCollection == null)
                        {
                            this.DataCollection = new C1DataCollection<T>(value);
                        }

                        this.DataCollection.CollectionChanged += OnCollectionChanged;

                        if (this.DataCollection is ISupportGrouping sg)
                        {
                            sg.GroupChanged += this.OnGroupChanged;
                        }
                        // Groups are read before handlers attach, so each current group is
                        // subscribed once.
                        UpdateGroups();
                        AttachToGroupItemChanges();

                        UpdateHeaderSize();
                    }
                    else
                    {
                        this.DataCollection = null;
                        this._groups = new List<IDataCollectionGroup<object, object>>();
                    }

                    // Runs whether a source was set or cleared: reloads, updates the empty
                    // message, then tries a first incremental load.
                    Refresh();
                }
            }
        }

        public UIRefreshControl RefreshControl
        {
            get => this._refreshControl;
            set
            {
                // The old control is unhooked and removed, so a replaced control no longer calls
                // OnRefresh.
                if (this._refreshControl != null)
                {
                    this._refreshControl.ValueChanged -= OnRefresh;
                    this._refreshControl.RemoveFromSuperview();
                }

                this._refreshControl = value;

                if (this._refreshControl != null)
                {
                    this._refreshControl.ValueChanged += OnRefresh;
                    this.CollectionView.AddSubview(_refreshControl);
                }
            }
        }
        public UILabel EmptyMessageLabel { get; private set; }

        /// <summary>
        /// Override point for item cells; item is null when the stored object is not a T.
        /// </summary>
        public virtual UICollectionViewCell GetItemCell(UICollectionView collectionView, NSIndexPath indexPath, T item)
        {
            var cell = collectionView.DequeueReusableCell(DefaultIdentifier, indexPath) as UICollectionViewCell;
            if (cell == null)
            {
                cell = new UICollectionViewCell();
            }

            return cell;
        }

        /// <summary>
        /// Override point for section headers, reached only when the data is grouped.
        /// </summary>
        protected virtual UICollectionReusableView GetGroupCell(UICollectionView collectionView, NSIndexPath indexPath, IDataCollectionGroup<object, object> group)
        {
            var cell = collectionView.DequeueReusableSupplementaryView(UICollectionElementKindSection.Header, HeaderIdentifier, indexPath) as C1CollectionViewSourceHeaderCell;

            // Header text is the group key as returned by ToString.
            cell.Title.Text = group.Group.ToString();
            cell.BackgroundColor = this.CollectionView.BackgroundColor;

            return cell;
        }

        public T GetItem(NSIndexPath indexPath)
        {
            // Treats the data as grouped when there is any group description, like the data
            // source methods.
            if (this.DataCollection is ISupportGrouping isg && isg.GroupDescriptions.Count > 0)
            {
                // Section picks the group and Row the item in it, so (1, 3) is the fourth item of
                // the second group.
                return (this.DataCollection[indexPath.Section] as IDataCollectionGroup<object, object>)[indexPath.Row] as T;
            }
            else
            {
                return this.DataCollection[indexPath.Row] as T;
            }
        }

        /// <summary>
        /// Called from the ItemsSource setter without being awaited: the reload and empty message
        /// apply at once, and the load finishes later.
        /// </summary>
        private async void Refresh()
        {
            this.CollectionView.ReloadData();
            UpdateEmptyMessage();

            await LoadMoreItemsAsync();
        }

        private async void OnRefresh(object sender, System.EventArgs e)
        {
            // The control is always stopped, even when the collection cannot refresh or the
            // refresh fails.
            try
            {
                // BeginRefreshing runs only after this check, so for a collection that cannot
                // refresh the gesture simply ends.
                if (this.DataCollection != null && this.DataCollection.CanRefresh<object>())
                {
                    this.RefreshControl.BeginRefreshing();

                    await this.DataCollection.RefreshAsync<object>();
                }
            }
            catch
            {
                // On failure the exception is not passed on; the view is reloaded to match what
                // the collection holds.
                this.CollectionView.ReloadData();
            }
            finally
            {
                (sender as UIRefreshControl)?.EndRefreshing();
            }
        }

        public sealed override nint NumberOfSections(UICollectionView collectionView)
        {
            if (this.DataCollection == null)
            {
                return 0;
            }

            // Grouped mode needs grouping support and at least one group description; each
            // top-level entry is then a group and becomes a section.
            if (this.DataCollection.CanGroup<object>() && this.DataCollection.GetGroupDescriptions<object>().Count > 0)
            {
                return this.DataCollection.Count;
            }
            else
            {
                // Ungrouped data, including an empty collection, uses one section.
                return 1;
            }
        }

        public override nint GetItemsCount(UICollectionView collectionView, nint section)
        {
            // In grouped mode the section index selects the group; otherwise section is ignored
            // and the whole count is returned.
            if (this.DataCollection.CanGroup<object>() && this.DataCollection.GetGroupDescriptions<object>().Count > 0)
            {
                return (this.DataCollection[(int)section] as IDataCollectionGroup<object, object>).Count;
            }
            else
            {
                return this.DataCollection.Count;
            }
        }

        /// <summary>
        /// Sealed so subclasses supply cells through GetItemCell, which receives the already
        /// resolved item.
        /// </summary>
        public sealed override UICollectionViewCell GetCell(UICollectionView collectionView, NSIndexPath indexPath)
        {
            if (this.DataCollection.CanGroup<object>() && this.DataCollection.GetGroupDescriptions<object>().Count > 0)
            {
                var group = this.DataCollection[indexPath.Section] as IDataCollectionGroup<object, object>;
                return GetItemCell(collectionView, indexPath, group[indexPath.Row] as T);
            }
            else
            {
                return GetItemCell(collectionView, indexPath, this.DataCollection[indexPath.Row] as T);
            }
        }

        private void UpdateEmptyMessage()
        {
            // A null collection counts as empty, so the label shows while no source is set.
            if ((this.DataCollection?.Count ?? 0) > 0)
            {
                this.CollectionView.BackgroundView = null;
            }
            else
            {
                this.CollectionView.BackgroundView = this.EmptyMessageLabel;
            }
        }

        /// <summary>
        /// Loads at most one batch per call; the indicator is updated after the attempt either way,
        /// so it hides once nothing more can be loaded.
        /// </summary>
        private async Task LoadMoreItemsAsync()
        {
            if (this.DataCollection != null && this.DataCollection.CanLoadMoreItems<object>())
            {
                try
                {
                    await this.DataCollection.LoadMoreItemsAsync<object>();
                }
                catch
                {
                    // A failed load is not passed on; the view is reloaded instead.
                    this.CollectionView.ReloadData();
                }
            }

            UpdateActivityIndicatorVisibility();
        }

        private void UpdateActivityIndicatorVisibility()
        {
            if (this.CollectionViewLayout != null)
            {
                this.CollectionViewLayout.ShowActivityIndicator = this.DataCollection != null && this.DataCollection.CanLoadMoreItems<object>();
            }
        }

        /// <summary>
        /// When grouped, top-level changes become section changes; otherwise they become row
        /// changes in section 0. The empty message and indicator are updated after each change.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.DataCollection.CanGroup<object>() && this.DataCollection.GetGroupDescriptions<object>().Count > 0)
            {
                UdpateSections(e);
            }
            else
            {
                UpdateRows(0, e);
            }

            UpdateEmptyMessage();
            UpdateActivityIndicatorVisibility();
        }

        private void UdpateSections(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Example: adding 3 groups at index 2 inserts sections 2 to 4.
                    var ns = NSIndexSet.FromNSRange(new NSRange(e.NewStartingIndex, e.NewItems.Count));
                    this.CollectionView.InsertSections(ns);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    var os = NSIndexSet.FromNSRange(new NSRange(e.OldStartingIndex, e.OldItems.Count));
                    this.CollectionView.DeleteSections(os);
                    break;

                case NotifyCollectionChangedAction.Replace:
                    var rs = NSIndexSet.FromNSRange(new NSRange(e.NewStartingIndex, e.NewItems.Count));
                    this.CollectionView.ReloadSections(rs);
                    break;

                case NotifyCollectionChangedAction.Move:
                    this.CollectionView.MoveSection(e.OldStartingIndex, e.NewStartingIndex);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    this.CollectionView.ReloadData();
                    break;
            }

            // The group list is rebuilt after each change, so new groups get item handlers and
            // removed ones lose theirs.
            RecreateGroups();
        }

        private void UpdateRows(int section, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Example: adding 2 items at NewStartingIndex 5 in section 1 inserts paths
                    // (1,5) and (1,6).
                    var ias = Enumerable.Range(e.NewStartingIndex, e.NewItems.Count).Select(i => NSIndexPath.Create(section, i)).ToArray();
                    this.CollectionView.InsertItems(ias);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    var ras = Enumerable.Range(e.OldStartingIndex, e.OldItems.Count).Select(i => NSIndexPath.Create(section, i)).ToArray();
                    this.CollectionView.DeleteItems(ras);
                    break;

                case NotifyCollectionChangedAction.Replace:
                    var uas = Enumerable.Range(e.NewStartingIndex, e.NewItems.Count).Select(i => NSIndexPath.Create(section, i)).ToArray();
                    this.CollectionView.ReloadItems(uas);
                    break;

                case NotifyCollectionChangedAction.Move:
                    this.CollectionView.MoveItem(NSIndexPath.Create(section, e.OldStartingIndex), NSIndexPath.Create(section, e.NewStartingIndex));
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Reset reloads only the affected section, not the whole view.
                    this.CollectionView.ReloadSections(NSIndexSet.FromIndex(section));
                    break;
            }
        }

        private void OnGroupChanged(object sender, System.EventArgs e)
        {
            // Group descriptions changed: groups are collected again and headers are switched on
            // or off.
            RecreateGroups();
            UpdateHeaderSize();
        }

        private void UpdateHeaderSize()
        {
            if (this.CollectionViewLayout != null)
            {
                if (this.DataCollection.CanGroup<object>() && this.DataCollection.GetGroupDescriptions<object>().Count > 0)
                {
                    // Headers are 50 points high while grouped; an empty size gives no headers.
                    this.CollectionViewLayout.HeaderReferenceSize = new CGSize(50, 50);
                }
                else
                {
                    this.CollectionViewLayout.HeaderReferenceSize = new CGSize();
                }
            }
        }

        void OnGroupItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The sender's position in _groups serves as its section because the list follows
            // collection order; an unknown sender gives -1 and is ignored.
            int index = this._groups.IndexOf(sender as IDataCollectionGroup<object, object>);

            if (index >= 0)
            {
                UpdateRows(index, e);
            }
        }

        void RecreateGroups()
        {
            // Detaching has to run on the old list before UpdateGroups replaces it, or the old
            // groups would keep their handlers.
            DettachFromGroupItemChanges();
            UpdateGroups();
            AttachToGroupItemChanges();
        }

        void UpdateGroups()
        {
            // Non-group entries are skipped, so ungrouped data gives an empty list.
            this._groups = this.DataCollection.OfType<IDataCollectionGroup<object, object>>().ToList();
        }

        void AttachToGroupItemChanges()
        {
            foreach (var group in this._groups)
            {
                group.CollectionChanged += OnGroupItemsChanged;
            }
        }

        void DettachFromGroupItemChanges()
        {
            foreach (var group in this._groups)
            {
                group.CollectionChanged -= OnGroupItemsChanged;
            }
        }

        public override UICollectionReusableView GetViewForSupplementaryElement(UICollectionView collectionView, NSString elementKind, NSIndexPath indexPath)
        {
            // Only headers are served, and only in grouped mode; every other case returns null.
            if (elementKind == UICollectionElementKindSectionKey.Header)
            {
                if (this.DataCollection.CanGroup<object>() && this.DataCollection.GetGroupDescriptions<object>().Count > 0)
                {
                    return this.GetGroupCell(collectionView, indexPath, this.DataCollection[indexPath.Section] as IDataCollectionGroup<object, object>);
                }
            }

            return null;
        }

        public override async void Scrolled(UIScrollView scrollView)
        {
            // Loads more once the visible bottom is within 50 points of the content end, e.g.
            // offset 560 plus height 400 exceeds 1000 minus 50. ContentSize includes the indicator
            // strip while it is shown.
            if (this.CollectionView.ContentOffset.Y + this.CollectionView.Frame.Height > this.CollectionView.ContentSize.Height - 50)
            {
                await LoadMoreItemsAsync();
            }
        }
    }
}
