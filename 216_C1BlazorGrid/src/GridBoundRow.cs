/*
 * Binds a grid row to one data object, given either directly or fetched lazily from a data
 * collection by index, and keeps the row's cells in step with that object's change notifications.
 * The row subscribes when it is attached or its item is first read, and unsubscribes when it is
 * detached or invalidated. Each change refreshes the affected cells through the grid and is then
 * passed on to the parent row.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using C1.DataCollection;

namespace C1.Blazor.Grid
{
    public class GridBoundRow : GridRow
    {
        private object _dataItem;

        /// <summary>
        /// Collection-backed row: the item is not read here but fetched at DataIndex on first
        /// access.
        /// </summary>
        public GridBoundRow(IDataCollection<object> collection, int dataIndex)
        {
            this.DataCollection = collection;
            this.DataIndex = dataIndex;
        }

        /// <summary>
        /// DataIndex -1 marks a row with no position in a collection.
        /// </summary>
        public GridBoundRow(object dataItem)
        {
            _dataItem = dataItem;
            this.DataIndex = -1;
        }

        public IDataCollection<object> DataCollection { get; private set; }

        public int DataIndex
        {
            get; internal set;
        }

        public override object DataItem 
        {
            get 
            {
                // The first read casts the collection to IReadOnlyList<object> to index it, then
                // subscribes, because a collection-backed row had no item to subscribe to when it
                // was attached.
                if (_dataItem == null)
                {
                    _dataItem = ((IReadOnlyList<object>)this.DataCollection)[DataIndex];
                    AttachDataItemPropertyChanged();
                }
                return _dataItem;
            } 
        }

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
            if (_dataItem is INotifyPropertyChanged notifyPropertyChanged)
            {
                // Removing before adding leaves exactly one subscription when both OnAttached and
                // the first DataItem read get here.
                notifyPropertyChanged.PropertyChanged -= OnDataItemPropertyChanged;
                notifyPropertyChanged.PropertyChanged += OnDataItemPropertyChanged;
            }
        }

        private void DetachDataItemPropertyChanged()
        {
            if (_dataItem is INotifyPropertyChanged notifyPropertyChanged)
            {
                notifyPropertyChanged.PropertyChanged -= OnDataItemPropertyChanged;
            }
        }

        private void OnDataItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Grid != null)
            {
                // A blank property name means anything may have changed, so the whole row is
                // refreshed.
                if (String.IsNullOrWhiteSpace(e.PropertyName))
                {
                    Grid.Refresh(cellType: GridCellType.Cell, 
                        new GridCellRange(this.Index, 0, this.Index, Grid.CellFactory.CellsColumnsCount));
                }
                else
                {
                    // Otherwise only the cells of columns bound to that property name are
                    // refreshed.
                    foreach (var col in Grid.Columns)
                    {
                        if (col.Binding == e.PropertyName)
                            Grid.Refresh(cellType: GridCellType.Cell, new GridCellRange(this.Index, col.Index));
                    }
                }
            }
            Parent?.OnDataItemPropertyChanged(sender, e);
        }

        internal void InvalidateDataItem()
        {
            DetachDataItemPropertyChanged();
            _dataItem = null;
            // Clearing the cache makes the next DataItem read fetch again from the collection, and
            // the blank name refreshes the whole row.
            OnDataItemPropertyChanged(this, new PropertyChangedEventArgs(""));
        }
    }
}
