using C1.DataCollection;
using System;
using System.ComponentModel;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a row in the <see cref="FlexGrid"/> that bind the data item from <see cref="FlexGrid.DataCollection"/>.
    /// </summary>
    public class GridBoundRow : GridRow
    {
        private object _dataItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridBoundRow"/> class with the related data collection and item index.
        /// </summary>
        /// <param name="collection">The owning <see cref="IDataCollection{T}"/> to which the row is bound.</param>
        /// <param name="dataIndex">The index of the data item to which the row is bound.</param>
        public GridBoundRow(IDataCollection<object> collection, int dataIndex)
        {
            this.DataCollection = collection;
            this.DataIndex = dataIndex;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridBoundRow"/> class with the specified data item.
        /// </summary>
        /// <param name="dataItem">The data item to which the row is bound.</param>
        public GridBoundRow(object dataItem)
        {
            _dataItem = dataItem;
            // A row built from an item directly has no collection, so its DataIndex is -1.
            this.DataIndex = -1;
        }

        /// <summary>
        /// Gets the owning <see cref="IDataCollection{T}"/> to which the row is bound.
        /// </summary>
        public IDataCollection<object> DataCollection { get; private set; }

        /// <summary>
        /// Gets the index of the data item to which the row is bound.
        /// </summary>
        public int DataIndex { get; internal set; }

        /// <summary>
        /// Gets the data item to which the row is bound.
        /// </summary>
        public override object DataItem
        {
            get
            {
                // The item is fetched from the collection on first read and cached. Its change
                // notifications are hooked only then, so rows that are never read never subscribe.
                // A null item is fetched again on every read.
                if (_dataItem == null)
                {
                    _dataItem = DataCollection[DataIndex];
                    AttachDataItemPropertyChanged();
                }
                return _dataItem;
            }
        }

        /// <summary>
        /// Attaching does nothing if the item has not been fetched yet; the hook is then added on
        /// the first DataItem read.
        /// </summary>
        protected override void OnAttached()
        {
            AttachDataItemPropertyChanged();
        }

        protected override void OnDetached()
        {
            DetachDataItemPropertyChanged();
        }

        private void AttachDataItemPropertyChanged()
        {
            if (_dataItem is INotifyPropertyChanged inp)
            {
                inp.PropertyChanged -= OnDataItemPropertyChanged;
                inp.PropertyChanged += OnDataItemPropertyChanged;
            }
        }

        private void DetachDataItemPropertyChanged()
        {
            if (_dataItem is INotifyPropertyChanged inp)
            {
                inp.PropertyChanged -= OnDataItemPropertyChanged;
            }
        }

        private void OnDataItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Grid != null)
            {
                // An empty or whitespace property name means the whole item may have changed, so
                // the entire row is refreshed. Its end bound is CellsColumnsCount, which is one
                // column past the last index.
                if (string.IsNullOrWhiteSpace(e.PropertyName))
                {
                    Grid.Refresh(GridCellType.Cell, new GridCellRange(Index, 0, Index, Grid.CellFactory.CellsColumnsCount));
                }
                else
                {
                    foreach (var col in Grid.Columns)
                    {
                        // Only columns bound to exactly the changed property name are refreshed,
                        // one cell each.
                        if (col.Binding == e.PropertyName)
                        {
                            Grid.Refresh(GridCellType.Cell, new GridCellRange(Index, col.Index));
                        }
                    }
                }
            }
            // The change is passed on to the parent row, whether or not this row is attached to a
            // grid.
            Parent?.OnDataItemPropertyChanged(sender, e);
        }

        internal void InvalidateDataItem()
        {
            // The handler is removed before the cached item is cleared. Otherwise the old item
            // would keep firing into this row, and a fresh subscription would be added on the next
            // fetch.
            DetachDataItemPropertyChanged();
            _dataItem = null;
            // An empty property name forces a full row refresh, which re-reads DataItem from the
            // collection.
            OnDataItemPropertyChanged(this, new PropertyChangedEventArgs(""));
        }
    }
}
