/*
 * Feeds a UIKit table from a data collection, wrapping any other sequence in C1DataCollection<T>.
 * When the collection has group descriptions, each top-level item is a group shown as one section.
 * Otherwise all items fill a single section, which ends with a spinner row while more items can be
 * loaded on demand. Setting ItemsSource swaps event subscriptions, rebuilds the cached group list
 * and reloads; after that, change events from the collection and from each group become section or
 * row updates. A refresh control, when set, runs a full refresh, and after a reload or a change
 * the empty-message label becomes the table background if there are no top-level items.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using C1.DataCollection;
using CoreGraphics;
using Foundation;
using UIKit;
using ObjCRuntime;
using System;

namespace C1.iOS.DataCollection
{
    /// <summary>
    /// defines class for UITableViewSource
    /// </summary>
    public class C1TableViewSource<T> : UITableViewSource where T : class
    {
        /// <summary>
        /// Reuse identifier shared by every default cell that GetItemCell dequeues or creates.
        /// </summary>
        private const string DefaultIdentifier = "Default";
        private IEnumerable _itemsSource;
        private UIRefreshControl _refreshControl;
        /// <summary>
        /// Set when loading more items throws, which drops the trailing spinner row so the failed
        /// load is not retried on every scroll; only Refresh and a pull-to-refresh clear it.
        /// </summary>
        private bool _loadMoreFailed;
        /// <summary>
        /// Groups in section order, each subscribed to OnGroupItemsChanged; a group's position here
        /// is the section number used for its row updates.
        /// </summary>
        private List<IDataCollectionGroup<object, object>> _groups = new List<IDataCollectionGroup<object, object>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TableViewSource{T}" /> class.
        /// </summary>
        public C1TableViewSource(UITableView tableView)
        {
            // A null table view is rejected at once, because every data source callback and update
            // writes to TableView.
            TableView = tableView ?? throw new ArgumentNullException("tableView");
            EmptyMessageLabel = new UILabel();
            EmptyMessageLabel.TextColor = UIColor.Black;
            EmptyMessageLabel.TextAlignment = UITextAlignment.Center;
            // Zero lines lets the empty message wrap onto as many lines as it needs.
            EmptyMessageLabel.Lines = 0;
        }

        /// <summary>
        /// TableView
        /// </summary>
        public UITableView TableView { get; private set; }

        /// <summary>
        /// Gets or sets the data source.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get
            {
                return _itemsSource;
            }
            set
            {
                _itemsSource = value;

                // The old collection and its groups are unsubscribed before the reference is
                // replaced, so they can no longer push updates into this table.
                if (DataCollection != null)
                {
                    DataCollection.CollectionChanged -= OnCollectionChanged;

                    if (DataCollection is ISupportGrouping grouping)
                    {
                        grouping.GroupChanged -= OnGroupChanged;
                    }

                    DettachFromGroupItemChanges();
                    DataCollection = null;
                    _groups.Clear();
                }

                if (value != null)
                {
                    DataCollection = value as IDataCollection<object>;

                    // A source that is not already an IDataCollection<object> is wrapped, so all
                    // later code only deals with one collection type.
                    if (DataCollection == null)
                    {
                        DataCollection = new C1DataCollection<T>(value);
                    }

                    DataCollection.CollectionChanged += OnCollectionChanged;

                    if (DataCollection is ISupportGrouping grouping)
                    {
                        grouping.GroupChanged += OnGroupChanged;
                    }
                    UpdateGroups();
                    AttachToGroupItemChanges();
                }

                // Runs for null too, so clearing the source empties the table and shows the empty
                // message.
                Refresh();
            }
        }

        /// <summary>
        /// Keeps data collection for table source.
        /// </summary>
        public IDataCollection<object> DataCollection { get; private set; }

        /// <summary>
        /// Refresh control
        /// </summary>
        public UIRefreshControl RefreshControl
        {
            get
            {
                return _refreshControl;
            }
            set
            {
                // Unhooking the previous control keeps a replaced control from still starting
                // refreshes.
                if (_refreshControl != null)
                {
                    _refreshControl.ValueChanged -= OnRefresh;
                }
                _refreshControl = value;
                if (_refreshControl != null)
                {
                    _refreshControl.ValueChanged += OnRefresh;
                }
            }
        }

        /// <summary>
        /// Empty message label
        /// </summary>
        public UILabel EmptyMessageLabel { get; private set; }

        /// <summary>
        /// Get the cells for items with default style if no explicit specified.
        /// </summary>
        public virtual UITableViewCell GetItemCell(UITableView tableView, NSIndexPath indexPath, T item)
        {
            var cell = tableView.DequeueReusableCell(DefaultIdentifier);
            // A new Subtitle cell is created only when no reusable cell is free; overrides can
            // supply other styles or data.
            if (cell == null)
                cell = new UITableViewCell(UITableViewCellStyle.Subtitle, DefaultIdentifier);
            cell.TextLabel.Text = item.ToString();
            return cell;
        }

        /// <summary>
        /// Gets title for groups.
        /// </summary>
        public virtual string GetGroupTitle(UITableView tableView, IDataCollectionGroup<object, object> group)
        {
            // The group's key text is the header, unless a subclass overrides this.
            return group.Group.ToString();
        }

        /// <summary>
        /// Gets the data item for specified index.
        /// </summary>
        public T GetItem(NSIndexPath indexPath)
        {
            T item;
            // Rows are read from inside a group when there is any group description, like the
            // data source methods. Each top-level item is a group, and the section picks the group.
            if (DataCollection is ISupportGrouping grouping && grouping.GroupDescriptions.Count > 0)
                item = (DataCollection[indexPath.Section] as IDataCollectionGroup<object, object>)[indexPath.Row] as T;
            else
                item = DataCollection[indexPath.Row] as T;
            // The cast with as yields null when the item is not a T.
            return item;
        }

        private async void Refresh()
        {
            // The failure flag is cleared before reloading, so the spinner row returns if more
            // items can be loaded.
            _loadMoreFailed = false;
            TableView.ReloadData();
            // Fetches the first page after the reload; the empty message is only decided once that
            // load has finished.
            await LoadMoreItems();
            UpdateEmptyMessage();
        }

        private async void OnRefresh(object sender, System.EventArgs e)
        {
            // Collections that cannot refresh skip the load, but the control is still ended below
            // so its spinner stops.
            if (DataCollection != null && DataCollection.CanRefresh())
            {
                RefreshControl.BeginRefreshing();
                try
                {
                    _loadMoreFailed = false;
                    // Refresh errors are swallowed, leaving the current rows in place.
                    await DataCollection.RefreshAsync();
                }
                catch
                {
                }
            }
            RefreshControl?.EndRefreshing();
        }
        /// <summary>
        /// called to determine if it is grouping or not.
        /// </summary>
        public sealed override nint NumberOfSections(UITableView tableView)
        {
            // With no collection there are no sections, so UIKit does not ask for rows or cells.
            if (DataCollection == null) return 0;
            if (DataCollection.CanGroup() && DataCollection.GetGroupDescriptions().Count > 0)
            {
                // Each top-level item is a group, so the section count is the group count.
                return DataCollection.Count;
            }
            return 1;
        }

        /// <summary>
        /// called to each section to determine how many rows it has.
        /// </summary>
        public sealed override nint RowsInSection(UITableView tableview, nint section)
        {
            if (DataCollection.CanGroup() && DataCollection.GetGroupDescriptions().Count > 0)
            {
                return (DataCollection[(int)section] as IDataCollectionGroup<object, object>).Count;
            }
            // One extra row is the load-more placeholder. For example, 20 loaded items with more
            // available and no failed load give 21 rows, and row 20 is the spinner.
            return DataCollection.Count + (DataCollection.CanLoadMoreItems() && !_loadMoreFailed ? 1 : 0);
        }

        /// <summary>
        /// get the title for header
        /// </summary>
        public sealed override string TitleForHeader(UITableView tableView, nint section)
        {
            if (DataCollection.CanGroup() && DataCollection.GetGroupDescriptions().Count > 0)
            {
                IDataCollectionGroup<object, object> group = DataCollection[(int)section] as IDataCollectionGroup<object, object>;
                return GetGroupTitle(tableView, group);
            }
            // Ungrouped tables get an empty header title.
            return "";
        }

        /// <summary>
        /// called when cell is to display, you need return cell for specified indexpath
        /// </summary>
        public sealed override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
        {
            if (DataCollection.CanGroup() && DataCollection.GetGroupDescriptions().Count > 0)
            {
                var group = DataCollection[indexPath.Section] as IDataCollectionGroup<object, object>;
                return GetItemCell(tableView, indexPath, group[indexPath.Row] as T);
            }

            // A row past the loaded items can only be the placeholder counted by RowsInSection.
            if (indexPath.Row >= DataCollection.Count)
            {
                UITableViewCell placeholderCell = new UITableViewCell();
                // The spinner is as wide as the table, so it sits centred in the row.
                UIActivityIndicatorView indicatorView = new UIActivityIndicatorView(
                    new CGRect(0, 0, TableView.Frame.Width, placeholderCell.Frame.Height))
                {
                    ActivityIndicatorViewStyle = UIActivityIndicatorViewStyle.Gray
                };
                indicatorView.StartAnimating();

                placeholderCell.ContentView.AddSubview(indicatorView);
                // Not awaited: the cell is returned at once and the load runs on its own;
                // LoadMoreItems yields first, so the load starts only after this call returns.
                LoadMoreItems();
                return placeholderCell;
            }

            var item = DataCollection[indexPath.Row] as T;
            return GetItemCell(tableView, indexPath, item);
        }

        private void UpdateEmptyMessage()
        {
            if (TableView == null)
            {
                return;
            }

            // In grouped mode Count is the number of groups, so an empty-message check there means
            // no groups.
            if ((DataCollection?.Count ?? 0) > 0)
            {
                TableView.SeparatorStyle = UITableViewCellSeparatorStyle.SingleLine;
                TableView.BackgroundView = null;
            }
            else
            {
                TableView.BackgroundView = EmptyMessageLabel;
                TableView.SeparatorStyle = UITableViewCellSeparatorStyle.None;
            }
        }

        private async Task LoadMoreItems()
        {
            if (DataCollection != null && DataCollection.CanLoadMoreItems())
            {
                try
                {
                    // The short delay yields, so a load started from GetCell runs after UIKit has
                    // taken the placeholder cell.
                    await Task.Delay(1);
                    await DataCollection.LoadMoreItemsAsync();
                    // Once the last page is in, RowsInSection stops counting the spinner row, so a
                    // full reload is needed to remove it.
                    if (!DataCollection.CanLoadMoreItems())
                    {
                        TableView.ReloadData();
                    }
                }
                catch
                {
                    // Marking the failure and reloading removes the spinner row through
                    // RowsInSection.
                    _loadMoreFailed = true;
                    TableView?.ReloadData();
                }
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // In grouped mode, top-level changes add or remove whole groups, so they map to
            // sections; otherwise they are rows of the single section 0.
            if (DataCollection.CanGroup() && DataCollection.GetGroupDescriptions().Count > 0)
            {
                UdpateSections(e);
            }
            else
            {
                UpdateRows(0, e);
            }
            UpdateEmptyMessage();
        }

        private void UdpateSections(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    {
                        // Top-level indexes equal section indexes. For example, NewStartingIndex 2
                        // with three new items inserts sections 2, 3 and 4.
                        var set = NSIndexSet.FromNSRange(new NSRange(e.NewStartingIndex, e.NewItems.Count));
                        TableView.InsertSections(set, UITableViewRowAnimation.Automatic);
                        break;
                    }
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    {
                        var set = NSIndexSet.FromNSRange(new NSRange(e.OldStartingIndex, e.OldItems.Count));
                        TableView.DeleteSections(set, UITableViewRowAnimation.Automatic);
                        break;
                    }
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    {
                        var set = NSIndexSet.FromNSRange(new NSRange(e.NewStartingIndex, e.NewItems.Count));
                        TableView.ReloadSections(set, UITableViewRowAnimation.Automatic);
                        break;
                    }
                case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                    TableView.MoveSection(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    TableView.ReloadData();
                    break;
            }

            // Rebuilt after the table update so that _groups matches the new section order and new
            // groups are subscribed.
            RecreateGroups();
        }

        private void UpdateRows(int section, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    // Adds reload everything instead of inserting rows, so the spinner row and row
                    // count stay consistent.
                    TableView.ReloadData();
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    {
                        // Removed rows are the exact range of old indexes. For example,
                        // OldStartingIndex 5 with two items deletes rows 5 and 6 of the section.
                        var indexPaths = Enumerable.Select(Enumerable.Range(e.OldStartingIndex, e.OldItems.Count), i => NSIndexPath.Create(section, i)).ToArray();
                        TableView.DeleteRows(indexPaths, UITableViewRowAnimation.Automatic);
                        break;
                    }
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    TableView.ReloadData();
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                    {
                        TableView.MoveRow(NSIndexPath.Create(section, e.OldStartingIndex),
                            NSIndexPath.Create(section, e.NewStartingIndex));
                        break;
                    }
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    TableView.ReloadData();
                    break;
            }
        }

        private void OnGroupChanged(object sender, System.EventArgs e)
        {
            // A change of group descriptions can replace every group, so the list and its
            // subscriptions are rebuilt.
            RecreateGroups();
        }

        private void OnGroupItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var grp = sender as IDataCollectionGroup<object, object>;
            // The sender's position in _groups is its section; a group not in the list gives -1
            // and is ignored.
            var section = _groups.IndexOf(grp);
            if (section >= 0)
            {
                UpdateRows(section, e);
            }
        }

        private void RecreateGroups()
        {
            // Order matters: detaching must use the old list before UpdateGroups replaces it, or
            // the old groups keep calling in.
            DettachFromGroupItemChanges();
            UpdateGroups();
            AttachToGroupItemChanges();
        }

        private void UpdateGroups()
        {
            // Items that are not groups are skipped, so an ungrouped collection usually leaves
            // this list empty.
            _groups = DataCollection.OfType<IDataCollectionGroup<object, object>>().ToList();
        }

        private void AttachToGroupItemChanges()
        {
            foreach (var grp in _groups)
            {
                grp.CollectionChanged += OnGroupItemsChanged;
            }
        }

        private void DettachFromGroupItemChanges()
        {
            foreach (var grp in _groups)
            {
                grp.CollectionChanged -= OnGroupItemsChanged;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {

                // Clearing the source first unsubscribes every event. It also runs Refresh, which
                // calls TableView.ReloadData synchronously, so TableView must still be set here.
                ItemsSource = null;

                // With no collection, Refresh has just run synchronously and set the empty label
                // as background; it is cleared again before the label is disposed.
                TableView.BackgroundView = null;

                TableView = null;

                EmptyMessageLabel?.Dispose();
                EmptyMessageLabel = null;

                // The groups were already detached through ItemsSource, so the list can simply be
                // dropped.
                _groups = null;

                if (_refreshControl != null)
                {
                    _refreshControl?.Dispose();
                    _refreshControl = null;
                }
            }

            base.Dispose(disposing);
        }
    }
}
